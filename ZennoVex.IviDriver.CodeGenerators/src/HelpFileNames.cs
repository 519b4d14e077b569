/*
 * Maps items of the IVI.NET object model to help-file names, and to the paths that refer to those
 * files. Every method is static and the class keeps no state, so each result is computed from its
 * argument alone. File names come from an assembly's DefaultNamespace or from GetName results on
 * the object returned by global::d.c(), combined with strings from global::e.a. Each path method
 * takes the result of its matching file-name method and passes it as the only argument to
 * string.Format with one shared format string. Callers that need both a page's file name and a
 * link to that page call the paired FileName and Path methods with the same argument.
 */
using System;
using ZennoVex.IviDriver.ObjectModel.IviNet;

/// <summary>
/// The class has no instance members and is internal, so it is only used through its static methods
/// inside this assembly.
/// </summary>
internal class HelpFileNames
{
    /// <summary>
    /// Takes no model input; the name is whatever global::e.a returns for this fixed argument.
    /// GetHierarchyPath builds on it.
    /// </summary>
    public static string GetHierarchyFileName()
    {
        return global::e.a("ᒲᓟᓒᒷᓎᓝᒱᓒᓎᓛᓊᓛᓌᓑᓢᒗᓑᓝᓖᓕ");
    }
    public static string GetHierarchyPath()
    {
        // Every Path method repeats this same format-string call rather than sharing a helper in
        // this class. Changing how paths are formed means editing each of these calls.
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetHierarchyFileName());
    }

    public static string GetFlatListFileName()
    {
        return global::e.a("ᒲᓟᓒᒷᓎᓝᒯᓕᓊᓝᒗᓑᓝᓖᓕ");
    }
    public static string GetFlatListPath()
    {
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFlatListFileName());
    }

    /// <summary>
    /// Assembly-level names depend only on DefaultNamespace, so two assemblies with the same
    /// DefaultNamespace get the same name from each of these methods. If DefaultNamespace is null,
    /// string.Format inserts an empty string in its place instead of throwing.
    /// </summary>
    public static string GetFileName(IviNetAssembly assembly)
    {
        // The check runs before DefaultNamespace is read, so a null assembly raises
        // ArgumentNullException rather than NullReferenceException.
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetClassesFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        // The category methods that follow differ from GetFileName(IviNetAssembly) only in their
        // format string. Each category page is still keyed by DefaultNamespace alone.
        return string.Format(global::e.a("ᓤᒙᓦᒗᒬᓕᓊᓜᓜᓎᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetExceptionsFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒮᓡᓌᓎᓙᓝᓒᓘᓗᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetInterfacesFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒲᓗᓝᓎᓛᓏᓊᓌᓎᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetEnumsFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒮᓗᓞᓖᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetStructsFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒼᓝᓛᓞᓌᓝᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }
    public static string GetDelegatesFileName(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒭᓎᓕᓎᓐᓊᓝᓎᓜᒗᓑᓝᓖᓕ"), assembly.DefaultNamespace);
    }

    /// <summary>
    /// The argument is checked here and again inside GetFileName. A null therefore fails at this
    /// outer check, with the same parameter-name string.
    /// </summary>
    public static string GetPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(assembly));
    }
    public static string GetClassesPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetClassesFileName(assembly));
    }
    public static string GetExceptionsPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetExceptionsFileName(assembly));
    }
    public static string GetInterfacesPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetInterfacesFileName(assembly));
    }
    public static string GetEnumsPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetEnumsFileName(assembly));
    }
    public static string GetStructsPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetStructsFileName(assembly));
    }
    public static string GetDelegatesPath(IviNetAssembly assembly)
    {
        if (assembly == null)
            throw new ArgumentNullException(global::e.a("ᓊᓜᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetDelegatesFileName(assembly));
    }

    /// <summary>
    /// Builds the name by concatenation, as the GetName result followed by a fixed suffix string.
    /// The class, enum, struct and delegate overloads instead pass the name as a string.Format
    /// argument.
    /// </summary>
    public static string GetFileName(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        // The cast gives the argument the static type IviNetType, so the call binds to a GetName
        // overload that accepts that type.
        return global::d.c().GetName((IviNetType)iface) + global::e.a("ᒗᓑᓝᓖᓕ");
    }
    /// <summary>
    /// Interface member-list pages, for methods, properties and events, each use their own format
    /// string with the interface's GetName result as the argument.
    /// </summary>
    public static string GetMethodsFileName(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒶᓎᓝᓑᓘᓍᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)iface));
    }
    public static string GetPropertiesFileName(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)iface));
    }
    public static string GetEventsFileName(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒮᓟᓎᓗᓝᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)iface));
    }

    /// <summary>
    /// The class and struct overloads follow the interface ones. Overload resolution uses the
    /// argument's compile-time type, so a class held in an IviNetType variable reaches only
    /// GetFileName(IviNetType) and GetPath(IviNetType), not these.
    /// </summary>
    public static string GetMethodsFileName(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒶᓎᓝᓑᓘᓍᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)cls));
    }
    /// <summary>
    /// Classes and structs get a constructors page, and this class has no interface overload of
    /// GetConstructorsFileName.
    /// </summary>
    public static string GetConstructorsFileName(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒬᓘᓗᓜᓝᓛᓞᓌᓝᓘᓛᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)cls));
    }
    /// <summary>
    /// A struct uses the same format strings as a class for its methods, constructors, properties
    /// and events pages. A class and a struct with the same GetName result would therefore map to
    /// the same files.
    /// </summary>
    public static string GetMethodsFileName(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒶᓎᓝᓑᓘᓍᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)structure));
    }
    public static string GetConstructorsFileName(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒬᓘᓗᓜᓝᓛᓞᓌᓝᓘᓛᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)structure));
    }
    public static string GetPropertiesFileName(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)cls));
    }
    public static string GetPropertiesFileName(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)structure));
    }
    public static string GetEventsFileName(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒮᓟᓎᓗᓝᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)cls));
    }
    public static string GetEventsFileName(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᒮᓟᓎᓗᓝᓜᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)structure));
    }

    /// <summary>
    /// Interface paths wrap the matching interface file name. For a given interface, the link
    /// always points at the name the FileName method produces.
    /// </summary>
    public static string GetPath(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(iface));
    }
    public static string GetMethodsPath(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetMethodsFileName(iface));
    }
    public static string GetPropertiesPath(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetPropertiesFileName(iface));
    }
    public static string GetEventsPath(IviNetInterface iface)
    {
        if (iface == null)
            throw new ArgumentNullException(global::e.a("ᓒᓗᓝᓏ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetEventsFileName(iface));
    }

    /// <summary>
    /// This builds the same expression as GetFileName(IviNetType). A class gets the same format and
    /// GetName call whichever of the two overloads the compiler binds.
    /// </summary>
    public static string GetFileName(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)cls));
    }
    public static string GetPath(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(cls));
    }
    public static string GetMethodsPath(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetMethodsFileName(cls));
    }
    public static string GetConstructorsPath(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetConstructorsFileName(cls));
    }
    public static string GetPropertiesPath(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetPropertiesFileName(cls));
    }
    public static string GetEventsPath(IviNetClass cls)
    {
        if (cls == null)
            throw new ArgumentNullException(global::e.a("ᓌᓕᓜ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetEventsFileName(cls));
    }

    /// <summary>
    /// Struct paths mirror the class path methods: null check first, then the shared format applied
    /// to the struct file name.
    /// </summary>
    public static string GetMethodsPath(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetMethodsFileName(structure));
    }
    public static string GetConstructorsPath(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetConstructorsFileName(structure));
    }
    public static string GetPropertiesPath(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetPropertiesFileName(structure));
    }
    public static string GetEventsPath(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetEventsFileName(structure));
    }

    /// <summary>
    /// Enums, structs and delegates use the same format-and-GetName pattern as classes. Enums and
    /// delegates get only a main page here, with no member-list methods.
    /// </summary>
    public static string GetFileName(IviNetEnum enumeration)
    {
        if (enumeration == null)
            throw new ArgumentNullException(global::e.a("ᓎᓗᓖ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)enumeration));
    }
    public static string GetFileName(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)structure));
    }

    public static string GetFileName(IviNetDelegate del)
    {
        if (del == null)
            throw new ArgumentNullException(global::e.a("ᓍᓎᓕ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), global::d.c().GetName((IviNetType)del));
    }
    /// <summary>
    /// For enums, structs and delegates the path is the main file name passed through the shared
    /// path format.
    /// </summary>
    public static string GetPath(IviNetEnum enumeration)
    {
        if (enumeration == null)
            throw new ArgumentNullException(global::e.a("ᓎᓗᓖ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(enumeration));
    }
    public static string GetPath(IviNetStruct structure)
    {
        if (structure == null)
            throw new ArgumentNullException(global::e.a("ᓜᓝᓛᓌᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(structure));
    }
    public static string GetPath(IviNetDelegate del)
    {
        if (del == null)
            throw new ArgumentNullException(global::e.a("ᓍᓎᓕ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(del));
    }

    /// <summary>
    /// Chosen when the argument's static type is IviNetType itself, or a type no more specific
    /// overload covers. It uses the same format string as the class, enum, struct and delegate
    /// overloads.
    /// </summary>
    public static string GetFileName(IviNetType type)
    {
        if (type == null)
            throw new ArgumentNullException(global::e.a("ᓝᓢᓙᓎ"));
        return string.Format(global::e.a("ᓤᒙᓦᒗᓑᓝᓖᓕ"), global::d.c().GetName(type));
    }
    public static string GetPath(IviNetType type)
    {
        if (type == null)
            throw new ArgumentNullException(global::e.a("ᓝᓢᓙᓎ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(type));
    }

    /// <summary>
    /// GetFileName and GetOverloadFileName evaluate the same expression: GetName(method, false,
    /// true) plus a suffix. A method's own page and its overload page therefore share a name for
    /// the same method.
    /// </summary>
    public static string GetFileName(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return global::d.c().GetName(method, false, true) + global::e.a("ᒗᓑᓝᓖᓕ");
    }

    public static string GetOverloadFileName(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return global::d.c().GetName(method, false, true) + global::e.a("ᒗᓑᓝᓖᓕ");
    }
    /// <summary>
    /// GetOverloadListFileName and GetMemberListFileName both pass false as the third GetName
    /// argument. Their names match each other, and differ from the single-method name only by what
    /// GetName returns for that flag.
    /// </summary>
    public static string GetOverloadListFileName(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return global::d.c().GetName(method, false, false) + global::e.a("ᒗᓑᓝᓖᓕ");
    }
    public static string GetMemberListFileName(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return global::d.c().GetName(method, false, false) + global::e.a("ᒗᓑᓝᓖᓕ");
    }


    /// <summary>
    /// Each method path wraps its file-name counterpart. Because the underlying names coincide in
    /// pairs, GetPath equals GetOverloadPath, and GetOverloadListPath equals GetMemberListPath, for
    /// the same method.
    /// </summary>
    public static string GetPath(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(method));
    }
    public static string GetOverloadPath(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetOverloadFileName(method));
    }
    public static string GetOverloadListPath(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetOverloadListFileName(method));
    }
    public static string GetMemberListPath(IviNetMethod method)
    {
        if (method == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetMemberListFileName(method));
    }

    /// <summary>
    /// Property and event names pass the member alone to GetName and append a suffix, with no
    /// format step.
    /// </summary>
    public static string GetFileName(IviNetProperty property)
    {
        if (property == null)
            throw new ArgumentNullException(global::e.a("ᓙᓛᓘᓙ"));
        return global::d.c().GetName(property) + global::e.a("ᒗᓑᓝᓖᓕ");
    }
 
    public static string GetFileName(IviNetEvent evt)
    {
        if (evt == null)
            throw new ArgumentNullException(global::e.a("ᓎᓟᓝ"));
        return global::d.c().GetName(evt) + global::e.a("ᒗᓑᓝᓖᓕ");
    }
    /// <summary>
    /// Property and event paths wrap their file names in the shared format, after checking for null
    /// themselves.
    /// </summary>
    public static string GetPath(IviNetProperty property)
    {
        if (property == null)
            throw new ArgumentNullException(global::e.a("ᓙᓛᓘᓙ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(property));
    }
 
    public static string GetPath(IviNetEvent evt)
    {
        if (evt == null)
            throw new ArgumentNullException(global::e.a("ᓎᓟᓝ"));
        return string.Format(global::e.a("ᒱᓝᓖᓕᓅᓤᒙᓦ"), GetFileName(evt));
    }
    /// <summary>
    /// Dispatches on the runtime type. An IviNetMethod goes to GetPath(IviNetMethod), and anything
    /// else is cast to IviNetProperty. A subtype that is neither therefore throws
    /// InvalidCastException at that cast.
    /// </summary>
    public static string GetPath(IviNetMethodAndPropertyBase member)
    {
        if (member == null)
            throw new ArgumentNullException(global::e.a("ᓖᓎᓝᓑᒸᓛᒹᓛᓘᓙ"));
        // The static type of member matches neither typed overload, so the explicit casts are what
        // bind each branch to GetPath(IviNetMethod) or GetPath(IviNetProperty) at compile time.
        if (member is IviNetMethod)
            return GetPath((IviNetMethod)member);
        else
            return GetPath((IviNetProperty)member);
    }
 
}
