namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Simulation settings of a property or method.
    /// </summary>
    public class SimulationInfo
    {
        /// <summary>
        /// Creates empty simulation settings.
        /// </summary>
        internal SimulationInfo()
        {
            this.DataMap = new Dictionary<string, SimulationData>();
        }

        /// <summary>
        /// Gets or sets how simulated values are produced.
        /// </summary>
        public SimulationStyle Style { get; set; }

        /// <summary>
        /// Gets the simulated data, keyed by the setting it applies to; the empty key applies to any setting.
        /// </summary>
        public Dictionary<string, SimulationData> DataMap { get; private set; }
    }
}
