namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// XML form of the IVI.NET part.
    /// </summary>
    public partial class IviNetInfo
    {
        /// <summary>
        /// Returns the element holding this part and the driver's assembly with its references.
        /// </summary>
        internal XElement WriteXml(XNamespace ns, IviNetAssembly[] importedAssembliesToEmbed)
        {
            return new XElement(
                ns + "IviNet",
                XmlModel.Attribute("Description", this.Description),
                XmlModel.Attribute("Version", this.Version),
                XmlModel.Attribute("MinimalIviVersion", this.MinimalIviVersion),
                new IviNetXmlWriter(ns, importedAssembliesToEmbed).WriteAssembly(ns + "Assembly", this.Assembly));
        }

        /// <summary>
        /// Fills this (new) part from its element; returns the reader, which resolves further type references.
        /// </summary>
        internal IviNetXmlReader ReadXml(XElement element, XNamespace ns)
        {
            this.Description = (string)element.Attribute("Description");
            this.Version = XmlModel.ReadVersion(element, "Version");
            this.MinimalIviVersion = XmlModel.ReadVersion(element, "MinimalIviVersion");
            IviNetXmlReader reader = new IviNetXmlReader(ns, this.Assembly);
            reader.ReadAssembly(element.Element(ns + "Assembly"));
            return reader;
        }
    }
}
