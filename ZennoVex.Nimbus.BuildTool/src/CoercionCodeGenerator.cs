/*
 * Adds allowed-value checks, with optional coercion, to the start of property setters. For each
 * allowed-values attribute on the property, it emits IL that builds an array of the allowed
 * constants and may call an Up or Down coercion helper that overwrites the incoming value. It then
 * calls a validation helper and throws on failure. When a block validates, control jumps to one
 * shared end marker, so later attribute blocks are skipped. GenerateCode gathers all new
 * operations in one list and hands it to WriteOutBody; the virtual members let subclasses change
 * how values are read, typed and emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using MCM = Microsoft.Cci.MutableCodeModel;
using Vector = Microsoft.Cci.Immutable.Vector;


/// <summary>
/// Generator for the allowed-values attribute; base-class hooks supply the setter and the attribute
/// instances, and this class supplies the IL for each instance.
/// </summary>
internal class CoercionCodeGenerator : AttributeGeneratorBase
{
    internal CoercionCodeGenerator(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost) { }

    /// <summary>
    /// The metadata-side attribute type handled by this generator; ClrAttributeType below is the
    /// runtime-side twin used when collecting attribute instances.
    /// </summary>
    protected override ITypeDefinition CciAttributeType
    {
        get { return CodeGeneratorHost.CciDriverTypes.AllowedValuesAttribute; }
    }

    /// <summary>
    /// Passed to CollectModelAttributes so each instance on the property yields one
    /// AllowedValueInfo.
    /// </summary>
    protected override Type ClrAttributeType
    {
        get { return CodeGeneratorHost.ClrDriverTypes.AllowedValuesAttribute; }
    }

    /// <summary>
    /// Returns the attribute's style as a plain Enum so that any enum type works; GetCoercionStyle
    /// maps it onto CoercionStyle by member name.
    /// </summary>
    protected virtual Enum GetCoercionStyleFromAttribute(AttributeReader attrProperties)
    {
        return attrProperties.GetValue<Enum>(StringDecoder.Decode("ᒬᓘᓎᓛᓌᓒᓘᓗᒼᓝᓢᓕᓎ"));
    }

    /// <summary>
    /// When false, the error path loads the setter argument by value instead of by address.
    /// </summary>
    protected virtual bool AllowedValuesAreNumeric
    {
        get { return true; }    // base implementation assumes numeric allowed values
    }

    /// <summary>
    /// The returned row supplies the value converter, the load-constant opcode and the
    /// store-element opcode for the property's type.
    /// </summary>
    protected virtual OpCodeRow GetTypeSpecificOperations(ITypeDefinition typeDef)
    {
        return CodeGeneratorHost.GetTypeSpecificOperations(typeDef);
    }

    /// <summary>
    /// Reads the values as doubles and returns them sorted ascending, e.g. {5, 1, 3} becomes [1, 3,
    /// 5]; a null sequence makes OrderBy throw ArgumentNullException.
    /// </summary>
    protected virtual IList GetAllowedValues(AttributeReader attrProperties)
    {
        var values = attrProperties.GetValue<IEnumerable<double>>(StringDecoder.Decode("ᒪᓕᓕᓘᓠᓎᓍᒿᓊᓕᓞᓎᓜ"));
        return values.OrderBy(v => v).ToList();     // important to order them
    }


    /// <summary>
    /// Widens the stored value to double, then runs the type's converter to get the constant for
    /// the load opcode, e.g. an int property's value 3 goes in as 3.0.
    /// </summary>
    protected virtual object GetAllowedValueConstant(IList allowedValues, int index, OpCodeRow typeSpecificOpcodes)
    {
        return typeSpecificOpcodes.GetConverter()(Convert.ToDouble(allowedValues[index]));
    }

    /// <summary>
    /// Returns without change for anything IsSupportedSetter rejects. Per attribute instance it
    /// appends: an optional enable test, the array build, an optional coercion call, the validation
    /// call with its branches, the throw path, and a skip marker. After all instances it appends
    /// one shared end marker.
    /// </summary>
    protected sealed override void GenerateCode(Type clrDriverType, MCM.MethodBody body, List<IOperation> bodyOperations,
                                                IMethodDefinition method, ITypeDefinitionMember memberDef)
    {
        var propertyDef = memberDef as MCM.PropertyDefinition;
        if (!IsSupportedSetter(propertyDef, method))
            return;

        // ops starts empty, so every Insert at opsAddedAtBeginning lands at the end; the list
        // grows in emission order.
        List<MCM.Operation> ops = new List<MCM.Operation>();    // new ops we are building as we go

        IOperation first = body.Operations[0];
        // Nop that closes all validation; each element's success branch targets it through
        // firstOpRef, so passing one element skips the rest.
        MCM.Operation firstOp = new MCM.Operation() { OperationCode = OperationCode.Nop,
                                                      Location = SourceDummy.PrimarySourceLocation };
        OperationHolder firstOpRef = new OperationHolder(firstOp);  // reference to new first operation (added below)

        // Insert position and count of generated operations; it must be incremented on each Insert
        // or operations would land out of order.
        int opsAddedAtBeginning = 0;                            // index of new code => need next available
        OpCodeRow typeSpecificOpcodes = GetTypeSpecificOperations(propertyDef.Type.ResolvedType);
        // Each attribute instance becomes one independent block, with its own array local and its
        // own branch targets.
        foreach (var element in CollectModelAttributes<AllowedValueInfo>(propertyDef, clrDriverType, ClrAttributeType,
                                                                         new AttributeFactory<AllowedValueInfo>(CreateAllowedValueInfo)))
        {
            // Nop placed at the very end of this element's block; the enable test jumps here to
            // skip the whole block.
            MCM.Operation firstOpOfElement = new MCM.Operation() { OperationCode = OperationCode.Nop,
                                                                   Location = SourceDummy.PrimarySourceLocation };
            OperationHolder firstOpOfElementRef = new OperationHolder(firstOpOfElement);    // reference to first op of element decision (added below)

            // Nop placed right before the error path; a failed validation jumps here.
            MCM.Operation lastOpOfElement = new MCM.Operation() { OperationCode = OperationCode.Nop,
                                                                  Location = SourceDummy.PrimarySourceLocation };
            OperationHolder lastOpOfElementRef = new OperationHolder(lastOpOfElement);      // reference to last op of element decision (added below)

            // allowed values list can be numeric or string. If it's not numeric, do not apply the value constant.
            var valuesList = element.AllowedValues;
            if (AllowedValuesAreNumeric)
            {
                for (int index = 0; index < valuesList.Count; ++index)
                {
                    var value = typeSpecificOpcodes.GetConverter()(Convert.ToDouble(valuesList[index]));
                }
            }

            // No accessor means no enable test, so the block always runs.
            IMethodDefinition accessorMethod = GetAccessorMethod(method, element.Name);
            bool createElementCode = (accessorMethod != null);

            if (createElementCode)
            {
                // Emits this.accessor(name) == 0 and branches to the skip marker, e.g. an accessor
                // returning false gives 0 == 0, which is true, so the element is skipped.
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldarg_0,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldstr,
                                                                        Value = element.Name,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Callvirt,
                                                                        Value = accessorMethod,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldc_I4_0,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ceq,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Brtrue,
                                                                        Value = firstOpOfElementRef,
                                                                        Location = SourceDummy.PrimarySourceLocation });
            }

            // Single-dimension array of the property's own type, matching the second parameter of
            // the helpers looked up below.
            Vector allowedValuesArray = Vector.GetVector(propertyDef.Type.ResolvedType, CodeGeneratorHost.MetadataHost.InternFactory);
            MCM.LocalDefinition allowedValuesArrayVar = new MCM.LocalDefinition() { Type = allowedValuesArray };
            // Each element adds another local; the zeroed flag asks the runtime to zero-initialise
            // all locals.
            if (body.LocalVariables == null)
                body.LocalVariables = new List<ILocalDefinition>();
            body.LocalsAreZeroed = true;
            body.LocalVariables.Add(allowedValuesArrayVar);

            // new T[count] stored in the element's local; an empty list still builds a zero-length
            // array.
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldc_I4,
                                                                    Value = valuesList.Count,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Newarr,
                                                                    Value = allowedValuesArray,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Stloc,
                                                                    Value = allowedValuesArrayVar,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            // For values [1, 5] this emits arr[0] = 1 and arr[1] = 5, each as ldloc, index, typed
            // constant and typed store.
            for (int index = 0; index < valuesList.Count; ++index)
            {
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldloc,
                                                                        Value = allowedValuesArrayVar,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldc_I4,
                                                                        Value = index,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = typeSpecificOpcodes.GetLoadConstantOpCode(),
                                                                        Value = GetAllowedValueConstant(valuesList, index, typeSpecificOpcodes),
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = typeSpecificOpcodes.GetStoreElementOpCode(),
                                                                        Location = SourceDummy.PrimarySourceLocation });
            }

            // The coercion and validation helpers are looked up by this exact signature on the
            // driver base type, so it must match (property type, property-type array).
            ITypeReference[] argTypes = new ITypeReference[] { propertyDef.Type, allowedValuesArray };
            ITypeDefinition builtInValidationTypeCci = FindDriverBaseType(method.ContainingTypeDefinition.ResolvedType);

            // if element indicates coercion, generate code to coerce values
            CoercionStyle coercionStyle = element.Style;
            // Style None, or any style that failed to map, skips coercion and goes straight to
            // validation.
            if (coercionStyle == CoercionStyle.Up || coercionStyle == CoercionStyle.Down)
            {
                // The helper name depends only on the style; it is resolved with argTypes, so a
                // signature mismatch finds no method.
                string coercionMethodName = (coercionStyle == CoercionStyle.Up) ? StringDecoder.Decode("ᒬᓘᓎᓛᓌᓎᒾᓙ")
                                                                                : StringDecoder.Decode("ᒬᓘᓎᓛᓌᓎᒭᓘᓠᓗ");
                IMethodDefinition coercionMethodCci = TypeHelper.GetMethod(builtInValidationTypeCci,
                                                                           CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(coercionMethodName),
                                                                           argTypes);
                // call coercion method
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldarg_0,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                // Loads this, then calls GetDriverMethodDefinition on it to get the receiver for
                // the virtual helper call.
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Call,
                                                                        Value = GetDriverMethodDefinition(),
                                                                        Location = SourceDummy.PrimarySourceLocation });

                // In an instance setter, argument 1 is the incoming value; it and the array are
                // the helper's two arguments.
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldarg_1,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldloc,
                                                                        Value = allowedValuesArrayVar,
                                                                        Location = SourceDummy.PrimarySourceLocation });
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Callvirt,
                                                                        Value = coercionMethodCci,
                                                                        Location = SourceDummy.PrimarySourceLocation });

                // Overwrites the setter's value parameter with the coerced result, so validation
                // and the original setter body see the coerced value.
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Starg,
                                                                        Value = method.Parameters.First(),
                                                                        Location = SourceDummy.PrimarySourceLocation });
            }

            // Validation uses the same receiver and arguments as coercion and runs after it.
            IMethodDefinition validationMethodCci = TypeHelper.GetMethod(builtInValidationTypeCci,
                                                                         CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓜᒸᓗᓎᒸᓏ")),
                                                                         argTypes);
            // call validation method
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldarg_0,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Call,
                                                                    Value = GetDriverMethodDefinition(),
                                                                    Location = SourceDummy.PrimarySourceLocation });

            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldarg_1,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldloc,
                                                                    Value = allowedValuesArrayVar,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Callvirt,
                                                                    Value = validationMethodCci,
                                                                    Location = SourceDummy.PrimarySourceLocation });

            // Compares the helper's result with 0: a zero result jumps to the error path, anything
            // else falls through to the branch to the shared end marker.
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldc_I4_0,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ceq,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Brtrue,
                                                                    Value = lastOpOfElementRef,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Br,
                                                                    Value = firstOpRef,
                                                                    Location = SourceDummy.PrimarySourceLocation });

            // Target of the failure branch; the error path follows it.
            ops.Insert(opsAddedAtBeginning++, lastOpOfElement);

            // First piece of data for the throw path, loaded before the formatted value and the
            // array.
            MCM.Operation errorStringOp = new MCM.Operation() { OperationCode = OperationCode.Ldstr,
                                                                Value = StringDecoder.Decode("ᓟᓊᓕᓞᓎ"),
                                                                Location = SourceDummy.PrimarySourceLocation };
            ops.Insert(opsAddedAtBeginning++, errorStringOp);

            // call method that generates error from allowed value list
            IMethodDefinition hostErrorMethodCci = TypeHelper.GetMethod(propertyDef.Type.ResolvedType,
                                                                        CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒽᓘᒼᓝᓛᓒᓗᓐ")),
                                                                        new ITypeReference[0]);
            // Numeric properties are value types, so calling the parameterless instance method on
            // the value needs the argument's address; otherwise the value itself is loaded.
            if (AllowedValuesAreNumeric)
            {
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() {
                                        OperationCode = OperationCode.Ldarga,
                                        Value = method.Parameters.First(),
                                        Location = SourceDummy.PrimarySourceLocation
                });
            }
            else
            {
                ops.Insert(opsAddedAtBeginning++, new MCM.Operation() {
                                        OperationCode = OperationCode.Ldarg,
                                        Value = method.Parameters.First(),
                                        Location = SourceDummy.PrimarySourceLocation
                });
            }
            // Calls the parameterless method found on the property type, using the value or
            // address loaded above.
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Call,
                                                                    Value = hostErrorMethodCci,
                                                                    Location = SourceDummy.PrimarySourceLocation });

            // The string, the method result and the array are the arguments of the call below,
            // whose result is thrown.
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Ldloc,
                                                                    Value = allowedValuesArrayVar,
                                                                    Location = SourceDummy.PrimarySourceLocation });
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Call,
                                                                    Value = GetAllowedValuesPropertyCci(),
                                                                    Location = SourceDummy.PrimarySourceLocation });

            // Ends the failure path; execution never falls into the skip marker from here.
            ops.Insert(opsAddedAtBeginning++, new MCM.Operation() { OperationCode = OperationCode.Throw,
                                                                    Location = SourceDummy.PrimarySourceLocation });

            // Skip marker for this element; control reaches it only from the enable test, then
            // goes on to the next element's code.
            ops.Insert(opsAddedAtBeginning++, firstOpOfElement);
        }

        // Success branches from every element land here, and so does a skipped final element.
        ops.Insert(opsAddedAtBeginning++, firstOp);     // this marks the actual end of validation
        // Hands the generated list, the original body and its operations to the base class to
        // produce the final setter body.
        WriteOutBody(body, bodyOperations, ops);
    }

    /// <summary>
    /// Maps by name, not by number: a source member named Up becomes CoercionStyle.Up whatever its
    /// value. A null style, an undefined value (GetName gives null, so Parse throws) or a name not
    /// found here all give None.
    /// </summary>
    private CoercionStyle GetCoercionStyle(AttributeReader attrProperties)
    {
        Enum style = GetCoercionStyleFromAttribute(attrProperties);
        if (style == null)
            return CoercionStyle.None;

        try
        {
            string styleName = Enum.GetName(style.GetType(), style);
            return (CoercionStyle)Enum.Parse(typeof(CoercionStyle), styleName);
        }
        catch
        {
            return CoercionStyle.None;
        }
    }

    /// <summary>
    /// Factory passed to CollectModelAttributes; name is the element name used by the enable test
    /// in GenerateCode.
    /// </summary>
    private AllowedValueInfo CreateAllowedValueInfo(string name, AttributeReader attrProperties)
    {
        AllowedValueInfo info = new AllowedValueInfo();
        info.Name = name;
        info.Style = GetCoercionStyle(attrProperties);
        info.AllowedValues = GetAllowedValues(attrProperties);
        return info;
    }

    /// <summary>
    /// One attribute instance: the name for the accessor test, the style, and the sorted allowed
    /// values.
    /// </summary>
    private class AllowedValueInfo
    {
        internal string Name;
        internal CoercionStyle Style;
        internal IList AllowedValues;
    }

    /// <summary>
    /// The member names must match those of the attribute's enum, because GetCoercionStyle parses
    /// by name.
    /// </summary>
    private enum CoercionStyle
    {
        None = 0,
        Up = 1,
        Down = 2,
    }
}
