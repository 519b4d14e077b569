/*
 * Weaves a minimum/maximum check into a property accessor at build time. GenerateCode reads one
 * RangeCheckInfo per model- or family-specific attribute and turns the limits into type-specific
 * constants. For each entry whose limits both convert, it emits an optional model or family test
 * and two branch comparisons against the value argument. A failure block then throws what the
 * error service returns for the value, both limits and both inclusivity flags. Entries are chained
 * through per-entry next labels and one shared end label, and the finished list goes to the base
 * class helper.
 */
#region using
using System;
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
    /// Generator for the min/max range-check attribute; unlike the discrete generator it is sealed
    /// and has no overridable hooks.
    /// </summary>
    internal sealed class RangeCheckMinMaxAttributeCodeGenerator : RangeCheckCodeGeneratorBase
    {
        /// <summary>
        /// Build-time limits of one attribute instance, filled by the factory lambda in
        /// GenerateCode.
        /// </summary>
        private class RangeCheckInfo
        {
            /// <summary>
            /// Model or family the limits apply to; passed as a string to the model or family test
            /// method.
            /// </summary>
            internal string ModelOrFamilyName;
            /// <summary>
            /// Limits are read as doubles and converted to the property's type through
            /// ConstantFromDouble.
            /// </summary>
            internal double Min;
            internal double Max;
            /// <summary>
            /// True means a value equal to the limit is accepted; each flag picks the branch opcode
            /// and is also passed to the error method as 1 or 0.
            /// </summary>
            internal bool MinInclusive;
            internal bool MaxInclusive;
        }


        internal RangeCheckMinMaxAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
        }

        /// <summary>
        /// Metadata view of the min/max attribute type from the host's driver types.
        /// </summary>
        protected sealed override ITypeDefinition CciAttributeType
        {
            get { return this.CodeGeneratorHost.CciDriverTypes.RangeCheckMinMaxAttribute; }
        }

        /// <summary>
        /// Reflection view of the attribute type, used to find attribute instances on the driver
        /// type.
        /// </summary>
        protected sealed override Type ClrAttributeType
        {
            get { return this.CodeGeneratorHost.ClrDriverTypes.RangeCheckMinMaxAttribute; }
        }

        /// <summary>
        /// Emits the limit checks for one accessor; the checked value is argument 1, which is also
        /// the first declared parameter.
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

            // Leaves the body untouched when the base class rejects this accessor; code below
            // dereferences propertyDef.
            if (!this.ShouldAccessorBeModified(propertyDef, method))
                return;

            // generatedOperationIndex always equals the list count, so each Insert at it appends.
            var generatedOperations = new List<Operation>();
            int generatedOperationIndex = 0;
            // Shared target for a value that passed an entry's limits; appended once after all
            // entries.
            var endLabelOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            var endLabel = new Label(endLabelOperation);
            // Supplies ConstantFromDouble, LoadConstant and the four branch opcodes for the
            // property's resolved type.
            var typeSpecificOperations = this.TypeSpecificOperationMap.GetOperations(propertyDef.Type.ResolvedType);

            // Reads Min, Max, MinInclusive and MaxInclusive from each attribute instance, in the
            // order produced by GetSortedModelOrFamilyAttributeValues.
            var rangeCheckList = 
                GetSortedModelOrFamilyAttributeValues(
                    propertyDef,
                    clrDriverType,
                    this.ClrAttributeType,
                    (modelOrFamily, attrProperties) => new RangeCheckInfo()
                                                       {
                                                           ModelOrFamilyName = modelOrFamily,
                                                           Min = attrProperties.Get<double>("Min"),
                                                           Max = attrProperties.Get<double>("Max"),
                                                           MinInclusive = attrProperties.Get<bool>("MinInclusive"),
                                                           MaxInclusive = attrProperties.Get<bool>("MaxInclusive"),
                                                       });

            foreach (RangeCheckInfo rangeCheckInfo in rangeCheckList)
            {
                // Placed after this entry's throw so a failed model or family test moves on to the
                // next entry.
                var nextModelOrFamilyTestOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
                var nextModelOrFamilyTestLabel = new Label(nextModelOrFamilyTestOperation);

                var minConstant = typeSpecificOperations.ConstantFromDouble(rangeCheckInfo.Min);

                // A null constant means the limit could not be turned into a constant of the
                // property type; the whole entry is then skipped and emits nothing.
                if(minConstant != null)
                {
                    var maxConstant = typeSpecificOperations.ConstantFromDouble(rangeCheckInfo.Max);
                    if(maxConstant != null)
                    {
                        // Each branch jumps to the failure block; with Min 0 inclusive,
                        // branch-less-than lets 0 pass, while exclusive uses less-than-or-equal so
                        // 0 fails.
                        var minBranchOpCode = rangeCheckInfo.MinInclusive ? typeSpecificOperations.BranchLessThan : typeSpecificOperations.BranchLessThanOrEqual;
                        // With Max 10 inclusive, branch-greater-than lets 10 pass; exclusive uses
                        // greater-than-or-equal so 10 fails.
                        var maxBranchOpCode = rangeCheckInfo.MaxInclusive ? typeSpecificOperations.BranchGreaterThan : typeSpecificOperations.BranchGreaterThanOrEqual;

                        // Start of this entry's failure block, reached by either limit branch.
                        var rangeCheckFailedOperation = new Operation { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
                        var rangeCheckFailedLabel = new Label(rangeCheckFailedOperation);

                        // If there is a model or family test wrap the min/max checks in a check using the current model
                        IMethodDefinition modelOrFamilyTest = this.GetFamilyOrModelTestFunction(method, rangeCheckInfo.ModelOrFamilyName);
                        // Without a test method the limits apply to every model, and later entries
                        // are reached only through the end label skipping them.
                        if(modelOrFamilyTest != null)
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

                            // Comparing the test result with 0 inverts it, so brtrue jumps to the
                            // next entry only when the model or family test returned false.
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

                        // Value and min constant are pushed, and the min branch consumes both; the
                        // max check reloads the value because branches pop their operands.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldarg_1,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = typeSpecificOperations.LoadConstant,
                                Value = minConstant,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Min limit check - this part of the conditional check
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = minBranchOpCode,
                                Value = rangeCheckFailedLabel,
                                Location = SourceDummy.PrimarySourceLocation
                            });


                        // Load value argument
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldarg_1,
                                Location = SourceDummy.PrimarySourceLocation
                            });
                       
                        // Load the constant of the max value
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = typeSpecificOperations.LoadConstant,
                                Value = maxConstant,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Max limit check - this is the other part of the conditional check
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = maxBranchOpCode,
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

                        // First error-method argument is the literal parameter name string.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldstr,
                                Value = "value",
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Convert the value to a string to display in the error message
                        // This can't be null, generic type or pointer for propery objects, so
                        // we can safely fetch the method this way.
                        var toStringMethod = TypeHelper.GetMethod(propertyDef.Type.ResolvedType, this.CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("ToString"));

                        // The value's address is loaded so ToString can be called as an instance
                        // method on the value-type argument.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldarga,
                                Value = method.Parameters.First(),
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Call,
                                Value = toStringMethod,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Limits are passed as doubles as read from the attribute, not as the
                        // converted type-specific constants.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldc_R8,
                                Value = rangeCheckInfo.Min,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldc_R8,
                                Value = rangeCheckInfo.Max,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Inclusivity flags are passed as integer 1 or 0.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldc_I4,
                                Value = rangeCheckInfo.MinInclusive ? 1 : 0,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Ldc_I4,
                                Value = rangeCheckInfo.MaxInclusive ? 1 : 0,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Called with parameter name, value text, min, max, minInclusive and
                        // maxInclusive in that order.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Call,
                                Value = this.ErrorServiceOutOfRangeMinMaxMethod,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Throws the object the error method returned.
                        generatedOperations.Insert(generatedOperationIndex++,
                            new Operation
                            {
                                OperationCode = OperationCode.Throw,
                                Location = SourceDummy.PrimarySourceLocation
                            });

                        // Next-entry target, reachable only through a failed model or family test.
                        generatedOperations.Insert(generatedOperationIndex++, nextModelOrFamilyTestOperation);
                    }
                }
            }

            // Appended after all entries; a value that passed, or matched no entry's model or
            // family test, ends here.
            generatedOperations.Insert(generatedOperationIndex++, endLabelOperation);

            // Hands the body, its operation list and the finished generated list to the base class
            // helper.
            this.GenerateConditionalRangeCheckBlock(body, bodyOperations, generatedOperations);

        }
    }
}
