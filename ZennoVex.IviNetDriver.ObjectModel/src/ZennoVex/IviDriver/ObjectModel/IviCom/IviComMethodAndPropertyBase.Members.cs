namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type is the base of the methods and properties of an IVI-COM interface.
    /// </summary>
    public abstract partial class IviComMethodAndPropertyBase
    {
        private readonly NamedItemCollection<IviComParameter> parameters;

        /// <summary>
        /// Gets or sets the help summary of the method or property.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets the interface that declares the method or property; it is set when the member is
        /// added to the interface.
        /// </summary>
        public IviComInterface ParentType { get; internal set; }

        /// <summary>
        /// Gets the parameters of the method, or the index parameters of the property.
        /// </summary>
        public NamedItemCollection<IviComParameter> Parameters
        {
            get { return this.parameters; }
        }
    }
}
