using System;
using System.Linq;
using Microsoft.Build.Framework;

namespace ZennoVex.Nimbus.BuildTool
{
  /// <summary>Assists with regenerating resources and updating compiled assemblies in response to changes in configuration.</summary>  
  public sealed class ConfigureDriver : NimbusToolTask
  {
    /// <summary>Specifies the target input assembly from which the configuration metadata have been extracted.</summary>
    [Required]
    public string TargetAssemblyPath
    {
      get;
      set;
    }

    /// <summary>Specifies the path to an existing configuration store, or the path to which a new store should be written.</summary>
    [Required]
    public string ConfigStoreFilePath
    {
      get;
      set;
    }

    /// <summary>Indicates whether the configuration store file should be generated; when false, the task does nothing.</summary>
    public bool AutoGenerateConfigStoreFile
    {
      get
      {
        return _autoGenerateConfigStoreFile;
      }
      
      set
      {
        _autoGenerateConfigStoreFile = value;
      }
    }
    private bool _autoGenerateConfigStoreFile = true;

    /// <summary>
    /// Overrides the base class <see cref="NimbusToolTask.GenerateFullPathToTool"/> method to return the location of the assembly defining this task as the path of the tool.
    /// </summary> 
    protected override string GenerateFullPathToTool()
    {
      // The task assembly doubles as the tool executable, so it runs in a separate process from
      // the build.
      return GetType().Assembly.Location;
    }

    /// <summary>
    /// Overrides the base class <see cref="NimbusToolTask.GenerateCommandLineCommands"/> method to the define the command-line arguments specified when invoking the tool.
    /// </summary> 
    protected override string GenerateCommandLineCommands()
    {
      // Each value is wrapped in quotes so paths containing spaces stay single arguments.
      return string.Format("/configure \"{0}\" \"{1}\" \"{2}\"",
                           TargetAssemblyPath,
                           RemoveTrailingSlash(IntermediateOutputDirectory),
                           ConfigStoreFilePath);
    }

    /// <summary>
    /// Overrides the base class <see cref="NimbusToolTask.ToolName"/> method to the define the name of the tool.
    /// </summary> 
    protected override string ToolName
    {
      get
      {
        return GetType().Name;
      }
    }

    /// <summary>
    /// Overrides the base class <see cref="NimbusToolTask.Execute"/> method to skip task execution if the configuration store file has not been specified for auto-generation.
    /// </summary> 
    public override bool Execute()
    {
      Log.LogMessage("Checking IVIConfigurationStove availability.");
      // Skipping reports exit code 0 and success without starting the tool.
      if(!AutoGenerateConfigStoreFile)
      {
        ExitCode= 0;
        return true;
      }

      return base.Execute();
    }
  }
}
