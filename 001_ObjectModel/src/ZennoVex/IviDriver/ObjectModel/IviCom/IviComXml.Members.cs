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
            return new XElement(ns + "Method",
                XmlModel.Attribute("Name", m.Name),
                XmlModel.Attribute("HelpSummary", m.HelpSummary),
                XmlModel.Attribute("ReturnValueType", m.ReturnValueType == null ? null : m.ReturnValueType.Name),
                XmlModel.Attribute("ReturnValueIsArray", m.ReturnValueIsArray),
                XmlModel.Attribute("ReturnValueHelpSummary", m.ReturnValueHelpSummary),
                WriteParameters(ns, m));
        }

        private static IviComMethod ReadMethod(XElement element, XNamespace ns, List<Action<Func<string, IviComType>>> fixups)
        {
            var m = new IviComMethod
            {
                Name = (string)element.Attribute("Name"),
                HelpSummary = (string)element.Attribute("HelpSummary"),
                ReturnValueIsArray = (bool)element.Attribute("ReturnValueIsArray"),
                ReturnValueHelpSummary = (string)element.Attribute("ReturnValueHelpSummary")
            };
            string typeName = (string)element.Attribute("ReturnValueType");
            if (typeName != null)
            {
                fixups.Add(resolve => m.ReturnValueType = resolve(typeName));
            }
            ReadParameters(element, ns, m, fixups);
            return m;
        }

        private static IEnumerable<XElement> WriteParameters(XNamespace ns, IviComMethodAndPropertyBase member)
        {
            return member.Parameters.Select(p => new XElement(ns + "Parameter",
                XmlModel.Attribute("Name", p.Name),
                XmlModel.Attribute("Type", p.Type == null ? null : p.Type.Name),
                XmlModel.Attribute("IsArray", p.IsArray),
                XmlModel.Attribute("Direction", p.Direction),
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
