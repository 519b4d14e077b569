/*
 * Holds shared instances of the name formatters that turn Ivi.Net types, events, properties and
 * methods into display strings or identifiers. Each style is one private INameFormatter class,
 * created once in the static constructor and exposed through a read-only property. Most styles
 * call GetCSharpName or GetCSharpSignature with different FormatOptions, then rewrite the result.
 * For example, they swap angle brackets for parentheses, map int and uint to Integer and UInteger,
 * or strip array brackets. UnqualifiedNameFormatter reuses InterfaceQualifiedNameFormatter and
 * only turns off its interface prefix. GuidNameFormatter keeps a map of generated ids, so one
 * signature gives the same id on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZennoVex.IviDriver.ObjectModel.IviNet;

internal static class NameFormatters
{
    private static InterfaceQualifiedNameFormatter s_QualifiedFormatter;
    private static SimpleNameFormatter s_SimpleFormatter;
    /// <summary>
    /// A single instance, returned by both UniqueFormatter and GuidFormatter, so both share one map
    /// of generated ids.
    /// </summary>
    private static GuidNameFormatter s_UniqueFormatter;
    private static UnqualifiedNameFormatter s_UnqualifiedFormatter;
    private static ArrayStrippedNameFormatter s_ArrayStrippedFormatter;
    private static ShortFormNameFormatter s_ShortFormFormatter;

    /// <summary>
    /// C#-style name formatter for Ivi.Net types and members; members that implement an interface member
    /// are qualified with the interface name.
    /// </summary>
    internal static INameFormatter QualifiedFormatter
    {
        get { return s_QualifiedFormatter; }
    }

    /// <summary>
    /// C#-style name formatter for Ivi.Net types and members, without interface qualification.
    /// </summary>
    internal static INameFormatter SimpleFormatter
    {
        get { return s_SimpleFormatter; }
    }

    /// <summary>
    /// Name formatter for Ivi.Net types and members, formats member names as unique identifiers.
    /// </summary>
    internal static INameFormatter UniqueFormatter
    {
        get { return s_UniqueFormatter; }
    }

    /// <summary>
    /// C#-style name formatter for Ivi.Net types and members that never qualifies implemented interface members.
    /// </summary>
    internal static INameFormatter UnqualifiedFormatter
    {
        get { return s_UnqualifiedFormatter; }
    }

    /// <summary>
    /// Name formatter for Ivi.Net types and members that removes the array suffix from type names.
    /// </summary>
    internal static INameFormatter ArrayStrippedFormatter
    {
        get { return s_ArrayStrippedFormatter; }
    }

    /// <summary>
    /// Short form name formatter for Ivi.Net types and members that removes the array suffix from type names.
    /// </summary>
    internal static INameFormatter ShortFormFormatter
    {
        get { return s_ShortFormFormatter; }
    }

    /// <summary>
    /// Name formatter for Ivi.Net types and members, formats member names as unique identifiers.
    /// </summary>
    internal static INameFormatter GuidFormatter
    {
        get { return s_UniqueFormatter; }
    }

    /// <summary>
    /// Runs once before first use, so every property returns the same instance for the life of the
    /// process.
    /// </summary>
    static NameFormatters()
    {
        s_QualifiedFormatter = new InterfaceQualifiedNameFormatter();
        s_SimpleFormatter = new SimpleNameFormatter();
        s_UniqueFormatter = new GuidNameFormatter();
        s_UnqualifiedFormatter = new UnqualifiedNameFormatter();
        s_ArrayStrippedFormatter = new ArrayStrippedNameFormatter();
        s_ShortFormFormatter = new ShortFormNameFormatter();
    }

    private class InterfaceQualifiedNameFormatter : INameFormatter
    {
        public string GetName(IviNetType type)
        {
            // Angle brackets become parentheses, so a generic such as "List<int>" is rendered as
            // "List(int)".
            return type.GetCSharpName(FormatOptions.TypeNoModifiers).Replace('<', '(').Replace('>', ')');
        }

        public string GetNamespaceQualifiedName(IviNetType type)
        {
            return string.Format("{0}.{1}", type.Namespace, GetName(type));
        }

        public string GetName(IviNetEvent evt)
        {
            string sig = evt.GetCSharpSignature(FormatOptions.NoModifiers);
            return QualifyImplementedInterfaceMember(evt, sig);
        }

        public string GetName(IviNetProperty prop)
        {
            // Every occurrence of "item" in the signature is replaced by the property name.
            string sig = prop.GetCSharpSignature(FormatOptions.NoModifiers).Replace("item", prop.Name);
            return QualifyImplementedInterfaceMember(prop, sig);
        }

        /// <summary>
        /// Parameter names and parameter types are each added only when requested. Constructor
        /// signatures have the text "Constructor" replaced by the declaring type's BaseName.
        /// </summary>
        public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            FormatOptions opts = FormatOptions.TypeNoModifiers;
            if (includeParams)
            {
                opts |= FormatOptions.ParameterNames;
            }
            if (includeParamTypes)
            {
                opts |= FormatOptions.ParameterTypes;
            }

            string sig = meth.GetCSharpSignature(opts).Replace('<', '(').Replace('>', ')');

            if (meth.IsConstructor)
            {
                sig = sig.Replace("Constructor", meth.ParentType.BaseName);
            }

            return QualifyImplementedInterfaceMember(meth, sig);
        }

        /// <summary>
        /// Prefixes the member with the formatted name of the type that declares its first
        /// implemented interface member. A member that implements nothing is returned unchanged.
        /// The method is virtual so subclasses can turn this prefix off.
        /// </summary>
        protected virtual string QualifyImplementedInterfaceMember(IviNetTypeMember member,
            string formattedMemberName)
        {
            if (member.IsImplementingAnyInterfaceMember)
            {
                IviNetTypeMemberContainer parentType = member.ImplementedInterfaceMembers.First().ParentType;
                string parentTypeName = GetName(parentType);
                formattedMemberName = string.Format("{0}.{1}", parentTypeName, formattedMemberName);
            }

            return formattedMemberName;
        }
    }

    /// <summary>
    /// Produces the same text as InterfaceQualifiedNameFormatter, but never adds the interface
    /// prefix.
    /// </summary>
    private class SimpleNameFormatter : INameFormatter
    {
        public string GetName(IviNetType type)
        {
            return type.GetCSharpName(FormatOptions.TypeNoModifiers).Replace('<', '(').Replace('>', ')');
        }

        public string GetNamespaceQualifiedName(IviNetType type)
        {
            return string.Format("{0}.{1}", type.Namespace, GetName(type));
        }

        public string GetName(IviNetEvent evt)
        {
            string sig = evt.GetCSharpSignature(FormatOptions.NoModifiers);
            return sig;
        }

        public string GetName(IviNetProperty prop)
        {
            string sig = prop.GetCSharpSignature(FormatOptions.NoModifiers).Replace("item", prop.Name);
            return sig;
        }

        public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            FormatOptions opts = FormatOptions.TypeNoModifiers;
            if (includeParams)
            {
                opts |= FormatOptions.ParameterNames;
            }
            if (includeParamTypes)
            {
                opts |= FormatOptions.ParameterTypes;
            }

            string sig = meth.GetCSharpSignature(opts).Replace('<', '(').Replace('>', ')');

            if (meth.IsConstructor)
            {
                sig = sig.Replace("Constructor", meth.ParentType.BaseName);
            }

            return sig;
        }
    }

    private class GuidNameFormatter : INameFormatter
    {
        /// <summary>
        /// Maps a formatted, possibly interface-qualified, signature to its generated id. Entries
        /// are never removed, so repeated requests for one signature return one id.
        /// </summary>
        private Dictionary<string, string> _UniqueNameMap;

        public GuidNameFormatter()
        {
            _UniqueNameMap = new Dictionary<string, string>();
        }

        /// <summary>
        /// Looks up the signature and creates and stores a new id only on the first request.
        /// </summary>
        private string GetUniqueName(string formattedMemberName)
        {
            string uniqueName;
            if (!_UniqueNameMap.TryGetValue(formattedMemberName, out uniqueName))
            {
                uniqueName = CreateUniqueName();
                _UniqueNameMap.Add(formattedMemberName, uniqueName);
            }
            return uniqueName;
        }

        private string CreateUniqueName()
        {
            // Format "N" gives 32 hex digits with no separators; ToUpper makes them upper case.
            return Guid.NewGuid().ToString("N").Replace('-', '_').ToUpper();
        }

        public string GetName(IviNetType type)
        {
            return type.GetCSharpName(FormatOptions._AllFixedFormatFlags).Replace('<', '(').Replace('>', ')');
        }

        public string GetNamespaceQualifiedName(IviNetType type)
        {
            // Returns the same text as GetName; no namespace is prepended here.
            return type.GetCSharpName(FormatOptions._AllFixedFormatFlags).Replace('<', '(').Replace('>', ')');
        }

        public string GetName(IviNetEvent evt)
        {
            string fullName = evt.GetCSharpSignature(FormatOptions._AllFixedFormatFlags);
            string unqualifiedName = QualifyMemberName(evt.ImplementedInterfaceMembers.FirstOrDefault(), fullName);
            // The result is the parent type name, "_", then the id. The id depends on the event
            // signature, qualified by its first implemented interface type when there is one.
            return GetName(evt.ParentType) + "_" + GetUniqueName(unqualifiedName);
        }

        public string GetName(IviNetProperty prop)
        {
            string fullName = prop.GetCSharpSignature(FormatOptions._AllFixedFormatFlags);
            string unqualifiedName = QualifyMemberName(prop.ImplementedInterfaceMembers.FirstOrDefault(), fullName);
            return GetName(prop.ParentType) + "_" + GetUniqueName(unqualifiedName);
        }

        public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            string fullName = BuildMethodSignature(meth, includeParams, includeParamTypes);
            string unqualifiedName = QualifyMemberName(meth.ImplementedInterfaceMembers.FirstOrDefault(),
                fullName);
            return GetName(meth.ParentType) + "_" + GetUniqueName(unqualifiedName);
        }

        /// <summary>
        /// A null member, meaning nothing was implemented, leaves the name unchanged. Otherwise the
        /// interface's declaring type name and "_" are put in front.
        /// </summary>
        public string QualifyMemberName(IviNetTypeMember member, string formattedMemberName)
        {
            if (member != null)
            {
                string qualifyingTypeName = member.ParentType.GetCSharpName(FormatOptions._AllFixedFormatFlags);
                return qualifyingTypeName + "_" + formattedMemberName;
            }

            return formattedMemberName;
        }

        /// <summary>
        /// Starts from all fixed flags and clears the parameter name or type flags that were not
        /// requested, instead of adding them.
        /// </summary>
        public string BuildMethodSignature(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            FormatOptions opts = FormatOptions._AllFixedFormatFlags;
            if (!includeParams)
            {
                opts &= ~FormatOptions.ParameterNames;
            }
            if (!includeParamTypes)
            {
                opts &= ~FormatOptions.ParameterTypes;
            }

            return meth.GetCSharpSignature(opts);
        }
    }

    /// <summary>
    /// Inherits all formatting from InterfaceQualifiedNameFormatter. Only the interface prefix step
    /// is replaced, by returning the name as given.
    /// </summary>
    private class UnqualifiedNameFormatter : InterfaceQualifiedNameFormatter
    {
        protected override string QualifyImplementedInterfaceMember(IviNetTypeMember member,
            string formattedMemberName)
        {
            return formattedMemberName;
        }
    }

    private class ArrayStrippedNameFormatter : INameFormatter
    {
        public string GetName(IviNetType type)
        {
            // Qualified type names are requested here, unlike ShortFormNameFormatter.
            string name = type
                .GetCSharpName(FormatOptions.TypeNoModifiers | FormatOptions.QualifiedTypeNames);
            // Word boundaries keep the int pattern from matching inside "uint" or "Point". For
            // example, "uint[]" passes the first pattern unchanged, becomes "UInteger[]", and the
            // array step then cuts it to "UInteger".
            name = Regex.Replace(name, @"\bint\b", "Integer");
            name = Regex.Replace(name, @"\buint\b", "UInteger");

            // need to remove array suffix (arrays are always 1 deep for Ivi.Net)
            if (type.IsArray)
            {
                // Cutting at the last '[' removes only the final bracket pair.
                int i = name.LastIndexOf('[');
                if (i != -1)
                {
                    name = name.Substring(0, i);
                }
            }

            return name;
        }

        public string GetNamespaceQualifiedName(IviNetType type)
        {
            return string.Format("{0}.{1}", type.Namespace, GetName(type));
        }

        /// <summary>
        /// Events and properties use plain signatures, with no int mapping and no "item"
        /// substitution.
        /// </summary>
        public string GetName(IviNetEvent evt)
        {
            return evt.GetCSharpSignature(FormatOptions.NoModifiers);
        }

        public string GetName(IviNetProperty prop)
        {
            return prop.GetCSharpSignature(FormatOptions.NoModifiers);
        }

        public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            FormatOptions opts = FormatOptions.TypeNoModifiers | FormatOptions.QualifiedTypeNames;
            if (includeParams)
            {
                opts |= FormatOptions.ParameterNames;
            }
            if (includeParamTypes)
            {
                opts |= FormatOptions.ParameterTypes;
            }

            // Unlike the type name path, method signatures keep their array brackets; only int and
            // uint are mapped.
            string sig = meth.GetCSharpSignature(opts);
            sig = Regex.Replace(sig, @"\bint\b", "Integer");
            sig = Regex.Replace(sig, @"\buint\b", "UInteger");

            if (meth.IsConstructor)
            {
                sig = sig.Replace("Constructor", meth.ParentType.BaseName);
            }

            return sig;
        }
    }

    /// <summary>
    /// Matches ArrayStrippedNameFormatter but without qualified type names. Property names get the
    /// "item" substitution.
    /// </summary>
    private class ShortFormNameFormatter : INameFormatter
    {
        public string GetName(IviNetType type)
        {
            string name = type
                .GetCSharpName(FormatOptions.TypeNoModifiers);
            name = Regex.Replace(name, @"\bint\b", "Integer");
            name = Regex.Replace(name, @"\buint\b", "UInteger");

            // need to remove array suffix (arrays are always 1 deep for Ivi.Net)
            if (type.IsArray)
            {
                int i = name.LastIndexOf('[');
                if (i != -1)
                {
                    name = name.Substring(0, i);
                }
            }

            return name;
        }

        public string GetNamespaceQualifiedName(IviNetType type)
        {
            return string.Format("{0}.{1}", type.Namespace, GetName(type));
        }

        public string GetName(IviNetEvent evt)
        {
            return evt.GetCSharpSignature(FormatOptions.NoModifiers);
        }

        public string GetName(IviNetProperty prop)
        {
            return prop.GetCSharpSignature(FormatOptions.NoModifiers).Replace("item", prop.Name);
        }

        public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
        {
            FormatOptions opts = FormatOptions.TypeNoModifiers;
            if (includeParams)
            {
                opts |= FormatOptions.ParameterNames;
            }
            if (includeParamTypes)
            {
                opts |= FormatOptions.ParameterTypes;
            }

            string sig = meth.GetCSharpSignature(opts);
            sig = Regex.Replace(sig, @"\bint\b", "Integer");
            sig = Regex.Replace(sig, @"\buint\b", "UInteger");

            if (meth.IsConstructor)
            {
                // Constructors are given the literal text "ConstructorName" rather than the
                // declaring type's name.
                sig = sig.Replace("Constructor", "ConstructorName");
            }

            return sig;
        }
    }
}
