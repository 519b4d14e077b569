using ZennoVex.IviDriver.ObjectModel.Serialization;

namespace ZennoVex.IviComDriver.ObjectModel.Serialization
{
    /// <summary>
    /// This type imports driver objects from the XML strings <see cref="XmlExporter"/> writes.
    /// </summary>
    public class XmlImporter : XmlImporterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlImporter"/> class. It accepts the
        /// document name and namespace the exporter writes; no schema is given, so the document
        /// is not validated.
        /// </summary>
        public XmlImporter()
            : base(null, StringDecoder.Decode("ᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛᒹᓛᓘᓓᓎᓌᓝ"),
                   StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓙᓊᓌᓒᓏᓒᓌᓖᓒᓗᓍᓠᓘᓛᓔᓜᒗᓌᓘᓖᒘᒷᓒᓖᓋᓞᓜᒭᓛᓒᓟᓎᓛᒼᓝᓞᓍᓒᓘᒘᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛ"))
        {
        }

        /// <summary>
        /// Creates a new <see cref="Driver"/> from its XML representation.
        /// </summary>
        /// <param name="xml">The XML representation of the driver.</param>
        /// <returns>The driver.</returns>
        public Driver Import(string xml)
        {
            Driver driver = new Driver();
            Import(xml, driver);
            return driver;
        }
    }
}
