using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Xml;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Collections;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;

/// <summary>
/// Rewrites the original CciDriver assembly to produce a runtime assembly.
/// </summary>
internal sealed class RewriteEngine : MetadataRewriter, ICodeGeneratorHost
{
    /// Private class used as an entry in our list of logic we need to apply to the targeted
    /// assembly. It contains the attribute type that triggers the logic and the class that
    /// contains the logic itself.
    private sealed class RewriterBinding
    {
        private ITypeDefinition _attributeType;
        private CodeGeneratorBase _generator;

        public ITypeDefinition GetAttributeType()
        {
            return this._attributeType;
        }

        public CodeGeneratorBase GetGenerator()
        {
            return this._generator;
        }

        public static RewriterBinding Create<T>(ICodeGeneratorHost rewriter, ITypeDefinition type)
            where T : CodeGeneratorBase
        {
            RewriterBinding binding = new RewriterBinding();
            binding._attributeType = type;
            binding._generator = RewriterBinding.CreateGenerator<T>(rewriter);

            return binding;
        }

        private static CodeGeneratorBase CreateGenerator<T>(ICodeGeneratorHost rewriter)
            where T : CodeGeneratorBase
        {
            Type[] types = new Type[] { typeof(ICodeGeneratorHost) };
            ConstructorInfo constructorInfo = typeof(T).GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                types,
                null);
            // T must have an instance constructor, public or not, taking exactly one
            // ICodeGeneratorHost. Otherwise GetConstructor returns null and this call throws.
            return (CodeGeneratorBase)constructorInfo.Invoke(new object[] { rewriter });
        }
    }

    /// Private class that just identifies the ILGeneratorLabels associated with the logic of generic
    /// exception handling.
    private sealed class ExceptionRegion
    {
        private ILGeneratorLabel _startLabel;
        private ILGeneratorLabel _endLabel;
        private ILGeneratorLabel _handlerEndLabel;

        internal ILGeneratorLabel GetStartLabel()
        {
            return this._startLabel;
        }

        internal void SetStartLabel(ILGeneratorLabel label)
        {
            this._startLabel = label;
        }

        internal ILGeneratorLabel GetEndLabel()
        {
            return this._endLabel;
        }

        internal void SetEndLabel(ILGeneratorLabel label)
        {
            this._endLabel = label;
        }

        internal ILGeneratorLabel GetHandlerEndLabel()
        {
            return this._handlerEndLabel;
        }

        internal void SetHandlerEndLabel(ILGeneratorLabel label)
        {
            this._handlerEndLabel = label;
        }
    }

    #region Fields

    private Type _csharpDriverType;
    private List<RewriterBinding> _transformerPairs;
    private IMethodDefinition _SetCustomAttributesMethodDef;
    private IMethodDefinition _SetCustomAttributesMethodArgsDef;
    private ILGenerator _ilGenerator;

    private IEnumerator<ILocalScope> _localScopeIterator;
    private bool _moreScopes;
    private Stack<ILocalScope> _localScopeStack;

    private Dictionary<IOperation, ILGeneratorLabel> _branchLabels;
    private Dictionary<uint, ILGeneratorLabel> _offsetToLabel;

    private Stack<ExceptionRegion> _labelsStack;
    private List<ExceptionRegion> _labels;

    #endregion

    #region Constructors, etc.

    /// <summary>
    /// Constructor
    /// </summary>
    internal RewriteEngine(IMetadataHost host, string targetAssemblyPath, PdbReader targetPDBReader)
        : base(host, false)
    {
        this.MetadataHost = host;
        this.PdbReader = targetPDBReader;

        this._offsetToLabel = new Dictionary<uint, ILGeneratorLabel>();
        this._branchLabels = new Dictionary<IOperation, ILGeneratorLabel>();
        this._localScopeStack = new Stack<ILocalScope>();
        this._labelsStack = new Stack<ExceptionRegion>();
        this._labels = new List<ExceptionRegion>();

        // We'll need to design something smarter to make sure we get the right version of mscorlib,
        // but this is close.
        this.host.LoadAssembly(
            new AssemblyIdentity(
                this.host.CoreAssemblySymbolicIdentity,
                System.Reflection.Assembly.GetAssembly(typeof(object)).Location));
        this.MsCorLib = new CoreTypes(this.host);

        this.CciDriverAssembly = this.host.LoadUnitFrom(targetAssemblyPath) as IAssembly;
        // Both a null result and the dummy assembly mean the load failed.
        if (this.CciDriverAssembly == null || this.CciDriverAssembly == Dummy.Assembly)
        {
            throw new FileLoadException("Assembly is marked as transformable, but did not load properly.", targetAssemblyPath);
        }
        // The loaded unit is deep-copied into a mutable model, which the rewriter then edits in
        // place.
        this.CciDriverAssembly = (IAssembly)new MetadataDeepCopier(this.host).Copy(this.CciDriverAssembly);
        this.CciDriverTypes = new KnownTypeRegistry(this.CciDriverAssembly);

        // We need an unmodified version of the assembly for reflection.
        this.ClrDriverAssembly = System.Reflection.Assembly.LoadFrom(targetAssemblyPath);
        this.ClrDriverTypes = new DriverTypeLocator(this.ClrDriverAssembly);

        List<RewriterBinding> transformerPairs = new List<RewriterBinding>();
        transformerPairs.Add(RewriterBinding.Create<PropertyCodeGenerator>(this, this.CciDriverTypes.KnownType33));
        transformerPairs.Add(RewriterBinding.Create<PropertyAccessorGenerator>(this, this.CciDriverTypes.KnownType17));
        transformerPairs.Add(RewriterBinding.Create<ReadTransitionCodeGenerator>(this, this.CciDriverTypes.KnownType12));
        transformerPairs.Add(RewriterBinding.Create<CoercionCodeGenerator>(this, this.CciDriverTypes.KnownType13));
        transformerPairs.Add(RewriterBinding.Create<AllowedValuesGenerator>(this, this.CciDriverTypes.KnownType14));
        transformerPairs.Add(RewriterBinding.Create<FieldRewriter>(this, this.CciDriverTypes.KnownType09));
        transformerPairs.Add(RewriterBinding.Create<FieldRewriter>(this, this.CciDriverTypes.KnownType10));
        transformerPairs.Add(RewriterBinding.Create<PropertyRewriter>(this, this.CciDriverTypes.KnownType16));
        // Second binding on KnownType09; it runs after FieldRewriter for the same attribute.
        transformerPairs.Add(RewriterBinding.Create<PropertyLockPolicy>(this, this.CciDriverTypes.KnownType09));
        transformerPairs.Add(RewriterBinding.Create<EventLockPolicy>(this, this.CciDriverTypes.KnownType11));
        // Second binding on KnownType10; it runs after the other FieldRewriter.
        transformerPairs.Add(RewriterBinding.Create<MethodLockPolicy>(this, this.CciDriverTypes.KnownType10));
        this._transformerPairs = transformerPairs;

        this._SetCustomAttributesMethodDef = Microsoft.Cci.TypeHelper.GetMethod(
            this.CciDriverTypes.KnownType06,
            host.NameTable.GetNameFor("SetCustomAttributes"),
            new ITypeReference[] { this.MsCorLib.SystemString });
        // Both SetCustomAttributes overloads on KnownType06, the string one and the parameterless
        // one, must exist, or construction fails.
        if (this._SetCustomAttributesMethodDef == null || this._SetCustomAttributesMethodDef == Dummy.Method) { throw new MissingMethodException(TypeNameTable.TypeNameG, "SetCustomAttributes"); }

        this._SetCustomAttributesMethodArgsDef = Microsoft.Cci.TypeHelper.GetMethod(
            this.CciDriverTypes.KnownType06,
            this.MetadataHost.NameTable.GetNameFor("SetCustomAttributes"),
            new ITypeReference[] { });
        if (this._SetCustomAttributesMethodArgsDef == null || this._SetCustomAttributesMethodArgsDef == Dummy.Method) { throw new MissingMethodException(TypeNameTable.TypeNameG, "SetCustomAttributes"); }
    }

    #endregion

    #region Properties

    public IMetadataHost MetadataHost { get; private set; }

    public CoreTypes MsCorLib { get; private set; }

    public IAssembly CciDriverAssembly { get; private set; }

    public System.Reflection.Assembly ClrDriverAssembly { get; private set; }

    public PdbReader PdbReader { get; private set; }

    public KnownTypeRegistry CciDriverTypes { get; private set; }

    public DriverTypeLocator ClrDriverTypes { get; private set; }

    public Dictionary<ITypeDefinitionMember, List<string>> CachedPropertyInvalidators { get; private set; }

    #endregion

    #region Private Methods

    /// <summary>
    /// Looks up an IL generator label for the specified offset.
    /// </summary>
    /// <param name="offset">Label offset to look up.</param>
    /// <returns></returns>
    private ILGeneratorLabel GetOrCreateLabelForOffset(uint offset)
    {
        // All uses of one offset share one label. For example, a try ending at 20 and a handler
        // starting at 20 resolve to the same mark.
        ILGeneratorLabel label;
        if (!this._offsetToLabel.TryGetValue(offset, out label))
        {
            label = new ILGeneratorLabel();
            this._offsetToLabel.Add(offset, label);
        }

        return label;
    }

    /// <summary>
    /// Given a readonly collection of ILOperations, creates and collects all of the labels that the operations need.
    /// </summary>
    /// <param name="ops"></param>
    private void PopulateLabelsForOpsCollection(IEnumerable<IOperation> ops)
    {
        // Labels are needed for the targets of single branches and for the targets of switch cases.
        var branchTargets = from op in ops
                            where op.Value is OperationHolder
                            select (OperationHolder)op.Value;
        foreach (OperationHolder holder in branchTargets)
        {
            if (!this._branchLabels.ContainsKey(holder.Operation()))
            {
                this._branchLabels.Add(holder.Operation(), new ILGeneratorLabel());
            }
        }

        var switchTargets = from op in ops
                            where op.Value is OperationHolder[]
                            from holder in (OperationHolder[])op.Value
                            select holder;
        foreach (OperationHolder holder in switchTargets)
        {
            if (!this._branchLabels.ContainsKey(holder.Operation()))
            {
                this._branchLabels.Add(holder.Operation(), new ILGeneratorLabel());
            }
        }
    }

    /// <summary>
    /// Performs a pass over the body's List of IOperations and creates associations of labels with offsets into the IL.
    /// </summary>
    /// <param name="methodBody"></param>
    private void InitializeLabels(IMethodBody methodBody)
    {
        // These collections are fields shared by every method body, so they must start empty for
        // each one. Otherwise labels from a previous body would leak into this one.
        this._offsetToLabel.Clear();
        this._branchLabels.Clear();
        this._localScopeStack.Clear();
        this._labelsStack.Clear();
        this._labels.Clear();

        IEnumerable<IOperation> branchOperations = from op in methodBody.Operations
                                                   where OperationCodeExtensions.IsBranch(op.OperationCode)
                                                   select op;

        foreach (IOperation operation in branchOperations)
        {
            Operation branchOperation = (Operation)operation;
            if (branchOperation.OperationCode == OperationCode.Switch)
            {
                uint[] switchCaseOffsets = (uint[])branchOperation.Value;
                OperationHolder[] targets = new OperationHolder[switchCaseOffsets.Length];
                for (int n = 0; n < switchCaseOffsets.Length; n++)
                {
                    // Raw branch offsets become references to the target operation itself, so
                    // targets still resolve after generators insert or move operations. First
                    // throws if no operation starts at the offset.
                    IOperation target = methodBody.Operations.First(op => op.Offset == switchCaseOffsets[n]);
                    targets[n] = new OperationHolder(target);
                }
                // From here on, switch operands are OperationHolder arrays, and WriteOperation and
                // PopulateLabelsForOpsCollection rely on that shape.
                branchOperation.Value = targets;
            }
            else
            {
                // A non-switch branch operand is read as a single uint offset and replaced the
                // same way as the switch cases above.
                IOperation target = methodBody.Operations.First(op => op.Offset == (uint)branchOperation.Value);
                branchOperation.Value = new OperationHolder(target);
            }
        }

        foreach (IOperationExceptionInformation info in methodBody.OperationExceptionInformation)
        {
            // Handlers from the original body are registered with labels before any operation is
            // written. Those labels are marked later, when an operation at the matching offset is
            // written.
            this._ilGenerator.AddExceptionHandlerInformation(info.HandlerKind, info.ExceptionType,
            GetOrCreateLabelForOffset(info.TryStartOffset), GetOrCreateLabelForOffset(info.TryEndOffset),
            GetOrCreateLabelForOffset(info.HandlerStartOffset), GetOrCreateLabelForOffset(info.HandlerEndOffset),
            info.HandlerKind == HandlerKind.Filter ? GetOrCreateLabelForOffset(info.FilterDecisionStartOffset) : null);
        }
    }

    /// <summary>
    /// Closes the open scopes and registers the collected finally regions after the body has been written.
    /// </summary>
    /// <param name="methodBody"></param>
    private void FinishLabels(IMethodBody methodBody)
    {
        // Debug scopes still open when the body ends are closed here, so every BeginScope has a
        // matching EndScope.
        while (this._localScopeStack.Count > 0)
        {
            this._ilGenerator.EndScope();
            this._localScopeStack.Pop();
        }

        foreach (ExceptionRegion region in this._labels)
        {
            // The try end label also serves as the handler start, because the finally block begins
            // exactly where the try part ends.
            this._ilGenerator.AddExceptionHandlerInformation(HandlerKind.Finally, null,
                region.GetStartLabel(), region.GetEndLabel(), region.GetEndLabel(), region.GetHandlerEndLabel(), null);
        }
    }

    #endregion

    #region public Methods

    public bool HasAssemblyMarker()
    {
        // The assembly is treated as a rewrite target only if it carries the KnownType06
        // attribute.
        return CustomAttributeExtensions.HasAttributeOfType(this.CciDriverAssembly.AssemblyAttributes, this.CciDriverTypes.KnownType06);
    }

    /// <summary>
    /// Rewrite the PE Assembly file to runtime Generated assembly file.
    /// </summary>
    /// <returns>
    /// The rewritten PE assembly file in IAssembly format.
    /// </returns>
    public IAssembly RewriteAssembly()
    {
        // Each plain rewrite starts with an empty invalidator map. RewriteWithInvalidators instead
        // uses the caller's map as given.
        this.CachedPropertyInvalidators = new Dictionary<ITypeDefinitionMember, List<string>>();

        return Rewrite(this.CciDriverAssembly);
    }

    public IAssembly RewriteWithInvalidators(Dictionary<ITypeDefinitionMember, List<string>> cachedPropertyInvalidators)
    {
        this.CachedPropertyInvalidators = cachedPropertyInvalidators;

        return Rewrite(this.CciDriverAssembly);
    }

    /// <summary>
    /// Rewrites the assembly, then adds the resource version and code base attributes to it.
    /// </summary>
    /// <param name="assembly">
    /// The input IAssembly to be rewritten.
    /// </param>
    public override IAssembly Rewrite(IAssembly assembly)
    {
        // The base pass runs first, so the attributes added below land on the rewritten assembly.
        // If the result is not a mutable Assembly, it is returned without them.
        assembly = base.Rewrite(assembly);
        Microsoft.Cci.MutableCodeModel.Assembly assemblyDef = assembly as Microsoft.Cci.MutableCodeModel.Assembly;
        if (assemblyDef == null)
        {
            return assembly;
        }

        // Add the resource version attribute
        this.AddResourceVersionAttribute(assemblyDef.AssemblyAttributes, this.GetType().Assembly.GetName().Version.ToString());

        IMethodDefinition methodDefinition = Microsoft.Cci.TypeHelper.GetMethod(
            this.CciDriverTypes.KnownType24,
            this.MetadataHost.NameTable.GetNameFor("SetCustomAttributes"),
            new ITypeReference[] { this.MsCorLib.SystemString });
        // If KnownType24 has no SetCustomAttributes(string), the code location attribute is
        // skipped and an error is logged, but the assembly is still returned.
        if (methodDefinition != null && methodDefinition != Dummy.Method)
        {
            string codeLocation = this.GetCodeBaseLocation();
            CustomAttribute codeLocationCustomAttribute = new CustomAttribute()
            {
                Constructor = methodDefinition,
                Arguments = new List<IMetadataExpression>(
                    new MetadataConstant[] { new MetadataConstant() { Type = this.MsCorLib.SystemString.ResolvedType, Value = codeLocation } })
            };
            assemblyDef.AssemblyAttributes.Add(codeLocationCustomAttribute);
        }
        else
        {
            OutputLogger.Error(Resources.CciDriverAssemblyLoadFailureMessage, new object[] { TypeNameTable.TypeNameY });
        }

        return assemblyDef;
    }

    private string GetCodeBaseLocation()
    {
        string dllLocation = string.Empty;

        return dllLocation;
    }

    /// <summary>
    /// Remembers the runtime type of the concrete driver class, then rewrites the type.
    /// </summary>
    /// <param name="namespaceTypeDefinition">
    /// The types read from the original dll file.
    /// </param>
    public override INamespaceTypeDefinition Rewrite(INamespaceTypeDefinition namespaceTypeDefinition)
    {
        // If the driver type can't be found by reflection, the failure is logged and the type is
        // still rewritten. _csharpDriverType keeps whatever it held before.
        try
        {
            if (this.CciDriverTypes.IsNonInterfaceAssignableToKnownType01(namespaceTypeDefinition.ResolvedType))
            {
                string fullName = TypeExtensions.GetReflectionName(namespaceTypeDefinition);
                this._csharpDriverType = this.ClrDriverAssembly.GetType(fullName);
            }
        }
        catch
        {
            OutputLogger.Error(Resources.TypeInitializationFailedMessage, new object[] { namespaceTypeDefinition.Name.Value });
        }

        return base.Rewrite(namespaceTypeDefinition);
    }

    /// <summary>
    /// Determines if a type definition member has the specified attribute applied to it.
    /// </summary>
    /// <param name="member">The type definition member to check.</param>
    /// <param name="attributeType">The type reference for the attribute to check.</param>
    /// <returns></returns>
    private bool FeaturedWith(ITypeDefinitionMember member, ITypeDefinition attributeType)
    {
        // The attribute counts only on members of a non-interface type assignable to KnownType01.
        bool hasIviDriver = this.CciDriverTypes.IsNonInterfaceAssignableToKnownType01(member.ContainingTypeDefinition);
        bool featuredWith = Microsoft.Cci.AttributeHelper.Contains(member.Attributes, attributeType);
        return hasIviDriver && featuredWith;
    }

    /// <summary>
    /// Determines if the specified method is planted on the concrete or abstract driver.
    /// </summary>
    /// <param name="method">Method in question.</param>
    /// <returns></returns>
    private bool HasAddedMethodAttribute(IMethodDefinition method)
    {
        return FeaturedWith(method, this.CciDriverTypes.KnownType10);
    }

    /// <summary>
    /// Determines if the specified property is planted on the concrete or abstract driver.
    /// </summary>
    /// <param name="property">Property in question.</param>
    /// <returns></returns>
    private bool HasAddedPropertyAttribute(IPropertyDefinition property)
    {
        return FeaturedWith(property, this.CciDriverTypes.KnownType09);
    }

    /// <summary>
    /// Determines if the specified event is planted on the concrete or abstract driver.
    /// </summary>
    /// <param name="evt">Event in question.</param>
    /// <returns></returns>
    private bool HasAddedEventAttribute(IEventDefinition evt)
    {
        return FeaturedWith(evt, this.CciDriverTypes.KnownType11);
    }

    /// <summary>
    /// Determines if the provided member carries the driver marker attribute.
    /// </summary>
    /// <param name="member">The member to check.</param>
    /// <returns></returns>
    private bool IsICCE2Driver(ITypeDefinitionMember member)
    {
        return CustomAttributeExtensions.HasAttributeOfType(member.Attributes, this.CciDriverTypes.KnownType06);
    }

    /// <summary>
    /// Add the ExternalDriverInterface Attribute 
    /// to the input IMethodDefinition.
    /// </summary>
    /// <param name="attributes">
    /// The IMethodDefinition who will be added the ExternalDriverInterface Attribute.
    /// </param>
    private void AddExternalDriverInterfaceAttribute(List<ICustomAttribute> attributes)
    {
        CustomAttribute att = new CustomAttribute();
        // The parameterless overload is used, so the attribute carries no arguments.
        att.Constructor = this._SetCustomAttributesMethodArgsDef;
        attributes.Add(att);
    }

    /// <summary>
    /// Add the ResourceVersion Attribute  to the assembly
    /// </summary>
    private void AddResourceVersionAttribute(List<ICustomAttribute> attributes, string fileVersion)
    {
        MetadataConstant version = new MetadataConstant();
        version.Type = this.MsCorLib.SystemString.ResolvedType;
        version.Value = fileVersion;

        CustomAttribute att = new CustomAttribute();
        // The string overload is used, and its single argument is the version text.
        att.Constructor = this._SetCustomAttributesMethodDef;
        att.Arguments = new List<IMetadataExpression>() { version };

        attributes.Add(att);
    }

    /// <summary>
    /// Test to see if the provided method matches the methodRef.
    /// This is more complicated than it should be, but it checks several things.
    /// The method must be a proper lookup on the MethodDef and the MethodRef
    /// must have a resolved method.
    /// Once we have both of those, the internedKeys are compared, which
    /// tests for param types, name, and the other typical stuff.
    /// </summary>
    /// <param name="methodDef"></param>
    /// <param name="methodRef"></param>
    /// <returns></returns>
    private bool AreSameMethod(IMethodDefinition methodDef, IMethodReference methodRef)
    {
        if (methodDef == null)
        {
            throw new ArgumentNullException("methodDef");
        }
        // A missing reference, or one that doesn't resolve, counts as no match rather than an
        // error.
        if (methodRef == null || methodRef.ResolvedMethod == null)
        {
            return false;
        }
        // Interned keys compare the name, parameter types and containing type, so two distinct
        // objects for one method still match.
        return (methodRef.ResolvedMethod.InternedKey == methodDef.ResolvedMethod.InternedKey);
    }

    /// <summary>
    /// Searches for an event among the provided event members that has an adder
    /// or remover that matches the provided method.
    /// </summary>
    /// <param name="methodDef"></param>
    /// <returns></returns>
    private IEventDefinition GetContextEventForMethod(IMethodDefinition methodDef)
    {
        // Returns null when no event's adder or remover is this method.
        return methodDef.Container.Events.FirstOrDefault(e => (AreSameMethod(methodDef, e.Adder) || AreSameMethod(methodDef, e.Remover)));
    }

    /// <summary>
    /// Searches for a property among the provided property members that has a getter
    /// or setter that matches the provided method.
    /// </summary>
    /// <param name="methodDef"></param>
    /// <returns></returns>
    private IPropertyDefinition GetContextPropertyForMethod(IMethodDefinition methodDef)
    {
        // Returns null when no property's getter or setter is this method.
        return methodDef.Container.Properties.FirstOrDefault(p => (AreSameMethod(methodDef, p.Getter) || AreSameMethod(methodDef, p.Setter)));
    }

    #endregion

    #region overridden methods in MetadataRewriter

    /// <summary>
    /// Trigger our rewrite logic, but then call the base to actually modify the method.
    /// </summary>
    /// <param name="typeDefinitionMember"></param>
    public override void RewriteChildren(TypeDefinitionMember typeDefinitionMember)
    {
        // Children are rewritten first. Then the parameterless SetCustomAttributes attribute is
        // added to every method that has a featured context.
        base.RewriteChildren(typeDefinitionMember);

        IMethodDefinition methodDef = typeDefinitionMember as IMethodDefinition;
        if (methodDef == null || methodDef == Dummy.Method) { return; }

        ITypeDefinitionMember member;
        if (this.TryGetPropertyEventOrMethodContext(methodDef, out member))
        {
            // Attributes may be null on a member that has none; a new list is created before
            // adding.
            if (typeDefinitionMember.Attributes == null)
            {
                typeDefinitionMember.Attributes = new List<ICustomAttribute>();
            }
            this.AddExternalDriverInterfaceAttribute(typeDefinitionMember.Attributes);
        }
    }

    /// <summary>
    /// Trigger our rewrite logic, but then call the base to actually modify the method body if applicable.
    /// </summary>
    /// <param name="methodBody"></param>
    public override IMethodBody Rewrite(IMethodBody methodBody)
    {
        IMethodDefinition methodDef = methodBody.MethodDefinition;
        ITypeDefinitionMember typeDefinitionMember;
        if (!TryGetPropertyEventOrMethodContext(methodDef, out typeDefinitionMember))
        {
            // Methods not tied to a featured property, event or method pass through the base
            // rewriter unchanged.
            return base.Rewrite(methodBody);
        }
        IMethodBody result;
        try
        {
            this._ilGenerator = new ILGenerator(this.host, methodDef);

            if (null != this.PdbReader)
            {
                foreach (INamespaceScope namespaceScope in this.PdbReader.GetNamespaceScopes(methodBody))
                {
                    foreach (IUsedNamespace usedNamespace in namespaceScope.UsedNamespaces)
                    {
                        this._ilGenerator.UseNamespace(usedNamespace.NamespaceName.Value);
                    }
                }
            }

            // The iterator stays null when no PDB reader was supplied. _moreScopes then stays
            // false, so no scopes are opened.
            this._localScopeIterator = this.PdbReader == null ? null : this.PdbReader.GetLocalScopes(methodBody).GetEnumerator();
            this._moreScopes = this._localScopeIterator != null && this._localScopeIterator.MoveNext();

            this.StructureBody(methodBody, typeDefinitionMember);

            // A null LocalVariables collection is passed on as an empty list.
            result = new ILGeneratorMethodBody(this._ilGenerator, methodBody.LocalsAreZeroed, methodBody.MaxStack, methodDef, (methodBody.LocalVariables == null) ? new List<ILocalDefinition>() : methodBody.LocalVariables, Enumerable<ITypeDefinition>.Empty);
        }
        catch
        {
            OutputLogger.Error(Resources.CciDriverMethodRewriteFailureMessage, new object[] { MemberHelper.GetMemberSignature(methodBody.MethodDefinition, NameFormattingOptions.SmartTypeName) });

            // Branch operands turned into operation holders are turned back into offsets.
            if (methodBody.Operations != null)
            {
                foreach (IOperation operation in methodBody.Operations)
                {
                    Operation branchOperation = operation as Operation;
                    if (branchOperation == null) { continue; }
                    OperationHolder holder = branchOperation.Value as OperationHolder;
                    if (holder != null) { branchOperation.Value = holder.Operation().Offset; }
                    OperationHolder[] holders = branchOperation.Value as OperationHolder[];
                    if (holders != null) { branchOperation.Value = holders.Select(h => h.Operation().Offset).ToArray(); }
                }
            }

            // Return the input method body without any rewriting in case of rewriting issues.
            result = methodBody;
        }
        finally
        {
            // Per-body state is reset even on failure, so the next body never sees this generator
            // or scope iterator.
            this._ilGenerator = null;
            this._localScopeIterator = null;
            this._moreScopes = false;
        }

        return result;
    }

    #endregion

    #region methods that walk bodies for additional transformation

    /// <summary>
    /// A featured property takes precedence over a featured event, and both take precedence over
    /// the method's own attribute. An accessor is therefore processed with its property's or
    /// event's attributes.
    /// </summary>
    private bool TryGetPropertyEventOrMethodContext(IMethodDefinition methodDef, out ITypeDefinitionMember member)
    {
        member = null;
        IPropertyDefinition property = GetContextPropertyForMethod(methodDef);
        IEventDefinition evt = GetContextEventForMethod(methodDef);
        bool featuredMethod = HasAddedMethodAttribute(methodDef);

        // An accessor counts only if its property carries the KnownType09 attribute and the
        // property is declared on a non-interface type assignable to KnownType01.
        bool featuredProperty = property != null && this.HasAddedPropertyAttribute(property);
        bool featuredEvent = evt != null && this.HasAddedEventAttribute(evt);
        if (featuredProperty)
        {
            member = property;
        }
        else if (featuredEvent)
        {
            member = evt;
        }
        else if (featuredMethod)
        {
            member = methodDef;
        }

        return (member != null);
    }

    private void StructureBody(IMethodBody methodBody, ITypeDefinitionMember typeDefinitionMember)
    {
        IMethodDefinition methodDefinition = methodBody.MethodDefinition;

        this.InitializeLabels(methodBody);

        // A body with no operations is treated as an empty list.
        List<IOperation> operations = methodBody.Operations == null ? new List<IOperation>() : methodBody.Operations.ToList<IOperation>();

        // Labels for the original branch targets exist before any generator runs.
        this.PopulateLabelsForOpsCollection(operations);

        // An empty body falls back to the dummy source location.
        ILocation currentSourceLocation = operations.Count > 0 ? operations[0].Location : SourceDummy.PrimarySourceLocation;
        bool isFirstOperation = true;
        // Every binding whose attribute the member carries runs, in list order, on the same
        // operations list, so each generator sees the edits of the ones before it. KnownType09
        // drives three generators and KnownType10 two, so reordering this list changes the output.
        foreach (RewriterBinding binding in this._transformerPairs)
        {
            if (Microsoft.Cci.AttributeHelper.Contains(typeDefinitionMember.Attributes, binding.GetAttributeType()))
            {
                binding.GetGenerator().ProcessMethod(this._csharpDriverType, methodBody as Microsoft.Cci.MutableCodeModel.MethodBody, operations, methodDefinition, typeDefinitionMember);
            }
        }

        // This second pass picks up branch targets that appear only in operations the generators
        // added or changed. ContainsKey keeps the labels from the first pass, so each target keeps
        // exactly one label.
        this.PopulateLabelsForOpsCollection(operations);

        foreach (Microsoft.Cci.IOperation op in operations)
        {
            this.WriteCustomOperationBeforeRewrite(op, isFirstOperation, currentSourceLocation);
            this.MarkOperationIfNeeded(op);

            if (op is OperationBase)
            {
                this.WriteExceptionRegionOperation(op);
            }
            else
            {
                this.WriteOperation(op);
            }

            // Only the first operation is written with force set.
            isFirstOperation = false;
        }

        this.FinishLabels(methodBody);
    }

    /// <summary>
    /// Mark the label for this operation, if any.
    /// </summary>
    /// <param name="current"></param>
    private void MarkOperationIfNeeded(IOperation current)
    {
        ILGeneratorLabel label;
        // A branch target is marked whatever its location, so every branch emitted in
        // WriteOperation has a defined destination.
        if (this._branchLabels.TryGetValue(current, out label))
        {
            this._ilGenerator.MarkLabel(label);
        }

        // Only operations with a real source location mark the exception-handler label for their
        // offset. Operations carrying the dummy location never do.
        if (current.Location != SourceDummy.PrimarySourceLocation)
        {
            if (this._offsetToLabel.TryGetValue(current.Offset, out label))
            {
                this._ilGenerator.MarkLabel(label);
            }
        }
    }

    /// <summary>
    /// Opens, ends or closes a finally region for the provided inserted operation.
    /// </summary>
    /// <param name="op"></param>
    private void WriteExceptionRegionOperation(IOperation op)
    {
        // The label is created up front, but only the three recognised operation kinds below mark
        // it. Any other OperationBase writes nothing.
        ILGeneratorLabel label = new ILGeneratorLabel();
        // A DefaultOperation opens a new finally region at the current position. Regions are
        // stacked, so they may nest.
        if (op is DefaultOperation)
        {
            this._ilGenerator.MarkLabel(label);
            ExceptionRegion region = new ExceptionRegion();
            region.SetStartLabel(label);
            this._labelsStack.Push(region);
            return;
        }

        // A PlaceholderOperation ends the try part of the innermost open region. With no open
        // region it writes nothing.
        if (op is PlaceholderOperation && this._labelsStack.Count > 0)
        {
            this._ilGenerator.MarkLabel(label);
            this._labelsStack.Peek().SetEndLabel(label);
            return;
        }

        // The endfinally instruction is emitted before the handler end is marked, so the handler
        // range includes it. Regions are recorded as they close, inner ones first.
        if (op is EndFinallyOperation && this._labelsStack.Count > 0)
        {
            ExceptionRegion region = this._labelsStack.Pop();
            region.SetHandlerEndLabel(label);
            this._ilGenerator.Emit(op.OperationCode);
            this._ilGenerator.MarkLabel(label);
            this._labels.Add(region);
        }
    }

    /// <summary>
    /// Writes the provided operation out to the il generator.
    /// </summary>
    /// <param name="op"></param>
    private void WriteOperation(IOperation op)
    {
        // Switch operands are holder arrays and single branches have one holder; each is resolved
        // to the label created for its target.
        if (OperationCodeExtensions.IsBranch(op.OperationCode))
        {
            if (op.Value is OperationHolder[])
            {
                OperationHolder[] holders = (OperationHolder[])op.Value;
                ILGeneratorLabel[] targets = new ILGeneratorLabel[holders.Length];
                for (int i = 0; i < holders.Length; i++)
                {
                    targets[i] = this._branchLabels[holders[i].Operation()];
                }
                this._ilGenerator.Emit(OperationCode.Switch, targets);
                return;
            }

            if (op.Value is OperationHolder)
            {
                OperationHolder holder = (OperationHolder)op.Value;
                // Short branch forms carry a one-byte signed displacement (-128 to 127).
                // Generators can lengthen the body, so every branch is written in its long form to
                // keep distant targets reachable.
                this._ilGenerator.Emit(ILGenerator.LongVersionOf(op.OperationCode), this._branchLabels[holder.Operation()]);
                return;
            }
        }
        else
        {
            switch (op.OperationCode)
            {
                // The short store-local forms take no operand.
                case OperationCode.Stloc_0:
                case OperationCode.Stloc_1:
                case OperationCode.Stloc_2:
                case OperationCode.Stloc_3:
                    this._ilGenerator.Emit(op.OperationCode);
                    break;

                case OperationCode.Stloc_S:
                case OperationCode.Stloc:
                    // Stloc_S and Stloc pass their operand through unchanged.
                    this._ilGenerator.Emit(op.OperationCode, op.Value);
                    break;

                default:
                    if (op.Value == null)
                    {
                        this._ilGenerator.Emit(op.OperationCode);
                    }
                    else
                    {
                        // This MUST be a switch statement! If/Else statements (same thing more or less) produce assembly that fails some Driver tests.
                        // For some reason, the compiler can figure out which overload to use here with a switch, but not with if statement chains.
                        // If the overload resolution for this Emit call is ever (mistakenly?) changed to an if chain, watch out.
                        switch (Convert.GetTypeCode(op.Value))
                        {
                            case TypeCode.Byte:
                                this._ilGenerator.Emit(op.OperationCode, (byte)op.Value);
                                break;

                            case TypeCode.Double:
                                this._ilGenerator.Emit(op.OperationCode, (double)op.Value);
                                break;

                            case TypeCode.Int16:
                                this._ilGenerator.Emit(op.OperationCode, (short)op.Value);
                                break;

                            case TypeCode.Int32:
                                this._ilGenerator.Emit(op.OperationCode, (int)op.Value);
                                break;

                            case TypeCode.Int64:
                                this._ilGenerator.Emit(op.OperationCode, (long)op.Value);
                                break;

                            case TypeCode.Object:
                                IFieldReference fieldRef = op.Value as IFieldReference;
                                if (fieldRef != null)
                                {
                                    // Field, method and type references are rewritten so they
                                    // point into the rewritten model; locals, parameters and
                                    // signatures are emitted as they are.
                                    this._ilGenerator.Emit(op.OperationCode, this.Rewrite(fieldRef));
                                    break;
                                }

                                ILocalDefinition localDef = op.Value as ILocalDefinition;
                                if (localDef != null)
                                {
                                    this._ilGenerator.Emit(op.OperationCode, localDef);
                                    break;
                                }

                                IMethodReference methodRef = op.Value as IMethodReference;
                                if (methodRef != null)
                                {
                                    this._ilGenerator.Emit(op.OperationCode, this.Rewrite(methodRef));
                                    break;
                                }

                                IParameterDefinition paramDef = op.Value as IParameterDefinition;
                                if (paramDef != null)
                                {
                                    this._ilGenerator.Emit(op.OperationCode, paramDef);
                                    break;
                                }

                                ISignature signature = op.Value as ISignature;
                                if (signature != null)
                                {
                                    this._ilGenerator.Emit(op.OperationCode, signature);
                                    break;
                                }

                                ITypeReference typeReference = op.Value as ITypeReference;
                                if (typeReference != null)
                                {
                                    this._ilGenerator.Emit(op.OperationCode, this.Rewrite(typeReference));
                                    break;
                                }

                                // An object operand of any other kind aborts the rewrite of this
                                // body, and the caller keeps the original body.
                                throw new Exception("Type that couldn't be resolved was found while analyzing IL operations!");

                            case TypeCode.SByte:
                                this._ilGenerator.Emit(op.OperationCode, (sbyte)op.Value);
                                break;

                            case TypeCode.Single:
                                this._ilGenerator.Emit(op.OperationCode, (float)op.Value);
                                break;

                            case TypeCode.String:
                                this._ilGenerator.Emit(op.OperationCode, (string)op.Value);
                                break;

                            default:
                                // Operand types not listed here abort the rewrite in the same way.
                                throw new Exception("Type that couldn't be resolved was found while analyzing IL operations!");
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Writes a custom operation out to the IL Generator before allowing normal writing logic to continue...
    /// </summary>
    /// <param name="op"></param>
    /// <param name="force"></param>
    /// <param name="currentSourceLocation"></param>
    private void WriteCustomOperationBeforeRewrite(IOperation op, bool force, ILocation currentSourceLocation)
    {
        // The first operation is compared with the location taken from the first operation before
        // the generators ran. If a generator inserted a new first operation, it gets that original
        // location.
        if (force && op.Location != currentSourceLocation && op is Operation)
        {
            this._ilGenerator.MarkSequencePoint(currentSourceLocation);
        }
        else
        {
            this._ilGenerator.MarkSequencePoint(op.Location);
        }
        // Without a PDB only the sequence point is written, and no local scopes are opened or
        // closed.
        if (this._localScopeIterator == null) { return; }

        ILocalScope localScope = null;
        // Scopes that end at or before this offset are closed first. For example, a scope at
        // offset 10 with length 5 covers 10 to 14, so an operation at 15 closes it.
        while (this._localScopeStack.Count > 0)
        {
            localScope = this._localScopeStack.Peek();
            if (op.Offset < localScope.Offset + localScope.Length) { break; }

            this._localScopeStack.Pop();
            this._ilGenerator.EndScope();
            localScope = null;
        }

        // Scopes are opened in the order the PDB yields them. A scope that doesn't contain this
        // operation stops the loop until a later operation falls inside it.
        while (this._moreScopes)
        {
            localScope = this._localScopeIterator.Current;
            if (localScope.Offset <= op.Offset && op.Offset < localScope.Offset + localScope.Length)
            {
                this._localScopeStack.Push(localScope);
                this._ilGenerator.BeginScope();

                foreach (ILocalDefinition variable in this.PdbReader.GetVariablesInScope(localScope))
                {
                    this._ilGenerator.AddVariableToCurrentScope(variable);
                }

                foreach (ILocalDefinition constant in this.PdbReader.GetConstantsInScope(localScope))
                {
                    this._ilGenerator.AddConstantToCurrentScope(constant);
                }

                this._moreScopes = this._localScopeIterator.MoveNext();
            }
            else
            {
                break;
            }
        }
    }
    #endregion
}
