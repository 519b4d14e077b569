/*
 * Decides whether a non-static event accessor that carries the driver's event attribute should be
 * instrumented. It also works out the lock, timeout, disposed-check and error-polling settings,
 * each read from that attribute by name through AttributeReader.
 */
using System;
using ZennoVex.IviDriver.CodeGenerators;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

internal class EventLockPolicy : InstrumentationGenerator
{
    protected internal EventLockPolicy(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
    }

    protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
    {
        // Every out value is cleared first, so each early return leaves the defaults.
        useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
        lockTimeout = 0;

        if (methodDef.IsStatic || !(memberDef is EventDefinition))
            return false;

        var eDef = memberDef as EventDefinition;

        var attribute = EventAttributeExtensions.GetEventAttribute(eDef, clrDriverType, CodeGeneratorHost.ClrDriverTypes.EventAttributeType);
        if (attribute == null)
            return false;

        var overrideProps = new AttributeReader(attribute);
        useLock = overrideProps.GetValue<bool>(StringDecoder.Decode("ᒵᓘᓌᓔ"));
        performObjectDisposedCheck = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒸᓋᓓᓎᓌᓝᒭᓒᓜᓙᓘᓜᓎᓍᒬᓑᓎᓌᓔ"));
        lockTimeout = Convert.ToDouble(overrideProps.GetValue<uint>(StringDecoder.Decode("ᒵᓘᓌᓔᒽᓒᓖᓎᓘᓞᓝᒶᓒᓕᓕᓒᓜᓎᓌᓘᓗᓍᓜ")));
        pollInstrumentErrors = !overrideProps.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒹᓘᓕᓕᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒮᓛᓛᓘᓛᓜ"));

        // With neither a lock nor a disposed check, the result falls back to the polling flag; for
        // example, a lock of false with both negated flags read as true gives false.
        if (!useLock && !performObjectDisposedCheck)
            return pollInstrumentErrors;

        return true;
    }
}
