/*
 * Rewrites the IL of instance property accessors so that reads and writes go through a cache
 * reached by method calls on the instance, gated by a caching flag. GenerateCode routes each
 * accessor to the getter or setter instrumenter. Both prepend a prologue that stores
 * Session.InitOptions.CachingEnabled in a new bool local, then insert a block that runs only while
 * that local is true. In a getter the block returns a value reported by GetCacheValue, and each
 * return point also passes the outgoing value to UpdateCacheValue. In a setter the block returns
 * early when CacheContainsValue matches the incoming value, and otherwise records it with
 * UpdateCacheValue before the original body runs.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using Microsoft.Cci.Immutable;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Keeps only lookups resolved once in the constructor; all per-accessor state (locals, labels,
    /// inserted operations) is created on the method body being rewritten.
    /// </summary>
    internal class CacheAttributeCodeGenerator : CodeGenerator
    {
        /// <summary>
        /// Its getter is called in the injected prologue on the object returned by the Session
        /// getter; null when SessionInfoClass has no matching property.
        /// </summary>
        private IPropertyDefinition SessionInitOptionsProperty { get; set; }
        private IPropertyDefinition InitOptionsCachingEnabledProperty { get; set; }
        /// <summary>
        /// Used as the parameter type when matching the CacheContainsValue(object) and
        /// UpdateCacheValue(object) overloads.
        /// </summary>
        private ITypeDefinition SystemObjectType { get; set; }
        /// <summary>
        /// The managed pointer form of object, so that GetCacheValue can be matched by a
        /// by-reference object parameter.
        /// </summary>
        private ManagedPointerType SystemObjectRefType { get; set; }

        internal CacheAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
            // Both lookups run eagerly, so every accessor instrumented by this instance reuses the
            // same InitOptions and CachingEnabled getters.
            SessionInitOptionsProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.SessionInfoClass, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InitOptions"));

            InitOptionsCachingEnabledProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.InitOptionsClass, 
                CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("CachingEnabled"));

            SystemObjectType = CodeGeneratorHost.MsCorLib.SystemObject.ResolvedType;
            SystemObjectRefType = ManagedPointerType.GetManagedPointerType(SystemObjectType, CodeGeneratorHost.MetadataHost.InternFactory);
        }

        /// <summary>
        /// Matches by name ignoring case and returns the first property among the matching members,
        /// or null when none is a property.
        /// </summary>
        private IPropertyDefinition GetProperty(ITypeDefinition containingType, IName propName)
        {
            return containingType.GetMembersNamed(propName, true).OfType<IPropertyDefinition>().FirstOrDefault();
        }

        protected sealed override void GenerateCode(System.Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
        {
            // Only a non-static PropertyDefinition with at least one accessor is instrumented;
            // fields, methods, static properties and accessor-less properties return with the body
            // untouched.
            var propDef = memberDef as PropertyDefinition;

            if (propDef == null || propDef.IsStatic() || (propDef.Getter == null && propDef.Setter == null))
                return;
            
            // the cache code adds stuff onto the stack and uses locals, if we don't increase the stack size
            // the method will throw exceptions when called.
            if (method == propDef.Getter)
            {
                // Two extra slots cover the deepest injected sequence, for example ldarg.0 plus
                // ldloca before GetCacheValue, or ldarg.0 plus the loaded value before
                // UpdateCacheValue. The return value is stored to a local before those two are
                // pushed.
                methodBody.MaxStack = methodBody.MaxStack + 2;
                InstrumentGetter(clrDriverType, methodBody, operations, method, propDef);
            }
            // otherwise check whether the method is the setter
            else if (method == propDef.Setter)
            {
                methodBody.MaxStack = methodBody.MaxStack + 2;
                // The setter needs the same two slots: this plus the value argument when calling
                // CacheContainsValue or UpdateCacheValue.
                InstrumentSetter(clrDriverType, methodBody, operations, method, propDef);
            }
        }

        private void InstrumentGetter(System.Type clrDriverType, MethodBody body, List<IOperation> operations, IMethodDefinition method, IPropertyDefinition property)
        {
            // Captured before anything is inserted, so these keep referring to the accessor's own
            // first and last operations even after the injected code shifts list indices.
            IOperation firstOperation = operations[0];
            IOperation returnOperation = operations[operations.Count - 1];
            int injOffset = 0;

            // A body with no locals may have a null list, and the Add calls below need a list.
            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }

            // Zero-initialising locals means the new bool starts false and the object local starts
            // null before their first store.
            body.LocalsAreZeroed = true;

            // The Session property and the cache methods are all looked up on this type, yet each
            // is called with ldarg.0, the accessor's own instance, as receiver.
            ITypeDefinition sessionType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
            IPropertyDefinition sessionProperty = GetProperty(sessionType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Session"));

            // add local for caching enabled
            var cachingEnabledVar = new LocalDefinition
            {
                Type = CodeGeneratorHost.MsCorLib.SystemBoolean
            };
            // Must be added to the body before any Stloc or Ldloc refers to it, so the emitted
            // locals signature includes it.
            body.LocalVariables.Add(cachingEnabledVar);

            // insert op for calling session.MergedInitOptions.CachingEnabled, and assign it to tmp
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
            // Leaves the Session object on the stack; the next two calls chain through InitOptions
            // to the CachingEnabled boolean.
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Callvirt, Value = sessionProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Call, Value = SessionInitOptionsProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Call, Value = InitOptionsCachingEnabledProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
            // compare with 1 => 1 / true means caching is enabled, false == 0
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ldc_I4_1, Location = SourceDummy.PrimarySourceLocation });
            // compare between 
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
            // assign value to variable...
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Stloc, Value = cachingEnabledVar, Location = SourceDummy.PrimarySourceLocation });




            // Check if the cache contains a value and return it if it does, else continue as normal
            List<IOperation> cachingOperations = GenerateIfGetCachedValueReturn(sessionType, body, property.Type.ResolvedType);

            // Wraps the cache lookup so the whole early-return block is skipped when the stored
            // flag is false.
            List<IOperation> injectedCachingOperations = GenerateConditionalCachingBlock(body, cachingEnabledVar, cachingOperations);
            // Inserted right after the seven prologue operations, so the guarded block always
            // reads a flag that has already been stored.
            operations.InsertRange(injOffset++, injectedCachingOperations);




            // add local of the return type so we can assign it to tmp, so we can cache the value
            var tempReturnValue = new LocalDefinition
            {
                Type = property.Type.ResolvedType
            };
            // Holds each outgoing value while it is passed to UpdateCacheValue, because the value
            // on the stack at a return would otherwise be consumed by the call.
            body.LocalVariables.Add(tempReturnValue);

            /* 
             * 
             * To make sure into caching behaviour works the return values must be stored in a temporary value and 
             * cached without losing the correct order. This makes sure the caching methods can get the expected return VAL
             * since we cannot always do it from a local var
             * 
             * don't use replace operations - it might detach the reference!
            */
            List<IOperation> operationsToReplace = FindReturnOperations(operations, firstOperation, returnOperation);

            // Also decides, inside GenerateCacheReturnValue, whether the outgoing value is boxed
            // before it is passed as object.
            ITypeDefinition returnType = property.Type.ResolvedType;
            bool refType = returnType.IsReferenceType;

            IMethodDefinition updateCacheMethod = TypeHelper.GetMethod(sessionType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("UpdateCacheValue"), new ITypeReference[] { SystemObjectType });
            
            // for each return operation... only storing the result once but replacing the workload in each
            foreach (IOperation returnOperationToReplace in operationsToReplace)
            {
                // generate the operations for caching the value before returning
                List<Operation> cachingCodeOperations = GenerateCacheReturnValue(sessionType, body, tempReturnValue, returnType, cachingEnabledVar);

                // Each return point gets its own freshly built list, so no Operation object or
                // branch target is shared between two insertion points.
                InsertCodeBeforeReturnOperation(operations, returnOperationToReplace, cachingCodeOperations);
            }
        }

        private void InstrumentSetter(System.Type clrDriverType, MethodBody body, List<IOperation> operations, IMethodDefinition method, IPropertyDefinition property)
        {
            // An empty setter body would leave no operations[0]; one Nop gives the prologue a
            // position to insert at.
            if (operations.Count == 0)
            {
                // need somewhere to insert stuff.
                // firstOpr in the method will ALWAYS be a ldarg_0
                operations.Add(new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation });
            }
            IOperation firstOperation = operations[0];
            int injOffset = 0;

            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }

            body.LocalsAreZeroed = true;

            ITypeDefinition sessionType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
            IPropertyDefinition sessionProperty = GetProperty(sessionType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Session"));
                        
            // add local for caching enabled
            var cachingEnabledVar = new LocalDefinition
            {
                Type = CodeGeneratorHost.MsCorLib.SystemBoolean
            };
            body.LocalVariables.Add(cachingEnabledVar);

            // insert op for calling session.MergedInitOptions.CachingEnabled, and assign it to tmp
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation});
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Callvirt, Value = sessionProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation});
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Call, Value = SessionInitOptionsProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation});
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Call, Value = InitOptionsCachingEnabledProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation});
            // compare with 1 => 1 / true means caching is enabled, false == 0
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ldc_I4_1, Location = SourceDummy.PrimarySourceLocation});
            // compare between 
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation});
            // assign value to variable...
            operations.Insert(injOffset++, new Operation() { OperationCode = OperationCode.Stloc, Value = cachingEnabledVar, Location = SourceDummy.PrimarySourceLocation});


            // Argument 1 of an instance setter is the incoming value, since argument 0 is this.
            Operation loadValueToCacheOperation = new Operation() { OperationCode = OperationCode.Ldarg_1, Location = SourceDummy.PrimarySourceLocation};


            // generate operations to check if the value is cached, return it if it is, else put the normal code to cache the new value and pass it to the object super method (the actual setter code)
            List<IOperation> cachingOperations = GenerateIfCacheContainsValueReturnElseUpdateCache(sessionType, body, property.Type.ResolvedType, loadValueToCacheOperation);


            // insert the caching operations surrounded by a if statement for checking if caching is enabled
            List<IOperation> injectedCachingOperations = GenerateConditionalCachingBlock(body, cachingEnabledVar, cachingOperations);
            // As in the getter, the guarded block follows the seven prologue operations, ahead of
            // the setter's original code.
            operations.InsertRange(injOffset++, injectedCachingOperations);
        }

        /// <summary>
        /// Emits ldloc flag, brfalse to a trailing Nop, the given operations, then that Nop. With
        /// the flag false the branch lands on the Nop and execution continues into the original
        /// code.
        /// </summary>
        private List<IOperation> GenerateConditionalCachingBlock(MethodBody body, LocalDefinition cachingEnabledVar, List<IOperation> cachingOperations)
        {
            var operations = new List<IOperation>();
            var nop = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
            var label = new Label(nop);
            operations.Add(new Operation() { OperationCode = OperationCode.Ldloc, Value = cachingEnabledVar, Location = SourceDummy.PrimarySourceLocation});
            operations.Add(new Operation() { OperationCode = OperationCode.Brfalse, Value = label, Location = SourceDummy.PrimarySourceLocation});
            operations.AddRange(cachingOperations);
            operations.Add(nop);

            return operations;
        }

        /// <summary>
        /// Compares the incoming value with the cache and returns from the setter when
        /// CacheContainsValue reports true, skipping the original body. Otherwise it calls
        /// UpdateCacheValue with the same value and falls through to the original setter code.
        /// </summary>
        private List<IOperation> GenerateIfCacheContainsValueReturnElseUpdateCache(ITypeDefinition containingType, MethodBody body, ITypeDefinition returnType, IOperation loadValueToCacheOperation)
        {
            var ops = new List<IOperation>();
            // Value types must be boxed, because both cache methods were matched with an object
            // parameter; an int value 5 is boxed before each call.
            bool isValueType = !returnType.IsReferenceType;


            IMethodDefinition containsCacheMethod = containingType.GetMethod(CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("CacheContainsValue"), new ITypeReference[] {SystemObjectType});
            IMethodDefinition updateCacheMethod = TypeHelper.GetMethod(containingType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("UpdateCacheValue"), new ITypeReference[] { SystemObjectType });

            // all the operations to call CacheContainsValue by using the callee object (ldarg_0) and ldarg_1 (the desired property value)
            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(loadValueToCacheOperation);
            
            if (isValueType)
                ops.Add(new Operation() { OperationCode = OperationCode.Box, Value = returnType, Location = SourceDummy.PrimarySourceLocation });

            ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = containsCacheMethod, Location = SourceDummy.PrimarySourceLocation});
            var nop = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation};
            var label = new Label(nop);
            // Comparing the returned bool with 0 inverts it: true becomes 0, so brtrue falls
            // through to ret, while false becomes 1 and jumps past ret.
            ops.Add(new Operation() { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation});
            // if the value is not cached, skip the return
            ops.Add(new Operation() { OperationCode = OperationCode.Brtrue, Value = label, Location = SourceDummy.PrimarySourceLocation});
            
            // only return (we don't have to update the cache value since we just got the value...)
            ops.Add(new Operation() { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation});
            // put after all the return action (callvirts)
            ops.Add(nop);
            // else call UpdateCacheValue
            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation});
            // The update path always loads argument 1 directly rather than reusing
            // loadValueToCacheOperation, whose object already sits earlier in this list.
            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_1, Location = SourceDummy.PrimarySourceLocation});

            if (isValueType)
                ops.Add(new Operation() { OperationCode = OperationCode.Box, Value = returnType, Location = SourceDummy.PrimarySourceLocation });

            ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = updateCacheMethod, Location = SourceDummy.PrimarySourceLocation});
            return ops;
        }

        /// <summary>
        /// Builds the getter's cache read: GetCacheValue writes into an object local through its
        /// address, and when it returns true the local is converted to the property type and
        /// returned at once. When it returns false, control jumps to the trailing Nop.
        /// </summary>
        private List<IOperation> GenerateIfGetCachedValueReturn(ITypeDefinition containingType, MethodBody body, ITypeDefinition returnType)
        {
            if (body.LocalVariables == null)
            {
                body.LocalVariables = new List<ILocalDefinition>();
            }

            body.LocalsAreZeroed = true;

            var ops = new List<IOperation>();
            bool isValueType = !returnType.IsReferenceType;
            // A cached value type comes back boxed, so unbox.any recovers it; a reference type
            // only needs castclass to match the declared return type.
            OperationCode unboxOperation = isValueType ? OperationCode.Unbox_Any : OperationCode.Castclass;
            // Matched by its by-reference object parameter, which is why the local's address is
            // passed instead of its value.
            IMethodDefinition getCachedMethod = containingType.GetMethod(CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetCacheValue"), new ITypeReference[] { SystemObjectRefType });
            var nop = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation};
            var label = new Label(nop);

            var objectLocal = new LocalDefinition
            {
                Type = SystemObjectType
            };

            // A separate object local is needed because GetCacheValue writes into an object
            // location, not one of the property's type.
            body.LocalVariables.Add(objectLocal);

            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation});
            // Loading the address lets GetCacheValue store the cached object directly into
            // objectLocal.
            ops.Add(new Operation() { OperationCode = OperationCode.Ldloca, Value = objectLocal, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = getCachedMethod, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation});
            // Skips the cached return when GetCacheValue returned false, because the comparison
            // with 0 then yields 1.
            ops.Add(new Operation() { OperationCode = OperationCode.Brtrue, Value = label, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ldloc, Value = objectLocal, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = unboxOperation, Value = returnType, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(nop);
            return ops;
        }

        /// <summary>
        /// Builds the code spliced in front of one return: it stores the outgoing value, passes it
        /// to UpdateCacheValue only when the flag is set, then reloads it so the return still
        /// returns the same value.
        /// </summary>
        private List<Operation> GenerateCacheReturnValue(ITypeDefinition containingType, MethodBody body, LocalDefinition tempReturnValueVar, ITypeDefinition returnType, LocalDefinition cachingEnabledVar)
        {
            var ops = new List<Operation>();
            bool isValueType = !returnType.IsReferenceType;

            // Matched by the object reference from MsCorLib rather than by the resolved
            // SystemObjectType the other lookups use.
            IMethodDefinition updateCacheMethod = TypeHelper.GetMethod(containingType, CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("UpdateCacheValue"), new ITypeReference[] { CodeGeneratorHost.MsCorLib.SystemObject });


            // Pops the value the original return was about to return, leaving the stack empty for
            // the cache call.
            ops.Add(new Operation() { OperationCode = OperationCode.Stloc, Value = tempReturnValueVar, Location = SourceDummy.PrimarySourceLocation});

            // The cache update is skipped when caching is disabled, jumping straight to the reload.
            var reloadOperation = new Operation() { OperationCode = OperationCode.Ldloc, Value = tempReturnValueVar, Location = SourceDummy.PrimarySourceLocation};
            ops.Add(new Operation() { OperationCode = OperationCode.Ldloc, Value = cachingEnabledVar, Location = SourceDummy.PrimarySourceLocation});
            // With caching disabled the branch lands on the reload itself, so the return still
            // gets its value even though the update is skipped.
            ops.Add(new Operation() { OperationCode = OperationCode.Brfalse, Value = new Label(reloadOperation), Location = SourceDummy.PrimarySourceLocation});

            ops.Add(new Operation() { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation});
            ops.Add(new Operation() { OperationCode = OperationCode.Ldloc, Value = tempReturnValueVar, Location = SourceDummy.PrimarySourceLocation});

            if (isValueType)
            {
                // Boxes value-type results to fit UpdateCacheValue's object parameter.
                ops.Add(new Operation() { OperationCode = OperationCode.Box, Value = returnType, Location = SourceDummy.PrimarySourceLocation});
            }

            ops.Add(new Operation() { OperationCode = OperationCode.Callvirt, Value = updateCacheMethod, Location = SourceDummy.PrimarySourceLocation});
            // This same instance is the branch target above, so both paths end by pushing the
            // stored value back for the return.
            ops.Add(reloadOperation);
            return ops;
        }
    }
}
