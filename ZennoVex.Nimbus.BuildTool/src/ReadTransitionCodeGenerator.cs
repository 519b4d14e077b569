/*
 * Injects range checks into property setters. For each double-range constraint attribute found for
 * a setter's property, it emits IL that compares the incoming value with the attribute's bounds;
 * when the value is out of range, it calls an error method and throws what that method returns.
 * GenerateCode reads the bounds into Transition objects and converts them through the property
 * type's opcode row. It then builds one block of operations per transition, each behind an
 * optional accessor gate, and hands the whole list to InjectAccessorCall. Branch targets are Nop
 * operations wrapped in OperationHolder before they are placed, so forward jumps can be written
 * before their target is in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

sealed class ReadTransitionCodeGenerator : AttributeGeneratorBase
{
    // ctor

    internal ReadTransitionCodeGenerator( ICodeGeneratorHost codeGeneratorHost )
        : base( codeGeneratorHost )
    {
    }

    // abstract overrides

    protected sealed override ITypeDefinition CciAttributeType
    {
        get { return this.CodeGeneratorHost.CciDriverTypes.DoubleRangeConstraintAttribute; }
    }

    protected sealed override Type ClrAttributeType
    {
        get { return this.CodeGeneratorHost.ClrDriverTypes.DoubleRangeConstraintAttribute; }
    }

    /// <summary>
    /// Members that fail IsSupportedSetter are left untouched. Otherwise each transition yields one
    /// self-contained block that ends in its own label, so a value that passes falls through every
    /// block in turn.
    /// </summary>
    protected sealed override void GenerateCode( Type clrDriverType, MethodBody body, List<IOperation> bodyOperations, IMethodDefinition method, ITypeDefinitionMember memberDef )
    {
        PropertyDefinition propertyDef = memberDef as PropertyDefinition;
        if ( !this.IsSupportedSetter( propertyDef, method ) )
        {
            return;
        }

        // Collected in emission order and injected together only after every transition has been
        // processed.
        List<Operation> newOperations = new List<Operation>();
        // need the operations initialized because we need them for a phantom one-past-end label
        // that we create first, but need to insert last.
        Operation dummyOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
        // Marks the end of all the checks, so the original setter body runs next.
        OperationHolder oneAfterEndLabel = new OperationHolder( dummyOperation );

        // generate type-specific elements
        OpCodeRow typeSpecificOperations = this.OpCodeTable.FindOpCodeRow( propertyDef.Type.ResolvedType );

        // Yields one Transition for each matching attribute that CollectModelAttributes finds for
        // this property. The callback gets a name, later used both to find the accessor and as its
        // string argument, plus a reader for the attribute's properties.
        List<Transition> transitions =
            this.CollectModelAttributes<Transition>( propertyDef, clrDriverType, this.ClrAttributeType, ( propertyName, attrProperties ) =>
            {
                Transition transition = new Transition();
                transition.Name = propertyName;
                // The bounds and both flags are read from attribute properties whose names are
                // decoded when the tool runs.
                transition.From = attrProperties.GetValue<double>( StringDecoder.Decode( "ᒶᓒᓗ" ) );
                transition.To = attrProperties.GetValue<double>( StringDecoder.Decode( "ᒶᓊᓡ" ) );
                transition.IsFromInverted = attrProperties.GetValue<bool>( StringDecoder.Decode( "ᒶᓒᓗᒲᓗᓌᓕᓞᓜᓒᓟᓎ" ) );
                transition.IsToInverted = attrProperties.GetValue<bool>( StringDecoder.Decode( "ᒶᓊᓡᒲᓗᓌᓕᓞᓜᓒᓟᓎ" ) );
                return transition;
            } );

        foreach ( var transition in transitions )
        {
            // oneAfterCheckLabel is the phantom label for where the code goes after this check.
            Operation oneAfterCheckDummyOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            // Fresh for each transition: its Nop is appended as the block's last operation, so the
            // accessor gate and the passing Br land on the start of the next block, or after all
            // blocks for the last transition.
            OperationHolder oneAfterCheckLabel = new OperationHolder( oneAfterCheckDummyOperation );

            // The converter turns the double bound into a constant suited to the row's load
            // opcode. A null result for either bound drops the whole transition, and because
            // nothing has been added to newOperations yet, no partial block is left behind.
            var loadMinValue = typeSpecificOperations.GetConverter().Invoke( transition.From );
            if ( null == loadMinValue )
            {
                continue;
            }

            var loadMaxValue = typeSpecificOperations.GetConverter().Invoke( transition.To );
            if ( null == loadMaxValue )
            {
                continue;
            }

            // Worked example, reading the row's opcodes as their getter names say: with From 0, To
            // 10 and neither flag set, the or-equal branches are used, so 0 and 10 jump to the
            // error path and 5 passes. With both flags set, the strict branches are used, so 0 and
            // 10 pass and only values such as -1 or 11 fail.
            var exceedsMinOpCode = transition.IsFromInverted
                ? typeSpecificOperations.GetBranchLessThanOpCode()
                : typeSpecificOperations.GetBranchLessOrEqualOpCode();

            var exceedsMaxOpCode = transition.IsToInverted
                ? typeSpecificOperations.GetBranchGreaterThanOpCode()
                : typeSpecificOperations.GetBranchGreaterOrEqualOpCode();

            // oneAfterFirstIfBranchLabel is the phantom label for where the code goes after the first if-branch.
            Operation oneAfterFirstIfBranchDummyOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            // Shared target of both bound branches. It is placed right after the unconditional Br
            // that skips the error path, so only an out-of-range value reaches the error call.
            OperationHolder oneAfterFirstIfBranchLabel = new OperationHolder( oneAfterFirstIfBranchDummyOperation );

            // insert checker through the accessor method, if there is one
            var accessorMethod = this.GetAccessorMethod( method, transition.Name );
            // When an accessor exists, its result for this transition's name gates the check: the
            // result is compared with 0, and a true comparison jumps past the whole block, so the
            // bounds are tested only when the accessor returns nonzero.
            if ( null != accessorMethod )
            {
                // instance
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Ldarg_0,
                    Location = SourceDummy.PrimarySourceLocation
                } );

                // instance name
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Ldstr,
                    Value = transition.Name,
                    Location = SourceDummy.PrimarySourceLocation
                } );

                // instance.Accessor( name )
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Callvirt,
                    Value = accessorMethod,
                    Location = SourceDummy.PrimarySourceLocation
                } );

                // instance.Accessor( name ) 0
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Ldc_I4_0,
                    Location = SourceDummy.PrimarySourceLocation
                } );

                // instance.Accessor( name ) == 0
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Ceq,
                    Location = SourceDummy.PrimarySourceLocation
                } );

                // skip this check when the accessor returned 0
                newOperations.Add( new Operation
                {
                    OperationCode = OperationCode.Brtrue,
                    Value = oneAfterCheckLabel,
                    Location = SourceDummy.PrimarySourceLocation
                } );
            }

            // value
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldarg_1,
                Location = SourceDummy.PrimarySourceLocation
            } );

            //value, minValue
            newOperations.Add( new Operation
            {
                OperationCode = typeSpecificOperations.GetLoadConstantOpCode(),
                Value = loadMinValue,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // branch when value is below minValue
            newOperations.Add( new Operation
            {
                OperationCode = exceedsMinOpCode,
                Value = oneAfterFirstIfBranchLabel,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // value
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldarg_1,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // value, maxValue
            newOperations.Add( new Operation
            {
                OperationCode = typeSpecificOperations.GetLoadConstantOpCode(),
                Value = loadMaxValue,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // branch when value is above maxValue
            newOperations.Add( new Operation
            {
                OperationCode = exceedsMaxOpCode,
                Value = oneAfterFirstIfBranchLabel,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // hit the following stmt iff no out-of-range trigger triggered
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Br,
                Value = oneAfterCheckLabel,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // insert phantom one-after-first-if-branch-label
            newOperations.Add( oneAfterFirstIfBranchDummyOperation );

            // text
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldstr,
                Value = StringDecoder.Decode( "ᓟᓊᓕᓞᓎ" ),
                Location = SourceDummy.PrimarySourceLocation
            } );

            // text &value
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldarga,
                Value = method.Parameters.First(),
                Location = SourceDummy.PrimarySourceLocation
            } );

            // The error path pushes its arguments in order: a string constant, then the result of
            // a method found by decoded name on the property type and called through the value's
            // address, then both bounds as doubles, then both flags as 0 or 1. The error method's
            // return value is thrown, so it must yield an exception object.
            var getNameMethodRef = TypeHelper.GetMethod( propertyDef.Type.ResolvedType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒽᓘᒼᓝᓛᓒᓗᓐ" ) ) );

            // text value.Method()
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Call,
                Value = getNameMethodRef,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // text value.Method() minValue
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldc_R8,
                Value = transition.From,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // text value.Method() minValue maxValue
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldc_R8,
                Value = transition.To,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // text value.Method() minValue maxValue isFromInverted
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldc_I4,
                Value = transition.IsFromInverted ? 1 : 0,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // text value.Method() minValue maxValue isFromInverted isToInverted
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Ldc_I4,
                Value = transition.IsToInverted ? 1 : 0,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // error_rval
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Call,
                Value = this.OutOfRangeErrorMethod,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // (nothing)
            newOperations.Add( new Operation
            {
                OperationCode = OperationCode.Throw,
                Location = SourceDummy.PrimarySourceLocation
            } );

            // phantom one-after-check label for this check
            newOperations.Add( oneAfterCheckDummyOperation );
        }

        // insert phantom one-past-end label
        newOperations.Add( dummyOperation );

        // insert ops into body at offset found
        this.InjectAccessorCall( body, bodyOperations, newOperations );
    }

    // inner types

    private class Transition
    {
        /// <summary>
        /// Property name handed to the callback; used to look up the accessor and passed to it as
        /// the string argument.
        /// </summary>
        internal string Name;
        /// <summary>
        /// Lower bound; converted to the property type's constant for the comparison, and passed
        /// unchanged as a double to the error method.
        /// </summary>
        internal double From;
        /// <summary>
        /// Upper bound, used the same way as From.
        /// </summary>
        internal double To;
        /// <summary>
        /// Selects the strict less-than branch instead of less-or-equal for the lower bound, and is
        /// passed to the error method as 0 or 1.
        /// </summary>
        internal bool IsFromInverted;
        /// <summary>
        /// Does the same for the upper bound, selecting strict greater-than instead of
        /// greater-or-equal.
        /// </summary>
        internal bool IsToInverted;
    }
}
