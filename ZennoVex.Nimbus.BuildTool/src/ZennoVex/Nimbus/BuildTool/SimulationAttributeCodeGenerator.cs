/*
 * Weaves simulation behaviour into driver property accessors at build time, using the CCI mutable
 * code model. For each non-static property, GenerateCode reads the simulation attribute's
 * per-model or per-family entries. For every entry whose mode is not Manual, it emits a guarded
 * block: getters return a constant default or a cached last value, and setters store the value
 * into the cache. The blocks are collected into a separate list.
 * GenerateConditionalSimulationBlock then puts them in front of the accessor body, behind a check
 * of the session's SimulationEnabled option, so with simulation off the original code runs
 * unchanged. Each block ends in ret, and a block whose model test fails jumps past itself, so the
 * original body runs only when no block applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZennoVex.Cil.Extensions;
using ZennoVex.IviDriver.CodeGenerators;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using MethodBody = Microsoft.Cci.MutableCodeModel.MethodBody;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    internal sealed class SimulationAttributeCodeGenerator : ModelSpecificCodeGeneratorBase
    {
        /// <summary>
        /// Mapped from the attribute's own mode enum by member name in GetCodeWeaverSimulationMode,
        /// so these names must stay equal to that enum's names; an attribute mode with no matching
        /// name here is treated as Manual.
        /// </summary>
        [ObfuscationAttribute(ApplyToMembers=false)]
        private enum SimulationMode
        {
            Manual, ConstantValue, LastValue
        }
        
        /// <summary>
        /// One entry of the simulation attribute for one model or family name, as built by the
        /// lambda in GenerateCode.
        /// </summary>
        private class SimulationInfo
        {
            internal string ModelOrFamilyName;
            internal SimulationMode Mode;
            /// <summary>
            /// Raw text of the attribute's Default property; in getters
            /// SimulationAttributeGetDefaultValueGenerator turns it into a value of the property
            /// type.
            /// </summary>
            internal string DefaultValue;
        }
        
        /// <summary>
        /// Resolved once in the constructor and shared by every accessor processed;
        /// GenerateConditionalSimulationBlock calls its getter, and then the SimulationEnabled
        /// getter, to read Session.InitOptions.SimulationEnabled.
        /// </summary>
        private IPropertyDefinition SessionInitOptionsProperty
        {
            get; set;
        }
        
        private IPropertyDefinition InitOptionsSimulationEnabledProperty
        {
            get; set;
        }
        
        private IMethodDefinition GetTypeFromHandle
        {
            get; set;
        }
        
        private ITypeDefinition SystemObjectType
        {
            get; set; 
        }
        
        /// <summary>
        /// Managed pointer to System.Object (an object&amp; parameter type), used as the signature
        /// that selects the GetCacheValue overload taking ref object.
        /// </summary>
        private Microsoft.Cci.Immutable.ManagedPointerType SystemObjectRefType
        {
            get; set;
        }
        
        internal SimulationAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
            // GetProperty yields null when no property has this name;
            // GenerateConditionalSimulationBlock reads the Getter of these properties.
            SessionInitOptionsProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.SessionInfoClass, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InitOptions"));
            InitOptionsSimulationEnabledProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.InitOptionsClass, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("SimulationEnabled"));

            GetTypeFromHandle = TypeHelper.GetMethod(CodeGeneratorHost.MsCorLib.SystemType.ResolvedType,
                codeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetTypeFromHandle"),
                codeGeneratorHost.MsCorLib.GetType("System", "RuntimeTypeHandle").ResolvedType);

            SystemObjectType = CodeGeneratorHost.MsCorLib.SystemObject.ResolvedType;
            // Built from SystemObjectType through the host's InternFactory; see
            // SystemObjectRefType.
            SystemObjectRefType = Microsoft.Cci.Immutable.ManagedPointerType.GetManagedPointerType(SystemObjectType, CodeGeneratorHost.MetadataHost.InternFactory);
        }

        private ITypeDefinition CciAttributeType
        {
            get
            {
                return CodeGeneratorHost.CciDriverTypes.SimulationAttribute;
            }
        }
        
        private Type ClrAttributeType
        {
            get
            {
                return CodeGeneratorHost.ClrDriverTypes.SimulationAttribute;
            }
        }
        
        /// <summary>
        /// Builds all simulation blocks for one accessor into a separate list and splices them in
        /// only if at least one block produced code. With entries for models A and B, the spliced
        /// result is: [simulation-enabled check] [test A, skip to L2a] [A's code … ret] L2a [test
        /// B, skip to L2b] [B's code … ret] L2b, then label1 Nop, then the original body.
        /// </summary>
        protected sealed override void GenerateCode(Type clrDriverType, MethodBody body, List<IOperation> bodyOperations, IMethodDefinition method, ITypeDefinitionMember memberDef)
        {
            // The as cast gives null when the member is not a property, and
            // ShouldAccessorBeModified then returns false.
            var property = memberDef as PropertyDefinition;
            if (!ShouldAccessorBeModified(property, method))
            {
                return;
            }

            // indexer always equals operations.Count here, so each Insert(indexer++, …) appends in
            // order; InstrumentGetter and InstrumentSetter take it by ref to keep appending at the
            // same position.
            List<Operation> operations = new List<Operation>();
            var firstOp = body.Operations[0];
            var indexer = 0;
            bool operationsModified = false;
            Operation label1Op = new Operation()
            {
                OperationCode = OperationCode.Nop,
                Location = SourceDummy.PrimarySourceLocation
            };
            var label1Lbl = new ZennoVex.Cil.Extensions.Label(label1Op);
            
            // The lambda turns each model or family entry into a SimulationInfo; entries are
            // handled in the order returned, and at run time the first entry whose test passes
            // returns from the accessor.
            var capturedSimAttributes = GetSortedModelOrFamilyAttributeValues<SimulationInfo>(property, clrDriverType, ClrAttributeType,
                (modelOrFamily, attrProperties) =>
                {
                    return new SimulationInfo
                            {
                                ModelOrFamilyName = modelOrFamily ,
                                Mode = GetCodeWeaverSimulationMode(attrProperties),
                                DefaultValue = attrProperties.Get<string>("Default")
                            };
                });

            foreach (SimulationInfo simInfo in capturedSimAttributes)
            {
                var label2Op = new Operation()
                {
                    OperationCode = OperationCode.Nop,
                    Location = SourceDummy.PrimarySourceLocation
                };
                var label2Lbl = new ZennoVex.Cil.Extensions.Label(label2Op);

                var defaultValue = simInfo.DefaultValue;
                var modelOrFamily = simInfo.ModelOrFamilyName;
                var mode = simInfo.Mode;
                
                // Manual entries emit no code, so the original accessor body handles them.
                if (mode != SimulationMode.Manual)
                {
                    bool isGetter = method == property.Getter;
                    // Setters are instrumented only for LastValue, since a ConstantValue getter
                    // never reads a stored value; a ConstantValue setter keeps its original code.
                    bool isSetter = method == property.Setter && mode == SimulationMode.LastValue;
                    
                    IMethodDefinition isModelOrFamilyCheckMethod = null;
                    if( isGetter || isSetter )
                    {
                        isModelOrFamilyCheckMethod = GetFamilyOrModelTestFunction(method, modelOrFamily);
                    }
                    
                    // When no test function is found, the block below is emitted without a guard,
                    // so its ret ends the accessor for any model and later blocks are never
                    // reached.
                    if (isModelOrFamilyCheckMethod != null)
                    {
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Ldarg_0,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Ldstr,
                            Value = modelOrFamily,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Callvirt,
                            Value = isModelOrFamilyCheckMethod,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                        // Comparing the test result with 0 negates it, so Brtrue jumps to label2
                        // and skips this entry's block when the model or family does not match.
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Ldc_I4_0,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Ceq,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                        operations.Insert(indexer++, new Operation()
                        {
                            OperationCode = OperationCode.Brtrue,
                            Value = label2Lbl,
                            Location = SourceDummy.PrimarySourceLocation
                        });
                    }
                    
                    if (isGetter)
                    {
                        InstrumentGetter(clrDriverType, body, operations, ref indexer, method, property, mode, defaultValue);
                    }
                    else if (isSetter)
                    {
                        InstrumentSetter(clrDriverType, body, operations, ref indexer, method, property, mode, defaultValue);
                    }

                    // Sticky flag: once any entry has produced a guard or operations, it stays
                    // true for the remaining entries.
                    operationsModified = operationsModified || isModelOrFamilyCheckMethod != null || operations.Count > 0;
                    
                    if (operationsModified)
                    {
                        // label2 is the branch target of this entry's failed model test, placed
                        // right after the entry's block.
                        operations.Insert(indexer++, label2Op);
                    }
                }
            }
            
            if (operationsModified)
            {
                // label1 marks the end of all blocks; this Nop falls through into the original
                // first operation once the list is spliced in front of it.
                operations.Insert(indexer++, label1Op);
                GenerateConditionalSimulationBlock(body, bodyOperations, operations);
            }
        }
        
        /// <summary>
        /// Appends getter code that leaves the simulated value in a new local of the property type
        /// and returns it. ConstantValue always returns the converted default. LastValue returns
        /// the cached value when GetCacheValue reports one and otherwise the default. Both paths
        /// meet at this method's own label1, which loads the local and returns.
        /// </summary>
        private void InstrumentGetter(Type clrDriverType, MethodBody body, List<Operation> operations, ref int indexer, IMethodDefinition method,
            IPropertyDefinition property, SimulationMode mode, string defaultValue)
        {
            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }

            // Sets the body's init flag so the added locals start at their default values.
            body.LocalsAreZeroed = true;
            var resultLocal = new LocalDefinition()
            {
                Type = property.Type.ResolvedType
            };
            body.LocalVariables.Add(resultLocal);

            // The cached value comes back as object, so a value-type property needs Unbox_Any and
            // a reference-type property needs Castclass.
            var castOpCode =
                this.IsValueType(property.Type.ResolvedType) ? OperationCode.Unbox_Any : OperationCode.Castclass;
            
            var label1Op = new Operation()
            {
                OperationCode = OperationCode.Nop,
                Location = SourceDummy.PrimarySourceLocation
            };
            var label1Lbl = new ZennoVex.Cil.Extensions.Label(label1Op);
            // GetCacheValue is looked up on the type this returns for the accessor's declaring
            // type, and called on this (Ldarg_0).
            var driverNodeMemberContainingType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
            // The generator is obtained per property type; it is given an Ldstr of the default
            // text and returns operations whose result is stored into resultLocal.
            SimulationAttributeGetDefaultValueGenerator defaultValueGenerator = SimulationAttributeGetDefaultValueGenerator.GetOrCreate(CodeGeneratorHost, property.Type.ResolvedType);
            // For example, Mode ConstantValue with Default "5" on an int property emits the
            // converted "5", Stloc result, then the shared Ldloc result and Ret.
            if (mode == SimulationMode.ConstantValue)
            {
                List<Operation> opsToInsert = defaultValueGenerator.Generate(driverNodeMemberContainingType, new Operation() { OperationCode = OperationCode.Ldstr, Value = defaultValue });
                foreach (Operation op in opsToInsert)
                    operations.Insert(indexer++, op);
                
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Stloc,
                    Value = resultLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
            }
            else if (mode == SimulationMode.LastValue)
            {
                // LastValue layout: call GetCacheValue(ref cached); if it returned false jump to
                // label2; otherwise cast cached to the property type, store it in result and jump
                // to label1; at label2 store the converted default in result.
                var label2Op = new Operation()
                {
                    OperationCode = OperationCode.Nop,
                    Location = SourceDummy.PrimarySourceLocation
                };
                var label2Lbl = new ZennoVex.Cil.Extensions.Label(label2Op);
                // Receives the cached object through the ref parameter; it needs its own local
                // because Ldloca takes its address.
                var cachedValueLocal = new LocalDefinition()
                {
                    Type = this.SystemObjectType
                };
                body.LocalVariables.Add(cachedValueLocal);
                var notCachedLocal = new LocalDefinition()
                {
                    Type = CodeGeneratorHost.MsCorLib.SystemBoolean.ResolvedType
                };
                body.LocalVariables.Add(notCachedLocal);
                // The overload taking "ref object" is chosen. Its bool result says whether a
                // cached value exists and is written to cachedValueLocal.
                var getCacheValueByRefMethod = TypeDefinitionHelper.GetMethod(driverNodeMemberContainingType,
                    CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetCacheValue"),
                    this.SystemObjectRefType);

                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ldarg_0,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ldloca,
                    Value = cachedValueLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Callvirt,
                    Value = getCacheValueByRefMethod,
                    Location = SourceDummy.PrimarySourceLocation
                });
                // Ceq with 0 turns the bool result into "not cached", so the Brtrue below takes
                // the default path when GetCacheValue returned false.
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ldc_I4_0,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ceq,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Stloc,
                    Value = notCachedLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ldloc,
                    Value = notCachedLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Brtrue,
                    Value = label2Lbl,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Ldloc,
                    Value = cachedValueLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
                // The cast operand is the property type, so a cached value of another type fails
                // the cast at run time.
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = castOpCode,
                    Value = property.Type.ResolvedType,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Stloc,
                    Value = resultLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
                // Skips the default path so a cached value is not overwritten.
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Br,
                    Value = label1Lbl,
                    Location = SourceDummy.PrimarySourceLocation
                });
                operations.Insert(indexer++, label2Op);

                List<Operation> opsToInsert = defaultValueGenerator.Generate(driverNodeMemberContainingType, new Operation() { OperationCode = OperationCode.Ldstr, Value = defaultValue });
                foreach (Operation op in opsToInsert)
                    operations.Insert(indexer++, op);

                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Stloc,
                    Value = resultLocal,
                    Location = SourceDummy.PrimarySourceLocation
                });
            }
            
            // Shared join point of both modes: load the result and return, so this entry never
            // falls through into the original getter body.
            operations.Insert(indexer++, label1Op);
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldloc,
                Value = resultLocal,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ret,
                Location = SourceDummy.PrimarySourceLocation
            });
            // Adds one stack slot for the added code's deeper pushes.
            body.MaxStack++;
        }

        /// <summary>
        /// Anything not a reference type counts as a value type, which selects Unbox_Any in getters
        /// and Box in setters.
        /// </summary>
        private bool IsValueType(ITypeDefinition typeDef)
        {
            return !typeDef.IsReferenceType;
        }

        /// <summary>
        /// Appends setter code that passes the incoming value (argument 1) to
        /// UpdateCacheValue(object) on this and returns at once, so the original setter body is
        /// skipped for a matching model. A getter with LastValue mode later reads the value back
        /// through GetCacheValue.
        /// </summary>
        private void InstrumentSetter(Type clrDriverType, MethodBody body, List<Operation> operations, ref int indexer, IMethodDefinition method,
            IPropertyDefinition property, SimulationMode mode, string defaultValue)
        {
            var driverNodeMemberContainingType = GetDriverNodeMemberContainingType(method.ContainingTypeDefinition.ResolvedType);
            var wrapUpdateCacheValueMethod = TypeHelper.GetMethod(driverNodeMemberContainingType,
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("UpdateCacheValue"),
                CodeGeneratorHost.MsCorLib.SystemObject);

            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldarg_0,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldarg_1,
                Location = SourceDummy.PrimarySourceLocation
            });
            // UpdateCacheValue takes object, so a value-type argument must be boxed first;
            // reference types are passed as they are.
            if(IsValueType(property.Type.ResolvedType))
                operations.Insert(indexer++, new Operation()
                {
                    OperationCode = OperationCode.Box,
                    Value = property.Type.ResolvedType,
                    Location = SourceDummy.PrimarySourceLocation
                });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Callvirt,
                Value = wrapUpdateCacheValueMethod,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ret,
                Location = SourceDummy.PrimarySourceLocation
            });
        }

        /// <summary>
        /// Inserts, at the very start of the accessor body, a check of
        /// this.Session.InitOptions.SimulationEnabled followed by the simulation operations. When
        /// simulation is disabled, the check branches straight to the original first operation.
        /// When it is enabled, control runs into the blocks, and their trailing label1 Nop falls
        /// through to that same original operation.
        /// </summary>
        private void GenerateConditionalSimulationBlock(MethodBody body, List<IOperation> operations, List<Operation> simulationOperations)
        {
            // Requires a non-empty body: indexing an empty list throws
            // ArgumentOutOfRangeException.
            var firstOp = operations[0];
            var indexer = 0;
            var driverNodeMemberContainingType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
            var hostPropertyGetter = GetProperty(driverNodeMemberContainingType,
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Session"));
            // The label is bound to the original first operation before anything is inserted, so
            // it still targets the original code after the prefix is put in front of it.
            var firstLabel = new ZennoVex.Cil.Extensions.Label(operations[0]);
            
            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }
            body.LocalsAreZeroed = true;
            var local = new LocalDefinition()
            {
                Type = CodeGeneratorHost.MsCorLib.SystemBoolean
            };
            body.LocalVariables.Add(local);

            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldarg_0,
                Location = SourceDummy.PrimarySourceLocation
            });
            // Session is read with callvirt on this; the InitOptions and SimulationEnabled getters
            // below are called with call on the returned objects.
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Callvirt,
                Value = hostPropertyGetter.Getter.ResolvedMethod,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Call,
                Value = this.SessionInitOptionsProperty.Getter.ResolvedMethod,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Call,
                Value = this.InitOptionsSimulationEnabledProperty.Getter.ResolvedMethod,
                Location = SourceDummy.PrimarySourceLocation
            });
            // Comparing SimulationEnabled with 0 stores true in the local when simulation is
            // disabled, which makes the Brtrue below bypass every simulation block.
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldc_I4_0,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ceq,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Stloc,
                Value = local,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Ldloc,
                Value = local,
                Location = SourceDummy.PrimarySourceLocation
            });
            operations.Insert(indexer++, new Operation()
            {
                OperationCode = OperationCode.Brtrue,
                Value = firstLabel,
                Location = SourceDummy.PrimarySourceLocation
            });
            
            
            // The simulation blocks go directly after the branch, so they run only when
            // SimulationEnabled is true.
            operations.InsertRange(indexer, simulationOperations);
            // Reserves two extra stack slots for the inserted check and the simulation code.
            body.MaxStack += 2;
        }

        /// <summary>
        /// Reads the attribute's Mode and maps it by name onto SimulationMode; for example, an
        /// attribute mode named LastValue yields SimulationMode.LastValue. A missing Mode yields
        /// Manual.
        /// </summary>
        private SimulationMode GetCodeWeaverSimulationMode(DynamicPropertyAccessor attrProperties)
        {
            Enum modeSpec = attrProperties.Get<Enum>("Mode");
            if (modeSpec == null)
            {
                return SimulationMode.Manual;
            }
            
            try
            {
                // Enum.GetName returns null for a value that has no defined name, and Enum.Parse
                // then throws; that case and any unmatched name end in the catch and give Manual.
                string nameString = Enum.GetName(modeSpec.GetType(), modeSpec);
                return (SimulationMode)Enum.Parse(typeof(SimulationMode), nameString);
            }
            catch
            {
                return SimulationMode.Manual;
            }
        }

        /// <summary>
        /// Only instance properties are instrumented; non-property members (null here) and static
        /// properties keep their original code.
        /// </summary>
        private bool ShouldAccessorBeModified(IPropertyDefinition property, IMethodDefinition accessor)
        {
            if (property == null)
            {
                return false;
            }

            return !property.IsStatic();
        }

        private IPropertyDefinition GetProperty(ITypeDefinition containingType, IName propName)
        {
            // GetMembersNamed is called with ignoreCase true; the first matching property is
            // returned, or null when there is none.
            List<IPropertyDefinition> props = containingType.GetMembersNamed(propName, true).OfType<IPropertyDefinition>().ToList();
            return props.FirstOrDefault();
        }
    } 
}
