/*
 * Turns the IVI-COM type library of a driver project into a .NET XML documentation file that
 * Visual Studio can use for Intellisense. Execute makes sure the output folder exists, imports the
 * project XML, and passes the type library to GetFileContent, which drives a chain of static
 * writers over an XmlWriter. WriteMembers visits classes, interfaces and enums in that order.
 * Interfaces expand into method and property entries, and indexed properties also get getter and
 * setter entries. Each entry is a <member> element keyed by a documentation ID with a T:, M:, P:
 * or F: prefix.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Build.Framework;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviComDriver.ObjectModel.Serialization;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public sealed class GenerateIviComDriverIntellisenseFile : IviComDriverObjectModelTask 
    {
        /// <summary>
        /// Returns true on every path that completes; a missing file, folder or type library ends
        /// the task with an exception rather than a false result.
        /// </summary>
        public override bool Execute()
        {
            Log.LogMessage("Generating Visual Studio Intellisense file...");

            FolderUtility.EnsureExists(OutputFolder);

            // Read the NimbusProject.xml file as string (it is an XML file) and deserialize it
            string nimbusProject = System.IO.File.ReadAllText(NimbusProjectFilePath);
            XmlImporter importer = new XmlImporter();
            importer.Import(nimbusProject);

            // Get the intellisense XML document content
            string fileContent = GetFileContent(Driver.IviCom.TypeLib);
            
            // Write the content to a file
            string outputFile = Path.Combine(OutputFolder, Driver.IviCom.TypeLib.Namespace + ".xml");
            // The file is named after the type library's Namespace, so a namespace of "Foo.Bar"
            // gives "Foo.Bar.xml" in OutputFolder, and an existing file of that name is
            // overwritten.
            System.IO.File.WriteAllText(outputFile, fileContent);

            return true;
        }

        [Required]
        public string OutputFolder
        {
            get; 
            set;
        }


        /// <summary>
        /// Builds the whole document in memory with two-space indentation and no XML declaration,
        /// so the string starts directly with the &lt;doc&gt; element.
        /// </summary>
        private string GetFileContent(IviComTypeLibrary typeLib)
        {
            if (typeLib == null)
            {
                throw new ArgumentNullException("typeLib");
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            settings.Encoding = Encoding.Default;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder();
            // The writer must be disposed before sb.ToString() is called, because disposing
            // flushes any buffered output into the StringBuilder; reading earlier could return a
            // truncated document.
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                WriteDocument(writer, typeLib);
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Produces the layout of a .NET XML documentation file: a &lt;doc&gt; root holding
        /// &lt;assembly&gt;&lt;name&gt; and then one flat &lt;members&gt; list.
        /// </summary>
        private static void WriteDocument(XmlWriter writer, IviComTypeLibrary typeLib)
        {
            writer.WriteStartElement("doc");

            WriteAssembly(writer, typeLib);
            WriteMembers(writer, typeLib);

            writer.WriteEndElement();
        }

        private static void WriteAssembly(XmlWriter writer, IviComTypeLibrary typeLib)
        {
            writer.WriteStartElement("assembly");

            writer.WriteElementString("name", typeLib.AssemblyName);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Classes, interfaces and enums are written as siblings in that fixed order; any empty
        /// collection simply contributes no entries.
        /// </summary>
        private static void WriteMembers(XmlWriter writer, IviComTypeLibrary typeLib)
        {
            writer.WriteStartElement("members");

            // Write classes:
            foreach (var item in typeLib.Classes)
            {
                WriteClass(writer, item);
            }

            // Write interfaces:
            foreach (var item in typeLib.Interfaces)
            {
                WriteInterface(writer, item);
            }

            // Write enums:
            foreach (var item in typeLib.Enums)
            {
                WriteEnum(writer, item);
            }

            writer.WriteEndElement();
        }

        private static void WriteClass(XmlWriter writer, IviComClass cls)
        {
            writer.WriteStartElement("member");

            // The T: prefix marks a type ID, as in standard documentation IDs; the summary element
            // is written even when HelpSummary is empty.
            writer.WriteAttributeString("name", "T:" + cls.NamespaceQualifiedName);
            writer.WriteElementString("summary", cls.HelpSummary);

            writer.WriteEndElement();
        }

        private static void WriteEnum(XmlWriter writer, IviComEnum enm)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "T:" + enm.NamespaceQualifiedName);
            writer.WriteElementString("summary", enm.HelpSummary);
            
            writer.WriteEndElement();

            // Not required, but a bit nicer: write out the enum's members as well
            foreach (var member in enm.Members)
            {
                // Each enum member gets its own sibling <member> after the enum's element has been
                // closed, rather than a nested one. For example, an enum with qualified name N.E
                // and a member A yields "F:N.E.A".
                WriteEnumMember(writer, enm, member);
            }
        }

        private static void WriteEnumMember(XmlWriter writer, IviComEnum enm, IviComEnumMember member)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "F:" + enm.NamespaceQualifiedName + "." + member.Name);
            writer.WriteElementString("summary", member.HelpSummary);

            writer.WriteEndElement();
        }

        private static void WriteInterface(XmlWriter writer, IviComInterface intf)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "T:" + intf.NamespaceQualifiedName);
            writer.WriteElementString("summary", intf.HelpSummary);

            writer.WriteEndElement();

            // The same interface is passed twice: the first argument is the one whose members are
            // walked, and the second supplies the name used in every ID.
            WriteInterfaceMembers(writer, intf, intf);
        }

        /// <summary>
        /// Recurses into the base chain before writing this interface's own methods and properties,
        /// so inherited members come first. All of them are keyed under the derived interface, so a
        /// method Foo from a base appears as "M:" plus the derived interface's qualified name,
        /// ".Foo" and its signature.
        /// </summary>
        private static void WriteInterfaceMembers(XmlWriter writer, IviComInterface intf, IviComInterface derivedIntf)
        {
            // Write interface members from base interface
            if (intf.BaseInterface != null)
            {
                WriteInterfaceMembers(writer, intf.BaseInterface, derivedIntf);
            }

            // Write methods
            foreach (var meth in intf.Methods)
            {
                WriteMethod(writer, derivedIntf, meth);
            }

            // Write properties
            foreach (var prop in intf.Properties)
            {
                WriteProperty(writer, derivedIntf, prop);
            }
        }

        private static void WriteMethod(XmlWriter writer, IviComInterface intf, IviComMethod meth)
        {
            writer.WriteStartElement("member");

            // The parameter signature suffix from PrimaryInteropAssemblyDocumentation makes the ID
            // distinguish overloads the way the interop assembly's documentation IDs do.
            writer.WriteAttributeString("name", "M:" + intf.NamespaceQualifiedName + "." + meth.Name + PrimaryInteropAssemblyDocumentation.GetMethodParametersSignature(meth));
            writer.WriteElementString("summary", meth.HelpSummary);

            foreach (var param in meth.Parameters)
            {
                WriteParameter(writer, param);
            }

            // A <returns> element is added only for non-void methods, and its text is
            // ReturnValueHelpSummary.
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                writer.WriteElementString("returns", meth.ReturnValueHelpSummary);
            }

            writer.WriteEndElement();
        }

        private static void WriteProperty(XmlWriter writer, IviComInterface intf, IviComProperty prop)
        {
            // First write the property itself. In case of indexed property,
            // the resulting piece of intellisense content (<member>) will
            // not be identical to the "standard" member for that property,
            // because the resulting identifier will be suffixed with index
            // property parameter types.
            //
            // We do this even without checking whether the property is
            // readable or just writable:
            WritePropertyMember(writer, intf, prop);

            // Indexed properties (at least one parameter) also get get_ and set_ method entries,
            // chosen by IsReadable and IsWritable. A plain property gets only the P: entry.
            if (prop.Parameters.Count > 0)
            {
                if (prop.IsReadable)
                {
                    WritePropertyGetterMember(writer, intf, prop);
                }
                if (prop.IsWritable)
                {
                    WritePropertySetterMember(writer, intf, prop);
                }
            }
        }

        private static void WritePropertyMember(XmlWriter writer, IviComInterface intf, IviComProperty prop)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "P:" + intf.NamespaceQualifiedName + "." + prop.Name + PrimaryInteropAssemblyDocumentation.GetPropertyIndexParametersSignature(prop));
            writer.WriteElementString("summary", prop.HelpSummary);

            foreach (var param in prop.Parameters)
            {
                WriteParameter(writer, param);
            }

            writer.WriteEndElement();
        }

        private static void WritePropertyGetterMember(XmlWriter writer, IviComInterface intf, IviComProperty prop)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "M:" + intf.NamespaceQualifiedName + ".get_" + prop.Name + PrimaryInteropAssemblyDocumentation.GetPropertyGetterParametersSignature(prop));
            writer.WriteElementString("summary", prop.HelpSummary);

            foreach (var param in prop.Parameters)
            {
                WriteParameter(writer, param);
            }

            writer.WriteElementString("returns", prop.HelpSummary);

            writer.WriteEndElement();
        }

        private static void WritePropertySetterMember(XmlWriter writer, IviComInterface intf, IviComProperty prop)
        {
            writer.WriteStartElement("member");

            writer.WriteAttributeString("name", "M:" + intf.NamespaceQualifiedName + ".set_" + prop.Name + PrimaryInteropAssemblyDocumentation.GetPropertySetterParametersSignature(prop));
            writer.WriteElementString("summary", prop.HelpSummary);

            foreach (var param in prop.Parameters)
            {
                WriteParameter(writer, param);
            }
            
            // The setter's implicit "value" argument has no IviComParameter of its own, so it is
            // documented with the property's summary through the name-and-text overload.
            WriteParameter(writer, "value", prop.HelpSummary);

            writer.WriteEndElement();
        }

        private static void WriteParameter(XmlWriter writer, IviComParameter param)
        {
            WriteParameter(writer, param.Name, param.HelpSummary);
        }

        /// <summary>
        /// Writes &lt;param name="..."&gt;text&lt;/param&gt;; WriteString escapes any markup
        /// characters in the summary text.
        /// </summary>
        private static void WriteParameter(XmlWriter writer, string name, string helpSummary)
        {
            writer.WriteStartElement("param");

            writer.WriteAttributeString("name", name);
            writer.WriteString(helpSummary);

            writer.WriteEndElement();
        }
    }
}
