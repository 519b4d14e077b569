/*
 * Prepends runtime checks to instance members, driven by string lists read from CLR attributes on
 * the property, event or method. Each collected name with a resolvable accessor becomes a call on
 * this, and a true result from that call makes the member throw an exception built by a
 * three-string factory method. If no names are collected, the member always throws through the
 * two-string factory instead. The constructor resolves every metadata reference once, and
 * GenerateCode, CollectNonEmptyNames and the two Build methods assemble IL from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

internal class PropertyRewriter : DriverCodeGenerator {
   internal PropertyRewriter( ICodeGeneratorHost codeGeneratorHost ) : base( codeGeneratorHost ) {
      // Resolves a type from a namespace path under System and takes a property of it by name;
      // that property's getter is read on two different objects in each throw sequence.
      INamespaceTypeDefinition memberType = this.PlugIn.MsCorLib.ResolveSystemType( new[] { "System" , StringDecoder.Decode( "ᒻᓎᓏᓕᓎᓌᓝᓒᓘᓗ" ) , StringDecoder.Decode( "ᒶᓎᓖᓋᓎᓛᒲᓗᓏᓘ" ) } ).ResolvedType;
      this.MemberProperty = FindProperty( memberType , this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒷᓊᓖᓎ" ) ) );

      // No parameter types are passed, so this matches a parameterless method on System.Object;
      // both throw sequences call it on this first.
      this.ObjectMethod = TypeHelper.GetMethod( (ITypeDefinition)this.PlugIn.MsCorLib.SystemObject.ResolvedType , this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒰᓎᓝᒽᓢᓙᓎ" ) ) );

      this.HostProperty = FindProperty( this.PlugIn.CciDriverTypes.SessionType() , this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓘᓍᓎᓕ" ) ) );

      // The two factory methods differ only in arity: the two-string one backs the unconditional
      // throw, the three-string one the per-name throw.
      this.CreateExceptionMethod = TypeHelper.GetMethod( 
            this.PlugIn.CciDriverTypes.ExceptionFactoryType() ,
            this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍ" ) ) ,
            this.PlugIn.MsCorLib.SystemString ,
            this.PlugIn.MsCorLib.SystemString );

      this.CreateNamedExceptionMethod = TypeHelper.GetMethod( 
            this.PlugIn.CciDriverTypes.ExceptionFactoryType() ,
            this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍᒯᓘᓛᒶᓘᓍᓎᓕ" ) ) ,
            this.PlugIn.MsCorLib.SystemString ,
            this.PlugIn.MsCorLib.SystemString ,
            this.PlugIn.MsCorLib.SystemString );
   }

   /// <summary>
   /// Matches names ignoring case and returns the first property among the matches, or null when
   /// there is none.
   /// </summary>
   private static IPropertyDefinition FindProperty( ITypeDefinition type , IName name ) {
      return type.GetMembersNamed( name , true ).OfType<IPropertyDefinition>().FirstOrDefault();
   }

   protected sealed override void GenerateCode( Type clrDriverType , MethodBody body , List<IOperation> operations , IMethodDefinition method , ITypeDefinitionMember memberDef ) {
      IEnumerable<Attribute> attributes = null;
      Boolean isStatic = false;

      PropertyDefinition propertyDefinition = memberDef as PropertyDefinition;
      EventDefinition eventDefinition = memberDef as EventDefinition;

      // Static-ness and attributes come from the owning property or event when there is one,
      // otherwise from the method itself; static members get no checks because the injected code
      // loads this with ldarg.0.
      if ( propertyDefinition != null ) {
         isStatic = PropertyExtensions.IsStaticProperty( propertyDefinition );
         attributes = PropertyExtensions.GetCustomAttributes( propertyDefinition , clrDriverType , this.PlugIn.ClrDriverTypes.ClrAttributeType() );
      } else if ( eventDefinition != null ) {
         isStatic = EventAttributeExtensions.IsStaticEvent( eventDefinition );
         attributes = EventAttributeExtensions.GetEventAttributes( eventDefinition , clrDriverType , this.PlugIn.ClrDriverTypes.ClrAttributeType() );
      } else {
         isStatic = method.IsStatic;
         attributes = MethodAttributeExtensions.GetMethodAttributes( method , clrDriverType , this.PlugIn.ClrDriverTypes.ClrAttributeType() );
      }

      if ( isStatic ) {
         return;
      }

      Int32 index = 0;
      List<String> names = this.CollectNonEmptyNames( attributes );

      // With no names, the unconditional throw is prepended, so the original code after it is
      // never reached.
      if ( names.Count == 0 || names.Any( String.IsNullOrEmpty ) ) {
         // no names to check: the member always throws
         operations.InsertRange( index++ , this.BuildUnsupportedOperations() );
      } else {
         Operation endTarget = new Operation { OperationCode = OperationCode.Nop , Location = SourceDummy.PrimarySourceLocation };

         // Checks are inserted at the front in the order CollectNonEmptyNames returned and run
         // before the original code; a name whose accessor cannot be found gets no check.
         foreach ( String name in names ) {
            IMethodDefinition accessor = this.GetAccessorMethod( method , name );

            Operation skipTarget = new Operation { OperationCode = OperationCode.Nop , Location = SourceDummy.PrimarySourceLocation };
            OperationHolder skipLabel = new OperationHolder( skipTarget );

            if ( accessor != null ) {
               // call the accessor with the name on this instance
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ldarg_0 , Location = SourceDummy.PrimarySourceLocation } );
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ldstr , Value = name , Location = SourceDummy.PrimarySourceLocation } );
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Callvirt , Value = accessor , Location = SourceDummy.PrimarySourceLocation } );

               // a false result jumps past the throw
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ldc_I4_0 , Location = SourceDummy.PrimarySourceLocation } );
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Ceq , Location = SourceDummy.PrimarySourceLocation } );
               operations.Insert( index++ , new Operation { OperationCode = OperationCode.Brtrue , Value = skipLabel , Location = SourceDummy.PrimarySourceLocation } );

               List<Operation> throwOperations = this.BuildThrowOperations( body );
               // InsertRange does not move index, so it is advanced by the list's length to keep
               // later inserts after the throw.
               operations.InsertRange( index , throwOperations );
               index += throwOperations.Count;

               // skipTarget sits directly after the throw and gives the branch an instruction to
               // land on before the next name's check.
               operations.Insert( index++ , skipTarget );
            }
         }

         // A no-op that closes the inserted checks, placed ahead of the original first operation.
         operations.Insert( index++ , endTarget );
      }

      // Three slots cover the deepest point, where three values wait for the three-string factory
      // call.
      body.MaxStack += 3;
   }

   /// <summary>
   /// Names that are neither ignored nor tracked are dropped. The result lists ignored names first,
   /// then tracked ones, each in the order met across attributes, and duplicates are kept. For
   /// example, tracked "b" followed by ignored "a" yields ["a", "b"].
   /// </summary>
   protected List<String> CollectNonEmptyNames( IEnumerable<Attribute> attributes ) {
      var ignoredNames = new List<string>();
      var trackedNames = new List<string>();

      foreach ( Attribute attribute in attributes ) {
         var attributeReader = new AttributeReader( attribute );

         foreach ( String name in attributeReader.GetValue<IList<String>>( StringDecoder.Decode( "ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒶᓘᓍᓎᓕᓜᒪᓗᓍᒯᓊᓖᓒᓕᓒᓎᓜ" ) ) ) {
            if ( String.IsNullOrEmpty( name ) ) {
               continue;
            }

            if ( this.IsIgnoredName( name ) ) {
               ignoredNames.Add( name );
            } else if ( this.IsTrackedName( name ) ) {
               trackedNames.Add( name );
            }
         }
      }

      var collectedNames = new List<string>( trackedNames.Count + ignoredNames.Count );
      collectedNames.AddRange( ignoredNames );
      collectedNames.AddRange( trackedNames );

      return collectedNames;
   }

   List<Operation> BuildThrowOperations( MethodBody body ) {
      // The driver base type and its property are looked up again on every call, which happens
      // once per checked name.
      ITypeDefinition driverBaseType = this.FindDriverBaseType( body.MethodDefinition.ContainingTypeDefinition.ResolvedType );
      IPropertyDefinition driverProperty = FindProperty( driverBaseType , this.PlugIn.MetadataHost.NameTable.GetNameFor( StringDecoder.Decode( "ᒼᓎᓜᓜᓒᓘᓗ" ) ) );

      // Produces two values through the shared property getter and a third through the driver
      // property and then the host property of this, then calls the three-string factory and
      // throws its result.
      return new List<Operation> {
         new Operation { OperationCode = OperationCode.Ldarg_0 , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.ObjectMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = this.MemberProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.GetDriverMethodDefinition() , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = this.MemberProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Ldarg_0 , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = driverProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = this.HostProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.CreateNamedExceptionMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Throw , Location = SourceDummy.PrimarySourceLocation }
      };
   }

   List<Operation> BuildUnsupportedOperations() {
      // Uses the same prefix as BuildThrowOperations without the third value, so the two-string
      // factory receives its arguments and the exception is thrown unconditionally.
      return new List<Operation> {
         new Operation { OperationCode = OperationCode.Ldarg_0 , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.ObjectMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = this.MemberProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.GetDriverMethodDefinition() , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Callvirt , Value = this.MemberProperty.Getter.ResolvedMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Call , Value = this.CreateExceptionMethod , Location = SourceDummy.PrimarySourceLocation } ,
         new Operation { OperationCode = OperationCode.Throw , Location = SourceDummy.PrimarySourceLocation }
      };
   }

   IPropertyDefinition MemberProperty {
      get;
      set;
   }

   IMethodDefinition ObjectMethod {
      get;
      set;
   }

   IPropertyDefinition HostProperty {
      get;
      set;
   }

   IMethodDefinition CreateExceptionMethod {
      get;
      set;
   }

   IMethodDefinition CreateNamedExceptionMethod {
      get;
      set;
   }
}
