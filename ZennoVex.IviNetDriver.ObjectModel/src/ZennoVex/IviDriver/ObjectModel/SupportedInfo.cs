namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Whether a method or property is supported by the models a model-specific entry stands for.
    /// </summary>
    public class SupportedInfo
    {
        /// <summary>
        /// Gets whether the member is supported.
        /// </summary>
        public bool IsSupported { get; internal set; }
    }
}
