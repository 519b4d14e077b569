namespace ZennoVex.IviDriver.ObjectModel
{
    using System;

    /// <summary>
    /// An IVI specification a driver publishes an API of: its name and version.
    /// </summary>
    public class IviSpecificationInfo
    {
        /// <summary>
        /// Creates the information for a specification.
        /// </summary>
        internal IviSpecificationInfo(string name, Version version)
        {
            this.Name = name;
            this.Version = version;
        }

        /// <summary>
        /// Gets the name of the specification.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the version of the specification.
        /// </summary>
        public Version Version { get; private set; }
    }
}
