/*
 * Makes the same decision as the event and property policies, but for non-static methods with the
 * driver's method attribute, and adds one rule. Locking is switched off for methods that implement
 * or override either overload of a method looked up on a helper type in a referenced assembly. The
 * constructor resolves those two overloads once, and ShouldModify reads the attribute and then
 * asks IsExcludedMethod.
 */
using System;
using System.Linq;
using ZennoVex.IviDriver.CodeGenerators;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

internal class MethodLockPolicy : InstrumentationGenerator
{
    private IMethodDefinition excludedMethod;
    /// <summary>
    /// Overload with one parameter of TimeoutType, paired with the parameterless ExcludedMethod.
    /// </summary>
    private IMethodDefinition excludedMethodWithArgument;

    private IMethodDefinition ExcludedMethod
    {
        get { return excludedMethod; }
        set { excludedMethod = value; }
    }

    private IMethodDefinition ExcludedMethodWithArgument
    {
        get { return excludedMethodWithArgument; }
        set { excludedMethodWithArgument = value; }
    }

    protected internal MethodLockPolicy(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
        // Picks the first referenced unit whose name matches the decoded string, then finds the
        // helper type inside that unit's resolved form.
        var rtAssemblyRef = CodeGeneratorHost.CciDriverAssembly.UnitReferences.FirstOrDefault(delegate(IUnitReference uRef) { return uRef.Name == CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓟᓒᒗᒭᓛᓒᓟᓎᓛ")); });
        var helperType = UnitHelper.FindType(CodeGeneratorHost.MetadataHost.NameTable, rtAssemblyRef.ResolvedUnit, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓟᓒᒗᒭᓛᓒᓟᓎᓛᒗᒲᒲᓟᓒᒭᓛᓒᓟᓎᓛᒾᓝᓒᓕᓒᓝᓢ")).Value);

        // The same encoded name is used for the lock flag read in ShouldModify.
        var methodName = CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒵᓘᓌᓔ"));

        ExcludedMethod = TypeHelper.GetMethod(helperType, methodName);
        ExcludedMethodWithArgument = TypeHelper.GetMethod(helperType, methodName, TimeoutType);
    }

    protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
    {
        useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
        lockTimeout = 0;

        // Static methods, and members that are not plain method definitions, return false with all
        // outputs cleared.
        if (methodDef.IsStatic || !(memberDef is MethodDefinition))
            return false;

        var attribute = MethodAttributeExtensions.GetMethodAttribute(methodDef, clrDriverType, CodeGeneratorHost.ClrDriverTypes.MethodAttributeType);
        if (attribute == null)
            return false;

        var overrideProps = new AttributeReader(attribute);
        if (attribute != null)
        {
            useLock = overrideProps.GetValue<bool>(StringDecoder.Decode("ᒵᓘᓌᓔ"));
            performObjectDisposedCheck = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒸᓋᓓᓎᓌᓝᒭᓒᓜᓙᓘᓜᓎᓍᒬᓑᓎᓌᓔ"));
            lockTimeout = Convert.ToDouble(overrideProps.GetValue<uint>(StringDecoder.Decode("ᒵᓘᓌᓔᒽᓒᓖᓎᓘᓞᓝᒶᓒᓕᓕᓒᓜᓎᓌᓘᓗᓍᓜ")));
            pollInstrumentErrors = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒹᓘᓕᓕᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒮᓛᓛᓘᓛᓜ"));
        }

        // Only the lock is dropped for excluded methods, and the disposed-check and polling flags
        // stay as read; for example, a lock of true with a disposed check of true still returns
        // true.
        if (useLock && IsExcludedMethod(methodDef))
            useLock = false;

        if (!useLock && !performObjectDisposedCheck)
            return pollInstrumentErrors;

        return true;
    }

    private bool IsExcludedMethod(IMethodDefinition methodDef)
    {
        // If either overload was not resolved, no method counts as excluded.
        if (ExcludedMethod == null || ExcludedMethodWithArgument == null)
            return false;

        // A match against either overload, by implicit implementation or explicit override, is
        // enough.
        return MethodAttributeExtensions.ImplicitlyImplements(methodDef, ExcludedMethodWithArgument)
            || MethodAttributeExtensions.ExplicitlyOverrides(methodDef, ExcludedMethodWithArgument)
            || MethodAttributeExtensions.ExplicitlyOverrides(methodDef, ExcludedMethod)
            || MethodAttributeExtensions.ImplicitlyImplements(methodDef, ExcludedMethod);
    }

}
