namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// The text parts of the MATLAB driver file, read from MatlabDriverFileTemplate.resx.
    /// </summary>
    internal static class MatlabDriverFileTemplate
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("ZennoVex.Nimbus.BuildTool.MatlabDriverFileTemplate",
                        typeof(MatlabDriverFileTemplate).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>The whole driver file, into which the parts below are put.</summary>
        internal static string Include
        {
            get { return ResourceManager.GetString("Include"); }
        }

        /// <summary>The property of one instrument-class sub-driver.</summary>
        internal static string DriverProperties
        {
            get { return ResourceManager.GetString("DriverProperties"); }
        }

        /// <summary>The property of the device-specific sub-driver.</summary>
        internal static string DriverProperties_DeviceSpecific
        {
            get { return ResourceManager.GetString("DriverProperties_DeviceSpecific"); }
        }

        /// <summary>The display of one instrument-class sub-driver.</summary>
        internal static string PrintSubDriver
        {
            get { return ResourceManager.GetString("PrintSubDriver"); }
        }

        /// <summary>The display of the device-specific sub-driver.</summary>
        internal static string PrintSubDriver_DeviceSpecific
        {
            get { return ResourceManager.GetString("PrintSubDriver_DeviceSpecific"); }
        }

        /// <summary>The clean-up of one instrument-class sub-driver.</summary>
        internal static string ClearObj
        {
            get { return ResourceManager.GetString("ClearObj"); }
        }

        /// <summary>The clean-up of the device-specific sub-driver.</summary>
        internal static string ClearObj_DeviceSpecific
        {
            get { return ResourceManager.GetString("ClearObj_DeviceSpecific"); }
        }
    }
}
