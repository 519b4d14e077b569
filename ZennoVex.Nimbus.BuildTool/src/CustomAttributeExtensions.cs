using System.Collections.Generic;

using Microsoft.Cci;

/// <summary>
///   Helps in scanning a list of <see cref="ICustomAttribute"/> for the presence of specific definitions.
/// </summary>
internal static class CustomAttributeExtensions
{
  /// <summary>
  ///   Determines if the specified attribtue type is defined.
  /// </summary>
  /// <param name="customAttributes">A list of <see cref="ICustomAttribute"/>.</param>
  /// <param name="attributeDef">The desired attribute definition.</param>
  /// <returns><c>true</c>, if the specified attribute type is defined in the list; <c>false</c>, otherwise.</returns>
  internal static bool HasAttributeOfType(this IEnumerable<ICustomAttribute> customAttributes, ITypeDefinition attributeDef)
  {
    // An empty sequence returns false.
    foreach (ICustomAttribute customAttribute in customAttributes)
    {
      // Attributes are matched by identity of the resolved type definition, so a subtype of
      // attributeDef does not count as a match.
      if (customAttribute.Type.ResolvedType == attributeDef)
      {
        return true;
      }
    }
    
    return false;
  }
}
