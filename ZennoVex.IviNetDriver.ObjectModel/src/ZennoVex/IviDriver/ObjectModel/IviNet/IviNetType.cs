namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;

    /// <summary>
    /// A type of the IVI.NET object model: a type defined in an assembly, a primitive type, an array
    /// type, a constructed generic type or a generic parameter.
    /// </summary>
    public partial class IviNetType
    {
        /// <summary>
        /// Creates a type without a name.
        /// </summary>
        internal IviNetType()
        {
            this.GenericParameters = new List<IviNetGenericParameter>();
            this.GenericArguments = new List<IviNetType>();
        }

        /// <summary>
        /// Gets or sets the name of the type without generic arity.
        /// </summary>
        public string BaseName { get; set; }

        /// <summary>
        /// Gets the name of the type; a generic type definition adds its arity to the base name.
        /// </summary>
        public string Name
        {
            get
            {
                if (null != this.GenericTypeDefinition)
                {
                    return this.GenericTypeDefinition.Name;
                }

                if (null != this.ElementType)
                {
                    return this.ElementType.Name + "[]";
                }

                return 0 == this.GenericParameters.Count ? this.BaseName : this.BaseName + "`" + this.GenericParameters.Count;
            }
        }

        /// <summary>
        /// Gets or sets the namespace of the type.
        /// </summary>
        public string Namespace { get; set; }

        /// <summary>
        /// Gets the name of the type qualified with its namespace.
        /// </summary>
        internal string NamespaceQualifiedName
        {
            get { return string.IsNullOrEmpty(this.Namespace) ? this.Name : this.Namespace + '.' + this.Name; }
        }

        /// <summary>
        /// Gets or sets the help summary of the type.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets the assembly that defines the type.
        /// </summary>
        public IviNetAssembly ParentAssembly { get; set; }

        /// <summary>
        /// Gets whether the type was imported from a compiled assembly.
        /// </summary>
        internal bool IsImported { get; set; }

        /// <summary>
        /// Gets the element type of an array type, null for other types.
        /// </summary>
        internal IviNetType ElementType { get; set; }

        /// <summary>
        /// Gets whether the type is an array type.
        /// </summary>
        internal bool IsArray
        {
            get { return null != this.ElementType; }
        }

        /// <summary>
        /// Gets the generic parameters of a generic type definition.
        /// </summary>
        internal IList<IviNetGenericParameter> GenericParameters { get; private set; }

        /// <summary>
        /// Gets the generic type definition of a constructed generic type, null for other types.
        /// </summary>
        internal IviNetType GenericTypeDefinition { get; set; }

        /// <summary>
        /// Gets the generic arguments of a constructed generic type.
        /// </summary>
        internal IList<IviNetType> GenericArguments { get; private set; }

        /// <summary>
        /// Gets the name of the assembly that defines a type known only by reference.
        /// </summary>
        internal string ReferencedAssemblyName { get; set; }

        /// <summary>
        /// Gets the type itself, or for an array or constructed type the type defining it.
        /// </summary>
        internal IviNetType DefiningType
        {
            get
            {
                IviNetType type = this;
                while (null != type.ElementType || null != type.GenericTypeDefinition)
                {
                    type = type.ElementType ?? type.GenericTypeDefinition;
                }

                return type;
            }
        }

        /// <summary>
        /// Returns whether the type belongs to the driver class library.
        /// </summary>
        internal bool IsNclType(IviNetTypeCache cache)
        {
            return this.DefiningType.Namespace == cache.NimbusClassLibraryTypes.Namespace;
        }

        /// <summary>
        /// Creates an array type of the specified element type.
        /// </summary>
        internal static IviNetType MakeArrayType(IviNetType elementType)
        {
            return new IviNetType { ElementType = elementType, ParentAssembly = elementType.ParentAssembly, Namespace = elementType.Namespace };
        }

        /// <summary>
        /// Creates a generic type constructed from the specified definition and arguments.
        /// </summary>
        internal static IviNetType MakeGenericType(IviNetType definition, IEnumerable<IviNetType> arguments)
        {
            IviNetType type = new IviNetType { GenericTypeDefinition = definition, ParentAssembly = definition.ParentAssembly,
                Namespace = definition.Namespace };
            foreach (IviNetType argument in arguments)
            {
                type.GenericArguments.Add(argument);
            }

            return type;
        }
    }
}
