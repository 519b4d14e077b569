using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Runs a callback against an assembly loaded into a separate application domain,
/// which is unloaded again once the callback has returned.
/// </summary>
internal static class AssemblyInspector
{
    private static string ExecutableLocation
    {
        get;
        set;
    }

    /// <summary>
    /// Captured once so that every new domain gets this tool's folder as its base directory, where
    /// the invoker's assembly can be resolved.
    /// </summary>
    static AssemblyInspector()
    {
        ExecutableLocation = typeof(AssemblyInspector).Assembly.Location;
    }

    /// <summary>
    /// Runs the callback against the assembly, loaded for reflection only.
    /// </summary>
    /// <param name="driverAssemblyPath">The path of the assembly to load.</param>
    /// <param name="callback">The callback to run against the loaded assembly.</param>
    /// <param name="parameter">The value passed on to the callback.</param>
    /// <returns>The callback's result, or null if the assembly could not be loaded or the callback failed.</returns>
    internal static object Invoke(string driverAssemblyPath, AssemblyLoadCallback callback, object parameter)
    {
        return InvokeWithLoadMode(driverAssemblyPath, callback, parameter, false);
    }

    /// <summary>
    /// Runs the callback against the assembly.
    /// </summary>
    /// <param name="driverAssemblyPath">The path of the assembly to load.</param>
    /// <param name="callback">The callback to run against the loaded assembly.</param>
    /// <param name="parameter">The value passed on to the callback.</param>
    /// <param name="loadForExecution">true to load the assembly for execution; false to load it for reflection only.</param>
    /// <returns>The callback's result, or null if the assembly could not be loaded or the callback failed.</returns>
    internal static object InvokeWithLoadMode(string driverAssemblyPath, AssemblyLoadCallback callback, object parameter, bool loadForExecution)
    {
        if (driverAssemblyPath == null)
        {
            throw new ArgumentNullException("driverAssemblyPath");
        }

        if (callback == null)
        {
            throw new ArgumentNullException("callback");
        }

        // Only the file name is given to the exception, so the full path is not in its FileName.
        if (!File.Exists(driverAssemblyPath))
        {
            throw new FileNotFoundException("Driver assembly not found", Path.GetFileName(driverAssemblyPath));
        }

        // A fresh domain for each call keeps the loaded driver assembly out of the build process;
        // it is unloaded in the finally block, whether the call succeeds or throws.
        AppDomain appDomain = AppDomain.CreateDomain("XmlValueFilterAppDomain", null, Path.GetDirectoryName(ExecutableLocation), string.Empty, false);

        try
        {
            Type type = typeof(IsolatedInvoker);
            // The invoker is created inside the new domain and reached through a proxy, so the
            // driver assembly is loaded there and not here.
            IsolatedInvoker inner = (IsolatedInvoker)appDomain.CreateInstanceFromAndUnwrap(type.Assembly.Location, type.FullName);
            // The callback, the parameter and the returned value cross the domain boundary, so
            // they must be serializable or derive from MarshalByRefObject.
            return inner.InvokeInDomain(driverAssemblyPath, callback, parameter, loadForExecution);
        }
        finally
        {
            AppDomain.Unload(appDomain);
        }
    }

    private class IsolatedInvoker : System.MarshalByRefObject
    {
        internal object InvokeInDomain(string driverAssemblyPath, AssemblyLoadCallback callback, object parameter, bool loadForExecution)
        {
            try
            {
                Assembly driverAssembly;
                // true loads the assembly for execution; false loads it for
                // reflection only, where its code cannot run.
                if (loadForExecution)
                {
                    driverAssembly = Assembly.LoadFrom(driverAssemblyPath);
                }
                else
                {
                    driverAssembly = Assembly.ReflectionOnlyLoadFrom(driverAssemblyPath);
                }

                return callback(driverAssemblyPath, driverAssembly, parameter);
            }
            catch
            {
                return null;
            }
        }
    }
}
