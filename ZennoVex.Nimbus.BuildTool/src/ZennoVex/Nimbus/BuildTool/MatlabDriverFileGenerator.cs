/*
 * Produces the text of the Matlab driver file by filling placeholders in templates from
 * MatlabDriverFileTemplate. GetFileContent fills the top template with driver-level values and
 * three generated blocks: properties, print statements and clear statements. Each block follows
 * the same order. A device-specific section comes first, only when HasDeviceSpecific is true. Then
 * one section follows for each instrument class returned by GetInstrumentClasses, which leaves out
 * the primary class. All three blocks use the same filtered list, so their sections stay aligned
 * with one another.
 */
using ZennoVex.Utility;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using System;
using System.Text;
using System.Collections.Generic;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Generates the Matlab driver file.
    /// </summary>
    public class MatlabDriverFileGenerator
    {
        /// <summary>
        /// Returns whether the given driver has device-specific functionality.
        /// </summary>
        public static bool HasDeviceSpecific(Driver driver)
        {
	        if(driver == null)
			throw new ArgumentNullException("driver");
                
            // IndexOf returns -1 when the root class's default interface is not among the type
            // library's interfaces, and the method then answers false.
            var rootClass = driver.IviCom.TypeLib.RootClass;
            return driver.IviCom.TypeLib.Interfaces.IndexOf(rootClass.DefaultInterface) >= 0;
        }

        /// <summary>
        /// Generates the Matlab driver file content.
        /// </summary>
        public string GetFileContent(Driver driver)
        {
			if(driver == null)
				throw new ArgumentNullException("driver");
            
            var sb = new StringBuilder(MatlabDriverFileTemplate.Include);
            sb.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒷᓊᓖᓎᒎ"), driver.ProjectName);
            // Some placeholders need the project name in upper case. For example, a project named
            // Abc becomes ABC.
            sb.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), driver.ProjectName.ToUpper());
            sb.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), driver.IviCom.Description);
            // This is the primary instrument class name, or a fixed decoded fallback when there is
            // none.
            sb.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), this.GetDeviceSpecificClassName(driver));
            // The version placeholder receives the root class's ProgId, not a numeric version.
            sb.Replace(StringDecoder.Decode("ᒎᒿᓎᓛᓜᓒᓘᓗᒲᓗᓍᓎᓙᓎᓗᓍᓎᓗᓝᒹᓛᓘᓐᒲᓍᒎ"), this.GetDriverVersion(driver));
            sb.Replace(StringDecoder.Decode("ᒎᒲᓗᓝᓎᓛᓏᓊᓌᓎᒲᓗᓒᓝᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᓜᒎ"), this.GetDriverProperties(driver));
            sb.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒲᓗᓒᓝᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᓜᒎ"), this.GetPrintSubDrivers(driver));
            sb.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), this.GetClearObjs(driver));
            return sb.ToString();
        }

        private string GetDriverProperties(Driver driver)
        {
            var sb = new StringBuilder();

            // The device-specific section comes first, and the remaining classes follow in
            // driver.IviInstrumentClasses order.
            if(HasDeviceSpecific(driver))
			{
				sb.Append(this.GetSubDriver(driver));
			}

			// Create other sub drivers.
			foreach(var instrumentClass in this.GetInstrumentClasses(driver))
			{
				sb.Append(this.GetSubDriver(driver, instrumentClass));
			}

            return sb.ToString();
        }

        private string GetSubDriver(Driver driver)
        {
            var template = new StringBuilder(MatlabDriverFileTemplate.DriverProperties_DeviceSpecific);
            template.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒷᓊᓖᓎᒎ"), driver.ProjectName);
            template.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓊᓞᓕᓝᒲᓗᓝᓎᓛᓏᓊᓌᓎᒎ"), this.GetClassId(driver));
            return template.ToString();
        }

        private string GetSubDriver(Driver driver, IviInstrumentClassInfo instrumentClass)
        {
            var template = new StringBuilder(MatlabDriverFileTemplate.DriverProperties);
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), instrumentClass.Name);
            // The second placeholder takes the camel-case form of the class name, produced by
            // TextUtility.
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒬᓊᓖᓎᓕᒎ"), TextUtility.PascalCaseToCamelCase(instrumentClass.Name));
            return template.ToString();
        }

        private string GetPrintSubDrivers(Driver driver)
        {
            var sb = new StringBuilder();

            // This mirrors GetDriverProperties, so each printed sub driver matches a declared
            // property.
            if(HasDeviceSpecific(driver))
			{
				sb.Append(this.GetPrintSubDriver(driver));
			}

			// Print other sub drivers.
			foreach(var instrumentClass in this.GetInstrumentClasses(driver))
			{
				sb.Append(this.GetPrintSubDriver(driver, instrumentClass));
			}

            return sb.ToString();
        }

        private string GetPrintSubDriver(Driver driver)
        {
            var template = new StringBuilder(MatlabDriverFileTemplate.PrintSubDriver_DeviceSpecific);
            template.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒷᓊᓖᓎᒎ"), driver.ProjectName);
            return template.ToString();
        }

        private string GetPrintSubDriver(Driver driver, IviInstrumentClassInfo instrumentClass)
        {
            var template = new StringBuilder(MatlabDriverFileTemplate.PrintSubDriver);
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), instrumentClass.Name);
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒬᓊᓖᓎᓕᒎ"), TextUtility.PascalCaseToCamelCase(instrumentClass.Name));
            return template.ToString();
        }

        private string GetClearObjs(Driver driver)
        {
            var sb = new StringBuilder();

            if(HasDeviceSpecific(driver))
			{
				sb.Append(this.GetClearObj(driver));
			}

			// Clear other sub drivers.
			foreach(var instrumentClass in this.GetInstrumentClasses(driver))
			{
				sb.Append(this.GetClearObj(driver, instrumentClass));
			}

            return sb.ToString();
        }

        private string GetClearObj(Driver driver)
        {
            // The device-specific clear template has no placeholders, so it is returned unchanged.
            return MatlabDriverFileTemplate.ClearObj_DeviceSpecific;
        }

        private string GetClearObj(Driver driver, IviInstrumentClassInfo instrumentClass)
        {
            var template = new StringBuilder(MatlabDriverFileTemplate.ClearObj);
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), instrumentClass.Name);
            // Clear sections use both the class name and its upper-case form.
            template.Replace(StringDecoder.Decode("ᒎᒲᓟᓒᒬᓕᓊᓜᓜᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), instrumentClass.Name.ToUpper());
            return template.ToString();
        }

		private string GetDeviceSpecificClassName(Driver driver)
		{
			var primaryInstrumentClass = GetPrimaryInstrumentClass(driver);
			// A null primary class yields a fixed decoded name, so the placeholder is never
			// replaced with null.
			if(primaryInstrumentClass == null)
				return StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛ");
			return primaryInstrumentClass.Name;
		}

		private IviInstrumentClassInfo GetPrimaryInstrumentClass(Driver driver)
		{
			// This may be null. GetDeviceSpecificClassName and GetInstrumentClasses both handle
			// that case.
			return driver.IviCom.MatlabPrimaryInstrumentClass;
		}

		private IviInstrumentClassInfo[] GetInstrumentClasses(Driver driver)
		{
			var instrumentClasses = new List<IviInstrumentClassInfo>();
			var primaryInstrumentClass = this.GetPrimaryInstrumentClass(driver);

			foreach(var instrumentClass in driver.IviInstrumentClasses)
			{
				// The primary class is excluded because its name already fills the device-specific
				// class placeholder. When the primary class is null, nothing is skipped.
				if(instrumentClass == primaryInstrumentClass)
					continue;
				instrumentClasses.Add(instrumentClass);
			}
			return instrumentClasses.ToArray();
		}

		private string GetDriverVersion(Driver driver)
		{
			// The ProgId of the type library's root class serves as the version text.
			return driver.IviCom.TypeLib.RootClass.ProgId;
        }

        private string GetClassId(Driver driver)
        {
            // The default interface name of the root class fills the interface placeholder of the
            // device-specific property section.
            return driver.IviCom.TypeLib.RootClass.DefaultInterface.Name;
        }
	}
}
