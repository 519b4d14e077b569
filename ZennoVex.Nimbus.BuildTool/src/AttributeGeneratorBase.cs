using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using System;
using System.Collections.Generic;
using System.Linq;

abstract class AttributeGeneratorBase : DriverCodeGenerator
{
    protected abstract ITypeDefinition CciAttributeType { get; }
    protected abstract Type ClrAttributeType { get; }

    protected OpCodeTable OpCodeTable { get; private set; }
    protected IMethodDefinition GetMethodDefinition { get; private set; }
    protected IMethodDefinition SetMethodDefinition { get; private set; }

    IPropertyDefinition GetterProperty { get; set; }
    IPropertyDefinition SetterProperty { get; set; }

    internal AttributeGeneratorBase(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
        this.OpCodeTable = new OpCodeTable(codeGeneratorHost);
        this.GetterProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.GetGetterPropertyOwnerClass(), CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓒᓝᒸᓙᓝᓒᓘᓗᓜ")));
        this.SetterProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.GetSetterPropertyOwnerClass(), CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᓒᓗᓐᒮᓗᓊᓋᓕᓎᓍ")));
        // Both lookups use the same method name and are told apart only by the argument lists from
        // GetGetArgTypes and GetSetArgTypes.
        this.GetMethodDefinition = TypeHelper.GetMethod(CodeGeneratorHost.CciDriverTypes.GetCustomParameterModifiersAttributeClass(), CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒸᓞᓝᒸᓏᒻᓊᓗᓐᓎ")), GetGetArgTypes());
        this.SetMethodDefinition = TypeHelper.GetMethod(CodeGeneratorHost.CciDriverTypes.GetCustomParameterModifiersAttributeClass(), CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒸᓞᓝᒸᓏᒻᓊᓗᓐᓎ")), GetSetArgTypes());
    }

    ITypeReference[] GetGetArgTypes()
    {
        return new ITypeReference[] {
                                        CodeGeneratorHost.MsCorLib.SystemString,
                                        CodeGeneratorHost.MsCorLib.SystemString,
                                        CodeGeneratorHost.MsCorLib.SystemFloat64,
                                        CodeGeneratorHost.MsCorLib.SystemFloat64,
                                        CodeGeneratorHost.MsCorLib.SystemBoolean,
                                        CodeGeneratorHost.MsCorLib.SystemBoolean,
                                    };
    }

    ITypeReference[] GetSetArgTypes()
    {
        return new ITypeReference[] {
                                        CodeGeneratorHost.MsCorLib.SystemString,
                                        CodeGeneratorHost.MsCorLib.SystemString,
                                        CodeGeneratorHost.MsCorLib.SystemArray
                                    };
    }

    /// <summary>
    /// Returns null when no property of that name exists, so callers that dereference Getter need
    /// the property to be present.
    /// </summary>
    static IPropertyDefinition GetProperty(ITypeDefinition hostType, IName propertyName)
    {
        return hostType.GetMembersNamed(propertyName, true).OfType<IPropertyDefinition>().FirstOrDefault();
    }

    /// <summary>
    /// Accepts a method only when it is the resolved setter of a non-static property whose type
    /// passes IsSupportedType.
    /// </summary>
    protected bool IsSupportedSetter(IPropertyDefinition property, IMethodDefinition method)
    {
        if (property == null)
            return false;

        if (PropertyExtensions.IsStaticProperty(property))
            return false;

        if (property.Setter == null)
            return false;

        // Reference comparison of the resolved definitions. A getter or an unrelated method with
        // the same property is rejected.
        if (property.Setter.ResolvedMethod != method)
            return false;

        return IsSupportedType(property.Type.ResolvedType);
    }

    /// <summary>
    /// Numeric types only by default. Derived generators may widen or narrow this.
    /// </summary>
    protected virtual bool IsSupportedType(ITypeDefinition typeDef)
    {
        return OpCodeTable.IsNumericType(typeDef);
    }

    protected void InjectAccessorCall(MethodBody methodBody, List<IOperation> operations, List<Operation> attributeOps)
    {
        var i = 0;
        // The state property is looked up on the driver base type, not on the declaring type
        // itself.
        var containerType = FindDriverBaseType(methodBody.MethodDefinition.ContainingTypeDefinition.ResolvedType);
        var stateName = GetProperty(containerType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒼᓎᓜᓜᓒᓘᓗ")));
        // Captured before any insertion, so the branch lands on the setter's original first
        // instruction. An empty operations list throws here.
        var branchTarget = new OperationHolder(operations[0]);
        // Loads this as the instance for the Callvirt that follows, which is why static properties
        // are excluded.
        Operation ldarg0 = new Operation
        {
            OperationCode = OperationCode.Ldarg_0,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, ldarg0);
        Operation getStateName = new Operation
        {
            OperationCode = OperationCode.Callvirt,
            Value = stateName.Getter.ResolvedMethod,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, getStateName);
        Operation callGetterAccessor = new Operation
        {
            OperationCode = OperationCode.Call,
            Value = this.GetterProperty.Getter.ResolvedMethod,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, callGetterAccessor);

        Operation callSetterAccessor = new Operation
        {
            OperationCode = OperationCode.Call,
            Value = this.SetterProperty.Getter.ResolvedMethod,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, callSetterAccessor);
        Operation ldca_i4_0 = new Operation
        {
            OperationCode = OperationCode.Ldc_I4_0,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, ldca_i4_0);
        // Compares the value on the stack with zero. A zero result makes this push 1, so Brtrue
        // skips attributeOps and jumps straight to the original code. Any nonzero value falls
        // through into attributeOps first.
        Operation ceq = new Operation
        {
            OperationCode = OperationCode.Ceq,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, ceq);
        Operation brTrue = new Operation
        {
            OperationCode = OperationCode.Brtrue,
            Value = branchTarget,
            Location = SourceDummy.PrimarySourceLocation
        };
        operations.Insert(i++, brTrue);
        // attributeOps go between the branch and the original code, so they run only on the
        // fall-through path and then continue into the original body.
        operations.InsertRange(i++, attributeOps);
        // Leaves headroom on the evaluation stack for the values pushed by the injected sequence
        // on top of the original body's depth.
        methodBody.MaxStack += 2;
    }
}
