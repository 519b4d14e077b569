namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// This type represents one of the built-in IVI-C types. Each one exists once, so the
    /// instances are compared by reference.
    /// </summary>
    public sealed partial class IviCPrimitiveType : IviCType
    {
        /// <summary>The name of the boolean type.</summary>
        public const string NameBoolean = "Boolean";

        /// <summary>The name of the character type.</summary>
        public const string NameChar = "Char";

        /// <summary>The name of the double type.</summary>
        public const string NameDouble = "Double";

        /// <summary>The name of the 16-bit integer type.</summary>
        public const string NameInt16 = "Int16";

        /// <summary>The name of the 32-bit integer type.</summary>
        public const string NameInt32 = "Int32";

        /// <summary>The name of the 64-bit integer type.</summary>
        public const string NameInt64 = "Int64";

        /// <summary>The name of the session handle type.</summary>
        public const string NameIntPtr = "IntPtr";

        /// <summary>The name of the single type.</summary>
        public const string NameSingle = "Single";

        /// <summary>The name of the string type.</summary>
        public const string NameString = "String";

        private IviCPrimitiveType(string name, string cName)
        {
            this.Name = name;
            this.CName = cName;
        }

        /// <summary>The boolean type.</summary>
        public static readonly IviCPrimitiveType Boolean = new IviCPrimitiveType(NameBoolean, "ViBoolean");

        /// <summary>The 32-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int32 = new IviCPrimitiveType(NameInt32, "ViInt32");

        /// <summary>The 64-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int64 = new IviCPrimitiveType(NameInt64, "ViInt64");

        /// <summary>The double type.</summary>
        public static readonly IviCPrimitiveType Real64 = new IviCPrimitiveType(NameDouble, "ViReal64");

        /// <summary>The string type.</summary>
        public static readonly IviCPrimitiveType String = new IviCPrimitiveType(NameString, "ViString");

        /// <summary>The session handle type.</summary>
        public static readonly IviCPrimitiveType Session = new IviCPrimitiveType(NameIntPtr, "ViSession");

        /// <summary>
        /// Gets the name C declarations give the type, e.g. ViReal64.
        /// </summary>
        internal string CName { get; private set; }

        /// <summary>
        /// All primitive types, looked up by name when a project is read back.
        /// </summary>
        internal static readonly IviCPrimitiveType[] All = { Boolean, Int32, Int64, Real64, String, Session };

        private static readonly Dictionary<IviComType, IviCPrimitiveType> IviComTypes = new Dictionary<IviComType, IviCPrimitiveType>
        {
            { IviComPrimitiveType.Boolean, Boolean },
            { IviComPrimitiveType.Int32, Int32 },
            { IviComPrimitiveType.Int64, Int64 },
            { IviComPrimitiveType.Double, Real64 },
            { IviComPrimitiveType.String, String }
        };

        /// <summary>
        /// Returns the primitive type that carries values of the type: enumerations are 32-bit
        /// integers.
        /// </summary>
        internal static IviCPrimitiveType ValueTypeOf(IviCType type)
        {
            return type as IviCPrimitiveType ?? Int32;
        }

        /// <summary>
        /// Returns the IVI-C type that carries values of the IVI-COM type: enums are 32-bit
        /// integers; null for a type IVI-C attributes cannot carry (interfaces).
        /// </summary>
        internal static IviCPrimitiveType FromIviCom(IviComType type)
        {
            IviCPrimitiveType result;
            return type is IviComEnum ? Int32 : IviComTypes.TryGetValue(type, out result) ? result : null;
        }
    }
}
