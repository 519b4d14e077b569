/*
 * Builds, for one code-generator host, a table from core-library numeric types to the IL opcodes
 * and constant conversion used for values of each type. The constructor resolves ten numeric types
 * into SupportedTypes and fills Map with one TypeSpecificOperations record per type. GetOperations
 * reads a record by type definition, while IsTypeSupported scans SupportedTypes by InternedKey.
 * Each numeric record pairs a load-constant opcode with a ConstantFromDouble delegate whose boxed
 * result matches that opcode's operand type, and the delegate returns null when a double does not
 * fit. The string subclass appends one more entry that carries only Ldstr and Stelem_Ref.
 */
using System;
using System.Collections.Generic;
using Microsoft.Cci;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Takes a limit given as a double and returns it boxed in the CLR type that the matching
    /// LoadConstant opcode expects, or null when the value cannot be represented in the target
    /// type.
    /// </summary>
    internal delegate object CheckedConversionDelegate(double value);

    internal class TypeSpecificOperationMap
    {
        /// <summary>
        /// Holds ten numeric types in the base class and eleven once the string subclass adds
        /// System.String. Only IsTypeSupported reads it.
        /// </summary>
        internal List<ITypeDefinition> SupportedTypes { get; private set; }

        /// <summary>
        /// The keys are the resolved type definitions themselves, so lookups rely on the
        /// dictionary's equality for ITypeDefinition rather than on InternedKey. Subclasses can
        /// reach it, and the shown subclass only adds entries.
        /// </summary>
        protected internal Dictionary<ITypeDefinition, TypeSpecificOperations> Map { get; set; }

        internal TypeSpecificOperationMap(ICodeGeneratorHost codeGeneratorHost)
        {
            // ResolvedType turns each core-library type reference into its definition. The same
            // expressions are used as Map keys below, so each of the ten types gets both a list
            // entry and a map record.
            SupportedTypes = new List<ITypeDefinition>
            {
                codeGeneratorHost.MsCorLib.SystemInt8.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemUInt8.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemInt16.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemUInt16.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemInt32.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemUInt32.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemInt64.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemUInt64.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemFloat32.ResolvedType,
                codeGeneratorHost.MsCorLib.SystemFloat64.ResolvedType
            };
            // Map.Add throws ArgumentException on a repeated key, so each type is added once here.
            // A subclass may add only types not listed in this constructor.
            Map = new Dictionary<ITypeDefinition, TypeSpecificOperations>();
            // Every numeric entry has the same branch opcodes. For float32 and float64 the .un
            // forms also branch when either operand is NaN (unordered), and for integers they
            // compare as unsigned. Both the plain and the .un forms are stored, and the record
            // itself does not choose between them.
            Map.Add(codeGeneratorHost.MsCorLib.SystemFloat32.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_R4,
                        StoreArrayElement = OperationCode.Stelem_R4,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     // Narrowing a double to float does not raise
                                                     // OverflowException even in a checked context.
                                                     // Out-of-range values become infinity (1e40 gives
                                                     // positive infinity), and in-range values are
                                                     // rounded (0.1 gives the nearest float,
                                                     // 0.100000001). The boxed float matches the Ldc_R4
                                                     // operand.
                                                     try
                                                     {
                                                         return (float)value;
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            // A double needs no narrowing, so the value is returned boxed as is, NaN and
            // infinities included, to match the Ldc_R8 operand.
            Map.Add(codeGeneratorHost.MsCorLib.SystemFloat64.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_R8,
                        StoreArrayElement = OperationCode.Stelem_R8,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value => value
                    });
            // IL has only 4-byte and 8-byte integer constant loads, so the small integer types use
            // Ldc_I4 and their conversions box an int. Stelem_I1 stores the low byte of that int
            // into the array element.
            Map.Add(codeGeneratorHost.MsCorLib.SystemInt8.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I1,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The checked cast truncates toward zero and throws
                                                         // for NaN, for infinity, or when the truncated value
                                                         // falls outside -128..127. For example, 127.9 gives
                                                         // 127, -128.7 gives -128, and 128.0 throws, so the
                                                         // catch yields null. The result is widened to int to
                                                         // suit Ldc_I4.
                                                         return (int)checked((sbyte)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         // Null marks a limit that has no representation in
                                                         // this type, and the OverflowException does not
                                                         // escape the delegate.
                                                         return null;
                                                     }
                                                 }
                    });
            // Unsigned bytes share the Ldc_I4/Stelem_I1 pair with sbyte; only the range enforced
            // by the conversion differs.
            Map.Add(codeGeneratorHost.MsCorLib.SystemUInt8.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I1,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The accepted range after truncation toward zero is
                                                         // 0..255. For example, -0.5 truncates to 0 and is
                                                         // accepted, -1.0 throws and yields null, and 255.0
                                                         // gives 255 boxed as int.
                                                         return (int)checked((byte)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            // Sixteen-bit types load through Ldc_I4 and store with Stelem_I2, which keeps the low
            // two bytes.
            Map.Add(codeGeneratorHost.MsCorLib.SystemInt16.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I2,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // Accepts -32768..32767 after truncation; 40000.0
                                                         // throws and yields null.
                                                         return (int)checked((short)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            Map.Add(codeGeneratorHost.MsCorLib.SystemInt32.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I4,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The result is already the Ldc_I4 operand type, so
                                                         // no widening is needed. 2147483647.0 passes, while
                                                         // 2147483648.0 throws and yields null.
                                                         return checked((int)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            // The 64-bit types use the 8-byte load Ldc_I8 with Stelem_I8, and their conversions
            // box a long.
            Map.Add(codeGeneratorHost.MsCorLib.SystemInt64.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I8,
                        StoreArrayElement = OperationCode.Stelem_I8,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The double 9223372036854775808.0 (2^63) lies just
                                                         // above long.MaxValue, so it throws and yields null.
                                                         // long.MaxValue itself has no exact double
                                                         // representation.
                                                         return checked((long)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            // Unsigned 16-bit values share Ldc_I4 and Stelem_I2 with Int16.
            Map.Add(codeGeneratorHost.MsCorLib.SystemUInt16.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I2,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // Accepts 0..65535; 65535.0 gives 65535 boxed as
                                                         // int, which Ldc_I4 loads unchanged.
                                                         return (int)checked((ushort)value);
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            // UInt32 uses the same Ldc_I4 and Stelem_I4 pair as Int32, since both are 4 bytes
            // wide.
            Map.Add(codeGeneratorHost.MsCorLib.SystemUInt32.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I4,
                        StoreArrayElement = OperationCode.Stelem_I4,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The checked cast enforces 0..4294967295, then the
                                                         // unchecked cast keeps the same 32 bits as an int so
                                                         // the value fits the Ldc_I4 operand. For example,
                                                         // 4294967295.0 becomes -1 and 2147483648.0 becomes
                                                         // int.MinValue, whose bit patterns equal those uint
                                                         // values, while -1.0 throws and yields null.
                                                         return unchecked((int)checked((uint)value));
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
            Map.Add(codeGeneratorHost.MsCorLib.SystemUInt64.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldc_I8,
                        StoreArrayElement = OperationCode.Stelem_I8,
                        BranchLessThan = OperationCode.Blt,
                        BranchLessThanOrEqual = OperationCode.Ble,
                        BranchLessThanUnsigned = OperationCode.Blt_Un,
                        BranchLessThanOrEqualUnsigned = OperationCode.Ble_Un,
                        BranchGreaterThan = OperationCode.Bgt,
                        BranchGreaterThanOrEqual = OperationCode.Bge,
                        BranchGreaterThanUnsigned = OperationCode.Bgt_Un,
                        BranchGreaterThanOrEqualUnsigned = OperationCode.Bge_Un,
                        ConstantFromDouble = value =>
                                                 {
                                                     try
                                                     {
                                                         // The same reinterpretation is applied to 64 bits.
                                                         // 9223372036854775808.0 (2^63) becomes
                                                         // long.MinValue, which has the uint64 bit pattern,
                                                         // while 18446744073709551616.0 (2^64) is out of
                                                         // range, throws and yields null.
                                                         return unchecked((long)checked((ulong)value));
                                                     }
                                                     catch (OverflowException)
                                                     {
                                                         return null;
                                                     }
                                                 }
                    });
        }

        /// <summary>
        /// Returns null for any type without a record, such as System.Boolean, or System.String on
        /// a base-class map.
        /// </summary>
        internal TypeSpecificOperations GetOperations(ITypeDefinition typeDef)
        {
            return Map.ContainsKey(typeDef) ? Map[typeDef] : null;
        }

        /// <summary>
        /// A linear scan that compares InternedKey values, so it matches any type definition with
        /// the same key, not only the instances stored in SupportedTypes. It makes at most ten
        /// comparisons, or eleven with the string subclass.
        /// </summary>
        internal bool IsTypeSupported(ITypeDefinition typeDef)
        {
            var key = typeDef.InternedKey;

            foreach (var t in SupportedTypes)
            {
                if (key == t.InternedKey)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh base-class map on every call, resolving all ten types again, and then
        /// reads from it. Because the map is the base class, System.String is never found here.
        /// </summary>
        internal static TypeSpecificOperations GetOperations(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition typeDef)
        {
            var ops = new TypeSpecificOperationMap(codeGeneratorHost);
            return ops.GetOperations(typeDef);
        }

        /// <summary>
        /// Uses the same per-call construction. It returns false for System.String because the base
        /// list holds only the ten numeric types.
        /// </summary>
        internal static bool IsTypeSupported(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition typeDef)
        {
            var ops = new TypeSpecificOperationMap(codeGeneratorHost);
            return ops.IsTypeSupported(typeDef);
        }
    }

    /// <summary>
    /// Specifies supported operations (mostly IL opcodes) for each supported type.
    /// </summary>
    internal class TypeSpecificOperations
    {
        /// <summary>
        /// Each record pairs this opcode with a ConstantFromDouble whose boxed result has its
        /// operand type: Ldc_I4 with int, Ldc_I8 with long, Ldc_R4 with float, and Ldc_R8 with
        /// double. The string record uses Ldstr with no delegate.
        /// </summary>
        internal OperationCode LoadConstant { get; set; }
        /// <summary>
        /// Encodes element width, not signedness, so the signed and unsigned types of one size
        /// share one opcode.
        /// </summary>
        internal OperationCode StoreArrayElement { get; set; }
        /// <summary>
        /// The eight branch opcodes from here on come in plain and .un pairs. Numeric records set
        /// all of them, and the string record leaves them unset.
        /// </summary>
        internal OperationCode BranchLessThan { get; set; }
        internal OperationCode BranchLessThanOrEqual { get; set; }
        internal OperationCode BranchLessThanUnsigned { get; set; }
        internal OperationCode BranchLessThanOrEqualUnsigned { get; set; }
        internal OperationCode BranchGreaterThan { get; set; }
        internal OperationCode BranchGreaterThanOrEqual { get; set; }
        internal OperationCode BranchGreaterThanUnsigned { get; set; }
        internal OperationCode BranchGreaterThanOrEqualUnsigned { get; set; }
        /// <summary>
        /// Null in the string record. In the numeric records it returns null when the double cannot
        /// be converted to the target type.
        /// </summary>
        internal CheckedConversionDelegate ConstantFromDouble { get; set; }
    }

    /// <summary>
    /// Extends the numeric table with System.String, so one map serves both numeric and string
    /// types.
    /// </summary>
    internal class TypeSpecificOperationMapWithString : TypeSpecificOperationMap
    {
        internal TypeSpecificOperationMapWithString(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
            // Runs after the base constructor has created SupportedTypes and Map. String is not
            // among the base keys, so the Add below does not collide.
            SupportedTypes.Add(codeGeneratorHost.MsCorLib.SystemString.ResolvedType);
            // Only LoadConstant and StoreArrayElement are set: strings are loaded with Ldstr and
            // stored as object references with Stelem_Ref. The branch opcodes and
            // ConstantFromDouble stay unset.
            Map.Add(codeGeneratorHost.MsCorLib.SystemString.ResolvedType,
                    new TypeSpecificOperations
                    {
                        LoadConstant = OperationCode.Ldstr,
                        StoreArrayElement = OperationCode.Stelem_Ref
                    });
        }
    }
}
