/*
 * Shared machinery for classes that rewrite the IL operation list of driver methods. The
 * constructor resolves a type through the mscorlib accessor and a parameterless method on that
 * type, and keeps both for subclasses. ProcessMethod is the entry point: it filters members by
 * their attributes and by method kind, then passes the remaining members to the abstract
 * GenerateCode. Helpers find the driver base type, collect ret operations in offset order, and
 * turn a chosen operation into a nop followed by new operations and a fresh ret.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;
using Microsoft.Cci.MutableCodeModel;

/// <summary>
/// メソッド本体の中間言語コードを生成するためのクラスの基底クラスです。
/// </summary>
internal abstract class CodeGeneratorBase
{
  /// <summary>
  /// コード生成ホストにアクセスするためのプロパティです。
  /// </summary>
  protected ICodeGeneratorHost Host { get; private set; }

  /// <summary>
  /// mscorlibから解決した型定義を取得します。
  /// </summary>
  protected ITypeDefinition TypeDefObject { get; private set; }

  /// <summary>
  /// TypeDefObjectの型定義から取得した引数なしのメソッド定義を取得します。
  /// </summary>
  protected IMethodDefinition GetDriverMethodDefinition { get; private set; }

  /// <summary>
  /// 派生クラスでメソッド本体の中間言語コードを生成します。
  /// </summary>
  protected abstract void GenerateCode(Type clrDriverType, MethodBody methodBody,
                                       List<IOperation> operations,
                                       IMethodDefinition method,
                                       ITypeDefinitionMember memberDef);

  internal CodeGeneratorBase(ICodeGeneratorHost codeGeneratorHost)
  {
    Host = codeGeneratorHost;
    // The three decoded name parts are resolved through the mscorlib accessor. The result is then
    // cast, so the constructor throws if the resolved type is not an ITypeDefinition.
    TypeDefObject = (ITypeDefinition)codeGeneratorHost.MsCorLib.GetTypeReference(new string[]
    {
      StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖ"),
      StringDecoder.Decode("ᒻᓎᓏᓕᓎᓌᓝᓒᓘᓗ"),
      StringDecoder.Decode("ᒶᓎᓝᓑᓘᓍᒫᓊᓜᓎ")
    }).ResolvedType;
    // An empty parameter-type array matches only an overload that takes no parameters.
    GetDriverMethodDefinition = TypeHelper.GetMethod(TypeDefObject,
                                                     codeGeneratorHost.MetadataHost.NameTable.GetNameFor(StringDecoder.Decode("ᒰᓎᓝᒬᓞᓛᓛᓎᓗᓝᒶᓎᓝᓑᓘᓍ")),
                                                     new ITypeReference[0]);
  }

  /// <summary>
  /// 対象メソッドのコード生成が必要かどうかを判定してから、コードを生成します。
  /// </summary>
  internal void ProcessMethod(Type clrDriverType, MethodBody methodBody,
                              List<IOperation> operations,
                              IMethodDefinition method,
                              ITypeDefinitionMember memberDef)
  {
    // The attribute check runs first, so a member with no matching attribute is skipped even if
    // its method kind is eligible.
    if (ShouldSkipMember(clrDriverType, method, memberDef))
    {
      return;
    }

    // Only non-abstract instance methods that are not constructors get code. Abstract methods have
    // no body to rewrite.
    if (method.IsAbstract || method.IsStatic || method.IsConstructor || method.IsStaticConstructor)
    {
      return;
    }

    GenerateCode(clrDriverType, methodBody, operations, method, memberDef);
  }

  /// <summary>
  /// メンバに付けられた属性を調べ、コード生成を省略するかどうかを返します。
  /// </summary>
  private bool ShouldSkipMember(Type clrDriverType, IMethodDefinition method, ITypeDefinitionMember memberDef)
  {
    try
    {
      IEnumerable<Attribute> attributes = null;
      PropertyDefinition propertyDef = memberDef as PropertyDefinition;
      EventDefinition eventDef = memberDef as EventDefinition;

      // Property and event members take their attributes from the property or event itself. Any
      // other member takes them from the method.
      if (propertyDef != null)
      {
        attributes = PropertyExtensions.EnumerateCustomAttributes(propertyDef, clrDriverType, Host.ClrDriverTypes.GetAttributeType(), true);
      }
      else if (eventDef != null)
      {
        attributes = EventAttributeExtensions.EnumerateEventAttributes(eventDef, clrDriverType, Host.ClrDriverTypes.GetAttributeType(), true);
      }
      else
      {
        attributes = MethodAttributeExtensions.EnumerateMethodAttributes(method, clrDriverType, Host.ClrDriverTypes.GetAttributeType(), true);
      }

      // Generation is opt-in: a member with no matching attribute is skipped. Count() enumerates
      // the whole sequence.
      if (attributes == null || attributes.Count() == 0)
      {
        return true;
      }

      AttributeReader reader;
      foreach (Attribute attribute in attributes)
      {
        reader = new AttributeReader(attribute);
        // A single attribute whose flag under the decoded key is true suppresses generation,
        // whatever the other attributes say.
        if (reader.GetValue<bool>(StringDecoder.Decode("ᒼᓞᓙᓙᓛᓎᓜᓜᒪᓕᓕ")))
        {
          return true;
        }
      }
    }
    catch (Exception ex)
    {
      // A failure while reading attributes is logged as a warning and the member is skipped, so
      // the run continues.
      OutputLogger.Warning(ex);
      return true;
    }

    // Reached only when at least one attribute exists and none of them sets the flag.
    return false;
  }

  /// <summary>
  /// 指定した型定義に対応するドライバの基底型を検索します。
  /// </summary>
  protected ITypeDefinition FindDriverBaseType(ITypeDefinition typeDef)
  {
    // The base type is returned only when the type directly lists no interface with the driver
    // interface's interned key and also inherits the driver base. A type that both lists the
    // interface and inherits the base falls through to the interface check below.
    ITypeReference driverInterface = typeDef.Interfaces.FirstOrDefault(IsDriverInterface);
    if (driverInterface == null && Host.CciDriverTypes.InheritsDriverBase(typeDef))
    {
      return Host.CciDriverTypes.GetDriverBaseType();
    }

    if (Host.CciDriverTypes.ImplementsDriverInterface(typeDef))
    {
      return Host.CciDriverTypes.GetDriverInterfaceType();
    }

    // Null when neither check matches.
    return null;
  }

  /// <summary>
  /// 中間言語コード全体の中から「ret」命令をオフセット順に取得します。
  /// </summary>
  protected List<IOperation> GetOperationRange(List<IOperation> operations)
  {
    // Without this guard, operations[0] would throw on an empty list.
    if (operations.Count == 0)
    {
      return new List<IOperation>();
    }

    return GetReturnOperations(operations, operations[0], operations[operations.Count - 1]);
  }

  /// <summary>
  /// 指定した範囲の中間言語コードから「ret」命令をオフセット順に取得します。
  /// </summary>
  protected List<IOperation> GetReturnOperations(List<IOperation> operations, IOperation firstOperation, IOperation lastOperation)
  {
    if (operations.Count == 0)
    {
      return new List<IOperation>();
    }

    // IndexOf returns -1 for an operation not in the list. A missing first bound therefore
    // includes everything from the start, and a missing last bound excludes everything.
    int indexOfFirstInstruction = operations.IndexOf(firstOperation);
    int indexOfLastInstruction = operations.IndexOf(lastOperation);
    // Bounds are inclusive: with the first operation at index 2 and the last at index 7, ret
    // operations at indices 2 through 7 are kept.
    IEnumerable<IOperation> returnOperations = operations.Where(op => operations.IndexOf(op) >= indexOfFirstInstruction
                                                                      && operations.IndexOf(op) <= indexOfLastInstruction
                                                                      && op.OperationCode == OperationCode.Ret);

    // Results are sorted by IL offset, not by position in the list.
    return returnOperations.OrderBy(op => op.Offset).ToList();
  }

  /// <summary>
  /// 指定した命令を「nop」に置き換え、その後ろに中間言語コードと「ret」命令を挿入します。
  /// </summary>
  protected void InsertOperationsAfter(List<IOperation> operations, IOperation operation, List<Operation> insertedOperations)
  {
    // The operation must be a mutable Operation instance; otherwise the Copy call below has no
    // target.
    Operation targetOperation = operation as Operation;
    Operation nopOperation = new Operation
    {
      OperationCode = OperationCode.Nop,
      Offset = operation.Offset,
      Location = operation.Location
    };
    // The existing object is overwritten with the nop's code, offset and location. Its slot in the
    // list stays the same, but it no longer acts as its former instruction.
    targetOperation.Copy(nopOperation, null);

    // IndexOf still finds the same object after the overwrite, so insertion starts right after the
    // new nop.
    int insertIndex = operations.IndexOf(operation) + 1;
    // The appended ret has no offset assigned and uses the placeholder source location.
    Operation[] retOperation = new Operation[]
    {
      new Operation { OperationCode = OperationCode.Ret, Location = SourceDummy.PrimarySourceLocation }
    };
    // Example: [a, ret] with ret as the target and [x, y] as the inserted operations becomes [a,
    // nop, x, y, ret].
    operations.InsertRange(insertIndex, insertedOperations.Concat(retOperation));
  }

  private bool IsDriverInterface(ITypeReference typeRef)
  {
    // Comparing interned keys lets separate references to the same type match.
    return typeRef.ResolvedType.InternedKey == Host.CciDriverTypes.GetDriverInterfaceType().InternedKey;
  }
}
