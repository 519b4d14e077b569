// Namespaces that the weaver and Program files name only in a using directive; no type of them is used, so they
// only have to exist for those directives to bind.
namespace ZennoVex.IviComDriver.CodeGenerators { }
namespace ZennoVex.IviNetDriver.CodeGenerators { }
namespace ZennoVex.IviDriver.CodeGenerators.Extensions { }
namespace ZennoVex.IviDriver.Serialization { }
namespace ReflectionUtil { }
