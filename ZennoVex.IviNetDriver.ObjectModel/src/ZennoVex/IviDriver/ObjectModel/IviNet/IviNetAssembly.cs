namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// An assembly of the IVI.NET object model: the driver's own assembly or one it references.
    /// </summary>
    public partial class IviNetAssembly
    {
        /// <summary>
        /// Creates an empty assembly; info is the IVI.NET part owning the driver's own assembly, else null.
        /// </summary>
        internal IviNetAssembly(IviNetInfo info)
        {
            this.Info = info;
            this.Classes = new NamedItemCollection<IviNetClass>(t => t.Name);
            this.Interfaces = new NamedItemCollection<IviNetInterface>(t => t.Name);
            this.Structs = new NamedItemCollection<IviNetStruct>(t => t.Name);
            this.Enums = new NamedItemCollection<IviNetEnum>(t => t.Name);
            this.Delegates = new NamedItemCollection<IviNetDelegate>(t => t.Name);
            this.Exceptions = new NamedItemCollection<IviNetException>(t => t.Name);
            this.ReferencedAssemblies = new NamedItemCollection<IviNetAssembly>(a => a.Name);
        }

        /// <summary>
        /// Gets the IVI.NET part that owns this assembly, null for a referenced assembly.
        /// </summary>
        internal IviNetInfo Info { get; private set; }

        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the default namespace of the assembly.
        /// </summary>
        public string DefaultNamespace { get; set; }

        /// <summary>
        /// Gets or sets the file name of the assembly.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the version of the assembly.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the root interface of the driver.
        /// </summary>
        public IviNetInterface RootInterface { get; set; }

        /// <summary>
        /// Gets or sets the main class of the driver.
        /// </summary>
        public IviNetClass RootClass { get; set; }

        /// <summary>
        /// Gets the classes, exceptions aside.
        /// </summary>
        public NamedItemCollection<IviNetClass> Classes { get; private set; }

        /// <summary>
        /// Gets the interfaces.
        /// </summary>
        public NamedItemCollection<IviNetInterface> Interfaces { get; private set; }

        /// <summary>
        /// Gets the structs.
        /// </summary>
        internal NamedItemCollection<IviNetStruct> Structs { get; private set; }

        /// <summary>
        /// Gets the enumerations.
        /// </summary>
        internal NamedItemCollection<IviNetEnum> Enums { get; private set; }

        /// <summary>
        /// Gets the delegates.
        /// </summary>
        internal NamedItemCollection<IviNetDelegate> Delegates { get; private set; }

        /// <summary>
        /// Gets the exception classes.
        /// </summary>
        internal NamedItemCollection<IviNetException> Exceptions { get; private set; }

        /// <summary>
        /// Gets the assemblies this assembly references.
        /// </summary>
        public NamedItemCollection<IviNetAssembly> ReferencedAssemblies { get; private set; }

        /// <summary>
        /// Gets or sets whether the assembly was imported rather than defined by the driver.
        /// </summary>
        internal bool IsImported { get; set; }

        /// <summary>
        /// Gets or sets the full name of the compiled assembly this assembly was imported from by reflection,
        /// null when it was not.
        /// </summary>
        internal string ImportedAssemblyFullName { get; set; }

        /// <summary>
        /// Gets or sets whether the import took non-public types and members as well.
        /// </summary>
        internal bool ImportedNonPublic { get; set; }

        /// <summary>
        /// Returns every type the assembly defines.
        /// </summary>
        internal IEnumerable<IviNetType> GetAllTypes()
        {
            return this.Classes.Cast<IviNetType>().Concat(this.Interfaces).Concat(this.Structs).Concat(this.Enums).Concat(this.Delegates)
                .Concat(this.Exceptions);
        }

        /// <summary>
        /// Adds a type to the collection of its kind.
        /// </summary>
        internal void AddType(IviNetType type)
        {
            if (type is IviNetException)
            {
                this.Exceptions.Add((IviNetException)type);
            }
            else if (type is IviNetClass)
            {
                this.Classes.Add((IviNetClass)type);
            }
            else if (type is IviNetInterface)
            {
                this.Interfaces.Add((IviNetInterface)type);
            }
            else if (type is IviNetStruct)
            {
                this.Structs.Add((IviNetStruct)type);
            }
            else if (type is IviNetEnum)
            {
                this.Enums.Add((IviNetEnum)type);
            }
            else
            {
                this.Delegates.Add((IviNetDelegate)type);
            }
        }
    }
}
