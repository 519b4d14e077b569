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
            this.Driver = driver;
        }

        /// <summary>
        /// Gets the driver this part belongs to.
        /// </summary>
        internal DriverBase Driver { get; private set; }

        /// <summary>
        /// Gets the IVI-C library of the driver.
        /// </summary>
        public IviCLibrary Library
        {
            get { return this.library; }
        }

        /// <summary>
        /// Gets or sets the description of the IVI-C part.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Adds the inherent IVI-C functions: the accessors that get and set attributes of each
        /// type, with their standard parameters.
        /// </summary>
        internal void AddInherentCapabilities()
        {
            foreach (IviCPrimitiveType type in new[] { IviCPrimitiveType.Int32, IviCPrimitiveType.Real64, IviCPrimitiveType.String, IviCPrimitiveType.Boolean, IviCPrimitiveType.Session })
            {
                this.library.RootNode.Functions.Add(CreateAttributeAccessor("GetAttribute" + type.CName, type, true));
                this.library.RootNode.Functions.Add(CreateAttributeAccessor("SetAttribute" + type.CName, type, false));
            }

            this.library.RootNode.Functions.Add(CreateAttributeAccessor(StringDecoder.Decode("ᒰᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ"), IviCPrimitiveType.Int64, true));
            this.library.RootNode.Functions.Add(CreateAttributeAccessor(StringDecoder.Decode("ᒼᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ"), IviCPrimitiveType.Int64, false));
        }

        /// <summary>
        /// Creates an attribute accessor: session, repeated capability identifier and attribute ID,
        /// then the value; a string getter passes the size of the buffer before the value.
        /// </summary>
        private static IviCFunction CreateAttributeAccessor(string name, IviCPrimitiveType type, bool getter)
        {
            var function = new IviCFunction { Name = name, DisplayName = name, HelpSummary = (getter ? "Reads the value of an attribute of type " : "Writes the value of an attribute of type ") + type.CName + "." };
            function.Parameters.Add(new IviCFunctionParameter { Name = "Vi", Type = IviCPrimitiveType.Session, HelpSummary = "The instrument session." });
            function.Parameters.Add(new IviCFunctionParameter { Name = "RepCapIdentifier", Type = IviCPrimitiveType.String, HelpSummary = "The repeated capability the attribute applies to; empty for none." });
            function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeID", Type = IviCPrimitiveType.Int32, HelpSummary = "The ID of the attribute." });
            if (getter && type == IviCPrimitiveType.String)
            {
                function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeValueBufferSize", Type = IviCPrimitiveType.Int32, HelpSummary = "The number of characters the value buffer holds." });
            }

            function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeValue", Type = type, Direction = getter ? ParameterDirection.Out : ParameterDirection.In, HelpSummary = getter ? "Returns the value of the attribute." : "The value to set the attribute to." });
            return function;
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
                XmlModel.Attribute("Description", this.Description),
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
            this.Description = (string)element.Attribute("Description");
            this.library.AttributeIdBase = (int)element.Attribute("AttributeIdBase");
            this.library.ErrorCodeBase = (uint)element.Attribute("ErrorCodeBase");
            this.library.WarningCodeBase = (int)element.Attribute("WarningCodeBase");
            ReadBranch(element.Element(ns + "Branch"), ns, this.library.RootNode, this.Driver);
        }

        private static XElement WriteBranch(XNamespace ns, IviCBranchNode branch)
        {
            return WriteNode(ns + "Branch", branch,
                branch.Functions.Select(f => WriteNode(ns + "Function", f,
                    XmlModel.Attribute("AssociatedRepeatedCapability", f.AssociatedRepeatedCapability?.Name), IviComXml.WriteMemberReference(f.IviComMethodOrProperty),
                    XmlModel.Attribute("IsIviCGetterFunction", (f.IviComMethodOrProperty as IviComProperty)?.IviCGetterFunction == f ? (bool?)true : null),
                    XmlModel.Attribute("IsIviCSetterFunction", (f.IviComMethodOrProperty as IviComProperty)?.IviCSetterFunction == f ? (bool?)true : null),
                    f.Parameters.Select(p => new XElement(ns + "Parameter",
                    XmlModel.Attribute("Name", p.Name), XmlModel.Attribute("Type", p.Type.Name), XmlModel.Attribute("Direction", p.Direction),
                    XmlModel.Attribute("IsArray", p.IsArray), XmlModel.Attribute("Kind", p.Kind), XmlModel.Attribute("HelpSummary", p.HelpSummary))))),
                branch.Attributes.Select(a => WriteNode(ns + "Attribute", a,
                    XmlModel.Attribute("Type", a.Type.Name), XmlModel.Attribute("IsClassDriverAttribute", a.IsClassDriverAttribute),
                    XmlModel.Attribute("AssociatedRepeatedCapability", a.AssociatedRepeatedCapability?.Name), IviComXml.WriteMemberReference(a.IviComProperty))),
                branch.Branches.Select(b => WriteBranch(ns, b)));
        }

        private static XElement WriteNode(XName name, IviCNode node, params object[] content)
        {
            return new XElement(name, XmlModel.Attribute("Name", node.Name), XmlModel.Attribute("DisplayName", node.DisplayName),
                XmlModel.Attribute("HelpSummary", node.HelpSummary), XmlModel.Attribute("Excluded", node.Excluded), XmlModel.WriteCustomFields(name.Namespace, node.CustomFields), content);
        }

        private static void ReadBranch(XElement element, XNamespace ns, IviCBranchNode branch, DriverBase driver)
        {
            ReadNode(element, branch);
            foreach (XElement e in element.Elements(ns + "Function"))
            {
                IviCFunction function = ReadNode(e, new IviCFunction());
                function.AssociatedRepeatedCapability = driver.RepeatedCapabilities[(string)e.Attribute("AssociatedRepeatedCapability")];
                function.IviComMethodOrProperty = IviComXml.ReadMemberReference(e, driver.IviCom?.TypeLib);
                if (null != e.Attribute("IsIviCGetterFunction"))
                {
                    ((IviComProperty)function.IviComMethodOrProperty).IviCGetterFunction = function;
                }
                if (null != e.Attribute("IsIviCSetterFunction"))
                {
                    ((IviComProperty)function.IviComMethodOrProperty).IviCSetterFunction = function;
                }
                foreach (XElement p in e.Elements(ns + "Parameter"))
                {
                    string parameterType = (string)p.Attribute("Type");
                    function.Parameters.Add(new IviCFunctionParameter
                    {
                        Name = (string)p.Attribute("Name"),
                        Type = IviCPrimitiveType.All.First(t => t.Name == parameterType),
                        Direction = XmlModel.ReadEnum<ParameterDirection>(p, "Direction"),
                        IsArray = (bool)p.Attribute("IsArray"),
                        Kind = XmlModel.ReadEnum<ParameterKind>(p, "Kind"),
                        HelpSummary = (string)p.Attribute("HelpSummary")
                    });
                }

                branch.Functions.Add(function);
            }
            foreach (XElement e in element.Elements(ns + "Attribute"))
            {
                string typeName = (string)e.Attribute("Type");
                IviCAttribute attribute = ReadNode(e, new IviCAttribute());
                attribute.Type = IviCPrimitiveType.All.First(t => t.Name == typeName);
                attribute.IsClassDriverAttribute = (bool)e.Attribute("IsClassDriverAttribute");
                attribute.AssociatedRepeatedCapability = driver.RepeatedCapabilities[(string)e.Attribute("AssociatedRepeatedCapability")];
                attribute.IviComProperty = (IviComProperty)IviComXml.ReadMemberReference(e, driver.IviCom?.TypeLib);
                branch.Attributes.Add(attribute);
            }
            foreach (XElement e in element.Elements(ns + "Branch"))
            {
                var sub = new IviCBranchNode();
                ReadBranch(e, ns, sub, driver);
                branch.Branches.Add(sub);
            }
        }

        private static T ReadNode<T>(XElement element, T node) where T : IviCNode
        {
            node.Name = (string)element.Attribute("Name");
            node.DisplayName = (string)element.Attribute("DisplayName");
            node.HelpSummary = (string)element.Attribute("HelpSummary");
            node.Excluded = (bool)element.Attribute("Excluded");
            XmlModel.ReadCustomFields(element, node.CustomFields);
            return node;
        }
    }
}
