namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// Reads IVI.NET assemblies, types and members from the XML that <see cref="IviNetXmlWriter"/> writes.
    /// </summary>
    internal sealed class IviNetXmlReader
    {
        private readonly XNamespace ns;
        private readonly IviNetAssembly driverAssembly;
        private readonly List<KeyValuePair<IviNetType, XElement>> types = new List<KeyValuePair<IviNetType, XElement>>();
        private readonly List<KeyValuePair<IviNetTypeMember, XElement>> members = new List<KeyValuePair<IviNetTypeMember, XElement>>();

        /// <summary>
        /// Creates a reader filling the specified (empty) driver assembly.
        /// </summary>
        internal IviNetXmlReader(XNamespace ns, IviNetAssembly driverAssembly)
        {
            this.ns = ns;
            this.driverAssembly = driverAssembly;
        }

        /// <summary>
        /// Returns the members of the container of the member's kind (methods, properties or events) with
        /// the specified name, in declaration order.
        /// </summary>
        internal static List<IviNetTypeMember> GetMembersNamed(IviNetTypeMemberContainer container, IviNetTypeMember kind, string name)
        {
            IEnumerable<IviNetTypeMember> ofKind = kind is IviNetMethod ? container.Methods.Cast<IviNetTypeMember>()
                : kind is IviNetProperty ? container.Properties.Cast<IviNetTypeMember>() : container.Events;
            return ofKind.Where(m => m.Name == name).ToList();
        }

        /// <summary>
        /// Reads the driver's assembly: references first (imported again from compiled assemblies where the
        /// XML only names them), then the types, then their members and the interface members they implement.
        /// </summary>
        internal void ReadAssembly(XElement element)
        {
            ReadAssemblyAttributes(this.driverAssembly, element);
            foreach (XElement reference in element.Elements(this.ns + "ReferencedAssembly"))
            {
                string fullName = (string)reference.Attribute("FullName");
                IviNetAssembly referenced = null != fullName
                    ? IviNetAssemblyImporter.ImportAssembly(Assembly.Load(fullName), (bool)reference.Attribute("NonPublic"))
                    : this.CreateTypes(new IviNetAssembly(null), reference);
                this.driverAssembly.ReferencedAssemblies.Add(referenced);
            }

            this.CreateTypes(this.driverAssembly, element);
            this.types.ForEach(t => this.FillType(t.Key, t.Value));
            this.members.ForEach(m => this.ReadImplements(m.Key, m.Value));
            ReadRoots(this.driverAssembly, element);
            foreach (XElement reference in element.Elements(this.ns + "ReferencedAssembly").Where(r => null == r.Attribute("FullName")))
            {
                ReadRoots(this.driverAssembly.ReferencedAssemblies[(string)reference.Attribute("Name")], reference);
            }
        }

        /// <summary>
        /// Sets the root interface and class of an assembly whose types have been read.
        /// </summary>
        private static void ReadRoots(IviNetAssembly assembly, XElement element)
        {
            assembly.RootInterface = (IviNetInterface)FindType(assembly, (string)element.Attribute("RootInterface"));
            assembly.RootClass = (IviNetClass)FindType(assembly, (string)element.Attribute("RootClass"));
        }

        /// <summary>
        /// Returns the type an element written by <see cref="IviNetXmlWriter.WriteTypeReference"/> refers to.
        /// A type of an assembly that the model does not hold comes back as a reference carrying its name only.
        /// </summary>
        internal IviNetType ReadTypeReference(XElement element)
        {
            XElement child = element.Element(this.ns + "ElementType");
            if (null != child)
            {
                return IviNetType.MakeArrayType(this.ReadTypeReference(child));
            }

            child = element.Element(this.ns + "Definition");
            if (null != child)
            {
                return IviNetType.MakeGenericType(this.ReadTypeReference(child), element.Elements(this.ns + "Argument").Select(this.ReadTypeReference));
            }

            if (null != element.Attribute("GenericParameter"))
            {
                return new IviNetGenericParameter((string)element.Attribute("GenericParameter"));
            }

            if (null != element.Attribute("Primitive"))
            {
                return IviNetPrimitiveType.FromName((string)element.Attribute("Primitive"));
            }

            string assemblyName = (string)element.Attribute("Assembly");
            string typeNamespace = (string)element.Attribute("Namespace");
            string name = (string)element.Attribute("Name");
            IviNetAssembly assembly = assemblyName == this.driverAssembly.Name ? this.driverAssembly : this.driverAssembly.ReferencedAssemblies[assemblyName];
            IviNetType type = null == assembly ? null : assembly.GetAllTypes().FirstOrDefault(t => t.Namespace == typeNamespace && t.Name == name);
            if (null == type)
            {
                type = CreateOfKind((string)element.Attribute("Kind"));
                type.BaseName = name;
                type.Namespace = typeNamespace;
                type.ReferencedAssemblyName = assemblyName;
                type.IsImported = true;
            }

            return type;
        }

        private static void ReadAssemblyAttributes(IviNetAssembly assembly, XElement element)
        {
            assembly.Name = (string)element.Attribute("Name");
            assembly.DefaultNamespace = (string)element.Attribute("DefaultNamespace");
            assembly.FileName = (string)element.Attribute("FileName");
            assembly.Version = XmlModel.ReadVersion(element, "Version");
            assembly.IsImported = (bool?)element.Attribute("IsImported") ?? false;
        }

        private static IviNetType FindType(IviNetAssembly assembly, string namespaceQualifiedName)
        {
            return null == namespaceQualifiedName ? null : assembly.GetAllTypes().First(t => t.NamespaceQualifiedName == namespaceQualifiedName);
        }

        private static IviNetType CreateOfKind(string kind)
        {
            switch (kind)
            {
                case "Exception":
                    return new IviNetException();
                case "Class":
                    return new IviNetClass();
                case "Interface":
                    return new IviNetInterface();
                case "Struct":
                    return new IviNetStruct();
                case "Enum":
                    return new IviNetEnum();
                default:
                    return new IviNetDelegate();
            }
        }

        /// <summary>
        /// Creates the types of the assembly element (members come later) and returns the assembly.
        /// </summary>
        private IviNetAssembly CreateTypes(IviNetAssembly assembly, XElement element)
        {
            ReadAssemblyAttributes(assembly, element);
            XmlModel.ReadCustomFields(element, assembly.CustomFields);
            foreach (XElement typeElement in element.Elements().Where(e => e.Name.LocalName != "ReferencedAssembly" && e.Name.LocalName != "CustomField"))
            {
                IviNetType type = CreateOfKind(typeElement.Name.LocalName);
                type.BaseName = (string)typeElement.Attribute("BaseName");
                type.Namespace = (string)typeElement.Attribute("Namespace");
                type.HelpSummary = (string)typeElement.Attribute("HelpSummary");
                type.IsImported = (bool?)typeElement.Attribute("IsImported") ?? false;
                XmlModel.ReadCustomFields(typeElement, type.CustomFields);
                type.ParentAssembly = assembly;
                foreach (XElement parameter in typeElement.Elements(this.ns + "GenericParameter"))
                {
                    type.GenericParameters.Add(new IviNetGenericParameter((string)parameter.Attribute("Name")));
                }

                assembly.AddType(type);
                this.types.Add(new KeyValuePair<IviNetType, XElement>(type, typeElement));
            }

            return assembly;
        }

        private void FillType(IviNetType type, XElement element)
        {
            IviNetEnum enumType = type as IviNetEnum;
            if (null != enumType)
            {
                foreach (XElement member in element.Elements(this.ns + "Member"))
                {
                    enumType.Members.Add(new IviNetEnumMember((string)member.Attribute("Name"), (long)member.Attribute("Value"))
                        { HelpSummary = (string)member.Attribute("HelpSummary"), ParentEnum = enumType });
                }

                return;
            }

            IviNetTypeMemberContainer container = (IviNetTypeMemberContainer)type;
            XElement baseClass = element.Element(this.ns + "BaseClass");
            if (null != baseClass)
            {
                ((IviNetClass)type).BaseClass = (IviNetClass)this.ReadTypeReference(baseClass);
            }

            foreach (XElement baseInterface in element.Elements(this.ns + "BaseInterface"))
            {
                container.BaseInterfaces.Add((IviNetInterface)this.ReadTypeReference(baseInterface));
            }

            foreach (XElement member in element.Elements().Where(e => e.Name == this.ns + "Method" || e.Name == this.ns + "Property"
                || e.Name == this.ns + "Event"))
            {
                this.members.Add(new KeyValuePair<IviNetTypeMember, XElement>(this.ReadMember(container, member), member));
            }
        }

        private IviNetTypeMember ReadMember(IviNetTypeMemberContainer container, XElement element)
        {
            string name = (string)element.Attribute("Name");
            IviNetTypeMember member;
            if (element.Name == this.ns + "Method")
            {
                IviNetMethod method = new IviNetMethod(name, container, this.ReadTypeReference(element.Element(this.ns + "ReturnType")))
                {
                    IsConstructor = (bool?)element.Attribute("IsConstructor") ?? false,
                    ReturnValueHelpSummary = (string)element.Attribute("ReturnValueHelpSummary")
                };
                container.Methods.Add(method);
                member = method;
            }
            else if (element.Name == this.ns + "Property")
            {
                IviNetProperty property = new IviNetProperty(name, container, this.ReadTypeReference(element.Element(this.ns + "Type")),
                    XmlModel.ReadEnum<PropertyAccess>(element, "Access"));
                container.Properties.Add(property);
                member = property;
            }
            else
            {
                IviNetEvent eventMember = new IviNetEvent(name, container, this.ReadTypeReference(element.Element(this.ns + "Type")));
                container.Events.Add(eventMember);
                member = eventMember;
            }

            member.IsStatic = (bool?)element.Attribute("IsStatic") ?? false;
            member.HelpSummary = (string)element.Attribute("HelpSummary");
            XmlModel.ReadCustomFields(element, member.CustomFields);
            IviNetMethodAndPropertyBase methodOrProperty = member as IviNetMethodAndPropertyBase;
            if (null != methodOrProperty)
            {
                foreach (XElement parameter in element.Elements(this.ns + "Parameter"))
                {
                    methodOrProperty.Parameters.Add(new IviNetParameter(
                        (string)parameter.Attribute("Name"),
                        this.ReadTypeReference(parameter.Element(this.ns + "Type")),
                        XmlModel.ReadEnum<ParameterDirection>(parameter, "Direction"),
                        methodOrProperty) { HelpSummary = (string)parameter.Attribute("HelpSummary") });
                }

                XElement simulation = element.Element(this.ns + "Simulation");
                if (null != simulation)
                {
                    methodOrProperty.Simulation.Style = XmlModel.ReadEnum<SimulationStyle>(simulation, "Style");
                    foreach (XElement data in simulation.Elements(this.ns + "Data"))
                    {
                        string typeName = (string)data.Attribute("Type");
                        object value = null == typeName ? null : Convert.ChangeType((string)data.Attribute("Value"), Type.GetType(typeName),
                            CultureInfo.InvariantCulture);
                        methodOrProperty.Simulation.DataMap.Add((string)data.Attribute("Key"), new SimulationData { Value = value });
                    }
                }
            }

            return member;
        }

        private void ReadImplements(IviNetTypeMember member, XElement element)
        {
            foreach (XElement implements in element.Elements(this.ns + "Implements"))
            {
                IviNetTypeMemberContainer implementedInterface = (IviNetTypeMemberContainer)this.ReadTypeReference(implements.Element(this.ns + "Interface"));
                member.ImplementedInterfaceMembers.Add(GetMembersNamed(implementedInterface, member,
                    (string)implements.Attribute("Name"))[(int)implements.Attribute("Overload")]);
            }
        }
    }
}
