namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// Writes IVI.NET assemblies, types and members as XML.
    /// </summary>
    internal sealed class IviNetXmlWriter
    {
        private readonly XNamespace ns;
        private readonly IviNetAssembly[] importedAssembliesToEmbed;

        /// <summary>
        /// Creates a writer for the namespace; the listed imported assemblies are written in full.
        /// </summary>
        internal IviNetXmlWriter(XNamespace ns, IviNetAssembly[] importedAssembliesToEmbed)
        {
            this.ns = ns;
            this.importedAssembliesToEmbed = importedAssembliesToEmbed;
        }

        /// <summary>
        /// Returns the element name of a type's kind.
        /// </summary>
        internal static string KindOf(IviNetType type)
        {
            return type is IviNetException ? "Exception" : type is IviNetClass ? "Class" : type is IviNetInterface ? "Interface"
                : type is IviNetStruct ? "Struct" : type is IviNetEnum ? "Enum" : "Delegate";
        }

        /// <summary>
        /// Returns a reference to the type: primitive, array, constructed generic type, generic parameter, or
        /// a type of an assembly named by assembly, namespace and name.
        /// </summary>
        internal static XElement WriteTypeReference(XName name, IviNetType type)
        {
            XNamespace ns = name.Namespace;
            XElement element = new XElement(name);
            if (null != type.ElementType)
            {
                element.Add(WriteTypeReference(ns + "ElementType", type.ElementType));
            }
            else if (null != type.GenericTypeDefinition)
            {
                element.Add(WriteTypeReference(ns + "Definition", type.GenericTypeDefinition),
                    type.GenericArguments.Select(a => WriteTypeReference(ns + "Argument", a)));
            }
            else if (type is IviNetGenericParameter)
            {
                element.Add(new XAttribute("GenericParameter", type.Name));
            }
            else if (null == type.ParentAssembly && null == type.ReferencedAssemblyName)
            {
                element.Add(new XAttribute("Primitive", type.NamespaceQualifiedName));
            }
            else
            {
                element.Add(
                    new XAttribute("Assembly", null == type.ParentAssembly ? type.ReferencedAssemblyName : type.ParentAssembly.Name),
                    XmlModel.Attribute("Namespace", type.Namespace),
                    new XAttribute("Name", type.Name),
                    new XAttribute("Kind", KindOf(type)));
            }

            return element;
        }

        /// <summary>
        /// Returns the element of an assembly: a reference by full name for an assembly imported from a
        /// compiled one and not to be embedded, else the assembly with its types and references.
        /// </summary>
        internal XElement WriteAssembly(XName name, IviNetAssembly assembly)
        {
            XElement element = new XElement(
                name,
                new XAttribute("Name", assembly.Name),
                XmlModel.Attribute("DefaultNamespace", assembly.DefaultNamespace),
                XmlModel.Attribute("FileName", assembly.FileName),
                XmlModel.Attribute("Version", assembly.Version),
                assembly.IsImported ? new XAttribute("IsImported", true) : null);
            if (null != assembly.ImportedAssemblyFullName && !this.importedAssembliesToEmbed.Contains(assembly))
            {
                element.Add(new XAttribute("FullName", assembly.ImportedAssemblyFullName), new XAttribute("NonPublic", assembly.ImportedNonPublic));
                return element;
            }

            element.Add(
                XmlModel.Attribute("RootInterface", null == assembly.RootInterface ? null : assembly.RootInterface.NamespaceQualifiedName),
                XmlModel.Attribute("RootClass", null == assembly.RootClass ? null : assembly.RootClass.NamespaceQualifiedName),
                XmlModel.WriteCustomFields(this.ns, assembly.CustomFields),
                assembly.GetAllTypes().Select(this.WriteType),
                assembly.ReferencedAssemblies.Select(r => this.WriteAssembly(this.ns + "ReferencedAssembly", r)));
            return element;
        }

        private XElement WriteType(IviNetType type)
        {
            XElement element = new XElement(
                this.ns + KindOf(type),
                new XAttribute("BaseName", type.BaseName),
                XmlModel.Attribute("Namespace", type.Namespace),
                XmlModel.Attribute("HelpSummary", type.HelpSummary),
                type.IsImported ? new XAttribute("IsImported", true) : null,
                XmlModel.WriteCustomFields(this.ns, type.CustomFields),
                type.GenericParameters.Select(p => new XElement(this.ns + "GenericParameter", new XAttribute("Name", p.Name))));
            IviNetEnum enumType = type as IviNetEnum;
            if (null != enumType)
            {
                element.Add(enumType.Members.Select(m => new XElement(this.ns + "Member", new XAttribute("Name", m.Name), new XAttribute("Value", m.Value),
                    XmlModel.Attribute("HelpSummary", m.HelpSummary))));
                return element;
            }

            IviNetTypeMemberContainer container = (IviNetTypeMemberContainer)type;
            IviNetClass classType = type as IviNetClass;
            if (null != classType && null != classType.BaseClass)
            {
                element.Add(WriteTypeReference(this.ns + "BaseClass", classType.BaseClass));
            }

            element.Add(
                container.BaseInterfaces.Select(i => WriteTypeReference(this.ns + "BaseInterface", i)),
                container.Methods.Select(this.WriteMember),
                container.Properties.Select(this.WriteMember),
                container.Events.Select(this.WriteMember));
            return element;
        }

        private XElement WriteMember(IviNetTypeMember member)
        {
            XElement element = new XElement(
                this.ns + (member is IviNetMethod ? "Method" : member is IviNetProperty ? "Property" : "Event"),
                new XAttribute("Name", member.Name),
                member.IsStatic ? new XAttribute("IsStatic", true) : null,
                XmlModel.Attribute("HelpSummary", member.HelpSummary),
                XmlModel.WriteCustomFields(this.ns, member.CustomFields));
            IviNetMethod method = member as IviNetMethod;
            IviNetProperty property = member as IviNetProperty;
            if (null != method)
            {
                element.Add(
                    method.IsConstructor ? new XAttribute("IsConstructor", true) : null,
                    XmlModel.Attribute("ReturnValueHelpSummary", method.ReturnValueHelpSummary),
                    WriteTypeReference(this.ns + "ReturnType", method.ReturnValueType));
            }
            else if (null != property)
            {
                element.Add(new XAttribute("Access", property.Access), WriteTypeReference(this.ns + "Type", property.Type));
            }
            else
            {
                element.Add(WriteTypeReference(this.ns + "Type", ((IviNetEvent)member).Delegate));
            }

            IviNetMethodAndPropertyBase methodOrProperty = member as IviNetMethodAndPropertyBase;
            if (null != methodOrProperty)
            {
                element.Add(methodOrProperty.Parameters.Select(p => new XElement(
                    this.ns + "Parameter",
                    new XAttribute("Name", p.Name),
                    new XAttribute("Direction", p.Direction),
                    XmlModel.Attribute("HelpSummary", p.HelpSummary),
                    WriteTypeReference(this.ns + "Type", p.Type))));
                if (SimulationStyle.Static != methodOrProperty.Simulation.Style || 0 != methodOrProperty.Simulation.DataMap.Count)
                {
                    element.Add(new XElement(
                        this.ns + "Simulation",
                        new XAttribute("Style", methodOrProperty.Simulation.Style),
                        methodOrProperty.Simulation.DataMap.Select(d => new XElement(
                            this.ns + "Data",
                            new XAttribute("Key", d.Key),
                            XmlModel.Attribute("Type", null == d.Value.Value ? null : d.Value.Value.GetType().FullName),
                            XmlModel.Attribute("Value", Convert.ToString(d.Value.Value, CultureInfo.InvariantCulture))))));
                }
            }

            element.Add(member.ImplementedInterfaceMembers.Select(m => new XElement(
                this.ns + "Implements",
                new XAttribute("Name", m.Name),
                new XAttribute("Overload", IviNetXmlReader.GetMembersNamed(m.ParentType, m, m.Name).IndexOf(m)),
                WriteTypeReference(this.ns + "Interface", m.ParentType))));
            return element;
        }
    }
}
