/*
 * Weaves a check into a property accessor at build time that accepts only values from a discrete
 * set. GenerateCode reads one RangeCheckInfo per model- or family-specific attribute. For each one
 * it emits CIL that may first test the current model or family, then builds an array of the
 * allowed values in a new local. It may then coerce the incoming value up or down, calls IsOneOf,
 * and on failure throws what the error service returns. Entries are chained: a failed model test
 * jumps to the next entry, and a passed check jumps to one shared end label. Virtual members let a
 * derived generator change how the coercion style and allowed values are read and turned into
 * constants.
 */
#region using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ZennoVex.Cil;
using ZennoVex.Cil.Extensions;
using ZennoVex.IviDriver.CodeGenerators.Extensions;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

#endregion

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Generator for the discrete range-check attribute; the sealed GenerateCode fixes the emitted
    /// shape, while the protected virtual members are the points a subclass can change.
    /// </summary>
    class RangeCheckDiscreteAttributeCodeGenerator : RangeCheckCodeGeneratorBase
    {
        /// <summary>
        /// Build-time data for one attribute instance, filled by the factory lambda in
        /// GenerateCode.
        /// </summary>
        private class RangeCheckInfo
        {
            /// <summary>
            /// Model or family the entry applies to; it is passed as a string argument to the model
            /// or family test method.
            /// </summary>
            internal string ModelOrFamilyName;
            /// <summary>
            /// Coercion style already mapped into the local CoercionStyle enum by
            /// GetCodeWeaverCoercionStyle.
            /// </summary>
            internal CoercionStyle CoercsionStyle;
            /// <summary>
            /// Allowed values as returned by GetAllowedValues; their count sizes the emitted array
            /// and each element becomes one emitted constant.
            /// </summary>
            internal IList AllowedValues;
        }

        /// <summary>
        /// Local mirror of the attribute's coercion enum; GetCodeWeaverCoercionStyle matches values
        /// by member name, so these names must match the attribute's names.
        /// </summary>
        [System.Reflection.Obfuscation(ApplyToMembers=false)]
        private enum CoercionStyle
        {
            /// <summary>
            /// No coercion code is emitted; the value is checked as passed in.
            /// </summary>
            None,
            /// <summary>
            /// Selects the driver node method named CoerceUp.
            /// </summary>
            Up,
            /// <summary>
            /// Selects the driver node method named CoerceDown.
            /// </summary>
            Down,
        }

        internal RangeCheckDiscreteAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
        }


        /// <summary>
        /// Metadata view of the attribute type this generator handles, taken from the host's driver
        /// types.
        /// </summary>
        protected override ITypeDefinition CciAttributeType
        {
            get { return this.CodeGeneratorHost.CciDriverTypes.RangeCheckDiscreteAttribute; }
        }

        /// <summary>
        /// Reflection view of the same attribute type; GenerateCode passes it to
        /// GetSortedModelOrFamilyAttributeValues to find the attribute instances on the driver
        /// type.
        /// </summary>
        protected override Type ClrAttributeType
        {
            get { return this.CodeGeneratorHost.ClrDriverTypes.RangeCheckDiscreteAttribute; }
        }

        /// <summary>
        /// Reads the attribute's CoercionStyle property as a boxed Enum; a null result is turned
        /// into CoercionStyle.None by GetCodeWeaverCoercionStyle.
        /// </summary>
        protected virtual Enum GetCoercionStyleFromAttribute(DynamicPropertyAccessor attrProperties)
        {
            return attrProperties.Get<Enum>("CoercionStyle");
        }


        /// <summary>
        /// True means the allowed values and the property are numeric, so the value argument is
        /// loaded by address before ToString is called; a subclass returning false loads it by
        /// value instead.
        /// </summary>
        protected virtual bool AllowedValuesAreNumeric
        {
            get { return true; }
        }

        /// <summary>
        /// Looks up the opcodes and constant conversion for the property type; overridable so a
        /// subclass can supply operations for a type the map does not cover.
        /// </summary>
        protected virtual TypeSpecificOperations GetTypeSpecificOperations(ITypeDefinition typeDef)
        {
            return this.TypeSpecificOperationMap.GetOperations(typeDef);
        }

        /// <summary>
        /// Reads AllowedValues as doubles and sorts them ascending at build time, so the emitted
        /// array is ordered; for example {10, 1, 5} becomes [1, 5, 10].
        /// </summary>
        protected virtual IList GetAllowedValues(DynamicPropertyAccessor attrProperties)
        {
            return attrProperties.Get<IEnumerable<double>>("AllowedValues").OrderBy(value => value).ToList();
        }

        /// <summary>
        /// Converts one allowed value to the constant emitted with LoadConstant; this version casts
        /// the element to double, so a subclass with non-double values must override it.
        /// </summary>
        protected virtual object GetAllowedValueConstant(IList allowedValues, int index, TypeSpecificOperations typeSpecificOpcodes)
        {
            return typeSpecificOpcodes.ConstantFromDouble((double) allowedValues[index]);
        }


        /// <summary>
        /// Emits the check for one accessor, appends all entries into a single operation list
        /// ending with the shared end label, and hands that list to the base class. The value being
        /// checked is argument 1, and it is also the first declared parameter.
        /// </summary>
        protected sealed override void GenerateCode(
            Type clrDriverType,
            MethodBody body,
            List<IOperation> bodyOperations,
            IMethodDefinition method,
            ITypeDefinitionMember memberDef)
        {
            // The object type in the lists contains the code weaver configuration data including default values.
            var propertyDef = memberDef as PropertyDefinition;
            // Leaves the body untouched when the base class rejects this accessor; the code below
            // dereferences propertyDef and so relies on it being set.
            if (!ShouldAccessorBeModified(propertyDef, method))
                return;

            // generatedOperationIndex starts at 0 and rises with every Insert made at it, so it
            // always equals the list count and each Insert acts as an append.
            var generatedOperations = new List<Operation>();
            int generatedOperationIndex = 0;
            // Shared target for every passed check; it is appended once after all entries, so a
            // passing value skips the remaining entries.
            var endLabelOperation = new Operation {OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation};
            var endLabel = new Label(endLabelOperation);
            // Supplies the type-specific pieces used below: ConstantFromDouble, LoadConstant and
            // StoreArrayElement for the property's resolved type.
            var typeSpecificOperations = GetTypeSpecificOperations(propertyDef.Type.ResolvedType);

            // One RangeCheckInfo per attribute instance, in the order produced by
            // GetSortedModelOrFamilyAttributeValues; the emitted checks are tried in that order.
            var rangeCheckList = 
                GetSortedModelOrFamilyAttributeValues(propertyDef, clrDriverType, this.ClrAttributeType,
                (modelOrFamily, attrProperties) => new RangeCheckInfo()
                                                   {
                                                       ModelOrFamilyName = modelOrFamily,
                                                       CoercsionStyle = this.GetCodeWeaverCoercionStyle(attrProperties),
                                                       AllowedValues = GetAllowedValues(attrProperties),
                                                   });

            foreach (RangeCheckInfo rangeCheckInfo in rangeCheckList)
            {
                // Placed after this entry's throw, so a failed model or family test continues with
                // the next entry.
                var nextModelOrFamilyTestOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
                var nextModelOrFamilyTestLabel = new Label(nextModelOrFamilyTestOperation);
                // Start of this entry's failure block, reached when IsOneOf returns false.
                var rangeCheckFailedOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
                var rangeCheckFailedLabel = new Label(rangeCheckFailedOperation);

                var allowedValues = rangeCheckInfo.AllowedValues;
                if (this.AllowedValuesAreNumeric)
                {
                    for (int index = 0; index < allowedValues.Count; ++index)
                    {
                        var allowedValueConstant = typeSpecificOperations.ConstantFromDouble((double)allowedValues[index]);
                    }
                }

                // If there is a model or family test wrap the min/max checks in a check using the current model
                IMethodDefinition modelOrFamilyTest = this.GetFamilyOrModelTestFunction(method, rangeCheckInfo.ModelOrFamilyName);
                // Without a test method no guard is emitted, so this entry's check runs for every
                // model and ends in either the branch to the end or the throw.
                if (modelOrFamilyTest != null)
                {
                    // Branch to the end if it's not the right model or family
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldarg_0,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldstr,
                            Value = rangeCheckInfo.ModelOrFamilyName,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Callvirt,
                            Value = modelOrFamilyTest,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    // Comparing the test result with 0 inverts it, so the following brtrue jumps
                    // to the next entry exactly when the model or family test returned false.
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldc_I4_0,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ceq,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Brtrue,
                            Value = nextModelOrFamilyTestLabel,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                }
                // Save the array of allowed values in a local, which is used by the
                // runtime checks.
                var vectorType = Microsoft.Cci.Immutable.Vector.GetVector(propertyDef.Type.ResolvedType, this.CodeGeneratorHost.MetadataHost.InternFactory);

                // Each entry gets its own local, so an accessor with three attributes gains three
                // array locals.
                var allowedValuesLocal = new Microsoft.Cci.MutableCodeModel.LocalDefinition {Type = vectorType};
                if (body.LocalVariables == null)
                    body.LocalVariables = new List<ILocalDefinition>();
                // There's a bug in the ILGenerator that incorrectly use this for the default property
                // even if not zeroed.
                body.LocalsAreZeroed = true;
                body.LocalVariables.Add(allowedValuesLocal);


                // Emits the creation of an array sized to the allowed-value count and stores it in
                // the local; with zero values the array is empty.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldc_I4,
                        Value = allowedValues.Count,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Newarr,
                        Value = vectorType,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Stloc,
                        Value = allowedValuesLocal,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // Emits one element store per allowed value; for [1, 5, 10] it produces three
                // ldloc, index, constant, store groups filling slots 0, 1 and 2.
                for (int index = 0; index < allowedValues.Count; ++index)
                {
                    // Array reference, index and the type-specific constant form the three stack
                    // operands the element store expects.
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldloc,
                            Value = allowedValuesLocal,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    // index
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldc_I4,
                            Value = index,
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    // Value
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = typeSpecificOperations.LoadConstant,
                            Value = this.GetAllowedValueConstant(allowedValues, index, typeSpecificOperations),
                            Location = SourceDummy.PrimarySourceLocation
                        });

                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = typeSpecificOperations.StoreArrayElement,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                }

                // The coercion option is selected with an attribute setting
                var methodGenericParameters = new ITypeReference[]{this.MethodBaseType, propertyDef.Type, vectorType};
                // Type whose CoerceUp, CoerceDown and IsOneOf methods are bound, with method-base,
                // property and array types as generic arguments.
                var driverNodeType = this.GetDriverNodeMemberContainingType(method.ContainingTypeDefinition.ResolvedType);
                // Only Up and Down emit code; None, or a style that could not be mapped, falls
                // through to the IsOneOf check without coercion.
                switch (rangeCheckInfo.CoercsionStyle)
                {
                    case CoercionStyle.Up:
                    case CoercionStyle.Down:
                        {
                            // Chooses the driver node method by name from the style; Up maps to
                            // CoerceUp and anything else reaching here to CoerceDown.
                            string coercionMethodName = rangeCheckInfo.CoercsionStyle == CoercionStyle.Up
                                                            ? "CoerceUp"
                                                            : "CoerceDown";

                            // Coerce the value using the inline method. The value is in argument 1.
                            var coerceMethod = TypeHelper.GetMethod(driverNodeType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(coercionMethodName),
                                methodGenericParameters);

                            // Pushes this, the current MethodBase, the value and the
                            // allowed-values array as the coercion call's arguments.
                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Ldarg_0,
                                    Location = SourceDummy.PrimarySourceLocation
                                });

                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Call,
                                    Value = this.MethodBaseGetCurrentMethod,
                                    Location = SourceDummy.PrimarySourceLocation
                                });

                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Ldarg_1,
                                    Location = SourceDummy.PrimarySourceLocation
                                });

                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Ldloc,
                                    Value = allowedValuesLocal,
                                    Location = SourceDummy.PrimarySourceLocation
                                });

                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Callvirt,
                                    Value = coerceMethod,
                                    Location = SourceDummy.PrimarySourceLocation
                                });

                            // Writes the coerced result back into the value parameter, so IsOneOf
                            // and the error message below see the coerced value.
                            generatedOperations.Insert(generatedOperationIndex++,
                                new Operation
                                {
                                    OperationCode = OperationCode.Starg,
                                    Value = method.Parameters.First(),
                                    Location = SourceDummy.PrimarySourceLocation
                                });
                        }
                        break;
                }


                // Call the IsOneOf method
                var oneOfMethod = TypeHelper.GetMethod(driverNodeType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("IsOneOf"), methodGenericParameters);

                // Same argument shape as the coercion call: this, current MethodBase, value and
                // array.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldarg_0,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Call,
                        Value = this.MethodBaseGetCurrentMethod,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldarg_1,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldloc,
                        Value = allowedValuesLocal,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Callvirt,
                        Value = oneOfMethod,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // Comparing IsOneOf's result with 0 inverts it, so the brtrue below jumps to the
                // failure block only when the value is not in the set; otherwise the unconditional
                // branch goes to the end label.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldc_I4_0,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ceq,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Brtrue,
                        Value = rangeCheckFailedLabel,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // unconditional branch to the end
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Br,
                        Value = endLabel,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // The range limit failed, throw an error
                generatedOperations.Insert(generatedOperationIndex++, rangeCheckFailedOperation);

                // First argument to the discrete error method is the literal parameter name
                // string.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldstr,
                        Value = "value",
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // Convert the value to a string to display in the error message
                // This can't be null, generic type or pointer for property objects, so
                // we can safely fetch the method this way.
                var toStringMethod = TypeHelper.GetMethod(propertyDef.Type.ResolvedType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("ToString"));

                // For numeric value types ToString is an instance call on a struct, so the
                // argument's address is loaded; otherwise the argument itself is loaded.
                if (this.AllowedValuesAreNumeric)
                {
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldarga,
                            Value = method.Parameters.First(),
                            Location = SourceDummy.PrimarySourceLocation
                        });
                }
                else
                {
                    generatedOperations.Insert(generatedOperationIndex++,
                        new Operation
                        {
                            OperationCode = OperationCode.Ldarg,
                            Value = method.Parameters.First(),
                            Location = SourceDummy.PrimarySourceLocation
                        });
                }

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Call,
                        Value = toStringMethod,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // The error method receives the parameter name, the value as text and the
                // allowed-values array.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Ldloc,
                        Value = allowedValuesLocal,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Call,
                        Value = this.ErrorServiceOutOfRangeDiscreteMethod,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // Throws whatever the error method returned, so that method must return an
                // exception object.
                generatedOperations.Insert(generatedOperationIndex++,
                    new Operation
                    {
                        OperationCode = OperationCode.Throw,
                        Location = SourceDummy.PrimarySourceLocation
                    });

                // Next-entry target, placed after the throw so it is reachable only through a
                // failed model or family test.
                generatedOperations.Insert(generatedOperationIndex++, nextModelOrFamilyTestOperation);
            }

            // Appended after all entries; it is also where execution ends up when no entry's model
            // or family test matched.
            generatedOperations.Insert(generatedOperationIndex++, endLabelOperation);

            // The operation list is complete only at this point, with the end label last, and is
            // passed with the body to the base class helper.
            GenerateConditionalRangeCheckBlock(body, bodyOperations, generatedOperations);
        }

        /// <summary>
        /// Maps the attribute's enum value to the local CoercionStyle by member name, falling back
        /// to None when there is no value or no match.
        /// </summary>
        private CoercionStyle GetCodeWeaverCoercionStyle(DynamicPropertyAccessor attrProperties)
        {
            Enum attributeCoercionStyle = this.GetCoercionStyleFromAttribute(attrProperties);
            // An attribute without a coercion style emits no coercion code.
            if (attributeCoercionStyle == null)
                return CoercionStyle.None;

            // For example, an attribute value named Down parses to CoercionStyle.Down.
            try
            {
                // GetName returns null for a value with no named member, and Enum.Parse then
                // throws; a name missing from CoercionStyle also makes Parse throw.
                string coercionStyleName = Enum.GetName(attributeCoercionStyle.GetType(), attributeCoercionStyle);
                return (CoercionStyle) Enum.Parse(typeof(CoercionStyle), coercionStyleName);
            }
            catch
            {
                // Any mapping failure quietly disables coercion rather than stopping the build.
                return CoercionStyle.None;
            }
        }
    }
}
