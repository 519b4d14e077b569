/*
 * Writes a WiX source file that installs generated MATLAB wrapper .m files by filling one shared
 * template with a 32-bit fragment and a 64-bit fragment. Each fragment holds a component for the
 * project's main .m file. When the root class's default interface is in the type library, it also
 * holds a directory tree built by walking interface-reference and repeated-capability properties
 * recursively, with one folder and one .m component per level. The Component ids in that tree are
 * read back from the generated XML to build matching references. New GUIDs are drawn on every
 * call, so each run yields different ids.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Microsoft.Build.Framework;
    using ZennoVex.IviComDriver.ObjectModel;
    using ZennoVex.IviComDriver.ObjectModel.Serialization;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.Utility;

    /// <summary>
    /// Generates the "MatlabWrapperCode.wxs" fragment for building Driver MSI packages.
    /// </summary>
    public partial class GenerateIviComDriverMatlabWrapperWxs : IviComDriverObjectModelTask
    {
        /// <summary>
        /// The path of the output file.
        /// </summary>
        [Required]
        public string OutputFilePath
        {
            get;
            set;
        }

        ///<summary>
        ///When overridden in a derived class, executes the task.
        ///</summary>
        ///<returns>
        ///true if the task successfully executed; otherwise, false.
        ///</returns>
        ///
        public override bool Execute()
        {
            base.Log.LogMessage("Generating Matlab Wrapper Code file.");

            using (StopwatchTimer stopwatchTimer = StartStopwatch())
            {
                // The merge module placeholder takes the 32-bit fragment and the package
                // placeholder takes the 64-bit one. Each GetFragment call builds its own tree with
                // new ids, so the two fragments never share identifiers.
                var sb = new StringBuilder(Resources.GetMatlabWrapperWxsTemplate());
                sb.Replace("<<FRAGMENT_MERGEMODULE>>", this.GetFragment(Bitness.Bit32));
                sb.Replace("<<FRAGMENT_PACKAGE>>", this.GetFragment(Bitness.Bit64));

                FolderUtility.EnsureContainingFolderExists(this.OutputFilePath);
                File.WriteAllText(this.OutputFilePath, sb.ToString());
            }

            return true;
        }

        private string GetFragment(Bitness bitness)
        {
            var sb = new StringBuilder(Resources.GetMatlabWrapperFragmentTemplate());
            var deviceSpecificSb = new StringBuilder();
            var deviceSpecificRefs = new StringBuilder();

            if (HasDeviceSpecific(this.Driver))
            {
                IviComClass cls = this.Driver.IviCom.TypeLib.RootClass;
                deviceSpecificSb.Append(this.GetDeviceSpecificDirectory(this.Driver, cls, cls.DefaultInterface, this.Driver.ProjectName, @"PFL_" + this.Driver.ProjectName, bitness));
                // The device-specific text is parsed as XML only to collect every Component Id at
                // any depth. The directory templates must therefore yield well-formed XML with a
                // single root, and a parse failure escapes Execute as an exception.
                XDocument doc = XDocument.Load(new StringReader(deviceSpecificSb.ToString()));
                foreach (string id in doc.XPathSelectElements(@"//Component").Select(e => e.Attribute(@"Id").Value))
                {
                    deviceSpecificRefs.Append(GetComponentRef(id));
                }
            }

            sb.Replace("<<CONFIGURATION_ARCHITECTURE>>", this.GetBitness(bitness));
            sb.Replace("<<WIN64_ATTRIBUTE>>", this.GetWin64Attribute(bitness));
            sb.Replace("<<GUID_COMPONENT>>", GetNewElementId(@"PFC"));
            sb.Replace("<<DEVICE_SPECIFIC_DIRECTORIES>>", deviceSpecificSb.ToString());
            sb.Replace("<<DEVICE_SPECIFIC_REFS>>", deviceSpecificRefs.ToString());
            sb.Replace("<<GUID_FILE>>", GetNewElementId(@"PFI"));
            // The main wrapper file is named after the project; for example, project Scope gives
            // Scope.m.
            sb.Replace("<<FILE_NAME>>", string.Format(@"{0}.m", this.Driver.ProjectName));
            sb.Replace("<<COMPONENT_GUID>>", Guid.NewGuid().ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Builds the top-level folder, named from the folder argument's last segment (PFL_ plus
        /// the project name). It holds a GetLastCreatedVariableName.m component and an
        /// ir_GetLastCreatedVariableName subfolder that describes the root class's default
        /// interface.
        /// </summary>
        private string GetDeviceSpecificDirectory(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace, string folder, Bitness bitness)
        {
            var sb = new StringBuilder(Resources.GetMatlabWrapperDirectoryTemplate());
            var sbChildComponents = new StringBuilder();
            sbChildComponents.Append(GetComponent(matlabNamespace, @"GetLastCreatedVariableName", folder, bitness));
            // The namespace grows by underscore-joined segments and the folder by ir_-prefixed
            // segments. For example, project Scope gives namespace
            // Scope_GetLastCreatedVariableName and folder PFL_Scope\ir_GetLastCreatedVariableName.
            sbChildComponents.Append(GetDirectory(driver, cls, cls.DefaultInterface, matlabNamespace + @"_GetLastCreatedVariableName", Path.Combine(folder, @"ir_GetLastCreatedVariableName"), bitness));
            sb.Replace("<<GUID_FOLDER>>", GetNewElementId(@"PFF"));
            sb.Replace("<<FOLDER_NAME>>", Path.GetFileName(folder));
            sb.Replace("<<DIRECTORY_COMPONENTS>>", sbChildComponents.ToString());
            TextUtility.Indent(sb, 1);
            return sb.ToString();
        }

        private string GetDirectory(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace, string folder, Bitness bitness)
        {
            var sb = new StringBuilder(Resources.GetMatlabWrapperDirectoryTemplate());
            sb.Replace("<<GUID_FOLDER>>", GetNewElementId(@"PFF"));
            sb.Replace("<<FOLDER_NAME>>", Path.GetFileName(folder));
            sb.Replace("<<DIRECTORY_COMPONENTS>>", this.GetComponents(driver, intf, matlabNamespace, folder, bitness));
            TextUtility.Indent(sb, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Walks every property returned by GetAllProperties(true) and emits a .m component only
        /// for interface-reference or repeated-capability item properties whose interface has an
        /// implementing class. Properties without such a class are left out, along with any
        /// subfolder they would have had.
        /// </summary>
        private string GetComponents(Driver driver, IviComInterface intf, string matlabNamespace, string folder, Bitness bitness)
        {
            var sb = new StringBuilder();
            foreach (IviComProperty prop in intf.GetAllProperties(true))
            {
                if (prop.IsInterfaceReferenceProperty || prop.IsRepeatedCapabilityItemProperty)
                {
                    var propertyIntf = (IviComInterface)prop.Type;
                    IviComClass cls = driver.IviCom.TypeLib.FindClassImplementingInterface(propertyIntf.Name);
                    if (cls != null)
                    {
                        sb.Append(GetComponent(matlabNamespace, prop.Name, folder, bitness));
                        // Recursion descends only when the property's interface has such
                        // properties itself, so leaf interfaces get a .m file but no empty ir_
                        // folder. For example, a Channels property gives Channels.m here, plus
                        // folder ir_Channels when its interface exposes further references.
                        if (HasSubfolders(propertyIntf))
                        {
                            sb.Append(GetDirectory(driver, cls, propertyIntf, string.Format(@"{0}_{1}", matlabNamespace, prop.Name), Path.Combine(folder, string.Format(@"ir_{0}", prop.Name)), bitness));
                        }
                    }
                }
            }
            return sb.ToString();
        }

        private string GetComponent(string matlabNamespace, string matlabClassName, string folder, Bitness bitness)
        {
            var sb = new StringBuilder(Resources.GetMatlabWrapperComponentTemplate());
            sb.Replace("<<WIN64_ATTRIBUTE>>", this.GetWin64Attribute(bitness));
            sb.Replace("<<GUID_COMPONENT>>", GetNewElementId(@"PFC"));
            sb.Replace("<<COMPONENT_GUID>>", Guid.NewGuid().ToString());
            sb.Replace("<<GUID_FILE>>", GetNewElementId(@"PFI"));
            sb.Replace("<<FILE_NAME>>", string.Format(@"{0}.m", matlabClassName));
            return sb.ToString();
        }

        private string GetComponentRef(string componentId)
        {
            var sb = new StringBuilder(Resources.GetMatlabWrapperComponentRefTemplate());
            sb.Replace("<<GUID_COMPONENT>>", componentId);
            return sb.ToString();
        }

        /// <summary>
        /// Returns the prefix followed by 32 uppercase hex digits, for example PFF plus a new GUID.
        /// This gives each folder, component and file element a distinct id on every call.
        /// </summary>
        private static string GetNewElementId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString(@"N").ToUpper().Replace('-', '_');
        }

        private static bool HasSubfolders(IviComInterface intf)
        {
            return intf.GetAllProperties(true).Any(p => p.IsInterfaceReferenceProperty || p.IsRepeatedCapabilityItemProperty);
        }

        /// <summary>
        /// True when the root class's default interface appears in the type library's interface
        /// list; otherwise the fragment gets no device-specific directories or references.
        /// </summary>
        private static bool HasDeviceSpecific(Driver driver)
        {
            IviComClass cls = driver.IviCom.TypeLib.RootClass;
            return (driver.IviCom.TypeLib.Interfaces.IndexOf(cls.DefaultInterface) >= 0);
        }
    }
}
