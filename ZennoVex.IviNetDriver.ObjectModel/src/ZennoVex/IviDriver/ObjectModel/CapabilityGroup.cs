namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// A capability group of an IVI instrument class, e.g. the base capabilities or an extension group.
    /// </summary>
    public class CapabilityGroup
    {
        /// <summary>
        /// Creates a capability group.
        /// </summary>
        public CapabilityGroup(string name, string description, bool isSupported)
        {
            this.Name = name;
            this.Description = description;
            this.IsSupported = isSupported;
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description of the group.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets whether the driver supports the group.
        /// </summary>
        public bool IsSupported { get; private set; }
    }
}
