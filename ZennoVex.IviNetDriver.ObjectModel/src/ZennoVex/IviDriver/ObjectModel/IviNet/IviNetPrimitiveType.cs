namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A built-in type of the runtime; these types belong to no assembly of the model.
    /// </summary>
    public partial class IviNetPrimitiveType : IviNetType
    {
        private static readonly Dictionary<Type, IviNetType> ByType = CreateAll();

        private IviNetPrimitiveType(Type type)
        {
            this.BaseName = type.Name;
            this.Namespace = type.Namespace;
            this.IsImported = true;
        }

        /// <summary>
        /// Gets the class every class derives from.
        /// </summary>
        public static IviNetClass Object
        {
            get { return (IviNetClass)ByType[typeof(object)]; }
        }

        /// <summary>
        /// Gets the runtime type a primitive type stands for.
        /// </summary>
        internal Type RuntimeType { get; private set; }

        /// <summary>
        /// Returns the primitive type standing for the specified runtime type, null when it is not one.
        /// </summary>
        internal static IviNetType FromType(Type type)
        {
            IviNetType primitive;
            return ByType.TryGetValue(type, out primitive) ? primitive : null;
        }

        /// <summary>
        /// Returns the primitive type with the specified namespace-qualified name, null when there is none.
        /// </summary>
        internal static IviNetType FromName(string namespaceQualifiedName)
        {
            return ByType.Values.FirstOrDefault(p => p.NamespaceQualifiedName == namespaceQualifiedName);
        }

        private static Dictionary<Type, IviNetType> CreateAll()
        {
            Type[] types =
            {
                typeof(void), typeof(bool), typeof(char), typeof(sbyte), typeof(byte), typeof(short), typeof(ushort),
                typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal),
                typeof(string), typeof(IntPtr), typeof(UIntPtr)
            };
            Dictionary<Type, IviNetType> all = types.ToDictionary(t => t, t => (IviNetType)new IviNetPrimitiveType(t) { RuntimeType = t });
            all.Add(typeof(object), new IviNetClass { BaseName = typeof(object).Name, Namespace = typeof(object).Namespace, IsImported = true });
            return all;
        }
    }
}
