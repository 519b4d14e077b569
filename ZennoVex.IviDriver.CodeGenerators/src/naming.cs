/*
 * Static helpers that build help topic ids and topic file names from driver object model items:
 * COM type libraries, interfaces, classes, enums, types, methods, properties, drivers, C
 * libraries, branch nodes, functions and attributes. Each TopicId overload formats a fixed prefix
 * around one identifying member of its argument, such as a namespace, namespace-qualified name,
 * base name, prefix, path or prefixed name. Each TopicFile overload passes the result of its
 * matching id method through a second format string. There is no shared state, and the helpers can
 * be called in any order.
 */
using System;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.IviDriver.CodeGenerators.Help;

/// <summary>
/// Overloads are picked by the argument's compile-time type, so the same object gets different ids
/// depending on the type it is passed as. The one exception is the method-or-property overload,
/// which checks the runtime type.
/// </summary>
internal class naming
{
    /// <summary>
    /// Takes no argument and returns a constant. The trailing dot is appended by concatenation, so
    /// the result always ends in '.'.
    /// </summary>
    static public string IviComRootTopic ()
    {
        return "ZennoVex.IviDriver.CodeGenerators.Help.IviComDriverHelpTopicGenerator" + ".";
    }

    /// <summary>
    /// Embeds IviComRootTopic in the file format. Because the topic already ends in '.', the result
    /// holds two dots in a row before the suffix.
    /// </summary>
    static public string IviComRootFile ()
    {
        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", IviComRootTopic());
    }

    /// <summary>
    /// The C-side root topic. It follows the same pattern as IviComRootTopic with a different type
    /// name.
    /// </summary>
    static public string IviCRootTopic ()
    {
        return "ZennoVex.IviDriver.CodeGenerators.Help.IviCHelpTopicGenerator" + ".";
    }

    /// <summary>
    /// The C-side root file, built from IviCRootTopic exactly as IviComRootFile is built from the
    /// COM root topic.
    /// </summary>
    static public string IviCRootFile ()
    {
        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", IviCRootTopic());
    }

    /// <summary>
    /// Topic id for a whole COM type library, keyed on its namespace. For example, Namespace "Foo"
    /// gives "ZennoVex.IviDriver.CodeGeneratorsleHelp.Foo.".
    /// </summary>
    static public string TopicId (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", library.Namespace);
    }

    /// <summary>
    /// Uses the same namespace slot as TopicId(IviComTypeLibrary) plus a suffix. The suffix differs
    /// from the interfaces and enums listing suffixes, so a library's three listing ids never
    /// collide with each other or with the library id.
    /// </summary>
    static public string ClassesTopicId (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCAttributeHtmlFileGenerator.", library.Namespace);
    }

    /// <summary>
    /// Listing id for a library's interfaces. It uses the namespace and its own fixed suffix.
    /// </summary>
    static public string InterfacesTopicId (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCFunctionHtmlFileGenerator.", library.Namespace);
    }

    /// <summary>
    /// Listing id for a library's enums. It uses the namespace and its own fixed suffix.
    /// </summary>
    static public string EnumsTopicId (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCBranchHtmlFileGenerator.", library.Namespace);
    }

    /// <summary>
    /// Every null check in a TopicFile method runs before the id method is called. The
    /// ArgumentNullException therefore surfaces here, though it carries the same parameter name.
    /// </summary>
    static public string TopicFile (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        // Wraps the full id inside the file format, so the prefix appears twice. With Namespace
        // "Foo" the result is
        // "ZennoVex.IviDriver.CodeGeneratorsleHelp.ZennoVex.IviDriver.CodeGeneratorsleHelp.Foo..IviComErrorsWarningsHtmlFileGenerator.".
        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(library));
    }

    static public string ClassesTopicFile (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.ClassesTopicId(library));
    }

    static public string InterfacesTopicFile (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.InterfacesTopicId(library));
    }

    static public string EnumsTopicFile (IviComTypeLibrary library)
    {
        if (library == null) {
            throw new ArgumentNullException("library");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.EnumsTopicId(library));
    }

    /// <summary>
    /// Keyed on NamespaceQualifiedName rather than a bare name, so interfaces with the same name in
    /// different namespaces get distinct ids. If the name is null, string.Format writes it as
    /// empty, giving the prefix followed by "..".
    /// </summary>
    static public string TopicId (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", interface_ref.NamespaceQualifiedName);
    }

    /// <summary>
    /// Appends a methods suffix after the interface's qualified name. The properties overload below
    /// uses a different suffix, so the two listing pages of one interface stay separate.
    /// </summary>
    static public string MethodsTopicId (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComMethodHtmlFileGenerator.", interface_ref.NamespaceQualifiedName);
    }

    static public string PropertiesTopicId (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComPropertyHtmlFileGenerator.", interface_ref.NamespaceQualifiedName);
    }

    /// <summary>
    /// Same wrapping pattern as the library TopicFile, applied to the interface id.
    /// </summary>
    static public string TopicFile (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(interface_ref));
    }

    static public string MethodsTopicFile (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.MethodsTopicId(interface_ref));
    }

    static public string PropertiesTopicFile (IviComInterface interface_ref)
    {
        if (interface_ref == null) {
            throw new ArgumentNullException("interface_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.PropertiesTopicId(interface_ref));
    }

    /// <summary>
    /// Class ids share the prefix and format with interface, enum, type, method and property ids.
    /// Uniqueness across these kinds rests only on their NamespaceQualifiedName values.
    /// </summary>
    static public string TopicId (IviComClass class_ref)
    {
        if (class_ref == null) {
            throw new ArgumentNullException("class_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", class_ref.NamespaceQualifiedName);
    }

    static public string TopicFile (IviComClass class_ref)
    {
        if (class_ref == null) {
            throw new ArgumentNullException("class_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(class_ref));
    }

    /// <summary>
    /// Enum id built like the class id, from the enum's namespace-qualified name.
    /// </summary>
    static public string TopicId (IviComEnum enum_ref)
    {
        if (enum_ref == null) {
            throw new ArgumentNullException("enum_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", enum_ref.NamespaceQualifiedName);
    }

    static public string TopicFile (IviComEnum enum_ref)
    {
        if (enum_ref == null) {
            throw new ArgumentNullException("enum_ref");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(enum_ref));
    }

    /// <summary>
    /// General COM type overload. It is used only when the argument's static type is IviComType.
    /// </summary>
    static public string TopicId (IviComType type)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", type.NamespaceQualifiedName);
    }

    static public string TopicFile (IviComType type)
    {
        if (type == null) {
            throw new ArgumentNullException("type");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(type));
    }

    /// <summary>
    /// Method id built from the method's namespace-qualified name.
    /// </summary>
    static public string TopicId (IviComMethod method)
    {
        if (method == null) {
            throw new ArgumentNullException("method");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", method.NamespaceQualifiedName);
    }

    static public string TopicFile (IviComMethod method)
    {
        if (method == null) {
            throw new ArgumentNullException("method");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(method));
    }

    /// <summary>
    /// Property id built the same way as the method id.
    /// </summary>
    static public string TopicId (IviComProperty property)
    {
        if (property == null) {
            throw new ArgumentNullException("property");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", property.NamespaceQualifiedName);
    }

    static public string TopicFile (IviComProperty property)
    {
        if (property == null) {
            throw new ArgumentNullException("property");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(property));
    }

    /// <summary>
    /// Lets callers holding the common base type get an id without knowing which kind they have.
    /// </summary>
    static public string TopicId (IviComMethodAndPropertyBase method_and_property)
    {
        if (method_and_property == null) {
            throw new ArgumentNullException("method_and_property");
        }

        // A runtime type test. Methods take the IviComMethod overload here.
        IviComMethod        method   = method_and_property as IviComMethod;

        if (method != null) {
            return naming.TopicId(method);
        }
        // Anything that is not a method is cast to IviComProperty. Any other subclass of the base
        // throws InvalidCastException from this cast.
        return naming.TopicId((IviComProperty) method_and_property);
    }

    static public string TopicFile (IviComMethodAndPropertyBase method_and_property)
    {
        if (method_and_property == null) {
            throw new ArgumentNullException("method_and_property");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(method_and_property));
    }

    /// <summary>
    /// Driver id built from BaseName with no dot before the second suffix. BaseName "Abc" gives
    /// "ZennoVex.IviDriver.CodeGeneratorsleHelp.AbcCodeGeneratorsleHelp.".
    /// </summary>
    static public string TopicId (DriverBase driver)
    {
        if (driver == null) {
            throw new ArgumentNullException("driver");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}CodeGeneratorsleHelp.", driver.BaseName);
    }

    static public string TopicFile (DriverBase driver)
    {
        if (driver == null) {
            throw new ArgumentNullException("driver");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(driver));
    }

    /// <summary>
    /// Picks one of three suffixes by page kind, so one C library yields three distinct page ids,
    /// all keyed on Prefix.
    /// </summary>
    static public string TopicId (IviCLibrary iviclib, IviCLibraryHtmlFileGenerator.PageKind kind)
    {
        if (iviclib == null) {
            throw new ArgumentNullException("iviclib");
        }

        switch (kind) {
        case IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes : {
            return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCLibraryAndAttHtmlFileGenerator.", iviclib.Prefix);
        }
        case IviCLibraryHtmlFileGenerator.PageKind.FunctionsOnly : {
            return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCLibraryHtmlFileGenerator.", iviclib.Prefix);
        }
        case IviCLibraryHtmlFileGenerator.PageKind.AttributesOnly : {
            return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviCAttributesHtmlFileGenerator.", iviclib.Prefix);
        }
        // Reached only by an enum value outside the three named kinds, for example an integer cast
        // to PageKind. It throws instead of returning an id.
        default: {
            throw new InvalidOperationException("Unexpected IviCLibraryHtmlFileGenerator.PageKind value when generating help m" + "se");
        }
        }
    }

    /// <summary>
    /// The kind is forwarded to TopicId, so an unexpected kind throws there after the null check
    /// here passes.
    /// </summary>
    static public string TopicFile (IviCLibrary iviclib, IviCLibraryHtmlFileGenerator.PageKind kind)
    {
        if (iviclib == null) {
            throw new ArgumentNullException("iviclib");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(iviclib, kind));
    }

    /// <summary>
    /// Library id without a page kind. It is formatted like the driver id, with Prefix directly
    /// followed by the second suffix.
    /// </summary>
    static public string TopicId (IviCLibrary iviclib)
    {
        if (iviclib == null) {
            throw new ArgumentNullException("iviclib");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}CodeGeneratorsleHelp.", iviclib.Prefix);
    }

    static public string TopicFile (IviCLibrary iviclib)
    {
        if (iviclib == null) {
            throw new ArgumentNullException("iviclib");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(iviclib));
    }

    /// <summary>
    /// Builds the id from the node's Path, read through a cast to IviCNode.
    /// </summary>
    static public string TopicId (IviCBranchNode node)
    {
        if (node == null) {
            throw new ArgumentNullException("node");
        }

        // Slashes become dots and backslashes become underscores, then dots are trimmed from both
        // ends. Path "/Root/Sub\X/" becomes ".Root.Sub\X." and then ".Root.Sub_X.". Trimming gives
        // "Root.Sub_X", and the id is "ZennoVex.IviDriver.CodeGeneratorsleHelp.Root.Sub_X.". Only
        // end dots are trimmed, so "//" inside a path stays as "..".
        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", ((IviCNode) node).Path.Replace("/", ".").Replace("\\", "_").Trim(new char[] {'.'}));
    }

    static public string TopicFile (IviCBranchNode node)
    {
        if (node == null) {
            throw new ArgumentNullException("node");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(node));
    }

    /// <summary>
    /// C function id built from PrefixedName, so functions from different libraries are kept apart
    /// by their prefix.
    /// </summary>
    static public string TopicId (IviCFunction func)
    {
        if (func == null) {
            throw new ArgumentNullException("func");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", func.PrefixedName);
    }

    static public string TopicFile (IviCFunction func)
    {
        if (func == null) {
            throw new ArgumentNullException("func");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(func));
    }

    /// <summary>
    /// Attribute id built from PrefixedName in the same format as functions. An attribute and a
    /// function with equal prefixed names get the same id.
    /// </summary>
    static public string TopicId (IviCAttribute attr)
    {
        if (attr == null) {
            throw new ArgumentNullException("attr");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.", attr.PrefixedName);
    }

    /// <summary>
    /// File name for an attribute, wrapping the attribute id like every other TopicFile overload.
    /// </summary>
    static public string TopicFile (IviCAttribute attr)
    {
        if (attr == null) {
            throw new ArgumentNullException("attr");
        }

        return string.Format("ZennoVex.IviDriver.CodeGeneratorsleHelp.{0}.IviComErrorsWarningsHtmlFileGenerator.", naming.TopicId(attr));
    }
}
