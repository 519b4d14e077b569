/*
 * Builds the relative file names and paths of generated HTML help pages for an IVI.NET driver
 * object model. It covers the hierarchy and flat index pages, one page per assembly, type, member
 * and overload group, and "node" pages that group an assembly's or type's members by kind. Each
 * entity has a pair of methods: a FileName method returns just "name.html", and a FilePath method
 * calls it and prefixes the folder "Html\". Type and member names come from
 * IviNetDriverNameFormatters.FileName.GetName, while assembly pages use the assembly's
 * DefaultNamespace. No state is kept, so the methods can be called in any order.
 */
using System;

using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly. Every member is static,
    /// and nothing here creates an instance.
    /// </summary>
    class IviNetDriverHelpTopicFilePaths
    {
        /// <summary>
        /// This name is fixed and does not depend on any driver. The matching path method calls
        /// this one, so the two cannot drift apart.
        /// </summary>
        public static string GetIviNetHierarchyFileName()
        {
            return "IviNetHierarchy.html";
        }

        public static string GetIviNetHierarchyFilePath()
        {
            // The C# literal "Html\\{0}" contains a single backslash, so the result is
            // "Html\IviNetHierarchy.html". That is a Windows-style relative path built by
            // formatting, not with Path.Combine.
            return String.Format("Html\\{0}", GetIviNetHierarchyFileName());
        }

        /// <summary>
        /// Fixed name for the flat listing page. It is paired with GetIviNetFlatFilePath in the
        /// same way as the hierarchy page.
        /// </summary>
        public static string GetIviNetFlatFileName()
        {
            return "IviNetFlat.html";
        }

        public static string GetIviNetFlatFilePath()
        {
            return String.Format("Html\\{0}", GetIviNetFlatFileName());
        }

        /// <summary>
        /// Every assembly-level name is the assembly's DefaultNamespace followed by a suffix, so
        /// two assemblies with the same default namespace get the same file names. For
        /// DefaultNamespace "Sample.Driver" this returns "Sample.Driver.html".
        /// </summary>
        public static string GetIviNetAssemblyFileName(IviNetAssembly asm)
        {
            // Throws ArgumentNullException naming the parameter before DefaultNamespace is read,
            // instead of letting a NullReferenceException surface.
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.html", asm.DefaultNamespace);
        }

        /// <summary>
        /// Node page that lists the assembly's classes; for "Sample.Driver" it is
        /// "Sample.Driver.Classes.html". The Exceptions, Interfaces, Enums, Structs and Delegates
        /// variants below differ only in the suffix.
        /// </summary>
        public static string GetIviNetAssemblyClassesNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Classes.html", asm.DefaultNamespace);
        }

        public static string GetIviNetAssemblyExceptionsNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Exceptions.html", asm.DefaultNamespace);
        }

        public static string GetIviNetAssemblyInterfacesNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Interfaces.html", asm.DefaultNamespace);
        }

        public static string GetIviNetAssemblyEnumsNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Enums.html", asm.DefaultNamespace);
        }

        public static string GetIviNetAssemblyStructsNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Structs.html", asm.DefaultNamespace);
        }

        public static string GetIviNetAssemblyDelegatesNodeFileName(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("{0}.Delegates.html", asm.DefaultNamespace);
        }

        /// <summary>
        /// Path wrapper for the assembly page. For "Sample.Driver" it returns
        /// "Html\Sample.Driver.html".
        /// </summary>
        public static string GetIviNetAssemblyFilePath(IviNetAssembly asm)
        {
            // Repeats the null check made in GetIviNetAssemblyFileName. Callers see the same
            // ArgumentNullException for "asm" whichever check fires.
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyFileName(asm));
        }

        /// <summary>
        /// Each node path method wraps its FileName counterpart, so changing a suffix in the
        /// FileName method changes both the name and the path.
        /// </summary>
        public static string GetIviNetAssemblyClassesNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyClassesNodeFileName(asm));
        }

        public static string GetIviNetAssemblyExceptionsNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyExceptionsNodeFileName(asm));
        }

        public static string GetIviNetAssemblyInterfacesNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyInterfacesNodeFileName(asm));
        }

        public static string GetIviNetAssemblyEnumsNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyEnumsNodeFileName(asm));
        }

        public static string GetIviNetAssemblyStructsNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyStructsNodeFileName(asm));
        }

        public static string GetIviNetAssemblyDelegatesNodeFilePath(IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            return String.Format("Html\\{0}", GetIviNetAssemblyDelegatesNodeFileName(asm));
        }

        /// <summary>
        /// The interface page name is the formatter's file name for the interface plus ".html".
        /// This concatenation produces the same shape as the String.Format calls used for classes,
        /// enums, structs and delegates.
        /// </summary>
        public static string GetIviNetInterfaceFileName(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return IviNetDriverNameFormatters.FileName.GetName(intf) + ".html";
        }

        /// <summary>
        /// The Methods, Properties and Events node pages for an interface append a kind suffix to
        /// the same formatter name. With formatter name X, they are "X.Methods.html" and so on,
        /// beside "X.html".
        /// </summary>
        public static string GetIviNetInterfaceMethodsNodeFileName(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("{0}.Methods.html", IviNetDriverNameFormatters.FileName.GetName(intf));
        }

        public static string GetIviNetInterfacePropertiesNodeFileName(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("{0}.Properties.html", IviNetDriverNameFormatters.FileName.GetName(intf));
        }

        public static string GetIviNetInterfaceEventsNodeFileName(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("{0}.Events.html", IviNetDriverNameFormatters.FileName.GetName(intf));
        }

        /// <summary>
        /// Classes and structs each get Methods, Constructors, Properties and Events node pages.
        /// Interfaces have no Constructors variant here.
        /// </summary>
        public static string GetIviNetClassMethodsNodeFileName(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("{0}.Methods.html", IviNetDriverNameFormatters.FileName.GetName(cls));
        }

        public static string GetIviNetClassConstructorsNodeFileName(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("{0}.Constructors.html", IviNetDriverNameFormatters.FileName.GetName(cls));
        }

        /// <summary>
        /// Struct node names use the same suffixes as class node names. They differ only in the
        /// argument type passed to GetName.
        /// </summary>
        public static string GetIviNetStructMethodsNodeFileName(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("{0}.Methods.html", IviNetDriverNameFormatters.FileName.GetName(strct));
        }

        public static string GetIviNetStructConstructorsNodeFileName(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("{0}.Constructors.html", IviNetDriverNameFormatters.FileName.GetName(strct));
        }

        public static string GetIviNetClassPropertiesNodeFileName(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("{0}.Properties.html", IviNetDriverNameFormatters.FileName.GetName(cls));
        }

        public static string GetIviNetStructPropertiesNodeFileName(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("{0}.Properties.html", IviNetDriverNameFormatters.FileName.GetName(strct));
        }

        public static string GetIviNetClassEventsNodeFileName(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("{0}.Events.html", IviNetDriverNameFormatters.FileName.GetName(cls));
        }

        public static string GetIviNetStructEventsNodeFileName(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("{0}.Events.html", IviNetDriverNameFormatters.FileName.GetName(strct));
        }

        /// <summary>
        /// Path wrappers for interface pages all follow one pattern: check for null, call the
        /// FileName method, then prefix "Html\".
        /// </summary>
        public static string GetIviNetInterfaceFilePath(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("Html\\{0}", GetIviNetInterfaceFileName(intf));
        }

        public static string GetIviNetInterfaceMethodsNodeFilePath(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("Html\\{0}", GetIviNetInterfaceMethodsNodeFileName(intf));
        }

        public static string GetIviNetInterfacePropertiesNodeFilePath(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("Html\\{0}", GetIviNetInterfacePropertiesNodeFileName(intf));
        }

        public static string GetIviNetInterfaceEventsNodeFilePath(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            return String.Format("Html\\{0}", GetIviNetInterfaceEventsNodeFileName(intf));
        }

        /// <summary>
        /// The class page name is the formatter name plus ".html", the same form as the node pages
        /// but without a kind suffix.
        /// </summary>
        public static string GetIviNetClassFileName(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("{0}.html", IviNetDriverNameFormatters.FileName.GetName(cls));
        }

        /// <summary>
        /// Class page path; with formatter name X this is "Html\X.html".
        /// </summary>
        public static string GetIviNetClassFilePath(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetClassFileName(cls));
        }

        public static string GetIviNetClassMethodsNodeFilePath(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetClassMethodsNodeFileName(cls));
        }

        public static string GetIviNetClassConstructorsNodeFilePath(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetClassConstructorsNodeFileName(cls));
        }

        public static string GetIviNetClassPropertiesNodeFilePath(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetClassPropertiesNodeFileName(cls));
        }

        public static string GetIviNetClassEventsNodeFilePath(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetClassEventsNodeFileName(cls));
        }

        public static string GetIviNetStructMethodsNodeFilePath(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("Html\\{0}", GetIviNetStructMethodsNodeFileName(strct));
        }

        /// <summary>
        /// Takes an IviNetStruct in the parameter cls. A null argument yields ArgumentNullException
        /// with ParamName "cls".
        /// </summary>
        public static string GetIviNetStructConstructorsNodeFilePath(IviNetStruct cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            return String.Format("Html\\{0}", GetIviNetStructConstructorsNodeFileName(cls));
        }

        public static string GetIviNetStructPropertiesNodeFilePath(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("Html\\{0}", GetIviNetStructPropertiesNodeFileName(strct));
        }

        public static string GetIviNetStructEventsNodeFilePath(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("Html\\{0}", GetIviNetStructEventsNodeFileName(strct));
        }

        /// <summary>
        /// Enum, struct and delegate pages share the "name.html" form. The names come from GetName
        /// for each kind, so whether names stay unique across kinds depends on that formatter.
        /// </summary>
        public static string GetIviNetEnumFileName(IviNetEnum enm)
        {
            if (enm == null)
                throw new ArgumentNullException("enm");

            return String.Format("{0}.html", IviNetDriverNameFormatters.FileName.GetName(enm));
        }

        public static string GetIviNetStructFileName(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("{0}.html", IviNetDriverNameFormatters.FileName.GetName(strct));
        }

        public static string GetIviNetDelegateFileName(IviNetDelegate del)
        {
            if (del == null)
                throw new ArgumentNullException("del");

            return String.Format("{0}.html", IviNetDriverNameFormatters.FileName.GetName(del));
        }

        /// <summary>
        /// Enum, struct and delegate paths prefix "Html\" to their FileName results after the same
        /// null check.
        /// </summary>
        public static string GetIviNetEnumFilePath(IviNetEnum enm)
        {
            if (enm == null)
                throw new ArgumentNullException("enm");

            return String.Format("Html\\{0}", GetIviNetEnumFileName(enm));
        }

        public static string GetIviNetStructFilePath(IviNetStruct strct)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");

            return String.Format("Html\\{0}", GetIviNetStructFileName(strct));
        }

        public static string GetIviNetDelegateFilePath(IviNetDelegate del)
        {
            if (del == null)
                throw new ArgumentNullException("del");

            return String.Format("Html\\{0}", GetIviNetDelegateFileName(del));
        }

        /// <summary>
        /// Entry point for any IviNetType, usable when the caller does not know the concrete kind.
        /// Any GetName overload is picked at compile time from the static type IviNetType, not from
        /// the object's runtime type.
        /// </summary>
        public static string GetIviNetTypeFileName(IviNetType type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return String.Format("{0}.html", IviNetDriverNameFormatters.FileName.GetName(type));
        }

        /// <summary>
        /// Path form of GetIviNetTypeFileName, with the same compile-time selection of GetName.
        /// </summary>
        public static string GetIviNetTypeFilePath(IviNetType type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            return String.Format("Html\\{0}", GetIviNetTypeFileName(type));
        }

        /// <summary>
        /// Method and constructor page names are computed the same way, with GetName(meth, false,
        /// true). The two methods are separate entry points but return the same string for the same
        /// object.
        /// </summary>
        public static string GetIviNetMethodFileName(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return IviNetDriverNameFormatters.FileName.GetName(meth, false, true) + ".html";
        }

        public static string GetIviNetConstructorFileName(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return IviNetDriverNameFormatters.FileName.GetName(meth, false, true) + ".html";
        }

        /// <summary>
        /// Overload group pages pass false as the third argument instead of true. That argument is
        /// the only difference from GetIviNetMethodFileName, so whether a method's own page and its
        /// overload page get distinct names depends on how GetName treats it.
        /// </summary>
        public static string GetIviNetOverloadedMethodFileName(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return IviNetDriverNameFormatters.FileName.GetName(meth, false, false) + ".html";
        }

        /// <summary>
        /// Same computation as GetIviNetOverloadedMethodFileName; the extra parentheses do not
        /// change the result.
        /// </summary>
        public static string GetIviNetOverloadedConstructorFileName(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return (IviNetDriverNameFormatters.FileName.GetName(meth, false, false) + ".html");
        }

        /// <summary>
        /// Path wrappers for methods and constructors mirror their FileName methods.
        /// GetIviNetMethodFilePath and GetIviNetConstructorFilePath therefore also return equal
        /// strings for the same object.
        /// </summary>
        public static string GetIviNetMethodFilePath(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return String.Format("Html\\{0}", GetIviNetMethodFileName(meth));
        }

        public static string GetIviNetConstructorFilePath(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return String.Format("Html\\{0}", GetIviNetConstructorFileName(meth));
        }

        public static string GetIviNetOverloadedMethodFilePath(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return String.Format("Html\\{0}", GetIviNetOverloadedMethodFileName(meth));
        }

        public static string GetIviNetOverloadedConstructorFilePath(IviNetMethod meth)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            return String.Format("Html\\{0}", GetIviNetOverloadedConstructorFileName(meth));
        }

        /// <summary>
        /// Property and event page names are the formatter name plus ".html". Unlike method names,
        /// GetName is called with no flags.
        /// </summary>
        public static string GetIviNetPropertyFileName(IviNetProperty prop)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");

            return IviNetDriverNameFormatters.FileName.GetName(prop) + ".html";
        }

        public static string GetIviNetEventFileName(IviNetEvent evt)
        {
            if (evt == null)
                throw new ArgumentNullException("evt");

            return IviNetDriverNameFormatters.FileName.GetName(evt) + ".html";
        }

        /// <summary>
        /// Prefixes "Html\" to the property page name after its own null check.
        /// </summary>
        public static string GetIviNetPropertyFilePath(IviNetProperty prop)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");

            return String.Format("Html\\{0}", GetIviNetPropertyFileName(prop));
        }

        /// <summary>
        /// Event page path, built like the property path from its FileName counterpart.
        /// </summary>
        public static string GetIviNetEventFilePath(IviNetEvent evt)
        {
            if (evt == null)
                throw new ArgumentNullException("evt");

            return String.Format("Html\\{0}", GetIviNetEventFileName(evt));
        }

        /// <summary>
        /// Dispatches on the runtime type, so a caller holding the shared base type can get a page
        /// path for either a method or a property.
        /// </summary>
        public static string GetIviNetMethodOrPropertyFilePath(IviNetMethodAndPropertyBase methOrProp)
        {
            if (methOrProp == null)
                throw new ArgumentNullException("methOrProp");

            // The is-test selects the method path, and every other object is cast to
            // IviNetProperty. An instance of any other type derived from
            // IviNetMethodAndPropertyBase makes that cast throw InvalidCastException; there is no
            // default path.
            if (methOrProp is IviNetMethod)
                return GetIviNetMethodFilePath((IviNetMethod)methOrProp);
            else
                return GetIviNetPropertyFilePath((IviNetProperty)methOrProp);
        }
    }
}
