namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// A simulated value.
    /// </summary>
    public class SimulationData
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public object Value { get; set; }
    }
}
