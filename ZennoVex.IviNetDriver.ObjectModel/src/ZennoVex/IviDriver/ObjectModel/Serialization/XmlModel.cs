namespace ZennoVex.IviDriver.ObjectModel.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Attribute conversions shared by the model's XML writers and readers.
    /// </summary>
    internal static class XmlModel
    {
        /// <summary>
        /// Returns an attribute holding the value, or null (which <see cref="XContainer.Add(object)"/> skips)
        /// when the value is null.
        /// </summary>
        internal static XAttribute Attribute(string name, object value)
        {
            return null == value ? null : new XAttribute(name, value);
        }

        /// <summary>
        /// Reads a version attribute; null when it is missing.
        /// </summary>
        internal static Version ReadVersion(XElement element, string name)
        {
            string text = (string)element.Attribute(name);
            return null == text ? null : new Version(text);
        }

        /// <summary>
        /// Reads an enumeration attribute; the default value when it is missing.
        /// </summary>
        internal static T ReadEnum<T>(XElement element, string name)
            where T : struct
        {
            string text = (string)element.Attribute(name);
            return null == text ? default(T) : (T)Enum.Parse(typeof(T), text);
        }

        /// <summary>
        /// Returns an element per custom field, named by its attribute and holding its text.
        /// </summary>
        internal static IEnumerable<XElement> WriteCustomFields(XNamespace ns, Dictionary<string, string> fields)
        {
            return fields.Select(f => new XElement(ns + "CustomField", new XAttribute("Name", f.Key), f.Value));
        }

        /// <summary>
        /// Adds the custom fields <see cref="WriteCustomFields"/> wrote below the element.
        /// </summary>
        internal static void ReadCustomFields(XElement element, Dictionary<string, string> fields)
        {
            foreach (XElement f in element.Elements(element.Name.Namespace + "CustomField"))
            {
                fields.Add((string)f.Attribute("Name"), f.Value);
            }
        }
    }
}
