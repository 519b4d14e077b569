/*
 * Offers six ways to turn IVI.NET driver types, events, properties and methods into strings for
 * generated help, all behind IIviNetDriverHelpNameFormatter. Callers pick one through the static
 * properties, each of which returns a single shared instance, so FileName and HelpTopicAlias hand
 * out the very same object. Most formatters take a C#-style name or signature from the object
 * model and rewrite it: angle brackets become parentheses, HTML entities or VB "(Of ", and the
 * constructor token .ctor is replaced. The GUID-based formatter instead maps each member signature
 * to a generated id that it keeps for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    internal static class IviNetDriverNameFormatters
    {
        #region IVI.NET driver name formatters

        /// <summary>
        /// Flat table-of-contents entries, where members that implement an interface member are
        /// prefixed with that interface's name.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter TocFlatNode
        {
            get { return s_tocFlatNodeNameFormatter; }
        }
        /// <summary>
        /// Same names as TocFlatNode, except that members are never prefixed with an implemented
        /// interface's name.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter TocHierarchyNode
        {
            get { return s_tocHierarchyNodeNameFormatter; }
        }
        /// <summary>
        /// Shares its instance with HelpTopicAlias, so a member gets the same GUID-based string
        /// whether it names a file or a topic alias, because both read one map.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter FileName
        {
            get { return s_guidBasedNameFormatter; }
        }
        /// <summary>
        /// Flat-node names without the interface prefix.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter PageContent
        {
            get { return s_pageContentsNameFormatter; }
        }
        internal static IIviNetDriverHelpNameFormatter CSharpPageContent
        {
            get { return s_pageContentsNameFormatterForCSharp; }
        }
        internal static IIviNetDriverHelpNameFormatter VbNetPageContent
        {
            get { return s_pageContentsNameFormatterForVbNet; }
        }
        internal static IIviNetDriverHelpNameFormatter HelpTopicAlias
        {
            get { return s_guidBasedNameFormatter; }
        }

        /// <summary>
        /// These are created once by static field initializers, and every caller of a property gets
        /// the same object. The GUID formatter's map therefore lives as long as the process.
        /// </summary>
        private static IviNetDriverHelpTocFlatNodeNameFormatter s_tocFlatNodeNameFormatter = 
            new IviNetDriverHelpTocFlatNodeNameFormatter();
        private static IviNetDriverHelpTocHierarchyNodeNameFormatter s_tocHierarchyNodeNameFormatter = 
            new IviNetDriverHelpTocHierarchyNodeNameFormatter();
        private static IviNetDriverGuidBasedNameFormatter s_guidBasedNameFormatter = 
            new IviNetDriverGuidBasedNameFormatter();
        private static IviNetDriverHelpPageContentNameFormatter s_pageContentsNameFormatter = 
            new IviNetDriverHelpPageContentNameFormatter();
        private static IviNetDriverHelpCSharpPageContentNameFormatter s_pageContentsNameFormatterForCSharp =
            new IviNetDriverHelpCSharpPageContentNameFormatter();
        private static IviNetDriverHelpVbNetPageContentNameFormatter s_pageContentsNameFormatterForVbNet =
            new IviNetDriverHelpVbNetPageContentNameFormatter();

        private class IviNetDriverHelpTocFlatNodeNameFormatter : IIviNetDriverHelpNameFormatter
        {
            public string GetName(IviNetType type)
            {
                // Any '<' or '>' in the namespace-formatted name becomes '(' or ')'.
                return type.GetCSharpName(FormatOptions.Namespace).Replace('<', '(').Replace('>', ')');
            }
            public string GetNamespaceQualifiedName(IviNetType type)
            {
                return string.Format("{0}.{1}", type.Namespace, GetName(type));
            }
            public string GetName(IviNetEvent evt)
            {
                string name = evt.GetCSharpSignature(FormatOptions.None);
                return QualifyImplementedInterfaceMember(evt, name);
            }
            public string GetName(IviNetProperty prop)
            {
                // Replacing "this" with prop.Name turns an indexer signature, which C# spells with
                // this, into one that carries the property's own name.
                string name = prop.GetCSharpSignature(FormatOptions.None).Replace("this", prop.Name);
                return QualifyImplementedInterfaceMember(prop, name);
            }
            public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                // Note that we are currently not supporting overloads in the TOC entry.
                FormatOptions opts = FormatOptions.Namespace;
                // Namespace is always set. Params and ParamTypes are OR-ed in only when asked for,
                // so with both false the signature has neither.
                if (includeParams)
                    opts |= FormatOptions.Params;
                if (includeParamTypes)
                    opts |= FormatOptions.ParamTypes;
                // Brackets become parentheses here too. A constructor's .ctor is then swapped for
                // the parent type's BaseName, so the entry reads like the type name rather than
                // .ctor.
                string name = meth.GetCSharpSignature(opts).Replace('<', '(').Replace('>', ')');
                if (meth.IsConstructor)
                    name = name.Replace(".ctor", ((IviNetType)meth.ParentType).BaseName);
                return QualifyImplementedInterfaceMember(meth, name);
            }
            /// <summary>
            /// This is virtual so PageContent can reuse the rest of the class and drop the prefix.
            /// Only the first implemented interface member is used: its parent type is named with
            /// this class's own GetName, and the result is interfaceName.memberName. Members that
            /// implement no interface come back unchanged.
            /// </summary>
            protected virtual string QualifyImplementedInterfaceMember(IviNetTypeMember member, 
                string formattedMemberName)
            {
                // Since we are now getting names of the form "ns.type(a,b,c)", we have to be very
                // careful with the String.Replace calls; failure to properly anticipate naming
                // results in ugly things like type(a)(_ns.typea_b).
                if (member.IsImplementingAnyInterfaceMember)
                {
                    // IsImplementingAnyInterfaceMember guards this call; First() would throw on an
                    // empty sequence.
                    IviNetTypeMemberContainer hItf = member.ImplementedInterfaceMembers.First().ParentType;
                    string interfaceName = GetName((IviNetType)hItf);
                    formattedMemberName = string.Format("{0}.{1}", interfaceName, formattedMemberName);
                }
                return formattedMemberName;
            }
        }

        /// <summary>
        /// Repeats the flat formatter step for step but returns member names with no interface
        /// prefix. It does not inherit from it, so a change to one has to be copied into the other
        /// by hand.
        /// </summary>
        private class IviNetDriverHelpTocHierarchyNodeNameFormatter : IIviNetDriverHelpNameFormatter
        {
            public string GetName(IviNetType type)
            {
                return type.GetCSharpName(FormatOptions.Namespace).Replace('<', '(').Replace('>', ')');
            }
            public string GetNamespaceQualifiedName(IviNetType type)
            {
                return string.Format("{0}.{1}", type.Namespace, GetName(type));
            }
            public string GetName(IviNetEvent evt)
            {
                string name = evt.GetCSharpSignature(FormatOptions.None);
                return name;
            }
            public string GetName(IviNetProperty prop)
            {
                string name = prop.GetCSharpSignature(FormatOptions.None).Replace("this", prop.Name);
                return name;
            }
            public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                // Note that we are currently not supporting overloads in the TOC entry.
                FormatOptions opts = FormatOptions.Namespace;
                if (includeParams)
                    opts |= FormatOptions.Params;
                if (includeParamTypes)
                    opts |= FormatOptions.ParamTypes;
                string name = meth.GetCSharpSignature(opts).Replace('<', '(').Replace('>', ')');
                if (meth.IsConstructor)
                    name = name.Replace(".ctor", ((IviNetType)meth.ParentType).BaseName);
                return name;
            }
        }

        /// <summary>
        /// Inherits every rule from the flat formatter and overrides only the virtual hook, so no
        /// interface prefix is added.
        /// </summary>
        private class IviNetDriverHelpPageContentNameFormatter : IviNetDriverHelpTocFlatNodeNameFormatter
        {
            protected override string QualifyImplementedInterfaceMember(IviNetTypeMember member, 
                string formattedMemberName)
            {
                // Nothing to do here.
                return formattedMemberName;
            }
        }

        private class IviNetDriverHelpCSharpPageContentNameFormatter : IIviNetDriverHelpNameFormatter
        {
            public string GetName(IviNetType type)
            {
                // Uses the Generic and Namespace options, then turns '<' and '>' into &lt; and
                // &gt; so the name can sit in HTML page text.
                string formattedName =
                    type.GetCSharpName(FormatOptions.Generic | FormatOptions.Namespace)
                    .Replace("<", "&lt;").Replace(">", "&gt;");
                // For arrays, everything from the last '[' onward is cut. For example, a name
                // ending in Double[] ends in Double. If no '[' is found (index -1), the name is
                // kept whole.
                if (type.IsArray)
                {
                    // We don't want to highlight the array rank specifiers for array types.
                    int index = formattedName.LastIndexOf('[');
                    if (index != -1)
                        formattedName = formattedName.Substring(0, index);
                }
                return formattedName;
            }
            public string GetNamespaceQualifiedName(IviNetType type)
            {
                return string.Format("{0}.{1}", type.Namespace, GetName(type));
            }
            public string GetName(IviNetEvent evt)
            {
                // Events and properties return the raw signature here, with no escaping and no
                // indexer rename.
                return evt.GetCSharpSignature(FormatOptions.None);
            }
            public string GetName(IviNetProperty prop)
            {
                return prop.GetCSharpSignature(FormatOptions.None);
            }
            public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                FormatOptions opts = FormatOptions.Generic | FormatOptions.Namespace;
                if (includeParams)
                    opts |= FormatOptions.Params;
                if (includeParamTypes)
                    opts |= FormatOptions.ParamTypes;
                // Escaping runs before the .ctor replacement, so the parent's BaseName is inserted
                // unescaped.
                string name = 
                    meth.GetCSharpSignature(opts).Replace("<", "&lt;").Replace(">", "&gt;");
                if (meth.IsConstructor)
                    name = name.Replace(".ctor", ((IviNetType)meth.ParentType).BaseName);
                return name;
            }
        }

        private class IviNetDriverHelpVbNetPageContentNameFormatter : IIviNetDriverHelpNameFormatter
        {
            public string GetName(IviNetType type)
            {
                // Rewrites generics into VB syntax: '<' becomes "(Of " and '>' becomes ")", so a
                // name of the form A<B> reads A(Of B).
                string formattedName =
                    type.GetCSharpName(FormatOptions.Namespace).Replace("<", "(Of ").Replace(">", ")");
                if (type.IsArray)
                {
                    // We don't want to highlight the array rank specifiers for array types.
                    int index = formattedName.LastIndexOf('[');
                    if (index != -1)
                        formattedName = formattedName.Substring(0, index);
                }
                return formattedName;
            }
            public string GetNamespaceQualifiedName(IviNetType type)
            {
                return string.Format("{0}.{1}", type.Namespace, GetName(type));
            }
            public string GetName(IviNetEvent evt)
            {
                // Unlike properties, events get no "this" rename.
                return evt.GetCSharpSignature(FormatOptions.None);
            }
            public string GetName(IviNetProperty prop)
            {
                string name = prop.GetCSharpSignature(FormatOptions.None).Replace("this", prop.Name);
                return name;
            }
            public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                FormatOptions opts = FormatOptions.Namespace;
                if (includeParams)
                    opts |= FormatOptions.Params;
                if (includeParamTypes)
                    opts |= FormatOptions.ParamTypes;
                string name = 
                    meth.GetCSharpSignature(opts).Replace("<", "(Of ").Replace(">", ")");
                // VB constructors are named New, so .ctor is replaced by that keyword rather than
                // by the type's BaseName.
                if (meth.IsConstructor)
                    name = name.Replace(".ctor", "New");
                return name;
            }
        }

        /// <summary>
        /// Type names come from the full C# name with brackets swapped. Member names are the
        /// declaring type's name, a dot, and a GUID id looked up by the member's signature, which
        /// is interface-qualified when an interface member is implemented.
        /// </summary>
        private class IviNetDriverGuidBasedNameFormatter : IIviNetDriverHelpNameFormatter
        {
            /// <summary>
            /// Keys are formatted signatures and values are generated ids. Entries are only ever
            /// added, so a key keeps its id for as long as this instance exists.
            /// </summary>
            private Dictionary<string, string> NameToGuidMap { get; set; }
            public IviNetDriverGuidBasedNameFormatter()
            {
                NameToGuidMap = new Dictionary<string, string>();
            }
            private string GetId(string formattedName)
            {
                string id;
                // The first request for a string creates and stores an id, and later requests for
                // the same string return that stored id, so repeated calls agree.
                if (!NameToGuidMap.TryGetValue(formattedName, out id))
                {
                    id = CreateId();
                    NameToGuidMap.Add(formattedName, id);
                }
                return id;
            }
            private string CreateId()
            {
                // No hyphens.
                return Guid.NewGuid().ToString("d").Replace('-', '_').ToUpper();
            }
            public string GetName(IviNetType type)
            {
                // FormatOptions.All with brackets swapped; GetNamespaceQualifiedName below returns
                // the identical string.
                return type.GetCSharpName(FormatOptions.All).Replace('<', '(').Replace('>', ')');
            }
            public string GetNamespaceQualifiedName(IviNetType type)
            {
                return type.GetCSharpName(FormatOptions.All).Replace('<', '(').Replace('>', ')');                
            }
            public string GetName(IviNetEvent evt)
            {
                string name = evt.GetCSharpSignature(FormatOptions.All);
                // The key is the full signature, prefixed with the interface type's full name when
                // the event implements one. With no interface, the key holds no declaring type, so
                // two such members with equal signatures share one id but still differ by their
                // type prefix.
                string id = GetId(
                    QualifyName(evt.ImplementedInterfaceMembers.FirstOrDefault(), name));
                return GetName((IviNetType)evt.ParentType) + "." + id;
            }
            public string GetName(IviNetProperty prop)
            {
                string name = prop.GetCSharpSignature(FormatOptions.All);
                string id = GetId(
                    QualifyName(prop.ImplementedInterfaceMembers.FirstOrDefault(), name));
                return GetName((IviNetType)prop.ParentType) + "." + id;
            }
            public string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                // The parameter flags change the signature used as the key, so the same method
                // asked for with and without parameters gets two different ids.
                string name = GetMethodName(meth, includeParams, includeParamTypes);
                // Some methods do NOT implement interface members (e.g. thoseled
                // by "__").
                string id = GetId(
                    QualifyName(meth.ImplementedInterfaceMembers.FirstOrDefault(), name));
                return GetName((IviNetType)meth.ParentType) + "." + id;
            }
            /// <summary>
            /// The left side of the dot is the interface type's name with all format options and no
            /// bracket swapping. A null member, which FirstOrDefault returns when nothing is
            /// implemented, leaves the name unchanged.
            /// </summary>
            public string QualifyName(IviNetTypeMember implementedInterfaceMember, string formattedMemberName)
            {
                // Don't forget to specify the partial namespace-qualified name on 
                // the left-handside of the dot.
                if (implementedInterfaceMember != null)
                {
                    string fullName = 
                        ((IviNetType)implementedInterfaceMember.ParentType).GetCSharpName(FormatOptions.All);
                    return fullName + "." + formattedMemberName;
                }
                else
                    return formattedMemberName;
            }
            public string GetMethodName(IviNetMethod meth, bool includeParams, bool includeParamTypes)
            {
                // Starts from All and clears whichever of the Params and ParamTypes bits were not
                // requested. The other formatters work the other way round, starting small and
                // adding those bits.
                FormatOptions opts = FormatOptions.All;
                if (!includeParams)
                    opts &= ~FormatOptions.Params;
                if (!includeParamTypes)
                    opts &= ~FormatOptions.ParamTypes;
                return meth.GetCSharpSignature(opts);
            }
        }

        #endregion
    }
}
