namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type is the base of the types of IVI-C parameters and attributes.
    /// </summary>
    public abstract class IviCType
    {
        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        public string Name { get; protected set; }
    }
}
