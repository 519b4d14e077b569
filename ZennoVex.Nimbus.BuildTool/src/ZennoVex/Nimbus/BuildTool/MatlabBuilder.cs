/*
 * Writes the Matlab files for a driver into an output folder that is emptied first. The driver
 * file comes from MatlabDriverFileGenerator. When HasDeviceSpecific reports the root class's
 * default interface, a tree of interface files is also written. BuildInterface writes one file per
 * interface and then calls itself for each interface or repeated-capability property whose
 * implementing class can be found. Each child goes into a subfolder named after its parent
 * interface, so the folder nesting follows the property nesting.
 */
using ZennoVex.Utility;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.IviDriver.CodeGenerators;
using System;
using System.IO;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Uses code generators to create Matlab callable files for driver.
    /// </summary>
    public class MatlabBuilder
    {
        /// <summary>
        /// Uses code generators to create Matlab callable files for driver.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <param name="outputFolder">The build output folder.</param>
        public void BuildMatlab(Driver driver, string outputFolder)
        {
			if(driver == null)
				throw new ArgumentNullException("driver");
            if (string.IsNullOrEmpty(outputFolder))
				throw new ArgumentNullException("outputFolder");

			// Deleting recursively removes every file from an earlier build, and anything else
			// stored in that folder as well.
			if (Directory.Exists(outputFolder))
				Directory.Delete(outputFolder, true);

		    // Recreates the folder that was just deleted, or creates it when it never existed, so
		    // the writes below have a target.
		    if(!Directory.Exists(outputFolder))
				Directory.CreateDirectory(outputFolder);

			var driverFileGenerator = new MatlabDriverFileGenerator();
			var driverFileName = string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓖ"), driver.ProjectName);
			File.WriteAllText(Path.Combine(outputFolder, driverFileName), driverFileGenerator.GetFileContent(driver));

            // Without device-specific content, only the driver file is produced.
            if(MatlabDriverFileGenerator.HasDeviceSpecific(driver))
			{
                var rootClass = driver.IviCom.TypeLib.RootClass;
                var interfaceOutputPath = Path.Combine(outputFolder, string.Format(StringDecoder.Decode("ᒔᓤᒙᓦ"), driver.ProjectName));
				// The root call starts the qualified name from the project name. It uses a fixed
				// decoded interface name and a subfolder derived from the project name.
				BuildInterface(driver, rootClass, rootClass.DefaultInterface, string.Format(StringDecoder.Decode("ᓒᓗᓜᓝᓛᓞᓖᓎᓗᓝᒗᓍᓛᓒᓟᓎᓛᒗᓤᒙᓦ"), driver.ProjectName), StringDecoder.Decode("ᒭᓎᓟᓒᓌᓎᒼᓙᓎᓌᓒᓏᓒᓌ"), interfaceOutputPath);
			}
        }

		private void BuildInterface(Driver driver, IviComClass rootClass, IviComInterface theInterface,
			string driverName, string interfaceName, string interfacesOutputPath)
		{
			var fileGenerator = new MatlabInterfaceFileGenerator();
			var fileName = string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓖ"), interfaceName);

            // Create the output folder.
            if(!Directory.Exists(interfacesOutputPath))
                Directory.CreateDirectory(interfacesOutputPath);

			// The generator receives the qualified name built from driverName and interfaceName,
			// so each recursion level extends the name passed down.
			File.WriteAllText(Path.Combine(interfacesOutputPath, fileName), fileGenerator.GetFileContent(driver, rootClass, theInterface, string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦ"), driverName, interfaceName), interfaceName));
			
			foreach(IviComProperty property in theInterface.GetAllProperties(true))
			{
				// Only properties that expose another interface or a repeated-capability item lead
				// to child files.
				if(!property.IsInterfaceReferenceProperty && !property.IsRepeatedCapabilityItemProperty)
					continue;

				IviComInterface driverInterface = (IviComInterface)property.Type;
				IviComClass driverClass = driver.IviCom.TypeLib.FindClassImplementingInterface(driverInterface.Name);
				// When no class implements the interface, that property's whole subtree is
				// skipped.
				if(driverClass == null)
					continue;
				
				// The child's file is named after the property. Its folder is nested under one
				// named after the current interface.
				BuildInterface(driver, driverClass, driverInterface, string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦ"), driverName, interfaceName),
					property.Name, Path.Combine(interfacesOutputPath, string.Format(StringDecoder.Decode("ᒔᓤᒙᓦ"), interfaceName)));
			}
		}
	}
}
