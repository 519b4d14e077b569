namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents one of the built-in IVI-COM types. Each one exists once, so the
    /// instances are compared by reference.
    /// </summary>
    public sealed class IviComPrimitiveType : IviComType
    {
        private IviComPrimitiveType(string name, object defaultValue)
        {
            this.Name = name;
            this.DefaultValue = defaultValue;
        }

        /// <summary>The boolean type.</summary>
        public static readonly IviComPrimitiveType Boolean = new IviComPrimitiveType("VARIANT_BOOL", false);

        /// <summary>The double type.</summary>
        public static readonly IviComPrimitiveType Double = new IviComPrimitiveType("DOUBLE", 0.0);

        /// <summary>The 16-bit integer type.</summary>
        public static readonly IviComPrimitiveType Int16 = new IviComPrimitiveType("SHORT", (short)0);

        /// <summary>The 32-bit integer type.</summary>
        public static readonly IviComPrimitiveType Int32 = new IviComPrimitiveType("LONG", 0);

        /// <summary>The 64-bit integer type.</summary>
        public static readonly IviComPrimitiveType Int64 = new IviComPrimitiveType("__int64", 0L);

        /// <summary>The string type.</summary>
        public static readonly IviComPrimitiveType String = new IviComPrimitiveType("BSTR", string.Empty);

        /// <summary>The type a method returns when it returns no value.</summary>
        public static readonly IviComPrimitiveType Void = new IviComPrimitiveType("VOID", null);

        /// <summary>
        /// Gets the value a new item of this type holds.
        /// </summary>
        internal object DefaultValue { get; private set; }

        /// <summary>
        /// All primitive types, looked up by name when a project is read back.
        /// </summary>
        internal static readonly IviComPrimitiveType[] All = { Boolean, Double, Int16, Int32, Int64, String, Void };
    }
}
