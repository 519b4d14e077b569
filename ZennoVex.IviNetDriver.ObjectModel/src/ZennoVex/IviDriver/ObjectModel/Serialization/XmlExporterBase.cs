namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Writes a driver object model as XML under a root element of the name and namespace a derived
    /// exporter gives.
    /// </summary>
    public class XmlExporterBase
    {
        private readonly string rootName;
        private readonly XNamespace rootNamespace;

        /// <summary>
        /// Creates an exporter writing the specified root element name and namespace.
        /// </summary>
        public XmlExporterBase(string rootName, string namespaceName)
        {
            this.rootName = rootName;
            this.rootNamespace = namespaceName;
        }

        /// <summary>
        /// Returns the XML of the whole driver model. Referenced assemblies that were imported from compiled
        /// assemblies are written as references only, unless they are among importedAssembliesToEmbed.
        /// </summary>
        public string Export(DriverBase driver, params IviNetAssembly[] importedAssembliesToEmbed)
        {
            XElement root = new XElement(this.rootNamespace + this.rootName);
            driver.WriteXml(root, this.rootNamespace, importedAssembliesToEmbed);
            return root.ToString();
        }
    }
}
