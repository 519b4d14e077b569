namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// IVI-C part of a driver object model.
    /// </summary>
    public class IviCInfo
    {
        private readonly IviCLibrary library = new IviCLibrary();

        /// <summary>
        /// Creates the IVI-C part of the specified driver.
        /// </summary>
        public IviCInfo(DriverBase driver)
        {
        }

        /// <summary>
        /// Gets the IVI-C library of the driver.
        /// </summary>
        public IviCLibrary Library
        {
            get { return this.library; }
        }

        /// <summary>
        /// Adds the inherent IVI-C functions: the accessors of 64-bit integer attributes.
        /// </summary>
        internal void AddInherentCapabilities()
        {
            this.library.RootNode.Functions.Add(new IviCFunction { Name = StringDecoder.Decode("ᒰᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ") });
            this.library.RootNode.Functions.Add(new IviCFunction { Name = StringDecoder.Decode("ᒼᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ") });
        }

        /// <summary>
        /// Adds a branch per IVI-COM interface, named after it, holding an attribute for each of its
        /// properties whose value an IVI-C attribute can carry.
        /// </summary>
        internal void AddAttributes(IEnumerable<IviComInterface> interfaces)
        {
            foreach (IviComInterface iface in interfaces)
            {
                var branch = new IviCBranchNode { Name = iface.Name, DisplayName = iface.Name };
                foreach (IviComProperty property in iface.Properties)
                {
                    IviCPrimitiveType type = IviCPrimitiveType.FromIviCom(property.Type);
                    if (type != null)
                    {
                        branch.Attributes.Add(new IviCAttribute { Name = property.Name, DisplayName = property.Name, Type = type, IviComProperty = property });
                    }
                }
                this.library.RootNode.Branches.Add(branch);
            }
        }

        /// <summary>
        /// Writes this part as an XML element.
        /// </summary>
        internal XElement WriteXml(XNamespace ns)
        {
            return new XElement(ns + "IviC",
                XmlModel.Attribute("Prefix", this.library.Prefix),
                XmlModel.Attribute("AttributeIdBase", this.library.AttributeIdBase),
                XmlModel.Attribute("ErrorCodeBase", this.library.ErrorCodeBase),
                XmlModel.Attribute("WarningCodeBase", this.library.WarningCodeBase),
                WriteBranch(ns, this.library.RootNode));
        }

        /// <summary>
        /// Reads this part from the XML element <see cref="WriteXml"/> wrote.
        /// </summary>
        internal void ReadXml(XElement element, XNamespace ns)
        {
            this.library.Prefix = (string)element.Attribute("Prefix");
            this.library.AttributeIdBase = (int)element.Attribute("AttributeIdBase");
            this.library.ErrorCodeBase = (uint)element.Attribute("ErrorCodeBase");
            this.library.WarningCodeBase = (int)element.Attribute("WarningCodeBase");
            ReadBranch(element.Element(ns + "Branch"), ns, this.library.RootNode);
        }

        private static XElement WriteBranch(XNamespace ns, IviCBranchNode branch)
        {
            return WriteNode(ns + "Branch", branch,
                branch.Functions.Select(f => WriteNode(ns + "Function", f)),
                branch.Attributes.Select(a => WriteNode(ns + "Attribute", a,
                    XmlModel.Attribute("Type", a.Type.Name), XmlModel.Attribute("IsClassDriverAttribute", a.IsClassDriverAttribute))),
                branch.Branches.Select(b => WriteBranch(ns, b)));
        }

        private static XElement WriteNode(XName name, IviCNode node, params object[] content)
        {
            return new XElement(name, XmlModel.Attribute("Name", node.Name), XmlModel.Attribute("DisplayName", node.DisplayName), content);
        }

        private static void ReadBranch(XElement element, XNamespace ns, IviCBranchNode branch)
        {
            ReadNode(element, branch);
            foreach (XElement e in element.Elements(ns + "Function"))
            {
                branch.Functions.Add(ReadNode(e, new IviCFunction()));
            }
            foreach (XElement e in element.Elements(ns + "Attribute"))
            {
                string typeName = (string)e.Attribute("Type");
                IviCAttribute attribute = ReadNode(e, new IviCAttribute());
                attribute.Type = IviCPrimitiveType.All.First(t => t.Name == typeName);
                attribute.IsClassDriverAttribute = (bool)e.Attribute("IsClassDriverAttribute");
                branch.Attributes.Add(attribute);
            }
            foreach (XElement e in element.Elements(ns + "Branch"))
            {
                var sub = new IviCBranchNode();
                ReadBranch(e, ns, sub);
                branch.Branches.Add(sub);
            }
        }

        private static T ReadNode<T>(XElement element, T node) where T : IviCNode
        {
            node.Name = (string)element.Attribute("Name");
            node.DisplayName = (string)element.Attribute("DisplayName");
            return node;
        }
    }
}
