namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// The parts of an IVI-COM parameter the help pages read.
    /// </summary>
    public partial class IviComParameter
    {
        /// <summary>
        /// Gets or sets what the parameter stands for (e.g. a repeated capability name).
        /// </summary>
        public ParameterKind Kind { get; set; }

        /// <summary>
        /// Gets the method or property that holds the parameter.
        /// </summary>
        public IviComMethodAndPropertyBase ParentMethodOrProperty { get; internal set; }
    }
}
