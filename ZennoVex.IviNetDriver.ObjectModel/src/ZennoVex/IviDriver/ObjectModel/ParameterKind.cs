namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Kind of a method parameter.
    /// </summary>
    public enum ParameterKind
    {
        /// <summary>
        /// Normal.
        /// </summary>
        Normal,

        /// <summary>
        /// RepCap.
        /// </summary>
        RepCap,

        /// <summary>
        /// RepeatedCapability.
        /// </summary>
        RepeatedCapability = RepCap,

        /// <summary>
        /// RepeatedCapabilityIndex.
        /// </summary>
        RepeatedCapabilityIndex
    }
}
