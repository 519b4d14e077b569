namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// The primitive types the generators name.
    /// </summary>
    public partial class IviNetPrimitiveType
    {
        /// <summary>
        /// Gets the type System.Void.
        /// </summary>
        public static IviNetPrimitiveType Void
        {
            get { return (IviNetPrimitiveType)FromType(typeof(void)); }
        }

        /// <summary>
        /// Gets the type System.String.
        /// </summary>
        public static IviNetPrimitiveType String
        {
            get { return (IviNetPrimitiveType)FromType(typeof(string)); }
        }

        /// <summary>
        /// Gets the type System.Boolean.
        /// </summary>
        public static IviNetPrimitiveType Boolean
        {
            get { return (IviNetPrimitiveType)FromType(typeof(bool)); }
        }
    }
}
