namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A repeated capability of a driver, e.g. the channels of an instrument.
    /// </summary>
    public class RepeatedCapability
    {
        /// <summary>
        /// Creates a repeated capability with the specified name.
        /// </summary>
        public RepeatedCapability(string name)
        {
            this.Name = name;
            this.PhysicalNameLists = new List<string>();
        }

        /// <summary>
        /// Gets the name of the repeated capability.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets how the repeated capability is exposed.
        /// </summary>
        public RepeatedCapabilityStyle Style { get; set; }

        /// <summary>
        /// Gets or sets whether the physical names are known only at run time.
        /// </summary>
        public bool IsDynamic { get; set; }

        /// <summary>
        /// Gets or sets the repeated capability this one is nested in, null for a top-level one.
        /// </summary>
        public RepeatedCapability Parent { get; set; }

        /// <summary>
        /// Gets the physical name lists, one per model group.
        /// </summary>
        public IList<string> PhysicalNameLists { get; private set; }
    }
}
