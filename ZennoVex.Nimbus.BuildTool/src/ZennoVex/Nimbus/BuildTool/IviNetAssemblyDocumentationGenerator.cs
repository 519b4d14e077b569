/*
 * Builds the text of an XML documentation file for an IVI.NET driver assembly from the driver
 * object model. GetFileContent writes into a StringBuilder through an XmlWriter: a doc root, the
 * assembly name, then one member element per type, enum value, method, property and event, named
 * as prefix:id with T, F, M, P or E. Method, property and event ids come from a MemberIdBuilder
 * built from the same driver. Every member element is opened by StartMemberElement and must be
 * closed by its caller, so child param and returns entries land inside it.
 */
using System;
using System.Text;
using System.Xml;

using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviNetDriver.ObjectModel;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class IviNetAssemblyDocumentationGenerator
    {
        public IviNetAssemblyDocumentationGenerator (Driver driver)
        {
            // Rejecting null here means every later write can read Driver.IviNet without its own
            // check.
            if (driver == null)
                throw new ArgumentNullException ("driver");

            Driver = driver;
            // The formatter shares this driver, so the ids it produces describe the same model
            // that is being written.
            Formatter = new MemberIdBuilder (driver);
        }

        /// <summary>
        /// Produces the XML documentation file text with tab indentation and no XML declaration.
        /// </summary>
        public string GetFileContent()
        {
            // The XML declaration is omitted, so the returned text starts directly with the doc
            // element.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "\t",
                Encoding = System.Text.Encoding.Default,
                OmitXmlDeclaration = true,
            };

            StringBuilder sb = new StringBuilder();
            // Disposing the writer flushes buffered output and closes any open elements, so the
            // builder is read only after the using block ends; reading it inside the block could
            // give incomplete text.
            using (XmlWriter writer = XmlWriter.Create (sb, settings))
            {
                WriteDocument (writer);
            }
            return sb.ToString();
        }

        private void WriteDocument (XmlWriter writer)
        {
            // The doc root holds exactly two children: the assembly element and the members
            // element.
            writer.WriteStartElement ("doc");

            WriteAssembly (writer);
            WriteMembers (writer);

            writer.WriteEndElement();
        }

        private void WriteAssembly (XmlWriter writer)
        {
            writer.WriteStartElement ("assembly");
            // The assembly name is written as given by the model, with no path or extension
            // handling here.
            writer.WriteElementString ("name", Driver.IviNet.Assembly.Name);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Member groups are written in a fixed order: classes, interfaces, structs, enums,
        /// exceptions, delegates.
        /// </summary>
        private void WriteMembers (XmlWriter writer)
        {
            writer.WriteStartElement ("members");

            foreach (IviNetClass cls in Driver.IviNet.Assembly.Classes)
            {
                WriteClass (writer, cls);
            }

            foreach (IviNetInterface intf in Driver.IviNet.Assembly.Interfaces)
            {
                WriteInterface (writer, intf);
            }

            foreach (IviNetStruct strct in Driver.IviNet.Assembly.Structs)
            {
                WriteStruct (writer, strct);
            }

            // Enums are handled apart from the other type kinds because they list values rather
            // than methods, properties and events.
            foreach (IviNetEnum enm in Driver.IviNet.Assembly.Enums)
            {
                WriteEnum (writer, enm);
            }

            foreach (IviNetException ex in Driver.IviNet.Assembly.Exceptions)
            {
                WriteException (writer, ex);
            }

            foreach (IviNetDelegate del in Driver.IviNet.Assembly.Delegates)
            {
                WriteDelegate (writer, del);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Classes, interfaces, structs, exceptions and delegates all go through the same container
        /// writer, so their output differs only in the names and summaries they carry.
        /// </summary>
        private void WriteClass (XmlWriter writer, IviNetClass cls)
        {
            WriteTypeMemberContainer (writer, cls);
        }

        private void WriteInterface (XmlWriter writer, IviNetInterface intf)
        {
            WriteTypeMemberContainer (writer, intf);
        }

        private void WriteStruct (XmlWriter writer, IviNetStruct strct)
        {
            WriteTypeMemberContainer (writer, strct);
        }

        private void WriteException (XmlWriter writer, IviNetException ex)
        {
            WriteTypeMemberContainer (writer, ex);
        }

        private void WriteDelegate (XmlWriter writer, IviNetDelegate del)
        {
            WriteTypeMemberContainer (writer, del);
        }

        /// <summary>
        /// Writes the type entry with a T: prefix, then its methods, properties and events as
        /// sibling member elements.
        /// </summary>
        private void WriteTypeMemberContainer (XmlWriter writer, IviNetTypeMemberContainer typeMemberContainer)
        {
            // For example, a class named Ns.Device gives a member element named T:Ns.Device; it is
            // closed before any of its methods, properties or events are written.
            WriteMemberElement (writer, 'T', typeMemberContainer.NamespaceQualifiedName, typeMemberContainer.HelpSummary);
            WriteTypeMemberContainerMembers (writer, typeMemberContainer);
        }

        private void WriteEnum (XmlWriter writer, IviNetEnum enm)
        {
            WriteMemberElement (writer, 'T', enm.NamespaceQualifiedName, enm.HelpSummary);

            // Each enum value comes right after its enum's T entry, in the order of the Members
            // collection.
            foreach (IviNetEnumMember member in enm.Members)
            {
                WriteEnumMember (writer, enm, member);
            }
        }

        /// <summary>
        /// Enum values use the F: prefix with the name qualified by the enum, e.g. F:Ns.Mode.Fast.
        /// </summary>
        private void WriteEnumMember (XmlWriter writer, IviNetEnum enm, IviNetEnumMember member)
        {
            WriteMemberElement (writer, 'F', enm.NamespaceQualifiedName + "." + member.Name, member.HelpSummary);
        }

        private void WriteTypeMemberContainerMembers (XmlWriter writer, IviNetTypeMemberContainer typeContainer)
        {
            // Within one type, all methods come first, then properties, then events.
            foreach (IviNetMethod method in typeContainer.Methods)
            {
                WriteMethod (writer, method);
            }

            foreach (IviNetProperty property in typeContainer.Properties)
            {
                WriteProperty (writer, property);
            }

            foreach (IviNetEvent evt in typeContainer.Events)
            {
                WriteEvent (writer, evt);
            }
        }

        /// <summary>
        /// The member name includes the parameter signature so that overloads get distinct ids. The
        /// element stays open so that param and returns children can be added before it is closed.
        /// </summary>
        private void WriteMethod (XmlWriter writer, IviNetMethod meth)
        {
            // For example, if the id is Ns.Device.Read and the signature is (System.Int32), the
            // name attribute becomes M:Ns.Device.Read(System.Int32).
            StartMemberElement (writer, 'M', Formatter.GetMemberId (meth) + Formatter.FormatParameterSignature (meth), meth.HelpSummary);
            // Parameters get one param element each, in the order the Parameters collection yields
            // them.
            foreach (IviNetParameter param in meth.Parameters)
            {
                WriteParameter (writer, param);
            }

            // Void methods get no returns element at all.
            if (meth.ReturnValueType != IviNetPrimitiveType.Void)
            {
                // <returns> entry
                writer.WriteElementString ("returns", meth.ReturnValueHelpSummary);
            }

            // This closes the element opened above; without it, every later member would nest
            // inside this method.
            writer.WriteEndElement();
        }

        private void WriteProperty (XmlWriter writer, IviNetProperty prop)
        {
            // Index parameters are appended to the name, so indexers have distinct ids.
            StartMemberElement (writer, 'P', Formatter.GetMemberId (prop) + Formatter.FormatParameterSignature (prop), prop.HelpSummary);
            // Properties never get a returns element; only their index parameters are listed.
            foreach (IviNetParameter param in prop.Parameters)
            {
                WriteParameter (writer, param);
            }
            writer.WriteEndElement();
        }

        private void WriteEvent (XmlWriter writer, IviNetEvent evt)
        {
            // Events carry no parameter signature and no child entries, so a single self-closing
            // write is enough.
            WriteMemberElement (writer, 'E', Formatter.GetMemberId (evt), evt.HelpSummary);
        }

        private void WriteParameter (XmlWriter writer, IviNetParameter param)
        {
            WriteParameter (writer, param.Name, param.HelpSummary);
        }

        private void WriteParameter (XmlWriter writer, string name, string helpSummary)
        {
            // WriteString escapes characters such as < and &, so help text is stored as literal
            // text, not markup.
            writer.WriteStartElement ("param");
            writer.WriteAttributeString ("name", name);
            writer.WriteString (helpSummary);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Opens the member element and leaves it open; each caller must write the matching
        /// WriteEndElement.
        /// </summary>
        private void StartMemberElement (XmlWriter writer, char memberPrefix, string memberName, string helpSummary)
        {
            writer.WriteStartElement ("member");
            // For example, prefix F with Ns.Mode.Fast yields name="F:Ns.Mode.Fast".
            writer.WriteAttributeString ("name", string.Format ("{0}:{1}", memberPrefix, memberName));

            // <summary> entry
            writer.WriteElementString ("summary", helpSummary);
        }

        private void WriteMemberElement (XmlWriter writer, char memberPrefix, string memberName, string helpSummary)
        {
            StartMemberElement (writer, memberPrefix, memberName, helpSummary);
            // Used for members that have no param or returns children, so the element is closed at
            // once.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Set once in the constructor and never reassigned.
        /// </summary>
        private ZennoVex.IviNetDriver.ObjectModel.Driver Driver { get; set; }

        private MemberIdBuilder Formatter { get; set; }
    }
}
