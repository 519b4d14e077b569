using System.Collections.Generic;
using System.Reflection;
using Microsoft.Cci;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Interface for code generators to access cci driver assembly types
    /// and to share data amongst each other.
    /// </summary>
    internal interface ICodeGeneratorHost
    {
        /// <summary>
        /// Shared by all code generators, so state here is visible to each of them.
        /// </summary>
        IMetadataHost MetadataHost { get; }

        MscorlibTypeLoader MsCorLib { get; }

        IAssembly CciDriverAssembly { get; }
        
        CCINimbusDriverTypes CciDriverTypes { get; }

        Assembly ClrDriverAssembly { get; }

        CLRNimbusDriverTypes ClrDriverTypes { get; }

        PdbReader PdbReader { get; }

        /// <summary>
        /// Keyed by member. The string lists persist across generators that share this host.
        /// </summary>
        Dictionary<ITypeDefinitionMember, List < string >> CachedPropertyInvalidators { get; } 
    }

    /// <summary>
    /// Unknown is first, so default(BuildAction) is Unknown.
    /// </summary>
    internal enum BuildAction
    {
        Unknown,

        Weave,

        Finalize,

        Configure,

        GenerateVersionId
    }

    /// <summary>
    /// Receives the assembly file path, the loaded assembly, and a caller-defined argument object.
    /// </summary>
    internal delegate object ReflectionUtilityHandler(string asmFilePath, Assembly asm, object args);
}
