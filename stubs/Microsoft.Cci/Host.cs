// Stand-in for CCI (Microsoft.Cci): only the members this project calls. The host reads assemblies with Mono.Cecil,
// interns names and keys, and keeps one wrapper per Cecil object so that references keep their identity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Mono.Cecil;


namespace Microsoft.Cci
{
    internal sealed class Name : IName
    {
        internal Name(string value, int key) { this.Value = value; this.UniqueKey = key; }
        public string Value { get; private set; }
        public int UniqueKey { get; private set; }
        public override string ToString() { return this.Value; }
    }

    internal sealed class NameTable : INameTable
    {
        private readonly Dictionary<string, IName> names = new Dictionary<string, IName>(StringComparer.Ordinal);

        public IName GetNameFor(string name)
        {
            IName result;
            if (!this.names.TryGetValue(name, out result))
            {
                result = new Name(name, this.names.Count + 1);
                this.names.Add(name, result);
            }
            return result;
        }
    }

    /// <summary>Hands out one number per distinct key string: equal keys give equal InternedKey values.</summary>
    internal sealed class InternFactory : IInternFactory
    {
        private static readonly Dictionary<string, uint> keys = new Dictionary<string, uint>(StringComparer.Ordinal);

        internal static uint KeyFor(string key)
        {
            lock (keys)
            {
                uint result;
                if (!keys.TryGetValue(key, out result))
                {
                    result = (uint)keys.Count + 1;
                    keys.Add(key, result);
                }
                return result;
            }
        }
    }

    public sealed class AssemblyIdentity
    {
        internal AssemblyIdentity(string name, string location) { this.Name = name; this.Location = location; }
        public AssemblyIdentity(AssemblyIdentity template, string location) : this(template.Name, location) { }
        internal string Name { get; private set; }
        internal string Location { get; private set; }
    }

    public abstract class MetadataReaderHost : IMetadataHost
    {
        private readonly NameTable nameTable = new NameTable();
        private readonly InternFactory internFactory = new InternFactory();
        private readonly Dictionary<string, MutableCodeModel.Assembly> unitsByPath =
            new Dictionary<string, MutableCodeModel.Assembly>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, MutableCodeModel.Assembly> unitsByName =
            new Dictionary<string, MutableCodeModel.Assembly>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<object, object> wrappers = new Dictionary<object, object>(new IdentityComparer());
        private readonly List<PdbReader> pdbReaders = new List<PdbReader>();
        private readonly HostAssemblyResolver resolver;
        private Immutable.PlatformType platformType;

        protected MetadataReaderHost()
        {
            this.resolver = new HostAssemblyResolver(this);
            string coreLocation = typeof(object).Assembly.Location;
            this.CoreAssemblySymbolicIdentity = new AssemblyIdentity(Path.GetFileNameWithoutExtension(coreLocation), coreLocation);
        }

        public INameTable NameTable { get { return this.nameTable; } }
        public IInternFactory InternFactory { get { return this.internFactory; } }
        public IPlatformType PlatformType { get { return this.platformType ?? (this.platformType = new Immutable.PlatformType(this)); } }
        public AssemblyIdentity CoreAssemblySymbolicIdentity { get; private set; }

        /// <summary>Reads the assembly at the path (once per path); a file that cannot be read gives Dummy.Assembly.</summary>
        public IUnit LoadUnitFrom(string location)
        {
            string fullPath = Path.GetFullPath(location);
            MutableCodeModel.Assembly unit;
            if (this.unitsByPath.TryGetValue(fullPath, out unit))
            {
                return unit;
            }
            AssemblyDefinition definition;
            try
            {
                // Read from memory, so the file stays free to be replaced while the host lives.
                MemoryStream image = new MemoryStream(File.ReadAllBytes(fullPath));
                definition = AssemblyDefinition.ReadAssembly(image, new ReaderParameters { AssemblyResolver = this.resolver });
            }
            catch (Exception)
            {
                return Dummy.Assembly;
            }
            unit = this.Wrap(definition, fullPath);
            this.unitsByPath[fullPath] = unit;
            if (!this.unitsByName.ContainsKey(definition.Name.Name))
            {
                this.unitsByName[definition.Name.Name] = unit;
            }
            foreach (PdbReader pdbReader in this.pdbReaders)
            {
                pdbReader.TryAttach(definition.MainModule);
            }
            return unit;
        }

        public IAssembly LoadAssembly(AssemblyIdentity identity)
        {
            MutableCodeModel.Assembly unit;
            if (identity.Location == null && this.unitsByName.TryGetValue(identity.Name, out unit))
            {
                return unit;
            }
            return this.LoadUnitFrom(identity.Location) as IAssembly;
        }

        internal MutableCodeModel.Assembly CoreAssembly
        {
            get
            {
                MutableCodeModel.Assembly core;
                if (this.unitsByName.TryGetValue(this.CoreAssemblySymbolicIdentity.Name, out core))
                {
                    return core;
                }
                return this.LoadUnitFrom(this.CoreAssemblySymbolicIdentity.Location) as MutableCodeModel.Assembly;
            }
        }

        internal void Register(PdbReader pdbReader)
        {
            this.pdbReaders.Add(pdbReader);
            foreach (MutableCodeModel.Assembly unit in this.unitsByPath.Values)
            {
                pdbReader.TryAttach(unit.Definition.MainModule);
            }
        }

        internal AssemblyDefinition Resolve(AssemblyNameReference name)
        {
            MutableCodeModel.Assembly unit;
            if (this.unitsByName.TryGetValue(name.Name, out unit))
            {
                return unit.Definition;
            }
            // Next to the assemblies already read, then the runtime's own folder and its facades.
            List<string> folders = this.unitsByPath.Keys.Select(Path.GetDirectoryName).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            string runtimeFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);
            folders.Add(runtimeFolder);
            folders.Add(Path.Combine(runtimeFolder, "Facades"));
            foreach (string folder in folders)
            {
                foreach (string extension in new[] { ".dll", ".exe" })
                {
                    string candidate = Path.Combine(folder, name.Name + extension);
                    if (File.Exists(candidate))
                    {
                        MutableCodeModel.Assembly loaded = this.LoadUnitFrom(candidate) as MutableCodeModel.Assembly;
                        if (loaded != null)
                        {
                            return loaded.Definition;
                        }
                    }
                }
            }
            return null;
        }

        internal IUnit ResolveUnit(AssemblyNameReference name)
        {
            AssemblyDefinition definition = this.Resolve(name);
            return definition == null ? (IUnit)Dummy.Assembly : this.Wrap(definition, null);
        }

        #region Wrappers: one per Cecil object

        private T Cached<T>(object key, Func<T> create) where T : class
        {
            object result;
            if (!this.wrappers.TryGetValue(key, out result))
            {
                result = create();
                this.wrappers.Add(key, result);
            }
            return (T)result;
        }

        internal IEnumerable<T> WrappersOf<T>() where T : class
        {
            return this.wrappers.Values.OfType<T>().ToList();
        }

        internal MutableCodeModel.Assembly Wrap(AssemblyDefinition definition, string location)
        {
            return this.Cached(definition, () => new MutableCodeModel.Assembly(this, definition, location ?? definition.MainModule.FileName));
        }

        internal ITypeReference Wrap(TypeReference type)
        {
            if (type == null)
            {
                return null;
            }
            ArrayType arrayType = type as ArrayType;
            if (arrayType != null)
            {
                return this.Cached(type, () => new Immutable.Vector(this.Wrap(arrayType.ElementType), arrayType));
            }
            ByReferenceType byReferenceType = type as ByReferenceType;
            if (byReferenceType != null)
            {
                return this.Cached(type, () => new Immutable.ManagedPointerType(this.Wrap(byReferenceType.ElementType), byReferenceType));
            }
            TypeDefinition definition = type as TypeDefinition;
            if (definition != null)
            {
                return this.Cached(type, () => new TypeWrapper(this, definition, definition));
            }
            return this.Cached(type, () => new TypeWrapper(this, type, null));
        }

        internal TypeWrapper WrapDefinition(TypeDefinition definition)
        {
            return (TypeWrapper)this.Wrap(definition);
        }

        /// <summary>The definition view of a generic instance: the instance reference over its type's members.</summary>
        internal TypeWrapper WrapInstance(GenericInstanceType instance, TypeDefinition definition)
        {
            return this.Cached(new InstanceKey(instance), () => new TypeWrapper(this, instance, definition));
        }

        internal IMethodReference Wrap(MethodReference method)
        {
            if (method == null)
            {
                return null;
            }
            MethodDefinition definition = method as MethodDefinition;
            if (definition != null)
            {
                return this.Wrap(definition);
            }
            return this.Cached(method, () => new MethodReferenceWrapper(this, method));
        }

        internal MutableCodeModel.MethodDefinition Wrap(MethodDefinition method)
        {
            return method == null ? null : this.Cached(method, () => new MutableCodeModel.MethodDefinition(this, method));
        }

        internal IFieldReference Wrap(FieldReference field)
        {
            return field == null ? null : this.Cached(field, () => new FieldWrapper(this, field));
        }

        internal MutableCodeModel.PropertyDefinition Wrap(PropertyDefinition property)
        {
            return this.Cached(property, () => new MutableCodeModel.PropertyDefinition(this, property));
        }

        internal MutableCodeModel.EventDefinition Wrap(EventDefinition @event)
        {
            return this.Cached(@event, () => new MutableCodeModel.EventDefinition(this, @event));
        }

        internal ParameterWrapper Wrap(ParameterDefinition parameter)
        {
            return this.Cached(parameter, () => new ParameterWrapper(this, parameter));
        }

        internal MutableCodeModel.LocalDefinition Wrap(Mono.Cecil.Cil.VariableDefinition variable)
        {
            return this.Cached(variable, () => new MutableCodeModel.LocalDefinition { Type = this.Wrap(variable.VariableType), Variable = variable });
        }

        internal MutableCodeModel.CustomAttribute Wrap(Mono.Cecil.CustomAttribute attribute)
        {
            return this.Cached(attribute, () => new MutableCodeModel.CustomAttribute(this, attribute));
        }

        internal IName NameFor(string name)
        {
            return this.nameTable.GetNameFor(name);
        }

        #endregion

        private sealed class InstanceKey
        {
            private readonly object instance;
            internal InstanceKey(object instance) { this.instance = instance; }
            public override bool Equals(object obj) { InstanceKey other = obj as InstanceKey; return other != null
                && ReferenceEquals(other.instance, this.instance); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this.instance) ^ 0x5a5a; }
        }

        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) { return x is InstanceKey ? x.Equals(y) : ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return obj is InstanceKey ? obj.GetHashCode() : RuntimeHelpers.GetHashCode(obj); }
        }
    }

    internal sealed class HostAssemblyResolver : IAssemblyResolver
    {
        private readonly MetadataReaderHost host;
        internal HostAssemblyResolver(MetadataReaderHost host) { this.host = host; }
        public AssemblyDefinition Resolve(AssemblyNameReference name) { return this.host.Resolve(name); }
        public AssemblyDefinition Resolve(AssemblyNameReference name, ReaderParameters parameters) { return this.host.Resolve(name); }
        public void Dispose() { }
    }

    public sealed class PeReader
    {
        public class DefaultHost : MetadataReaderHost
        {
            public DefaultHost() { }
        }
    }
}
