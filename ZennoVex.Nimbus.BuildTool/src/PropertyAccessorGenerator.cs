/*
 * Rewrites the IL of instance property accessors so that a prologue computes a boolean flag and,
 * when it is set, runs extra calls to methods found on the driver base type of the containing
 * class. GenerateCode picks the accessor and hands it to GenerateGetter or GenerateSetter, which
 * both build the same flag prologue and then wrap their own sequence in GuardWithFlag. In a
 * getter, the guarded code asks a lookup method for a value through an object reference, then
 * casts it and returns early if one is found. Every return of the original getter body also passes
 * its result to a store method, and that store step is not guarded. In a setter, the guarded code
 * calls a first method that can end the call early; otherwise it hands the value to the store
 * method and lets the original body run. The fields resolved in the constructor are shared by
 * every accessor this instance rewrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using Microsoft.Cci.Immutable;

internal class PropertyAccessorGenerator : CodeGeneratorBase
{
	/// <summary>
	/// Getter of this property is the second link in the flag chain. It is called with the value
	/// returned by the driver-base property getter already on the stack.
	/// </summary>
	private IPropertyDefinition FirstCheckProperty { get; set; }

	/// <summary>
	/// Getter of this property is the last link in the flag chain. Its result is compared with 1 to
	/// form the flag.
	/// </summary>
	private IPropertyDefinition SecondCheckProperty { get; set; }

	private ITypeDefinition ObjectType { get; set; }

	/// <summary>
	/// The type object&amp;, which is the parameter type used to find the lookup method in
	/// GetRawValueOperations. The generated code passes the address of an object local through it.
	/// </summary>
	private ManagedPointerType ObjectPointerType { get; set; }

	internal PropertyAccessorGenerator(ICodeGeneratorHost codeGeneratorHost)
		: base(codeGeneratorHost)
	{
		// Both check properties are looked up by name with ignoreCase, so a match on case alone is
		// enough.
		FirstCheckProperty = FindProperty(GetDriverMethodDefinition().CciDriverTypes.u(), GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓒᓝᒸᓙᓝᓒᓘᓗᓜ")));
		SecondCheckProperty = FindProperty(GetDriverMethodDefinition().CciDriverTypes.v(), GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒬᓊᓌᓑᓒᓗᓐᒮᓗᓊᓋᓕᓎᓍ")));
		ObjectType = GetDriverMethodDefinition().MsCorLib.SystemObject.ResolvedType;
		ObjectPointerType = ManagedPointerType.GetManagedPointerType(ObjectType, GetDriverMethodDefinition().MetadataHost.InternFactory);
	}

	/// <summary>
	/// Returns the first property among the members with the given name, ignoring case, or null if
	/// there is none.
	/// </summary>
	private IPropertyDefinition FindProperty(ITypeDefinition typeDefinition, IName name)
	{
		return typeDefinition.GetMembersNamed(name, ignoreCase: true).OfType<IPropertyDefinition>().FirstOrDefault();
	}

	/// <summary>
	/// Only non-static properties with at least one accessor are rewritten. The method is matched
	/// to Getter or Setter by reference, so any other method leaves operations untouched.
	/// </summary>
	protected sealed override void GenerateCode(Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
	{
		if (memberDef is PropertyDefinition && !PropertyExtensions.IsStaticProperty((IPropertyDefinition)memberDef) && (((PropertyDefinition)memberDef).Getter != null || ((PropertyDefinition)memberDef).Setter != null))
		{
			if ((object)method == ((PropertyDefinition)memberDef).Getter)
			{
				// Raises the stack limit for the values the injected code pushes together, such as
				// this and a local's address, or the constant 1 on top of the chain result.
				methodBody.MaxStack += 2;
				GenerateGetter(clrDriverType, methodBody, operations, method, (IPropertyDefinition)memberDef);
			}
			else if ((object)method == ((PropertyDefinition)memberDef).Setter)
			{
				methodBody.MaxStack += 2;
				GenerateSetter(clrDriverType, methodBody, operations, method, (IPropertyDefinition)memberDef);
			}
		}
	}

	private void GenerateGetter(Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, IPropertyDefinition propertyDefinition)
	{
		// These are captured before anything is inserted, so GetReturnOperations can still find
		// the original body's bounds after the prologue shifts every index.
		IOperation firstOriginalOperation = operations[0];
		IOperation lastOriginalOperation = operations[operations.Count - 1];
		int instructionIndex = 0;
		if (methodBody.LocalVariables == null)
		{
			methodBody.LocalVariables = new List<ILocalDefinition>();
		}
		// Zeroed locals make the object local start as null before its address is passed to the
		// lookup method.
		methodBody.LocalsAreZeroed = true;
		ITypeDefinition typeDefinition = FindDriverBaseType(methodBody.MethodDefinition.ContainingTypeDefinition.ResolvedType);
		// The property that starts the flag chain is looked up on the driver base type, not on the
		// containing type itself.
		IPropertyDefinition propertyDefinition2 = FindProperty(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒼᓎᓜᓜᓒᓘᓗ")));
		LocalDefinition localDefinition = new LocalDefinition
		{
			Type = GetDriverMethodDefinition().MsCorLib.SystemBoolean
		};
		methodBody.LocalVariables.Add(localDefinition);
		// Builds the prologue this.P.First.Second == 1 and stores the result in the bool local.
		// For example, if the last getter returns 1, ceq pushes 1 and the guarded block runs; any
		// other value stores 0 and the block is skipped.
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = propertyDefinition2.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Call,
			Value = FirstCheckProperty.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Call,
			Value = SecondCheckProperty.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ldc_I4_1,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ceq,
			Location = SourceDummy.PrimarySourceLocation
		});
		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Stloc,
			Value = localDefinition,
			Location = SourceDummy.PrimarySourceLocation
		});
		// The lookup-and-return sequence is placed right after the prologue, ahead of the original
		// body, so a found value bypasses the body entirely.
		List<IOperation> operationsOfConvertToRawType = GetRawValueOperations(typeDefinition, methodBody, propertyDefinition.Type.ResolvedType);
		List<IOperation> list = GuardWithFlag(methodBody, localDefinition, operationsOfConvertToRawType);
		operations.InsertRange(instructionIndex, list);
		// This local holds each returned value while it is handed to the store method. One local
		// is shared by every return site.
		ITypeDefinition resolvedType = propertyDefinition.Type.ResolvedType;
		LocalDefinition localDefinition2 = new LocalDefinition
		{
			Type = resolvedType
		};
		methodBody.LocalVariables.Add(localDefinition2);
		List<IOperation> returnOperations = GetReturnOperations(operations, firstOriginalOperation, lastOriginalOperation);
		TypeHelper.GetMethod(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒾᓙᓍᓊᓝᓎᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { ObjectType });
		foreach (IOperation currentOperation in returnOperations)
		{
			// A fresh list is built for each return site so that no Operation instance appears at
			// two positions in the body.
			List<Operation> operationsToSetLocalVariable = GetStoreValueOperations(typeDefinition, methodBody, localDefinition2, resolvedType);
			InsertOperationsAfter(operations, currentOperation, operationsToSetLocalVariable);
		}
	}

	private void GenerateSetter(Type clrDriverType, MethodBody methodBody, List<IOperation> operations, IMethodDefinition method, IPropertyDefinition propertyDefinition)
	{
		// Ensure there's an operation to manipulate
		if (operations.Count == 0)
		{
			// An empty body gets a nop, so the setter always has at least one instruction of its
			// own after the injected prefix.
			operations.Add(new Operation
			{
				OperationCode = OperationCode.Nop,
				Location = SourceDummy.PrimarySourceLocation
			});
		}

		int instructionIndex = 0;

		// Initialize local variables if not done already
		if (methodBody.LocalVariables == null)
		{
			methodBody.LocalVariables = new List<ILocalDefinition>();
		}
		methodBody.LocalsAreZeroed = true;

		ITypeDefinition typeDefinition = FindDriverBaseType(methodBody.MethodDefinition.ContainingTypeDefinition.ResolvedType);
		IPropertyDefinition propertyDefinition2 = FindProperty(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒼᓎᓜᓜᓒᓘᓗ")));

		LocalDefinition localDefinition = new LocalDefinition
		{
			Type = GetDriverMethodDefinition().MsCorLib.SystemBoolean
		};
		methodBody.LocalVariables.Add(localDefinition);

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = propertyDefinition2.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Call,
			Value = FirstCheckProperty.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Call,
			Value = SecondCheckProperty.Getter.ResolvedMethod,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ldc_I4_1,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Ceq,
			Location = SourceDummy.PrimarySourceLocation
		});

		operations.Insert(instructionIndex++, new Operation
		{
			OperationCode = OperationCode.Stloc,
			Value = localDefinition,
			Location = SourceDummy.PrimarySourceLocation
		});

		// This single ldarg.1 is the value argument; GetSetValueOperations places it as its first
		// push of the value.
		Operation operation = new Operation
		{
			OperationCode = OperationCode.Ldarg_1,
			Location = SourceDummy.PrimarySourceLocation
		};

		List<IOperation> operationsToSetValue = GetSetValueOperations(typeDefinition, methodBody, propertyDefinition.Type.ResolvedType, operation);
		// The set-value sequence runs only when the flag stored by the prologue is true.
		List<IOperation> list = GuardWithFlag(methodBody, localDefinition, operationsToSetValue);
		operations.InsertRange(instructionIndex, list);
	}

	/// <summary>
	/// Produces: ldloc flag, brfalse to a trailing nop, the given operations, then that nop. When
	/// the flag is false, control jumps past the block to the code that follows it.
	/// </summary>
	private List<IOperation> GuardWithFlag(MethodBody methodBody, LocalDefinition localDefinition, List<IOperation> operations)
	{
		List<IOperation> list = new List<IOperation>();

		Operation operation = new Operation
		{
			OperationCode = OperationCode.Nop,
			Location = SourceDummy.PrimarySourceLocation
		};
		// The branch refers to the nop through this holder, and the nop is appended last so that
		// it sits right after the guarded operations.
		OperationHolder op = new OperationHolder(operation);

		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldloc,
			Value = localDefinition,
			Location = SourceDummy.PrimarySourceLocation
		});

		list.Add(new Operation
		{
			OperationCode = OperationCode.Brfalse,
			Value = op,
			Location = SourceDummy.PrimarySourceLocation
		});

		list.AddRange(operations);
		list.Add(operation);
		return list;
	}

	/// <summary>
	/// Emits this.first(value). If that call returns nonzero, the setter returns at once. If it
	/// returns 0, ceq with 0 pushes 1, brtrue jumps to the nop, and the code then emits
	/// this.store(value) before falling into the original setter.
	/// </summary>
	private List<IOperation> GetSetValueOperations(ITypeDefinition typeDefinition, MethodBody methodBody, ITypeDefinition typeOfProperty, IOperation stLocInstruction)
	{
		List<IOperation> list = new List<IOperation>();
		bool isValueType = !typeOfProperty.IsReferenceType;
		IMethodDefinition firstMethod = TypeExtensions.FindMethod(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒬᓊᓌᓑᓎᒬᓘᓗᓝᓊᓒᓗᓜᒿᓊᓕᓞᓎ")), new ITypeReference[] { ObjectType });
		IMethodDefinition method = TypeHelper.GetMethod(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒾᓙᓍᓊᓝᓎᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { ObjectType });
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(stLocInstruction);
		// Value-type properties are boxed because both methods take object.
		if (isValueType)
		{
			list.Add(new Operation
			{
				OperationCode = OperationCode.Box,
				Value = typeOfProperty,
				Location = SourceDummy.PrimarySourceLocation
			});
		}
		list.Add(new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = firstMethod,
			Location = SourceDummy.PrimarySourceLocation
		});
		Operation operation = new Operation
		{
			OperationCode = OperationCode.Nop,
			Location = SourceDummy.PrimarySourceLocation
		};
		OperationHolder op = new OperationHolder(operation);
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldc_I4_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ceq,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Brtrue,
			Value = op,
			Location = SourceDummy.PrimarySourceLocation
		});
		// This ret ends the setter before its original body when the first method returns true.
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ret,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(operation);
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldarg_1,
			Location = SourceDummy.PrimarySourceLocation
		});
		// The value is loaded again with a new ldarg.1, since the earlier instruction instance is
		// already placed in the list.
		if (isValueType)
		{
			list.Add(new Operation
			{
				OperationCode = OperationCode.Box,
				Value = typeOfProperty,
				Location = SourceDummy.PrimarySourceLocation
			});
		}
		list.Add(new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = method,
			Location = SourceDummy.PrimarySourceLocation
		});
		return list;
	}

	/// <summary>
	/// Emits: this.lookup(ref obj). If that returns 0, the code branches to the trailing nop and
	/// continues into the original getter. Otherwise it loads obj, converts it to the property type
	/// and returns.
	/// </summary>
	private List<IOperation> GetRawValueOperations(ITypeDefinition typeDefinition, MethodBody methodBody, ITypeDefinition typeOfProperty)
	{
		// This method adds its own local, so it makes sure the list exists even when it is called
		// apart from GenerateGetter.
		if (methodBody.LocalVariables == null)
		{
			methodBody.LocalVariables = new List<ILocalDefinition>();
		}
		methodBody.LocalsAreZeroed = true;
		List<IOperation> list = new List<IOperation>();
		bool isValueType = !typeOfProperty.IsReferenceType;
		// unbox.any turns the boxed object back into a value-type result, while castclass checks a
		// reference result.
		OperationCode operationCode = isValueType ? OperationCode.Unbox_Any : OperationCode.Castclass;
		IMethodDefinition operationArg = TypeExtensions.FindMethod(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { ObjectPointerType });
		Operation operation = new Operation
		{
			OperationCode = OperationCode.Nop,
			Location = SourceDummy.PrimarySourceLocation
		};
		OperationHolder op = new OperationHolder(operation);
		// The lookup method writes its result into this object local through the address pushed by
		// ldloca.
		LocalDefinition localDefinition = new LocalDefinition
		{
			Type = ObjectType
		};
		methodBody.LocalVariables.Add(localDefinition);
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldloca,
			Value = localDefinition,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = operationArg,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldc_I4_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ceq,
			Location = SourceDummy.PrimarySourceLocation
		});
		// ceq with 0 turns a false lookup result into 1, so brtrue skips the early return.
		list.Add(new Operation
		{
			OperationCode = OperationCode.Brtrue,
			Value = op,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldloc,
			Value = localDefinition,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = operationCode,
			Value = typeOfProperty,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ret,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(operation);
		return list;
	}

	/// <summary>
	/// The returned value must already be on the stack where this sequence is inserted. It stores
	/// the value, calls this.store(value), boxing if needed, and reloads the value so the return
	/// still yields it.
	/// </summary>
	private List<Operation> GetStoreValueOperations(ITypeDefinition typeDefinition, MethodBody methodBody, LocalDefinition localVariable, ITypeDefinition typeOfProperty)
	{
		List<Operation> list = new List<Operation>();
		bool isValueType = !typeOfProperty.IsReferenceType;
		IMethodDefinition method = TypeHelper.GetMethod(typeDefinition, GetDriverMethodDefinition().MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒾᓙᓍᓊᓝᓎᒬᓊᓌᓑᓎᒿᓊᓕᓞᓎ")), new ITypeReference[] { GetDriverMethodDefinition().MsCorLib.SystemObject });
		list.Add(new Operation
		{
			OperationCode = OperationCode.Stloc,
			Value = localVariable,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldarg_0,
			Location = SourceDummy.PrimarySourceLocation
		});
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldloc,
			Value = localVariable,
			Location = SourceDummy.PrimarySourceLocation
		});
		if (isValueType)
		{
			list.Add(new Operation
			{
				OperationCode = OperationCode.Box,
				Value = typeOfProperty,
				Location = SourceDummy.PrimarySourceLocation
			});
		}
		list.Add(new Operation
		{
			OperationCode = OperationCode.Callvirt,
			Value = method,
			Location = SourceDummy.PrimarySourceLocation
		});
		// Reloads the saved value so the stack holds the same return value it had before the store
		// call.
		list.Add(new Operation
		{
			OperationCode = OperationCode.Ldloc,
			Value = localVariable,
			Location = SourceDummy.PrimarySourceLocation
		});
		return list;
	}
}
