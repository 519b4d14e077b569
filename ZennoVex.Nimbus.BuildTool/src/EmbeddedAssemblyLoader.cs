/*
 * Hooks AppDomain.AssemblyResolve in the static constructor so that assemblies the runtime cannot
 * find are served from manifest resources of the executing assembly, and calling Preload only
 * forces that constructor to run. Each request builds a resource name from the requested simple
 * name, loads that resource's bytes, and caches the result by resource name under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
///   Resolves assemblies that are embedded as resources in the executing assembly.
/// </summary>
internal static class EmbeddedAssemblyLoader
{
  private static readonly object SyncRoot;

  private static Assembly executingAssembly;

  private static Dictionary<string, Assembly> loadedAssemblies;

  static EmbeddedAssemblyLoader()
  {
    SyncRoot = new object();
    loadedAssemblies = new Dictionary<string, Assembly>();
    executingAssembly = Assembly.GetExecutingAssembly();
    AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
  }

  /// <summary>
  ///   Makes sure the resolver is registered.
  /// </summary>
  internal static void Preload()
  {
  }

  private static bool IsExecutingAssembly(string assemblyName)
  {
    var requestedName = new AssemblyName(assemblyName);
    AssemblyName ownName = executingAssembly.GetName();
    // Full names must match, so another version of the same simple name goes on to resource
    // lookup.
    return requestedName.FullName == ownName.FullName;
  }

  private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
  {
    if (IsExecutingAssembly(args.Name))
    {
      return executingAssembly;
    }

    Assembly assembly = null;
    string fileName = new AssemblyName(args.Name).Name + StringDecoder.Decode("ᒗᓍᓕᓕ");
    string resourceName = string.Format(
      StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦ"),
      StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜᒗᒫᓞᓒᓕᓍᒽᓘᓘᓕᒗᒮᓖᓋᓎᓍᓍᓎᓍᒪᓜᓜᓎᓖᓋᓕᓢᒻᓎᓜᓘᓞᓛᓌᓎᓜ"),
      fileName);

    lock (SyncRoot)
    {
      // Repeated requests for one resource reuse the Assembly loaded first.
      if (!loadedAssemblies.TryGetValue(resourceName, out assembly))
      {
        using (Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
        {
          if (stream != null)
          {
            var rawAssembly = new byte[stream.Length];
            stream.Read(rawAssembly, 0, rawAssembly.Length);
            assembly = Assembly.Load(rawAssembly);
            if (assembly != null)
            {
              loadedAssemblies.Add(resourceName, assembly);
            }
          }
        }
      }
    }

    // Null when no matching resource exists, leaving the load unresolved.
    return assembly;
  }
}
