using System;
using System.Collections.Generic;
using System.Reflection;
using ZennoVex.Cil.Extensions;
using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

namespace ZennoVex.Nimbus.BuildTool
{
  /// <summary>
  /// Class that generates the part of the driver implementation that corresponds with the C# code
  /// that retrieves the default value for the simulation object from SimulationAttribute.DefaultValue
  /// and converts it from object to the data type of the signal.
  /// </summary>
  internal class SimulationAttributeGetDefaultValueGenerator
  {
    // Important for performance that only a single instance of this class is created per data type to avoid
    // repetitive use of reflection for creating the conversion methods.
    private static Dictionary<ITypeDefinition, SimulationAttributeGetDefaultValueGenerator> s_generatorCache =
      new Dictionary<ITypeDefinition, SimulationAttributeGetDefaultValueGenerator>();
    private static object s_generatorCacheLock = new object();
    private ICodeGeneratorHost CodeGeneratorHost { get; set; }
    private ITypeDefinition PropertyType { get; set; }
    private OperationCode UnboxOrCastOpCode { get; set; }
    private Operation LoadDefaultValueOperationMarker { get; set; }
    private Operation CallGetDefaultValueOperationMarker { get; set; }
    private List<Operation> OperationsTemplate { get; set; }

    private IMethodDefinition GetTypeFromHandle { get; set; }
    private IMethodDefinition EnumParse { get; set; }
    private IMethodDefinition ConvertToBoolean { get; set; }
    private IMethodDefinition ConvertToChar { get; set; }
    private IMethodDefinition ConvertToSByte { get; set; }
    private IMethodDefinition ConvertToByte { get; set; }
    private IMethodDefinition ConvertToInt16 { get; set; }
    private IMethodDefinition ConvertToUInt16 { get; set; }
    private IMethodDefinition ConvertToInt32 { get; set; }
    private IMethodDefinition ConvertToUInt32 { get; set; }
    private IMethodDefinition ConvertToInt64 { get; set; }
    private IMethodDefinition ConvertToUInt64 { get; set; }
    private IMethodDefinition ConvertToSingle { get; set; }
    private IMethodDefinition ConvertToDouble { get; set; }
    private IMethodDefinition ConvertToDateTime { get; set; }
    private IMethodDefinition ConvertToDecimal { get; set; }

    /// <summary>
    /// This method makes sure that only a single instance of this class is created per data type to avoid
    /// repetitive use of reflection for creating the conversion methods.
    /// </summary>
    internal static SimulationAttributeGetDefaultValueGenerator GetOrCreate(
      ICodeGeneratorHost codeGeneratorHost,
      ITypeDefinition propertyType)
    {
      SimulationAttributeGetDefaultValueGenerator instance = null;

      lock (s_generatorCacheLock)
      {
        // The cache is keyed on the type definition alone, so the host passed with the first
        // request for a type is the one kept; later calls with another host get the earlier
        // instance.
        if (!s_generatorCache.TryGetValue(propertyType, out instance))
        {
          instance = new SimulationAttributeGetDefaultValueGenerator(codeGeneratorHost, propertyType);
          s_generatorCache.Add(propertyType, instance);
        }
      }

      return instance;
    }

    /// <summary>
    /// The constructor builds an operations template for converting the value of SimulationAttribute.DefaultValue
    /// from object to the data type of the signal. The result is primarily controlled by the propertyType argument.
    /// By design no token resolution needs to be done when the actual operations are generated from this template;
    /// token resolution was already done to prepare this template.
    /// </summary>
    /// <param name="propertyType">The data type of the signal.</param>
    private SimulationAttributeGetDefaultValueGenerator(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition propertyType)
    {
      CodeGeneratorHost = codeGeneratorHost;
      PropertyType = propertyType;
      // Castclass checks a reference in place, while Unbox_Any both checks and copies a boxed
      // value type out; only the fallback branch of the template uses this opcode.
      UnboxOrCastOpCode = propertyType.IsReferenceType ? OperationCode.Castclass : OperationCode.Unbox_Any;
      // The two markers are empty operations compared by reference in Generate, so they must stay
      // distinct instances and must never be copied into the template by value.
      LoadDefaultValueOperationMarker = new Operation();
      CallGetDefaultValueOperationMarker = new Operation();
      OperationsTemplate = new List<Operation>();
      GetTypeFromHandle = TypeHelper.GetMethod(codeGeneratorHost.MsCorLib.SystemType.ResolvedType, codeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetTypeFromHandle"),
              codeGeneratorHost.MsCorLib.GetType("System", "RuntimeTypeHandle").ResolvedType);
      InitializeConversionMethods();

      IMethodDefinition convertToMethod = null;

      // Only string, enum, the fixed list in IsConvertible and a final fallback are handled, and
      // these are tested in that order, so an enum never reaches the Convert methods.
      if (TypeHelper.TypesAreEquivalent(propertyType, CodeGeneratorHost.MsCorLib.SystemString))
      {
        // This is the only reference type for which we will do anything; for any other reference
        // type the cast to the property type will fail and in this case we have to let the simulated
        // value remain at its default value.
        OperationsTemplate.Add(LoadDefaultValueOperationMarker); // Ldloc_1, or something else.
      }
      else if (propertyType.IsEnum)
      {
        // The enum type is found from its token and a string is parsed into the enum type.
        // The result is a value of type object.
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Ldtoken, Value = PropertyType, Location = SourceDummy.PrimarySourceLocation });
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Call, Value = GetTypeFromHandle, Location = SourceDummy.PrimarySourceLocation });
        OperationsTemplate.Add(LoadDefaultValueOperationMarker); // Ldloc_1, or something else.
        // Enum.Parse(Type, string) takes the type first and the text second, which is why the type
        // token is pushed before the loaded default value.
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Call, Value = EnumParse, Location = SourceDummy.PrimarySourceLocation });
        // Enum.Parse returns a boxed object, so it must be unboxed to the enum type before it can
        // be stored in the signal.
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Unbox_Any, Value = PropertyType, Location = SourceDummy.PrimarySourceLocation });
      }
      else if (IsConvertible(propertyType, out convertToMethod))
      {
        // All numeric types, bool, char, DateTime, decimal.
        OperationsTemplate.Add(LoadDefaultValueOperationMarker); // Ldloc_1, or something else.
        // The chosen Convert method takes a string, so the loaded default value must already be a
        // string on the stack.
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Call, Value = convertToMethod, Location = SourceDummy.PrimarySourceLocation });
      }
      else
      {
        // If all else fails; for instance if the type is a generic type parameter, the driver node
        // converts the default value and the result is unboxed (value type) or cast (reference type).
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Ldarg_0, Location = SourceDummy.PrimarySourceLocation });
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Ldtoken, Value = PropertyType, Location = SourceDummy.PrimarySourceLocation });
        OperationsTemplate.Add(new Operation { OperationCode = OperationCode.Call, Value = GetTypeFromHandle, Location = SourceDummy.PrimarySourceLocation });
        OperationsTemplate.Add(LoadDefaultValueOperationMarker); // Ldloc_1, or something else.
        // The method is resolved per call in Generate because it depends on the driver node type,
        // which the cached template cannot know.
        OperationsTemplate.Add(CallGetDefaultValueOperationMarker);
        OperationsTemplate.Add(new Operation { OperationCode = UnboxOrCastOpCode, Value = PropertyType, Location = SourceDummy.PrimarySourceLocation });
      }
    }

    /// <summary>
    /// Copies the template into fresh operations every time, so callers can place them in a method
    /// body without sharing objects between generated methods or altering the cache.
    /// </summary>
    internal List<Operation> Generate(
      ITypeDefinition driverNodeType,
      Operation loadDefaultValue)
    {
      List<Operation> operations = new List<Operation>();
      IMethodDefinition getDefaultValueForSimulation;

      foreach (Operation operation in OperationsTemplate)
      {
        // Reference comparison is intended here; a template operation with the same content as a
        // marker still counts as an ordinary operation.
        if (operation == LoadDefaultValueOperationMarker)
        {
          // Ldloc_1, Ldfld or something else.
          operations.Add(new Operation
          {
            OperationCode = loadDefaultValue.OperationCode,
            Value = loadDefaultValue.Value,
            Offset = loadDefaultValue.Offset,
            Location = SourceDummy.PrimarySourceLocation
          });
        }
        else if (operation == CallGetDefaultValueOperationMarker)
        {
          // Callvirt GetDefaultValueForSimulation.
          getDefaultValueForSimulation = TypeHelper.GetMethod(driverNodeType,
              CodeGeneratorHost.MetadataHost.NameTable.GetNameFor("GetDefaultValueForSimulation"), 
              CodeGeneratorHost.MsCorLib.SystemType, CodeGeneratorHost.MsCorLib.SystemString);
          operations.Add(new Operation
          {
            OperationCode = OperationCode.Callvirt,
            Value = getDefaultValueForSimulation,
            Location = SourceDummy.PrimarySourceLocation
          });
        }
        else // Operation from the template.
        {
          // Template operations are cloned rather than reused, because the template is shared by
          // every caller for this property type.
          operations.Add(new Operation
          {
            OperationCode = operation.OperationCode,
            Value = operation.Value,
            Offset = operation.Offset,
            Location = SourceDummy.PrimarySourceLocation
          });
        }
      }

      return operations;
    }

    private void InitializeConversionMethods()
    {
      INameTable nameTable = CodeGeneratorHost.MetadataHost.NameTable;

      // Both lookups choose the overload by its parameter types, so Enum.Parse(Type, string) and
      // the string overloads of Convert are picked.
      EnumParse = TypeHelper.GetMethod(
        CodeGeneratorHost.MsCorLib.SystemEnum.ResolvedType,
          nameTable.GetNameFor("Parse"),
            CodeGeneratorHost.MsCorLib.SystemType, CodeGeneratorHost.MsCorLib.SystemString);

      INamespaceTypeReference mscoreLibString = CodeGeneratorHost.MsCorLib.SystemString;
      INamespaceTypeDefinition mscoreLibConvert = CodeGeneratorHost.MsCorLib.GetType("System", "Convert").ResolvedType;
      
      ConvertToBoolean = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToBoolean"), mscoreLibString);
      ConvertToChar = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToChar"), mscoreLibString);
      ConvertToSByte = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToSByte"), mscoreLibString);
      ConvertToByte = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToByte"), mscoreLibString);
      ConvertToInt16 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToInt16"), mscoreLibString);
      ConvertToUInt16 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToUInt16"), mscoreLibString);
      ConvertToInt32 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToInt32"), mscoreLibString);
      ConvertToUInt32 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToUInt32"), mscoreLibString);
      ConvertToInt64 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToInt64"), mscoreLibString);
      ConvertToUInt64 = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToUInt64"), mscoreLibString);
      ConvertToSingle = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToSingle"), mscoreLibString);
      ConvertToDouble = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToDouble"), mscoreLibString);
      ConvertToDateTime = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToDateTime"), mscoreLibString);
      ConvertToDecimal = TypeHelper.GetMethod(mscoreLibConvert, nameTable.GetNameFor("ToDecimal"), mscoreLibString);
    }

    /// <summary>
    /// Returns false and leaves convertToMethod null for any type not in the list; the constructor
    /// then uses the generic fallback.
    /// </summary>
    private bool IsConvertible(ITypeDefinition propertyType, out IMethodDefinition convertToMethod)
    {
      convertToMethod = null;

      bool isConvertible = true;

      MscorlibTypeLoader msCorLib = CodeGeneratorHost.MsCorLib;
      INamespaceTypeDefinition mscorlibSByte = msCorLib.GetType("System", "SByte").ResolvedType;
      INamespaceTypeDefinition mscorlibByte = msCorLib.GetType("System", "Byte").ResolvedType;
      INamespaceTypeDefinition mscorlibSingle = msCorLib.GetType("System", "Single").ResolvedType;
      INamespaceTypeDefinition mscorlibDouble = msCorLib.GetType("System", "Double").ResolvedType;


      if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemBoolean))
      {
        convertToMethod = ConvertToBoolean;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemChar))
      {
        convertToMethod = ConvertToChar;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, mscorlibSByte))
      {
        convertToMethod = ConvertToSByte;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, mscorlibByte))
      {
        convertToMethod = ConvertToByte;
      }
      else if(TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemInt16))
      {
        convertToMethod = ConvertToInt16;
      }
      else if(TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemUInt16))
      {
        convertToMethod = ConvertToUInt16;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemInt32))
      {
        convertToMethod = ConvertToInt32;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemUInt32))
      {
        convertToMethod = ConvertToUInt32;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemInt64))
      {
        convertToMethod = ConvertToInt64;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemUInt64))
      {
        convertToMethod = ConvertToUInt64;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, mscorlibSingle))
      {
        convertToMethod = ConvertToSingle;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, mscorlibDouble))
      {
        convertToMethod = ConvertToDouble;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemDateTime))
      {
        convertToMethod = ConvertToDateTime;
      }
      else if (TypeHelper.TypesAreEquivalent(propertyType, msCorLib.SystemDecimal))
      {
        convertToMethod = ConvertToDecimal;
      }
      else
      {
        // The property type is *not* any of the *convertible* primitive types that we know about.
        isConvertible = false;
      }

      return isConvertible;
    }
  }
}
