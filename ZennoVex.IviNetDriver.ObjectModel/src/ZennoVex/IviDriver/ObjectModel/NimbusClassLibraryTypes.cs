namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// The driver class library types that a driver's assembly holds.
    /// </summary>
    public class NimbusClassLibraryTypes
    {
        private readonly DriverBase driver;

        /// <summary>
        /// Creates the look-up for the specified driver.
        /// </summary>
        internal NimbusClassLibraryTypes(DriverBase driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// Gets the namespace of the class library types.
        /// </summary>
        internal string Namespace
        {
            get { return StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ"); }
        }

        /// <summary>
        /// Gets the base class of a driver's main class, null while the assembly lacks it.
        /// </summary>
        public IviNetClass Driver
        {
            get
            {
                return this.driver.IviNet.Assembly.Classes.FirstOrDefault(c => c.Namespace == this.Namespace
                    && c.BaseName == StringDecoder.Decode("ᒭᓛᓒᓟᓎᓛ") && 0 == c.GenericParameters.Count);
            }
        }

        /// <summary>
        /// Gets the interface implemented by the base class of all driver nodes, null while the assembly lacks it.
        /// </summary>
        internal IviNetInterface DriverNodeInterface
        {
            get
            {
                return this.driver.IviNet.Assembly.Interfaces.FirstOrDefault(i => i.Namespace == this.Namespace
                    && i.BaseName == StringDecoder.Decode("ᒲᒭᓛᓒᓟᓎᓛᒷᓘᓍᓎ"));
            }
        }
    }
}
