namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Direction of a method parameter.
    /// </summary>
    public enum ParameterDirection
    {
        /// <summary>
        /// In.
        /// </summary>
        In,

        /// <summary>
        /// Out.
        /// </summary>
        Out,

        /// <summary>
        /// InOut.
        /// </summary>
        InOut,

        /// <summary>
        /// Input.
        /// </summary>
        Input = In
    }
}
