using System;
using Microsoft.Cci;

/// <summary>
/// Traverses metadata and visits the methods, properties and events of driver types
/// that carry the corresponding driver attribute.
/// </summary>
internal abstract class DriverMemberVisitor : MetadataTraverser
{
    /// <summary>
    /// Gets the host of the code generation process.
    /// </summary>
    /// <value>
    /// The host of the code generation process.
    /// </value>
    protected ICodeGeneratorHost CodeGeneratorHost
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the CLR type corresponding to the CCI type definition currently being visited.
    /// </summary>
    /// <value>
    /// The CLR type corresponding to the CCI type definition currently being visited.
    /// </value>
    /// <remarks>
    /// Is <see langword="null"/> when the currently visited type is not in the driver assembly.
    /// </remarks>
    protected Type CurrentlyVisitedType
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the CCI type definition of the attribute that marks driver methods.
    /// </summary>
    /// <value>
    /// The CCI type definition of the attribute that marks driver methods.
    /// </value>
    protected ITypeDefinition FilterMethodAttributeType
    {
        get;
        private set;
    }

    private ITypeDefinition propertyAttributeType;

    private ITypeDefinition eventAttributeType;

    /// <summary>
    /// Gets the CCI type definition of the attribute that marks driver properties.
    /// </summary>
    /// <returns>The CCI type definition of the attribute that marks driver properties.</returns>
    protected ITypeDefinition GetPropertyAttributeType()
    {
        return this.propertyAttributeType;
    }

    /// <summary>
    /// Gets the CCI type definition of the attribute that marks driver events.
    /// </summary>
    /// <returns>The CCI type definition of the attribute that marks driver events.</returns>
    protected ITypeDefinition GetEventAttributeType()
    {
        return this.eventAttributeType;
    }

    public DriverMemberVisitor(ICodeGeneratorHost codeGeneratorHost)
    {
        // Method bodies are skipped because only member declarations and their attributes are
        // inspected.
        this.PreorderVisitor = new MetadataVisitor();
        this.TraverseIntoMethodBodies = false;

        this.CodeGeneratorHost = codeGeneratorHost;
        this.FilterMethodAttributeType = this.CodeGeneratorHost.CciDriverTypes.j();
        this.propertyAttributeType = this.CodeGeneratorHost.CciDriverTypes.i();
        this.eventAttributeType = this.CodeGeneratorHost.CciDriverTypes.k();
    }

    /// <summary>
    /// Visits a class definition.
    /// </summary>
    public sealed override void TraverseChildren(INamespaceTypeDefinition typeDefinition)
    {
        // Only types recognised as driver types get a CLR counterpart; for any other type the
        // value is reset to null, so members of the previous type are not reported under it.
        if (this.CodeGeneratorHost.CciDriverTypes.aqv(typeDefinition.ResolvedType))
        {
            string clrTypeName = TypeExtensions.GetReflectionName(typeDefinition);
            // GetType returns null when the reflection name has no matching type in the driver
            // assembly, and members of that type are then skipped.
            this.CurrentlyVisitedType = this.CodeGeneratorHost.ClrDriverAssembly.GetType(clrTypeName);
        }
        else
        {
            this.CurrentlyVisitedType = null;
        }

        base.TraverseChildren(typeDefinition);
    }

    /// <summary>
    /// Visits a method definition.
    /// </summary>
    public sealed override void TraverseChildren(IMethodDefinition methodDefinition)
    {
        // Children are traversed before the check, so nested metadata is always walked, even for
        // members that are not reported.
        base.TraverseChildren(methodDefinition);
        if (this.CurrentlyVisitedType == null || !this.IsMethodAttributed(methodDefinition))
        {
            return;
        }

        this.VisitDriverMethod(methodDefinition);
    }

    /// <summary>
    /// Visits a property definition.
    /// </summary>
    public sealed override void TraverseChildren(IPropertyDefinition propertyDefinition)
    {
        base.TraverseChildren(propertyDefinition);
        if (this.CurrentlyVisitedType == null || !this.IsPropertyAttributed(propertyDefinition))
        {
            return;
        }

        this.VisitDriverProperty(propertyDefinition);
    }

    /// <summary>
    /// Visits an event definition.
    /// </summary>
    public sealed override void TraverseChildren(IEventDefinition eventDefinition)
    {
        base.TraverseChildren(eventDefinition);
        if (this.CurrentlyVisitedType == null || !this.IsEventAttributed(eventDefinition))
        {
            return;
        }

        this.VisitDriverEvent(eventDefinition);
    }

    /// <summary>
    /// Called when the visited method is an attributed driver method. By default does nothing.
    /// </summary>
    /// <param name="methodDefinition">The method being visited.</param>
    protected virtual void VisitDriverMethod(IMethodDefinition methodDefinition)
    {
    }

    /// <summary>
    /// Called when the visited property is an attributed driver property. By default does nothing.
    /// </summary>
    /// <param name="propertyDefinition">The property being visited.</param>
    protected virtual void VisitDriverProperty(IPropertyDefinition propertyDefinition)
    {
    }

    /// <summary>
    /// Called when the visited event is an attributed driver event. By default does nothing.
    /// </summary>
    /// <param name="eventDefinition">The event being visited.</param>
    protected virtual void VisitDriverEvent(IEventDefinition eventDefinition)
    {
    }

    /// <summary>
    /// Determines whether the specified method is an attributed driver method.
    /// </summary>
    /// <param name="methodDefinition">The method being visited.</param>
    /// <returns><see langword="true"/> if the method should be visited; otherwise, <see langword="false"/>.</returns>
    protected bool IsMethodAttributed(IMethodDefinition methodDefinition)
    {
        return this.IsFilterType(methodDefinition, this.FilterMethodAttributeType);
    }

    /// <summary>
    /// Determines whether the specified property is an attributed driver property.
    /// </summary>
    /// <param name="propertyDefinition">The property being visited.</param>
    /// <returns><see langword="true"/> if the property should be visited; otherwise, <see langword="false"/>.</returns>
    protected bool IsPropertyAttributed(IPropertyDefinition propertyDefinition)
    {
        return this.IsFilterType(propertyDefinition, this.GetPropertyAttributeType());
    }

    /// <summary>
    /// Determines whether the specified event is an attributed driver event.
    /// </summary>
    /// <param name="eventDefinition">The event being visited.</param>
    /// <returns><see langword="true"/> if the event should be visited; otherwise, <see langword="false"/>.</returns>
    protected bool IsEventAttributed(IEventDefinition eventDefinition)
    {
        return this.IsFilterType(eventDefinition, this.GetEventAttributeType());
    }

    /// <summary>
    /// True only when the member's containing type is a driver type and the member carries the
    /// given attribute type.
    /// </summary>
    private bool IsFilterType(ITypeDefinitionMember memberDefinition, ITypeDefinition attributeType)
    {
        bool isDriverClass = this.CodeGeneratorHost.CciDriverTypes.aqv(memberDefinition.ContainingTypeDefinition);
        bool hasDesiredAttribute = AttributeHelper.Contains(memberDefinition.Attributes, attributeType);
         
        if (isDriverClass)
        {
            return hasDesiredAttribute;
        }
        else
        {
            return false;
        }
    }
}
