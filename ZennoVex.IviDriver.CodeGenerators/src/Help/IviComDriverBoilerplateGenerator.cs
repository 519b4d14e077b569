/*
 * Fills HTML help-page templates for an IVI-COM driver. Each page's template text is copied into a
 * StringBuilder, and placeholder tokens are replaced with values read from a DriverBase model.
 * Each public page method checks its arguments and then runs the header, footer and general
 * replacements, in that order, before any page-specific list. List sections are built by looping
 * over a model collection and joining one filled template fragment per item. ReplaceGeneral is the
 * shared step: it substitutes driver, version and instrument-class values, and it builds the
 * command-reference, repeated-capability and capability-group tables only when the page text holds
 * their placeholder. Binary files come back from the template without any replacement.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Text;
using ZennoVex.IviDriver.CodeGenerators.Templates;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generates the Driver Boilerplate for an <see cref="DriverBase">IVI-COM Driver</see>
    /// </summary>
    public partial class IviComDriverBoilerplateGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Constructs the Driver Boilerplate generator.
        /// </summary>
        /// <param name="template">The template to use for generation.</param>
        public IviComDriverBoilerplateGenerator(IviComDriverHtmlTemplate template) : base(template)
        {
        }

        /// <summary>
        /// Gets a copy of the binary file.
        /// </summary>
        /// <param name="name">
        /// Name of the file to return.  If the file exists in multiple locations, use the file path to
        /// differentiate these.
        /// </param>
        /// <returns>
        /// A byte array of the binary file contents.
        /// </returns>
        public byte[] GetBinaryFileContent(string name)
        {
            // A null name and an empty name are handled alike: both throw ArgumentNullException,
            // carrying the file-name resource as the parameter name.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(Resources.FileNameArgumentName);
            }
            // Binary content is passed straight through from the template, because placeholder
            // replacement applies only to HTML text.
            return Template.GetBinaryTemplate(name);
        }

        /// <summary>
        /// Gets the replaced <paramref name="name">HTML file</paramref>.
        /// </summary>
        /// <param name="name">
        /// Name of the HTML file to return.  If the file exists in multiple locations, use the file path to
        /// differentiate these.
        /// </param>
        /// <param name="driver"></param>
        /// <returns>
        /// The file contents with all the placeholders replaced with their final values.
        /// </returns>
        public string GetHtmlFileContent(string name, DriverBase driver)
        {
            // Both arguments are checked before the template is read, so a bad driver never causes
            // a template lookup.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(Resources.FileNameArgumentName);
            }

            if (driver == null)
            {
                throw new ArgumentNullException(Resources.DriverArgumentName);
            }

            // The template string is copied into a new builder, so the replacements below change
            // only this page's copy and never the template text.
            StringBuilder html = new StringBuilder(Template.GetHtmlTemplate(name));

            // ReplaceGeneral runs after the header and footer, so it also reaches any general
            // placeholders that those two replacements inserted.
            ReplaceHeader(driver, html);
            ReplaceFooter(driver, html);

            ReplaceGeneral(driver, html);
            
            return html.ToString();
        }

        /// <summary>
        /// Gets the replaced <see cref="HelpFileContent.IviComHierarchyFileContent">IVI-COM Hierarchy HTML page</see>.
        /// </summary>
        /// <param name="driver"></param>
        /// <returns>The file contents with all the placeholders replaced with their final values.</returns>
        public string GetIviComHierarchy(DriverBase driver)
        {
            // A null driver is rejected here with an ArgumentException whose text is the driver
            // argument resource, before any template content is copied.
            if (driver == null)
            {
                throw new ArgumentException(Resources.DriverArgumentName);
            }

            // Starts from the hierarchy page template; the root-interface list is filled in only
            // after the shared replacements are done.
            StringBuilder html = new StringBuilder(Template.IviComHierarchyFileContent);

            ReplaceHeader(driver, html);
            ReplaceFooter(driver, html);

            ReplaceGeneral(driver, html);

            // If building the root-interface list throws, the exception is discarded and the page
            // is returned with that placeholder still in it. Errors from ReplaceGeneral are
            // outside this block and still propagate.
            try
            {
                html.Replace(Resources.IviComHierarchyRootInterfacesPlaceholder, GetIviComHierarchyRootInterfaces(driver));
            }
            catch
            {
            }

            return html.ToString();
        }

        /// <summary>
        /// Gets the root interfaces for an IVI-COM hierarchy.
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetIviComHierarchyRootInterfaces(DriverBase driver)
        {
            // Entries are appended in a fixed order: the driver's own root interface, the root of
            // the referenced IviDriver library, each other instrument class's root, and finally
            // the LXI sync root. Example: a driver whose classes are the IviDriver class and one
            // other class, with no LXI data, yields three entries.
            StringBuilder rootInterfaces = new StringBuilder();

            rootInterfaces.Append(GetIviComHierarchyRootInterface(driver.IviCom.TypeLib.RootInterface));
            // The referenced library is looked up by name. If the lookup fails, the exception ends
            // the whole list, and GetIviComHierarchy discards it.
            rootInterfaces.Append(GetIviComHierarchyRootInterface(driver.IviCom.TypeLib.ReferencedTypeLibraries[Constants.IviDriverLibraryName].RootInterface));

            foreach (IviInstrumentClassInfo instrumentClass in driver.IviInstrumentClasses)
            {
                // Classes whose type library is the IviDriver library are skipped because that
                // library's root was already appended just above; without this check it would
                // appear twice.
                if (instrumentClass.IviCom.TypeLibName != Constants.IviDriverLibraryName)
                {
                    rootInterfaces.Append(GetIviComHierarchyRootInterface(instrumentClass.IviCom.RootInterface));
                }
            }

            // With no LXI data, no sync entry is added. Otherwise an entry is added only for
            // compliance levels 2.0 and 1.4; any other level adds nothing.
            if (driver.Lxi != null)
            {
                if ((driver.Lxi.ComplianceLevel == LxiComplianceLevel.TwoPointZero) ||
                    (driver.Lxi.ComplianceLevel == LxiComplianceLevel.OnePointFour))
                {
                    rootInterfaces.Append(GetIviComHierarchyRootInterface(driver.Lxi.IviLxiSync.IviCom.RootInterface));
                }
            }

            return rootInterfaces.ToString();
        }

        /// <summary>
        /// Gets a single root interface for an IVI-COM hierarchy.
        /// </summary>
        /// <param name="rootInterface"></param>
        /// <returns></returns>
        private string GetIviComHierarchyRootInterface(IviComInterface rootInterface)
        {
            // Each call starts from a fresh copy of the single-interface fragment, so the name and
            // link of one entry never leak into another.
            StringBuilder rootInterfaces = new StringBuilder(Template.IviComHierarchyRootInterface);

            rootInterfaces.Replace(Resources.InterfaceNamePlaceholder, rootInterface.Name);
            // The name and link both come from the same interface object, so the visible text and
            // its target stay matched.
            rootInterfaces.Replace(Resources.InterfaceLinkPlaceholder, GetLink(rootInterface));

            return rootInterfaces.ToString();
        }

        /// <summary>
        /// Gets the replaced <see cref="HelpFileContent.IviComFlatFileContent">IVI-COM Flat Reference HTML page</see>.
        /// </summary>
        /// <param name="driver">The driver to use to perform the content replacement.</param>
        /// <returns>
        /// The file contents with all the placeholders replaced with their final values.
        /// </returns>
        public string GetIviComFlat(DriverBase driver)
        {
            // Null check matching GetIviComHierarchy: an ArgumentException is raised before any
            // template copy is made.
            if (driver == null)
            {
                throw new ArgumentException(Resources.DriverArgumentName);
            }

            StringBuilder html = new StringBuilder(Template.IviComFlatFileContent);

            ReplaceHeader(driver, html);
            ReplaceFooter(driver, html);

            ReplaceGeneral(driver, html);

            // As on the hierarchy page, a failure while building the namespace list is discarded
            // and leaves the namespaces placeholder unreplaced.
            try
            {
                html.Replace(Resources.IviComFlatNamespacesPlaceholder, GetIviComFlatNamespaces(driver));
            }
            catch
            {
            }

            return html.ToString();
        }

        /// <summary>
        /// Gets the replaced namespaces for the IVI-COM flat file contents.
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetIviComFlatNamespaces(DriverBase driver)
        {
            // Follows the same order and filters as GetIviComHierarchyRootInterfaces, but lists
            // type libraries instead of root interfaces.
            StringBuilder namespaces = new StringBuilder();

            namespaces.Append(GetIviComFlatNamespace(driver.IviCom.TypeLib));
            namespaces.Append(GetIviComFlatNamespace(driver.IviCom.TypeLib.ReferencedTypeLibraries[Constants.IviDriverLibraryName]));

            foreach (IviInstrumentClassInfo instrumentClass in driver.IviInstrumentClasses)
            {
                if (instrumentClass.IviCom.TypeLibName != Constants.IviDriverLibraryName)
                {
                    // The root interface is cast to IviComInterface to reach its
                    // ParentTypeLibrary. The namespace shown for a class is therefore the library
                    // that owns its root interface, and the cast throws if the root is another
                    // type.
                    namespaces.Append(GetIviComFlatNamespace((((IviComInterface) instrumentClass.IviCom.RootInterface).ParentTypeLibrary)));
                }
            }

            if (driver.Lxi != null)
            {
                if ((driver.Lxi.ComplianceLevel == LxiComplianceLevel.TwoPointZero) ||
                    (driver.Lxi.ComplianceLevel == LxiComplianceLevel.OnePointFour))
                {
                    // Same cast for the LXI sync root; this is reached only for compliance levels
                    // 2.0 and 1.4.
                    namespaces.Append(GetIviComFlatNamespace(((IviComInterface)driver.Lxi.IviLxiSync.IviCom.RootInterface).ParentTypeLibrary));
                }
            }

            return namespaces.ToString();
        }

        /// <summary>
        /// Gets a single namespace for the IVI-COM flat file contents.
        /// </summary>
        /// <param name="namespace"></param>
        /// <returns></returns>
        private string GetIviComFlatNamespace(IviComTypeLibrary @namespace)
        {
            // The parameter uses the verbatim identifier @namespace because namespace is a C#
            // keyword.
            StringBuilder flatNamespace = new StringBuilder(Template.IviComFlatNamespace);

            flatNamespace.Replace(Resources.NamespaceNamePlaceholder, @namespace.Namespace);
            flatNamespace.Replace(Resources.NamespaceLinkPlaceholder, GetLink(@namespace));

            return flatNamespace.ToString();
        }

        #region General

        /// <summary>
        /// Performs the general replacements for aspects not particular to a certain page.
        /// </summary>
        /// <param name="driver">The driver from which to gather the values.</param>
        /// <param name="html"></param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private void ReplaceGeneral(DriverBase driver, StringBuilder html)
        {
            // With IVI-C data present, the installation section and the prefix placeholders are
            // filled. Example: prefix "Ab" gives "Ab", "AB" and "ab".
            if (driver.IviC != null)
            {
                html.Replace(Resources.InstallationIviCFilesPlaceholder, Template.InstallationIviCFiles);
                html.Replace(Resources.IviCPrefixPlaceholder, driver.IviC.Library.Prefix);
                html.Replace(Resources.IviCPrefixUppercasePlaceholder, driver.IviC.Library.Prefix.ToUpper());
                html.Replace(Resources.IviCPrefixLowercasePlaceholder, driver.IviC.Library.Prefix.ToLower());
            }
            else
            {
                // Without IVI-C data, only the installation section is blanked; the prefix
                // placeholders are left as they are.
                html.Replace(Resources.InstallationIviCFilesPlaceholder, string.Empty);
            }
            
            html.Replace(Resources.CopyrightPlaceholder, driver.Copyright);
            html.Replace(Resources.DriverNamePlaceholder, driver.ProjectName);
            // Only the file name without its extension goes into the page; for example "Lib.dll"
            // becomes "Lib".
            html.Replace(Resources.AssemblyNamePlaceholder, System.IO.Path.GetFileNameWithoutExtension(driver.IviCom.TypeLib.AssemblyFileName));
            html.Replace(Resources.VsDotNetProjectNamePlaceholder, System.IO.Path.GetFileNameWithoutExtension(driver.IviCom.TypeLib.FileName));
            html.Replace(Resources.IviComNamespacePlaceholder, driver.IviCom.TypeLib.Namespace);
            html.Replace(Resources.VendorPlaceholder, driver.DriverVendor);
            html.Replace(Resources.DriverDescriptionPlaceholder, driver.IviCom.Description);
            // The simulates placeholder is filled with the project name, the same value used for
            // the driver name.
            html.Replace(Resources.SimulatesPlaceholder, driver.ProjectName);
            html.Replace(Resources.DefaultInstrumentModelPlaceholder, driver.DefaultInstrumentModel);
            html.Replace(Resources.VersionMajorMinorPlaceholder, string.Format("{0}.{1}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor));
            html.Replace(Resources.VersionMajorMinorBuildPlaceholder, string.Format("{0}.{1}.{2}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor, driver.IviCom.Version.Build));
            html.Replace(Resources.VersionMajorMinorBuildRevisionPlaceholder, string.Format("{0}.{1}.{2}.{3}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor, driver.IviCom.Version.Build, driver.IviCom.Version.Revision));
            html.Replace(Resources.VersionMajorPlaceholder, driver.IviCom.Version.Major.ToString());
            html.Replace(Resources.VersionMinorPlaceholder, driver.IviCom.Version.Minor.ToString());
            // Each storage separator in the supported-models string is swapped for the display
            // separator before insertion.
            html.Replace(Resources.ModelsPlaceholder, driver.SupportedModels.Replace(Resources.SupportedModelsSeparator, Resources.SupportedModelsDisplaySeparator));
            // Each check copies the whole buffer into a string. The checks let a page that lacks a
            // table placeholder skip building that table entirely.
            if (html.ToString().Contains(Resources.IviComCommandValuesPlaceholder))
            {
                html.Replace(Resources.IviComCommandValuesPlaceholder, GetIviComCommandReferenceValues(driver));
            }
            if (html.ToString().Contains(Resources.AccessingRepCapsTableNamesPlaceholder))
            {
                html.Replace(Resources.AccessingRepCapsTableNamesPlaceholder, GetAccessingRepCapsTableNames(driver));
            }
            if (html.ToString().Contains(Resources.IviComAccessingRepCapsRepCapDetailsTablePlaceholder))
            {
                html.Replace(Resources.IviComAccessingRepCapsRepCapDetailsTablePlaceholder, GetIviComAccessingRepCapsRepCapDetailsTable(driver));
            }
            if (html.ToString().Contains(Resources.IviCAccessingRepCapsRepCapDetailsTablePlaceholder))
            {
                html.Replace(Resources.IviCAccessingRepCapsRepCapDetailsTablePlaceholder, GetIviCAccessingRepCapsRepCapDetailsTable(driver));
            }

            // The default instrument class decides the compliance wording: class-compliant text
            // when a class exists, custom-driver text when it does not. In each case the IVI-C
            // variant is picked when IVI-C data is present.
            IviInstrumentClassInfo instrumentClass = driver.GetDefaultInstrumentClass();
            if (instrumentClass != null)
            {
                if (driver.IviC != null)
                {
                    html.Replace(Resources.ComplianceNamePlaceholder, Template.ComplianceNameIviComAndIviCSpecificDriver);
                }
                else
                {
                    html.Replace(Resources.ComplianceNamePlaceholder, Template.ComplianceNameIviComSpecificDriver);
                }
                html.Replace(Resources.InstrumentClassNamePlaceholder, instrumentClass.Name);
                html.Replace(Resources.InstrumentClassNameUpperCasePlaceholder, instrumentClass.Name.ToUpper());
                html.Replace(Resources.InstrumentClassNameLowerCasePlaceholder, instrumentClass.Name.ToLower());
                html.Replace(Resources.InstrumentClassVersionPlaceholder, string.Format("{0}.{1}", instrumentClass.Version.Major, instrumentClass.Version.Minor));

                // The capability-group list is built only when a default class exists and the page
                // contains its placeholder.
                if (html.ToString().Contains(Resources.SupportedGroupCapabilitesListPlaceholder))
                {
                    html.Replace(Resources.SupportedGroupCapabilitesListPlaceholder, GetSupportedGroupCapabilitesList(driver, instrumentClass));
                }
            }
            else
            {
                // With no default class, the class name becomes a fixed resource text. The
                // upper-case, lower-case, version and group-list placeholders are not replaced on
                // this path.
                html.Replace(Resources.InstrumentClassNamePlaceholder, Resources.InstrumentClassName);
                if (driver.IviC != null)
                {
                    html.Replace(Resources.ComplianceNamePlaceholder, Template.ComplianceNameIviComAndIviCCustomSpecificDriver);
                }
                else
                {
                    html.Replace(Resources.ComplianceNamePlaceholder, Template.ComplianceNameIviComCustomSpecificDriver);
                }
            }
        }

        /// <summary>
        /// Gets the supported group capabilities for an IVI-Com and IVI-Com instrument class.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="instrumentClass"></param>
        /// <returns></returns>
        private string GetSupportedGroupCapabilitesList(DriverBase driver, IviInstrumentClassInfo instrumentClass)
        {
            StringBuilder list = new StringBuilder();

            // One entry is produced per capability group, in the class's own order; an empty group
            // collection yields an empty string.
            foreach (CapabilityGroup g in instrumentClass.CapabilityGroups)
            {
                list.Append(GetSupportedGroupCapabilityListEntry(driver, instrumentClass, g));
            }

            return list.ToString();
        }

        /// <summary>
        /// Gets a specific group capability list entry.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="instrumentClass"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        private string GetSupportedGroupCapabilityListEntry(DriverBase driver, IviInstrumentClassInfo instrumentClass, CapabilityGroup group)
        {
            StringBuilder entry = new StringBuilder(Template.SupportedGroupCapabilityListEntry);

            entry.Replace(Resources.CapabilityNamePlaceholder, group.Name);
            entry.Replace(Resources.DescriptionPlaceholder, group.Description);
            // IsSupported chooses between the template's supported and not-supported fragments; no
            // other state is shown.
            entry.Replace(Resources.SupportedPlaceholder, group.IsSupported ? Template.SupportedGroupCapabilityListEntrySupported : Template.SupportedGroupCapabilityListEntryNotSupported);

            return entry.ToString();
        }

        /// <summary>
        /// Gets the accessing rep caps table names.
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetAccessingRepCapsTableNames(DriverBase driver)
        {
            StringBuilder tableNames = new StringBuilder();

            // One list item per repeated capability, in the driver's order; with no repeated
            // capabilities the placeholder becomes empty.
            foreach (RepeatedCapability repCap in driver.RepeatedCapabilities)
            {
                tableNames.Append(GetAccessingRepCapsTableName(driver, repCap));
            }

            return tableNames.ToString();
        }

        /// <summary>
        /// Gets a single accessing rep caps table entry.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="repCap"></param>
        /// <returns></returns>
        private string GetAccessingRepCapsTableName(DriverBase driver, RepeatedCapability repCap)
        {
            StringBuilder tableName = new StringBuilder(Template.AccessingRepCapsRepCapListItem);
            // The list item shows the repeated capability's name as qualified through the driver,
            // the same value the detail tables use.
            tableName.Replace(Resources.RepCapNamePlaceholder, GetRepCapQualifiedNameFromDriver(driver, repCap));
            return tableName.ToString();
        }

        /// <summary>
        /// Gets the IVI-COM namespace rep caps table
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetIviComAccessingRepCapsRepCapDetailsTable(DriverBase driver)
        {
            StringBuilder table = new StringBuilder();

            foreach (RepeatedCapability repCap in driver.RepeatedCapabilities)
            {
                // Rows come in the same order as the names list, so each table row lines up with
                // its list item.
                table.Append(GetIviComAccessingRepCapsRepCapDetailsTableRow(driver, repCap));
            }

            return table.ToString();
        }

        /// <summary>
        /// Gets a single row of the IVI-COM namespace rep caps table
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="repCap"></param>
        /// <returns></returns>
        private string GetIviComAccessingRepCapsRepCapDetailsTableRow(DriverBase driver, RepeatedCapability repCap)
        {
            // A row combines the qualified name, an anchor, the dynamic flag text, the IVI-COM
            // style text and the physical names.
            StringBuilder row = new StringBuilder(Template.IviComAccessingRepCapsRepCapDetailsTableRow);

            row.Replace(Resources.RepCapNamePlaceholder, GetRepCapQualifiedNameFromDriver(driver, repCap));
            row.Replace(Resources.RepCapAnchorPlaceholder, GetRepCapAnchorFromDriver(driver, repCap));
            row.Replace(Resources.RepCapDynamicPlaceholder, GetAccessingRepCapsRepCapDynamic(repCap));
            row.Replace(Resources.IviComRepCapStylePlaceholder, GetIviComStyle(repCap));
            row.Replace(Resources.RepCapProgrammaticNamesPlaceholder, GetProgrammaticNames(repCap));

            return row.ToString();
        }

        /// <summary>
        /// Gets the IVI-C namespace rep caps table
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetIviCAccessingRepCapsRepCapDetailsTable(DriverBase driver)
        {
            StringBuilder table = new StringBuilder();

            foreach (RepeatedCapability repCap in driver.RepeatedCapabilities)
            {
                table.Append(GetIviCAccessingRepCapsRepCapDetailsTableRow(driver, repCap));
            }

            return table.ToString();
        }

        /// <summary>
        /// Gets a single row of the IVI-C namespace rep caps table
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="repCap"></param>
        /// <returns></returns>
        private string GetIviCAccessingRepCapsRepCapDetailsTableRow(DriverBase driver, RepeatedCapability repCap)
        {
            // Same as the IVI-COM row, except that the style comes from the IVI-C mapping and
            // fills the IVI-C style placeholder.
            StringBuilder row = new StringBuilder(Template.IviCAccessingRepCapsRepCapDetailsTableRow);

            row.Replace(Resources.RepCapNamePlaceholder, GetRepCapQualifiedNameFromDriver(driver, repCap));
            row.Replace(Resources.RepCapAnchorPlaceholder, GetRepCapAnchorFromDriver(driver, repCap));
            row.Replace(Resources.RepCapDynamicPlaceholder, GetAccessingRepCapsRepCapDynamic(repCap));
            row.Replace(Resources.IviCRepCapStylePlaceholder, GetIviCStyle(repCap));
            row.Replace(Resources.RepCapProgrammaticNamesPlaceholder, GetProgrammaticNames(repCap));

            return row.ToString();
        }

        /// <summary>
        /// Gets accessing rep caps is dynamic
        /// </summary>
        /// <param name="repCap"></param>
        /// <returns></returns>
        private string GetAccessingRepCapsRepCapDynamic(RepeatedCapability repCap)
        {
            // Chooses the template's yes or no text from IsDynamic.
            return repCap.IsDynamic ? Template.AccessingRepCapsRepCapDetailsDynamicYes : Template.AccessingRepCapsRepCapDetailsDynamicNo;
        }

        /// <summary>
        /// Gets accessing rep caps style enum for IVI-COM
        /// </summary>
        /// <param name="repCap"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private string GetIviComStyle(RepeatedCapability repCap)
        {
            // Collection, Selector and Parameter each map to their own IVI-COM text. Any other
            // style value throws NotSupportedException, and nothing in this class catches it, so
            // the whole page request fails.
            switch (repCap.Style)
            {
                case RepeatedCapabilityStyle.Collection:
                    return Template.AccessingRepCapsRepCapDetailsIviComStyleCollection;
                case RepeatedCapabilityStyle.Selector:
                    return Template.AccessingRepCapsRepCapDetailsIviComStyleSelector;
                case RepeatedCapabilityStyle.Parameter:
                    return Template.AccessingRepCapsRepCapDetailsIviComStyleParameter;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets accessing rep caps style enum for IVI-C
        /// </summary>
        /// <param name="repCap"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private string GetIviCStyle(RepeatedCapability repCap)
        {
            // Same three-way mapping as GetIviComStyle, using the IVI-C fragments; here the
            // default case throws NotSupportedException.
            switch (repCap.Style)
            {
                case RepeatedCapabilityStyle.Collection:
                    return Template.AccessingRepCapsRepCapDetailsIviCStyleCollection;
                case RepeatedCapabilityStyle.Selector:
                    return Template.AccessingRepCapsRepCapDetailsIviCStyleSelector;
                case RepeatedCapabilityStyle.Parameter:
                    return Template.AccessingRepCapsRepCapDetailsIviCStyleParameter;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the conjoined physical names
        /// </summary>
        /// <param name="repCap"></param>
        /// <returns></returns>
        private string GetProgrammaticNames(RepeatedCapability repCap)
        {
            StringBuilder physicalNames = new StringBuilder();

            // Each string in PhysicalNameLists is inserted unchanged into its own fragment, in
            // list order, and the fragments are joined with nothing between them.
            foreach (string names in repCap.PhysicalNameLists)
            {
                physicalNames.Append(GetAccessingRepCapsRepCapDetailsPhysicalName(names));
            }

            return physicalNames.ToString();
        }

        /// <summary>
        /// Gets a single physical name.
        /// </summary>
        /// <param name="names"></param>
        /// <returns></returns>
        private string GetAccessingRepCapsRepCapDetailsPhysicalName(string names)
        {
            StringBuilder programmaticName = new StringBuilder(Template.AccessingRepCapsRepCapDetailsPhysicalName);

            programmaticName.Replace(Resources.RepCapProgrammaticNamePlaceholder, names);
            
            return programmaticName.ToString();
        }

        /// <summary>
        /// Gets the IVI-COM Command Reference
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetIviComCommandReferenceValues(DriverBase driver)
        {
            // The sorted per-command entries are wrapped in the outer command-reference fragment.
            StringBuilder commandReferenceValues = new StringBuilder(Template.IviComCommandReferenceValues);

            commandReferenceValues.Replace(Resources.IviComCommandReferenceValuesPlaceholder, GetCommandReferenceValues(driver));

            return commandReferenceValues.ToString();
        }

        /// <summary>
        /// Gets the command reference values
        /// </summary>
        /// <param name="driver"></param>
        /// <returns></returns>
        private string GetCommandReferenceValues(DriverBase driver)
        {
            StringBuilder html = new StringBuilder();

            Dictionary<string, List<IviComMethodAndPropertyBase>> commandMap =
                new Dictionary<string, List<IviComMethodAndPropertyBase>>();

            // Only the interfaces of the driver's own type library are scanned; members of
            // referenced libraries add no commands.
            PopulateCommandMap(driver.IviCom.TypeLib, commandMap);

            List<string> commands = new List<string>();
            commands.AddRange(commandMap.Keys);
            // Keys are sorted with the default string comparer, so the output order does not
            // depend on the order of the dictionary.
            commands.Sort();

            foreach (string command in commands)
            {
                // Within one command, the members keep their insertion order: interface by
                // interface, with methods before properties.
                html.Append(GetCommandReferenceValue(command, commandMap[command]));               
            }

            return html.ToString();
        }

        /// <summary>
        /// Populates the command map
        /// </summary>
        /// <param name="typeLib"></param>
        /// <param name="commandMap"></param>
        private void PopulateCommandMap(IviComTypeLibrary typeLib, Dictionary<string, List<IviComMethodAndPropertyBase>> commandMap)
        {
            // For each interface, all methods are added before any properties. That order flows
            // through to the member list shown under each command.
            foreach (IviComInterface iface in typeLib.Interfaces)
            {
                foreach (IviComMethod method in iface.Methods)
                {
                    foreach (string command in GetCommands(method))
                    {
                        AddItem(commandMap, command, method);
                    }
                }
                foreach (IviComProperty property in iface.Properties)
                {
                    foreach (string command in GetCommands(property))
                    {
                        AddItem(commandMap, command, property);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all the commands for method
        /// </summary>
        /// <param name="method"></param>
        /// <returns></returns>
        private string[] GetCommands(IviComMethod method)
        {
            List<string> commands = new List<string>();

            // One command string is taken from each value in InstrumentCommandMap. If two values
            // share a command, the method is added twice under that key.
            foreach (MethodInstrumentCommandInfo commandInfo in method.InstrumentCommandMap.Values)
            {
                commands.Add(commandInfo.Command);
            }

            return commands.ToArray();
        }

        /// <summary>
        /// Retrieves all the commands for property
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        private string[] GetCommands(IviComProperty property)
        {
            List<string> commands = new List<string>();

            foreach (PropertyInstrumentCommandInfo commandInfo in property.InstrumentCommandMap.Values)
            {
                // For each map entry, a writable property adds its setter command first and then,
                // if readable, its getter command. Example: a read-write property with two map
                // entries yields four strings, in the order set, get, set, get.
                if (property.IsWritable)
                {
                    commands.Add(commandInfo.SetterCommand);
                }
                if (property.IsReadable)
                {
                    commands.Add(commandInfo.GetterCommand);
                }
            }

            return commands.ToArray();
        }

        /// <summary>
        /// Adds a method to the command map
        /// </summary>
        /// <param name="commandMap"></param>
        /// <param name="command"></param>
        /// <param name="method"></param>
        private void AddItem(Dictionary<string, List<IviComMethodAndPropertyBase>> commandMap, string command, IviComMethodAndPropertyBase method)
        {
            List<IviComMethodAndPropertyBase> methods;
            // Creates the list when a command is first seen and appends to it afterwards, so every
            // command key holds at least one member. A null command would throw here, since
            // Dictionary keys cannot be null.
            if (!commandMap.TryGetValue(command, out methods))
            {
                methods = new List<IviComMethodAndPropertyBase>();
                commandMap.Add(command, methods);
            }
            methods.Add(method);
        }

        /// <summary>
        /// Gets a command reference entry
        /// </summary>
        /// <param name="command"></param>
        /// <param name="methodsAndProperties"></param>
        /// <returns></returns>
        private string GetCommandReferenceValue(string command, List<IviComMethodAndPropertyBase> methodsAndProperties)
        {
            StringBuilder commandReferenceValue = new StringBuilder(Template.IviComCommandReferenceValue);

            commandReferenceValue.Replace(Resources.IviComCommandReferenceValuePlaceholder, command);
            // The command text and its member list fill one entry; the member list is built by
            // GetItems.
            commandReferenceValue.Replace(Resources.IviComCommandReferenceValueItemsPlaceholder, GetItems(methodsAndProperties));

            return commandReferenceValue.ToString();
        }

        /// <summary>
        /// Gets the items for a command entry
        /// </summary>
        /// <param name="methodsAndProperties"></param>
        /// <returns></returns>
        private string GetItems(List<IviComMethodAndPropertyBase> methodsAndProperties)
        {
            StringBuilder items = new StringBuilder();

            foreach (IviComMethodAndPropertyBase methodOrProperty in methodsAndProperties)
            {
                // The first item is detected by the buffer still being empty rather than by a
                // counter. It uses the first-reference fragment, and all later items use the
                // next-reference fragment.
                if (items.Length == 0)
                {
                    items.Append(GetFirstCommandReferenceValueItem(methodOrProperty));
                }
                else
                {
                    items.Append(GetNextCommandReferenceValueItem(methodOrProperty));
                }
            }

            return items.ToString();
        }

        /// <summary>
        /// Gets the first command reference value item
        /// </summary>
        /// <param name="methodOrProperty"></param>
        /// <returns></returns>
        private string GetFirstCommandReferenceValueItem(IviComMethodAndPropertyBase methodOrProperty)
        {
            StringBuilder commandReferenceValueItems = new StringBuilder(Template.IviComCommandReferenceValueFirstReference);

            commandReferenceValueItems.Replace(Resources.LinkPlaceholder, GetLink(methodOrProperty));
            // The displayed name is ParentType.Name, then the Period resource, then the member's
            // Name, and it sits next to the link for the same member.
            commandReferenceValueItems.Replace(Resources.NamePlaceholder, methodOrProperty.ParentType.Name + Resources.Period + methodOrProperty.Name);

            return commandReferenceValueItems.ToString();
        }

        /// <summary>
        /// Gets the next command reference value item.
        /// </summary>
        /// <param name="methodOrProperty"></param>
        /// <returns></returns>
        private string GetNextCommandReferenceValueItem(IviComMethodAndPropertyBase methodOrProperty)
        {
            StringBuilder commandReferenceValueItems = new StringBuilder(Template.IviComCommandReferenceValueNextReference);

            commandReferenceValueItems.Replace(Resources.LinkPlaceholder, GetLink(methodOrProperty));
            // Fills the same fields as the first-item fragment; only the surrounding template text
            // differs.
            commandReferenceValueItems.Replace(Resources.NamePlaceholder, methodOrProperty.ParentType.Name + Resources.Period + methodOrProperty.Name);
            
            return commandReferenceValueItems.ToString();
        }

        #endregion
    }
}
