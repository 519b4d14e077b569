/*
 * Turns a driver's object model into an XML document laid out like .NET documentation comments: a
 * DriverDoc root holding an AssemblySummary with the assembly name and a Members list. GetXml
 * starts the walk, which runs from the assembly's type collections down to methods, properties,
 * events, parameters and enum members, all written into an in-memory string. Each member element's
 * name is a one-letter kind code, a colon and an id, and the element carries the help summary.
 * Type elements are closed before their members are written, so members follow their type as
 * siblings rather than nesting inside it.
 */
using System.Xml;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviNetDriver.ObjectModel;

/// <summary>
/// Writes an XML document that captures the help summaries of a driver's types and members.
/// </summary>
internal class DriverXmlWriter
{
    /// <summary>
    /// Set only in the constructor; every writer method reads type collections and help summaries
    /// through it.
    /// </summary>
    private Driver Driver { get; set; }

    private MemberIdBuilder IdBuilder { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DriverXmlWriter"/> class.
    /// </summary>
    /// <param name="driver">The driver.</param>
    public DriverXmlWriter(Driver driver)
    {
        if (driver == null)
        {
            throw new System.ArgumentNullException("driver");
        }

        this.Driver = driver;
        // Built from the same driver instance; it supplies the ids written for methods, properties
        // and events.
        this.IdBuilder = new MemberIdBuilder(driver);
    }

    /// <summary>
    /// Gets the XML doc for the driver.
    /// </summary>
    /// <returns></returns>
    public string GetXml()
    {
        var settings = new XmlWriterSettings();
        settings.Indent = true;
        settings.IndentChars = "  ";
        settings.Encoding = System.Text.Encoding.Default;
        // With no XML declaration, the returned string begins directly with the DriverDoc element.
        settings.OmitXmlDeclaration = true;
        var sb = new System.Text.StringBuilder();
        // Disposing the writer at the end of the using block flushes buffered output into the
        // builder, so ToString must run after the block.
        using (var xmlWriter = XmlWriter.Create(sb, settings))
        {
            this.WriteDriverXml(xmlWriter);
        }
        return sb.ToString();
    }

    private void WriteDriverXml(XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement("DriverDoc");

        this.WriteAssemblySummaryElement(xmlWriter);
        this.WriteMembersElement(xmlWriter);

        xmlWriter.WriteEndElement();
    }

    private void WriteAssemblySummaryElement(XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement("AssemblySummary");
        xmlWriter.WriteElementString("Name", this.Driver.IviNet.Assembly.Name);
        xmlWriter.WriteEndElement();
    }

    private void WriteMembersElement(XmlWriter xmlWriter)
    {
        // Types are written in this order: classes, interfaces, structs, enums, exceptions, then
        // delegates, each followed immediately by its own members.
        xmlWriter.WriteStartElement("Members");

        foreach (var klass in this.Driver.IviNet.Assembly.Classes)
        {
            this.WriteClassElement(xmlWriter, klass);
        }

        foreach (var interfaceObj in this.Driver.IviNet.Assembly.Interfaces)
        {
            this.WriteInterfaceElement(xmlWriter, interfaceObj);
        }

        foreach (var structObj in this.Driver.IviNet.Assembly.Structs)
        {
            this.WriteStructElement(xmlWriter, structObj);
        }

        foreach (var enumObj in this.Driver.IviNet.Assembly.Enums)
        {
            this.WriteEnumElement(xmlWriter, enumObj);
        }

        foreach (var exceptionObj in this.Driver.IviNet.Assembly.Exceptions)
        {
            this.WriteExceptionElement(xmlWriter, exceptionObj);
        }

        foreach (var delegateObj in this.Driver.IviNet.Assembly.Delegates)
        {
            this.WriteDelegateElement(xmlWriter, delegateObj);
        }

        xmlWriter.WriteEndElement();
    }

    private void WriteClassElement(XmlWriter xmlWriter, IviNetClass klass)
    {
        // Yields, for example, name="T:Ns.Widget"; the element is already closed when the members
        // below are written.
        this.WriteContainerElement(xmlWriter, 'T', klass.NamespaceQualifiedName, klass.HelpSummary);

        this.WriteContainerMembers(xmlWriter, klass);
    }

    private void WriteInterfaceElement(XmlWriter xmlWriter, IviNetInterface interfaceObj)
    {
        this.WriteContainerElement(xmlWriter, 'T', interfaceObj.NamespaceQualifiedName, interfaceObj.HelpSummary);

        this.WriteContainerMembers(xmlWriter, interfaceObj);
    }

    private void WriteStructElement(XmlWriter xmlWriter, IviNetStruct structObj)
    {
        this.WriteContainerElement(xmlWriter, 'T', structObj.NamespaceQualifiedName, structObj.HelpSummary);

        this.WriteContainerMembers(xmlWriter, structObj);
    }

    private void WriteExceptionElement(XmlWriter xmlWriter, IviNetException exceptionObj)
    {
        this.WriteContainerElement(xmlWriter, 'T', exceptionObj.NamespaceQualifiedName, exceptionObj.HelpSummary);

        this.WriteContainerMembers(xmlWriter, exceptionObj);
    }

    private void WriteDelegateElement(XmlWriter xmlWriter, IviNetDelegate delegateObj)
    {
        this.WriteContainerElement(xmlWriter, 'T', delegateObj.NamespaceQualifiedName, delegateObj.HelpSummary);

        this.WriteContainerMembers(xmlWriter, delegateObj);
    }

    /// <summary>
    /// Within each type, methods come first, then properties, then events; enums skip this path and
    /// write their enum members instead.
    /// </summary>
    private void WriteContainerMembers(XmlWriter xmlWriter, IviNetTypeMemberContainer container)
    {
        foreach (var method in container.Methods)
        {
            this.WriteMethodElement(xmlWriter, method);
        }

        foreach (var property in container.Properties)
        {
            this.WritePropertyElement(xmlWriter, property);
        }

        foreach (var eventObj in container.Events)
        {
            this.WriteEventElement(xmlWriter, eventObj);
        }
    }

    private void WriteEnumElement(XmlWriter xmlWriter, IviNetEnum enumObj)
    {
        this.WriteContainerElement(xmlWriter, 'T', enumObj.NamespaceQualifiedName, enumObj.HelpSummary);

        foreach (var member in enumObj.Members)
        {
            this.WriteEnumMemberElement(xmlWriter, enumObj, member);
        }
    }

    private void WriteEnumMemberElement(XmlWriter xmlWriter, IviNetEnum enumObj, IviNetEnumMember member)
    {
        // The id joins the enum's qualified name and the member name with a dot, e.g.
        // "F:Ns.Color.Red", and does not use the id builder.
        this.WriteContainerElement(xmlWriter, 'F', enumObj.NamespaceQualifiedName + "." + member.Name, member.HelpSummary);
    }

    private void WriteMethodElement(XmlWriter xmlWriter, IviNetMethod method)
    {
        // WriteElementStart leaves the element open so the param and Returns children land inside
        // it; the WriteEndElement at the end of this method closes it.
        this.WriteElementStart(xmlWriter, 'M', this.IdBuilder.GetMemberId(method) + this.IdBuilder.FormatParameters(method), method.HelpSummary);

        foreach (var param in method.Parameters)
        {
            this.WriteParamElement(xmlWriter, param);
        }

        // Void methods get no Returns element.
        if (method.ReturnValueType != IviNetPrimitiveType.Void)
        {
            xmlWriter.WriteElementString("Returns", method.ReturnValueHelpSummary);
        }

        xmlWriter.WriteEndElement();
    }

    private void WritePropertyElement(XmlWriter xmlWriter, IviNetProperty property)
    {
        // Properties use FormatParameterSignature instead of FormatParameters and never get a
        // Returns element; their parameters become param children.
        this.WriteElementStart(xmlWriter, 'P', this.IdBuilder.GetMemberId(property) + this.IdBuilder.FormatParameterSignature(property), property.HelpSummary);

        foreach (var param in property.Parameters)
        {
            this.WriteParamElement(xmlWriter, param);
        }

        xmlWriter.WriteEndElement();
    }

    private void WriteEventElement(XmlWriter xmlWriter, IviNetEvent eventObj)
    {
        // Events carry only a summary, so their element is closed at once.
        this.WriteContainerElement(xmlWriter, 'E', this.IdBuilder.GetMemberId(eventObj), eventObj.HelpSummary);
    }

    private void WriteParamElement(XmlWriter xmlWriter, IviNetParameter param)
    {
        this.WriteParameterElement(xmlWriter, param.Name, param.HelpSummary);
    }

    private void WriteParameterElement(XmlWriter xmlWriter, string paramName, string paramSummary)
    {
        xmlWriter.WriteStartElement("param");
        xmlWriter.WriteAttributeString("name", paramName);
        // WriteString escapes markup characters, so the summary is stored as text, not as child
        // elements.
        xmlWriter.WriteString(paramSummary);
        xmlWriter.WriteEndElement();
    }

    private void WriteContainerElement(XmlWriter xmlWriter, char memberTypeCode, string nameSpecialCased, string helpSummary)
    {
        this.WriteElementStart(xmlWriter, memberTypeCode, nameSpecialCased, helpSummary);
        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Opens a member element with a "code:name" attribute and a summary child but leaves it open;
    /// each caller must call WriteEndElement after adding any children.
    /// </summary>
    private void WriteElementStart(XmlWriter xmlWriter, char memberTypeCode, string nameSpecialCased, string helpSummary)
    {
        xmlWriter.WriteStartElement("member");
        xmlWriter.WriteAttributeString("name", string.Format("{0}:{1}", memberTypeCode, nameSpecialCased));
        xmlWriter.WriteElementString("summary", helpSummary);
    }
}
