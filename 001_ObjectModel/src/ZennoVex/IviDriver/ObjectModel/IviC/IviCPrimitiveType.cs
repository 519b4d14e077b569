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
        private IviCPrimitiveType(string name)
        {
            this.Name = name;
        }

        /// <summary>The boolean type.</summary>
        public static readonly IviCPrimitiveType Boolean = new IviCPrimitiveType("ViBoolean");

        /// <summary>The 32-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int32 = new IviCPrimitiveType("ViInt32");

        /// <summary>The 64-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int64 = new IviCPrimitiveType("ViInt64");

        /// <summary>The double type.</summary>
        public static readonly IviCPrimitiveType Real64 = new IviCPrimitiveType("ViReal64");

        /// <summary>The string type.</summary>
        public static readonly IviCPrimitiveType String = new IviCPrimitiveType("ViString");

        /// <summary>
        /// All primitive types, looked up by name when a project is read back.
        /// </summary>
        internal static readonly IviCPrimitiveType[] All = { Boolean, Int32, Int64, Real64, String };

        private static readonly Dictionary<IviComType, IviCPrimitiveType> IviComTypes = new Dictionary<IviComType, IviCPrimitiveType>
        {
            { IviComPrimitiveType.Boolean, Boolean },
            { IviComPrimitiveType.Int32, Int32 },
            { IviComPrimitiveType.Int64, Int64 },
            { IviComPrimitiveType.Double, Real64 },
            { IviComPrimitiveType.String, String }
        };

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
