namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents a parameter of an IVI-COM method, or an index parameter of a property.
    /// </summary>
    public partial class IviComParameter
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter.
        /// </summary>
        public IviComType Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter is an array.
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// Gets or sets the direction in which the parameter passes its value.
        /// </summary>
        public ParameterDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets the help summary of the parameter.
        /// </summary>
        public string HelpSummary { get; set; }
    }
}
