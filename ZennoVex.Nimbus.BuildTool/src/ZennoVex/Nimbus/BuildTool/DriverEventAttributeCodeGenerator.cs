/*
 * Decides whether an instance event is instrumented by reading the DriverEventAttribute on it. The
 * attribute's settings become the lock, timeout, disposed-check and error-polling flags that the
 * shared base generator uses to rewrite the method body.
 */
using System;
using Ivi.ConfigServer.Interop;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
   internal class DriverEventAttributeCodeGenerator : DriverMemberAttributeCodeGenerator
    {
        internal protected DriverEventAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
        {}

        protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
        {
            // All outputs start cleared, so every early false return leaves all features off.
            useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
            lockTimeout = 0;

            // Only instance members backed by an EventDefinition qualify; static methods and other
            // member kinds are left untouched.
            if (methodDef.IsStatic || !(memberDef is EventDefinition))
                return false;

            var eventDef = memberDef as EventDefinition;
            var driverEventAttr = eventDef.GetCLRAttribute(clrDriverType, CodeGeneratorHost.ClrDriverTypes.DriverEventAttribute);

            if (driverEventAttr == null) return false; // Event is not instrumented, because it lacks an DriverEventAttribute

            var acc = new DynamicPropertyAccessor(driverEventAttr);
            useLock = acc.Get<bool>("Lock");
            // The Suppress flags are inverted, so an attribute that sets neither of them leaves
            // both the disposed check and error polling enabled.
            performObjectDisposedCheck = !acc.Get<bool>("SuppressObjectDisposedCheck");
            // The uint timeout is widened to a double. For example, 250 becomes 250.0, and 0 makes
            // the base take the lock without a timeout.
            lockTimeout = Convert.ToDouble(acc.Get<UInt32>("LockTimeoutMilliseconds"));
            pollInstrumentErrors = !acc.Get<bool>("SuppressPollInstrumentErrors");

            // A timeout alone does not cause instrumentation; at least one of the three features
            // must be on.
            return useLock || performObjectDisposedCheck || pollInstrumentErrors;
        }
    }
}
