using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    // The topic generators reach the page-content name formatters of IviNetDriverNameFormatters under these
    // names: the default one for names in page text, the C# and Visual Basic ones for the syntax sections.

    /// <summary>
    /// Name formatters of the struct pages.
    /// </summary>
    internal static class NameManager
    {
        internal static IIviNetDriverHelpNameFormatter IviNetNameFormatter
        {
            get { return IviNetDriverNameFormatters.PageContent; }
        }

        internal static IIviNetDriverHelpNameFormatter CSharpNameFormatter
        {
            get { return IviNetDriverNameFormatters.CSharpPageContent; }
        }

        internal static IIviNetDriverHelpNameFormatter VisualBasicNameFormatter
        {
            get { return IviNetDriverNameFormatters.VbNetPageContent; }
        }
    }

    /// <summary>
    /// Name formatters of the property pages.
    /// </summary>
    internal static class NameResolver
    {
        internal static IIviNetDriverHelpNameFormatter ForHelpFile()
        {
            return IviNetDriverNameFormatters.PageContent;
        }

        internal static IIviNetDriverHelpNameFormatter ForCSharp()
        {
            return IviNetDriverNameFormatters.CSharpPageContent;
        }

        internal static IIviNetDriverHelpNameFormatter ForVisualBasic()
        {
            return IviNetDriverNameFormatters.VbNetPageContent;
        }
    }

    /// <summary>
    /// Name formatters of the method pages.
    /// </summary>
    internal static class SyntaxResolvers
    {
        internal static IIviNetDriverHelpNameFormatter GetDefault()
        {
            return IviNetDriverNameFormatters.PageContent;
        }

        internal static IIviNetDriverHelpNameFormatter GetCSharp()
        {
            return IviNetDriverNameFormatters.CSharpPageContent;
        }

        internal static IIviNetDriverHelpNameFormatter GetVisualBasic()
        {
            return IviNetDriverNameFormatters.VbNetPageContent;
        }
    }

    /// <summary>
    /// Name formatters of the interface pages.
    /// </summary>
    internal static class Emitters
    {
        internal static IIviNetDriverHelpNameFormatter Emitter
        {
            get { return IviNetDriverNameFormatters.PageContent; }
        }

        internal static IIviNetDriverHelpNameFormatter CSharp30Emitter
        {
            get { return IviNetDriverNameFormatters.CSharpPageContent; }
        }

        internal static IIviNetDriverHelpNameFormatter VisualBasic9Emitter
        {
            get { return IviNetDriverNameFormatters.VbNetPageContent; }
        }
    }

    /// <summary>
    /// The C# name formatter of the class pages.
    /// </summary>
    internal static class CSharpNameProvider
    {
        internal static IIviNetDriverHelpNameFormatter Instance
        {
            get { return IviNetDriverNameFormatters.CSharpPageContent; }
        }
    }

    /// <summary>
    /// The Visual Basic name formatter of the class pages.
    /// </summary>
    internal static class VisualBasicNameProvider
    {
        internal static IIviNetDriverHelpNameFormatter Instance
        {
            get { return IviNetDriverNameFormatters.VbNetPageContent; }
        }
    }

    /// <summary>
    /// The name formatter of the namespace pages.
    /// </summary>
    internal static class TypeNameProvider
    {
        internal static IIviNetDriverHelpNameFormatter GetInstance()
        {
            return IviNetDriverNameFormatters.PageContent;
        }
    }

    /// <summary>
    /// Name formatters of the constructor and delegate pages.
    /// </summary>
    internal sealed class DriverUtilities
    {
        private static readonly DriverUtilities instance = new DriverUtilities();

        internal static DriverUtilities Instance
        {
            get { return instance; }
        }

        internal IIviNetDriverHelpNameFormatter IviNet
        {
            get { return IviNetDriverNameFormatters.PageContent; }
        }

        internal IIviNetDriverHelpNameFormatter IviNetCSharp
        {
            get { return IviNetDriverNameFormatters.CSharpPageContent; }
        }

        internal IIviNetDriverHelpNameFormatter IviVb
        {
            get { return IviNetDriverNameFormatters.VbNetPageContent; }
        }
    }

    /// <summary>
    /// Type name formatters of the method and property pages.
    /// </summary>
    internal static class IviNetTypeNameGenerator
    {
        internal static IIviNetDriverHelpNameFormatter GetCSharpGenerator()
        {
            return IviNetDriverNameFormatters.CSharpPageContent;
        }

        internal static IIviNetDriverHelpNameFormatter GetVisualBasicGenerator()
        {
            return IviNetDriverNameFormatters.VbNetPageContent;
        }
    }

    /// <summary>
    /// Names of the enum and event pages in page text.
    /// </summary>
    internal static class LanguageInfoDefaultWrapper
    {
        internal static string GetName(IviNetType type)
        {
            return IviNetDriverNameFormatters.PageContent.GetName(type);
        }

        internal static string GetName(IviNetEvent evt)
        {
            return IviNetDriverNameFormatters.PageContent.GetName(evt);
        }

        internal static string GetNamespaceQualifiedName(IviNetType type)
        {
            return IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(type);
        }
    }

    /// <summary>
    /// Names of the enum and event pages in the C# syntax section.
    /// </summary>
    internal static class LanguageInfoCSharpWrapper
    {
        internal static string GetName(IviNetType type)
        {
            return IviNetDriverNameFormatters.CSharpPageContent.GetName(type);
        }

        internal static string GetName(IviNetEvent evt)
        {
            return IviNetDriverNameFormatters.CSharpPageContent.GetName(evt);
        }
    }

    /// <summary>
    /// Names of the enum and event pages in the Visual Basic syntax section.
    /// </summary>
    internal static class LanguageInfoVisualBasicWrapper
    {
        internal static string GetName(IviNetType type)
        {
            return IviNetDriverNameFormatters.VbNetPageContent.GetName(type);
        }

        internal static string GetName(IviNetEvent evt)
        {
            return IviNetDriverNameFormatters.VbNetPageContent.GetName(evt);
        }
    }
}
