/*
 * Bridges CCI property definitions to runtime reflection so custom attributes can be read from the
 * matching CLR property. FindReflectionProperty picks the CLR property on a given type by name and
 * index-parameter signature. The attribute helpers run reflection's GetCustomAttributes on that
 * match and return nothing when no property matched. IsStaticProperty takes staticness from
 * whichever accessor exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Cci;
using Microsoft.Cci.Immutable;

static class PropertyExtensions
{    
    /// <summary>
    /// Attributes declared on base members are not considered. The result is null when nothing
    /// matches.
    /// </summary>
    public static Attribute GetCustomAttribute(this IPropertyDefinition propertyDef, Type containingCLRType, Type clrAttributeType)
    {
        return propertyDef.GetCustomAttributeInherited(containingCLRType, clrAttributeType, false);
    }

    public static Attribute GetCustomAttributeInherited(this IPropertyDefinition propertyDef, Type containingCLRType, Type clrAttributeType, bool inherit)
    {
        return propertyDef.EnumerateCustomAttributes(containingCLRType, clrAttributeType, inherit).FirstOrDefault();
    }

    public static IEnumerable<Attribute> GetCustomAttributes(this IPropertyDefinition propertyDef, Type containingCLRType, Type clrAttributeType)
    {
        return propertyDef.EnumerateCustomAttributes(containingCLRType, clrAttributeType, false);
    }

    /// <summary>
    /// As an iterator, the property lookup runs only when the sequence is enumerated. If no CLR
    /// property matches, the sequence is empty.
    /// </summary>
    public static IEnumerable<Attribute> EnumerateCustomAttributes(this IPropertyDefinition propertyDef, Type containingCLRType, Type clrAttributeType, bool inherit)
    {
        PropertyInfo matchingProperty = propertyDef.FindReflectionProperty(containingCLRType);

        if (matchingProperty != null)
        {
            foreach (Attribute attribute in matchingProperty.GetCustomAttributes(clrAttributeType, inherit))
                yield return attribute;
        }
    }

    /// <summary>
    /// Instance and static properties are searched; yields null when no property matches.
    /// </summary>
    public static PropertyInfo FindReflectionProperty(this IPropertyDefinition propertyDef, Type type)
    {
        const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // Candidates must share the name and the number of index parameters, and each index
        // parameter must pass MatchesParameter against the metadata parameter at the same
        // position. A non-indexed property has zero parameters on both sides, so only its name
        // decides. The first match in GetProperties order wins.
        IEnumerable<PropertyInfo> matchingProperties = from p in type.GetProperties(bindingFlags)

                                                        let indexParameters = p.GetIndexParameters()

                                                        let nimbusProps = propertyDef.Parameters.ToList()

                                                        where p.Name == propertyDef.Name.Value

                                                        // And the same number of parameters.
                                                        where indexParameters.Length == nimbusProps.Count

                                                        // Check each parameter matches.
                                                        where indexParameters.Select((q, i) => new { Index = i, ParameterInfo = q } ).All(pair => nimbusProps[pair.Index].MatchesParameter(pair.ParameterInfo))
                                                            
                                                        select p;

        PropertyInfo matchingProperty = matchingProperties.FirstOrDefault();

        return matchingProperty;
    }

    /// <summary>
    /// The getter is consulted before the setter. A property with neither accessor is reported as
    /// non-static.
    /// </summary>
    public static bool IsStaticProperty(this IPropertyDefinition propertyDef)
    {
        if (propertyDef.Getter != null)
            return propertyDef.Getter.ResolvedMethod.IsStatic;

        if (propertyDef.Setter != null)
            return propertyDef.Setter.ResolvedMethod.IsStatic;
        
        return false;
    }
}
