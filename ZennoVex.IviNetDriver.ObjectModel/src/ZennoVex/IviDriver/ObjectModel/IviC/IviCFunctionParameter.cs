namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents a parameter of an IVI-C function.
    /// </summary>
    public class IviCFunctionParameter
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter (of one element when it is an array).
        /// </summary>
        public IviCType Type { get; set; }

        /// <summary>
        /// Gets or sets the direction in which the parameter passes its value.
        /// </summary>
        public ParameterDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets whether the parameter is an array.
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// Gets or sets what the parameter stands for (e.g. a repeated capability name).
        /// </summary>
        public ParameterKind Kind { get; set; }

        /// <summary>
        /// Gets or sets the help text of the parameter.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets the function that holds the parameter.
        /// </summary>
        public IviCFunction ParentFunction { get; internal set; }
    }
}
