/*
 * Decides whether an instance method is instrumented by reading its DriverMethodAttribute. The
 * attribute gives the lock, timeout, disposed-check and error-polling flags that the base
 * generator applies. The generator also resolves the two Lock overloads of IIviDriverUtility. Any
 * method that implements one of them is instrumented without the lock, while its other features
 * stay active.
 */
using System;
using System.Linq;
using Ivi.ConfigServer.Interop;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class DriverMethodAttributeCodeGenerator : DriverMemberAttributeCodeGenerator
    {
        private IMethodDefinition LockInfiniteTimeoutMethod
        {
            get;
            set;
        }

        private IMethodDefinition LockPrecisionTimeoutMethod
        {
            get; 
            set;
        }

        /// <summary>
        /// Resolves Lock() and Lock(PrecisionTimeSpan) on IIviDriverUtility in the Ivi.Driver unit.
        /// PrecisionTimeSpanType was already set by the base constructor.
        /// </summary>
        internal protected DriverMethodAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
        {
            var iviDriver = CodeGeneratorHost.CciDriverAssembly.UnitReferences.FirstOrDefault(ur => ur.Name == CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Ivi.Driver"));
            var driverUtilityType = UnitHelper.FindType(CodeGeneratorHost.MetadataHost.NameTable, iviDriver.ResolvedUnit, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Ivi.Driver.IIviDriverUtility").Value); 
            var lockMethodName = CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Lock");
     
            LockInfiniteTimeoutMethod = TypeHelper.GetMethod(driverUtilityType, lockMethodName);
            LockPrecisionTimeoutMethod = TypeHelper.GetMethod(driverUtilityType, lockMethodName, PrecisionTimeSpanType);
        }

        protected override bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors)
        {
            useLock = performObjectDisposedCheck = pollInstrumentErrors = false;
            lockTimeout = 0;

            // Only instance members backed by a MethodDefinition qualify; property and event
            // accessors are handled by the sibling generators.
            if (methodDef.IsStatic || !(memberDef is MethodDefinition))
                return false;

            // Find attribute.
            var driverMethodAttr = methodDef.GetCLRAttribute(clrDriverType, CodeGeneratorHost.ClrDriverTypes.DriverMethodAttribute);

            if (driverMethodAttr == null) return false; // Method is not instrumented, because it lacks an DriverMethodAttribute

            var acc = new DynamicPropertyAccessor(driverMethodAttr);
            if (driverMethodAttr != null)
            {
                useLock = acc.Get<bool>("Lock");
                performObjectDisposedCheck = !acc.Get<bool>("SuppressObjectDisposedCheck");
                // The uint timeout becomes a double, and a value of 0 selects the base's untimed
                // AcquireLock call.
                lockTimeout = Convert.ToDouble(acc.Get<UInt32>("LockTimeoutMilliseconds"));
                pollInstrumentErrors = !acc.Get<bool>("SuppressPollInstrumentErrors");
            }

            // Only the lock is dropped here. Such a method still gets the disposed check and error
            // polling if they are enabled.
            if (useLock && IsLockMethod(methodDef))
                useLock = false;

            return useLock || performObjectDisposedCheck || pollInstrumentErrors;
        }

        /// <summary>
        /// Matches both implicit and explicit implementations of either Lock overload. If either
        /// overload failed to resolve, no method counts as a lock method.
        /// </summary>
        private bool IsLockMethod(IMethodDefinition methodDef)
        {
            // If one of the lock methods is not available (e.g. when the nimbus assembly is faulty) return false.
            if (LockInfiniteTimeoutMethod == null || LockPrecisionTimeoutMethod == null)
                return false;

            return methodDef.IsImplicitInterfaceImplementionOf(LockPrecisionTimeoutMethod) ||
                   methodDef.IsExplicitInterfaceImplementionOf(LockPrecisionTimeoutMethod) ||
                   methodDef.IsExplicitInterfaceImplementionOf(LockInfiniteTimeoutMethod) ||
                   methodDef.IsImplicitInterfaceImplementionOf(LockInfiniteTimeoutMethod);
        }
    }
}
