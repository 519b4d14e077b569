/*
 * Builds the HTML help pages for one .NET class of a driver model by copying a template string
 * into a StringBuilder and replacing its placeholder markers with class data. Five public page
 * builders produce the full class page and the separate constructors, properties, methods and
 * events pages; each checks its arguments, stores the driver in Driver and then fills markers in a
 * fixed sequence. Private helpers return the fragments: Visual Basic and C# declaration syntax,
 * member tables with one row per member or overload group, and a see-also block for the base
 * class. Driver must be set before any helper runs, because ShouldShowTypeAsLink reads it. Each
 * overload without the design flag passes false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.Utility;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
  // generates the HTML file which represents a .NET class
  public class IviNetClassHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
  {
    /// <summary>
    /// Set at the start of every public page builder and read only by ShouldShowTypeAsLink. The
    /// value stays after the call returns, so the instance keeps the last driver it was given.
    /// </summary>
    private DriverBase Driver { get; set; }

    public IviNetClassHtmlFileGenerator(IviNetDriverHtmlTemplate template)
      : base(template)
    {
    }

    /// <summary>
    /// Same page as the three-argument overload, with design set to false.
    /// </summary>
    public string GetFileContent(IviNetClass cls, DriverBase driver)
    {
      return(GetFileContent(cls, driver, false));
    }

    /// <summary>
    /// Builds the full class page. The design flag reaches ReplaceHeader, GetEnumValuesTable and
    /// ReplaceDesignTags for the summary. Each Replace works on the whole buffer, so a marker that
    /// appears inside a fragment inserted by an earlier step is also filled by a later step.
    /// Reordering these steps therefore changes which markers in inserted fragments get filled.
    /// </summary>
    public string GetFileContent(IviNetClass cls, DriverBase driver, bool design)
    { 
      if (cls == null)
        throw(new ArgumentNullException("cls"));
      if (driver == null)
        throw(new ArgumentNullException("driver"));

      Driver = driver;
      // The shared template is copied into a new builder, so replacing markers never changes
      // Template itself.
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassFileContent);
      ReplaceHeader(driver, htmlText, design);
      ReplaceFooter(driver, htmlText);
      // Custom fields are filled under the "ClassCustomFields" key, which is the same key on every
      // page of this class.
      ReplaceCustomFields(cls.CustomFields, htmlText, "ClassCustomFields");
      ReplaceTypeParameters(driver, htmlText, cls);
      htmlText.Replace("<!--ClassNamespaceName-->", cls.Namespace);
      htmlText.Replace("<!--ClassParentAssemblyLink-->", GetLink(cls.ParentAssembly));
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassNamespaceQualifiedName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls));
      // Despite the marker name, the inserted text is the Visual Basic and C# declaration syntax
      // built by GetSyntaxVisualBasic and GetSyntaxCSharp.
      htmlText.Replace("<!--ClassEnumValuesTable-->", GetEnumValuesTable(cls, design));
      // cls.ParentAssembly must be set here, because its Name and FileName are read directly.
      htmlText.Replace("<!--ClassParentAssemblyName-->", cls.ParentAssembly.Name);
      htmlText.Replace("<!--ClassParentAssemblyFileName-->", cls.ParentAssembly.FileName);
      // Each of the four link sections returns an empty string when its table has no rows, so the
      // marker is removed and that section does not appear.
      htmlText.Replace("<!--ClassConstructorsLink-->", SetupConstructorsLink(cls));
      htmlText.Replace("<!--ClassPropertiesLink-->", SetupPropertiesLink(cls));
      htmlText.Replace("<!--ClassMethodsLink-->", SetupMethodsLink(cls));
      htmlText.Replace("<!--ClassEventsLink-->", SetupEventsLink(cls));
      // The summary is escaped with TextToHtmlAttribute first, and ReplaceDesignTags then handles
      // it with "p" and the design flag.
      htmlText.Replace("<!--ClassSummary-->", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "p", design));
      // Only the full class page gets the base-class see-also block. The four member pages skip
      // this step and the type-parameter step.
      htmlText.Replace("<!--ClassSeeAlsoBaseClass-->", GetSeeAlsoBaseClass(cls));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Same page as the three-argument overload, with design set to false.
    /// </summary>
    public string GetEventsNodeFileContent(IviNetClass cls, DriverBase driver)
    {
      return(GetEventsNodeFileContent(cls, driver, false));
    }

    /// <summary>
    /// Events page: the same header, footer, custom-field and class-identity steps as the full
    /// page, but only the events section is filled.
    /// </summary>
    public string GetEventsNodeFileContent(IviNetClass cls, DriverBase driver, bool design)
    {
      if (cls == null)
        throw(new ArgumentNullException("cls"));
      if (driver == null)
        throw(new ArgumentNullException("driver"));

      Driver = driver;
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassEventsNode);
      ReplaceHeader(driver, htmlText, design);
      ReplaceFooter(driver, htmlText);
      ReplaceCustomFields(cls.CustomFields, htmlText, "ClassCustomFields");
      htmlText.Replace("<!--ClassNamespaceName-->", cls.Namespace);
      htmlText.Replace("<!--ClassParentAssemblyLink-->", GetLink(cls.ParentAssembly));
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassNamespaceQualifiedName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls));
      htmlText.Replace("<!--ClassEnumValuesTable-->", GetEnumValuesTable(cls, design));
      htmlText.Replace("<!--ClassParentAssemblyName-->", cls.ParentAssembly.Name);
      htmlText.Replace("<!--ClassParentAssemblyFileName-->", cls.ParentAssembly.FileName);
      htmlText.Replace("<!--ClassEventsLink-->", SetupEventsLink(cls));
      htmlText.Replace("<!--ClassSummary-->", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "p", design));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Same page as the three-argument overload, with design set to false.
    /// </summary>
    public string GetMethodsNodeFileContent(IviNetClass cls, DriverBase driver)
    {
      return(GetMethodsNodeFileContent(cls, driver, false));
    }

    /// <summary>
    /// Methods page: the same shared steps as the full page, with only the methods section filled.
    /// </summary>
    public string GetMethodsNodeFileContent(IviNetClass cls, DriverBase driver, bool design)
    {
      if (cls == null)
        throw(new ArgumentNullException("cls"));
      if (driver == null)
        throw(new ArgumentNullException("driver"));

      Driver = driver;
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassMethodsNode);
      ReplaceHeader(driver, htmlText, design);
      ReplaceFooter(driver, htmlText);
      ReplaceCustomFields(cls.CustomFields, htmlText, "ClassCustomFields");
      htmlText.Replace("<!--ClassNamespaceName-->", cls.Namespace);
      htmlText.Replace("<!--ClassParentAssemblyLink-->", GetLink(cls.ParentAssembly));
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassNamespaceQualifiedName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls));
      htmlText.Replace("<!--ClassEnumValuesTable-->", GetEnumValuesTable(cls, design));
      htmlText.Replace("<!--ClassParentAssemblyName-->", cls.ParentAssembly.Name);
      htmlText.Replace("<!--ClassParentAssemblyFileName-->", cls.ParentAssembly.FileName);
      htmlText.Replace("<!--ClassMethodsLink-->", SetupMethodsLink(cls));
      htmlText.Replace("<!--ClassSummary-->", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "p", design));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Same page as the three-argument overload, with design set to false.
    /// </summary>
    public string GetConstructorsNodeFileContent(IviNetClass cls, DriverBase driver)
    {
      return(GetConstructorsNodeFileContent(cls, driver, false));
    }

    /// <summary>
    /// Constructors page: the same shared steps as the full page, with only the constructors
    /// section filled.
    /// </summary>
    public string GetConstructorsNodeFileContent(IviNetClass cls, DriverBase driver, bool design)
    {
      if (cls == null)
        throw(new ArgumentNullException("cls"));
      if (driver == null)
        throw(new ArgumentNullException("driver"));

      Driver = driver;
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassConstructorsNode);
      ReplaceHeader(driver, htmlText, design);
      ReplaceFooter(driver, htmlText);
      ReplaceCustomFields(cls.CustomFields, htmlText, "ClassCustomFields");
      htmlText.Replace("<!--ClassNamespaceName-->", cls.Namespace);
      htmlText.Replace("<!--ClassParentAssemblyLink-->", GetLink(cls.ParentAssembly));
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassNamespaceQualifiedName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls));
      htmlText.Replace("<!--ClassEnumValuesTable-->", GetEnumValuesTable(cls, design));
      htmlText.Replace("<!--ClassParentAssemblyName-->", cls.ParentAssembly.Name);
      htmlText.Replace("<!--ClassParentAssemblyFileName-->", cls.ParentAssembly.FileName);
      htmlText.Replace("<!--ClassConstructorsLink-->", SetupConstructorsLink(cls));
      htmlText.Replace("<!--ClassSummary-->", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "p", design));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Same page as the three-argument overload, with design set to false.
    /// </summary>
    public string GetPropertiesNodeFileContent(IviNetClass cls, DriverBase driver)
    {
      return(GetPropertiesNodeFileContent(cls, driver, false));
    }

    /// <summary>
    /// Properties page: the same shared steps as the full page, with only the properties section
    /// filled.
    /// </summary>
    public string GetPropertiesNodeFileContent(IviNetClass cls, DriverBase driver, bool design)
    {
      if (cls == null)
        throw(new ArgumentNullException("cls"));
      if (driver == null)
        throw(new ArgumentNullException("driver"));

      Driver = driver;
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassPropertiesNode);
      ReplaceHeader(driver, htmlText, design);
      ReplaceFooter(driver, htmlText);
      ReplaceCustomFields(cls.CustomFields, htmlText, "ClassCustomFields");
      htmlText.Replace("<!--ClassNamespaceName-->", cls.Namespace);
      htmlText.Replace("<!--ClassParentAssemblyLink-->", GetLink(cls.ParentAssembly));
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassNamespaceQualifiedName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls));
      htmlText.Replace("<!--ClassEnumValuesTable-->", GetEnumValuesTable(cls, design));
      htmlText.Replace("<!--ClassParentAssemblyName-->", cls.ParentAssembly.Name);
      htmlText.Replace("<!--ClassParentAssemblyFileName-->", cls.ParentAssembly.FileName);
      htmlText.Replace("<!--ClassPropertiesLink-->", SetupPropertiesLink(cls));
      htmlText.Replace("<!--ClassSummary-->", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "p", design));
      return(htmlText.ToString());
    }

    // return true if type should be shown as link
    private bool ShouldShowTypeAsLink(IviNetClass type)
    {
      // A type whose qualified name equals SystemNamespaceName + "." + EnumClassName always
      // returns false. When Driver is set, a type for which IsNclType reports true against the
      // driver's type cache also returns false. With Driver null only the first check applies.
      if(Driver != null)
        return(type.NamespaceQualifiedName != Resources.SystemNamespaceName + "." + Resources.EnumClassName && !type.IsNclType(Driver.IviNetTypeCache));
      else
        return(type.NamespaceQualifiedName != Resources.SystemNamespaceName + "." + Resources.EnumClassName);
    }

    /// <summary>
    /// All three checks must pass. A base class that ShouldShowTypeAsLink accepts but
    /// ShouldLinkType rejects still shows by name in the syntax blocks, but gets no see-also block;
    /// this method returns an empty string instead.
    /// </summary>
    private string GetSeeAlsoBaseClass(IviNetClass cls)
    {
      // is there really base class?
      if (cls.BaseClass != null && ShouldShowTypeAsLink(cls.BaseClass) && ShouldLinkType(cls.BaseClass))
      {
        StringBuilder htmlText = new StringBuilder(Template.IviNetClassSeeAlsoBaseClass);
        htmlText.Replace("<!--BaseClassLink-->", GetLink(cls.BaseClass));
        htmlText.Replace("<!--BaseClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetNamespaceQualifiedName(cls.BaseClass));
        return(htmlText.ToString());
      }
      return(string.Empty);
    }

    /// <summary>
    /// Returns the Visual Basic block and then the C# block, each followed by a line break. The
    /// design argument is not read here.
    /// </summary>
    private string GetEnumValuesTable(IviNetClass cls, bool design)
    {
      StringBuilder htmlText = new StringBuilder();
      htmlText.AppendLine(GetSyntaxVisualBasic(cls));
      htmlText.AppendLine(GetSyntaxCSharp(cls));
      return(htmlText.ToString());
    }

    /// <summary>
    /// The class name uses the VB.NET formatter, and both the base-class marker and the
    /// base-interface marker are filled. An empty fragment simply removes its marker.
    /// </summary>
    private string GetSyntaxVisualBasic(IviNetClass cls)
    {
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassSyntaxVisualBasic);
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.VbNetPageContent.GetName(cls));
      htmlText.Replace("<!--ClassBaseClass-->", GetSyntaxVisualBasicBaseClass(cls));
      htmlText.Replace("<!--ClassBaseInterfaces-->", GetSyntaxVisualBasicBaseInterfaces(cls));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Uses the same show condition as GetSyntaxVisualBasicBaseInterfaces, so the first-interface
    /// template always agrees with whether a base class was written.
    /// </summary>
    private string GetSyntaxVisualBasicBaseClass(IviNetClass cls)
    {
      // is there really base class?
      if (cls.BaseClass != null && ShouldShowTypeAsLink(cls.BaseClass))
      {        
        // The linked choice picks between two templates. When it is false the link marker is
        // replaced with an empty string, so no link text remains.
        bool linked = ShouldLinkType(cls.BaseClass);
                
        StringBuilder htmlText = new StringBuilder(linked ? Template.IviNetClassSyntaxVisualBasicBaseClassLinked : Template.IviNetClassSyntaxVisualBasicBaseClass);
        htmlText.Replace("<!--BaseClassLink-->", linked ? GetLink(cls.BaseClass) : string.Empty);
        htmlText.Replace("<!--BaseClassName-->", IviNetDriverNameFormatters.VbNetPageContent.GetName(cls.BaseClass));

        return(htmlText.ToString());
      }
      return(string.Empty);
    }

    /// <summary>
    /// With no base interfaces this returns an empty string, and no inheritance list follows the
    /// class name beyond any base class.
    /// </summary>
    private string GetSyntaxVisualBasicBaseInterfaces(IviNetClass cls)
    {
      if (cls.BaseInterfaces.Count <= 0)
        return(string.Empty);

      StringBuilder syntax = new StringBuilder();
      bool isFirst = true;
      foreach(IviNetInterface baseInterface in cls.BaseInterfaces)
      {
        bool linked = ShouldLinkType(baseInterface);      
        string template;
        // Only the first interface picks a WithBaseClass or NoBaseClass template, depending on
        // whether a base class was written before it; every later interface uses a Next template.
        // For example, a shown base class plus interfaces A (linked) and B (unlinked) gives
        // FirstBaseInterfaceWithBaseClassLinked for A and NextBaseInterface for B.
        if(isFirst)
        {
          isFirst = false;
          if(cls.BaseClass != null && ShouldShowTypeAsLink(cls.BaseClass))
            template = linked ? Template.IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClassLinked : Template.IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClass;
          else
            template = linked ? Template.IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClassLinked : Template.IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClass;
        }
        else
          template = linked ? Template.IviNetClassSyntaxVisualBasicNextBaseInterfaceLinked : Template.IviNetClassSyntaxVisualBasicNextBaseInterface;
        // The markers are replaced in the whole accumulated buffer right after each append. Each
        // fragment is therefore filled before the next one is added, and earlier interfaces keep
        // their own names.
        syntax.Append(template);
        // The link marker is filled only for linked interfaces. The unlinked templates are used as
        // they stand, apart from the name.
        if (linked)
          syntax.Replace("<!--BaseInterfaceLink-->", GetLink(baseInterface));
        syntax.Replace("<!--BaseInterfaceName-->", IviNetDriverNameFormatters.VbNetPageContent.GetName(baseInterface));
      }
      return(syntax.ToString());
    }

    /// <summary>
    /// This is the C# counterpart of GetSyntaxVisualBasic; names come from the C# formatter.
    /// </summary>
    private string GetSyntaxCSharp(IviNetClass cls)
    {
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassSyntaxCSharp);
      htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls));
      htmlText.Replace("<!--ClassBaseClass-->", GetSyntaxCSharpBaseClass(cls));
      htmlText.Replace("<!--ClassBaseInterfaces-->", GetSyntaxCSharpBaseInterfaces(cls));
      return(htmlText.ToString());
    }

    /// <summary>
    /// This mirrors GetSyntaxVisualBasicBaseClass, with the C# templates and name formatter.
    /// </summary>
    private string GetSyntaxCSharpBaseClass(IviNetClass cls)
    {
      // is there really base class?
      if (cls.BaseClass != null && ShouldShowTypeAsLink(cls.BaseClass))
      {
        bool linked = ShouldLinkType(cls.BaseClass);
        StringBuilder htmlText = new StringBuilder(linked ? Template.IviNetClassSyntaxCSharpBaseClassLinked : Template.IviNetClassSyntaxCSharpBaseClass);
        htmlText.Replace("<!--BaseClassLink-->", linked ? GetLink(cls.BaseClass) : string.Empty);
        htmlText.Replace("<!--BaseClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(cls.BaseClass));
        return(htmlText.ToString());
      }
      return(string.Empty);
    }

    /// <summary>
    /// This mirrors GetSyntaxVisualBasicBaseInterfaces. The first interface's template again
    /// depends on whether a base class was written, and later interfaces use the Next template.
    /// </summary>
    private string GetSyntaxCSharpBaseInterfaces(IviNetClass cls)
    {
      if (cls.BaseInterfaces.Count <= 0)
        return(string.Empty);

      StringBuilder syntax = new StringBuilder();
      bool isFirst = true;
      foreach(IviNetInterface baseInterface in cls.BaseInterfaces)
      {
        bool linked = ShouldLinkType(baseInterface);      
        string template;
        if(isFirst)
        {
          isFirst = false;
          if(cls.BaseClass != null && ShouldShowTypeAsLink(cls.BaseClass))
            template = linked ? Template.IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClassLinked : Template.IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClass;
          else
            template = linked ? Template.IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClassLinked : Template.IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClass;
        }
        else
          template = linked ? Template.IviNetClassSyntaxCSharpNextBaseInterfaceLinked : Template.IviNetClassSyntaxCSharpNextBaseInterface;
        syntax.Append(template);
        if (linked)
          syntax.Replace("<!--BaseInterfaceLink-->", GetLink(baseInterface));
        syntax.Replace("<!--BaseInterfaceName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(baseInterface));
      }
      return(syntax.ToString());
    }

    /// <summary>
    /// Constructors reuse the methods section template. Only the node label differs, set to
    /// IviNetClassConstructorsNodeText. With no constructor rows the result is an empty string.
    /// </summary>
    private string SetupConstructorsLink(IviNetClass cls)
    {
      StringBuilder constructorsNode = new StringBuilder();
      string tableValueText = GetConstructorsTable(cls);
      if(tableValueText.Length > 0)
      {
        // get method nodes html
        constructorsNode.Append(Template.IviNetClassMethods);

        // set method node link here
        constructorsNode.Replace(Resources.TagClassMethodEntries, tableValueText);
        // This label marker is what tells a constructors section apart from a methods section
        // built from the same template.
        constructorsNode.Replace("<!--StringIviNetClassMethodsNode-->", Resources.IviNetClassConstructorsNodeText);
      }
      return(constructorsNode.ToString());
    }

    /// <summary>
    /// Wraps the events table in the events section template, or returns an empty string when the
    /// table is empty.
    /// </summary>
    private string SetupEventsLink(IviNetClass cls)
    {
      StringBuilder eventsNode = new StringBuilder();
      string tableValueText = GetEventsTable(cls);
      if(tableValueText.Length > 0)
      {
        // get event nodes html
        eventsNode.Append(Template.IviNetClassEvents);
        eventsNode.Replace("<!--ClassEventsInnerTable-->", tableValueText);
      }
      return(eventsNode.ToString());
    }

    /// <summary>
    /// Wraps the methods table in the methods section template, with the label set to
    /// IviNetClassMethodsNodeText. An empty table gives an empty string.
    /// </summary>
    private string SetupMethodsLink(IviNetClass cls)
    {
      StringBuilder methodsNode = new StringBuilder();
      string tableValueText = GetMethodsTable(cls);
      if(tableValueText.Length > 0)
      {
        // get method nodes html
        methodsNode.Append(Template.IviNetClassMethods);

        // set method node link here
        methodsNode.Replace(Resources.TagClassMethodEntries, tableValueText);
        methodsNode.Replace("<!--StringIviNetClassMethodsNode-->", Resources.IviNetClassMethodsNodeText);
      }
      return(methodsNode.ToString());
    }

    /// <summary>
    /// Wraps the properties table in the properties section template, or returns an empty string
    /// when the table is empty.
    /// </summary>
    private string SetupPropertiesLink(IviNetClass cls)
    {
      StringBuilder propertiesNode = new StringBuilder();
      string tableValueText = GetPropertiesTable(cls);
      if(tableValueText.Length > 0)
      {
        // get property nodes html
        propertiesNode.Append(Template.IviNetClassProperties);
        propertiesNode.Replace("<!--ClassPropertiesInnerTable-->", tableValueText);
      }
      return(propertiesNode.ToString());
    }

    /// <summary>
    /// Rows come from GetAllMethods(true) with constructors excluded. They are grouped by the name
    /// of the first interface each method implements, and methods that implement no interface get
    /// the empty string, so they come first under the default string ordering. Within a group,
    /// methods sort by NameWithGenericArguments.
    /// </summary>
    private string GetMethodsTable(IviNetClass cls)
    {      
      StringBuilder htmlText = new StringBuilder();
      List<string> overloadedMethodNames = new List<string>();
      IEnumerable<IviNetMethod> methodList = cls.GetAllMethods(true).Where(p => !p.IsConstructor).OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).ThenBy(p => p.NameWithGenericArguments);
      foreach (IviNetMethod method in methodList)
      {
        // Overloads collapse to one row per method.Name, and the first one met in the sort order
        // wins. The name is recorded before the declared-or-inherited check, so if that first
        // overload is an inherited method from a type ShouldLinkType rejects, no row is written
        // for that name at all.
        bool isOverloaded = method.IsOverloaded;
        if (isOverloaded)
        {
          string methodName = method.Name;
          if (overloadedMethodNames.Contains(methodName))
            continue;
          overloadedMethodNames.Add(methodName);
        }

        // Methods declared on cls itself always get a row. Inherited methods get a row only when
        // ShouldLinkType accepts their declaring type.
        if (method.ParentType == cls)
          htmlText.AppendLine(GetMethodTableRow(method, isOverloaded));
        else
        {
          if (ShouldLinkType(method.ParentType))
            htmlText.AppendLine(GetInheritedMethodTableRow(method, isOverloaded));
        }
      }
      return(htmlText.ToString());
    }

    /// <summary>
    /// Every constructor returned by GetAllMethods(true) gets a row, with no check on its declaring
    /// type. Overloads are merged by the name formatted with GetName(method, false, false), not by
    /// method.Name.
    /// </summary>
    private string GetConstructorsTable(IviNetClass cls)
    {
      StringBuilder htmlText = new StringBuilder();
      IEnumerable<IviNetMethod> ctorList = cls.GetAllMethods(true).Where(p => p.IsConstructor).OrderBy(p => p.NameWithGenericArguments);
      List<string> overloaderConstructorNames = new List<string>();
      foreach (IviNetMethod method in ctorList)
      {
        bool isOverloaded = method.IsOverloaded;
        if (isOverloaded)
        {
          string methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, false);
          if (overloaderConstructorNames.Contains(methodName))
            continue;
          overloaderConstructorNames.Add(methodName);
        }

        // add method node
        htmlText.AppendLine(GetConstructorTableRow(method, isOverloaded));
      }
      return(htmlText.ToString());
    }

    /// <summary>
    /// Uses the same interface-then-name ordering as the methods table, but properties are never
    /// merged. Inherited properties need ShouldLinkType on their declaring type.
    /// </summary>
    private string GetPropertiesTable(IviNetClass cls)
    {
      StringBuilder htmlText = new StringBuilder();
      IEnumerable<IviNetProperty> propertyList = cls.GetAllProperties(true).OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).ThenBy(p => p.Name);
      foreach (IviNetProperty property in propertyList)
      {
        // add property node
        if (property.ParentType == cls)
          htmlText.AppendLine(GetPropertyTableRow(property));
        else
        {
          if (ShouldLinkType(property.ParentType))
            htmlText.AppendLine(GetInheritedPropertyTableRow(property));
        }
      }
      return(htmlText.ToString());
    }

    /// <summary>
    /// Events follow the same rules as properties: they are ordered by first implemented interface
    /// name and then by name, and inherited events are kept only when ShouldLinkType accepts their
    /// declaring type.
    /// </summary>
    private string GetEventsTable(IviNetClass cls)
    {
      StringBuilder htmlText = new StringBuilder();
      IEnumerable<IviNetEvent> eventList = cls.GetAllEvents(true).OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).ThenBy(p => p.Name);
      foreach (IviNetEvent ev in eventList)
      {
        // add event node
        if (ev.ParentType == cls)
          htmlText.AppendLine(GetEventTableRow(ev));
        else
        {
          if (ShouldLinkType(ev.ParentType))
            htmlText.AppendLine(GetInheritedEventTableRow(ev));
        }
      }
      return(htmlText.ToString());
    }

    /// <summary>
    /// Static methods use the static row template. An overloaded row calls GetName with the last
    /// flag false and uses HelpSeeOverloadedText as its summary, and the same flag goes to GetLink,
    /// so one row stands for the whole overload group.
    /// </summary>
    private string GetMethodTableRow(IviNetMethod method, bool isOverloaded)
    {
      StringBuilder htmlText = new StringBuilder(method.IsStatic ? Template.IviNetClassStaticMethod : Template.IviNetClassMethod);
      string methodName, summary;
      if (isOverloaded)
      {
        methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, false);
        summary = Resources.HelpSeeOverloadedText;
      }
      else
      {
        methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, true);
        summary = method.HelpSummary;
      }
      htmlText.Replace(Resources.TagMethodName, methodName);
      htmlText.Replace(Resources.TagMethodDescription, TextUtility.TextToHtmlAttribute(summary));
      htmlText.Replace(Resources.TagMethodOverloadUsageLink, GetLink(method, isOverloaded));
      // The interface prefix marker is always replaced here; it is left empty for overloaded rows.
      SetupMemberNameWithInterface(htmlText, method, isOverloaded);

      return(htmlText.ToString());
    }

    /// <summary>
    /// The constructor template uses %%…%% markers instead of HTML comment markers. An overloaded
    /// row takes HelpSeeOverloadedConstructorsText as its summary in place of the constructor's own
    /// summary.
    /// </summary>
    private string GetConstructorTableRow(IviNetMethod method, bool isOverloaded)
    {
      StringBuilder htmlText = new StringBuilder(Template.IviNetClassConstructor);
      string methodName, summary;
      if (isOverloaded)
      {
        methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, false);
        summary = Resources.HelpSeeOverloadedConstructorsText;
      }
      else
      {
        methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, true);
        summary = method.HelpSummary;
      }
      htmlText.Replace("%%ConstructorName%%", methodName);
      htmlText.Replace("%%ConstructorSummary%%", TextUtility.TextToHtmlAttribute(summary));
      htmlText.Replace("%%ConstructorLink%%", GetLink(method, isOverloaded));
      return(htmlText.ToString());
    }

    /// <summary>
    /// Fills the interface prefix marker. It gets the implemented interface's C# name plus "." only
    /// when the row is not overloaded, the member implements an interface member, and that
    /// interface is not excluded; otherwise it becomes an empty string. For example, a property
    /// Count implementing an interface IFoo is shown as "IFoo.Count".
    /// </summary>
    private void SetupMemberNameWithInterface(StringBuilder htmlText, IviNetTypeMember member, bool isOverloaded)
    {
      string name = string.Empty;
      if (!isOverloaded && member.IsImplementingAnyInterfaceMember)
      {
        // Only the first implemented member is used. When its parent is not an IviNetInterface the
        // cast gives null and no prefix is written.
        IviNetInterface parentType = member.ImplementedInterfaceMembers.First().ParentType as IviNetInterface;
        if (parentType != null && !IsExcludedInterface(parentType))
          name = IviNetDriverNameFormatters.CSharpPageContent.GetName(parentType) + ".";
      }
      htmlText.Replace(Resources.TagOverloadedMethodImplementedInterfaceMemberNames, name);
    }

    /// <summary>
    /// Excludes exactly one interface, whose name is built from
    /// ZennoVexIviDriverUtilityNamespaceName and CoreSystemUnavailableInterfaceName.
    /// </summary>
    private bool IsExcludedInterface(IviNetInterface type)
    {
      return (type.NamespaceQualifiedName == Resources.ZennoVexIviDriverUtilityNamespaceName + "." + Resources.CoreSystemUnavailableInterfaceName);
    }

    /// <summary>
    /// The static or instance template is chosen from IsStatic. Properties are never merged as
    /// overloads, so the interface prefix is always considered.
    /// </summary>
    private string GetPropertyTableRow(IviNetProperty property)
    {
      StringBuilder htmlText = new StringBuilder(property.IsStatic ? Template.IviNetClassStaticProperty : Template.IviNetClassProperty);
      htmlText.Replace("<!--ClassPropertyName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(property));
      htmlText.Replace("<!--ClassPropertySummary-->", TextUtility.TextToHtmlAttribute(property.HelpSummary));
      htmlText.Replace("<!--ClassPropertyHtmlFileNameWithoutExtension-->", GetLink(property));
      SetupMemberNameWithInterface(htmlText, property, false);
      return(htmlText.ToString());
    }

    /// <summary>
    /// This builds an event row the same way a property row is built.
    /// </summary>
    private string GetEventTableRow(IviNetEvent ev)
    {
      StringBuilder htmlText = new StringBuilder(ev.IsStatic ? Template.IviNetClassStaticEvent : Template.IviNetClassEvent);
      htmlText.Replace("<!--ClassEventName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(ev));
      htmlText.Replace("<!--ClassEventSummary-->", TextUtility.TextToHtmlAttribute(ev.HelpSummary));
      htmlText.Replace("<!--ClassEventHtmlFileNameWithoutExtension-->", GetLink(ev));
      SetupMemberNameWithInterface(htmlText, ev, false);
      return(htmlText.ToString());
    }

    /// <summary>
    /// The inherited row adds the declaring class name under TagDocClassName. A declaring type that
    /// is not an IviNetClass yields an empty string, but the caller's AppendLine still adds a line
    /// break.
    /// </summary>
    private string GetInheritedMethodTableRow(IviNetMethod method, bool isOverloaded)
    {
      IviNetClass parentCls = method.ParentType as IviNetClass;
      if (parentCls != null)
      {
        StringBuilder htmlText = new StringBuilder(Template.IviNetClassInheritedMethod);
        string methodName, summary;
        if (isOverloaded)
        {
          methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, false);
          summary = Resources.HelpSeeOverloadedText;
        }
        else
        {
          methodName = IviNetDriverNameFormatters.CSharpPageContent.GetName(method, false, true);
          summary = method.HelpSummary;
        }
        htmlText.Replace(Resources.TagDocClassName, IviNetDriverNameFormatters.CSharpPageContent.GetName(parentCls));
        htmlText.Replace(Resources.TagMethodName, methodName);
        htmlText.Replace(Resources.TagMethodDescription, TextUtility.TextToHtmlAttribute(summary));
        htmlText.Replace(Resources.TagMethodOverloadUsageLink, GetLink(method, isOverloaded));
        SetupMemberNameWithInterface(htmlText, method, isOverloaded);
        return(htmlText.ToString());
      }
      return(string.Empty);
    }

    /// <summary>
    /// This is the inherited property row; its declaring class name fills the
    /// "&lt;!--ClassName--&gt;" marker. A declaring type that is not an IviNetClass gives an empty
    /// string.
    /// </summary>
    private string GetInheritedPropertyTableRow(IviNetProperty property)
    {
      IviNetClass parentCls = property.ParentType as IviNetClass;
      if (parentCls != null)
      {
        StringBuilder htmlText = new StringBuilder(Template.IviNetClassInheritedProperty);
        htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(parentCls));
        htmlText.Replace("<!--ClassPropertyName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(property));
        htmlText.Replace("<!--ClassPropertySummary-->", TextUtility.TextToHtmlAttribute(property.HelpSummary));
        htmlText.Replace("<!--ClassPropertyHtmlFileNameWithoutExtension-->", GetLink(property));
        SetupMemberNameWithInterface(htmlText, property, false);
        return(htmlText.ToString());
      }
      return(string.Empty);
    }

    /// <summary>
    /// This is the inherited event row, built like the inherited property row. A declaring type
    /// that is not an IviNetClass gives an empty string.
    /// </summary>
    private string GetInheritedEventTableRow(IviNetEvent ev)
    {
      IviNetClass parentCls = ev.ParentType as IviNetClass;
      if (parentCls != null)
      {
        StringBuilder htmlText = new StringBuilder(Template.IviNetClassInheritedEvent);
        htmlText.Replace("<!--ClassName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(parentCls));
        htmlText.Replace("<!--ClassEventName-->", IviNetDriverNameFormatters.CSharpPageContent.GetName(ev));
        htmlText.Replace("<!--ClassEventSummary-->", TextUtility.TextToHtmlAttribute(ev.HelpSummary));
        htmlText.Replace("<!--ClassEventHtmlFileNameWithoutExtension-->", GetLink(ev));
        SetupMemberNameWithInterface(htmlText, ev, false);
        return(htmlText.ToString());
      }
      return(string.Empty);
    }
  }
}
