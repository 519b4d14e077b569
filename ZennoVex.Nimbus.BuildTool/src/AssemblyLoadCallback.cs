using System.Linq;
using System.Reflection;
using Microsoft.Cci;

/// <summary>
/// Virtual operation for dispatching a particular 
/// compiled assembly to a specific operation
/// </summary>
/// <param name="asmFilePath">Path to the compiled assembly</param>
/// <param name="asm">Loaded assembly</param>
/// <param name="args">(Optional) args being passed from the caller</param>
/// <returns>Any return value, as needed</returns>
internal delegate object AssemblyLoadCallback(string asmFilePath, Assembly asm, object args);
