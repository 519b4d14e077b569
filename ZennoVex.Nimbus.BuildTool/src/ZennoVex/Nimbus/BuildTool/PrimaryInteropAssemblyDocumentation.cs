using System.Collections.Generic;
using System.Linq;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Builds the parameter parts of the documentation IDs of members of the driver's primary
    /// interop assembly, for example "(System.Int32,System.String@)".
    /// </summary>
    internal static class PrimaryInteropAssemblyDocumentation
    {
        /// <summary>
        /// The interop types of the IVI-COM primitive types.
        /// </summary>
        private static readonly Dictionary<IviComType, string> InteropTypeNames = new Dictionary<IviComType, string>
        {
            { IviComPrimitiveType.Boolean, typeof(bool).FullName },
            { IviComPrimitiveType.Double, typeof(double).FullName },
            { IviComPrimitiveType.Int16, typeof(short).FullName },
            { IviComPrimitiveType.Int32, typeof(int).FullName },
            { IviComPrimitiveType.Int64, typeof(long).FullName },
            { IviComPrimitiveType.String, typeof(string).FullName }
        };

        /// <summary>
        /// The signature of the method's parameters; empty when it has none.
        /// </summary>
        public static string GetMethodParametersSignature(IviComMethod method)
        {
            return FormatSignature(method.Parameters.Select(p => GetParameterTypeId(p.Type, p.IsArray, p.Direction)));
        }

        /// <summary>
        /// The signature of the property's index parameters; empty for a property without them.
        /// </summary>
        public static string GetPropertyIndexParametersSignature(IviComProperty property)
        {
            return FormatSignature(GetIndexParameterTypeIds(property));
        }

        /// <summary>
        /// The signature of the property's get accessor: the index parameters.
        /// </summary>
        public static string GetPropertyGetterParametersSignature(IviComProperty property)
        {
            return FormatSignature(GetIndexParameterTypeIds(property));
        }

        /// <summary>
        /// The signature of the property's set accessor: the index parameters and the value.
        /// </summary>
        public static string GetPropertySetterParametersSignature(IviComProperty property)
        {
            return FormatSignature(GetIndexParameterTypeIds(property)
                .Concat(new[] { GetParameterTypeId(property.Type, property.IsArray, ParameterDirection.In) }));
        }

        private static IEnumerable<string> GetIndexParameterTypeIds(IviComProperty property)
        {
            return property.Parameters.Select(p => GetParameterTypeId(p.Type, p.IsArray, p.Direction));
        }

        private static string FormatSignature(IEnumerable<string> typeIds)
        {
            string list = string.Join(",", typeIds);
            return list.Length == 0 ? string.Empty : "(" + list + ")";
        }

        /// <summary>
        /// Arrays get "[]"; parameters passed by reference (Out and InOut) get "@".
        /// </summary>
        private static string GetParameterTypeId(IviComType type, bool isArray, ParameterDirection direction)
        {
            string name;
            if (!InteropTypeNames.TryGetValue(type, out name))
            {
                name = type.NamespaceQualifiedName;
            }

            return name + (isArray ? "[]" : string.Empty) + (direction != ParameterDirection.In ? "@" : string.Empty);
        }
    }
}
