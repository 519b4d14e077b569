/*
 * Declares the set of name-producing calls that each help formatter provides for IVI.NET types,
 * events, properties and methods, so callers can switch output style freely.
 */
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    interface IIviNetDriverHelpNameFormatter
    {
        string GetName(IviNetType type);
        string GetNamespaceQualifiedName(IviNetType type);
        string GetName(IviNetEvent evt);
        string GetName(IviNetProperty prop);
        string GetName(IviNetMethod meth, bool includeParams, bool includeParamTypes);
    }
}
