namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Builds the IVI.NET model of a compiled assembly by reflection.
    /// </summary>
    public static class IviNetAssemblyImporter
    {
        /// <summary>
        /// Imports the public types of the assembly (with includeNonPublic also the non-public ones) with
        /// their declared methods, properties, events and enumeration members. Types of other assemblies
        /// that signatures name become references that carry only their name.
        /// </summary>
        public static IviNetAssembly ImportAssembly(Assembly assembly, bool includeNonPublic)
        {
            AssemblyName name = assembly.GetName();
            IviNetAssembly result = new IviNetAssembly(null)
            {
                Name = name.Name,
                DefaultNamespace = name.Name,
                FileName = Path.GetFileName(assembly.Location),
                Version = name.Version,
                IsImported = true,
                ImportedAssemblyFullName = assembly.FullName,
                ImportedNonPublic = includeNonPublic
            };
            new Importer(result, includeNonPublic).Import(assembly);
            return result;
        }

        private sealed class Importer
        {
            private readonly IviNetAssembly target;
            private readonly BindingFlags memberFlags;
            private readonly Dictionary<Type, IviNetType> types = new Dictionary<Type, IviNetType>();

            internal Importer(IviNetAssembly target, bool includeNonPublic)
            {
                this.target = target;
                this.memberFlags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static
                    | (includeNonPublic ? BindingFlags.NonPublic : BindingFlags.Default);
            }

            internal void Import(Assembly assembly)
            {
                IEnumerable<Type> definitions = (0 != (this.memberFlags & BindingFlags.NonPublic) ? assembly.GetTypes() : assembly.GetExportedTypes())
                    .Where(t => null == IviNetPrimitiveType.FromType(t) && typeof(object) != t);
                foreach (Type type in definitions)
                {
                    IviNetType definition = CreateNamed(type);
                    definition.ParentAssembly = this.target;
                    this.types.Add(type, definition);
                    this.target.AddType(definition);
                }

                foreach (KeyValuePair<Type, IviNetType> pair in this.types.ToList())
                {
                    this.Fill(pair.Key, pair.Value);
                }
            }

            /// <summary>
            /// Creates the model type of the runtime type's kind, with its name, namespace and generic parameters.
            /// </summary>
            private static IviNetType CreateNamed(Type type)
            {
                IviNetType result = CreateOfKind(type);
                result.BaseName = type.IsGenericTypeDefinition && type.Name.Contains('`') ? type.Name.Substring(0, type.Name.IndexOf('`')) : type.Name;
                result.Namespace = type.IsNested ? type.DeclaringType.FullName.Replace('+', '.') : type.Namespace;
                result.IsImported = true;
                foreach (Type argument in type.GetGenericArguments())
                {
                    result.GenericParameters.Add(new IviNetGenericParameter(argument.Name));
                }

                return result;
            }

            private static IviNetType CreateOfKind(Type type)
            {
                if (type.IsInterface)
                {
                    return new IviNetInterface();
                }

                if (type.IsEnum)
                {
                    return new IviNetEnum();
                }

                if (type.IsValueType)
                {
                    return new IviNetStruct();
                }

                if (typeof(Delegate).IsAssignableFrom(type) && typeof(Delegate) != type && typeof(MulticastDelegate) != type)
                {
                    return new IviNetDelegate();
                }

                return typeof(Exception).IsAssignableFrom(type) ? new IviNetException() : new IviNetClass();
            }

            private void Fill(Type type, IviNetType definition)
            {
                IviNetEnum enumType = definition as IviNetEnum;
                if (null != enumType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        enumType.Members.Add(new IviNetEnumMember(field.Name, Convert.ToInt64(field.GetRawConstantValue())) { ParentEnum = enumType });
                    }

                    return;
                }

                IviNetTypeMemberContainer container = (IviNetTypeMemberContainer)definition;
                IviNetClass classType = definition as IviNetClass;
                if (null != classType && null != type.BaseType)
                {
                    classType.BaseClass = this.Resolve(type.BaseType) as IviNetClass;
                }

                foreach (Type baseInterface in type.GetInterfaces().Where(i => i.IsPublic || i.IsNestedPublic
                    || 0 != (this.memberFlags & BindingFlags.NonPublic)))
                {
                    IviNetInterface resolved = this.Resolve(baseInterface) as IviNetInterface;
                    if (null != resolved)
                    {
                        container.BaseInterfaces.Add(resolved);
                    }
                }

                foreach (MethodInfo method in type.GetMethods(this.memberFlags).Where(m => !m.IsSpecialName))
                {
                    this.AddMethod(container, method);
                }

                foreach (PropertyInfo property in type.GetProperties(this.memberFlags))
                {
                    this.AddProperty(container, property);
                }

                foreach (EventInfo eventInfo in type.GetEvents(this.memberFlags))
                {
                    IviNetType handlerType = this.Resolve(eventInfo.EventHandlerType);
                    if (null != handlerType)
                    {
                        container.Events.Add(new IviNetEvent(eventInfo.Name, container, handlerType) { IsStatic = eventInfo.GetAddMethod(true).IsStatic });
                    }
                }
            }

            private void AddMethod(IviNetTypeMemberContainer container, MethodInfo method)
            {
                IviNetType returnType = this.Resolve(method.ReturnType);
                IviNetMethod result = new IviNetMethod(method.Name, container, returnType) { IsStatic = method.IsStatic };
                if (null != returnType && this.AddParameters(result, method.GetParameters()))
                {
                    container.Methods.Add(result);
                }
            }

            private void AddProperty(IviNetTypeMemberContainer container, PropertyInfo property)
            {
                MethodInfo accessor = property.GetGetMethod(true) ?? property.GetSetMethod(true);
                PropertyAccess access = !property.CanWrite ? PropertyAccess.ReadOnly : (property.CanRead ? PropertyAccess.ReadWrite : PropertyAccess.WriteOnly);
                IviNetType propertyType = this.Resolve(property.PropertyType);
                IviNetProperty result = new IviNetProperty(property.Name, container, propertyType, access) { IsStatic = accessor.IsStatic };
                if (null != propertyType && this.AddParameters(result, property.GetIndexParameters()))
                {
                    container.Properties.Add(result);
                }
            }

            /// <summary>
            /// Adds the parameters; returns false when a parameter type cannot be modelled (pointers).
            /// </summary>
            private bool AddParameters(IviNetMethodAndPropertyBase member, ParameterInfo[] parameters)
            {
                foreach (ParameterInfo parameter in parameters)
                {
                    IviNetType parameterType = this.Resolve(parameter.ParameterType);
                    if (null == parameterType)
                    {
                        return false;
                    }

                    ParameterDirection direction = !parameter.ParameterType.IsByRef ? ParameterDirection.In
                        : (parameter.IsOut ? ParameterDirection.Out : ParameterDirection.InOut);
                    member.Parameters.Add(new IviNetParameter(parameter.Name, parameterType, direction, member));
                }

                return true;
            }

            /// <summary>
            /// Returns the model type for a runtime type, null for pointer types.
            /// </summary>
            private IviNetType Resolve(Type type)
            {
                if (type.IsByRef)
                {
                    return this.Resolve(type.GetElementType());
                }

                if (type.IsPointer)
                {
                    return null;
                }

                if (type.IsArray)
                {
                    IviNetType element = this.Resolve(type.GetElementType());
                    return null == element ? null : IviNetType.MakeArrayType(element);
                }

                if (type.IsGenericParameter)
                {
                    return new IviNetGenericParameter(type.Name);
                }

                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    IviNetType[] arguments = type.GetGenericArguments().Select(this.Resolve).ToArray();
                    return arguments.Contains(null) ? null : IviNetType.MakeGenericType(this.Resolve(type.GetGenericTypeDefinition()), arguments);
                }

                IviNetType result = IviNetPrimitiveType.FromType(type);
                if (null == result && !this.types.TryGetValue(type, out result))
                {
                    // A type this import does not define: a reference carrying its name and assembly only.
                    result = CreateNamed(type);
                    result.ReferencedAssemblyName = type.Assembly.GetName().Name;
                    this.types.Add(type, result);
                }

                return result;
            }
        }
    }
}
