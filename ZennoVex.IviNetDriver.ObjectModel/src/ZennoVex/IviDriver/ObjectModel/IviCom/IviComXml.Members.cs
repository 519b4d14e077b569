namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// Writes and reads the methods and parameters of IVI-COM interfaces.
    /// </summary>
    internal static partial class IviComXml
    {
        private static XElement WriteMethod(XNamespace ns, IviComMethod m)
        {
            return WriteMember(ns + "Method", m,
                XmlModel.Attribute("ReturnValueType", m.ReturnValueType == null ? null : m.ReturnValueType.Name),
                XmlModel.Attribute("ReturnValueIsArray", m.ReturnValueIsArray),
                XmlModel.Attribute("ReturnValueHelpSummary", m.ReturnValueHelpSummary),
                m.InstrumentCommandMap.Select(c => new XElement(ns + "InstrumentCommand", XmlModel.Attribute("Model", c.Key),
                    XmlModel.Attribute("Command", c.Value.Command))));
        }

        private static IviComMethod ReadMethod(XElement element, XNamespace ns, DriverBase driver, List<Action<Func<string, IviComType>>> fixups)
        {
            var m = ReadMember(element, ns, new IviComMethod
            {
                ReturnValueIsArray = (bool)element.Attribute("ReturnValueIsArray"),
                ReturnValueHelpSummary = (string)element.Attribute("ReturnValueHelpSummary")
            }, driver, fixups);
            foreach (XElement c in element.Elements(ns + "InstrumentCommand"))
            {
                m.InstrumentCommandMap.Add((string)c.Attribute("Model"), new MethodInstrumentCommandInfo((string)c.Attribute("Command")));
            }
            string typeName = (string)element.Attribute("ReturnValueType");
            if (typeName != null)
            {
                fixups.Add(resolve => m.ReturnValueType = resolve(typeName));
            }
            return m;
        }

        /// <summary>
        /// Writes what methods and properties share, then the content.
        /// </summary>
        private static XElement WriteMember(XName name, IviComMethodAndPropertyBase member, params object[] content)
        {
            return new XElement(name,
                XmlModel.Attribute("Name", member.Name),
                XmlModel.Attribute("HelpSummary", member.HelpSummary),
                XmlModel.Attribute("HelpContextId", member.HelpContextId),
                XmlModel.Attribute("IdlIndex", member.IdlIndex),
                XmlModel.Attribute("AssociatedRepeatedCapability", member.AssociatedRepeatedCapability?.Name),
                content,
                WriteParameters(name.Namespace, member),
                XmlModel.WriteCustomFields(name.Namespace, member.CustomFields),
                member.SupportedMap.Select(s => new XElement(name.Namespace + "Supported", XmlModel.Attribute("Model", s.Key),
                    XmlModel.Attribute("IsSupported", s.Value.IsSupported))));
        }

        /// <summary>
        /// Reads what <see cref="WriteMember"/> wrote for every method and property into the member.
        /// </summary>
        private static T ReadMember<T>(XElement element, XNamespace ns, T member, DriverBase driver,
            List<Action<Func<string, IviComType>>> fixups) where T : IviComMethodAndPropertyBase
        {
            member.Name = (string)element.Attribute("Name");
            member.HelpSummary = (string)element.Attribute("HelpSummary");
            member.HelpContextId = (int)element.Attribute("HelpContextId");
            member.IdlIndex = (int)element.Attribute("IdlIndex");
            member.AssociatedRepeatedCapability = driver.RepeatedCapabilities[(string)element.Attribute("AssociatedRepeatedCapability")];
            ReadParameters(element, ns, member, fixups);
            XmlModel.ReadCustomFields(element, member.CustomFields);
            foreach (XElement s in element.Elements(ns + "Supported"))
            {
                member.SupportedMap.Add((string)s.Attribute("Model"), new SupportedInfo { IsSupported = (bool)s.Attribute("IsSupported") });
            }
            return member;
        }

        private static IEnumerable<XElement> WriteParameters(XNamespace ns, IviComMethodAndPropertyBase member)
        {
            return member.Parameters.Select(p => new XElement(ns + "Parameter",
                XmlModel.Attribute("Name", p.Name),
                XmlModel.Attribute("Type", p.Type == null ? null : p.Type.Name),
                XmlModel.Attribute("IsArray", p.IsArray),
                XmlModel.Attribute("Direction", p.Direction),
                XmlModel.Attribute("Kind", p.Kind),
                XmlModel.Attribute("HelpSummary", p.HelpSummary)));
        }

        private static void ReadParameters(XElement element, XNamespace ns, IviComMethodAndPropertyBase member, List<Action<Func<string, IviComType>>> fixups)
        {
            foreach (XElement e in element.Elements(ns + "Parameter"))
            {
                var p = new IviComParameter
                {
                    Name = (string)e.Attribute("Name"),
                    IsArray = (bool)e.Attribute("IsArray"),
                    Direction = XmlModel.ReadEnum<ParameterDirection>(e, "Direction"),
                    Kind = XmlModel.ReadEnum<ParameterKind>(e, "Kind"),
                    HelpSummary = (string)e.Attribute("HelpSummary")
                };
                string typeName = (string)e.Attribute("Type");
                if (typeName != null)
                {
                    fixups.Add(resolve => p.Type = resolve(typeName));
                }
                member.Parameters.Add(p);
            }
        }
    }
}
