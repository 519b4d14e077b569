/*
 * Rewrites the IL operation list of a driver member so the member takes the driver lock, checks
 * for disposal, invalidates cached properties and polls instrumental errors. Derived generators
 * supply ShouldModify, which reads the member's attribute and returns the flags. GenerateCode then
 * inserts a preamble, optionally wraps the original code in try/finally, and rewires every ret.
 * The constructor resolves the framework and driver types and methods once, and every call to
 * GenerateCode reuses them. The helper methods build small instruction sequences that both the
 * locked and unlocked paths insert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ivi.ConfigServer.Interop;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;
using ZennoVex.Cil.Operations;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Subclasses differ only in which member kind they accept and which attribute they read; the
    /// IL rewriting is shared and sealed.
    /// </summary>
    internal abstract class DriverMemberAttributeCodeGenerator : CodeGenerator
    {
        /// <summary>
        /// Must return false when nothing is to be generated, and must set all five outputs in
        /// every case, because GenerateCode acts on them only when true is returned.
        /// </summary>
        protected abstract bool ShouldModify(Type clrDriverType, IMethodDefinition methodDef, ITypeDefinitionMember memberDef, out bool useLock, out double lockTimeout, out bool performObjectDisposedCheck, out bool pollInstrumentErrors);

        /// <summary>
        /// Protected so that a derived generator can resolve its own methods that take a
        /// PrecisionTimeSpan.
        /// </summary>
        protected ITypeDefinition PrecisionTimeSpanType
        {
            get; private set;
        }

        private ITypeDefinition IDisposableType
        {
            get; set;
        }
        
        private ITypeDefinition VoidType
        {
            get; set;
        }

        private IMethodDefinition LockDisposeMethod
        {
            get; set;
        }

        private IMethodDefinition PrecisionTimeSpanTypeCtor
        {
            get; set;
        }

        private ITypeDefinition TimeSpanType
        {
            get; set;
        }

        private IMethodDefinition TimeSpanFromMilliseconds
        {
            get; set;
        }

        /// <summary>
        /// Runs before any derived constructor body, so PrecisionTimeSpanType is already set when a
        /// subclass resolves methods with it.
        /// </summary>
        internal DriverMemberAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost) : base(codeGeneratorHost)
        {
            // Expects the processed driver assembly to reference the Ivi.Driver unit, because
            // PrecisionTimeSpan is looked up there two statements later.
            var iviDriver = CodeGeneratorHost.CciDriverAssembly.UnitReferences.FirstOrDefault(ur => ur.Name == CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Ivi.Driver"));
            
            TimeSpanType = CodeGeneratorHost.MsCorLib.GetType("System", "TimeSpan").ResolvedType;
            TimeSpanFromMilliseconds = TypeHelper.GetMethod(TimeSpanType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("FromMilliseconds"), CodeGeneratorHost.MsCorLib.GetType("System", "Double").ResolvedType);
            PrecisionTimeSpanType = UnitHelper.FindType(CodeGeneratorHost.MetadataHost.NameTable, iviDriver.ResolvedUnit, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Ivi.Driver.PrecisionTimeSpan").Value).ResolvedType;
            // Resolves the PrecisionTimeSpan constructor that takes a TimeSpan, which the timed
            // lock preamble uses with newobj.
            PrecisionTimeSpanTypeCtor = TypeHelper.GetMethod(PrecisionTimeSpanType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(".ctor"), TimeSpanType);
           
            IDisposableType = CodeGeneratorHost.MsCorLib.GetType("System", "IDisposable").ResolvedType;
            VoidType = CodeGeneratorHost.MsCorLib.GetType("System", "Void").ResolvedType;
            // Dispose is taken from IDisposable itself, so the finally block calls it through the
            // interface whatever concrete lock holder AcquireLock returns.
            LockDisposeMethod = TypeHelper.GetMethod(IDisposableType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Dispose"));
        }

        /// <summary>
        /// Edits operations in place. When useLock is set, the original code ends up inside a try
        /// block, and a single ret is placed after the finally block.
        /// </summary>
        protected sealed override void GenerateCode(Type clrDriverType, MethodBody body, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
        {
            bool useLock, performObjectDisposedCheck, pollInstrumentErrors;
            double lockTimeout;
            if (!ShouldModify(clrDriverType, method, memberDef, out useLock, out lockTimeout, out performObjectDisposedCheck, out pollInstrumentErrors)) return;             
             
            var originalFirstOperation = operations[0];
            var originalLastOperation = operations[operations.Count - 1];

            int curOpIndex = 0;

            // Maybe we need to initialize some locals, for example the ivi fields of enum types.
            body.LocalsAreZeroed = true;

            // Records whether the locked path already placed error polls, so the fallback at the
            // end does not add them a second time.
            bool instrumentErrorsPolled = false;

            // CheckDisposed, InvalidateCacheEntry(string), PollInstrumentErrors and AcquireLock
            // are all looked up on this containing type, and every call is emitted with this as
            // the receiver.
            var driverNodeMemberContainingTypeDef = GetDriverNodeMemberContainingType(method.ContainingTypeDefinition.ResolvedType);
            var checkDisposedMethod = TypeHelper.GetMethod(driverNodeMemberContainingTypeDef, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("CheckDisposed"));
            var invalidateCachedPropertyMethod = TypeHelper.GetMethod(driverNodeMemberContainingTypeDef, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InvalidateCacheEntry"), CodeGeneratorHost.MsCorLib.SystemString);
            var invalidateCachedPropertyOperations = GenerateInvalidateCachedPropertyCalls(method, memberDef, invalidateCachedPropertyMethod);
            var pollInstrumentErrorsMethod = TypeHelper.GetMethod(driverNodeMemberContainingTypeDef, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("PollInstrumentErrors"));

            if (useLock)
            {
                var acquireLockMethod = TypeHelper.GetMethod(driverNodeMemberContainingTypeDef, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("AcquireLock"));
                var acquireLockMethodPrecTimeout = TypeHelper.GetMethod(driverNodeMemberContainingTypeDef, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("AcquireLock"), PrecisionTimeSpanType);

                if (body.LocalVariables == null)
                    body.LocalVariables = new List<ILocalDefinition>();

                LocalDefinition returnValueLocal;
                // A void method needs no slot; otherwise the return value is parked in a local,
                // because a value cannot stay on the stack across leave.
                if (TypeHelper.TypesAreEquivalent(method.Type, VoidType))
                    returnValueLocal = null;
                else
                {
                    returnValueLocal = new LocalDefinition() { Type = method.Type };
                    body.LocalVariables.Add(returnValueLocal);
                }

                // Holds whatever AcquireLock returns so that the finally block can release it.
                var lockHolderLocal = new LocalDefinition() { Type = IDisposableType };
                body.LocalVariables.Add(lockHolderLocal);
                
                // Method body preamble IL code
                // -----------------------------
                if (lockTimeout == 0)
                {
                    // A zero timeout selects the parameterless AcquireLock overload.
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Callvirt, Value = acquireLockMethod, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Stloc, Value = lockHolderLocal, Location = SourceDummy.PrimarySourceLocation });
                }
                else
                {
                    // A nonzero timeout builds a PrecisionTimeSpan from TimeSpan.FromMilliseconds.
                    // For example, 500.0 becomes a 500 ms span passed to
                    // AcquireLock(PrecisionTimeSpan).
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Ldc_R8, Value = lockTimeout, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Call, Value = TimeSpanFromMilliseconds, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Newobj, Value = PrecisionTimeSpanTypeCtor, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Callvirt, Value = acquireLockMethodPrecTimeout, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Stloc, Value = lockHolderLocal, Location = SourceDummy.PrimarySourceLocation });
                }

                // Begin instrumenting try block
                var tryOp = new BeginTryOperation();
                // The lock is acquired and stored before the try begins, so the finally block only
                // covers code that runs once the holder is set.
                operations.Insert(curOpIndex++, tryOp);

                var tryStartIndex = curOpIndex;

                // object disposed check
                if (performObjectDisposedCheck)
                {
                    // Inside the try, a disposed-object exception still runs the finally block and
                    // releases the lock.
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                    operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Callvirt, Value = checkDisposedMethod, Location = SourceDummy.PrimarySourceLocation });
                }

                // Insert cache invalidation calls for properties that are declared to be cached.
                if (invalidateCachedPropertyOperations.Count > 0)
                    operations.InsertRange(curOpIndex++, invalidateCachedPropertyOperations);

                // Marks the first instruction inside the try block, whether that is an inserted
                // check or the original first operation.
                var tryStart = operations[tryStartIndex];
                var tryStartLabel = new Label(tryStart);

                // Begin instrumenting finally block
                var finallyOp = new BeginFinallyOperation();
                var finallyStartLabel = new Label(finallyOp);

                var finallyEnd = new EndFinallyOperation();
                var finallyEndLabel = new Label(finallyEnd);

                var leaveTarget = new NopOperation();
                var leaveTargetLabel = new Label(leaveTarget);

                // The finally block is appended after all of the original code. The brtrue.s jumps
                // straight to endfinally when the holder is null, so Dispose is called only on a
                // real holder.
                operations.AddRange(new IOperation[]
                {
                    // Release lock previously obtained if the lockholder is not null
                    // IL code is functionally equivalent to: if (lockLocal != null) lockLocal.Dispose();
                    finallyOp,
                    new Operation() { OperationCode = OperationCode.Ldloc, Value = lockHolderLocal, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Ldnull, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Brtrue_S, Value = finallyEndLabel, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Ldloc, Value = lockHolderLocal, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Callvirt, Value = LockDisposeMethod, Location = SourceDummy.PrimarySourceLocation },
                    new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation },
                    finallyEnd,
                });
                
                // Each return statement must be replaced by leave.s IL_final_end and return must be separated from leave
                var returnStatements = FindReturnOperations(operations);

                if (returnStatements.Count > 0)
                {
                    // Each ret is overwritten in place with a nop that keeps the same operation
                    // object, offset and location. A label that points at it therefore still lands
                    // at the same position.
                    foreach (var retStmt in returnStatements)
                    {
                        // Save return value if not void return type
                        (retStmt as Operation).Copy(
                            new Operation() { OperationCode = OperationCode.Nop, Offset = retStmt.Offset, Location = retStmt.Location },
                            null);

                        // New code goes right after the neutralised ret, where the return value,
                        // if any, is still on the stack.
                        var insertPos = operations.IndexOf(retStmt) + 1;

                        if (returnValueLocal != null)
                        {
                            // stloc consumes the pending return value, which leaves the stack
                            // empty before the poll call and the leave.
                            var storeReturnValueOp = new Operation() { OperationCode = OperationCode.Stloc, Value = returnValueLocal, Location = SourceDummy.PrimarySourceLocation };
                            operations.Insert(operations.IndexOf(retStmt) + 1, storeReturnValueOp);
                            insertPos = operations.IndexOf(storeReturnValueOp) + 1;
                        }

                        // Polling happens inside the try block, so it runs while the lock is still
                        // held.
                        if (pollInstrumentErrors)
                        {
                            var pollOperations = GeneratePollInstrumentErrorsCall(method, memberDef, pollInstrumentErrorsMethod);
                            if (pollOperations.Count > 0)
                            {
                                operations.InsertRange(insertPos, pollOperations);
                                instrumentErrorsPolled = true;
                                insertPos += pollOperations.Count;
                            }
                        }

                        // The leave exits the try block through the finally block and then lands
                        // on the shared nop added after endfinally.
                        var leaveOp = new Operation() { OperationCode = OperationCode.Leave, Value = leaveTargetLabel, Location = SourceDummy.PrimarySourceLocation };
                        operations.Insert(insertPos, leaveOp);
                    }
                }
                else
                {
                    // No return statements found: generate code which polls driver instrument errors and leaves the try block before the finally block.
                
                    var finallyStartIndex = operations.IndexOf(finallyOp);

                    // With no ret found, execution falls off the end of the original code, so the
                    // poll and the leave are placed just before the finally block starts.
                    if (pollInstrumentErrors)
                    {
                        var pollOperations = GeneratePollInstrumentErrorsCall(method, memberDef, pollInstrumentErrorsMethod);
                        if (pollOperations.Count > 0)
                        {
                            operations.InsertRange(finallyStartIndex, pollOperations);
                            instrumentErrorsPolled = true;
                            finallyStartIndex += pollOperations.Count;
                        }
                    }

                    var leaveOp = new Operation() { OperationCode = OperationCode.Leave, Value = leaveTargetLabel, Location = SourceDummy.PrimarySourceLocation };
                    operations.Insert(finallyStartIndex, leaveOp);
                }

                // The leave target, the reload of the saved return value and the final ret follow
                // endfinally, so this ret is the only exit of the rewritten method.
                operations.Add(leaveTarget);

                if (returnValueLocal != null)
                    operations.Add(new Operation() { OperationCode = OperationCode.Ldloc, Value = returnValueLocal, Location = SourceDummy.PrimarySourceLocation });

                // Add ret at the end.
                operations.Add(new Operation() { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation });

                // The added sequences push at most two values at once: this plus the timeout, or
                // the holder plus null.
                body.MaxStack += 2;
            }
            else if (performObjectDisposedCheck)
            {
                // Without a lock, only a plain CheckDisposed call is placed at the very start,
                // with no try/finally around it.
                operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                operations.Insert(curOpIndex++, new Operation() { OperationCode = OperationCode.Callvirt, Value = checkDisposedMethod, Location = SourceDummy.PrimarySourceLocation });
         
                if (invalidateCachedPropertyOperations.Count > 0)
                    operations.InsertRange(curOpIndex++, invalidateCachedPropertyOperations);
            }
            else if (invalidateCachedPropertyOperations.Count > 0)
                operations.InsertRange(curOpIndex++, invalidateCachedPropertyOperations);

            // In case were no finally clause was generated and will also not be generated, generate code which polls
            // driver instrument errors before each return statement.
            if (pollInstrumentErrors && !instrumentErrorsPolled)
            {
                // This fallback runs on the unlocked paths. GeneratePollInstrumentErrorsCall
                // always returns two operations, so the locked path always sets
                // instrumentErrorsPolled when polling is requested.
                var returnOperations = FindReturnOperations(operations);
                if (returnOperations.Count > 0)
                {
                    foreach (var retStmt in returnOperations)
                    {
                        var pollOperations = GeneratePollInstrumentErrorsCall(method, memberDef, pollInstrumentErrorsMethod);
                        if (pollOperations.Count > 0)
                            InsertCodeBeforeReturnOperation(operations, retStmt, pollOperations);
                    }
                }
                else
                {
                    // Without any ret, the poll is appended to the end of the operation list.
                    var pollOperations = GeneratePollInstrumentErrorsCall(method, memberDef, pollInstrumentErrorsMethod);
                    if (pollOperations.Count > 0)
                        operations.AddRange(pollOperations);
                }

                // The poll call needs one extra slot for the ldarg.0 receiver.
                body.MaxStack = body.MaxStack + 1;
            }
        }

        /// <summary>
        /// Returns three operations per cached property name: this, the name string, and a call to
        /// InvalidateCacheEntry. For example, two names yield six operations, and an unlisted
        /// member yields none.
        /// </summary>
        private List<Operation> GenerateInvalidateCachedPropertyCalls(IMethodDefinition method, ITypeDefinitionMember memberDef, IMethodDefinition invalidateCachedPropertyMethod)
        {
            var ops = new List<Operation>();

            var propertyDef =  memberDef as IPropertyDefinition;

            // in case of properties only generate code for setter methods
            if (propertyDef != null)
            {
                // For properties, only the setter invalidates the cache. The getter, or a property
                // without a setter, yields an empty list. Methods and events skip this filter.
                if (propertyDef.Setter == null || propertyDef.Setter.InternedKey != method.InternedKey)
                    return ops;
            }
 
            List<string> cachedPropertiesToInvalidate;
            // The host maps each member to the names of cached properties that it affects.
            if (!CodeGeneratorHost.CachedPropertyInvalidators.TryGetValue(memberDef, out cachedPropertiesToInvalidate))
                return ops;

            // must sort, to get repeatable output
            cachedPropertiesToInvalidate.Sort();

            // The list is sorted in place first, so the host's stored list is reordered as well.
            foreach (var prop in cachedPropertiesToInvalidate)
            {
                ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
                ops.Add(new Operation() { OperationCode = OperationCode.Ldstr, Value = prop, Location = SourceDummy.PrimarySourceLocation });
                ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = invalidateCachedPropertyMethod, Location = SourceDummy.PrimarySourceLocation });
            }

            return ops;
        }

        /// <summary>
        /// Builds a call to PollInstrumentErrors on this. The caller inserts the sequence before
        /// each exit or in front of the leave.
        /// </summary>
        private List<Operation> GeneratePollInstrumentErrorsCall(IMethodDefinition method, ITypeDefinitionMember memberDef, IMethodDefinition pollInstrumentErrorsMethod)
        {
            var ops = new List<Operation>();

            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
            ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = pollInstrumentErrorsMethod, Location = SourceDummy.PrimarySourceLocation });

            return ops;
        }
    }
}
