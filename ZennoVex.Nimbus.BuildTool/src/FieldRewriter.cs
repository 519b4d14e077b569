/*
 * Injects null-argument guards at the start of a method body: each reference-type parameter gets a
 * check that throws ArgumentNullException with the parameter's name when the argument is null. The
 * constructor resolves the opt-out attribute type and the exception's string constructor once, and
 * GenerateCode reuses both for every method it receives. The opt-out attribute suppresses guards
 * when it is placed on the owning property, on the method or on a single parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

internal class FieldRewriter : CodeGeneratorBase {
   internal FieldRewriter( ICodeGeneratorHost codeGeneratorHost ) : base( codeGeneratorHost ) {
      this.NullAllowedAttributeType = this.PlugIn.CciDriverTypes.NullAllowedAttribute();

      INamespaceTypeDefinition argumentNullExceptionType = this.PlugIn.MsCorLib.ResolveSystemType( new[] { "System" , nameof( ArgumentNullException ) } ).ResolvedType;

      // Looks up the constructor taking one string, so each guard passes only the parameter name
      // to the exception.
      this.ArgumentNullExceptionConstructorDefinition = TypeHelper.GetMethod( 
            (ITypeDefinition)argumentNullExceptionType ,
            this.PlugIn.MetadataHost.NameTable.GetNameFor( ".ctor" ) ,
            this.PlugIn.MetadataHost.PlatformType.SystemString );
   }

   protected sealed override void GenerateCode( Type clrDriverType , MethodBody body , List<IOperation> operations , IMethodDefinition method , ITypeDefinitionMember memberDef ) {
      PropertyDefinition propertyDefinition = memberDef as PropertyDefinition;

      if ( propertyDefinition != null && AttributeHelper.Contains( propertyDefinition.Attributes , this.NullAllowedAttributeType ) ) {
         return;
      }

      if ( AttributeHelper.Contains( method.Attributes , this.NullAllowedAttributeType ) ) {
         return;
      }

      List<IParameterDefinition> nullValidateableParameters = method.Parameters.Where( this.ParameterIsValidatable ).ToList();

      if ( nullValidateableParameters.Count == 0 ) {
         return;
      }

      // Each guard is inserted at index 0 and branches to whatever was first before it, so guards
      // run in reverse parameter order: for parameters a and b, b's check runs, then a's, then the
      // original body. operations must not be empty, since operations[0] is read as the branch
      // target.
      foreach ( IParameterDefinition nullValidateableParameter in nullValidateableParameters ) {
         // jump to the current first operation if the parameter is not null
         OperationHolder notNullLabel = new OperationHolder( operations[0] );
         Int32 index = 0;

         // load the parameter onto the stack
         operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ldarg , Value = nullValidateableParameter , Location = SourceDummy.PrimarySourceLocation } );

         // if it's not null => jump past the throw
         operations.Insert( index++ , new Operation { OperationCode = OperationCode.Brtrue_S , Value = notNullLabel , Location = SourceDummy.PrimarySourceLocation } );

         // load the string onto the stack; used for the ArgumentNullException name
         operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ldstr , Value = nullValidateableParameter.Name.Value , Location = SourceDummy.PrimarySourceLocation } );

         // create the exception
         operations.Insert( index++ , new Operation { OperationCode = OperationCode.Newobj , Value = this.ArgumentNullExceptionConstructorDefinition , Location = SourceDummy.PrimarySourceLocation } );

         // throw it
         operations.Insert( index++ , new Operation { OperationCode = OperationCode.Throw , Location = SourceDummy.PrimarySourceLocation } );
      }

      // A guard holds at most one value on the stack at a time (the argument, then the name
      // string, then the exception), so one extra slot covers all guards.
      body.MaxStack += 1;
   }

   Boolean ParameterIsValidatable( IParameterDefinition parameterDefinition ) {
      // Value-type parameters cannot be null and are skipped; reference-type ones are checked
      // unless they carry the opt-out attribute.
      return !parameterDefinition.Type.IsValueType && !AttributeHelper.Contains( parameterDefinition.Attributes , this.NullAllowedAttributeType );
   }

   ITypeDefinition NullAllowedAttributeType {
      get;
      set;
   }

   IMethodDefinition ArgumentNullExceptionConstructorDefinition {
      get;
      set;
   }
}
