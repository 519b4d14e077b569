/*
 * Exposes the shared services a code generator needs: a metadata host, core types, the driver
 * assembly as metadata and as reflection, a symbol reader and a per-member list cache.
 */
using System.Collections.Generic;
using Microsoft.Cci;

internal interface ICodeGeneratorHost
{
    IMetadataHost MetadataHost { get; }

    CoreTypes MsCorLib { get; }

    IAssembly CciDriverAssembly { get; }

    KnownTypeRegistry CciDriverTypes { get; }

    System.Reflection.Assembly ClrDriverAssembly { get; }

    DriverTypeLocator ClrDriverTypes { get; }

    PdbReader PdbReader { get; }

    Dictionary<ITypeDefinitionMember, List<string>> CachedPropertyInvalidators { get; }
}
