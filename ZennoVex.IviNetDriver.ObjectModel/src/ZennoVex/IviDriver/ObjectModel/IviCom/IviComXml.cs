namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// Writes the IVI-COM type libraries of a driver as XML and reads them back. Types refer to
    /// each other by name; names are resolved over the driver's type library and every library
    /// it references once all of them are read.
    /// </summary>
    internal static partial class IviComXml
    {
        internal static XElement WriteTypeLibrary(XNamespace ns, IviComTypeLibrary lib)
        {
            return new XElement(ns + "TypeLibrary",
                XmlModel.Attribute("Name", lib.Name),
                XmlModel.Attribute("Namespace", lib.Namespace),
                XmlModel.Attribute("FileName", lib.FileName),
                XmlModel.Attribute("AssemblyName", lib.AssemblyName),
                XmlModel.Attribute("AssemblyFileName", lib.AssemblyFileName),
                XmlModel.Attribute("HelpSummary", lib.HelpSummary),
                XmlModel.Attribute("HelpContextId", lib.HelpContextId),
                XmlModel.Attribute("VersionMajor", lib.VersionMajor),
                XmlModel.Attribute("VersionMinor", lib.VersionMinor),
                XmlModel.Attribute("ErrorCodeBase", lib.ErrorCodeBase),
                XmlModel.Attribute("WarningCodeBase", lib.WarningCodeBase),
                XmlModel.Attribute("LibraryUuid", lib.LibraryUuid),
                XmlModel.Attribute("TypeNamePrefix", lib.TypeNamePrefix),
                XmlModel.WriteCustomFields(ns, lib.CustomFields),
                lib.ReferencedTypeLibraries.Select(r => WriteTypeLibrary(ns, r)),
                lib.Interfaces.Select(i => WriteType(ns + "Interface", i,
                    XmlModel.Attribute("BaseInterface", i.BaseInterface == null ? null : i.BaseInterface.Name),
                    i.Properties.Select(p => WriteProperty(ns, p)),
                    i.Methods.Select(m => WriteMethod(ns, m)))),
                lib.Enums.Select(e => WriteEnum(ns + "Enum", ns, e)),
                lib.Classes.Select(c => WriteType(ns + "Class", c,
                    XmlModel.Attribute("ProgId", c.ProgId),
                    XmlModel.Attribute("DefaultInterface", c.DefaultInterface == null ? null : c.DefaultInterface.Name),
                    c.BaseInterfaces.Select(i => new XElement(ns + "BaseInterface", XmlModel.Attribute("Name", i.Name))))),
                lib.ErrorAndWarningCodesEnum == null ? null : WriteEnum(ns + "ErrorAndWarningCodesEnum", ns, lib.ErrorAndWarningCodesEnum));
        }

        private static XElement WriteEnum(XName name, XNamespace ns, IviComEnum enumType)
        {
            return WriteType(name, enumType, enumType.Members.Select(m => new XElement(ns + "Member",
                XmlModel.Attribute("Name", m.Name), XmlModel.Attribute("Value", m.Value), XmlModel.Attribute("ErrorMessage", m.ErrorMessage),
                XmlModel.Attribute("HelpSummary", m.HelpSummary),
                m.IviCEnumMember == null ? null : IviCInfo.WriteEnumMember(ns + "IviCEnumMember", m.IviCEnumMember))));
        }

        private static IviComEnum ReadEnum(XElement element, XNamespace ns, IviComTypeLibrary lib)
        {
            IviComEnum enumType = ReadType(element, lib, new IviComEnum());
            foreach (XElement m in element.Elements(ns + "Member"))
            {
                enumType.Members.Add(new IviComEnumMember
                {
                    Name = (string)m.Attribute("Name"),
                    Value = (int)m.Attribute("Value"),
                    ErrorMessage = (string)m.Attribute("ErrorMessage"),
                    HelpSummary = (string)m.Attribute("HelpSummary"),
                    IviCEnumMember = m.Element(ns + "IviCEnumMember") == null ? null : IviCInfo.ReadEnumMember(m.Element(ns + "IviCEnumMember"))
                });
            }
            return enumType;
        }

        /// <summary>
        /// Fills the type library from its element, then resolves the names its types refer to.
        /// </summary>
        internal static void ReadTypeLibrary(XElement element, XNamespace ns, IviComTypeLibrary lib, DriverBase driver)
        {
            var fixups = new List<Action<Func<string, IviComType>>>();
            ReadTypeLibrary(element, ns, lib, driver, fixups);
            var all = GetLibraryAndReferences(lib).ToList();
            Func<string, IviComType> resolve = name => IviComPrimitiveType.All.Cast<IviComType>()
                .Concat(all.SelectMany(l => l.Interfaces))
                .Concat(all.SelectMany(l => l.Enums))
                .Concat(all.Where(l => l.ErrorAndWarningCodesEnum != null).Select(l => l.ErrorAndWarningCodesEnum))
                .First(t => t.Name == name);
            fixups.ForEach(f => f(resolve));
        }

        /// <summary>
        /// Returns the attributes naming an interface and its type library; null for no interface.
        /// </summary>
        internal static XAttribute[] WriteInterfaceReference(IviComInterface iface)
        {
            return iface == null ? null : new[] { new XAttribute("IviComTypeLibrary", iface.ParentTypeLibrary.Name),
                new XAttribute("IviComInterface", iface.Name) };
        }

        /// <summary>
        /// Finds the interface <see cref="WriteInterfaceReference"/> named on the element among the
        /// type library and those it references.
        /// </summary>
        internal static IviComInterface ReadInterfaceReference(XElement element, IviComTypeLibrary lib)
        {
            string libName = (string)element.Attribute("IviComTypeLibrary");
            return GetLibraryAndReferences(lib).First(l => l.Name == libName).Interfaces[(string)element.Attribute("IviComInterface")];
        }

        /// <summary>
        /// Returns the attributes naming a method or property, its interface and its type library;
        /// null for no member.
        /// </summary>
        internal static object[] WriteMemberReference(IviComMethodAndPropertyBase member)
        {
            return member == null ? null : new object[] { WriteInterfaceReference(member.ParentType),
                new XAttribute(member is IviComMethod ? "IviComMethod" : "IviComProperty", member.Name) };
        }

        /// <summary>
        /// Finds the method or property <see cref="WriteMemberReference"/> named on the element;
        /// null when the element names none.
        /// </summary>
        internal static IviComMethodAndPropertyBase ReadMemberReference(XElement element, IviComTypeLibrary lib)
        {
            if (null == element.Attribute("IviComInterface"))
            {
                return null;
            }

            IviComInterface iface = ReadInterfaceReference(element, lib);
            string method = (string)element.Attribute("IviComMethod");
            return null == method ? (IviComMethodAndPropertyBase)iface.Properties[(string)element.Attribute("IviComProperty")] : iface.Methods[method];
        }

        /// <summary>
        /// Returns the type library and, depth first, every library it references.
        /// </summary>
        internal static IEnumerable<IviComTypeLibrary> GetLibraryAndReferences(IviComTypeLibrary lib)
        {
            return new[] { lib }.Concat(lib.ReferencedTypeLibraries.SelectMany(GetLibraryAndReferences));
        }

        private static void ReadTypeLibrary(XElement element, XNamespace ns, IviComTypeLibrary lib, DriverBase driver,
            List<Action<Func<string, IviComType>>> fixups)
        {
            lib.Name = (string)element.Attribute("Name");
            lib.Namespace = (string)element.Attribute("Namespace");
            lib.FileName = (string)element.Attribute("FileName");
            lib.AssemblyName = (string)element.Attribute("AssemblyName");
            lib.AssemblyFileName = (string)element.Attribute("AssemblyFileName");
            lib.HelpSummary = (string)element.Attribute("HelpSummary");
            lib.HelpContextId = (int)element.Attribute("HelpContextId");
            lib.VersionMajor = (int)element.Attribute("VersionMajor");
            lib.VersionMinor = (int)element.Attribute("VersionMinor");
            lib.ErrorCodeBase = (uint)element.Attribute("ErrorCodeBase");
            lib.WarningCodeBase = (int)element.Attribute("WarningCodeBase");
            lib.LibraryUuid = (Guid)element.Attribute("LibraryUuid");
            lib.TypeNamePrefix = (string)element.Attribute("TypeNamePrefix");
            XmlModel.ReadCustomFields(element, lib.CustomFields);
            foreach (XElement e in element.Elements(ns + "TypeLibrary"))
            {
                var referenced = new IviComTypeLibrary();
                ReadTypeLibrary(e, ns, referenced, driver, fixups);
                lib.ReferencedTypeLibraries.Add(referenced);
            }
            foreach (XElement e in element.Elements(ns + "Interface"))
            {
                var iface = ReadType(e, lib, new IviComInterface());
                string baseName = (string)e.Attribute("BaseInterface");
                if (baseName != null)
                {
                    fixups.Add(resolve => iface.BaseInterface = (IviComInterface)resolve(baseName));
                }
                foreach (XElement p in e.Elements(ns + "Property"))
                {
                    iface.Properties.Add(ReadProperty(p, ns, driver, fixups));
                }
                foreach (XElement m in e.Elements(ns + "Method"))
                {
                    iface.Methods.Add(ReadMethod(m, ns, driver, fixups));
                }
                lib.Interfaces.Add(iface);
            }
            foreach (XElement e in element.Elements(ns + "Class"))
            {
                var cls = ReadType(e, lib, new IviComClass());
                cls.ProgId = (string)e.Attribute("ProgId");
                string defaultName = (string)e.Attribute("DefaultInterface");
                if (defaultName != null)
                {
                    fixups.Add(resolve => cls.DefaultInterface = (IviComInterface)resolve(defaultName));
                }
                foreach (XElement b in e.Elements(ns + "BaseInterface"))
                {
                    string name = (string)b.Attribute("Name");
                    fixups.Add(resolve => cls.BaseInterfaces.Add((IviComInterface)resolve(name)));
                }
                lib.Classes.Add(cls);
            }
            foreach (XElement e in element.Elements(ns + "Enum"))
            {
                lib.Enums.Add(ReadEnum(e, ns, lib));
            }
            XElement codes = element.Element(ns + "ErrorAndWarningCodesEnum");
            if (codes != null)
            {
                lib.ErrorAndWarningCodesEnum = ReadEnum(codes, ns, lib);
            }
        }

        private static XElement WriteType(XName name, IviComType type, params object[] content)
        {
            return new XElement(name,
                XmlModel.Attribute("Name", type.Name),
                XmlModel.Attribute("HelpSummary", type.HelpSummary),
                XmlModel.Attribute("HelpContextId", type.HelpContextId),
                XmlModel.Attribute("Guid", type.Guid),
                XmlModel.WriteCustomFields(name.Namespace, type.CustomFields),
                content);
        }

        private static T ReadType<T>(XElement element, IviComTypeLibrary lib, T type) where T : IviComType
        {
            type.Name = (string)element.Attribute("Name");
            type.HelpSummary = (string)element.Attribute("HelpSummary");
            type.HelpContextId = (int)element.Attribute("HelpContextId");
            type.Guid = (Guid)element.Attribute("Guid");
            type.ParentTypeLibrary = lib;
            XmlModel.ReadCustomFields(element, type.CustomFields);
            return type;
        }

        private static XElement WriteProperty(XNamespace ns, IviComProperty p)
        {
            return WriteMember(ns + "Property", p,
                XmlModel.Attribute("Access", p.Access),
                XmlModel.Attribute("Type", p.Type == null ? null : p.Type.Name),
                XmlModel.Attribute("IsArray", p.IsArray),
                XmlModel.Attribute("GetterIdlIndex", p.GetterIdlIndex),
                XmlModel.Attribute("SetterIdlIndex", p.SetterIdlIndex),
                p.InstrumentCommandMap.Select(c => new XElement(ns + "InstrumentCommand", XmlModel.Attribute("Model", c.Key),
                    XmlModel.Attribute("GetterCommand", c.Value.GetterCommand), XmlModel.Attribute("SetterCommand", c.Value.SetterCommand))),
                new XElement(ns + "RangeCheck", XmlModel.Attribute("Style", p.RangeCheck.Style),
                    p.RangeCheck.DataMap.Select(d => new XElement(ns + "Data",
                        XmlModel.Attribute("Model", d.Key),
                        XmlModel.Attribute("Min", d.Value.Min),
                        XmlModel.Attribute("Max", d.Value.Max),
                        XmlModel.Attribute("MinInclusive", d.Value.MinInclusive),
                        XmlModel.Attribute("MaxInclusive", d.Value.MaxInclusive),
                        d.Value.AllowedValues == null ? null : d.Value.AllowedValues.Select(v => new XElement(ns + "AllowedValue", v))))),
                new XElement(ns + "Simulation", XmlModel.Attribute("Style", p.Simulation.Style),
                    p.Simulation.DataMap.Select(d => new XElement(ns + "Data",
                        XmlModel.Attribute("Model", d.Key),
                        XmlModel.Attribute("ValueType", d.Value.Value == null ? null : d.Value.Value.GetType().FullName),
                        XmlModel.Attribute("Value", d.Value.Value)))));
        }

        private static IviComProperty ReadProperty(XElement element, XNamespace ns, DriverBase driver, List<Action<Func<string, IviComType>>> fixups)
        {
            var p = ReadMember(element, ns, new IviComProperty
            {
                Access = XmlModel.ReadEnum<PropertyAccess>(element, "Access"),
                IsArray = (bool)element.Attribute("IsArray"),
                GetterIdlIndex = (int)element.Attribute("GetterIdlIndex"),
                SetterIdlIndex = (int)element.Attribute("SetterIdlIndex")
            }, driver, fixups);
            foreach (XElement c in element.Elements(ns + "InstrumentCommand"))
            {
                p.InstrumentCommandMap.Add((string)c.Attribute("Model"), new PropertyInstrumentCommandInfo((string)c.Attribute("GetterCommand"),
                    (string)c.Attribute("SetterCommand")));
            }
            XElement rangeCheck = element.Element(ns + "RangeCheck");
            p.RangeCheck.Style = XmlModel.ReadEnum<RangeCheckStyle>(rangeCheck, "Style");
            foreach (XElement d in rangeCheck.Elements(ns + "Data"))
            {
                p.RangeCheck.DataMap.Add((string)d.Attribute("Model"), new RangeCheckData
                {
                    Min = (double)d.Attribute("Min"),
                    Max = (double)d.Attribute("Max"),
                    MinInclusive = (bool)d.Attribute("MinInclusive"),
                    MaxInclusive = (bool)d.Attribute("MaxInclusive"),
                    AllowedValues = d.Elements(ns + "AllowedValue").Select(v => v.Value).ToList()
                });
            }
            string typeName = (string)element.Attribute("Type");
            if (typeName != null)
            {
                fixups.Add(resolve => p.Type = resolve(typeName));
            }
            XElement simulation = element.Element(ns + "Simulation");
            p.Simulation.Style = XmlModel.ReadEnum<SimulationStyle>(simulation, "Style");
            foreach (XElement d in simulation.Elements(ns + "Data"))
            {
                string valueType = (string)d.Attribute("ValueType");
                p.Simulation.DataMap.Add((string)d.Attribute("Model"), new SimulationData
                {
                    Value = valueType == null ? null
                        : Convert.ChangeType((string)d.Attribute("Value"), Type.GetType(valueType), CultureInfo.InvariantCulture)
                });
            }
            return p;
        }
    }
}
