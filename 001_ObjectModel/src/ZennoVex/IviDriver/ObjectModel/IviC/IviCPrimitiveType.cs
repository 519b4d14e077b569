namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents one of the built-in IVI-C types. Each one exists once, so the
    /// instances are compared by reference.
    /// </summary>
    public sealed class IviCPrimitiveType : IviCType
    {
        private IviCPrimitiveType(string name)
        {
            this.Name = name;
        }

        /// <summary>The 32-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int32 = new IviCPrimitiveType("ViInt32");

        /// <summary>The 64-bit integer type.</summary>
        public static readonly IviCPrimitiveType Int64 = new IviCPrimitiveType("ViInt64");

        /// <summary>
        /// All primitive types, looked up by name when a project is read back.
        /// </summary>
        internal static readonly IviCPrimitiveType[] All = { Int32, Int64 };
    }
}
