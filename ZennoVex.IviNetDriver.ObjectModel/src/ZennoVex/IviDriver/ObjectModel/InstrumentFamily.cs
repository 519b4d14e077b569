namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A named family of instrument models supported by a driver.
    /// </summary>
    public class InstrumentFamily
    {
        /// <summary>
        /// Creates an instrument family holding the specified models.
        /// </summary>
        public InstrumentFamily(string name, string[] models)
        {
            this.Name = name;
            this.Models = new List<string>(models);
        }

        /// <summary>
        /// Gets the name of the family.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the models of the family.
        /// </summary>
        public IList<string> Models { get; private set; }
    }
}
