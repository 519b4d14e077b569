namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A generic parameter of a type or method.
    /// </summary>
    public class IviNetGenericParameter : IviNetType
    {
        /// <summary>
        /// Creates a generic parameter with the specified name.
        /// </summary>
        internal IviNetGenericParameter(string name)
        {
            this.BaseName = name;
        }
    }
}
