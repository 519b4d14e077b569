/*
 * Walks CCI metadata and passes each method, property and event of a driver-node type that carries
 * the matching driver attribute to an overridable Visit hook. The type-level override looks up the
 * CLR Type of the current driver-node type by name in the loaded driver assembly. The member
 * overrides skip everything while that Type is null. The four TraverseChildren overrides are
 * sealed, so subclasses add behavior only through the empty Visit hooks; method bodies are not
 * traversed.
 */
using System;

using ZennoVex.Cil.Extensions;

using Microsoft.Cci;

namespace ZennoVex.Nimbus.BuildTool
{
    internal abstract class DriverMemberTraverser : MetadataTraverser
    {
        public DriverMemberTraverser (ICodeGeneratorHost codeGeneratorHost)
        {
            this.PreorderVisitor = new MetadataVisitor();
            this.TraverseIntoMethodBodies = false;

            this.CodeGeneratorHost = codeGeneratorHost;
            // The three attribute types are fetched once here and reused for every member check.
            this.DriverMethodAttributeType = CodeGeneratorHost.CciDriverTypes.DriverMethodAttribute;
            this.DriverPropertyAttributeType = CodeGeneratorHost.CciDriverTypes.DriverPropertyAttribute;
            this.DriverEventAttributeType = CodeGeneratorHost.CciDriverTypes.DriverEventAttribute;
        }

        protected ICodeGeneratorHost CodeGeneratorHost { get; private set; }

        protected Type CurrentCLRDriverType { get; private set; }

        protected ITypeDefinition DriverMethodAttributeType { get; private set; }

        protected ITypeDefinition DriverPropertyAttributeType { get; private set; }

        protected ITypeDefinition DriverEventAttributeType { get; private set; }

        public sealed override void TraverseChildren (INamespaceTypeDefinition typeDefinition)
        {
            if (CodeGeneratorHost.CciDriverTypes.ImplementsIDriverNode (typeDefinition.ResolvedType))
            {
                string clrTypeName = typeDefinition.GetCLRTypeName();
                // Assembly.GetType returns null when the name is not found. That disables member
                // visits for this type, just as for a non-driver type.
                CurrentCLRDriverType = CodeGeneratorHost.ClrDriverAssembly.GetType (clrTypeName);
            }
            else
            {
                CurrentCLRDriverType = null;
            }

            base.TraverseChildren (typeDefinition);
        }

        public sealed override void TraverseChildren (IMethodDefinition methodDefinition)
        {
            // Children are traversed before the hook runs, so anything visited beneath this member
            // is handled before VisitDriverMethod sees the member itself.
            base.TraverseChildren (methodDefinition);

            if (CurrentCLRDriverType == null || !IsDriverMethod (methodDefinition))
                return;

            VisitDriverMethod (methodDefinition);
        }

        public sealed override void TraverseChildren (IPropertyDefinition propertyDefinition)
        {
            base.TraverseChildren (propertyDefinition);

            if (CurrentCLRDriverType == null || !IsDriverProperty (propertyDefinition))
                return;

            VisitDriverProperty (propertyDefinition);
        }

        public sealed override void TraverseChildren (IEventDefinition eventDefinition)
        {
            base.TraverseChildren (eventDefinition);

            if (CurrentCLRDriverType == null || !IsDriverEvent (eventDefinition))
                return;

            VisitDriverEvent (eventDefinition);
        }

        /// <summary>
        /// Empty by default; a subclass overrides only the hooks it needs.
        /// </summary>
        protected virtual void VisitDriverMethod (IMethodDefinition methodDefinition)
        {
        }

        protected virtual void VisitDriverProperty (IPropertyDefinition propertyDefinition)
        {
        }

        protected virtual void VisitDriverEvent (IEventDefinition eventDefinition)
        {
        }

        protected bool IsDriverMethod (IMethodDefinition methodDefinition)
        {
            return IsDriverMember (methodDefinition, DriverMethodAttributeType);
        }

        protected bool IsDriverProperty (IPropertyDefinition propertyDefinition)
        {
            return IsDriverMember (propertyDefinition, DriverPropertyAttributeType);
        }

        protected bool IsDriverEvent (IEventDefinition eventDefinition)
        {
            return IsDriverMember (eventDefinition, DriverEventAttributeType);
        }

        private bool IsDriverMember (ITypeDefinitionMember member,
                                     ITypeDefinition requiredAttribute)
        {
            // A member counts only when its declaring type implements the driver-node interface
            // and AttributeHelper.Contains finds the requested attribute among its attributes.
            bool parentIsDriverType = CodeGeneratorHost.CciDriverTypes.ImplementsIDriverNode (member.ContainingTypeDefinition);
            bool hasRequiredAttribute = AttributeHelper.Contains (member.Attributes, requiredAttribute);

            if (parentIsDriverType)
                return hasRequiredAttribute;

            return false;
        }
    }
}
