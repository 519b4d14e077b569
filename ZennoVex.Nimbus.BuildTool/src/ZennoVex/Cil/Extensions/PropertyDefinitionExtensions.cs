/*
 * Finds the reflection property on a given runtime type that matches a CCI property definition,
 * then reads its custom attributes through reflection. Every attribute overload funnels into
 * GetCLRAttributes: the overloads without the inherit flag pass false, and the single-attribute
 * forms take the first result. GetCLRAttributes depends on GetCLRProperty, which matches by name
 * and index parameters. IsStatic works from the CCI accessors alone and uses no reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using System.Reflection;

namespace ZennoVex.Cil.Extensions
{
    internal static class PropertyDefinitionExtensions
    {
        /// <summary>
        /// Static is not among these flags, so GetProperties returns only instance properties and a
        /// static property definition never finds a reflection match.
        /// </summary>
        static readonly BindingFlags BINDING_FLAGS =
            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        internal static Attribute GetCLRAttribute(this IPropertyDefinition propertyDef, Type containingCLRType, Type clrAttributeType)
        {
            return GetCLRAttribute(propertyDef, containingCLRType, clrAttributeType, false);
        }

        internal static Attribute GetCLRAttribute(this IPropertyDefinition propertyDef, Type containingCLRType,
            Type clrAttributeType, bool inherit)
        {
            // Null when no reflection property matches or it carries no attribute of the requested
            // type.
            return propertyDef.GetCLRAttributes(containingCLRType, clrAttributeType, inherit).FirstOrDefault();
        }

        internal static IEnumerable<Attribute> GetCLRAttributes(this IPropertyDefinition propertyDef, Type containingCLRType,
            Type clrAttributeType)
        {
            return GetCLRAttributes(propertyDef, containingCLRType, clrAttributeType, false);
        }

        internal static IEnumerable<Attribute> GetCLRAttributes(this IPropertyDefinition propertyDef, Type containingCLRType,
            Type clrAttributeType, bool inherit)
        {
            // Because this is an iterator, the property lookup runs only when the result is
            // enumerated, not when the method is called.
            var clrProperty = propertyDef.GetCLRProperty(containingCLRType);
            if (clrProperty != null)
            {
                foreach (object attribute in clrProperty.GetCustomAttributes(clrAttributeType, inherit))
                {
                    yield return (Attribute)attribute;
                }
            }
        }

        internal static PropertyInfo GetCLRProperty(this IPropertyDefinition propertyDef, Type containingCLRType)
        {
            // A candidate matches on the same name and the same index parameters, compared
            // position by position; ordinary properties have no index parameters, so for them the
            // name alone decides, and the first match wins.
            var members = containingCLRType.GetProperties(BINDING_FLAGS)
                .Where(p =>
                    {
                        ParameterInfo[] indexParams = p.GetIndexParameters();
                        List<IParameterDefinition> paramDefs = propertyDef.Parameters.ToList();
                        if (p.Name == propertyDef.Name.Value
                            && indexParams.Length == paramDefs.Count)
                        {
                            for (int i = 0; i < indexParams.Length; i++)
                            {
                                if (!ParameterDefinitionExtensions.IsEquivalentTo(paramDefs[i], indexParams[i]))
                                {
                                    return false;
                                }
                            }
                            return true;
                        }
                        return false;
                    });
            return members.FirstOrDefault();
        }

        internal static bool IsStatic(this IPropertyDefinition propertyDef)
        {
            // To find out whether the property is static we look at its accessors
            // Spec implies that the property can be one of: pure-get, pure-set or a full implementation
            if (propertyDef.Getter != null)
            {
                // The getter is checked first, so when both accessors exist the getter decides; a
                // property with neither accessor counts as non-static.
                return propertyDef.Getter.ResolvedMethod.IsStatic;
            }
            else if (propertyDef.Setter != null)
            {
                return propertyDef.Setter.ResolvedMethod.IsStatic;
            }
            return false;
        }
    }
}
