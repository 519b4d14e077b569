/*
 * Runs a caller-supplied handler against an assembly loaded inside a temporary AppDomain. The
 * assembly is released when that domain is unloaded. ProcessAssembly checks its arguments and
 * creates the domain based in this tool's own directory. It then creates a proxy inside that
 * domain, and the proxy loads the assembly and calls the handler. The handler's result crosses
 * back across the domain boundary, so it has to be serializable or marshal-by-reference.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZennoVex.Nimbus.BuildTool
{
    internal static class ReflectionUtility
    {
        /// <summary>
        /// Deriving from MarshalByRefObject gives the caller a proxy, so ProcessAssembly below
        /// executes inside the temporary domain.
        /// </summary>
        private class ReflectionUtilityProxy : MarshalByRefObject
        {
            internal object ProcessAssembly (string asmFilePath,
                                             ReflectionUtilityHandler handler,
                                             object args,
                                             bool loadForExecution)
            {
                // Any exception from loading or from the handler is swallowed and reported as
                // null. Callers therefore cannot tell a failure from a handler that returned null.
                try
                {
                    Assembly asm;
                    if (loadForExecution)
                        // Assembly must be fully loaded so the handler can invoke
                        // methods in the assembly if needed.
                        asm = Assembly.LoadFrom (asmFilePath);
                    else
                        // Assembly will only be used for object model extraction
                        // purposes, so reflection-only loading is sufficient.
                        asm = Assembly.ReflectionOnlyLoadFrom (asmFilePath);

                    return handler (asmFilePath, asm, args);
                }
                catch
                {
                    return null;
                }
            }
        };

        static ReflectionUtility()
        {
            // Location of this tool's assembly. It serves as the base directory of each temporary
            // domain so the proxy type can be found there.
            ThisAsmPath = typeof (ReflectionUtility).Assembly.Location;
        }

        private static string ThisAsmPath { get; set; }

        internal static object ProcessAssembly (string asmFilePath,
                                                ReflectionUtilityHandler handler,
                                                object args)
        {
            // Defaults to reflection-only loading.
            return ProcessAssembly (asmFilePath, handler, args, false);
        }

        internal static object ProcessAssembly (string asmFilePath,
                                                ReflectionUtilityHandler handler,
                                                object args,
                                                bool loadForExecution)
        {
            if (asmFilePath == null)
                throw new ArgumentNullException ("asmFilePath");
            if (handler == null)
                throw new ArgumentNullException ("handler");

            if (!File.Exists (asmFilePath))
            {
                throw new FileNotFoundException ("The specified assembly file does not exist.", Path.GetFileName (asmFilePath));
            }

            // The domain is given no evidence, an empty relative search path and no shadow
            // copying.
            AppDomain appDomain = AppDomain.CreateDomain ("ReflectionUtility Domain",
                                                          null,
                                                          Path.GetDirectoryName (ThisAsmPath),
                                                          string.Empty,
                                                          false);
            try
            {
                Type proxyType = typeof (ReflectionUtilityProxy);
                ReflectionUtilityProxy proxy = (ReflectionUtilityProxy) appDomain.CreateInstanceFromAndUnwrap (proxyType.Assembly.Location,
                                                                                                               proxyType.FullName);
                return proxy.ProcessAssembly (asmFilePath, handler, args, loadForExecution);
            }
            finally
            {
                // Unloading in finally frees the domain and any assembly loaded into it, even when
                // creating the proxy throws.
                AppDomain.Unload (appDomain);
            }
        }
    }
}
