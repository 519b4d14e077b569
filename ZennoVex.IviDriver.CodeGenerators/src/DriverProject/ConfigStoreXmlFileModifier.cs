/*
 * Edits an IVI configuration store, held as an XmlDocument, in place. Most methods find one node
 * at a fixed XPath and replace its text, and do nothing if that node is missing. The published-API
 * and physical-name methods search the document for existing entries. They pick a new number one
 * above the highest number already in use, then ask the shared generator for XML text that they
 * append to the parent element's InnerXml. Every public method throws ArgumentNullException for a
 * null argument before it touches the document. Nothing here saves the document; that is left to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using ZennoVex.IviDriver.ObjectModel;

namespace ZennoVex.IviDriver.CodeGenerators.DriverProject
{
    /// <summary>
    /// This class is used to modify the info stored in a config store (IVI.NET or IVI-C)
    /// </summary>
    public class ConfigStoreXmlFileModifier
    {
        /// <summary>
        /// Builds the XML fragment strings that the add methods append. Because those strings are
        /// assigned through InnerXml, they must parse as valid markup inside the parent element, or
        /// XmlException is thrown.
        /// </summary>
        private ConfigStoreXmlFileGenerator generator = new ConfigStoreXmlFileGenerator();

        /// <summary>
        /// Sets the list of supported models
        /// </summary>
        /// <param name="configStore">This is an XML document containing the config store.</param>
        /// <param name="models">The list of supported models.</param>
        public void SetInstrumentModels(XmlDocument configStore, string models)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (models == null) throw new ArgumentNullException("models");

            // The path is absolute, so a store with a different layout is left unchanged and no
            // error is raised.
            XmlElement supportedInstrumentModels = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/SupportedInstrumentModels") as XmlElement;
            if (supportedInstrumentModels != null)
            {
                // InnerText replaces all child content with one text node and stores the string
                // exactly as passed, with no splitting or validation.
                supportedInstrumentModels.InnerText = models;
            }
        }


        public void SetDefaultInstrumentModel(XmlDocument configStore, string model)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (model == null) throw new ArgumentNullException("model");

            // The query selects the Model attribute itself, not an element. A store without that
            // attribute does not get one added.
            XmlAttribute instrumentModel = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/VisaResourceDescriptor/Simulation/@Model") as XmlAttribute;
            if (instrumentModel != null)
            {
                // On an XmlAttribute, setting InnerText sets the attribute's value.
                instrumentModel.InnerText = model;
            }
        }


        /// <summary>
        /// Sets the name of the software module
        /// </summary>
        public void SetSoftwareModuleName(XmlDocument configStore, string name)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (name == null) throw new ArgumentNullException("name");

            // Like the other setters, this reports nothing when the node is absent, so the caller
            // cannot tell whether the name was written.
            XmlElement swModuleName = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/SoftwareModuleName") as XmlElement;
            if (swModuleName != null)
            {
                swModuleName.InnerText = name;
            }
        }


        /// <summary>
        /// Sets the description of the software module
        /// </summary>
        public void SetSoftwareModuleDescription(XmlDocument configStore, string description)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (description == null) throw new ArgumentNullException("description");

            XmlElement swModuleDescription = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/SoftwareModuleDescription") as XmlElement;
            if (swModuleDescription != null)
            {
                swModuleDescription.InnerText = description;
            }
        }
        

        /// <summary>
        /// Sets the ProgID of the driver
        /// </summary>
        public void SetProgId(XmlDocument configStore, string progId)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (progId == null) throw new ArgumentNullException("progId");

            // The ProgramId element's text is overwritten as given; the format of the ProgID is
            // not checked.
            XmlElement programId = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/ProgramId") as XmlElement;
            if (programId != null)
            {
                programId.InnerText = progId;
            }
        }


        /// <summary>
        /// Sets the prefix used for calling functions in the driver
        /// </summary>
        public void SetPrefix(XmlDocument configStore, string prefix)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (prefix == null) throw new ArgumentNullException("prefix");

            XmlElement driverPrefix = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/DriverPrefix") as XmlElement;
            if (driverPrefix != null)
            {
                driverPrefix.InnerText = prefix;
            }
        }


        /// <summary>
        /// Sets the 32-bit module path
        /// </summary>
        public void SetModulePath32(XmlDocument configStore, string modulePath)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (modulePath == null) throw new ArgumentNullException("modulePath");

            // Path32 and Path64 are separate elements under ModulePaths, so each must be set
            // through its own method.
            XmlElement modulePath32 = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/ModulePaths/Path32") as XmlElement;
            if (modulePath32 != null)
            {
                modulePath32.InnerText = modulePath;
            }
        }


        /// <summary>
        /// Sets the 64-bit module path
        /// </summary>
        public void SetModulePath64(XmlDocument configStore, string modulePath)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (modulePath == null) throw new ArgumentNullException("modulePath");

            XmlElement modulePath64 = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/Paths/ModulePaths/Path64") as XmlElement;
            if (modulePath64 != null)
            {
                modulePath64.InnerText = modulePath;
            }
        }


        /// <summary>
        /// Adds a published API
        /// </summary>
        public void AddIviComPublishedApi(XmlDocument configStore, IviSpecificationInfo instrClass)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (instrClass == null) throw new ArgumentNullException("instrClass");

            // The COM prefix constant becomes the Type attribute in the lookup and is also passed
            // to the generator. The IVI-C variant differs only in this constant, and both kinds
            // live under the same DotNetInstrumentDriver/PublishedAPI element.
            AddIviDriverPublishedApi(configStore, instrClass, ConfigStoreXmlFileGenerator.ComIviDriverSpecificationPrefix);
        }


        /// <summary>
        /// Adds a published API
        /// </summary>
        public void AddIviCPublishedApi(XmlDocument configStore, IviSpecificationInfo instrClass)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (instrClass == null) throw new ArgumentNullException("instrClass");

            AddIviDriverPublishedApi(configStore, instrClass, ConfigStoreXmlFileGenerator.CIviDriverSpecificationPrefix);
        }


        /// <summary>
        /// Removes a published API
        /// </summary>
        public void RemoveIviComPublishedApi(XmlDocument configStore, IviSpecificationInfo instrClass)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (instrClass == null) throw new ArgumentNullException("instrClass");

            // Removal only deletes the InstrumentDriverRef that points at the matching
            // specification's alias. The Specification element stays in PublishedAPI, so a later
            // add with the same name, version and type finds it and reuses its alias.
            RemoveIviDriverPublishedApi(configStore, instrClass, ConfigStoreXmlFileGenerator.ComIviDriverSpecificationPrefix);
        }


        /// <summary>
        /// Removes a published API
        /// </summary>
        public void RemoveIviCPublishedApi(XmlDocument configStore, IviSpecificationInfo instrClass)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (instrClass == null) throw new ArgumentNullException("instrClass");

            RemoveIviDriverPublishedApi(configStore, instrClass, ConfigStoreXmlFileGenerator.CIviDriverSpecificationPrefix);
        }


        /// <summary>
        /// Adds physical names
        /// </summary>
        public void AddPhysicalNames(XmlDocument configStore, string repCapName, string[] physicalNames)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (repCapName == null) throw new ArgumentNullException("repCapName");
            if (physicalNames == null) throw new ArgumentNullException("physicalNames");

            // Names are handled one at a time. When a later name checks for conflicts and chooses
            // its number, it sees the entries already appended for earlier names in the same
            // array.
            foreach (var item in physicalNames)
            {
                // If the PhysicalNames element is missing, the name is skipped without error.
                XmlElement configStoreInitValues = configStore.SelectSingleNode("/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames") as XmlElement;
                if (configStoreInitValues != null)
                {
                    bool physicalNameConflict = false;
                    // Looks for an existing entry whose Name exactly equals the new name, meaning
                    // one that has not been qualified yet.
                    XmlElement conflictingPhysicalName = configStoreInitValues.SelectSingleNode(string.Format("IviPhysicalName[Name/text() = '{0}']", item)) as XmlElement;
                    if (conflictingPhysicalName != null)
                    {
                        // The existing entry is qualified as its own PrefixedName plus "::" plus
                        // the name. For example, Name "Ch1" with PrefixedName "Channel" becomes
                        // "Channel::Ch1". The new entry is then also generated as conflicting.
                        UpdatePrefixedName(conflictingPhysicalName, item, true);
                        physicalNameConflict = true;
                    }
                    else
                    {
                        // No bare match was found, so this checks for entries already qualified as
                        // "...::name". If any exist, the new entry is generated as conflicting
                        // too.
                        XmlElement[] conflictingPhysicalNames = FindConflictingPhysicalNames(configStore, item);
                        physicalNameConflict = (conflictingPhysicalNames.Length > 0);
                    }

                    // The number is one above the highest already in use, with a minimum of 100.
                    int internalNameNumber = FindUnusedInternalPhysicalName(configStore);
                    string text = generator.GetPhysicalName(internalNameNumber, repCapName, item, physicalNameConflict);
                    // Setting InnerXml removes and reparses all children of PhysicalNames. Any
                    // XmlElement references to the old children that are held elsewhere then point
                    // at detached nodes.
                    configStoreInitValues.InnerXml = configStoreInitValues.InnerXml + Environment.NewLine + text;
                }
            }
        }


        /// <summary>
        /// Removes physical names
        /// </summary>
        public void RemovePhysicalNames(XmlDocument configStore, string repCapName, string[] physicalNames)
        {
            if (configStore == null) throw new ArgumentNullException("configStore");
            if (repCapName == null) throw new ArgumentNullException("repCapName");
            if (physicalNames == null) throw new ArgumentNullException("physicalNames");

            foreach (var item in physicalNames)
            {
                //
                // Start by trying to find the unprefixed name (there is only one)
                //
                XmlElement physicalName = configStore.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames/IviPhysicalName/Name[text() = '{1}']",
                    repCapName, item)) as XmlElement;
                // The match above uses the name text alone. Name's parent is the IviPhysicalName
                // entry, and that entry's parent is PhysicalNames, so the whole entry is removed.
                if (physicalName != null)
                {
                    physicalName.ParentNode.ParentNode.RemoveChild(physicalName.ParentNode);
                }
                else
                {
                    //
                    // If that doesn't work, then find the prefixed name (if there are any)
                    //
                    physicalName = configStore.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames/IviPhysicalName/Name[text()='{0}/{1}']/../PrefixedName[text()='{0}']", repCapName, item)) as XmlElement;
                    // Matches an entry whose Name is repCapName + "/" + name and whose
                    // PrefixedName is repCapName. For example, repCapName "Channel" and name "Ch1"
                    // match Name "Channel/Ch1" with PrefixedName "Channel".
                    if (physicalName != null)
                    {
                        //
                        // Now remove the prefixed entry
                        //
                        physicalName.ParentNode.ParentNode.RemoveChild(physicalName.ParentNode);
                        // After the removal, this looks for the qualified entries that are still
                        // left for the same name.
                        XmlElement[] physicalNamesXml = FindConflictingPhysicalNames(configStore, item);
                        // If exactly one remains, its Name is reset to the bare name, for example
                        // "Other::Ch1" becomes "Ch1". If none or several remain, they are left as
                        // they are.
                        if (physicalNamesXml.Length == 1)
                        {
                            UpdatePrefixedName(physicalNamesXml[0], item, false);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// When addName is true, Name becomes PrefixedName + "::" + newPrefixedName; otherwise it
        /// becomes newPrefixedName alone. If either child element is missing, the entry is left
        /// unchanged. Despite its name, newPrefixedName carries the bare physical name.
        /// </summary>
        private void UpdatePrefixedName(XmlElement physicalName, string newPrefixedName, bool addName)
        {
            XmlElement name = physicalName.SelectSingleNode("Name") as XmlElement;
            XmlElement prefixedName = physicalName.SelectSingleNode("PrefixedName") as XmlElement;
            if ((name != null) && (prefixedName != null))
            {
                name.InnerText = (addName) ? prefixedName.InnerText + "::" + newPrefixedName : newPrefixedName;
            }
        }


        /// <summary>
        /// Returns every IviPhysicalName whose Name ends with "::" plus the name, or an empty array
        /// if there are none. An entry whose Name equals the name exactly is not included.
        /// </summary>
        private XmlElement[] FindConflictingPhysicalNames(XmlDocument configStore, string internalName)
        {
            List<XmlElement> foundPhysicalNames = new List<XmlElement>();

            foreach (XmlElement item in configStore.SelectNodes("/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames/IviPhysicalName"))
            {
                XmlElement nameElement = item.SelectSingleNode("Name") as XmlElement;
                // An entry without a Name child is skipped rather than causing an error.
                if ((nameElement != null) && (nameElement.InnerText.EndsWith("::" + internalName)))
                {
                    foundPhysicalNames.Add(item);
                }
            }
            return foundPhysicalNames.ToArray();
        }


        /// <summary>
        /// Adds a published API
        /// </summary>
        private void AddIviDriverPublishedApi(XmlDocument driverSetupFile, IviSpecificationInfo instrClass, string specPrefix)
        {
            int newSpecNumber;

            //
            // First try to find the standard and identical specification...
            //
            XmlElement specification = driverSetupFile.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/PublishedAPI/Specification[@Name='{0}'][@MajorVersion='{1}'][@MinorVersion='{2}'][@Type='{3}']", instrClass.Name, instrClass.Version.Major, instrClass.Version.Minor, specPrefix)) as XmlElement;
            // The lookup above must match all four attributes, Name, MajorVersion, MinorVersion
            // and Type, for an existing specification to be reused. A different minor version
            // therefore counts as a new specification.
            if (specification == null)
            {
                //
                // ..if that wasn't found, then find a new unused alias number
                //
                newSpecNumber = FindUnusedAliasNumber(driverSetupFile);

                // If PublishedAPI is missing, nothing is appended. Specification then stays null,
                // so no reference is added below either.
                specification = driverSetupFile.SelectSingleNode("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/PublishedAPI") as XmlElement;
                // Appending through InnerXml reparses the whole PublishedAPI content, so the new
                // Specification is found again with the same attribute query rather than taken
                // from the append. If the generated fragment does not carry those attribute
                // values, specification ends up null and no reference is added.
                if (specification != null)
                {
                    //
                    // Finally, add a new specification node ...
                    //
                    specification.InnerXml += generator.GetPublishedApi(newSpecNumber, instrClass.Name, instrClass.Version.Major, instrClass.Version.Minor, specPrefix);

                    //
                    // ... and try to find it once more
                    //
                    specification = driverSetupFile.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/PublishedAPI/Specification[@Name='{0}'][@MajorVersion='{1}'][@MinorVersion='{2}'][@Type='{3}']", instrClass.Name, instrClass.Version.Major, instrClass.Version.Minor, specPrefix)) as XmlElement;
                }
            }
            else
            {
                //
                // There already is an existing standard specification, so use that one's alias for the reference added below
                //
                string alias = specification.GetAttribute("Alias");
                // Reuses the existing number from the alias; for example, an alias "A51" gives 51.
                newSpecNumber = GetSpecNumberFromAlias(alias);
            }

            // A reference is appended each time this runs. No check is made for an existing
            // InstrumentDriverRef with the same alias.
            if (specification != null)
            {
                //
                // ...and add a reference in the InstrumentDriver element, so the class is found by the driver
                //
                XmlElement instrumentDriver = driverSetupFile.SelectSingleNode("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/InstrumentDriver") as XmlElement;
                if (instrumentDriver != null)
                {
                    // The reference is built from the number alone, so it ties to the
                    // Specification only through the alias that the generator derives from that
                    // number.
                    instrumentDriver.InnerXml += generator.GetPublishedApiRef(newSpecNumber);
                }
            }
        }


        /// <summary>
        /// Removes a published API
        /// </summary>
        private void RemoveIviDriverPublishedApi(XmlDocument driverSetupFile, IviSpecificationInfo instrClass, string specPrefix)
        {
            //
            // Try to find the standard specification
            //
            XmlElement specification = driverSetupFile.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/PublishedAPI/Specification[@Name='{0}'][@MajorVersion='{1}'][@MinorVersion='{2}'][@Type='{3}']", instrClass.Name, instrClass.Version.Major, instrClass.Version.Minor, specPrefix)) as XmlElement;
            // If no specification matches all four attributes, the document is left unchanged.
            if (specification != null)
            {
                //
                // And remove the reference in the InstrumentDriver element, since the class is no longer part of the driver
                //
                string alias = specification.GetAttribute("Alias");
                // Only the first InstrumentDriverRef carrying that alias is removed.
                XmlElement instrumentDriverRef = driverSetupFile.SelectSingleNode(string.Format("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/InstrumentDriver/InstrumentDriverRef[@Alias='{0}']", alias)) as XmlElement;
                if (instrumentDriverRef != null)
                {
                    instrumentDriverRef.ParentNode.RemoveChild(instrumentDriverRef);
                }
            }
        }


        /// <summary>
        /// Returns one above the highest alias number in use, with a minimum of 50, and does not
        /// fill gaps. For example, aliases numbered 50 and 53 give 54, and an empty PublishedAPI
        /// gives 50. An alias that is not one character followed by an integer makes the parse
        /// throw, which stops the add.
        /// </summary>
        private int FindUnusedAliasNumber(XmlDocument configDoc)
        {
            //
            // Get the used aliaes
            //
            int maxUsedAliasNumber = 49;
            foreach (XmlElement spec in configDoc.SelectNodes("/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/PublishedAPI/Specification"))
            {
                string alias = spec.GetAttribute("Alias");
                int aliasNumber = GetSpecNumberFromAlias(alias);
                if (aliasNumber > maxUsedAliasNumber)
                {
                    maxUsedAliasNumber = aliasNumber;
                }
            }

            //
            // Find the first unused alias
            //
            return maxUsedAliasNumber + 1;
        }


        /// <summary>
        /// Works the same way for physical names, starting at 100. With no entries it returns 100;
        /// with entries numbered 100 and 104 it returns 105. It reads the Alias attribute of each
        /// IviPhysicalName.
        /// </summary>
        private int FindUnusedInternalPhysicalName(XmlDocument configStore)
        {
            //
            // Get the used aliaes
            //
            int maxUsedPhysicalNameNumber = 99;
            foreach (XmlElement spec in configStore.SelectNodes("/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames/IviPhysicalName"))
            {
                string alias = spec.GetAttribute("Alias");
                int physicalNameNumber = GetSpecNumberFromAlias(alias);
                if (physicalNameNumber > maxUsedPhysicalNameNumber)
                {
                    maxUsedPhysicalNameNumber = physicalNameNumber;
                }
            }

            //
            // Find the first unused name
            //
            return maxUsedPhysicalNameNumber + 1;
        }


        /// <summary>
        /// Drops the first character and parses the rest as an integer, so "A7" gives 7. int.Parse
        /// throws FormatException for a non-numeric rest and OverflowException for a value above
        /// Int32.MaxValue.
        /// </summary>
        private int GetSpecNumberFromAlias(string alias)
        {
            return int.Parse(alias.Substring(1));
        }
    }
}
