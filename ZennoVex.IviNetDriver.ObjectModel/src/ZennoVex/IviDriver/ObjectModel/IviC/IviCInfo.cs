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
            foreach (IviCPrimitiveType type in new[] { IviCPrimitiveType.Int32, IviCPrimitiveType.Real64, IviCPrimitiveType.String, IviCPrimitiveType.Boolean,
                IviCPrimitiveType.Session })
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
            var function = new IviCFunction { Name = name, DisplayName = name,
                HelpSummary = (getter ? "Reads the value of an attribute of type " : "Writes the value of an attribute of type ") + type.CName + "." };
            function.Parameters.Add(new IviCFunctionParameter { Name = "Vi", Type = IviCPrimitiveType.Session, HelpSummary = "The instrument session." });
            function.Parameters.Add(new IviCFunctionParameter { Name = "RepCapIdentifier", Type = IviCPrimitiveType.String,
                HelpSummary = "The repeated capability the attribute applies to; empty for none." });
            function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeID", Type = IviCPrimitiveType.Int32,
                HelpSummary = "The ID of the attribute." });
            if (getter && type == IviCPrimitiveType.String)
            {
                function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeValueBufferSize", Type = IviCPrimitiveType.Int32,
                    HelpSummary = "The number of characters the value buffer holds." });
            }

            function.Parameters.Add(new IviCFunctionParameter { Name = "AttributeValue", Type = type,
                Direction = getter ? ParameterDirection.Out : ParameterDirection.In,
                HelpSummary = getter ? "Returns the value of the attribute." : "The value to set the attribute to." });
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
                WriteBranch(ns, this.library.RootNode, this.Driver.IviCom == null ? new IviComProperty[0]
                    : IviComXml.GetLibraryAndReferences(this.Driver.IviCom.TypeLib).SelectMany(l => l.Interfaces).SelectMany(i => i.Properties).ToArray()),
                this.library.Errors.Select(e => new XElement(ns + "Error", XmlModel.Attribute("PrefixedName", e.PrefixedName),
                    XmlModel.Attribute("ErrorCode", e.ErrorCode),
                    XmlModel.Attribute("HelpSummary", e.HelpSummary), XmlModel.Attribute("Excluded", e.Excluded))),
                this.library.Warnings.Select(w => new XElement(ns + "Warning", XmlModel.Attribute("PrefixedName", w.PrefixedName),
                    XmlModel.Attribute("WarningCode", w.WarningCode),
                    XmlModel.Attribute("HelpSummary", w.HelpSummary), XmlModel.Attribute("Excluded", w.Excluded))));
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
            foreach (XElement e in element.Elements(ns + "Error"))
            {
                this.library.Errors.Add(new IviCError { PrefixedName = (string)e.Attribute("PrefixedName"), ErrorCode = (int)e.Attribute("ErrorCode"),
                    HelpSummary = (string)e.Attribute("HelpSummary"), Excluded = (bool)e.Attribute("Excluded") });
            }
            foreach (XElement w in element.Elements(ns + "Warning"))
            {
                this.library.Warnings.Add(new IviCWarning { PrefixedName = (string)w.Attribute("PrefixedName"), WarningCode = (int)w.Attribute("WarningCode"),
                    HelpSummary = (string)w.Attribute("HelpSummary"), Excluded = (bool)w.Attribute("Excluded") });
            }
        }

        /// <summary>
        /// Returns the attribute naming an IVI-C type and, for an enum, an element of the same name holding its members.
        /// </summary>
        private static object[] WriteType(XNamespace ns, string name, IviCType type)
        {
            var enumType = type as IviCEnum;
            return new object[] { XmlModel.Attribute(name, type?.Name), enumType == null ? null : new XElement(ns + name,
                enumType.Members.Select(m => WriteEnumMember(ns + "Member", m))) };
        }

        /// <summary>
        /// Reads the IVI-C type <see cref="WriteType"/> wrote; null when the element names none.
        /// </summary>
        private static IviCType ReadType(XElement element, XNamespace ns, string name)
        {
            string typeName = (string)element.Attribute(name);
            XElement enumElement = element.Element(ns + name);
            if (enumElement == null)
            {
                return IviCPrimitiveType.All.FirstOrDefault(t => t.Name == typeName);
            }

            var enumType = new IviCEnum(typeName);
            foreach (XElement member in enumElement.Elements(ns + "Member"))
            {
                enumType.Members.Add(ReadEnumMember(member));
            }

            return enumType;
        }

        /// <summary>
        /// Writes an IVI-C enum member as an element of the name.
        /// </summary>
        internal static XElement WriteEnumMember(XName name, IviCEnumMember member)
        {
            return new XElement(name, XmlModel.Attribute("PrefixedName", member.PrefixedName), XmlModel.Attribute("DisplayName", member.DisplayName),
                XmlModel.Attribute("Value", member.Value), XmlModel.Attribute("HelpSummary", member.HelpSummary),
                XmlModel.Attribute("Excluded", member.Excluded));
        }

        /// <summary>
        /// Reads the IVI-C enum member <see cref="WriteEnumMember"/> wrote.
        /// </summary>
        internal static IviCEnumMember ReadEnumMember(XElement element)
        {
            return new IviCEnumMember
            {
                PrefixedName = (string)element.Attribute("PrefixedName"),
                DisplayName = (string)element.Attribute("DisplayName"),
                Value = (int)element.Attribute("Value"),
                HelpSummary = (string)element.Attribute("HelpSummary"),
                Excluded = (bool)element.Attribute("Excluded")
            };
        }

        private static XElement WriteBranch(XNamespace ns, IviCBranchNode branch, IviComProperty[] properties)
        {
            return WriteNode(ns + "Branch", branch,
                branch.Functions.Select(f => WriteNode(ns + "Function", f,
                    XmlModel.Attribute("AssociatedRepeatedCapability", f.AssociatedRepeatedCapability?.Name),
                    IviComXml.WriteMemberReference(f.IviComMethodOrProperty),
                    WriteType(ns, "ReturnValueType", f.ReturnValueType),
                    properties.Where(p => p.IviCGetterFunction == f).Select(p => new XElement(ns + "IviCGetterFunctionOf", IviComXml.WriteMemberReference(p))),
                    properties.Where(p => p.IviCSetterFunction == f).Select(p => new XElement(ns + "IviCSetterFunctionOf", IviComXml.WriteMemberReference(p))),
                    f.Parameters.Select(p => new XElement(ns + "Parameter",
                    XmlModel.Attribute("Name", p.Name), WriteType(ns, "Type", p.Type), XmlModel.Attribute("Direction", p.Direction),
                    XmlModel.Attribute("IsArray", p.IsArray), XmlModel.Attribute("Kind", p.Kind), XmlModel.Attribute("HelpSummary", p.HelpSummary))))),
                branch.Attributes.Select(a => WriteNode(ns + "Attribute", a,
                    WriteType(ns, "Type", a.Type), XmlModel.Attribute("IsClassDriverAttribute", a.IsClassDriverAttribute),
                    XmlModel.Attribute("AssociatedRepeatedCapability", a.AssociatedRepeatedCapability?.Name),
                    IviComXml.WriteMemberReference(a.IviComProperty))),
                branch.Branches.Select(b => WriteBranch(ns, b, properties)));
        }

        private static XElement WriteNode(XName name, IviCNode node, params object[] content)
        {
            return new XElement(name, XmlModel.Attribute("Name", node.Name), XmlModel.Attribute("DisplayName", node.DisplayName),
                XmlModel.Attribute("HelpSummary", node.HelpSummary), XmlModel.Attribute("Excluded", node.Excluded),
                XmlModel.WriteCustomFields(name.Namespace, node.CustomFields), content);
        }

        private static void ReadBranch(XElement element, XNamespace ns, IviCBranchNode branch, DriverBase driver)
        {
            ReadNode(element, branch);
            foreach (XElement e in element.Elements(ns + "Function"))
            {
                IviCFunction function = ReadNode(e, new IviCFunction());
                function.AssociatedRepeatedCapability = driver.RepeatedCapabilities[(string)e.Attribute("AssociatedRepeatedCapability")];
                function.IviComMethodOrProperty = IviComXml.ReadMemberReference(e, driver.IviCom?.TypeLib);
                function.ReturnValueType = ReadType(e, ns, "ReturnValueType");
                foreach (XElement g in e.Elements(ns + "IviCGetterFunctionOf"))
                {
                    ((IviComProperty)IviComXml.ReadMemberReference(g, driver.IviCom.TypeLib)).IviCGetterFunction = function;
                }

                foreach (XElement s in e.Elements(ns + "IviCSetterFunctionOf"))
                {
                    ((IviComProperty)IviComXml.ReadMemberReference(s, driver.IviCom.TypeLib)).IviCSetterFunction = function;
                }

                foreach (XElement p in e.Elements(ns + "Parameter"))
                {
                    function.Parameters.Add(new IviCFunctionParameter
                    {
                        Name = (string)p.Attribute("Name"),
                        Type = ReadType(p, ns, "Type"),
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
                IviCAttribute attribute = ReadNode(e, new IviCAttribute());
                attribute.Type = ReadType(e, ns, "Type");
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
