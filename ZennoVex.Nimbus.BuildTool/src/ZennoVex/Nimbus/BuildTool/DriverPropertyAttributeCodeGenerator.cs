/*
 * Decides whether an accessor of an instance property is instrumented by reading the
 * DriverPropertyAttribute on the property. The attribute's settings become the lock, timeout,
 * disposed-check and error-polling flags used by the base generator. The flags apply to the getter
 * and the setter alike, while the base limits cache invalidation to the setter.
 */
using System;
using Ivi.ConfigServer.Interop;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
   internal class DriverPropertyAttributeCodeGenerator : DriverMemberAttributeCodeGenerator
    {
        internal protected DriverPropertyAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
        {}

        protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
        {
            // All outputs start cleared, so every early false return leaves all features off.
            useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
            lockTimeout = 0;

            // Only instance members backed by a PropertyDefinition qualify.
            if (methodDef.IsStatic || !(memberDef is PropertyDefinition))
                return false;

            var propertyDef = memberDef as PropertyDefinition;
            var driverPropertyAttr = propertyDef.GetCLRAttribute(clrDriverType, CodeGeneratorHost.ClrDriverTypes.DriverPropertyAttribute);

            if (driverPropertyAttr == null) return false; // Property is not instrumented, because it lacks an DriverPropertyAttribute

            var acc = new DynamicPropertyAccessor(driverPropertyAttr);
            useLock = acc.Get<bool>("Lock");
            // The Suppress flags are inverted, so a bare attribute enables the disposed check and
            // error polling.
            performObjectDisposedCheck = !acc.Get<bool>("SuppressObjectDisposedCheck");
            // The uint timeout is widened to a double. For example, 1000 becomes 1000.0 ms, and 0
            // means no timeout.
            lockTimeout = Convert.ToDouble(acc.Get<UInt32>("LockTimeoutMilliseconds"));
            pollInstrumentErrors = !acc.Get<bool>("SuppressPollInstrumentErrors");

            // A timeout alone does not cause instrumentation; at least one of the three features
            // must be on.
            return useLock || performObjectDisposedCheck || pollInstrumentErrors;
        }
    }
}
