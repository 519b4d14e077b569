namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A parameter of a method or indexed property.
    /// </summary>
    public partial class IviNetParameter
    {
        /// <summary>
        /// Creates a parameter of the specified method or property.
        /// </summary>
        internal IviNetParameter(string name, IviNetType type, ParameterDirection direction, IviNetMethodAndPropertyBase parentMethodOrProperty)
        {
            this.Name = name;
            this.Type = type;
            this.Direction = direction;
            this.ParentMethodOrProperty = parentMethodOrProperty;
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        internal IviNetType Type { get; private set; }

        /// <summary>
        /// Gets the direction of the parameter.
        /// </summary>
        internal ParameterDirection Direction { get; private set; }

        /// <summary>
        /// Gets or sets the help summary of the parameter.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets the method or property the parameter belongs to.
        /// </summary>
        internal IviNetMethodAndPropertyBase ParentMethodOrProperty { get; private set; }
    }
}
