using Microsoft.Cci.MutableCodeModel;

/// <summary>
///   Implements extension methods for <see cref="MethodBody" />.
/// </summary>
internal static class MethodBodyExtensions
{
  /// <summary>
  ///   Determines the size a method would have in its compiled form. For this, the function uses
  ///   <see cref="OperationCodeExtensions.GetEncodedSize"/>.
  /// </summary>
  /// <param name="methodBody">
  ///   The method body.
  /// </param>
  /// <returns>
  ///   The calculated method size of this method in bytes.
  /// </returns>
  internal static uint GetMethodBodySize(this MethodBody methodBody)
  {
    // Null bodies, abstract methods and bodies without an operation list all count as zero bytes.
    if ((methodBody == null) ||                 // no body at all
        methodBody.MethodDefinition.IsAbstract  // an abstract method
        || (methodBody.Operations == null))     // no code (but with body)
    {
      return 0;
    }

    uint methodSize = 0;
    foreach (var operation in methodBody.Operations)
    {
      // The cast assumes every operation is the mutable Operation type; any other IOperation
      // implementation throws here.
      var mutableOperation = (Operation) operation;
      methodSize += OperationCodeExtensions.GetEncodedSize(
        mutableOperation.OperationCode,
        (mutableOperation.Value != null) && (mutableOperation.Value is uint[])
          ? ((uint[]) mutableOperation.Value).Length
          : 0);
    }

    return methodSize;
  }
}
