namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// The kind of a parameter.
    /// </summary>
    public partial class IviNetParameter
    {
        /// <summary>
        /// Gets or sets the kind of the parameter, e.g. the index of a repeated capability instance.
        /// </summary>
        public ParameterKind Kind { get; set; }
    }
}
