using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

using ZennoVex.Cil.Extensions;
using CLRAttribute = System.Attribute;
using CCIAttribute = Microsoft.Cci.ITypeReference;

namespace ZennoVex.Nimbus.BuildTool
{
	/// <summary>
	/// Implementation of a code generator which adds model specific checks for the NotSupportedAttribute
	/// on node, collection and object members.
	/// </summary>
	internal class NotSupportedAttributeCodeGenerator : ModelSpecificCodeGeneratorBase
	{
		#region properties
		/// <summary>
		/// CCI model property info for MemberInfo.Name.
		/// </summary>
		private IPropertyDefinition MemberInfoNameProperty
		{
			get;
			set;
		}

		/// <summary>
		/// CCI model method info for Object.GetType.
		/// </summary>
		private IMethodDefinition ObjectGetTypeMethod
		{
			get;
			set;
		}

		/// <summary>
		/// CCI model property info for ISessionInfo.InstrumentModel.
		/// </summary>
		private IPropertyDefinition SessionInstrumentModelProperty
		{
			get;
			set;
		}

		/// <summary>
		/// CCI model method info for ErrorService.OperationNotSupported.
		/// </summary>
		private IMethodDefinition ErrorServiceOperationNotSupportedMethod
		{
			get;
			set;
		}

		/// <summary>
		/// CCI model method info for ErrorService.OperationNotSupportedForModel.
		/// </summary>
		private IMethodDefinition ErrorServiceOperationNotSupportedForModelMethod
		{
			get;
			set;
		}
		#endregion

		#region methods
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="codeGeneratorHost">Code generator host.</param>
		internal NotSupportedAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
			: base(codeGeneratorHost)
		{
			INamespaceTypeDefinition memberInfoClass = CodeGeneratorHost.MsCorLib.GetType(
				new string[] { "System", "Reflection", "MemberInfo" }).ResolvedType;
			// Looked up by name alone; GetProperty returns null when MemberInfo has no "Name"
			// property, and the generated throw blocks later dereference its getter.
			MemberInfoNameProperty = GetProperty(memberInfoClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Name"));

			ObjectGetTypeMethod = TypeHelper.GetMethod(CodeGeneratorHost.MsCorLib.SystemObject.ResolvedType,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetType"));

			SessionInstrumentModelProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.SessionInfoClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InstrumentModel"));

			// Both ErrorService methods are matched by parameter types as well as name, so a
			// change to their signatures leaves these properties null.
			ErrorServiceOperationNotSupportedMethod = TypeHelper.GetMethod(
				CodeGeneratorHost.CciDriverTypes.ErrorServiceClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("OperationNotSupported"),
				CodeGeneratorHost.MsCorLib.SystemString, CodeGeneratorHost.MsCorLib.SystemString);
			ErrorServiceOperationNotSupportedForModelMethod = TypeHelper.GetMethod(
				CodeGeneratorHost.CciDriverTypes.ErrorServiceClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("OperationNotSupportedForModel"),
				CodeGeneratorHost.MsCorLib.SystemString, CodeGeneratorHost.MsCorLib.SystemString,
				CodeGeneratorHost.MsCorLib.SystemString);
		}

		/// <summary>
		/// Returns the first property with that name, including ones found through the lookup's
		/// ignore-case flag, or null when there is none.
		/// </summary>
		private static IPropertyDefinition GetProperty(ITypeDefinition containingType, IName propName)
		{
			return containingType.GetMembersNamed(propName, true).OfType<IPropertyDefinition>().FirstOrDefault();
		}

		/// <summary>
		/// Adds boiler plate code into the method body to check if the given member is supported
		/// by the hardware of the instrument.
		/// </summary>
		/// <param name="clrDriverType">Instance of System.Type that represents the driver type.</param>
		/// <param name="body">Method body to which the operations will be added.</param>
		/// <param name="operations">Cached operations in method (may be updated by this method)</param>
		/// <param name="method">Method definition.</param>
		/// <param name="memberDef">Member to which the method belongs.</param>
		protected sealed override void GenerateCode(Type clrDriverType, MethodBody body, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
		{
            // Only one branch below assigns this, chosen by the kind of member: property, then
            // event, then the accessor method itself.
            IEnumerable<CLRAttribute> notSupportedAttributes = null;
            bool isStatic = false;

            PropertyDefinition mutablePropDef = memberDef as PropertyDefinition;
            EventDefinition eventDef = memberDef as EventDefinition;

            if (mutablePropDef != null)
            {
				isStatic = mutablePropDef.IsStatic();
				string debugName = mutablePropDef.Name.Value;
				notSupportedAttributes = mutablePropDef.GetCLRAttributes(clrDriverType,
					CodeGeneratorHost.ClrDriverTypes.NotSupportedAttribute);
            }
            else if (eventDef != null)
            {
				isStatic = eventDef.IsStatic();
				string debugName = eventDef.Name.Value;
                notSupportedAttributes = eventDef.GetCLRAttributes(clrDriverType,
                    CodeGeneratorHost.ClrDriverTypes.NotSupportedAttribute);
            }
			else
			{
				isStatic = method.IsStatic;
				string debugName = method.Name.Value;
				notSupportedAttributes = method.GetCLRAttributes(clrDriverType,
					CodeGeneratorHost.ClrDriverTypes.NotSupportedAttribute);
			}

			// 1) If method belongs to class and its static abort
			if (isStatic)
			{
				return;
			}

			// we assume that operations[0] is the first operation in the body of the 
			// setter/add_/remove_/getter method.
			IOperation firstOperation = operations[0];

			// Every insert uses this running position, so generated blocks keep their order and
			// all of them land ahead of the original body.
			int currentInsertPos = 0;

			// check which model and/or family names are configured
			List<string> modelAndFamilyNames = GetSortedModelOrFamilyNames(notSupportedAttributes);

			// An attribute with no model or family list, or any empty name, makes the member
			// unsupported everywhere, so the throw is unconditional. Names rejected by IsModelName
			// and IsFamilyName are dropped too, so a list holding only those also ends up here.
			if (modelAndFamilyNames.Count == 0 || modelAndFamilyNames.Any(m => string.IsNullOrEmpty(m)))
			{
				// for the default attribute (its ctor only allows the setting of the message string) or in
				// case of an empty name we are not interested in the model and family names and can always throw the exception
				operations.InsertRange(currentInsertPos++, GenerateThrowOperationNotSupported());
			}
			else
			{
				// IList<string>.Contains(session.InstrumentModel)) == false -> exit code
				// else throw operation not supported exception
				Operation frameExitNop = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
				// This label is never the target of a branch; only the per-name labels are
				// branched to.
				Label lastModelTestOrFrameExitNopLabel = new Label(frameExitNop);

				// we start with the models since there may be families which have an attributed setter too
				foreach (string modelOrFamily in modelAndFamilyNames)
				{
					// Names with no test function get no code at all, and the loop moves on to the
					// next name.
					IMethodDefinition modelFamilyTestFunction = GetFamilyOrModelTestFunction(
						method, modelOrFamily);

					Operation nextModelTestOrFrameExitNop = new Operation() { OperationCode = OperationCode.Nop, Location = SourceDummy.PrimarySourceLocation };
					Label nextModelTestOrFrameExitLabel = new Label(nextModelTestOrFrameExitNop);

					if (modelFamilyTestFunction != null)
					{
						// Emits "if (this.Test(name) == false) goto next; throw ...;". For names
						// ["M1", "F1"] this gives two blocks, each ending in its own nop. Any
						// match throws, and otherwise control falls through to the original body.
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Ldstr, Value = modelOrFamily, Location = SourceDummy.PrimarySourceLocation });
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Callvirt, Value = modelFamilyTestFunction, Location = SourceDummy.PrimarySourceLocation });
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation });
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
						operations.Insert(currentInsertPos++,
							new Operation { OperationCode = OperationCode.Brtrue, Value = nextModelTestOrFrameExitLabel, Location = SourceDummy.PrimarySourceLocation });

						// add the throw operations
						List<Operation> checkOperations =
							GenerateThrowOperationNotSupportedForModel(body);
						// InsertRange does not advance the position, so it is moved by hand past
						// the inserted throw block.
						operations.InsertRange(currentInsertPos, checkOperations);
						currentInsertPos += checkOperations.Count;

						// add next check block or exit frame code
						operations.Insert(currentInsertPos++, nextModelTestOrFrameExitNop);
					}
				}

				// we only get here if no check succeded, so we just need to add exit code
				operations.Insert(currentInsertPos++, frameExitNop);
			}

			// increment stack count by 3
			body.MaxStack += 3;
		}

		/// <summary>
		/// Models come before families in the result, so a model test runs before any family test.
		/// Duplicates are kept, and an attribute whose list is null makes the foreach throw.
		/// </summary>
		protected List<string> GetSortedModelOrFamilyNames(IEnumerable<CLRAttribute> notSupportedAttributes)
		{
			List<string> modelNames = new List<string>();
			List<string> famNames = new List<string>();

			foreach (CLRAttribute attr in notSupportedAttributes)
			{
				DynamicPropertyAccessor propAccessor = new DynamicPropertyAccessor(attr);

				IList<string> modelsAndFams = propAccessor.Get<IList<string>>("UnsupportedModelsAndFamilies");

				foreach (string modelOrFam in modelsAndFams)
				{
					if (!string.IsNullOrEmpty(modelOrFam))
					{
						if (IsModelName(modelOrFam))
						{
							// add model to a collection
							modelNames.Add(modelOrFam);
							continue;
						}
						else
						{
							if (IsFamilyName(modelOrFam))
							{
								// add family to a collection
								famNames.Add(modelOrFam);
								continue;
							}
						}
					}
				}
			}

			List<string> retVal = new List<string>(famNames.Count + modelNames.Count);
			retVal.AddRange(modelNames);
			retVal.AddRange(famNames);

			return retVal;
		}

		/// <summary>
		/// Generate the operations to throw the operation not supported exception for the model of the current session.
		/// </summary>
		/// <param name="body">Method body.</param>
		/// <returns></returns>
		private List<Operation> GenerateThrowOperationNotSupportedForModel(MethodBody body)
		{
			// The session is read through the "Session" property of the driver node type that
			// holds the member, which is resolved for each generated block.
			ITypeDefinition driverNodeTypeMemberContainingType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
			IPropertyDefinition driverNodeSessionProperty = GetProperty(driverNodeTypeMemberContainingType,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Session"));

			// Argument order for OperationNotSupportedForModel is: runtime type name, name of the
			// method being run, and the session's instrument model.
			List<Operation> operations = new List<Operation>()
			{
				new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = ObjectGetTypeMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = MemberInfoNameProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = MethodBaseGetCurrentMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = MemberInfoNameProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },

				new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = driverNodeSessionProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = SessionInstrumentModelProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = ErrorServiceOperationNotSupportedForModelMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Throw, Location = SourceDummy.PrimarySourceLocation }
			};

			return operations;
		}


		/// <summary>
		/// Generate the operations to throw the operation not supported exception.
		/// </summary>
		/// <returns></returns>
		private List<Operation> GenerateThrowOperationNotSupported()
		{
			// Arguments are the runtime type name of "this" and the current method's name,
			// matching the two-string OperationNotSupported overload.
			List<Operation> operations = new List<Operation>()
			{
				new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = ObjectGetTypeMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = MemberInfoNameProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = MethodBaseGetCurrentMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Callvirt, Value = MemberInfoNameProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Call, Value = ErrorServiceOperationNotSupportedMethod, Location = SourceDummy.PrimarySourceLocation },
				new Operation { OperationCode = OperationCode.Throw, Location = SourceDummy.PrimarySourceLocation }
			};
			
			return operations;
		}
		#endregion
	}
}
