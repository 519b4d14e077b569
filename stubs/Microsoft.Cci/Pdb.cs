// Stand-in for CCI (Microsoft.Cci): only the members this project calls. PdbReader takes the symbols (Windows or
// portable PDB) eagerly from a stream and gives them to the module they match, through Mono.Cecil; PeWriter writes
// the module, with the added attributes, and a portable PDB when a PdbWriter is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace Microsoft.Cci
{
    internal sealed class LocalScope : ILocalScope
    {
        internal LocalScope(ScopeDebugInformation scope, uint codeSize)
        {
            this.Scope = scope;
            this.Offset = (uint)scope.Start.Offset;
            this.Length = (scope.End.IsEndOfMethod ? codeSize : (uint)scope.End.Offset) - this.Offset;
        }

        internal ScopeDebugInformation Scope { get; private set; }
        public uint Offset { get; private set; }
        public uint Length { get; private set; }
    }

    internal sealed class NamespaceScope : INamespaceScope
    {
        internal NamespaceScope(IEnumerable<IUsedNamespace> usedNamespaces) { this.UsedNamespaces = usedNamespaces; }
        public IEnumerable<IUsedNamespace> UsedNamespaces { get; private set; }
    }

    internal sealed class UsedNamespace : IUsedNamespace
    {
        internal UsedNamespace(IName name) { this.NamespaceName = name; }
        public IName NamespaceName { get; private set; }
    }

    public sealed class PdbReader : IDisposable
    {
        private readonly MetadataReaderHost host;
        private readonly byte[] symbols;
        private ModuleDefinition module;

        /// <summary>The stream is read to its end here; the caller may close it right after.</summary>
        public PdbReader(Stream pdbStream, IMetadataHost host)
        {
            this.host = (MetadataReaderHost)host;
            MemoryStream copy = new MemoryStream();
            pdbStream.CopyTo(copy);
            this.symbols = copy.ToArray();
            this.host.Register(this);
        }

        /// <summary>Gives the symbols to the module when they match it; a module that has symbols already keeps them.</summary>
        internal void TryAttach(ModuleDefinition candidate)
        {
            if (this.module != null || candidate.HasSymbols || !candidate.HasDebugHeader)
            {
                return;
            }
            try
            {
                ISymbolReader reader = new Mono.Cecil.Pdb.PdbReaderProvider().GetSymbolReader(candidate, new MemoryStream(this.symbols));
                candidate.ReadSymbols(reader, true);
                this.module = candidate;
            }
            catch (Exception)
            {
                // Not this module's symbols.
            }
        }

        private static Mono.Cecil.MethodDefinition MethodOf(IMethodBody methodBody)
        {
            return ((MutableCodeModel.MethodDefinition)methodBody.MethodDefinition).Definition;
        }

        /// <summary>Every local scope of the method, outer before inner, in order of their start.</summary>
        public IEnumerable<ILocalScope> GetLocalScopes(IMethodBody methodBody)
        {
            Mono.Cecil.MethodDefinition method = MethodOf(methodBody);
            List<ILocalScope> scopes = new List<ILocalScope>();
            if (method.HasBody && method.DebugInformation.Scope != null)
            {
                uint codeSize = (uint)method.Body.CodeSize;
                Stack<ScopeDebugInformation> pending = new Stack<ScopeDebugInformation>();
                pending.Push(method.DebugInformation.Scope);
                while (pending.Count > 0)
                {
                    ScopeDebugInformation scope = pending.Pop();
                    scopes.Add(new LocalScope(scope, codeSize));
                    foreach (ScopeDebugInformation inner in scope.Scopes.Reverse())
                    {
                        pending.Push(inner);
                    }
                }
            }
            return scopes.OrderBy(s => s.Offset).ThenByDescending(s => s.Length).ToList();
        }

        public IEnumerable<INamespaceScope> GetNamespaceScopes(IMethodBody methodBody)
        {
            Mono.Cecil.MethodDefinition method = MethodOf(methodBody);
            List<INamespaceScope> result = new List<INamespaceScope>();
            ScopeDebugInformation scope = method.HasBody ? method.DebugInformation.Scope : null;
            for (ImportDebugInformation import = scope == null ? null : scope.Import; import != null; import = import.Parent)
            {
                result.Add(new NamespaceScope(import.Targets
                    .Where(t => t.Kind == ImportTargetKind.ImportNamespace && t.Namespace != null)
                    .Select(t => (IUsedNamespace)new UsedNamespace(this.host.NameTable.GetNameFor(t.Namespace))).ToList()));
            }
            return result;
        }

        /// <summary>The very locals of the method body, named as in the symbols.</summary>
        public IEnumerable<ILocalDefinition> GetVariablesInScope(ILocalScope scope)
        {
            Mono.Cecil.MethodDefinition method = null;
            List<ILocalDefinition> result = new List<ILocalDefinition>();
            foreach (VariableDebugInformation variable in ((LocalScope)scope).Scope.Variables)
            {
                method = method ?? this.FindMethod(((LocalScope)scope).Scope);
                if (method == null || variable.Index >= method.Body.Variables.Count)
                {
                    continue;
                }
                MutableCodeModel.LocalDefinition local = this.host.Wrap(method.Body.Variables[variable.Index]);
                local.DebugName = variable.Name;
                result.Add(local);
            }
            return result;
        }

        public IEnumerable<ILocalDefinition> GetConstantsInScope(ILocalScope scope)
        {
            return ((LocalScope)scope).Scope.Constants
                .Select(c => (ILocalDefinition)new MutableCodeModel.LocalDefinition { Type = this.host.Wrap(c.ConstantType), DebugName = c.Name, Constant = c })
                .ToList();
        }

        public IEnumerable<IPrimarySourceLocation> GetPrimarySourceLocationsFor(ILocation location)
        {
            IPrimarySourceLocation primary = location as IPrimarySourceLocation;
            return primary == null || primary == SourceDummy.PrimarySourceLocation ? Enumerable<IPrimarySourceLocation>.Empty : new[] { primary };
        }

        private Mono.Cecil.MethodDefinition FindMethod(ScopeDebugInformation scope)
        {
            if (this.module == null)
            {
                return null;
            }
            return this.module.GetTypes().SelectMany(t => t.Methods)
                .FirstOrDefault(m => m.HasBody && m.DebugInformation.Scope != null && Contains(m.DebugInformation.Scope, scope));
        }

        private static bool Contains(ScopeDebugInformation outer, ScopeDebugInformation scope)
        {
            return outer == scope || outer.HasScopes && outer.Scopes.Any(s => Contains(s, scope));
        }

        public void Dispose() { }
    }

    public sealed class PdbWriter : IDisposable
    {
        public PdbWriter(string fileName, PdbReader reader) { this.FileName = fileName; }
        public PdbWriter(string fileName, PdbReader reader, bool flag) : this(fileName, reader) { }
        internal string FileName { get; private set; }
        public void Dispose() { }
    }

    public sealed class PeWriter
    {
        public static void WritePeToStream(IModule module, IMetadataHost host, Stream stream)
        {
            Write((MutableCodeModel.Assembly)module, stream, null);
        }

        public static void WritePeToStream(IModule module, IMetadataHost host, Stream stream, PdbReader sourceLocationProvider,
            ILGenerator.LocalScopeProvider localScopeProvider, PdbWriter pdbWriter)
        {
            Write((MutableCodeModel.Assembly)module, stream, pdbWriter);
        }

        private static void Write(MutableCodeModel.Assembly assembly, Stream stream, PdbWriter pdbWriter)
        {
            AssemblyDefinition definition = assembly.Definition;
            ModuleDefinition module = definition.MainModule;
            foreach (MutableCodeModel.CustomAttribute added in assembly.AddedAttributes)
            {
                definition.CustomAttributes.Add(ToCecil(module, added));
            }
            foreach (MutableCodeModel.TypeDefinitionMember member in assembly.Host.WrappersOf<MutableCodeModel.TypeDefinitionMember>())
            {
                if (member.Member.DeclaringType.Module != module)
                {
                    continue;
                }
                foreach (MutableCodeModel.CustomAttribute added in member.AddedAttributes)
                {
                    member.Member.CustomAttributes.Add(ToCecil(module, added));
                }
            }
            if (pdbWriter == null)
            {
                module.Write(stream);
                return;
            }
            using (FileStream symbolStream = File.Create(pdbWriter.FileName))
            {
                module.Write(stream, new WriterParameters
                {
                    WriteSymbols = true,
                    SymbolStream = symbolStream,
                    SymbolWriterProvider = new PortablePdbWriterProvider()
                });
            }
        }

        private static Mono.Cecil.CustomAttribute ToCecil(ModuleDefinition module, MutableCodeModel.CustomAttribute attribute)
        {
            Mono.Cecil.CustomAttribute result = new Mono.Cecil.CustomAttribute(module.ImportReference(Cecil.MethodOf(attribute.Constructor)));
            if (attribute.Arguments != null)
            {
                foreach (MutableCodeModel.MetadataConstant argument in attribute.Arguments.Cast<MutableCodeModel.MetadataConstant>())
                {
                    TypeReference type = module.ImportReference(Cecil.TypeOf(argument.Type));
                    if (type.FullName == "System.String")
                    {
                        type = module.TypeSystem.String;
                    }
                    result.ConstructorArguments.Add(new CustomAttributeArgument(type, argument.Value));
                }
            }
            return result;
        }
    }
}
