/*
 * Rewrites the IL of selected driver methods in place. For each method, a derived class decides
 * through ShouldModify which features to apply: a lock around the body with an optional timeout,
 * an object-disposed check, calls that invalidate cached property values, and polling the
 * instrument for errors. The constructor resolves the timeout, lock-timeout, lock handle, void and
 * release definitions once, from mscorlib and from the driver library. GenerateCode then looks up
 * the per-type helper methods on the driver base type and splices new operations into the supplied
 * operations list. With locking, every exit of the original code stores its return value, polls if
 * asked, and leaves through a block that releases a non-null lock handle before a shared exit
 * returns the stored value. GeneratePropertyInvalidationCode and GeneratePollErrorsCode build
 * fresh operation lists that GenerateCode inserts at the chosen spots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using MutableCodeModel = Microsoft.Cci.MutableCodeModel;

/// <summary>
/// Base class for code generators that instrument the methods of a driver assembly.
/// </summary>
internal abstract class InstrumentationGenerator : CodeGeneratorBase
{
    // The types and methods used by the generated locking code.
    private ITypeDefinition m_lockTimeoutTypeDef;
    private ITypeDefinition m_lockHandleTypeDef;
    private ITypeDefinition m_voidTypeDef;
    private IMethodDefinition m_releaseLockMethodDef;
    private IMethodDefinition m_lockTimeoutCtorDef;
    private ITypeDefinition m_timeoutTypeDef;
    private IMethodDefinition m_timeoutFromMillisecondsMethodDef;

    /// <summary>
    /// Determines whether a specific method should be modified by one of the
    /// Assembly modifiers.
    /// </summary>
    /// <param name="clrDriverType">The CLR type of the driver.</param>
    /// <param name="methodDef">The method to check.</param>
    /// <param name="memberDef">The member that the method belongs to.</param>
    /// <param name="useLock">Determines whether the generated code should contain
    /// code to lock around the method's call to the native driver.</param>
    /// <param name="lockTimeout">The timeout value to use if locking is enabled.</param>
    /// <param name="performObjectDisposedCheck">Determines whether the generated
    /// code should perform ObjectDisposedException checks.</param>
    /// <param name="pollInstrumentErrors">Determines whether the generated method should
    /// poll the instrument for errors after making the call to the native driver.</param>
    /// <returns><c>true</c> if the specified method should be modified by this
    /// instance of the assembly modifier, <c>false</c> otherwise.</returns>
    protected abstract bool ShouldModify(
        Type clrDriverType,
        IMethodDefinition methodDef,
        ITypeDefinitionMember memberDef,
        out bool useLock,
        out double lockTimeout,
        out bool performObjectDisposedCheck,
        out bool pollInstrumentErrors);

    /// <summary>
    /// The only one of the resolved definitions visible to derived classes. Its setter is private,
    /// so it is assigned once, in the constructor.
    /// </summary>
    protected ITypeDefinition LockTimeoutTypeDef
    {
        get { return m_lockTimeoutTypeDef; }
        private set { m_lockTimeoutTypeDef = value; }
    }

    private ITypeDefinition LockHandleTypeDef
    {
        get { return m_lockHandleTypeDef; }
        set { m_lockHandleTypeDef = value; }
    }

    private ITypeDefinition VoidTypeDef
    {
        get { return m_voidTypeDef; }
        set { m_voidTypeDef = value; }
    }

    private IMethodDefinition ReleaseLockMethodDef
    {
        get { return m_releaseLockMethodDef; }
        set { m_releaseLockMethodDef = value; }
    }

    private IMethodDefinition LockTimeoutCtorDef
    {
        get { return m_lockTimeoutCtorDef; }
        set { m_lockTimeoutCtorDef = value; }
    }

    private ITypeDefinition TimeoutTypeDef
    {
        get { return m_timeoutTypeDef; }
        set { m_timeoutTypeDef = value; }
    }

    private IMethodDefinition TimeoutFromMillisecondsMethodDef
    {
        get { return m_timeoutFromMillisecondsMethodDef; }
        set { m_timeoutFromMillisecondsMethodDef = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InstrumentationGenerator"/> class.
    /// </summary>
    /// <param name="codeGeneratorHost">The code generator host.</param>
    internal InstrumentationGenerator(ICodeGeneratorHost codeGeneratorHost)
        :
        base(codeGeneratorHost)
    {
        // Picks the first unit reference of the driver assembly that IsDriverUnitReference
        // accepts. If none matches, this is null, and the LockTimeoutTypeDef lookup below throws
        // on ResolvedUnit.
        IUnitReference driverUnitReference = CodeGeneratorHost.CciDriverAssembly.UnitReferences.
            FirstOrDefault(IsDriverUnitReference);

        // mscorlib types are found by a namespace-then-type-name path and taken through
        // ResolvedType; the timeout type is then used as the parameter type of the lock-timeout
        // constructor lookup.
        TimeoutTypeDef =
            (ITypeDefinition)CodeGeneratorHost.MsCorLib.FindType(new string[] {
                StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒽᓒᓖᓎᒼᓙᓊᓗ") }).ResolvedType;

        // A method of the timeout type, found by name, whose one parameter is the mscorlib type
        // resolved inline. GenerateCode calls it statically right after an ldc.r8, so that
        // parameter receives a float64.
        TimeoutFromMillisecondsMethodDef =
            TypeHelper.GetMethod(TimeoutTypeDef,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒯᓛᓘᓖᒶᓒᓕᓕᓒᓜᓎᓌᓘᓗᓍᓜ")),
            CodeGeneratorHost.MsCorLib.FindType(new string[] {
                StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒭᓘᓞᓋᓕᓎ") }).ResolvedType);

        // Unlike the other lookups, this type is searched for in the driver library itself, by
        // full name, so it depends on driverUnitReference having been found.
        LockTimeoutTypeDef =
            (ITypeDefinition)UnitHelper.FindType(CodeGeneratorHost.MetadataHost.NameTable,
            driverUnitReference.ResolvedUnit,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓟᓒᒗᒭᓛᓒᓟᓎᓛᒗᒹᓛᓎᓌᓒᓜᓒᓘᓗᒽᓒᓖᓎᒼᓙᓊᓗ")).Value).ResolvedType;

        // Found by name with a single TimeoutTypeDef parameter. GenerateCode uses it with newobj
        // to build the lock-timeout argument from the value that TimeoutFromMillisecondsMethodDef
        // returns.
        LockTimeoutCtorDef =
            TypeHelper.GetMethod(LockTimeoutTypeDef,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒗᓌᓝᓘᓛ")),
            TimeoutTypeDef);

        LockHandleTypeDef =
            (ITypeDefinition)CodeGeneratorHost.MsCorLib.FindType(new string[] {
                StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒲᒭᓒᓜᓙᓘᓜᓊᓋᓕᓎ") }).ResolvedType;

        // Used only to recognise methods that return nothing, so that no return-value local is
        // created for them.
        VoidTypeDef =
            (ITypeDefinition)CodeGeneratorHost.MsCorLib.FindType(new string[] {
                StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"), StringDecoder.Decode("ᒿᓘᓒᓍ") }).ResolvedType;

        // A parameterless method of the lock handle type. The generated release block calls it on
        // the stored handle, but only when that handle is not null.
        ReleaseLockMethodDef =
            TypeHelper.GetMethod(LockHandleTypeDef,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒭᓒᓜᓙᓘᓜᓎ")),
            new ITypeReference[0]);
    }


    /// <summary>
    /// Generates the code that should be inserted at the beginning and end of the 
    /// specified method.
    /// </summary>
    /// <param name="clrDriverType">The CLR type of the driver.</param>
    /// <param name="body">The method body.</param>
    /// <param name="operations">The methods operations.</param>
    /// <param name="method">The method.</param>
    /// <param name="memberDef">The member that the method belongs to.</param>
    protected sealed override void GenerateCode(
        Type clrDriverType,
        MethodBody body,
        List<IOperation> operations,
        IMethodDefinition method,
        ITypeDefinitionMember memberDef)
    {
        bool useLock;
        bool performObjectDisposedCheck;
        bool pollInstrumentErrors;
        double lockTimeout;

        // ShouldModify sets all four options. When it returns false, the body is left exactly as
        // it was.
        if (!ShouldModify(clrDriverType, method, memberDef, out useLock,
            out lockTimeout, out performObjectDisposedCheck, out pollInstrumentErrors))
        {
            return;
        }

        IOperation firstOriginalOperation = operations[0];
        IOperation lastOriginalOperation = operations[operations.Count - 1];

        int operationNumber = 0;            
        // Zero-initialised locals make the lock handle local start out null. If acquiring the lock
        // throws before the stloc, the release block's null test then skips the release.
        body.LocalsAreZeroed = true;
        // Set once poll calls have been placed inside the locked body, so the block near the end
        // of this method does not add a second set. In the locking path it is always set when
        // pollInstrumentErrors is true, because GeneratePollErrorsCode always returns two
        // operations.
        bool generatedFinallyCatchForInvalidateNameIndexedPropertyCachedValues = false;

        // The helper methods below are resolved by name and parameter types on the driver base
        // type of the method's declaring type, not on the declaring type itself.
        ITypeDefinition nodeBaseTypeDef = FindDriverBaseType(method.ContainingTypeDefinition.ResolvedType);
        IMethodDefinition objectDisposedCheckMethodDef = TypeHelper.GetMethod(nodeBaseTypeDef,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒬᓑᓎᓌᓔᒭᓒᓜᓙᓘᓜᓎᓍ")),
            new ITypeReference[0]);
        IName invalidateNameIndexedPropertyCachedValuesNameIdx =
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᓊᓝᓎᒬᓊᓌᓑᓎᒮᓗᓝᓛᓢ"));
        // Takes one string: the invalidator name that GeneratePropertyInvalidationCode pushes
        // before each call.
        IMethodDefinition invalidateNameIndexedPropertyCachedValues = TypeHelper.GetMethod(nodeBaseTypeDef,
            invalidateNameIndexedPropertyCachedValuesNameIdx, CodeGeneratorHost.MsCorLib.SystemString);
        // Built before the branches so that whichever branch runs can place the same list: after
        // the disposed check, or at the very start of the body.
        List<MutableCodeModel.Operation> generatedCachedPropertyInvalidationCode =
            GeneratePropertyInvalidationCode(method, memberDef, invalidateNameIndexedPropertyCachedValues);

        IMethodDefinition pollInstrumentErrorsMethodDef =
            TypeHelper.GetMethod(nodeBaseTypeDef,
            CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒹᓘᓕᓕᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒮᓛᓛᓘᓛᓜ")),
            new ITypeReference[0]);

        if (useLock == true)
        {
            // The plain and timeout lock methods share one name and are told apart only by their
            // parameter lists: none here, one LockTimeoutTypeDef argument below.
            IMethodDefinition lockMethodDef = TypeHelper.GetMethod(nodeBaseTypeDef,
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒪᓌᓚᓞᓒᓛᓎᒵᓘᓌᓔ")),
                new ITypeReference[0]);

            IMethodDefinition lockWithTimeoutMethodDef =
                TypeHelper.GetMethod(nodeBaseTypeDef,
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒪᓌᓚᓞᓒᓛᓎᒵᓘᓌᓔ")),
                LockTimeoutTypeDef);

            // The body may have no locals yet. The list is created so the return-value and lock
            // locals can be appended to it.
            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }

            LocalDefinition originalReturnValLocDef;

            // Void methods leave nothing on the stack at exit, so no local is needed to carry a
            // return value past the release block.
            if (TypeHelper.TypesAreEquivalent(method.Type,
                VoidTypeDef, false))
            {
                originalReturnValLocDef = null;
            }
            else
            {
                originalReturnValLocDef = new LocalDefinition();
                originalReturnValLocDef.Type = method.Type;
                body.LocalVariables.Add(originalReturnValLocDef);
            }

            LocalDefinition lockLocDef = new LocalDefinition();
            lockLocDef.Type = LockHandleTypeDef;                
            body.LocalVariables.Add(lockLocDef);

            // A timeout of exactly 0 selects the parameterless lock overload. Any other value,
            // including a negative one, goes through the timeout overload.
            if (lockTimeout == 0)
            {
                // Emits this.lock() and stores the returned handle. Because operationNumber starts
                // at 0, this lands at the very start of the body.
                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Ldarg_0,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Callvirt,
                    Value = lockMethodDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Stloc,
                    Value = lockLocDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });
            }
            else
            {
                // Builds the timeout argument on the stack. For lockTimeout 250 this emits ldc.r8
                // 250.0, converts it with the static timeout method, wraps the result with newobj,
                // calls the timeout overload on this and stores the handle.
                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Ldarg_0,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Ldc_R8,
                    Value = lockTimeout,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Call,
                    Value = TimeoutFromMillisecondsMethodDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Newobj,
                    Value = LockTimeoutCtorDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Callvirt,
                    Value = lockWithTimeoutMethodDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Stloc,
                    Value = lockLocDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });
            }
            
            // Placed right after the lock acquisition. valInit reads it back through
            // lastInsertLocation as the point where the guarded code begins.
            operations.Insert(operationNumber++, new DefaultOperation());

            int lastInsertLocation = operationNumber;

            // The disposed check and the invalidation calls go after that marker, so they run with
            // the lock already held.
            if(performObjectDisposedCheck == true)
            {
                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Ldarg_0,
                    Location = SourceDummy.PrimarySourceLocation,
                });

                operations.Insert(operationNumber++, new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Callvirt,
                    Value = objectDisposedCheckMethodDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });
            }
            
            if (generatedCachedPropertyInvalidationCode.Count > 0)
            {
                operations.InsertRange(operationNumber++, generatedCachedPropertyInvalidationCode);
            }

            // valInit, the release start, the endfinally and the exit operation are each wrapped
            // in an OperationHolder. The endfinally and exit holders are kept as the branch
            // targets of brtrue.s and leave.
            IOperation valInit = operations[lastInsertLocation];
            new OperationHolder(valInit);
            PlaceholderOperation finallyStartOperation = new PlaceholderOperation();
            new OperationHolder(finallyStartOperation);
            EndFinallyOperation endFinallyOperation = new EndFinallyOperation();
            OperationHolder endFinallyHolder = new OperationHolder(endFinallyOperation);
            DummyOperation exitOperation = new DummyOperation();
            OperationHolder exitHolder = new OperationHolder(exitOperation);

            List<IOperation> moreOperations = new List<IOperation>();

            // The release block is appended after the whole original body. finallyStartOperation
            // heads it, so the branch below that handles an empty range can find where to put its
            // leave.
            moreOperations.AddRange(new IOperation[]
            {
                // Load the lock local on the stack.
                finallyStartOperation, new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Ldloc,
                    Value = lockLocDef,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                // Load a null on the stack
                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Ldnull,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                // Compare the lock local with null.
                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Ceq,
                    Location = SourceDummy.PrimarySourceLocation,
                },
        
                // Jump to the end of the finally block if the lock local is null.
                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Brtrue_S,
                    Value = endFinallyHolder,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                // Load the lock local on the stack.
                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Ldloc,
                    Value = lockLocDef,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                // Release the lock.
                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Callvirt,
                    Value = ReleaseLockMethodDef,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                new MutableCodeModel.Operation{
                    OperationCode = OperationCode.Nop,
                    Location = SourceDummy.PrimarySourceLocation,
                },

                endFinallyOperation
            });

            operations.AddRange(moreOperations);

            // For each operation that GetOperationRange returns, a nop carrying its offset and
            // location is handed to that operation's Copy. After the operation come a store of the
            // return value, optional polling and a leave to the shared exit.
            List<IOperation> toCheckForExit = GetOperationRange(operations);

            if (toCheckForExit.Count > 0)
            {
                foreach (IOperation op in toCheckForExit)
                {
                    MutableCodeModel.Operation operation = op as MutableCodeModel.Operation;

                    MutableCodeModel.Operation newNop = new MutableCodeModel.Operation()
                    {
                        OperationCode = OperationCode.Nop,
                        Offset = op.Offset,
                        Location = op.Location,
                    };

                    operation.Copy(newNop, null);

                    int operationInsertNumber = operations.IndexOf(op) + 1;

                    // The return value still on the stack is stored in the local because leave
                    // empties the evaluation stack. The store goes directly after op, and later
                    // inserts follow it.
                    if (originalReturnValLocDef != null)
                    {
                        MutableCodeModel.Operation storeReturn = new MutableCodeModel.Operation()
                        {
                            OperationCode = OperationCode.Stloc,
                            Value = originalReturnValLocDef,
                            Location = SourceDummy.PrimarySourceLocation,
                        };

                        operations.Insert(operations.IndexOf(op) + 1, storeReturn);
                        operationInsertNumber = operations.IndexOf(storeReturn) + 1;
                    }

                    // Polling is inserted before the leave, so it runs while the lock is still
                    // held, before the release.
                    if(pollInstrumentErrors == true)
                    {
                        List<MutableCodeModel.Operation> pollInstrumentOps =
                            GeneratePollErrorsCode(method, memberDef, pollInstrumentErrorsMethodDef);

                        if (pollInstrumentOps.Count > 0)
                        {
                            operations.InsertRange(operationInsertNumber, pollInstrumentOps);
                            generatedFinallyCatchForInvalidateNameIndexedPropertyCachedValues = true;
                            operationInsertNumber += pollInstrumentOps.Count;
                        }
                    }

                    // Unlike a plain branch, leave exits the protected region, so the release
                    // block runs before control reaches exitOperation.
                    MutableCodeModel.Operation jumpOp = new MutableCodeModel.Operation()
                    {
                        OperationCode = OperationCode.Leave,
                        Value = exitHolder,
                        Location = SourceDummy.PrimarySourceLocation,
                    };

                    operations.Insert(operationInsertNumber, jumpOp);
                }
            }
            else
            {
                // When GetOperationRange returns nothing, the poll calls and one leave are
                // inserted just before the release block, at the end of the original body.
                int insertLocation = operations.IndexOf(finallyStartOperation);

                if (pollInstrumentErrors == true)
                {
                    List<MutableCodeModel.Operation> pollInstrumentOps =
                        GeneratePollErrorsCode(method, memberDef, pollInstrumentErrorsMethodDef);

                    if (pollInstrumentOps.Count > 0)
                    {
                        operations.InsertRange(insertLocation, pollInstrumentOps);
                        generatedFinallyCatchForInvalidateNameIndexedPropertyCachedValues = true;
                        insertLocation += pollInstrumentOps.Count;
                    }
                }

                MutableCodeModel.Operation jumpOp = new MutableCodeModel.Operation()
                {
                    OperationCode = OperationCode.Leave,
                    Value = exitHolder,
                    Location = SourceDummy.PrimarySourceLocation,
                };

                operations.Insert(insertLocation, jumpOp);
            }

            // Shared exit reached by every leave. It reloads the stored return value if there is
            // one, then returns.
            operations.Add(exitOperation);

            if (originalReturnValLocDef != null)
            {
                operations.Add(new MutableCodeModel.Operation
                {
                    OperationCode = OperationCode.Ldloc,
                    Value = originalReturnValLocDef,
                    Location = SourceDummy.PrimarySourceLocation,
                });
            }

            operations.Add(new MutableCodeModel.Operation
            {
                OperationCode = OperationCode.Ret,
                Location = SourceDummy.PrimarySourceLocation,
            });

            // Since we've modified the method body, we need to update the max stack.
            body.MaxStack += 2;
        }
        else if (performObjectDisposedCheck == true)
        {
            // Without a lock, only the disposed check and the invalidation calls are prepended. No
            // locals are added and no exits are rewritten.
            operations.Insert(operationNumber++, new MutableCodeModel.Operation
            {
                OperationCode = OperationCode.Ldarg_0,
                Location = SourceDummy.PrimarySourceLocation,
            });

            operations.Insert(operationNumber++, new MutableCodeModel.Operation
            {
                OperationCode = OperationCode.Callvirt,
                Value = objectDisposedCheckMethodDef,
                Location = SourceDummy.PrimarySourceLocation,
            });

            if (generatedCachedPropertyInvalidationCode.Count > 0)
            {
                operations.InsertRange(operationNumber++, generatedCachedPropertyInvalidationCode);
            }
        }
        else
        {
            // With neither a lock nor a disposed check, any invalidation calls still go at the
            // very start of the body.
            if (generatedCachedPropertyInvalidationCode.Count > 0)
            {
                operations.InsertRange(operationNumber++, generatedCachedPropertyInvalidationCode);
            }
        }

        // Reached only when polling was requested and the locking path did not place it, which in
        // practice means useLock is false.
        if (pollInstrumentErrors == true && generatedFinallyCatchForInvalidateNameIndexedPropertyCachedValues == false)
        {
            List<IOperation> toCheckForExit = GetOperationRange(operations);

            if (toCheckForExit.Count > 0)
            {
                // Here a fresh pair of poll operations goes right after each operation from
                // GetOperationRange, through InsertOperationsAfter.
                foreach (IOperation op in toCheckForExit)
                {
                    List<MutableCodeModel.Operation> pollInstrumentOps =
                        GeneratePollErrorsCode(method, memberDef, pollInstrumentErrorsMethodDef);

                    if (pollInstrumentOps.Count > 0)
                    {
                        InsertOperationsAfter(operations, op, pollInstrumentOps);
                    }

                }
            }
            else
            {
                // When there are no such operations, the poll calls are appended at the end of the
                // list.
                List<MutableCodeModel.Operation> pollInstrumentOps =
                        GeneratePollErrorsCode(method, memberDef, pollInstrumentErrorsMethodDef);

                    if (pollInstrumentOps.Count > 0)
                    {
                        operations.AddRange(pollInstrumentOps);
                    }
            }
            
            // The poll sequence pushes only this before its call, so one extra stack slot covers
            // it.
            body.MaxStack += 1;
        }
    }

    /// <summary>
    /// Returns one ldarg.0, ldstr, callvirt triple per invalidator name that the host's
    /// CachedPropertyInvalidators registers for memberDef, or an empty list when nothing applies.
    /// </summary>
    private List<MutableCodeModel.Operation> GeneratePropertyInvalidationCode(IMethodDefinition method, ITypeDefinitionMember memberDef,
        IMethodDefinition invalidateNameIndexedPropertyCachedValues)
    {
        List<MutableCodeModel.Operation> operations = new List<MutableCodeModel.Operation>();
        
        // For a property, only its setter gets invalidation code, matched by InternedKey. Its
        // getter, or a property with no setter, yields an empty list. Other member kinds are not
        // filtered here.
        if(memberDef is IPropertyDefinition)
        {
            IPropertyDefinition propDef = memberDef as IPropertyDefinition;
            if (propDef.Setter == null || propDef.Setter.InternedKey != method.InternedKey)
            {
                return operations;   
            }
        }

        List<string> invalidators;

        if(CodeGeneratorHost.CachedPropertyInvalidators.TryGetValue(memberDef, out invalidators) == false)
        {
            return operations;
        }

        // Sorts the host's list in place so the calls come out in a fixed order. For registered
        // names B and A, the result calls with A, then B: six operations in all.
        invalidators.Sort();

        foreach (string invalidatorName in invalidators)
        {
            // Push the this ptr on the stack.
            operations.Add(new MutableCodeModel.Operation
            {
                OperationCode = OperationCode.Ldarg_0,
                Location = SourceDummy.PrimarySourceLocation,
            });

            // Push the invalidator name on the stack.
            operations.Add(new MutableCodeModel.Operation
            {
                OperationCode = OperationCode.Ldstr,
                Value = invalidatorName,
                Location = SourceDummy.PrimarySourceLocation,
            });

            // Call the invalidation method.
            operations.Add(new MutableCodeModel.Operation()
            {
                OperationCode = OperationCode.Callvirt,
                Value = invalidateNameIndexedPropertyCachedValues,
                Location = SourceDummy.PrimarySourceLocation,
            });
        }

        return operations;
    }

    /// <summary>
    /// Returns a new two-operation list on every call, pushing this and then calling the poll
    /// method. Each insertion site therefore gets its own objects, and no operation instance is
    /// placed in the list twice.
    /// </summary>
    private List<MutableCodeModel.Operation> GeneratePollErrorsCode(IMethodDefinition method, ITypeDefinitionMember memberDef,
        IMethodDefinition pollInstrumentErrorsMethodDef)
    {
        List<MutableCodeModel.Operation> operations = new List<MutableCodeModel.Operation>();
        
        operations.Add(new MutableCodeModel.Operation
        {
            OperationCode = OperationCode.Ldarg_0,
            Location = SourceDummy.PrimarySourceLocation,
        });

        operations.Add(new MutableCodeModel.Operation
        {
            OperationCode = OperationCode.Callvirt,
            Value = pollInstrumentErrorsMethodDef,
            Location = SourceDummy.PrimarySourceLocation,
        });

        return operations;
    }

    /// <summary>
    /// Determines whether the specified unit reference refers to the driver library.
    /// </summary>
    /// <param name="unitReference">The unit reference.</param>
    /// <returns><c>true</c> if the unit reference refers to the driver library,
    /// <c>false</c> otherwise.</returns>
    private bool IsDriverUnitReference(IUnitReference unitReference)
    {
        // The CCI name table interns names, so equal strings yield the same IName object, and a
        // reference comparison is enough.
        return (object)unitReference.Name == (object)CodeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓟᓒᒗᒭᓛᓒᓟᓎᓛ"));
    }       
}
