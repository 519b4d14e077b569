/*
 * Runs one build step on a compiled driver assembly, picked by the parsed command line. Main
 * preloads embedded assemblies, parses the arguments, can stop in a debugger, then hands off to
 * one action. Any exception that escapes an action is logged as an error and turned into an
 * exception exit code, and the log is flushed on every path out. Weaving writes a rewritten
 * assembly, and its PDB when one is given, to intermediate paths. Finalizing then copies those
 * files over the input files, so weave has to run before finalize for the copy to do anything.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Cci;
using ZennoVex.IviDriver.CodeGenerators;
using ZennoVex.Utility;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Nimbus build tool program class.
    /// </summary>
    internal class Program
    {
        #region Main entry point

        private static int Main(string[] args)
        {
            try
            {
                EmbeddedAssemblyLoader.Preload();

                CommandLineArguments commandLineArgs = CommandLineArguments.Parse(args);
                // Parse returns null when the command line is invalid. The early return below
                // still passes through the finally block, so the error is flushed.
                if (commandLineArgs == null)
                {
                    BuildLog.LogError(CommandLineArguments.InvalidCommandLineMessage);
                    return ProcessExitCode.InvalidCommandLine;
                }

                // When a debugger is already attached it stops here. Otherwise Launch asks for one
                // to attach, so a build-time run can be debugged from the start.
                if (commandLineArgs.Debug)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    else
                    {
                        System.Diagnostics.Debugger.Launch();
                    }
                }

                switch (commandLineArgs.Action)
                {
                    case BuildAction.Weave:
                        WeaveAssembly(commandLineArgs);
                        break;

                    case BuildAction.Finalize:
                        FinalizeAssembly(commandLineArgs);
                        break;

                    case BuildAction.Configure:
                        ConfigureAssembly(commandLineArgs);
                        break;

                    case BuildAction.GenerateVersionId:
                        GenerateVersionIdFile(commandLineArgs);
                        break;

                    default:
                        BuildLog.LogError("Unrecognized build tool action: {0}", commandLineArgs.Action);
                        break;
                }
            }
            catch (Exception exception)
            {
                // This catches exceptions from Preload and Parse as well as from every action, so
                // no exception leaves the process unlogged.
                BuildLog.LogErrorFromException(exception);
                return ProcessExitCode.Exception;
            }
            finally
            {
                BuildLog.Flush();
            }

            return ProcessExitCode.Success;
        }

        #endregion

        #region Build actions

        /// <summary>
        /// Reads the input assembly, injects code through the CCI rewriter and writes the result to
        /// the intermediate paths. The input file itself is not touched here.
        /// </summary>
        private static void WeaveAssembly(CommandLineArguments commandLineArgs)
        {
            BuildLog.LogMessage("Weaving {0}", commandLineArgs.InputAssemblyPath);

            // File.Create below fails if the folder is missing, so the intermediate folder is
            // created first.
            if (!Directory.Exists(commandLineArgs.IntermediateOutputDirectory))
            {
                Directory.CreateDirectory(commandLineArgs.IntermediateOutputDirectory);
            }

            PeReader.DefaultHost host = new PeReader.DefaultHost();
            PdbReader pdbReader = null;

            // Referenced assemblies are loaded into the host before the injector reads the input
            // assembly, so that types from those references can be resolved during weaving.
            PreloadReferencedAssemblies(host, commandLineArgs.InputAssemblyPath);

            // A PDB is optional. If the path is empty or the file is absent, pdbReader stays null
            // and the assembly is woven without symbols.
            if (!string.IsNullOrEmpty(commandLineArgs.InputAssemblyPDBPath) && File.Exists(commandLineArgs.InputAssemblyPDBPath))
            {
                // The stream is closed as soon as the reader is constructed. Only the reader
                // object is kept for the write step.
                using (FileStream pdbStream = File.OpenRead(commandLineArgs.InputAssemblyPDBPath))
                {
                    pdbReader = new PdbReader(pdbStream, host);
                }
            }

            // A using block on a null reader is legal in C#, so both the symbol and no-symbol
            // cases share this block.
            using (pdbReader)
            {
                InjectorVisitor injector = new InjectorVisitor(host,
                                                               commandLineArgs.InputAssemblyPath,
                                                               pdbReader);

                // This guard stops an assembly from being woven twice. When it trips, the run only
                // logs a warning and writes no intermediate file.
                if (!injector.AssemblyHasBeenModified())
                {
                    // The traverser walks the driver assembly exposed by the injector and collects
                    // cached-property invalidators, which Rewrite then takes as input.
                    InvalidateCacheEntriesTraverser invalidator = new InvalidateCacheEntriesTraverser(injector);
                    invalidator.Traverse(injector.CciDriverAssembly);

                    IAssembly rewrittenAssembly = injector.Rewrite(invalidator.CachedPropertyInvalidators);
                    // File.Create replaces any intermediate assembly left over from an earlier
                    // run.
                    using (FileStream intermediateAssembly = File.Create(commandLineArgs.IntermediateAssemblyPath))
                    {
                        if (pdbReader != null)
                        {
                            // With symbols, the original PDB reader and a local scope provider
                            // built from it are passed to the PE writer, so the intermediate PDB
                            // is written next to the rewritten assembly.
                            using (PdbWriter pdbWriter = new PdbWriter(commandLineArgs.IntermediateAssemblyPDBPath, pdbReader))
                            {
                                ILGenerator.LocalScopeProvider scopeProvider = new ILGenerator.LocalScopeProvider(pdbReader);
                                PeWriter.WritePeToStream(rewrittenAssembly, host, intermediateAssembly, pdbReader, scopeProvider, pdbWriter);
                            }
                        }
                        else 
                        {
                            // Without a PDB, only the PE image is written.
                            PeWriter.WritePeToStream(rewrittenAssembly, host, intermediateAssembly);
                        }
                    }
                }
                else
                {
                    BuildLog.LogWarning("Nimbus code weaver has already processed {0}.  Ignoring assembly.", commandLineArgs.InputAssemblyPath);
                }
            }
        }

        /// <summary>
        /// Each intermediate file is copied over its input counterpart on its own, with overwrite
        /// set. A missing intermediate file is skipped without any message.
        /// </summary>
        private static void FinalizeAssembly(CommandLineArguments commandLineArgs)
        {
            BuildLog.LogMessage("Finalizing {0}", commandLineArgs.InputAssemblyPath);

            if (File.Exists(commandLineArgs.IntermediateAssemblyPath))
            {
                File.Copy(commandLineArgs.IntermediateAssemblyPath, commandLineArgs.InputAssemblyPath, true);
            }

            if (File.Exists(commandLineArgs.IntermediateAssemblyPDBPath))
            {
                File.Copy(commandLineArgs.IntermediateAssemblyPDBPath, commandLineArgs.InputAssemblyPDBPath, true);
            }
        }

        /// <summary>
        /// Extras[0] is the path of the config store XML to write. With no extras the action
        /// returns without logging anything.
        /// </summary>
        private static void ConfigureAssembly(CommandLineArguments commandLineArgs)
        {
            if (commandLineArgs.Extras.Count < 1)
            {
                return;
            }

            BuildLog.LogMessage("Configuring {0}", commandLineArgs.InputAssemblyPath);

            try
            {
                // DriverInfo is read from the input assembly and passed to the generator, which
                // produces the whole file content as one string.
                DriverInfo driverInfo = new DriverInfo(commandLineArgs.InputAssemblyPath);
                ConfigStoreXmlFileGenerator configStoreXmlFileGenerator = new ConfigStoreXmlFileGenerator(driverInfo);

                string fileContent = configStoreXmlFileGenerator.GetFileContent();
                string configStoreXmlPath = commandLineArgs.Extras[0];

                File.WriteAllText(configStoreXmlPath, fileContent);
            }
            catch (Exception exception)
            {
                // A failure here is only a warning, so Main still returns its success code.
                BuildLog.LogWarning("Failed to generate config store file.  {0}: {1}{2}{3}", 
                                    exception.GetType().Name, 
                                    exception.Message, 
                                    Environment.NewLine, 
                                    exception);
            }
        }

        /// <summary>
        /// Needs at least five extras, in this order: 0 is the Nimbus assembly, 1 is the IVI driver
        /// assembly, 2 is the output path, 3 is the minor version and 4 is the major version. With
        /// fewer than five it returns silently.
        /// </summary>
        private static void GenerateVersionIdFile(CommandLineArguments commandLineArgs)
        {
            if (commandLineArgs.Extras.Count < 5)
            {
                return;
            }

            BuildLog.LogMessage("Generating IVI.NET version identification file for {0}", commandLineArgs.InputAssemblyPath);

            try
            {
                string outputPath = commandLineArgs.Extras[2];
                string nimbusPath = commandLineArgs.Extras[0];
                string iviDriverPath = commandLineArgs.Extras[1];
                string minorVersionNumber = commandLineArgs.Extras[3];
                string majorVersionNumber = commandLineArgs.Extras[4];

                // Get the paths to the versions of the Nimbus and IVI driver assemblies that we expect to see in the requisite packages
                if (!File.Exists(nimbusPath))
                {
                    // If either assembly is missing, a warning is logged and nothing is generated.
                    // Generate is only reached once both paths exist.
                    BuildLog.LogWarning("Failed to generate IVI.NET version identification file.  Could not locate file '{0}'.", nimbusPath);
                    return;
                }

                if (!File.Exists(iviDriverPath))
                {
                    BuildLog.LogWarning("Failed to generate IVI.NET version identification file.  Could not locate file '{0}'.", iviDriverPath);
                    return;
                }

                IviVersionIdFileGenerator.Generate(commandLineArgs.InputAssemblyPath, nimbusPath, iviDriverPath, outputPath, minorVersionNumber, majorVersionNumber);
            }
            catch (Exception exception)
            {
                // Unlike the configure action, this warning holds only the exception type and
                // message, with no stack trace.
                BuildLog.LogWarning("Failed to generate IVI.NET version identification file.  {0}: {1}",
                                    exception.GetType().Name,
                                    exception.Message);
            }
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Loads each direct reference of the target into the CCI host. Assemblies that the runtime
        /// cannot find on its own are looked up in the target's folder.
        /// </summary>
        private static void PreloadReferencedAssemblies(MetadataReaderHost host, string targetAsmPath)
        {
            string targetAsmFolderPath = Path.GetDirectoryName(targetAsmPath);

            //
            // Manually load the target assembly from disk, then request the
            // list of all assemblies it references.
            //
            // This assembly will not have been modified by the BuildTool, so
            // the referenced assemblies recorded in it will still be the ones
            // we need to load in order in order to find the NimbusKernel and
            // IVI driver assemblies we need for actual weaving.
            //
            Assembly targetAsm = Assembly.LoadFrom(targetAsmPath);
            // The resolver tries name.dll in the target folder and then name.exe. If the .exe is
            // missing, LoadFrom throws; that is logged as a warning and null is returned, so the
            // runtime reports the load failure as usual.
            ResolveEventHandler resolver = (sender, args) =>
                {
                    try
                    {
                        AssemblyName name = new AssemblyName(args.Name);
                        string dllPath = Path.Combine(targetAsmFolderPath, name.Name + ".dll");
                        Assembly resolvedAssembly = File.Exists(dllPath) ? Assembly.LoadFrom(dllPath) : null;

                        if (resolvedAssembly == null)
                        {
                            resolvedAssembly = Assembly.LoadFrom(Path.Combine(targetAsmFolderPath, name.Name + ".exe"));
                        }

                        return resolvedAssembly;
                    }
                    catch (Exception exception)
                    {
                        BuildLog.LogWarningFromException(exception);
                        return null;
                    }
                };
            
            // Only direct references are passed to the host. Deeper references go only through the
            // runtime resolver and are not loaded into the host here.
            foreach (AssemblyName referencedAsmName in targetAsm.GetReferencedAssemblies())
            {
                //
                // As we load each referenced assembly, we need to check whether
                // it in turn references additional assemblies.  LoadFrom() does
                // not load the whole tree of referenced assemblies, so we are
                // responsible for it.
                //
                // We do this by re-registering for the so-called AssemblyResolve
                // event with a function that will attempt to load the assembly
                // file that corresponds to the desired assembly name.
                //
                AppDomain.CurrentDomain.AssemblyResolve += resolver;
                try
                {
                    // Load by name probes the normal locations first, so the resolver is called
                    // only when that fails. The resolved location is then given to the host.
                    Assembly assembly = Assembly.Load(referencedAsmName);
                    host.LoadUnitFrom(assembly.Location);
                }
                finally
                {
                    // The handler is removed after every reference, even when Load throws, so the
                    // resolver is not left attached to the AppDomain once this method has
                    // finished.
                    AppDomain.CurrentDomain.AssemblyResolve -= resolver;
                }
            }
        }

        #endregion
    }
}
