namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents a method of an IVI-COM interface.
    /// </summary>
    public partial class IviComMethod : IviComMethodAndPropertyBase
    {
        /// <summary>
        /// Creates a method that returns no value.
        /// </summary>
        public IviComMethod()
        {
            this.ReturnValueType = IviComPrimitiveType.Void;
        }

        /// <summary>
        /// Gets or sets the type of the return value; <see cref="IviComPrimitiveType.Void"/> when
        /// the method returns no value.
        /// </summary>
        public IviComType ReturnValueType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the method returns an array.
        /// </summary>
        public bool ReturnValueIsArray { get; set; }

        /// <summary>
        /// Gets or sets the help summary of the return value.
        /// </summary>
        public string ReturnValueHelpSummary { get; set; }
    }
}
