/*
 * Provides the base for weaving extra IL into driver methods that carry the host's
 * NimbusCodeWeaver attribute class. WeaveMethod filters a method by its weaver attributes and then
 * by its kind, and only then hands the method body, its mutable operation list and the owning
 * member to a subclass's GenerateCode. Subclasses get helpers to find every ret in a span of that
 * list, to splice new operations in at a return, and to pick the type whose helper methods
 * generated code should call. The model-specific base adds lookups against the instrument families
 * and models the driver declares, and collects attribute values in model, family, unnamed order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;
using System.Linq;
using ZennoVex.IviDriver.CodeGenerators;

namespace ZennoVex.Nimbus.BuildTool
{

    abstract class CodeGenerator
    {
        internal CodeGenerator(ICodeGeneratorHost codeGeneratorHost)
        {
            CodeGeneratorHost = codeGeneratorHost;
            // MethodBase and its GetCurrentMethod are resolved once per generator from the host's
            // core library and kept for subclasses.
            MethodBaseType =
                codeGeneratorHost.MsCorLib.GetType(new[] { "System", "Reflection", "MethodBase" }).ResolvedType;
            MethodBaseGetCurrentMethod = TypeHelper.GetMethod(MethodBaseType,
                                                              codeGeneratorHost.MetadataHost.NameTable.
                                                                  GetNameFor("GetCurrentMethod"));
        }
        protected ICodeGeneratorHost CodeGeneratorHost { get; private set; }
        protected ITypeDefinition MethodBaseType { get; private set; }
        protected IMethodDefinition MethodBaseGetCurrentMethod { get; private set; }
        /// <summary>
        /// memberDef is the property, event or method that owns the method, and it decides where
        /// ShouldSuppressAll reads attributes from; operations is the body's instruction list,
        /// which the helpers below edit in place.
        /// </summary>
        internal void WeaveMethod(Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
        {
            // If we shouldn't process this method because it has the NimbusCodeWeaverAttribute with SuppressAll = true,
            // get out. Also, if it doesn't have the attribute, get out.
            if (ShouldSuppressAll(clrDriverType, method, memberDef))
            {
                return;
            }

            if (method.IsAbstract || method.IsStatic
                || method.IsConstructor || method.IsStaticConstructor)
            {
                // Ignore abstract methods, static methods, and constructors (normal and static).
                return; 
            }

            GenerateCode(clrDriverType, methodBody, operations, method, memberDef);
        }

        /// <summary>
        /// Returns true, meaning skip the member, in three cases: no weaver attribute is found, any
        /// found attribute has SuppressAll true, or reading the attributes throws. It returns false
        /// only when at least one attribute exists and none of them sets SuppressAll.
        /// </summary>
        private bool ShouldSuppressAll(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef)
        {
            try
            {

                IEnumerable<Attribute> attributes = null;
                // Property and event accessors take their attributes from the owning property or
                // event, not from the accessor method itself; any other member falls back to the
                // method's own attributes.
                var propertyDef = memberDef as PropertyDefinition;
                var eventDef = memberDef as EventDefinition;
                
                if (propertyDef != null)
                {
                    attributes = propertyDef.GetCLRAttributes(clrDriverType,
                                                              CodeGeneratorHost.ClrDriverTypes.
                                                                  NimbusCodeWeaverAttributeClass,
                                                              true);
                }
                else if (eventDef != null)
                {
                    attributes = eventDef.GetCLRAttributes(clrDriverType,
                                                           CodeGeneratorHost.ClrDriverTypes.
                                                               NimbusCodeWeaverAttributeClass, true);
                }
                else
                {
                    attributes = methodDef.GetCLRAttributes(
                        clrDriverType, CodeGeneratorHost.ClrDriverTypes.NimbusCodeWeaverAttributeClass, true);
                }

                if (attributes == null || attributes.Count() == 0)
                {
                    return true;
                }
                foreach (Attribute attr in attributes)
                {
                    DynamicPropertyAccessor attrAccessor = new DynamicPropertyAccessor(attr);
                    // With several attributes, a single one with SuppressAll true is enough to
                    // skip the member.
                    bool suppressAll = attrAccessor.Get<bool>("SuppressAll");
                    if (suppressAll)
                        return true;
                }
            }
            catch (Exception e)
            {
                // Any failure while reading attributes is logged as a warning and swallowed, and
                // the member is treated as suppressed, so no code is woven into it.
                BuildLog.LogWarningFromException(e);
                return true;
            }
            return false;
        }

        protected abstract void GenerateCode(Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef);

        /// <summary>
        /// Chooses the type on which generated code looks up helper methods. It returns the driver
        /// node base class when targetType is the Nimbus driver node class and the IDriverNode
        /// interface is not among its listed interfaces. It returns the IDriverNode interface when
        /// targetType implements it, and null otherwise, which callers have to handle.
        /// </summary>
        protected ITypeDefinition GetDriverNodeMemberContainingType(ITypeDefinition targetType)
        {
            // Comparing InternedKey values matches the interface by identity rather than by a
            // particular type reference object.
            ITypeReference matching =
                targetType.Interfaces.FirstOrDefault(
                    typeRef => typeRef.ResolvedType.InternedKey == CodeGeneratorHost.CciDriverTypes.IDriverNodeInterface.InternedKey);

            if (matching == null && CodeGeneratorHost.CciDriverTypes.IsNimbusDriverNodeClass(targetType))
            {
                // targetType is the alias of the nimbus driver node class. Use the nimbus driver node class to access
                // helper methods.
                return CodeGeneratorHost.CciDriverTypes.DriverNodeBaseClass;
            }
            if (CodeGeneratorHost.CciDriverTypes.ImplementsIDriverNode(targetType))
            {
                return CodeGeneratorHost.CciDriverTypes.IDriverNodeInterface;
            }
            // Can't find the appropriate helper class to call helper method on.
            return null;
        }

        /// <summary>
        /// This overload searches the whole list; an empty list yields a new empty list instead of
        /// reaching First() on nothing.
        /// </summary>
        protected List<IOperation> FindReturnOperations(List<IOperation> operations)
        {
            if (operations.Count == 0)
            {
                return new List<IOperation>();
            }
            return FindReturnOperations(operations, operations.First(), operations.Last());
        }

        protected List<IOperation> FindReturnOperations(List<IOperation> operations, IOperation firstOperation, IOperation lastOperation)
        {
            if (operations.Count == 0)
            {
                return new List<IOperation>();
            }
            // Both bounds are list positions and both are inclusive. If firstOperation is absent,
            // IndexOf gives -1 and the search starts at the beginning; if lastOperation is absent,
            // nothing matches. Example: for [nop, ret, ldarg, ret] with first at 0 and last at 2,
            // only the ret at position 1 is returned.
            var indexOfFirstInstruction = operations.IndexOf(firstOperation);
            var indexOfLastInstruction = operations.IndexOf(lastOperation);
            // Results are sorted by IL offset, not by list position, and the two can differ once
            // operations have been inserted, since the ret added by
            // InsertCodeBeforeReturnOperation keeps the default offset.
            return (operations.Where(op => operations.IndexOf(op) >= indexOfFirstInstruction &&
                operations.IndexOf(op) <= indexOfLastInstruction &&
                    op.OperationCode == OperationCode.Ret)).OrderBy(op => op.Offset).ToList();
        }

        /// <summary>
        /// Makes operationsToInsert run where the method used to return. The original ret object
        /// stays in its slot and is passed, through the Copy extension, a nop that carries its
        /// offset and location. The new code and a fresh ret then follow that slot.
        /// </summary>
        protected void InsertCodeBeforeReturnOperation(List<IOperation> operations, IOperation returnOperation,
            List<Operation> operationsToInsert)
        {
            // returnOperation has to be a mutable Operation taken from this list, so that the
            // existing object in its slot can be changed rather than replaced.
            Operation returnOperationCopy = returnOperation as Operation;
            returnOperationCopy.Copy(
                new Operation()
                    {
                        OperationCode = OperationCode.Nop,
                        Offset = returnOperation.Offset,
                        Location = returnOperation.Location
                    },
                null);

            // Insertion goes right after the original slot. For [ldarg, ret] with one call to
            // insert, the list becomes [ldarg, original slot, call, ret]. If returnOperation is
            // not in the list, IndexOf gives -1 and the new code goes to the front.
            operations.InsertRange(operations.IndexOf(returnOperation) + 1, operationsToInsert.Concat(
                                                                              new[]
                                                                                  {
                                                                                      new Operation()
                                                                                          {
                                                                                              // The new ret has no offset set and uses the dummy
                                                                                              // source location, since it has no line in the
                                                                                              // driver's own source.
                                                                                              OperationCode = OperationCode.Ret,
                                                                                              Location = SourceDummy.
                                                                                                            PrimarySourceLocation
                                                                                          }
                                                                                  }));
        }
    }

    /// <summary>
    /// Adds knowledge of the instrument families and models that the CLR driver assembly declares
    /// through its families and models attributes, so subclasses can classify names found in
    /// attributes and choose the model or family test helper.
    /// </summary>
    abstract class ModelSpecificCodeGeneratorBase : CodeGenerator
    {
        DriverInstrumentModels InstrumentModels { get; set; }

        internal ModelSpecificCodeGeneratorBase(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
        {
            // This is built once per generator from the driver assembly, and every name lookup
            // below checks these family and model name collections.
            InstrumentModels = new DriverInstrumentModels(
                codeGeneratorHost.ClrDriverAssembly,
                codeGeneratorHost.ClrDriverTypes.InstrumentFamiliesAttribute,
                codeGeneratorHost.ClrDriverTypes.InstrumentModelsAttribute);
        }
        protected bool IsFamilyName(string familyOrModelName)
        {
            return InstrumentModels.FamilyNames.Contains(familyOrModelName);
        }
        protected bool IsModelName(string familyOrModelName)
        {
            return InstrumentModels.ModelNames.Contains(familyOrModelName);
        }

        /// <summary>
        /// Picks the string-taking InstrumentIsModel or InstrumentInFamily method on the helper
        /// type that GetDriverNodeMemberContainingType chooses for the method's declaring type.
        /// Model names are checked first, so a name listed as both a model and a family gets the
        /// model test; a name in neither returns null.
        /// </summary>
        protected IMethodDefinition GetFamilyOrModelTestFunction(IMethodDefinition method, string familyOrModelName)
        {
            ITypeDefinition targetType = GetDriverNodeMemberContainingType(method.ContainingTypeDefinition.ResolvedType);
            if (IsModelName(familyOrModelName))
            {
                return TypeHelper.GetMethod(targetType,
                                            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InstrumentIsModel"),
                                            CodeGeneratorHost.MsCorLib.SystemString);
            }
            if (IsFamilyName(familyOrModelName))
            {
                return TypeHelper.GetMethod(targetType,
                                            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InstrumentInFamily"),
                                            CodeGeneratorHost.MsCorLib.SystemString);
            }
            return null;
        }

        /// <summary>
        /// Builds one result from a single model or family name, or from string.Empty for an
        /// attribute with no names, together with the accessor for that attribute's other
        /// properties.
        /// </summary>
        protected delegate T AttributePropertyFactory<T>(string modelOrFamily, DynamicPropertyAccessor attrProperties);

        /// <summary>
        /// The result holds all entries for model names first, then family names, then attributes
        /// with an empty Models array, each group in attribute order. Example: attribute 1 with
        /// Models {F, M}, where F is a family and M a model, plus attribute 2 with no Models, gives
        /// [factory(M), factory(F), factory(empty)]. Names that are neither a known model nor a
        /// known family produce nothing.
        /// </summary>
        protected List<T> GetSortedModelOrFamilyAttributeValues<T>(
            PropertyDefinition property, Type clrDriverType, Type attrType, AttributePropertyFactory<T> factory)
        {
            List<T> modelThings = new List<T>();
            List<T> familyThings = new List<T>();
            List<T> unnamedModelThings = new List<T>();
            foreach (Attribute attr in property.GetCLRAttributes(clrDriverType, attrType))
            {
                DynamicPropertyAccessor attrAccessor = new DynamicPropertyAccessor(attr);
                var modelsOrFamilies = attrAccessor.Get<string[]>("Models");
                if (modelsOrFamilies.Length == 0)
                {
                    unnamedModelThings.Add(factory(string.Empty, attrAccessor));
                }
                else
                {
                    // An attribute with several names produces one entry per recognized name, each
                    // built from the same accessor.
                    foreach (string modelOrFamily in modelsOrFamilies)
                    {
                        if (IsModelName(modelOrFamily))
                        {
                            modelThings.Add(factory(modelOrFamily, attrAccessor));
                        }
                        else if (IsFamilyName(modelOrFamily))
                        {
                            familyThings.Add(factory(modelOrFamily, attrAccessor));
                        }
                    }
                }
            }

            // Sort things so that things with specific model names appear first.
            List<T> sortedThings = new List<T>(familyThings.Count + modelThings.Count + unnamedModelThings.Count);
            sortedThings.AddRange(modelThings);
            sortedThings.AddRange(familyThings);
            sortedThings.AddRange(unnamedModelThings);
            return sortedThings;
        }
    }
}
