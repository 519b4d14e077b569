/*
 * Applies the shared lock-decision rule to non-static accessors whose member is a property
 * carrying the driver's property attribute, and reads the four settings from that attribute by
 * name.
 */
using System;
using ZennoVex.IviDriver.CodeGenerators;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

internal class PropertyLockPolicy : InstrumentationGenerator
{
    protected internal PropertyLockPolicy(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
    }

    protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
    {
        useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
        lockTimeout = 0;

        if (methodDef.IsStatic || !(memberDef is PropertyDefinition))
            return false;

        var pDef = memberDef as PropertyDefinition;

        var attribute = PropertyExtensions.GetCustomAttribute(pDef, clrDriverType, CodeGeneratorHost.ClrDriverTypes.PropertyAttributeType);

        if (attribute == null)
            return false;

        var overrideProps = new AttributeReader(attribute);
        useLock = overrideProps.GetValue<bool>(StringDecoder.Decode("ᒵᓘᓌᓔ"));
        // Both this flag and the polling flag are stored inverted, so an attribute value of true
        // turns that behaviour off.
        performObjectDisposedCheck = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒸᓋᓓᓎᓌᓝᒭᓒᓜᓙᓘᓜᓎᓍᒬᓑᓎᓌᓔ"));
        // The timeout is read as a uint and widened to a double, so 30 becomes 30.0 with no loss.
        lockTimeout = Convert.ToDouble(overrideProps.GetValue<uint>(StringDecoder.Decode("ᒵᓘᓌᓔᒽᓒᓖᓎᓘᓞᓝᒶᓒᓕᓕᓒᓜᓎᓌᓘᓗᓍᓜ")));
        pollInstrumentErrors = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒹᓘᓕᓕᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒮᓛᓛᓘᓛᓜ"));

        if (!useLock && !performObjectDisposedCheck)
            return pollInstrumentErrors;

        return true;
    }
}
