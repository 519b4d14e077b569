using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;

/// <summary>
/// Accumulates the strings associated with each driver member that has the driver attribute.
/// </summary>
internal class DriverAttributeCollector : DriverMemberVisitor
{
    /// <summary>
    /// Keyed by CCI member, with each list holding distinct category strings in first-seen order.
    /// </summary>
    private Dictionary<ITypeDefinitionMember, List<string>> attributeMap;

    /// <summary>
    /// Initializes a new instance of the <see cref="DriverAttributeCollector"/> class.
    /// </summary>
    /// <param name="codeGeneratorHost">The host of the code generation process.</param>
    public DriverAttributeCollector(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
    {
        this.SetAttributeMap(new Dictionary<ITypeDefinitionMember, List<string>>());
    }

    /// <summary>
    /// Gets a dictionary of members to collected values.
    /// </summary>
    /// <returns>A dictionary of members to collected values.</returns>
    public Dictionary<ITypeDefinitionMember, List<string>> GetAttributeMap()
    {
        return this.attributeMap;
    }

    /// <summary>
    /// Sets the dictionary of members to collected values.
    /// </summary>
    /// <param name="map">The dictionary of members to collected values.</param>
    public void SetAttributeMap(Dictionary<ITypeDefinitionMember, List<string>> map)
    {
        this.attributeMap = map;
    }

    /// <summary>
    /// Collects the values of the attributes of an attributed driver method.
    /// </summary>
    /// <param name="methodDefinition">The method being visited.</param>
    protected sealed override void VisitDriverMethod(IMethodDefinition methodDefinition)
    {
        var attributes = MethodAttributeExtensions.GetMethodAttributes(
            methodDefinition,
            this.CurrentlyVisitedType,
            this.CodeGeneratorHost.ClrDriverTypes.H()).ToList();

        // Members whose CLR counterpart has no matching attributes get no entry in the map.
        if (attributes.Count > 0)
        {
            this.SetValues(methodDefinition, attributes);
        }
    }

    /// <summary>
    /// Collects the values of the attributes of an attributed driver property.
    /// </summary>
    /// <param name="propertyDefinition">The property being visited.</param>
    protected sealed override void VisitDriverProperty(IPropertyDefinition propertyDefinition)
    {
        var attributes = PropertyExtensions.GetCustomAttributes(
            propertyDefinition,
            this.CurrentlyVisitedType,
            this.CodeGeneratorHost.ClrDriverTypes.H()).ToList();
        
        if (attributes.Count > 0)
        {
            this.SetValues(propertyDefinition, attributes);
        }
    }

    /// <summary>
    /// Merges the Categories of every attribute into the member's single list and drops duplicates,
    /// so a member reached more than once keeps one copy of each category.
    /// </summary>
    private void SetValues(ITypeDefinitionMember memberDefinition, IEnumerable<System.Attribute> attributes)
    {
        List<string> list;
        if (!this.GetAttributeMap().TryGetValue(memberDefinition, out list))
        {
            list = new List<string>();
            this.GetAttributeMap().Add(memberDefinition, list);
        }

        foreach (var attribute in attributes)
        {
            var reader = new AttributeReader(attribute);
            // Categories must be present and non-null on every attribute, or the enumeration below
            // throws.
            var foundCategories = reader.GetValue<IList<string>>("Categories");

            foreach (var category in foundCategories)
            {
                if (!list.Contains(category))
                {
                    list.Add(category);
                }
            }
        }
    }
}
