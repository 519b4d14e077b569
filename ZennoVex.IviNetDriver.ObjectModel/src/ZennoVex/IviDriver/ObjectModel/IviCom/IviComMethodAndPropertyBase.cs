namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type is the base of the methods and properties of an IVI-COM interface.
    /// </summary>
    public abstract partial class IviComMethodAndPropertyBase
    {
        /// <summary>
        /// Gets or sets the name of the method or property.
        /// </summary>
        public string Name { get; set; }
    }
}
