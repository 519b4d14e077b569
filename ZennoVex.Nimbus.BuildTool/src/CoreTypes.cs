using Microsoft.Cci;
using Microsoft.Cci.Immutable;

/// <summary>
///   Extends <see cref="IPlatformType"/> to provide additional utilities for creating <see cref="ITypeReference"/>.
/// </summary>
internal sealed class CoreTypes : PlatformType
{
  /// <summary>
  ///   Creates a default instance.
  /// </summary>
  /// <param name="host">
  ///   The host environment.
  /// </param>
  public CoreTypes(IMetadataHost host) : base(host)
  {
  }
  
  /// <summary>
  ///   Creates a <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </summary>
  /// <param name="namespaceName">
  ///   The name of the namespace.
  /// </param>
  /// <returns>
  ///   <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </returns>
  public INamespaceTypeReference GetTypeReference(params string[] namespaceName)
  {
    // The namespace segments are passed in order, with the type name as the last one.
    return this.CreateReference(this.CoreAssemblyRef, namespaceName);
  }

  /// <summary>
  ///   Creates a <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </summary>
  /// <param name="isValueType">
  ///   <c>true</c>, if the type is a value type; <c>false</c>, otherwise.
  /// </param>
  /// <param name="namespaceName">
  ///   The name of the namespace.
  /// </param>
  /// <returns>
  ///   <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </returns>
  public INamespaceTypeReference GetTypeReference(bool isValueType, params string[] namespaceName)
  {
    // The value type flag decides whether the reference is encoded as a value type or a reference
    // type in signatures.
    return this.CreateReference(this.CoreAssemblyRef, isValueType, namespaceName);
  }

  /// <summary>
  ///   Creates a <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </summary>
  /// <param name="primitiveTypeCode">
  ///   Code of the primitive type.
  /// </param>
  /// <param name="namespaceName">
  ///   The name of the namespace.
  /// </param>
  /// <returns>
  ///   <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </returns>
  public INamespaceTypeReference GetTypeReference(PrimitiveTypeCode primitiveTypeCode, params string[] namespaceName)
  {
    return this.CreateReference(this.CoreAssemblyRef, primitiveTypeCode, namespaceName);
  }

  /// <summary>
  ///   Creates a <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </summary>
  /// <param name="typeParameterCount">
  ///   The type parameter count.
  /// </param>
  /// <param name="namespaceName">
  ///   The name of the namespace.
  /// </param>
  /// <returns>
  ///   <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </returns>
  public INamespaceTypeReference GetTypeReference(ushort typeParameterCount, params string[] namespaceName)
  {
    // A nonzero type parameter count is needed for generic types, so that the reference names the
    // generic definition.
    return this.CreateReference(this.CoreAssemblyRef, typeParameterCount, namespaceName);
  }

  /// <summary>
  ///   Creates a <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </summary>
  /// <param name="isValueType">
  ///   <c>true</c>, if the type is a value type; <c>false</c>, otherwise.
  /// </param>
  /// <param name="typeParameterCount">
  ///   The type parameter count.
  /// </param>
  /// <param name="primitiveTypeCode">
  ///   Code of the primitive type.
  /// </param>
  /// <param name="namespaceName">
  ///   The name of the namespace.
  /// </param>
  /// <returns>
  ///   <see cref="INamespaceTypeReference"/> for the specified namespace qualified type.
  /// </returns>
  public INamespaceTypeReference GetTypeReference(bool isValueType, ushort typeParameterCount, PrimitiveTypeCode primitiveTypeCode, params string[] namespaceName)
  {
    // This overload sets all flags at once; the shorter ones let the base supply defaults for the
    // values they leave out.
    return this.CreateReference(this.CoreAssemblyRef, isValueType, typeParameterCount, primitiveTypeCode, namespaceName);
  }
}
