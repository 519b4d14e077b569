using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
	/// <summary>
	/// Base class for range check IL code layout generators.
	/// </summary>
	internal abstract class RangeCheckCodeGeneratorBase : ModelSpecificCodeGeneratorBase
	{
		#region CCI type of the attribute
		protected abstract ITypeDefinition CciAttributeType
		{
			get;
		}
		#endregion

		#region CLR type of the attribute
		protected abstract Type ClrAttributeType
		{
			get;
		}
		#endregion

		#region CCI/CLR framework specifics
		/// <summary>
		/// CCI model property info for ISessionInfo.InitOptions.
		/// </summary>
		private IPropertyDefinition SessionInitOptionsProperty
		{
			get;
			set;
		}

		/// <summary>
		/// CCI model property info for InitOptions.RangeCheckingEnabled.
		/// </summary>
		private IPropertyDefinition InitOptionsRangeCheckingEnabledProperty
		{
			get;
			set;
		}
		#endregion

		#region range checking specifics
		/// <summary>
		/// Map which holds properties which help generating our CIL operations on the basis of the propety type.
		/// </summary>
		protected TypeSpecificOperationMap TypeSpecificOperationMap
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the cci model method info for ErrorService.OutOfRange(string, string, double, double, bool, bool);
		/// </summary>
		protected IMethodDefinition ErrorServiceOutOfRangeMinMaxMethod
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the cci model method info for ErrorService.OutOfRange(string, string, Array);
		/// </summary>
		protected IMethodDefinition ErrorServiceOutOfRangeDiscreteMethod
		{
			get;
			private set;
		}
		#endregion

		#region methods
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="codeGeneratorHost">Code generator host.</param>
		internal RangeCheckCodeGeneratorBase(ICodeGeneratorHost codeGeneratorHost)
			: base(codeGeneratorHost)
		{
			this.TypeSpecificOperationMap = new TypeSpecificOperationMap(codeGeneratorHost);

			SessionInitOptionsProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.SessionInfoClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("InitOptions"));
			InitOptionsRangeCheckingEnabledProperty = GetProperty(CodeGeneratorHost.CciDriverTypes.InitOptionsClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("RangeCheckingEnabled"));
			
			ErrorServiceOutOfRangeMinMaxMethod = TypeHelper.GetMethod(CodeGeneratorHost.CciDriverTypes.ErrorServiceClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("OutOfRange"), GetOutOfRangeMinMaxArgumentTypes());
			ErrorServiceOutOfRangeDiscreteMethod = TypeHelper.GetMethod(CodeGeneratorHost.CciDriverTypes.ErrorServiceClass,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("OutOfRange"), GetOutOfRangeDiscreteArgumentTypes());
		}
		private ITypeReference[] GetOutOfRangeMinMaxArgumentTypes()
		{
			return new ITypeReference[]
			{
				CodeGeneratorHost.MsCorLib.SystemString,
				CodeGeneratorHost.MsCorLib.SystemString,
				CodeGeneratorHost.MsCorLib.SystemFloat64,
				CodeGeneratorHost.MsCorLib.SystemFloat64,
				CodeGeneratorHost.MsCorLib.SystemBoolean,
				CodeGeneratorHost.MsCorLib.SystemBoolean
			};
		}

		private ITypeReference[] GetOutOfRangeDiscreteArgumentTypes()
		{
			return new ITypeReference[]
			{
				CodeGeneratorHost.MsCorLib.SystemString,
				CodeGeneratorHost.MsCorLib.SystemString,
				CodeGeneratorHost.MsCorLib.SystemArray
			};
		}

		private static IPropertyDefinition GetProperty(ITypeDefinition containingType, IName propName)
		{
			return containingType.GetMembersNamed(propName, true).OfType<IPropertyDefinition>().FirstOrDefault();
		}

		/// <summary>
		/// Check if a accessor is a non-static property setter with a supported type, that is a
		/// property for which we need to generate range checking code.
		/// </summary>
		/// <param name="property">Property information.</param>
		/// <param name="accessor">Accessor method.</param>
		/// <returns>True if this is the property setter, false otherwise.</returns>
		protected bool ShouldAccessorBeModified(IPropertyDefinition property, IMethodDefinition accessor)
		{
			// Only the setter of an instance property with a supported type is changed; the getter
			// and static properties are left as they are.
			if (property == null || property.IsStatic() ||
			    property.Setter == null || accessor != property.Setter.ResolvedMethod)
			{
				return false;
			}

			return IsSupportedType(property.Type.ResolvedType);
		}

		/// <summary>
		/// Check if the specified type definition is a supported type.
		/// </summary>
		/// <param name="typeDef">Type definition.</param>
		/// <returns>True if the type is supported, false otherwise.</returns>
		protected virtual bool IsSupportedType(ITypeDefinition typeDef)
		{
			return TypeSpecificOperationMap.IsTypeSupported(typeDef);
		}

		/// <summary>
		/// Generate the a conditonal check block for the current session to execute the specified
		/// rangeCheckOperations if range checking is enabled for the session.
		/// </summary>
		/// <param name="body">Method body.</param>
		/// <param name="operations">Original method body operations.</param>
		/// <param name="rangeCheckOperations">Generated range check operations.</param>
		protected void GenerateConditionalRangeCheckBlock(MethodBody body, List<IOperation> operations, List<Operation> rangeCheckOperations)
		{
			IOperation firstOperation = operations[0];
			int currentInsertPos = 0;

			// Like the not-supported check, this reaches the session through the containing driver
			// node's "Session" property.
			ITypeDefinition driverNodeTypeMemberContainingType = GetDriverNodeMemberContainingType(body.MethodDefinition.ContainingTypeDefinition.ResolvedType);
			IPropertyDefinition driverNodeSessionProperty = GetProperty(driverNodeTypeMemberContainingType,
				CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("Session"));

			// add exit if there is no range checking
			Label conditionSuccessExitLabel = new Label(operations[0]);

			// Emits "if (this.Session.InitOptions.RangeCheckingEnabled == false) goto original;"
			// followed by rangeCheckOperations. These must fall through to the original body and
			// not return.
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Callvirt, Value = driverNodeSessionProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
			// A plain call (not callvirt) is used for both getters here, so the receiver is not
			// null-checked before the call.
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Call, Value = SessionInitOptionsProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Call, Value = InitOptionsRangeCheckingEnabledProperty.Getter.ResolvedMethod, Location = SourceDummy.PrimarySourceLocation });
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Ldc_I4_0, Location = SourceDummy.PrimarySourceLocation });
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Ceq, Location = SourceDummy.PrimarySourceLocation });
			operations.Insert(currentInsertPos++,
				new Operation { OperationCode = OperationCode.Brtrue, Value = conditionSuccessExitLabel, Location = SourceDummy.PrimarySourceLocation });

			// add the range check ops
			operations.InsertRange(currentInsertPos, rangeCheckOperations);

			// increment stack count by 2
			body.MaxStack += 2;
		}
		#endregion
	}
}
