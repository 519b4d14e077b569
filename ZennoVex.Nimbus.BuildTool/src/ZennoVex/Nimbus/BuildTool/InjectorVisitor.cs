/*
 * Rewrites a driver assembly with Microsoft CCI so that methods, property accessors and event
 * accessors of driver node types that carry driver attributes get extra IL from attribute-specific
 * code generators. The constructor loads the same assembly twice: as a deep-copied CCI model to
 * rewrite, and through reflection to get runtime types. It also builds an ordered map from
 * attributes to generators. During the rewrite pass, entering a driver node type selects the
 * matching reflection type. Each qualifying method body is then turned into a list of operations,
 * passed through every matching generator in map order, and re-emitted into a fresh ILGenerator
 * with branch labels, exception handlers, sequence points and PDB scopes rebuilt. Rewritten
 * members and the assembly are tagged with a compiler-modified attribute, and the assembly also
 * gets a serial number attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

using ZennoVex.Cil.Extensions;
using ZennoVex.Cil.Operations;
using ZennoVex.IviDriver.CodeGenerators;
using System.IO;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Acts both as the CCI metadata rewriter and as the host handed to every code generator. It
    /// holds per-method emission state, so method bodies must be rewritten one at a time.
    /// </summary>
    internal sealed class InjectorVisitor : MetadataRewriter, ICodeGeneratorHost
    {
        public IMetadataHost MetadataHost { get; private set; }
        public MscorlibTypeLoader MsCorLib { get; private set; }
        public IAssembly CciDriverAssembly { get; private set; }
        public System.Reflection.Assembly ClrDriverAssembly { get; private set; }
        public PdbReader PdbReader { get; private set; }
        public CCINimbusDriverTypes CciDriverTypes { get; private set; }
        public CLRNimbusDriverTypes ClrDriverTypes { get; private set; }
        /// <summary>
        /// Reflection type of the driver node type most recently entered in
        /// Rewrite(INamespaceTypeDefinition), passed to each generator's WeaveMethod. Entering a
        /// type that is not a driver node leaves it unchanged.
        /// </summary>
        private Type CurrentCLRDriverType { get; set; }
        /// <summary>
        /// Generators run in this list order, and each one sees the operation list as changed by
        /// the generators before it.
        /// </summary>
        private List<AttributeCodeGeneratorMapping> AttributeToCodeGeneratorMap { get; set; }
        /// <summary>
        /// Constructor taking a string, used for the assembly-level marker that records the build
        /// tool version.
        /// </summary>
        private IMethodDefinition NimbusCompilerModifiedAttributeCtor { get; set; }
        /// <summary>
        /// Parameterless constructor, used for the marker placed on each rewritten method.
        /// </summary>
        private IMethodDefinition NimbusCompilerModifiedAttributeDefaultCtor { get; set; }

        /// <summary>
        /// Replaced at the start of each public Rewrite call, either with a new empty dictionary or
        /// with one supplied by the caller.
        /// </summary>
        public Dictionary<ITypeDefinitionMember, List<string>> CachedPropertyInvalidators { get; private set; }

        /// <summary>
        /// Non-null only while Rewrite(IMethodBody) is handling a driver member.
        /// BeginRewriteMethodBody registers exception handlers on it, so it must be created before
        /// that call.
        /// </summary>
        private ILGenerator CurrentILGenerator { get; set; }
        /// <summary>
        /// PDB local scopes of the current method in PDB order, consumed forward as operations are
        /// emitted; null when there is no PdbReader.
        /// </summary>
        private IEnumerator<ILocalScope> LocalScopeEnumerator { get; set; }
        /// <summary>
        /// True while LocalScopeEnumerator.Current refers to a scope that has not been opened yet.
        /// </summary>
        private bool LocalScopeEnumeratorIsValid { get; set; }
        /// <summary>
        /// Scopes opened in the generator and not yet closed, innermost on top.
        /// </summary>
        private Stack<ILocalScope> LocalScopeStack { get; set; }
        /// <summary>
        /// Maps every branch or switch target operation to the generator label that is marked just
        /// before it is emitted.
        /// </summary>
        private Dictionary<IOperation, ILGeneratorLabel> LabeledOperations { get; set; }
        /// <summary>
        /// Keyed by the original IL offset of try, handler and filter boundaries, so that several
        /// handlers sharing an offset share one label.
        /// </summary>
        private Dictionary<uint, ILGeneratorLabel> ExceptionMappings { get; set; }
        /// <summary>
        /// Try-finally blocks that are still open during emission. A stack allows nested blocks to
        /// pair each finally with its own try.
        /// </summary>
        private Stack<TryFinallyBlock> CurrentTryFinallyBlock { get; set; }
        /// <summary>
        /// Completed try-finally blocks, registered as Finally handlers when the method body ends.
        /// </summary>
        private List<TryFinallyBlock> TryFinallyBlocks { get; set; }

        internal InjectorVisitor(IMetadataHost host, string targetAssemblyPath, PdbReader targetPDBReader)
            : base(host, false)
        {
            // Exposes the base rewriter's host through the ICodeGeneratorHost property.
            this.MetadataHost = this.host;
            this.PdbReader = targetPDBReader;

            // Per-method collections are created once here and cleared in BeginRewriteMethodBody
            // for each method.
            this.ExceptionMappings = new Dictionary<uint, ILGeneratorLabel>();
            this.LabeledOperations = new Dictionary<IOperation, ILGeneratorLabel>();
            this.LocalScopeStack = new Stack<ILocalScope>();
            this.CurrentTryFinallyBlock = new Stack<TryFinallyBlock>();
            this.TryFinallyBlocks = new List<TryFinallyBlock>();

            // loads mscorlib and its dependencies, otherwise CCI reader fails to index the code
            this.host.LoadAssembly(new AssemblyIdentity(this.host.CoreAssemblySymbolicIdentity, System.Reflection.Assembly.GetAssembly(typeof(object)).Location));

            this.MsCorLib = new MscorlibTypeLoader(this.host);
            // LoadUnitFrom may return null or CCI's Dummy.Assembly when the file cannot be read as
            // an assembly, and the check below rejects both.
            this.CciDriverAssembly = this.host.LoadUnitFrom(targetAssemblyPath) as IAssembly;

            if (this.CciDriverAssembly == null || this.CciDriverAssembly == Dummy.Assembly)
            {
                throw new System.IO.FileLoadException("Failed to load driver assembly.", targetAssemblyPath);
            }

            // clone driver assembly (source code) now, that way we are sure it hasn't already been modified in a previous pass
            this.CciDriverAssembly = new MetadataDeepCopier(this.host).Copy(this.CciDriverAssembly);
            // CCI view of the driver types, built over the copy that will be rewritten.
            this.CciDriverTypes = new CCINimbusDriverTypes(this.CciDriverAssembly);
            // The same file loaded through reflection, so that generators can receive runtime Type
            // objects matching the CCI types.
            this.ClrDriverAssembly = System.Reflection.Assembly.LoadFrom(targetAssemblyPath);
            this.ClrDriverTypes = new CLRNimbusDriverTypes(this.ClrDriverAssembly);

            // always do a weave for simulation driver requests
            AttributeToCodeGeneratorMap = new List<AttributeCodeGeneratorMapping>
                                              {
                                                  AttributeCodeGeneratorMapping.Create<SimulationAttributeCodeGenerator>(this, CciDriverTypes.SimulationAttribute),
                                                  AttributeCodeGeneratorMapping.Create<CacheAttributeCodeGenerator>(this, CciDriverTypes.CacheAttribute),
                                                  AttributeCodeGeneratorMapping.Create<RangeCheckMinMaxAttributeCodeGenerator>(this, CciDriverTypes.RangeCheckMinMaxAttribute),
                                                  AttributeCodeGeneratorMapping.Create<RangeCheckDiscreteAttributeCodeGenerator>(this, CciDriverTypes.RangeCheckDiscreteAttribute),
                                                  AttributeCodeGeneratorMapping.Create<RangeCheckStringAttributeCodeGenerator>(this, CciDriverTypes.RangeCheckStringAttribute),
                                                  AttributeCodeGeneratorMapping.Create<NullAllowedAttributeCodeGenerator>(this, CciDriverTypes.DriverPropertyAttribute),
                                                  AttributeCodeGeneratorMapping.Create<NullAllowedAttributeCodeGenerator>(this, CciDriverTypes.DriverMethodAttribute),
                                                  AttributeCodeGeneratorMapping.Create<NotSupportedAttributeCodeGenerator>(this, CciDriverTypes.NotSupportedAttribute),
                                                  AttributeCodeGeneratorMapping.Create<DriverPropertyAttributeCodeGenerator>(this, CciDriverTypes.DriverPropertyAttribute),
                                                  AttributeCodeGeneratorMapping.Create<DriverEventAttributeCodeGenerator>(this, CciDriverTypes.DriverEventAttribute),
                                                  AttributeCodeGeneratorMapping.Create<DriverMethodAttributeCodeGenerator>(this, CciDriverTypes.DriverMethodAttribute)
                                              };

            // Looks up the constructor taking a single System.String. A missing constructor makes
            // the tool fail here rather than part-way through a rewrite.
            this.NimbusCompilerModifiedAttributeCtor = TypeHelper.GetMethod(CciDriverTypes.CompilerModifiedAttribute, host.NameTable.GetNameFor(".ctor"), this.MsCorLib.SystemString);

            if (this.NimbusCompilerModifiedAttributeCtor == null || this.NimbusCompilerModifiedAttributeCtor == Dummy.Method)
            {
                throw new MissingMethodException(NimbusDriverTypeNames.CompilerModifiedAttributeClass, ".ctor");
            }

            // The parameterless overload of the same constructor. It is required as well and
            // checked the same way.
            this.NimbusCompilerModifiedAttributeDefaultCtor = TypeHelper.GetMethod(CciDriverTypes.CompilerModifiedAttribute, this.MetadataHost.NameTable.GetNameFor(".ctor"));

            if (this.NimbusCompilerModifiedAttributeDefaultCtor == null || this.NimbusCompilerModifiedAttributeDefaultCtor == Dummy.Method)
            {
                throw new MissingMethodException(NimbusDriverTypeNames.CompilerModifiedAttributeClass, ".ctor");
            }
        }

        /// <summary>
        /// Pairs one attribute type with one generator instance. The same generator type may appear
        /// in several mappings, each with its own instance.
        /// </summary>
        private sealed class AttributeCodeGeneratorMapping
        {
            public ITypeDefinition AttributeType { get; private set; }
            public CodeGenerator CodeGenerator { get; private set; }
            public static AttributeCodeGeneratorMapping Create<TCodeGenerator>(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition attributeType) where TCodeGenerator : CodeGenerator
            {
                return new AttributeCodeGeneratorMapping
                           {
                               AttributeType = attributeType,
                               CodeGenerator = InstantiateGenerator<TCodeGenerator>(codeGeneratorHost)
                           };
            }
            /// <summary>
            /// Uses reflection because generators are built through a constructor that takes the
            /// host. Only non-public constructors are searched, since the binding flags omit
            /// Public, so each generator type must declare a non-public instance constructor with
            /// exactly one ICodeGeneratorHost parameter.
            /// </summary>
            private static CodeGenerator InstantiateGenerator<TCodeGenerator>(ICodeGeneratorHost codeGeneratorHost) where TCodeGenerator : CodeGenerator
            {
                Type[] constructorTypes = new Type[] { typeof(ICodeGeneratorHost) };
                System.Reflection.ConstructorInfo constructorInfo = typeof(TCodeGenerator).GetConstructor(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance, null, constructorTypes, null);
                return (CodeGenerator)constructorInfo.Invoke(new object[] { codeGeneratorHost });
            }
        }

        /// <summary>
        /// Labels for one try-finally built from ExceptionHandlingOperation markers: the try start,
        /// the finally start (which also ends the try), and the label placed right after the
        /// endfinally instruction.
        /// </summary>
        private sealed class TryFinallyBlock
        {
            internal ILGeneratorLabel TryStart { get; set; }
            internal ILGeneratorLabel FinallyStart { get; set; }
            internal ILGeneratorLabel FinallyEnd { get; set; }
        }
        /// <summary>
        /// Returns the label for an original IL offset, creating and storing it on first request,
        /// so repeated requests for one offset return the same label.
        /// </summary>
        private ILGeneratorLabel GetLabelForExceptionOperation(uint offset)
        {
            ILGeneratorLabel iLGeneratorLabel;
            if (!ExceptionMappings.TryGetValue(offset, out iLGeneratorLabel))
            {
                iLGeneratorLabel = new ILGeneratorLabel();
                ExceptionMappings.Add(offset, iLGeneratorLabel);
            }
            return iLGeneratorLabel;
        }
        /// <summary>
        /// Adds a label entry for every operation that a branch (Label value) or switch (Label[]
        /// value) targets. Existing entries are kept, so the method can run again after weaving
        /// without replacing labels already handed out.
        /// </summary>
        private void RecordLabeledOperations(IEnumerable<IOperation> operations)
        {
            IEnumerable<Label> labels = from op in operations
                                        where op.Value is Label
                                        select (Label)op.Value;
            foreach (Label branchLabel in labels)
            {
                if (!LabeledOperations.ContainsKey(branchLabel.Operation))
                {
                    LabeledOperations.Add(branchLabel.Operation, new ILGeneratorLabel());
                }
            }
            labels = from op in operations
                     where op.Value is Label[]
                     from labelArray in (Label[])op.Value
                     select labelArray;
            foreach (Label switchCaseLabel in labels)
            {
                if (!LabeledOperations.ContainsKey(switchCaseLabel.Operation))
                {
                    LabeledOperations.Add(switchCaseLabel.Operation, new ILGeneratorLabel());
                }
            }
        }
        /// <summary>
        /// Resets all per-method state, then rewrites branch operands in place from raw IL offsets
        /// to Label objects. This lets branches keep pointing at the right operations after
        /// generators insert or move operations. It also registers the body's original exception
        /// handlers with labels keyed by offset.
        /// </summary>
        private void BeginRewriteMethodBody(IMethodBody methodBody)
        {
            ExceptionMappings.Clear();
            LabeledOperations.Clear();
            LocalScopeStack.Clear();
            CurrentTryFinallyBlock.Clear();
            TryFinallyBlocks.Clear();

            // instructions with a label must be mapped to ILGenerator labels
            var potentialBranchOperations = from op in methodBody.Operations
                                            where op.OperationCode.IsBranch()
                                            select op;
            foreach (Operation branchOperation in potentialBranchOperations)
            {
                // A switch stores a uint[] of target offsets. For example, targets {0x10, 0x20}
                // become two Labels that wrap the operations found at those offsets.
                if (branchOperation.OperationCode == OperationCode.Switch)
                {
                    uint[] switchCaseOffsets = (uint[])branchOperation.Value;
                    Label[] switchCaseTargets = new Label[switchCaseOffsets.Length];
                    for (int i = 0; i < switchCaseOffsets.Length; i++)
                    {
                        // First throws if no operation starts at the target offset, so every
                        // branch target must be the offset of an existing operation.
                        IOperation operation = (from op in methodBody.Operations
                                                where op.Offset == switchCaseOffsets[i]
                                                select op).First<IOperation>();
                        switchCaseTargets[i] = new Label(operation);
                    }
                    // The cast to Operation above makes Value writable. This changes the
                    // operations of the body passed in.
                    branchOperation.Value = switchCaseTargets;
                }
                else
                {
                    IOperation operation = (from op in methodBody.Operations
                                            where op.Offset == (uint)branchOperation.Value
                                            select op).First<IOperation>();
                    branchOperation.Value = new Label(operation);
                }
            }
            foreach (var exceptionInformation in methodBody.OperationExceptionInformation)
            {
                // Only filter handlers have a filter decision start, so every other handler kind
                // passes null.
                ILGeneratorLabel filterDecisionStartLabel = (exceptionInformation.HandlerKind == HandlerKind.Filter) ? GetLabelForExceptionOperation(exceptionInformation.FilterDecisionStartOffset) : null;

                CurrentILGenerator.AddExceptionHandlerInformation(
                    exceptionInformation.HandlerKind,
                    exceptionInformation.ExceptionType,
                    GetLabelForExceptionOperation(exceptionInformation.TryStartOffset),
                    GetLabelForExceptionOperation(exceptionInformation.TryEndOffset),
                    GetLabelForExceptionOperation(exceptionInformation.HandlerStartOffset),
                    GetLabelForExceptionOperation(exceptionInformation.HandlerEndOffset),
                    filterDecisionStartLabel);
            }
        }
        /// <summary>
        /// Closes PDB scopes still open after the last operation. It then registers the try-finally
        /// blocks collected during emission, whose try end and handler start share the FinallyStart
        /// label.
        /// </summary>
        private void EndRewriteMethodBody(IMethodBody methodBody)
        {
            while (LocalScopeStack.Count > 0)
            {
                CurrentILGenerator.EndScope();
                LocalScopeStack.Pop();
            }

            // ugly hack: map try-finally labels to exception mapping objects, so ILGenerator doesn't whinge about missing labels
            foreach (TryFinallyBlock finallyBlock in TryFinallyBlocks)
            {
                CurrentILGenerator.AddExceptionHandlerInformation(HandlerKind.Finally, null, finallyBlock.TryStart, finallyBlock.FinallyStart, finallyBlock.FinallyStart, finallyBlock.FinallyEnd, null);
            }
        }
        /// <summary>
        /// Checks the freshly loaded copy, so a true result means the file on disk already carries
        /// the marker attribute written by an earlier run.
        /// </summary>
        public bool AssemblyHasBeenModified()
        {
            return this.CciDriverAssembly.AssemblyAttributes.Contains(CciDriverTypes.CompilerModifiedAttribute);
        }
        /// <summary>
        /// Rewrites the deep-copied driver assembly, starting with an empty invalidator dictionary.
        /// </summary>
        public IAssembly Rewrite()
        {
            this.CachedPropertyInvalidators = new Dictionary<ITypeDefinitionMember, List<string>>();
            return base.Rewrite(this.CciDriverAssembly);
        }
        /// <summary>
        /// Same as the parameterless overload, but keeps using a dictionary supplied by the caller.
        /// </summary>
        public IAssembly Rewrite(Dictionary<ITypeDefinitionMember, List<string>> cachedPropertyInvalidators)
        {
            this.CachedPropertyInvalidators = cachedPropertyInvalidators;
            return base.Rewrite(this.CciDriverAssembly);
        }
        /// <summary>
        /// Runs the member-level rewrite first, then adds the assembly-level attributes. A result
        /// that is not a mutable Assembly is returned without them.
        /// </summary>
        public override IAssembly Rewrite(IAssembly assembly)
        {
            assembly = base.Rewrite(assembly);
            Microsoft.Cci.MutableCodeModel.Assembly mutableAssembly = assembly as Microsoft.Cci.MutableCodeModel.Assembly;
            if (mutableAssembly == null)
            {
                return assembly;
            }

            // The marker argument is the version of the assembly that contains this rewriter,
            // taken from its assembly name.
            this.ApplyNimbusCompilerModifiedAttribute(mutableAssembly.AssemblyAttributes, this.GetType().Assembly.GetName().Version.ToString());

            // Attach serial number to driver
            IMethodDefinition nimbusSerialNumberAttributeCtor = Microsoft.Cci.TypeHelper.GetMethod(CciDriverTypes.NimbusSerialNumberAttribute, this.MetadataHost.NameTable.GetNameFor(".ctor"), MsCorLib.SystemString);

            if (nimbusSerialNumberAttributeCtor != null && nimbusSerialNumberAttributeCtor != Dummy.Method)
            {
                string nimbusSerialNumber = GetNimbusSerialNumber();

                // Create attribute
                CustomAttribute nimbusSerialNumberAttribute = new CustomAttribute
                {
                    Constructor = nimbusSerialNumberAttributeCtor,
                    Arguments = new List<IMetadataExpression>
                                                                       {
                                                                          new MetadataConstant { Type = MsCorLib.SystemString.ResolvedType, Value = nimbusSerialNumber }
                                                                       }
                };

                mutableAssembly.AssemblyAttributes.Add(nimbusSerialNumberAttribute);
            }
            else
            {
                BuildLog.LogError("Failed to apply {0} attribute to assembly.", NimbusDriverTypeNames.NimbusSerialNumberAttribute);
            }

            return mutableAssembly;
        }
        /// <summary>
        /// Supplies the string used as the serial number attribute's argument.
        /// </summary>
        private string GetNimbusSerialNumber()
        {
            string nimbusSerialNumber = String.Empty;

            return (nimbusSerialNumber);
        }

        /// <summary>
        /// Records the reflection type for a driver node type before its members are rewritten, so
        /// that generators called for those members get the matching Type. If the lookup throws, an
        /// error is logged and the type is still rewritten.
        /// </summary>
        public override INamespaceTypeDefinition Rewrite(INamespaceTypeDefinition namespaceTypeDefinition)
        {
            try
            {
                bool isDriverNodeType = CciDriverTypes.ImplementsIDriverNode(namespaceTypeDefinition.ResolvedType);
                if (isDriverNodeType)
                {
                    // Converts the CCI name to the form that Assembly.GetType expects; GetType
                    // returns null when no type matches.
                    string namespaceQualifiedTypeName = namespaceTypeDefinition.GetCLRTypeName();
                    CurrentCLRDriverType = ClrDriverAssembly.GetType(namespaceQualifiedTypeName);
                }
            }
            catch
            {
                BuildLog.LogError("Nimbus code weaver encountered a fatal error while processing type: {0}", namespaceTypeDefinition.Name.Value);
            }

            return base.Rewrite(namespaceTypeDefinition);
        }
        /// <summary>
        /// True only when the member's declaring type is a driver node and the member itself
        /// carries the given attribute; a tagged member of any other type yields false.
        /// </summary>
        private bool IsDriverMethodPropertyOrEvent(ITypeDefinitionMember memberDefinition, ITypeDefinition attributeType)
        {
            bool inDriverNodeType = CciDriverTypes.ImplementsIDriverNode(memberDefinition.ContainingTypeDefinition);

            bool hasDriverAttr = AttributeHelper.Contains(memberDefinition.Attributes, attributeType);

            return inDriverNodeType ? hasDriverAttr : false;
        }

        private bool IsDriverMethod(IMethodDefinition methodDefinition)
        {
            return this.IsDriverMethodPropertyOrEvent(methodDefinition, CciDriverTypes.DriverMethodAttribute);
        }
        private bool IsDriverProperty(IPropertyDefinition propertyDefinition)
        {
            return this.IsDriverMethodPropertyOrEvent(propertyDefinition, CciDriverTypes.DriverPropertyAttribute);
        }
        private bool IsDriverEvent(IEventDefinition eventDefinition)
        {
            return this.IsDriverMethodPropertyOrEvent(eventDefinition, CciDriverTypes.DriverEventAttribute);
        }

        /// <summary>
        /// Detects the parameterless marker added by RewriteChildren, using the same attribute-type
        /// check as AssemblyHasBeenModified.
        /// </summary>
        private bool HasAlreadyBeenModified(ITypeDefinitionMember member)
        {
            return member.Attributes.Contains(CciDriverTypes.CompilerModifiedAttribute);
        }

        /// Generates an attribute of the following form:
        ///     [CompilerModifiedAttribute()]
        /// and adds it to the supplied attribute collection.
        private void ApplyNimbusCompilerModifiedAttribute(List<ICustomAttribute> attributeCollection)
        {
            CustomAttribute customAttribute = new Microsoft.Cci.MutableCodeModel.CustomAttribute
            {
                Constructor = this.NimbusCompilerModifiedAttributeDefaultCtor,
            };

            attributeCollection.Add(customAttribute);
        }

        /// Generates an attribute of the following form:
        ///     [CompilerModifiedAttribute("1.0.342.0")]
        /// and adds it to the supplied attribute collection.
        private void ApplyNimbusCompilerModifiedAttribute(List<ICustomAttribute> attributeCollection, string buildToolVersionNumber)
        {
            var attributeArguments = new List<IMetadataExpression>
                                     {
                                         new MetadataConstant { Type = this.MsCorLib.SystemString.ResolvedType, Value = buildToolVersionNumber }
                                     };

            CustomAttribute customAttribute = new Microsoft.Cci.MutableCodeModel.CustomAttribute
            {
                Constructor = this.NimbusCompilerModifiedAttributeCtor,
                Arguments = attributeArguments
            };

            attributeCollection.Add(customAttribute);
        }

        /// <summary>
        /// Compares the interned keys of the resolved methods. A null reference, or one that does
        /// not resolve, never matches, and a null definition throws.
        /// </summary>
        private bool IsSameMethod(IMethodDefinition methodDef, IMethodReference methodRef)
        {
            if (methodDef == null)
                throw new ArgumentNullException("methodDef");

            return (methodRef == null || methodRef.ResolvedMethod == null) ? false : methodRef.ResolvedMethod.InternedKey == methodDef.ResolvedMethod.InternedKey;
        }

        /// <summary>
        /// Returns the first event on the declaring type whose adder or remover is this method, or
        /// null. Raise accessors are not checked.
        /// </summary>
        private IEventDefinition FindAssociatedEvent(IMethodDefinition methodDef)
        {
            return methodDef.Container.Events.FirstOrDefault(e => IsSameMethod(methodDef, e.Adder) || IsSameMethod(methodDef, e.Remover));
        }

        /// <summary>
        /// Returns the first property on the declaring type whose getter or setter is this method,
        /// or null.
        /// </summary>
        private IPropertyDefinition FindAssociatedProperty(IMethodDefinition methodDef)
        {
            return methodDef.Container.Properties.FirstOrDefault(p => IsSameMethod(methodDef, p.Getter) || IsSameMethod(methodDef, p.Setter));
        }

        /// <summary>
        /// After the base rewrite of a member, tags each method that IsDriverMember accepts with
        /// the parameterless marker. Accessors count through their property or event, so both
        /// accessors of a driver property are tagged.
        /// </summary>
        public override void RewriteChildren(TypeDefinitionMember typeDefinitionMember)
        {
            base.RewriteChildren(typeDefinitionMember);

            // only method definitions that are not dummies are of interest
            {
                IMethodDefinition methodDefinition = typeDefinitionMember as IMethodDefinition;
                if (methodDefinition == null || methodDefinition == Dummy.Method)
                {
                    return;
                }
            }

            ITypeDefinitionMember associatedMember;
            // The cast cannot fail, because the block above returned for non-methods.
            if (this.IsDriverMember((IMethodDefinition)typeDefinitionMember, out associatedMember))
            {
                // Mutable members can have a null attribute list, so one is created before adding
                // the marker.
                if (typeDefinitionMember.Attributes == null)
                    typeDefinitionMember.Attributes = new List<ICustomAttribute>();
                this.ApplyNimbusCompilerModifiedAttribute(typeDefinitionMember.Attributes);
            }
        }

        /// <summary>
        /// Bodies of methods that are not driver members go through the default rewrite. Driver
        /// member bodies are rebuilt from scratch with a new ILGenerator and returned as an
        /// ILGeneratorMethodBody.
        /// </summary>
        public override IMethodBody Rewrite(IMethodBody methodBody)
        {
            IMethodDefinition methodDefinition = methodBody.MethodDefinition;

            ITypeDefinitionMember associatedMember;
            if (!IsDriverMember(methodDefinition, out associatedMember))
            {
                return base.Rewrite(methodBody);
            }

            try
            {
                this.CurrentILGenerator = new ILGenerator(this.host, methodDefinition);

                // Copies the PDB's namespace imports into the new body so that debug information
                // keeps them.
                if (this.PdbReader != null)
                {
                    foreach (INamespaceScope namespaceScope in this.PdbReader.GetNamespaceScopes(methodBody))
                    {
                        foreach (IUsedNamespace usedNamespace in namespaceScope.UsedNamespaces)
                        {
                            this.CurrentILGenerator.UseNamespace(usedNamespace.NamespaceName.Value);
                        }
                    }
                }

                // The enumerator is advanced once here, so Current is ready for the first
                // operation in EmitDebugInformationFor.
                this.LocalScopeEnumerator = (this.PdbReader == null) ? null : this.PdbReader.GetLocalScopes(methodBody).GetEnumerator();
                this.LocalScopeEnumeratorIsValid = (this.LocalScopeEnumerator != null && this.LocalScopeEnumerator.MoveNext());
                
                this.RewriteMethodBody(methodBody, associatedMember);

                // Keeps the original MaxStack and zero-init flag. A null local list becomes an
                // empty list, and no private helper types are declared.
                return new ILGeneratorMethodBody(
                    this.CurrentILGenerator, methodBody.LocalsAreZeroed, methodBody.MaxStack,
                    methodBody.MethodDefinition, (methodBody.LocalVariables == null) ? new List<ILocalDefinition>() : methodBody.LocalVariables,
                    Enumerable<ITypeDefinition>.Empty);
            }
            catch // warning: this isn't necessarily where an error occurs...
            {
                // On any exception the error is logged and rethrown, because the body may already
                // be partly rewritten.
                BuildLog.LogError("Nimbus code weaver encountered a fatal error while processing method: {0}", methodBody.MethodDefinition.GetMemberSignature(NameFormattingOptions.SmartTypeName));

                throw;
            }
            finally
            {
                // Clears per-method generator state after both success and failure, so the next
                // body cannot reuse a stale generator or scope enumerator.
                this.CurrentILGenerator = null;
                this.LocalScopeEnumerator = null;
                this.LocalScopeEnumeratorIsValid = false;
            }
        }

        /// <summary>
        /// Decides which member's attributes drive weaving for a method. An associated driver
        /// property wins over an associated driver event, which wins over a driver method attribute
        /// on the method itself. For example, a getter of a property marked with
        /// DriverPropertyAttribute yields the property even if the getter also carries
        /// DriverMethodAttribute.
        /// </summary>
        private bool IsDriverMember(IMethodDefinition methodDef, out ITypeDefinitionMember typeDefinitionMember)
        {
            typeDefinitionMember = null;

            var associatedProperty = FindAssociatedProperty(methodDef);
            var associatedEvent = FindAssociatedEvent(methodDef);
            bool isDriverMethod = IsDriverMethod(methodDef);
            bool isDriverProperty = ((associatedProperty != null) && IsDriverProperty(associatedProperty));
            bool isDriverEvent = ((associatedEvent != null) && IsDriverEvent(associatedEvent));

            if (isDriverProperty)
            {
                typeDefinitionMember = associatedProperty;
            }
            else if (isDriverEvent)
            {
                typeDefinitionMember = associatedEvent;
            }
            else if (isDriverMethod)
            {
                typeDefinitionMember = methodDef;
            }

            return (typeDefinitionMember != null);
        }

        /// <summary>
        /// Order matters here. Branch operands become Labels before any generator runs. Target
        /// labels are recorded before weaving and recorded again after it, to pick up targets the
        /// generators added. Then every operation is emitted in list order.
        /// </summary>
        private void RewriteMethodBody(IMethodBody methodBody, ITypeDefinitionMember typeDefinitionMember)
        {
            IMethodDefinition methodDefinition = methodBody.MethodDefinition;

            this.BeginRewriteMethodBody(methodBody);

            // Works on a copy of the operations list, so generators can insert or remove
            // operations without changing methodBody.Operations.
            List<IOperation> allOperations = (methodBody.Operations != null) ? methodBody.Operations.ToList() : new List<IOperation>();

            RecordLabeledOperations(allOperations);

            // fix debugging problem, pointing to usually the last IL instruction of the most recently weaved method
            ILocation firstDebugLocation = (allOperations.Count > 0) ? allOperations[0].Location : SourceDummy.PrimarySourceLocation;

            // One member can match several mappings, and every matching generator runs. For
            // example, a property with both CacheAttribute and DriverPropertyAttribute is woven
            // first by the cache generator and then by the driver property generator, as listed in
            // the map.
            foreach (AttributeCodeGeneratorMapping mapping in this.AttributeToCodeGeneratorMap)
            {
                if (AttributeHelper.Contains(typeDefinitionMember.Attributes, mapping.AttributeType))
                {
                    mapping.CodeGenerator.WeaveMethod(this.CurrentCLRDriverType, methodBody as Microsoft.Cci.MutableCodeModel.MethodBody, allOperations, methodDefinition, typeDefinitionMember);
                }
            }

            // scan these operations again, looking for user defined literal labels
            RecordLabeledOperations(allOperations);

            // begin rewriting operations (replace instructions with labels)
            bool isFirstOperation = true;
            foreach (IOperation operation in allOperations)
            {
                // Debug information and labels are emitted before the instruction itself, so a
                // branch target label points at the instruction and not past it.
                this.EmitDebugInformationFor(operation, isFirstOperation, firstDebugLocation);
                this.EmitLabelFor(operation);

                if (operation is ExceptionHandlingOperation)
                {
                    this.EmitExceptionHandlingOperation(operation);
                }
                else
                {
                    this.EmitOperation(operation);
                }

                isFirstOperation = false;
            }

            this.EndRewriteMethodBody(methodBody);
        }
        /// <summary>
        /// Marks the branch-target label and the exception-boundary label for an operation, when
        /// present. Exception labels are marked only for operations with a real source location. An
        /// operation with the dummy location never marks one, even if its offset matches a recorded
        /// boundary.
        /// </summary>
        private void EmitLabelFor(IOperation operation)
        {
            ILGeneratorLabel iLGeneratorLabel;
            if (LabeledOperations.TryGetValue(operation, out iLGeneratorLabel))
            {
                CurrentILGenerator.MarkLabel(iLGeneratorLabel);
            }
            if (operation.Location != SourceDummy.PrimarySourceLocation &&
                ExceptionMappings.TryGetValue(operation.Offset, out iLGeneratorLabel))
            {
                CurrentILGenerator.MarkLabel(iLGeneratorLabel);
            }
        }
        /// <summary>
        /// Turns try/finally marker operations into labels. Begin try opens a block. Begin finally
        /// sets the finally start of the innermost open block. End finally emits the endfinally
        /// instruction, marks the end label after it and moves the block to TryFinallyBlocks. A
        /// begin or end finally with no open block emits nothing.
        /// </summary>
        private void EmitExceptionHandlingOperation(IOperation operation)
        {
            ILGeneratorLabel iLGeneratorLabel = new ILGeneratorLabel();

            if (operation is BeginTryOperation)
            {
                CurrentILGenerator.MarkLabel(iLGeneratorLabel);
                CurrentTryFinallyBlock.Push(new TryFinallyBlock
                {
                    TryStart = iLGeneratorLabel
                });
                return;
            }
            if (operation is BeginFinallyOperation && CurrentTryFinallyBlock.Count > 0)
            {
                CurrentILGenerator.MarkLabel(iLGeneratorLabel);
                CurrentTryFinallyBlock.Peek().FinallyStart = iLGeneratorLabel;
                return;
            }
            if (operation is EndFinallyOperation && CurrentTryFinallyBlock.Count > 0)
            {
                TryFinallyBlock tryFinallyBlock = CurrentTryFinallyBlock.Pop();
                tryFinallyBlock.FinallyEnd = iLGeneratorLabel;
                CurrentILGenerator.Emit(operation.OperationCode);
                CurrentILGenerator.MarkLabel(iLGeneratorLabel);
                TryFinallyBlocks.Add(tryFinallyBlock);
            }
        }
        private void EmitOperation(IOperation operation)
        {
            // Short branch opcodes are widened with LongVersionOf, so the target fits however much
            // code the generators inserted between a branch and its target.
            if (operation.OperationCode.IsBranch())
            {
                if (operation.Value is Label[])
                {
                    Label[] switchCaseTargets = (Label[])operation.Value;
                    ILGeneratorLabel[] switchCaseLabels = new ILGeneratorLabel[switchCaseTargets.Length];
                    for (int i = 0; i < switchCaseTargets.Length; i++)
                    {
                        switchCaseLabels[i] = LabeledOperations[switchCaseTargets[i].Operation];
                    }
                    CurrentILGenerator.Emit(OperationCode.Switch, switchCaseLabels);
                    return;
                }
                if (operation.Value is Label)
                {
                    Label label = (Label)operation.Value;
                    CurrentILGenerator.Emit(ILGenerator.LongVersionOf(operation.OperationCode), LabeledOperations[label.Operation]);
                    return;
                }
                return;
            }

            switch (operation.OperationCode)
            {
                // These short forms encode the local slot in the opcode itself, so they are
                // emitted without an operand whatever Value holds.
                case OperationCode.Stloc_0:
                case OperationCode.Stloc_1:
                case OperationCode.Stloc_2:
                case OperationCode.Stloc_3:
                    CurrentILGenerator.Emit(operation.OperationCode);
                    return;
                case OperationCode.Stloc_S:
                case OperationCode.Stloc:
                    // The operand is passed through unchanged instead of going through the
                    // type-code dispatch below.
                    CurrentILGenerator.Emit(operation.OperationCode, operation.Value);
                    return;
            }

            if (operation.Value == null)
            {
                CurrentILGenerator.Emit(operation.OperationCode);
                return;
            }

            // Dispatches on the boxed operand's primitive type to call the matching typed Emit
            // overload. Primitive types not listed, such as unsigned ones other than Byte, reach
            // the default case and throw.
            switch (Convert.GetTypeCode(operation.Value))
            {
                case TypeCode.SByte:
                    CurrentILGenerator.Emit(operation.OperationCode, (sbyte)operation.Value);
                    return;
                case TypeCode.Byte:
                    CurrentILGenerator.Emit(operation.OperationCode, (byte)operation.Value);
                    return;
                case TypeCode.Int16:
                    CurrentILGenerator.Emit(operation.OperationCode, (short)operation.Value);
                    return;
                case TypeCode.Int32:
                    CurrentILGenerator.Emit(operation.OperationCode, (int)operation.Value);
                    return;
                case TypeCode.Int64:
                    CurrentILGenerator.Emit(operation.OperationCode, (long)operation.Value);
                    return;
                case TypeCode.Single:
                    CurrentILGenerator.Emit(operation.OperationCode, (float)operation.Value);
                    return;
                case TypeCode.Double:
                    CurrentILGenerator.Emit(operation.OperationCode, (double)operation.Value);
                    return;
                case TypeCode.String:
                    CurrentILGenerator.Emit(operation.OperationCode, (string)operation.Value);
                    return;
                case TypeCode.Object:
                    {
                        // do ye olde type check dance here
                        IFieldReference fieldReference = operation.Value as IFieldReference;

                        if (fieldReference != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, this.Rewrite(fieldReference));
                            return;
                        }

                        ILocalDefinition localDefinition = operation.Value as ILocalDefinition;

                        if (localDefinition != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, localDefinition);
                            return;
                        }

                        IMethodReference methodReference = operation.Value as IMethodReference;

                        if (methodReference != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, this.Rewrite(methodReference));
                            return;
                        }

                        IParameterDefinition parameterDefinition = operation.Value as IParameterDefinition;

                        if (parameterDefinition != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, parameterDefinition);
                            return;
                        }

                        ISignature signature = operation.Value as ISignature;

                        if (signature != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, signature);
                            return;
                        }

                        ITypeReference typeReference = operation.Value as ITypeReference;

                        if (typeReference != null)
                        {
                            CurrentILGenerator.Emit(operation.OperationCode, this.Rewrite(typeReference));
                            return;
                        }

                        throw new Exception("Should never get here: no other IOperation argument types should exist");
                    }

                default:
                    throw new Exception("Should never get here: no other IOperation argument types should exist");
            }
        }
        /// <summary>
        /// Marks a sequence point for the operation, then syncs the generator's open scopes with
        /// the PDB local scopes around the operation's offset. If the first emitted operation is a
        /// generator-inserted Operation whose location differs from the original first instruction,
        /// it gets that original location instead.
        /// </summary>
        private void EmitDebugInformationFor(IOperation operation, bool isFirstOperation, ILocation firstDebugLocation)
        {
            if (isFirstOperation && operation.Location != firstDebugLocation && operation is Operation)
            {
                CurrentILGenerator.MarkSequencePoint(firstDebugLocation);
            }
            else
            {
                CurrentILGenerator.MarkSequencePoint(operation.Location);
            }

            if (LocalScopeEnumerator == null)
            {
                return;
            }

            ILocalScope iLocalScope = null;
            // Closes scopes that end at or before this offset. For example, a scope with Offset 4
            // and Length 10 covers offsets 4 to 13 and is closed when an operation at offset 14 is
            // reached.
            while (LocalScopeStack.Count > 0)
            {
                iLocalScope = LocalScopeStack.Peek();
                if (operation.Offset < iLocalScope.Offset + iLocalScope.Length)
                {
                    break;
                }
                LocalScopeStack.Pop();
                CurrentILGenerator.EndScope();
                iLocalScope = null;
            }

            // Opens the next PDB scopes in order while each one contains the current offset,
            // adding its variables and constants. It stops at the first scope that starts later or
            // ends earlier.
            while (LocalScopeEnumeratorIsValid)
            {
                iLocalScope = LocalScopeEnumerator.Current;
                if (iLocalScope.Offset > operation.Offset || operation.Offset >= iLocalScope.Offset + iLocalScope.Length)
                {
                    break;
                }
                LocalScopeStack.Push(iLocalScope);
                CurrentILGenerator.BeginScope();
                foreach (ILocalDefinition variable in PdbReader.GetVariablesInScope(iLocalScope))
                {
                    CurrentILGenerator.AddVariableToCurrentScope(variable);
                }
                foreach (ILocalDefinition constant in PdbReader.GetConstantsInScope(iLocalScope))
                {
                    CurrentILGenerator.AddConstantToCurrentScope(constant);
                }
                LocalScopeEnumeratorIsValid = LocalScopeEnumerator.MoveNext();
            }
        }
    }
}
