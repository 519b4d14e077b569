namespace ZennoVex.IviDriver.ObjectModel.Serialization
{
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;

    /// <summary>
    /// Reads a driver object model from the XML that <see cref="XmlExporterBase"/> writes, after checking it
    /// against a schema.
    /// </summary>
    public class XmlImporterBase
    {
        private readonly XmlSchema schema;
        private readonly string rootName;
        private readonly XNamespace rootNamespace;

        /// <summary>
        /// Creates an importer that validates with the schema and expects the specified root element name
        /// and namespace.
        /// </summary>
        public XmlImporterBase(XmlSchema schema, string rootName, string namespaceName)
        {
            this.schema = schema;
            this.rootName = rootName;
            this.rootNamespace = namespaceName;
        }

        /// <summary>
        /// Validates the XML against the schema and fills the driver from it.
        /// </summary>
        public void Import(string xml, DriverBase driver)
        {
            XmlReaderSettings settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            if (null != this.schema)
            {
                settings.Schemas.Add(this.schema);
            }

            XDocument document;
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
            {
                document = XDocument.Load(reader);
            }

            if (document.Root.Name != this.rootNamespace + this.rootName)
            {
                throw new XmlException("The root element is " + document.Root.Name + ", not " + (this.rootNamespace + this.rootName) + ".");
            }

            driver.ReadXml(document.Root, this.rootNamespace);
        }
    }
}
