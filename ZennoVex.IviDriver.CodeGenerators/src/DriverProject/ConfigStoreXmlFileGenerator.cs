using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.DriverProject
{
    /// <summary>
    /// XML config store file generator.
    /// </summary>
    public class ConfigStoreXmlFileGenerator
    {
        #region Constants

        #region Public

        /// <summary>
        /// First value of PublishedApiIndex
        /// </summary>
        public const int PublishedApiIndexBase = 50;

        /// <summary>
        /// First value of PhysicalNameIndex
        /// </summary>
        public const int PhysicalNameIndexBase = 100;

        /// <summary>
        /// Type of the published API of an IVI-COM driver specification
        /// </summary>
        public const string ComIviDriverSpecificationPrefix = "__ComObject";

        /// <summary>
        /// Type of the published API of an IVI-C driver specification
        /// </summary>
        public const string CIviDriverSpecificationPrefix = "IntPtr";

        #endregion

        #endregion

        #region Methods
        
        #region Public

        /// <summary>
        /// Gets the file content.
        /// </summary>
        /// <param name="driver">Driver.</param>
        /// <returns>Xml file content.</returns>
        public string GetFileContent(DriverBase driver)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            // Each placeholder is replaced everywhere it occurs. A value containing another
            // placeholder's token would be replaced by a later step, so the order of the calls
            // matters. A placeholder missing from the template is skipped without error.
            StringBuilder fileContent = new StringBuilder(ConfigStoreXmlFileTemplate.Content);
            
            // Values that are null are passed to Replace as null, and StringBuilder.Replace then
            // removes the placeholder.
            fileContent.Replace("__DefaultInstrumentModel__", GetDefaultInstrumentModel(driver));
            fileContent.Replace("__SupportedInstrumentModels__", GetSupportedInstrumentModels(driver));
            fileContent.Replace("__Cs_ClassName__", GetCs_ClassName(driver));
            fileContent.Replace("__Cs_Description__", GetCs_Description(driver));
            fileContent.Replace("__SoftwareModuleDescription__", GetSoftwareModuleDescription(driver));
            fileContent.Replace("__Com_Module32__", GetCom_Module32(driver));
            fileContent.Replace("__Com_Module64__", GetCom_Module64(driver));
            fileContent.Replace("__Com_ProgId__", GetCom_ProgId(driver));
            // The published API entries and their references are produced separately but share
            // numbering from PublishedApiIndexBase, so both must run over the same specification
            // lists.
            fileContent.Replace("__PublishedApis__", GetPublishedApis(driver));
            fileContent.Replace("__PublishedApiRefs__", GetPublishedApiRefs(driver));
            fileContent.Replace("__C_Prefix__", GetC_Prefix(driver));
            fileContent.Replace("__PhysicalNamesAssignedToRepCaps__", GetPhysicalNamesAssignedToRepCaps(driver));

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets the empty config store to be used when generating a driver.
        /// </summary>
        /// <returns>The empty config store.</returns>
        public string GetEmptyConfigStore()
        {
            // Returns the raw template with every placeholder token still in place.
            return ConfigStoreXmlFileTemplate.Content;
        }

        #endregion

        #region Private

        /// <summary>
        /// Gets the default instrument model.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>The default instrument model.</returns>
        private string GetDefaultInstrumentModel(DriverBase driver)
        {
            return driver.DefaultInstrumentModel;
        }

        /// <summary>
        /// Gets the supported instrument models.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The supported instrument models.
        /// </returns>
        private string GetSupportedInstrumentModels(DriverBase driver)
        {
            return driver.SupportedModels;
        }

        /// <summary>
        /// Gets the C# class name.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The C# class name.
        /// </returns>
        private string GetCs_ClassName(DriverBase driver)
        {
            // A driver with no .NET part leaves the class name empty instead of failing.
            if (driver.IviNet == null)
            {
                return string.Empty;
            }

            // Uses the assembly-qualified name, which includes the assembly name along with the
            // type name.
            return driver.IviNet.Assembly.RootClass.AssemblyQualifiedName;
        }

        /// <summary>
        /// Gets the driver name.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The driver name.
        /// </returns>
        private string GetCs_Description(DriverBase driver)
        {
            return driver.SoftwareModuleName;
        }

        /// <summary>
        /// Gets the driver description.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The driver description.
        /// </returns>
        private string GetSoftwareModuleDescription(DriverBase driver)
        {
            // The description comes from the first part present, checked in the order .NET, COM,
            // C.
            if (driver.IviNet != null)
            {
                return driver.IviNet.Description;
            }

            if (driver.IviCom != null)
            {
                return driver.IviCom.Description;
            }

            if (driver.IviC != null)
            {
                return driver.IviC.Description;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the 32-bit module file name.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The 32-bit module file name.
        /// </returns>
        private string GetCom_Module32(DriverBase driver)
        {
            // The module file names depend on the C part, not on COM, even though the placeholder
            // is named Com_Module.
            if (driver.IviC == null)
            {
                return string.Empty;
            }

            // The ".dll" suffix is added here, so ModuleName32 is expected to have no extension.
            return driver.ModuleName32 + ".dll";
        }

        /// <summary>
        /// Gets the 64-bit module file name.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The 64-bit module file name.
        /// </returns>
        private string GetCom_Module64(DriverBase driver)
        {
            if (driver.IviC == null)
            {
                return string.Empty;
            }

            return driver.ModuleName64 + ".dll";
        }

        /// <summary>
        /// Gets the COM progId.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The COM progId.
        /// </returns>
        private string GetCom_ProgId(DriverBase driver)
        {
            // Without a COM part the ProgId is empty.
            if (driver.IviCom == null)
            {
                return string.Empty;
            }

            return driver.IviCom.TypeLib.RootClass.ProgId;
        }

        /// <summary>
        /// Gets the Published APIs.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The Published APIs.
        /// </returns>
        private string GetPublishedApis(DriverBase driver)
        {
            var fileContent = new StringBuilder();
            // Indices run on across all three groups: with two instrument classes and .NET and COM
            // both present, .NET gets 50 and 51 and COM gets 52 and 53. Changing the group order
            // here changes every id.
            var idIndex = PublishedApiIndexBase;

            // CS published specifications
            var iviNetSpecifications = GetIviNetSpecifications(driver);
            foreach (var netSpec in iviNetSpecifications)
            {
                fileContent.Append(
                    GetPublishedApi(
                        idIndex,
                        netSpec.Name,
                        netSpec.Version.Major,
                        netSpec.Version.Minor,
                        "System.Object"));
                idIndex++;
            }

            // COM published specifications
            var iviComSpecifications = GetIviComSpecifications(driver);
            foreach (var iviSpecificationInfo in iviComSpecifications)
            {
                fileContent.Append(
                    GetPublishedApi(
                        idIndex,
                        iviSpecificationInfo.Name,
                        iviSpecificationInfo.Version.Major,
                        iviSpecificationInfo.Version.Minor,
                        "__ComObject"));
                idIndex++;
            }

            // C published specifications
            var iviCSpecifications = GetIviCSpecifications(driver);
            foreach (var spec in iviCSpecifications)
            {
                fileContent.Append(
                    GetPublishedApi(
                        idIndex,
                        spec.Name,
                        spec.Version.Major,
                        spec.Version.Minor,
                        "IntPtr"));
                idIndex++;
            }

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets a Published API.
        /// </summary>
        /// <param name="idIndex">Id index; determines the order of the Published APIs.</param>
        /// <param name="name">Name of the Published API.</param>
        /// <param name="versionMajor">Version of the Published APi.</param>
        /// <param name="versionMinor">VersionMinor of the Published APi.</param>
        /// <param name="type">Type of the Published APi.</param>
        /// <returns>A Published API.</returns>
        public string GetPublishedApi(int idIndex, string name, int versionMajor, int versionMinor, string type)
        {
            // Only name and type are checked for null. The integer arguments are written as they
            // are, including negative values.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            StringBuilder fileContent = new StringBuilder(ConfigStoreXmlFileTemplate.PublishedApi);

            fileContent.Replace("__IdIndex__", idIndex.ToString());
            fileContent.Replace("__Name__", name);
            fileContent.Replace("__VersionMajor__", versionMajor.ToString());
            fileContent.Replace("__VersionMinor__", versionMinor.ToString());
            fileContent.Replace("__Type__", type);

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets the Published API references.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The Published API references.
        /// </returns>
        private string GetPublishedApiRefs(DriverBase driver)
        {
            var fileContent = new StringBuilder();

            // Must start from the same base and walk the .NET, COM and C lists in the same order
            // as GetPublishedApis, so each reference index matches a published API entry.
            var idIndex = PublishedApiIndexBase;

            // CS published specifications

            var iviNetSpecifications = GetIviNetSpecifications(driver);
            foreach (var spec in iviNetSpecifications)
            {
                fileContent.Append(GetPublishedApiRef(idIndex));
                idIndex++;
            }

            // COM published specifications

            var iviComSpecifications = GetIviComSpecifications(driver);
            foreach (var spec in iviComSpecifications)
            {
                fileContent.Append(GetPublishedApiRef(idIndex));
                idIndex++;
            }

            // C published specifications

            var iviCSpecifications = GetIviCSpecifications(driver);
            foreach (var spec in iviCSpecifications)
            {
                fileContent.Append(GetPublishedApiRef(idIndex));
                idIndex++;
            }

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets a Published API reference.
        /// </summary>
        /// <param name="idIndex">Id index; determines the order of the Published APIs.</param>
        /// <returns>A Published API reference.</returns>
        public string GetPublishedApiRef(int idIndex)
        {
            StringBuilder fileContent = new StringBuilder(ConfigStoreXmlFileTemplate.PublishedApiRef);

            fileContent.Replace("__IdIndex__", idIndex.ToString());

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets the physical names assigned to repeated capabilities.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The physical names assigned to repeated capabilities.
        /// </returns>
        private string GetPhysicalNamesAssignedToRepCaps(DriverBase driver)
        {
            var fileContent = new StringBuilder();
            
            // Expand the physical names that are assigned to repeated capabilities.
            // If a physical names appears in more than one repeated capability then
            // it should be qualified with the repeated capability name.
            var physicalNamesAross = new Dictionary<string, int>();
            // Shared by both passes: in the first it receives the existing count, in the second it
            // holds the number of rep caps that yield the name.
            int count;

            foreach (var repCap in driver.RepeatedCapabilities)
            {
                foreach (var physicalName in repCap.ExpandPhysicalNameLists())
                {
                    // Counts every occurrence, so a name repeated inside one rep cap's expansion
                    // also reaches a count above 1 and is qualified.
                    if (physicalNamesAross.TryGetValue(physicalName, out count))
                    {
                        physicalNamesAross[physicalName] = count + 1;
                    }
                    else
                    {
                        physicalNamesAross.Add(physicalName, 1);
                    }
                }
            }

            // Ids run from 100 in the order of the first pass: for rep caps A{"1","2"} and B{"2"},
            // entries get 100 A/1, 101 A/2, 102 B/2, and "2" is qualified in both A and B.
            var idIndex = PhysicalNameIndexBase;
            foreach (var repCap in driver.RepeatedCapabilities)
            {
                foreach (var physicalName in repCap.ExpandPhysicalNameLists())
                {
                    // The first pass visited the same rep caps and expansions, so every name found
                    // here has a count and the indexer cannot miss.
                    count = physicalNamesAross[physicalName];

                    fileContent.Append(
                        GetPhysicalName(
                            idIndex,
                            repCap.Name,
                            physicalName,
                            (count > 1)));

                    idIndex++;
                }
            }

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets a physical name assigned to a repeated capability.
        /// </summary>
        /// <param name="idIndex">Id index; determines the order of the physical
        /// names assigned to repeated capabilities.</param>
        /// <param name="repCapName">Name of the repeated capability.</param>
        /// <param name="instanceName">Physical name.</param>
        /// <param name="qualifyWithRepCapName">If true, the physical name will
        ///  be qualified with the repeated capability name.</param>
        /// <returns>A physical name assigned to a repeated capability.</returns>
        public string GetPhysicalName(int idIndex, string repCapName, string instanceName, bool qualifyWithRepCapName)
        {
            if (repCapName == null)
            {
                throw new ArgumentNullException("repCapName");
            }

            if (instanceName == null)
            {
                throw new ArgumentNullException("instanceName");
            }

            StringBuilder fileContent = new StringBuilder(ConfigStoreXmlFileTemplate.PhysicalName);

            fileContent.Replace("__IdIndex__", idIndex.ToString());
            fileContent.Replace("__RepCap__", repCapName);
            // A qualified name takes the form "RepCap/Name", for example "Channel/1".
            fileContent.Replace("__PhysicalName__", qualifyWithRepCapName ? repCapName + "/" + instanceName : instanceName);

            return fileContent.ToString();
        }

        /// <summary>
        /// Gets a list of IviCS specifications.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>A list of IviCS specifications.</returns>
        private IviSpecificationInfo[] GetIviNetSpecifications(DriverBase driver)
        {
            var iviNetSpecifications = new List<IviSpecificationInfo>();

            foreach (var iviClass in driver.IviInstrumentClasses)
            {
                // The check does not depend on iviClass, so the result is either every instrument
                // class or none, depending on whether IviNet is present.
                if (driver.IviNet != null)
                {
                    iviNetSpecifications.Add(iviClass);
                }
            }

            return iviNetSpecifications.ToArray();
        }

        /// <summary>
        /// Gets a list of IviCOM specifications.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>A list of IviCOM specifications.</returns>
        private IviSpecificationInfo[] GetIviComSpecifications(DriverBase driver)
        {
            var specifications = new List<IviSpecificationInfo>();

            foreach (var iviClass in driver.IviInstrumentClasses)
            {
                if (driver.IviCom != null)
                {
                    specifications.Add(iviClass);
                }
            }

            return specifications.ToArray();
        }

        /// <summary>
        /// Gets a list of IviC specifications;
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>A list of IviC specifications.</returns>
        private IviSpecificationInfo[] GetIviCSpecifications(DriverBase driver)
        {
            var iviCSpecifications = new List<IviSpecificationInfo>();

            foreach (var iviClass in driver.IviInstrumentClasses)
            {
                // Unlike the .NET and COM lists, a class is listed for C only when the C library
                // uses at least one function or attribute from it.
                if (driver.IviC != null && (driver.IviC.Library.IsAnyFunctionOrAttributeFromIviSpecification(iviClass)))
                {
                    iviCSpecifications.Add(iviClass);
                }
            }

            return iviCSpecifications.ToArray();
        }

        /// <summary>
        /// Gets the C prefix.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>
        /// The C prefix.
        /// </returns>
        private string GetC_Prefix(DriverBase driver)
        {
            // Without a C part the prefix is empty.
            if (driver.IviC == null)
            {
                return string.Empty;
            }

            return driver.IviC.Library.Prefix;
        }

        #endregion

        #endregion
    }
}
