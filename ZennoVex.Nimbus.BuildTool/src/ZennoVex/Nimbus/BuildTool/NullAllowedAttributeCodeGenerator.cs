using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;
using ZennoVex.Cil.Extensions;

namespace ZennoVex.Nimbus.BuildTool
{
	/// <summary>
	/// Code generator which adds a check for null reference parameters to the methods setter parameters.
	/// </summary>
	internal class NullAllowedAttributeCodeGenerator : CodeGenerator
	{
		#region properties
		/// <summary>
		/// Cci metadata model type of NullAllowedAttribute.
		/// </summary>
		private ITypeDefinition NullAllowedAttributeType
		{
			get;
			set;
		}

		/// <summary>
		/// Cci metadata model constructor of ArgumentNullException.
		/// </summary>
		private IMethodDefinition ArgumentNullExceptionCtor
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
		internal NullAllowedAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
		{
			this.NullAllowedAttributeType = CodeGeneratorHost.CciDriverTypes.NullAllowedAttribute;

			// get the type model information from msCorLib
			INamespaceTypeDefinition argumentExceptionClass = CodeGeneratorHost.MsCorLib.GetType(
				new string[] { "System", "ArgumentNullException" }).ResolvedType;

			this.ArgumentNullExceptionCtor = TypeHelper.GetMethod(argumentExceptionClass,
				codeGeneratorHost.MetadataHost.NameTable.GetNameFor(".ctor"),
				codeGeneratorHost.MetadataHost.PlatformType.SystemString);
		}

		/// <summary>
		/// Adds boiler plate code into the method body which throws an ArgumentNullException
		/// for every reference parameter that is null and not marked with the NullAllowedAttribute.
		/// </summary>
		/// <param name="clrDriverType">Instance of System.Type that represents the driver type.</param>
		/// <param name="body">Method body to which the operations will be added.</param>
		/// <param name="operations">Cached operations in method (may be updated by this method)</param>
		/// <param name="method">Method definition.</param>
		/// <param name="memberDef">Member to which the method belongs.</param>
		protected sealed override void GenerateCode(Type clrDriverType, MethodBody body, List<IOperation> operations, IMethodDefinition method, ITypeDefinitionMember memberDef)
		{
			// 1) Determine if we are in a property, if so check the property for the attribute (done in 2 also)
			//    if not we can still check the methods parameters
            if (memberDef is PropertyDefinition)
            {
                PropertyDefinition propDef = (PropertyDefinition)memberDef;

                // An attribute on the property turns off checks on its accessors, even when a
                // parameter has no attribute of its own.
                if (AttributeHelper.Contains(propDef.Attributes, NullAllowedAttributeType))
                {
                    return;
                }
            }

			// 2) Check if the method has the NullAllowedAttribute, if so just return immediatley.
			if (AttributeHelper.Contains(method.Attributes, NullAllowedAttributeType))
			{
				return;
			}

			List<IParameterDefinition> parametersToCheck = method.Parameters.Where(
				(parameter) =>
				{
					// Only reference-typed parameters are checked. Value types cannot be null, and
					// a parameter carrying the attribute is excluded.
					return parameter.Type.IsValueType == false &&
						   !AttributeHelper.Contains(parameter.Attributes, NullAllowedAttributeType);
				}).ToList();

			// there is nothing to do, so return early
			if (parametersToCheck.Count == 0)
			{
				return;
			}

			// we assume that operations[0] is the first operation in the body of the 
			// setter/add_/remove_/getter method.
			IOperation firstOperation = operations[0];

			// Each check is inserted at position 0 and branches to whatever was first at that
			// moment. The checks therefore end up in reverse parameter order and chain into one
			// another, with the last one landing on the original first operation.
			foreach (IParameterDefinition param in parametersToCheck)
			{
				Label beforeCheckLabel = new Label(operations[0]);

				int currentInsertPos = 0;

				// Emits "if (param == null) throw new ArgumentNullException(paramName);". brtrue.s
				// relies on the branch target being within short range.
				operations.Insert(currentInsertPos++,
					new Operation { OperationCode = OperationCode.Ldarg, Value = param, Location = SourceDummy.PrimarySourceLocation });
				operations.Insert(currentInsertPos++,
					new Operation { OperationCode = OperationCode.Brtrue_S, Value = beforeCheckLabel, Location = SourceDummy.PrimarySourceLocation });
				operations.Insert(currentInsertPos++,
					new Operation { OperationCode = OperationCode.Ldstr, Value = param.Name.Value, Location = SourceDummy.PrimarySourceLocation });
				operations.Insert(currentInsertPos++,
					new Operation { OperationCode = OperationCode.Newobj, Value = ArgumentNullExceptionCtor, Location = SourceDummy.PrimarySourceLocation });
				operations.Insert(currentInsertPos++,
					new Operation { OperationCode = OperationCode.Throw, Location = SourceDummy.PrimarySourceLocation });
			}

			// increment stack count
			body.MaxStack += 1;
		}
		#endregion
	}
}
