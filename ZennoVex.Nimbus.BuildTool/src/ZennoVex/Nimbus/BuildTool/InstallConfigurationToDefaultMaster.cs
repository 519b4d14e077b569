/*
 * An MSBuild task that installs the configuration store file at ConfigStoreFilePath into the
 * default master configuration.
 */
using System;
using Microsoft.Build.Framework;
using ZennoVex.IviConfigStoreUtility;

namespace ZennoVex.Nimbus.BuildTool
{
    public sealed class InstallConfigurationToDefaultMaster : NimbusBuildTask
    {
        [Required]
        public string ConfigStoreFilePath
        {
            get;
            set;
        }

        public override bool Execute()
        {
            try
            {
                Log.LogMessage("Installing Iri configuration to default master configuration registry server");
                ConfigStoreUtility.InstallConfigurationToDefaultMaster(ConfigStoreFilePath);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged as a build error and reported by returning false, not
                // rethrown to MSBuild.
                Log.LogErrorFromException(ex);
                return false;
            }
        }
    }
}
