/*
 * Reads a combined XML schema from two resources embedded in the executing assembly and keeps it
 * in a static field that is loaded once per type. Each constructor passes that schema and two
 * decoded literals to the base importer. Import then creates an empty Driver and has the base
 * importer fill it from the given XML.
 */
namespace ZennoVex.IviNetDriver.ObjectModel.Serialization
{
    using System.IO;
    using System.Reflection;
    using ZennoVex.Utility;
    using System.Xml.Schema;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// XML importer for Nimbus IVI .NET objects.
    /// </summary>
    public class XmlImporter
        : XmlImporterBase
    {
        private static XmlSchema GetXmlSchema()
        {
            // The first resource is the outer schema. The second is attached through an
            // XmlSchemaInclude whose Schema is set directly, so no location has to be resolved
            // when the include is processed.
            XmlSchema xmlSchemaFinal = GetXmlSchema(StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛᒗᒸᓋᓓᓎᓌᓝᒶᓘᓍᓎᓕᒗᒼᓎᓛᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᒗᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛᒷᓘᒲᓗᓌᓕᓞᓍᓎᒗᓡᓜᓍ"));

            XmlSchema xmlSchemaIviNetdriver = GetXmlSchema(StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛᒗᒸᓋᓓᓎᓌᓝᒶᓘᓍᓎᓕᒗᒼᓎᓛᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᒗᒲᓟᓒᒭᓛᓒᓟᓎᓛᒗᓡᓜᓍ"));
            XmlSchemaInclude xmlSchemaInclude = new XmlSchemaInclude();
            xmlSchemaInclude.Schema = xmlSchemaIviNetdriver;
            xmlSchemaFinal.Includes.Add(xmlSchemaInclude);

            return xmlSchemaFinal;
        }

        private static XmlSchema GetXmlSchema(string resource)
        {
            XmlSchema final = null;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null for an unknown resource name, and the
            // StreamReader constructor then throws ArgumentNullException.
            using (StreamReader reader = new StreamReader(executingAssembly.GetManifestResourceStream(resource)))
            {
                // Environment and registry variables in the schema text are expanded before it is
                // parsed.
                string xml = EnvironmentUtility.ExpandEnvironmentAndRegistryVariables(reader.ReadToEnd());
                using (StringReader stringReader = new StringReader(xml))
                {
                    // With a null validation handler, XmlSchema.Read throws an XmlSchemaException
                    // on schema errors instead of reporting them.
                    final = XmlSchema.Read(stringReader, null);
                }
            }

            return final;
        }

        /// <summary>
        /// Create an instance of <see cref="XmlImporter"/>.
        /// </summary>
        public XmlImporter()
            : base(XmlSchemaFinal, StringDecoder.Decode("ᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛᒹᓛᓘᓓᓎᓌᓝ"),
            StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓙᓊᓌᓒᓏᓒᓌᓖᓒᓗᓍᓠᓘᓛᓔᓜᒗᓌᓘᓖᒘᒷᓒᓖᓋᓞᓜᒭᓛᓒᓟᓎᓛᒼᓝᓞᓍᓒᓘᒘᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛ"))
        {
        }

        /// <summary>
        /// Create a new <see cref="Driver"/> instance from XML using this importer as configured.
        /// </summary>
        public Driver Import(string xml)
        {
            // The base importer fills this new driver in place, and the same instance is returned.
            Driver driver = new Driver();
            base.Import(xml, driver);
            return driver;
        }

        /// <summary>
        /// The static initializer runs before the first constructor reads the field; if loading a
        /// schema fails, the exception surfaces as a TypeInitializationException.
        /// </summary>
        private static XmlSchema XmlSchemaFinal = GetXmlSchema();
    }
}
