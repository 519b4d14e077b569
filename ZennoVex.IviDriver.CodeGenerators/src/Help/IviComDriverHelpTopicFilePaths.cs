/*
 * Builds the file names and relative paths of the HTML help pages for an IVI-COM driver and its
 * IVI-C library. Every method is static and keeps no state. Each ...FileName method turns one name
 * property of a model object, plus a fixed suffix, into a bare ".html" name. Its paired
 * ...FilePath method calls that FileName method and puts "Html\" in front. Methods that take a
 * model object throw ArgumentNullException on null before building any string.
 */
namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    using System;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.IviDriver.ObjectModel;

    /// <summary>
    /// The "Html\" folder prefix is written out separately in every FilePath method, so moving the
    /// pages to another folder means editing each one.
    /// </summary>
    class IviComDriverHelpTopicFilePaths
    {
        /// <summary>
        /// The name is a constant and does not depend on any driver object, so every call returns
        /// the same string.
        /// </summary>
        public static string GetIviComHierarchyFileName()
        {
            return "IviComHierarchy.html";
        }

        public static string GetIviComHierarchyFilePath()
        {
            // The verbatim string keeps the Windows backslash separator, so this returns
            // "Html\IviComHierarchy.html".
            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComHierarchyFileName());
        }

        public static string GetIviComFlatFileName()
        {
            return "IviComFlat.html";
        }

        public static string GetIviComFlatFilePath()
        {
            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComFlatFileName());
        }

        /// <summary>
        /// The namespace page is named after the type library's Namespace. For example, "MyDriver"
        /// gives "MyDriver.html".
        /// </summary>
        public static string GetIviComNamespaceFileName(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format("{0}.html", typeLib.Namespace);
        }

        /// <summary>
        /// The node pages share the namespace prefix and differ only in suffix. For example,
        /// "MyDriver" gives "MyDriver.ClassesNode.html", which is distinct from the namespace page
        /// "MyDriver.html".
        /// </summary>
        public static string GetIviComNamespaceClassesNodeFileName(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format("{0}.ClassesNode.html", typeLib.Namespace);
        }

        public static string GetIviComNamespaceInterfacesNodeFileName(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format("{0}.InterfacesNode.html", typeLib.Namespace);
        }

        public static string GetIviComNamespaceEnumsNodeFileName(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format("{0}.EnumsNode.html", typeLib.Namespace);
        }

        /// <summary>
        /// This null check repeats the one inside GetIviComNamespaceFileName, so a null argument
        /// fails here before any formatting starts.
        /// </summary>
        public static string GetIviComNamespaceFilePath(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComNamespaceFileName(typeLib));
        }

        public static string GetIviComNamespaceClassesNodeFilePath(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComNamespaceClassesNodeFileName(typeLib));
        }

        public static string GetIviComNamespaceInterfacesNodeFilePath(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComNamespaceInterfacesNodeFileName(typeLib));
        }

        public static string GetIviComNamespaceEnumsNodeFilePath(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComNamespaceEnumsNodeFileName(typeLib));
        }

        /// <summary>
        /// Interface pages use NamespaceQualifiedName, which keeps interfaces with the same short
        /// name in different namespaces on separate pages.
        /// </summary>
        public static string GetIviComInterfaceFileName(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format("{0}.html", intf.NamespaceQualifiedName);
        }

        /// <summary>
        /// This page and the properties node page below add a suffix to the interface's qualified
        /// name. For example, "MyDriver.IFoo" gives "MyDriver.IFoo.MethodsNode.html".
        /// </summary>
        public static string GetIviComInterfaceMethodsNodeFileName(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format("{0}.MethodsNode.html", intf.NamespaceQualifiedName);
        }

        public static string GetIviComInterfacePropertiesNodeFileName(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format("{0}.PropertiesNode.html", intf.NamespaceQualifiedName);
        }

        public static string GetIviComInterfaceFilePath(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComInterfaceFileName(intf));
        }

        public static string GetIviComInterfaceMethodsNodeFilePath(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComInterfaceMethodsNodeFileName(intf));
        }

        public static string GetIviComInterfacePropertiesNodeFilePath(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("type");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComInterfacePropertiesNodeFileName(intf));
        }

        public static string GetIviComClassFileName(IviComClass cls)
        {
            if (cls == null) throw new ArgumentNullException("cls");

            return string.Format("{0}.html", cls.NamespaceQualifiedName);
        }

        public static string GetIviComClassFilePath(IviComClass cls)
        {
            if (cls == null) throw new ArgumentNullException("cls");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComClassFileName(cls));
        }

        public static string GetIviComEnumFileName(IviComEnum enm)
        {
            if (enm == null) throw new ArgumentNullException("enm");

            return string.Format("{0}.html", enm.NamespaceQualifiedName);
        }

        public static string GetIviComEnumFilePath(IviComEnum enm)
        {
            if (enm == null) throw new ArgumentNullException("enm");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComEnumFileName(enm));
        }

        /// <summary>
        /// This uses the same "{qualified name}.html" form as the interface, class and enum
        /// methods, so equal NamespaceQualifiedName values give identical names here and there.
        /// </summary>
        public static string GetIviComTypeFileName(IviComType type)
        {
            if (type == null) throw new ArgumentNullException("type");

            return string.Format("{0}.html", type.NamespaceQualifiedName);
        }

        public static string GetIviComTypeFilePath(IviComType type)
        {
            if (type == null) throw new ArgumentNullException("type");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComTypeFileName(type));
        }

        /// <summary>
        /// Method and property pages are also keyed on NamespaceQualifiedName rather than on a
        /// short name.
        /// </summary>
        public static string GetIviComMethodFileName(IviComMethod meth)
        {
            if (meth == null) throw new ArgumentNullException("meth");

            return string.Format("{0}.html", meth.NamespaceQualifiedName);
        }

        public static string GetIviComMethodFilePath(IviComMethod meth)
        {
            if (meth == null) throw new ArgumentNullException("meth");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComMethodFileName(meth));
        }

        public static string GetIviComPropertyFileName(IviComProperty prop)
        {
            if (prop == null) throw new ArgumentNullException("prop");

            return string.Format("{0}.html", prop.NamespaceQualifiedName);
        }

        public static string GetIviComPropertyFilePath(IviComProperty prop)
        {
            if (prop == null) throw new ArgumentNullException("prop");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComPropertyFileName(prop));
        }

        /// <summary>
        /// Sends the call to the method or property variant depending on the runtime type, so
        /// callers that hold only the base type get the same name as a direct call.
        /// </summary>
        public static string GetIviComMethodOrPropertyFileName(IviComMethodAndPropertyBase methOrProp)
        {
            if (methOrProp == null) throw new ArgumentNullException("methOrProp");

            // The "as" cast returns null for anything that is not an IviComMethod. That object
            // then falls through to a direct cast to IviComProperty, which throws
            // InvalidCastException if it is neither type.
            if (methOrProp as IviComMethod != null) return IviComDriverHelpTopicFilePaths.GetIviComMethodFileName(methOrProp as IviComMethod);
            return IviComDriverHelpTopicFilePaths.GetIviComPropertyFileName((IviComProperty)methOrProp);
        }

        public static string GetIviComMethodOrPropertyFilePath(IviComMethodAndPropertyBase methOrProp)
        {
            if (methOrProp == null) throw new ArgumentNullException("methOrProp");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComMethodOrPropertyFileName(methOrProp));
        }

        /// <summary>
        /// The errors page is keyed on the driver's BaseName. For example, "MyDriver" gives
        /// "MyDriver-IviComErrorsWarnings.html".
        /// </summary>
        public static string GetIviComErrorsWarningsFileName(DriverBase driver)
        {
            if (driver == null) throw new ArgumentNullException("driver");

            return string.Format("{0}-IviComErrorsWarnings.html", driver.BaseName);
        }

        public static string GetIviComErrorsWarningsFilePath(DriverBase driver)
        {
            if (driver == null) throw new ArgumentNullException("driver");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviComErrorsWarningsFileName(driver));
        }

        /// <summary>
        /// Maps each of the three page kinds to a suffix on the library Prefix. For example, prefix
        /// "MYDRV" with FunctionsOnly gives "MYDRV-Functions.html", and with AttributesOnly gives
        /// "MYDRV-Attributes.html".
        /// </summary>
        public static string GetIviCLibraryFileName(IviCLibrary library, IviCLibraryHtmlFileGenerator.PageKind kind)
        {
            if (library == null) throw new ArgumentNullException("library");

            switch (kind)
            {
                case IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes:
                    return string.Format("{0}-FunctionsAndAttributes.html", library.Prefix);

                case IviCLibraryHtmlFileGenerator.PageKind.FunctionsOnly:
                    return string.Format("{0}-Functions.html", library.Prefix);

                case IviCLibraryHtmlFileGenerator.PageKind.AttributesOnly:
                    return string.Format("{0}-Attributes.html", library.Prefix);

                // Any other value, such as an integer cast to PageKind outside the three named
                // cases, ends here.
                default:
                    throw new InvalidOperationException("Unexpected IVI-C library page kind");
            }
        }

        /// <summary>
        /// Only library is checked here. An unexpected kind is rejected inside
        /// GetIviCLibraryFileName, so its InvalidOperationException comes from that call.
        /// </summary>
        public static string GetIviCLibraryFilePath(IviCLibrary library, IviCLibraryHtmlFileGenerator.PageKind kind)
        {
            if (library == null) throw new ArgumentNullException("library");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviCLibraryFileName(library, kind));
        }

        /// <summary>
        /// The IVI-C errors page is keyed on the library Prefix, not on the driver BaseName as the
        /// IVI-COM errors page is. The two also differ in suffix.
        /// </summary>
        public static string GetIviCErrorsWarningsFileName(IviCLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");

            return string.Format("{0}-IviCErrorsWarnings.html", library.Prefix);
        }

        public static string GetIviCErrorsWarningsFilePath(IviCLibrary library)
        {
            if (library == null) throw new ArgumentNullException("library");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviCErrorsWarningsFileName(library));
        }

        /// <summary>
        /// Flattens the branch's backslash-separated Path into a single dotted file name, so nested
        /// branches do not become nested folders.
        /// </summary>
        public static string GetIviCBranchFileName(IviCBranchNode branch)
        {
            if (branch == null) throw new ArgumentNullException("branch");

            // The steps run in this order: spaces become underscores, backslashes become dots, and
            // then leading and trailing dots are trimmed. Trimming comes last so that it removes
            // the dots made from outer separators. For example, "\Root\Sub Branch\" becomes
            // "\Root\Sub_Branch\", then ".Root.Sub_Branch.", then "Root.Sub_Branch", which gives
            // "Root.Sub_Branch.html". Forward slashes are left unchanged.
            return string.Format("{0}.html", branch.Path.Replace(" ", "_").Replace("\\", ".").Trim(new char[] { '.' }));
        }

        public static string GetIviCBranchFilePath(IviCBranchNode branch)
        {
            if (branch == null) throw new ArgumentNullException("branch");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviCBranchFileName(branch));
        }

        /// <summary>
        /// Function pages use PrefixedName, so the library prefix is already part of the file name.
        /// For example, "MYDRV_Init" gives "MYDRV_Init.html".
        /// </summary>
        public static string GetIviCFunctionFileName(IviCFunction func)
        {
            if (func == null) throw new ArgumentNullException("func");

            return string.Format("{0}.html", func.PrefixedName);
        }

        /// <summary>
        /// Checks func here as well, so a null argument throws before GetIviCFunctionFileName is
        /// reached.
        /// </summary>
        public static string GetIviCFunctionFilePath(IviCFunction func)
        {
            if (func == null) throw new ArgumentNullException("func");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviCFunctionFileName(func));
        }

        /// <summary>
        /// Attributes also use PrefixedName, so an attribute and a function with the same
        /// PrefixedName would map to the same file name.
        /// </summary>
        public static string GetIviCAttributeFileName(IviCAttribute attr)
        {
            if (attr == null) throw new ArgumentNullException("attr");

            return string.Format("{0}.html", attr.PrefixedName);
        }

        /// <summary>
        /// Prepends "Html\" to the attribute page name, in the same way as every other FilePath
        /// method.
        /// </summary>
        public static string GetIviCAttributeFilePath(IviCAttribute attr)
        {
            if (attr == null) throw new ArgumentNullException("attr");

            return string.Format(@"Html\{0}", IviComDriverHelpTopicFilePaths.GetIviCAttributeFileName(attr));
        }
    }
}
