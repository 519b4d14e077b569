/*
 * Rewrites a compiled .NET assembly through Microsoft CCI and runs related post-build steps on an
 * AssemblyJob. RewriteAssembly registers the target's references with a CCI host, reads the PDB
 * when one is present, and asks a RewriteEngine for an assembly marker. When the marker is absent,
 * it collects driver attributes and writes the rewritten assembly, plus a PDB when symbols were
 * read, to job.TargetAssembly and job.TargetPdb. ReplaceWithRewrittenAssembly copies those outputs
 * back over the original paths. GenerateConfigFile and GenerateVersionIdLibrary take positional
 * arguments from job.Values and log any exception as a warning instead of rethrowing it.
 */
using System;
using System.IO;
using System.Linq;

/// <summary>
/// Six read-only index values from 0 to 5; FinalIndex holds the same value as Index5.
/// </summary>
internal static class IndexSlots
{
    internal static readonly int Index0 = 0;
    internal static readonly int Index1 = 1;
    internal static readonly int Index2 = 2;
    internal static readonly int Index3 = 3;
    internal static readonly int Index4 = 4;
    internal static readonly int Index5 = 5;
    internal static readonly int FinalIndex = 5;
}

internal class AssemblyRewriter
{
    private static void RewriteAssembly(AssemblyJob job)
    {
        OutputLogger.Message("Processing resources...", job.Target);

        if (!Directory.Exists(job.TargetDirectory))
        {
            Directory.CreateDirectory(job.TargetDirectory);
        }

        // step 1: load the module
        var host = new Microsoft.Cci.PeReader.DefaultHost();
        Microsoft.Cci.PdbReader pdbReader = null;

        // The target's referenced assemblies are loaded into the host before RewriteEngine reads
        // the target, so their metadata is already in the host.
        LoadAssembly(host, job.Target);

        // Symbols are optional: an empty Pdb path or a missing file leaves pdbReader null, and the
        // assembly is then written without a PDB.
        if (!string.IsNullOrEmpty(job.Pdb) && File.Exists(job.Pdb))
        {
            using (var pdbReaderStream = File.OpenRead(job.Pdb))
            {
                pdbReader = new Microsoft.Cci.PdbReader(pdbReaderStream, host);
            }
        }

        // A using block on a null reference is legal in C#, and disposal is simply skipped, so
        // this covers both the symbol and no-symbol paths.
        using (pdbReader)
        {
            // step 2: inspect the driver assembly
            var engine = new RewriteEngine(host, job.Target, pdbReader);
            // The marker check makes a second run on an already processed assembly write nothing
            // and only log a warning.
            if (!engine.HasAssemblyMarker())
            {
                // step 3: collect the driver attributes
                var collector = new DriverAttributeCollector(engine);
                collector.Traverse(engine.CciDriverAssembly);

                // step 4: save the modified assembly
                var assembly = engine.RewriteWithInvalidators(collector.GetAttributeMap());

                using (var peStream = File.Create(job.TargetAssembly))
                {
                    // The PDB writer, and the local scope provider built from the same reader, are
                    // used only when source symbols were read.
                    if (pdbReader != null)
                    {
                        using (var pdbWriter = new Microsoft.Cci.PdbWriter(job.TargetPdb, pdbReader, false))
                        {
                            var localScopeProvider = new Microsoft.Cci.ILGenerator.LocalScopeProvider(pdbReader);
                            Microsoft.Cci.PeWriter.WritePeToStream(assembly, host, peStream, pdbReader, localScopeProvider, pdbWriter);
                        }
                    }
                    else
                    {
                        Microsoft.Cci.PeWriter.WritePeToStream(assembly, host, peStream);
                    }
                }
            }
            else
            {
                OutputLogger.Warning("Assembly {0} is already processed before: nothing to do here...", job.Target);
            }
        }
    }

    /// <summary>
    /// Both copies overwrite the originals, and each copy is skipped when its rewritten file does
    /// not exist, for example when no PDB was produced.
    /// </summary>
    private static void ReplaceWithRewrittenAssembly(AssemblyJob job)
    {
        OutputLogger.Message(StringDecoder.Decode("ᒯᓒᓗᓊᓕᓒᓣᓒᓗᓐᒉᓤᒙᓦ"), job.Target);

        if (File.Exists(job.TargetAssembly))
        {
            File.Copy(job.TargetAssembly, job.Target, true);
        }

        if (File.Exists(job.TargetPdb))
        {
            File.Copy(job.TargetPdb, job.Pdb, true);
        }
    }

    private static void GenerateConfigFile(AssemblyJob job)
    {
        // At least one value is needed, because Values[0] is the output path of the generated XML.
        if (job.Values.Count < 1)
            return;
        OutputLogger.Message("Processing amendments...", job.Target);
        try
        {
            var descriptor = new DriverDescriptor(job.Values);
            var builder = new DriverConfigBuilder(descriptor);
            var configXml = builder.BuildConfigXml();
            // The same Values list given to the descriptor also supplies the output file path in
            // its first slot.
            var output = job.Values[0];
            File.WriteAllText(output, configXml);
        }
        catch (Exception e)
        {
            OutputLogger.Warning("Failed to compress assembly: {0}{1}{2}", e.GetType().Name, e.Message, Environment.NewLine, e);
        }
    }

    private static void GenerateVersionIdLibrary(AssemblyJob job)
    {
        // Five positional values are required: input, resource compiler, linker, patch directory
        // and include directory; with fewer, it returns without logging.
        if (job.Values.Count < 5)
            return;
        OutputLogger.Message("Processing patches...", job.Target);
        try
        {
            var input = job.Values[0];
            var rcTool = job.Values[1];
            var linkerTool = job.Values[2];
            var patchDir = job.Values[3];
            var includeDir = job.Values[4];
            // Only the input file and the resource compiler are checked for existence; the linker
            // path and the two directories are passed on unchecked.
            if (!File.Exists(input))
            {
                OutputLogger.Warning(StringDecoder.Decode("ᒯᓊᓒᓕᓎᓍᒉᓝᓘᒉᓐᓎᓗᓎᓛᓊᓝᓎᒉᒲᒿᒲᒗᒷᒮᒽᒉᓟᓎᓛᓜᓒᓘᓗᒉᓒᓍᓎᓗᓝᓒᓏᓒᓌᓊᓝᓒᓘᓗᒉᓏᓒᓕᓎᒗᒉᒉᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓕᓘᓌᓊᓝᓎᒉᓏᓒᓕᓎᒉᒐᓤᒙᓦᒐᒗ"), input);
                return;
            }
            if (!File.Exists(rcTool))
            {
                OutputLogger.Warning(StringDecoder.Decode("ᒯᓊᓒᓕᓎᓍᒉᓝᓘᒉᓐᓎᓗᓎᓛᓊᓝᓎᒉᒲᒿᒲᒗᒷᒮᒽᒉᓟᓎᓛᓜᓒᓘᓗᒉᓒᓍᓎᓗᓝᓒᓏᓒᓌᓊᓝᓒᓘᓗᒉᓏᓒᓕᓎᒗᒉᒉᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓕᓘᓌᓊᓝᓎᒉᓏᓒᓕᓎᒉᒐᓤᒙᓦᒐᒗ"), rcTool);
                return;
            }
            AssemblyVersionIdWriter.GenerateVersionIdFile(job.Target, input, rcTool, linkerTool, patchDir, includeDir);
        }
        catch (Exception e)
        {
            OutputLogger.Warning("Failed to patch assembly: {0}: {1}", e.GetType().Name, e.Message);
        }
    }

    /// <summary>
    /// Loads the target through reflection only to read its reference list, then loads each
    /// reference and hands its file location to the CCI host. For a reference named Foo, the
    /// resolver probes the target's folder for Foo.dll and then Foo.exe. If that fails, it logs the
    /// error and returns null, which leaves Assembly.Load to report the failure.
    /// </summary>
    private static void LoadAssembly(Microsoft.Cci.MetadataReaderHost host, string assemblyFilePath)
    {
        var folder = Path.GetDirectoryName(assemblyFilePath);
        var assembly = System.Reflection.Assembly.LoadFrom(assemblyFilePath);
        ResolveEventHandler resolver = (sender, args) =>
        {
            try
            {
                var reference = new System.Reflection.AssemblyName(args.Name);
                var dllPath = Path.Combine(folder, reference.Name + ".dll");
                var loadedAssembly = File.Exists(dllPath) ? System.Reflection.Assembly.LoadFrom(dllPath) : null;
                if (loadedAssembly == null)
                {
                    loadedAssembly = System.Reflection.Assembly.LoadFrom(Path.Combine(folder, reference.Name + ".exe"));
                }
                return loadedAssembly;
            }
            catch (Exception e)
            {
                OutputLogger.Warning(e);
                return null;
            }
        };

        foreach (var reference in assembly.GetReferencedAssemblies())
        {
            // The resolver is attached only around each Load call and removed in finally, so it
            // does not stay registered on the AppDomain once loading ends.
            AppDomain.CurrentDomain.AssemblyResolve += resolver;
            try
            {
                var loaded = System.Reflection.Assembly.Load(reference);
                host.LoadUnitFrom(loaded.Location);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolver;
            }
        }
    }
}
