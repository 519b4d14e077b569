/*
 * Extends the base generator with name lists taken from a driver configuration built from the CLR
 * driver assembly and two configuration types. Each name is classed as ignored, tracked or
 * neither. GetAccessorMethod uses that class to pick one of two string-parameter methods on the
 * driver base type. CollectModelAttributes uses it to group factory-built items from property
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

/// <summary>
/// ドライバのモデル・ファミリに応じた中間言語コードを生成するためのクラスです。
/// </summary>
internal abstract class DriverCodeGenerator : CodeGeneratorBase
{
  /// <summary>
  /// Built once in the constructor. Both name checks read from it.
  /// </summary>
  private DriverConfiguration Configuration { get; set; }

  internal DriverCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
    : base(codeGeneratorHost)
  {
    Configuration = new DriverConfiguration(codeGeneratorHost.ClrDriverAssembly,
                                            codeGeneratorHost.ClrDriverTypes.GetPrimaryConfigurationType(),
                                            codeGeneratorHost.ClrDriverTypes.GetSecondaryConfigurationType());
  }

  protected bool IsTrackedName(string name)
  {
    return Configuration.TrackedNames.Contains(name);
  }

  protected bool IsIgnoredName(string name)
  {
    return Configuration.IgnoredNames.Contains(name);
  }

  /// <summary>
  /// 指定した名前に対応するチェック用メソッドをドライバの基底型から取得します。
  /// </summary>
  protected IMethodDefinition GetAccessorMethod(IMethodDefinition method, string name)
  {
    ITypeDefinition driverBaseType = FindDriverBaseType(method.ContainingTypeDefinition.ResolvedType);
    // The ignored list is checked before the tracked list, so a name in both lists gets the first
    // method.
    if (IsIgnoredName(name))
    {
      return TypeHelper.GetMethod(driverBaseType,
                                  Host.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒲᓜᒶᓘᓍᓎᓕ")),
                                  new ITypeReference[] { Host.MsCorLib.SystemString });
    }

    if (IsTrackedName(name))
    {
      return TypeHelper.GetMethod(driverBaseType,
                                  Host.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒲᓗᒯᓊᓖᓒᓕᓢ")),
                                  new ITypeReference[] { Host.MsCorLib.SystemString });
    }

    // Names in neither list have no accessor method.
    return null;
  }

  /// <summary>
  /// プロパティに付けられた属性から、名前ごとに要素を作成して集めます。
  /// </summary>
  protected List<T> CollectModelAttributes<T>(PropertyDefinition property, Type clrDriverType, Type attributeType, AttributeFactory<T> factory)
  {
    List<T> ignoredItems = new List<T>();
    List<T> trackedItems = new List<T>();
    List<T> unnamedItems = new List<T>();

    AttributeReader reader;
    string[] names;
    foreach (Attribute attribute in PropertyExtensions.GetCustomAttributes(property, clrDriverType, attributeType))
    {
      reader = new AttributeReader(attribute);
      // An attribute can list several names, and each name yields its own item.
      names = reader.GetValue<string[]>(StringDecoder.Decode("ᒶᓘᓍᓎᓕᓜ"));
      if (names.Length == 0)
      {
        // An attribute with an empty name list yields one item whose name is the empty string.
        unnamedItems.Add(factory(string.Empty, reader));
      }
      else
      {
        foreach (string name in names)
        {
          if (IsIgnoredName(name))
          {
            // Names in neither list produce no item.
            ignoredItems.Add(factory(name, reader));
          }
          else if (IsTrackedName(name))
          {
            trackedItems.Add(factory(name, reader));
          }
        }
      }
    }

    // The order is fixed as ignored, then tracked, then unnamed, whatever the order of the
    // attributes. Example: names ["A" (tracked), "B" (ignored)] plus one empty list give [B, A,
    // ""].
    List<T> result = new List<T>(trackedItems.Count + ignoredItems.Count + unnamedItems.Count);
    result.AddRange(ignoredItems);
    result.AddRange(trackedItems);
    result.AddRange(unnamedItems);
    return result;
  }

  /// <summary>
  /// 指定した要素値から要素を作成します。
  /// </summary>
  /// <param name="modelOrFamily">文字列の値</param>
  /// <param name="attrProperties">属性を参照できるオブジェクト</param>
  /// <returns>属性要素</returns>
  protected delegate T AttributeFactory<T>(string modelOrFamily, AttributeReader attrProperties);
}
