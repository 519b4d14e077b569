using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.IO;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// A generator for files used in the construction of a technical help document.
    /// </summary>
    public class IviNetDriverBoilerplateGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Constructs a new generator based on the specified template.
        /// </summary>
        /// <param name="template">The template layer that this generator will use for its HTML input, typed to IviNetDriverHtmlTemplate.</param>
        public IviNetDriverBoilerplateGenerator( IviNetDriverHtmlTemplate template ) : base( template ) {}

        /// <summary>
        /// Returns the specified file read from the templates directory as a byte array.
        /// </summary>
        /// <param name="name">The name of the file to retrieve.</param>
        /// <returns>A byte array of the file contents.</returns>
        public byte[] GetBinaryFileContent( string name )
        {
            if ( string.IsNullOrEmpty( name ) )
                throw new ArgumentNullException( "name" );

            return Template.GetBinaryTemplate( name );
        }

        /// <summary>
        /// Returns the contents of the specified HTML file in the templates directory with the boilerplate fields populated from the specified driver.
        /// </summary>
        /// <param name="name">The name of the file to retrieve.</param>
        /// <param name="driver">The driver to use to populate the resulting HTML.</param>
        /// <returns>The contents of the file, with template replacements made from the driver.</returns>
        public string GetHtmlFileContent( string name, DriverBase driver )
        {
            // An empty name is rejected here as well as null, yet both cases throw
            // ArgumentNullException.
            if ( string.IsNullOrEmpty( name ) )
                throw new ArgumentNullException( "name" );

            if ( driver == null )
                throw new ArgumentNullException( "driver" );

            // Header and footer are filled before the common fields, so any common tokens in the
            // text they insert are still filled by ReplaceCommon. Moving ReplaceCommon first would
            // leave those tokens raw in the page.
            StringBuilder sb = new StringBuilder( Template.GetHtmlTemplate( name ) );
            ReplaceHeader( driver, sb );
            ReplaceFooter( driver, sb );     
            ReplaceCommon( driver, sb );   
            return sb.ToString();
        }

        /// <summary>
        /// Returns the contents of the IVI.NET Hierarchy boilerplate HTML file in the templates directory with all boilerplate fields populated from the specified driver.
        /// </summary>
        /// <param name="driver">The driver to use to populate the resulting HTML.</param>
        /// <returns>The contents of the file, with template replacements made from the driver.</returns>
        public string GetIviNetHierarchy( DriverBase driver )
        {
            // Unlike the name checks above, a null driver here throws ArgumentException rather
            // than ArgumentNullException.
            if ( driver == null )
                throw new ArgumentException( "driver" );

            StringBuilder sb = new StringBuilder( Template.IviNetHierarchyFileContent );
            ReplaceHeader( driver, sb );
            ReplaceFooter( driver, sb );
            ReplaceCommon( driver, sb );
            // The hierarchy boxes go in after ReplaceCommon, so tokens inside the inserted boxes
            // are not processed by the common replacements.
            sb.Replace( "==IVINET_ASSEMBLY_HIERARCHY==", GetIviNetHierarchyIviNet( driver ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles IVI.NET cases for GetIviNetHierarchy.
        /// </summary>
        private string GetIviNetHierarchyIviNet( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( GetIviNetHierarchyRootInterface( driver.IviNet.Assembly.RootInterface ) );
            // Single throws unless exactly one referenced assembly is flagged as the IVI driver
            // assembly, so the page needs that assembly to be present and unique.
            sb.Append( GetIviNetHierarchyRootInterface( driver.IviNet.Assembly.ReferencedAssemblies.Single( assembly => assembly.IsIviDriverAssembly ).RootInterface ) );
            // The IVI driver class is skipped because its root interface was already added from
            // the referenced driver assembly above. Listing it again would produce a duplicate
            // box.
            foreach ( IviInstrumentClassInfo iviClass in driver.IviInstrumentClasses.Where( iviClass => !iviClass.IsIviDriver ) )
                sb.Append( GetIviNetHierarchyRootInterface( iviClass.IviNet.RootInterface ) );
            // The LXI sync box appears only for full or partial compliance. Any other level, or no
            // LXI data, leaves it out.
            if ( driver.Lxi != null && ( driver.Lxi.ComplianceLevel == LxiComplianceLevel.Full || driver.Lxi.ComplianceLevel == LxiComplianceLevel.Partial ) )
                sb.Append( GetIviNetHierarchyRootInterface( driver.Lxi.IviLxiSync.IviNet.RootInterface ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles a single IVI.NET root interface box in GetIviNetHierarchy.
        /// </summary>
        private string GetIviNetHierarchyRootInterface( IviNetInterface rootInterface )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetHierarchyRootInterface );
            sb.Replace( "==IVINET_ASSEMBLY_ROOT_INTERFACE_NAME==", rootInterface.Name );
            sb.Replace( "==IVINET_ASSEMBLY_ROOT_INTERFACE_LINK==", ShouldLinkType( rootInterface ) ? GetLink( rootInterface ) : string.Empty );
            return sb.ToString();
        }

        /// <summary>
        /// Returns the contents of the IVI.NET Flat boilerplate HTML file in the templates directory with all boilerplate fields populated from the specified driver.
        /// </summary>
        /// <param name="driver">The driver to use to populate the resulting HTML.</param>
        /// <returns>The contents of the file, with template replacements made from the driver.</returns>
        public string GetIviNetFlat( DriverBase driver )
        {
            if ( driver == null )
                throw new ArgumentException( "driver" );

            StringBuilder sb = new StringBuilder( Template.IviNetFlatFileContent );
            ReplaceHeader( driver, sb );
            ReplaceFooter( driver, sb );
            ReplaceCommon( driver, sb );
            // Like the hierarchy page, the namespace list is inserted after the common pass, so
            // its entries are not scanned for common tokens.
            sb.Replace( "==IVINET_ASSEMBLY_NAMESPACES==", GetIviNetFlatIviNet( driver ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles IVI.NET cases for GetIviNetFlat.
        /// </summary>
        private string GetIviNetFlatIviNet( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( GetIviNetFlatNamespace( driver.IviNet.Assembly ) );
            // The same exactly-one rule as the hierarchy page applies here. Zero or several IVI
            // driver assemblies make Single throw.
            sb.Append( GetIviNetFlatNamespace( driver.IviNet.Assembly.ReferencedAssemblies.Single( assembly => assembly.IsIviDriverAssembly ) ) );
            foreach ( IviInstrumentClassInfo iviClass in driver.IviInstrumentClasses.Where( iviClass => !iviClass.IsIviDriver ) )
                sb.Append( GetIviNetFlatNamespace( iviClass.IviNet.RootInterface.ParentAssembly ) );
            if ( driver.Lxi != null && ( driver.Lxi.ComplianceLevel == LxiComplianceLevel.Full || driver.Lxi.ComplianceLevel == LxiComplianceLevel.Partial ) )
                sb.Append( GetIviNetFlatNamespace( driver.Lxi.IviLxiSync.IviNet.RootInterface.ParentAssembly ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles a single IVI.NET namespace in GetIviNetFlat.
        /// </summary>
        private string GetIviNetFlatNamespace( IviNetAssembly assembly )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetFlatNamespace );
            // The namespace of the root interface serves as the href text, so each assembly must
            // have a root interface.
            sb.Replace( "==IVINET_NAMESPACE_HREF==", assembly.RootInterface.Namespace );
            sb.Replace( "==IVINET_NAMESPACE_LINK==", GetLink( assembly ) );
            return sb.ToString();
        }

        /// <summary>
        /// Performs common replacements on the boilerplate pages.
        /// </summary>
        private void ReplaceCommon( DriverBase driver, StringBuilder sb )
        {
            // IVI-C tokens are filled only when the driver has IVI-C data. Otherwise the
            // installation block is blanked, and the prefix tokens are left untouched.
            if ( driver.IviC != null )
            {
                /* IVI-C fields */
                sb.Replace( "==IVIC_INSTALLATION_IVIC_FILES==", Template.InstallationIviCFiles );
                // The installation snippet is inserted first, so any prefix tokens it contains are
                // filled by these lines. The plain token ends in "==", so it cannot match inside
                // the _UPPERCASE or _LOWERCASE tokens.
                sb.Replace( "==IVIC_LIBRARY_PREFIX==", driver.IviC.Library.Prefix );
                sb.Replace( "==IVIC_LIBRARY_PREFIX_UPPERCASE==", driver.IviC.Library.Prefix.ToUpper() );
                sb.Replace( "==IVIC_LIBRARY_PREFIX_LOWERCASE==", driver.IviC.Library.Prefix.ToLower() );
            }
            else
                sb.Replace( "==IVIC_INSTALLATION_IVIC_FILES==", string.Empty );

            /* Project-specific fields */
            sb.Replace( "==PROJECT_COPYRIGHT==", driver.Copyright );
            sb.Replace( "==PROJECT_PROJECT_NAME==", driver.ProjectName );
            // The installation path is always blanked on these pages.
            sb.Replace( "==PROJECT_PACKAGE_INSTALLATION_PATH==", string.Empty );
            sb.Replace( "==PROJECT_DRIVER_FILENAME_WITHOUT_EXTENSION==", Path.GetFileNameWithoutExtension( driver.IviNet.Assembly.FileName ) );
            sb.Replace( "==PROJECT_DRIVER_DEFAULT_NAMESPACE==", driver.IviNet.Assembly.DefaultNamespace );
            sb.Replace( "==PROJECT_DRIVER_SETUP_VENDOR==", driver.DriverVendor );
            sb.Replace( "==PROJECT_DRIVER_SETUP_DESCRIPTION==", driver.IviNet.Description );
            // This vendor-uppercase token is filled from DriverVendor in upper case.
            sb.Replace( "==PROJECT_DRIVER_SETUP_VENDOR_UPPERCASE==", driver.DriverVendor.ToUpper() );
            sb.Replace( "==PROJECT_DEFAULT_INSTRUMENT_MODEL==", driver.DefaultInstrumentModel );
            sb.Replace( "==PROJECT_FORMAL_DRIVER_VERSION_MAJOR_MINOR==", string.Format( "{0}.{1}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor ) );
            sb.Replace( "==PROJECT_FORMAL_DRIVER_VERSION_MAJOR_MINOR_BUILD==", string.Format( "{0}.{1}.{2}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor, driver.IviNet.Version.Build ) );
            sb.Replace( "==PROJECT_FORMAL_DRIVER_VERSION_MAJOR_MINOR_BUILD_REVISION==", string.Format( "{0}.{1}.{2}.{3}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor, driver.IviNet.Version.Build, driver.IviNet.Version.Revision ) );
            sb.Replace( "==PROJECT_FORMAL_DRIVER_VERSION_MAJOR==", driver.IviNet.Version.Major.ToString() );
            sb.Replace( "==PROJECT_FORMAL_DRIVER_VERSION_MINOR==", driver.IviNet.Version.Minor.ToString() );
            // Each line break gains a "- " prefix, but the first line does not. For example, "A"
            // newline "B" becomes "A" newline "- B", so the template must supply the first marker.
            // The split relies on Environment.NewLine.
            sb.Replace( "==PROJECT_SUPPORTED_MODELS==", driver.SupportedModels.Replace( Environment.NewLine, Environment.NewLine + "- " ) );
            // These Contains checks build the command cross-reference and the repeated-capability
            // tables only when the page asks for them. Each check copies the whole builder to a
            // string.
            if ( ( sb.ToString().Contains( "==PROJECT_INSTRUMENT_STYLE_SPECIFIC==" ) ) )
                sb.Replace( "==PROJECT_INSTRUMENT_STYLE_SPECIFIC==", GetProjectInstrumentStyleSpecific( driver ) );
            if ( sb.ToString().Contains( "==PROJECT_REPEATED_CAPABILITY_LIST==" ) )
                sb.Replace( "==PROJECT_REPEATED_CAPABILITY_LIST==", GetProjectRepCapList( driver ) );
            if ( sb.ToString().Contains( "==ACCESSING_REPCAPS_REPCAP_SPECIAL_IVINET_LIST==" ) )
                sb.Replace( "==ACCESSING_REPCAPS_REPCAP_SPECIAL_IVINET_LIST==", GetAccessingRepCapsRepCapCompleteListIviNet( driver ) );
            if ( sb.ToString().Contains( "==ACCESSING_REPCAPS_REPCAP_SPECIAL_IVIC_LIST==" ) )
                sb.Replace( "==ACCESSING_REPCAPS_REPCAP_SPECIAL_IVIC_LIST==", GetAccessingRepCapsRepCapCompleteListIviC( driver ) );
        
            /* Selects the appropriate instrument-specific or custom-specific driver description */
            IviInstrumentClassInfo defaultInstrumentClass = driver.GetDefaultInstrumentClass();
            // Without a default instrument class, the page is worded as a custom driver, and the
            // specification-name and capability tokens are left unfilled.
            if ( defaultInstrumentClass != null )
            {
                /* If there is a default IVI instrument class, replace the instrument-specific fields appropriately. */
                sb.Replace( "==PROJECT_COMPLIANCE_NAME_WHOLE==", Template.ComplianceNameIviNetSpecificDriver );
                sb.Replace( "==SPECIFIC_DRIVER_IVI_DRIVER_SPECIFICATION_NAME==", defaultInstrumentClass.Name );
                sb.Replace( "==SPECIFIC_DRIVER_IVI_DRIVER_SPECIFICATION_NAME_UPPERCASE==", defaultInstrumentClass.Name.ToUpper() );
                sb.Replace( "==SPECIFIC_DRIVER_IVI_DRIVER_SPECIFICATION_NAME_LOWERCASE==", defaultInstrumentClass.Name.ToLower() );
                sb.Replace( "==SPECIFIC_DRIVER_IVI_DRIVER_SPECIFICATION_FORMAL_VERSION_MAJOR_MINOR==", string.Format( "{0}.{1}", defaultInstrumentClass.Version.Major, defaultInstrumentClass.Version.Minor ) );
                // Capability rows are built only for the default class, never for the other
                // instrument classes.
                if ( sb.ToString().Contains( "==SUPPORTED_CAPABILITIES==" ) )
                    sb.Replace( "==SUPPORTED_CAPABILITIES==", GetSupportedCapabilities( driver, defaultInstrumentClass ) );
            }
            else
            {
                // PROJECT_INSTRUMENT_NAME is filled only on this custom branch.
                sb.Replace( "==PROJECT_INSTRUMENT_NAME==", Template.ComplianceNameCustomSpecificCustom );
                sb.Replace( "==PROJECT_COMPLIANCE_NAME_WHOLE==", Template.ComplianceNameIviNetCustomSpecificDriver );
            }
        }

        /// <summary>
        /// Handles SUPPORTED_CAPABILITIES replacement tokens.
        /// </summary>
        private string GetSupportedCapabilities( DriverBase driver, IviInstrumentClassInfo iviClass )
        {
            StringBuilder sb = new StringBuilder();

            // Rows follow the order of the class's capability groups. An empty group list yields
            // an empty string.
            foreach ( CapabilityGroup group in iviClass.CapabilityGroups )
                sb.Append( GetSupportedCapabilities( driver, iviClass, group ) );

            return sb.ToString();
        }

        /// <summary>
        /// Handles a single SUPPORTED_CAPABILITIES replacement token entry.
        /// </summary>
        private string GetSupportedCapabilities( DriverBase driver, IviInstrumentClassInfo iviClass, CapabilityGroup capabilityGroup )
        {
            StringBuilder sb = new StringBuilder( Template.SupportedGroupCapabilityListEntry );
            sb.Replace( "==GROUP_CAPABILITY_NAME==", capabilityGroup.Name );
            sb.Replace( "==GROUP_CAPABILITY_DESCRIPTION==", capabilityGroup.Description );
            // Every group gets a row. Unsupported groups are listed with the not-supported text
            // rather than omitted.
            sb.Replace( "==GROUP_CAPABILITY_SUPPORTED==", capabilityGroup.IsSupported ? Template.SupportedGroupCapabilityListEntrySupported : Template.SupportedGroupCapabilityListEntryNotSupported );
            return sb.ToString();
        }

        /// <summary>
        /// Handles PROJECT_REPEATED_CAPABILITY_LIST replacement tokens.
        /// </summary>
        private string GetProjectRepCapList( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            // Rows follow the driver's repeated-capability order. With none, the token becomes an
            // empty string.
            foreach ( RepeatedCapability repCap in driver.RepeatedCapabilities )
                sb.Append( GetProjectRepCapList( driver, repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles a single PROJECT_REPEATED_CAPABILITY_LIST replacement token entry.
        /// </summary>
        private string GetProjectRepCapList( DriverBase driver, RepeatedCapability repCap )
        {
            StringBuilder sb = new StringBuilder( Template.AccessingRepCapsRepCapListItem );
            sb.Replace( "==REPEATED_CAPABILITY_NAME==", GetRepCapQualifiedNameFromDriver( driver, repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles ACCESSING_REPCAPS_REPCAP_SPECIAL_IVINET_LIST replacement tokens.
        /// </summary>
        private string GetAccessingRepCapsRepCapCompleteListIviNet( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            foreach ( RepeatedCapability repCap in driver.RepeatedCapabilities )
                sb.Append( GetAccessingRepCapsRepCapCompleteListIviNet( driver, repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles a single ACCESSING_REPCAPS_REPCAP_SPECIAL_IVINET_LIST replacement token entry.
        /// </summary>
        private string GetAccessingRepCapsRepCapCompleteListIviNet( DriverBase driver, RepeatedCapability repCap )
        {
            // The IVI.NET and IVI-C rows differ only in their template and style text. The name,
            // anchor, dynamic and physical-name fields are the same.
            StringBuilder sb = new StringBuilder( Template.IviNetAccessingRepCapsRepCapDetailsTableRow );
            sb.Replace( "==REPCAP_NAME_MATRIX==", GetRepCapQualifiedNameFromDriver( driver, repCap ) );
            sb.Replace( "==REPCAP_ANCHOR==", GetRepCapAnchorFromDriver( driver, repCap ) );
            sb.Replace( "==REPCAP_DYNAMIC==", GetRepCapQualifiedDynamicName( repCap ) );
            sb.Replace( "==REPCAP_STYLE==", GetRepCapQualifiedStyleIviNet( repCap ) );
            sb.Replace( "==REPCAP_PHYSICAL_NAMES==", GetRepCapQualifiedPhysicalNames( repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles ACCESSING_REPCAPS_REPCAP_SPECIAL_IVIC_LIST replacement tokens.
        /// </summary>
        private string GetAccessingRepCapsRepCapCompleteListIviC( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            foreach ( RepeatedCapability repCap in driver.RepeatedCapabilities )
                sb.Append( GetAccessingRepCapsRepCapCompleteListIviC( driver, repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles a single ACCESSING_REPCAPS_REPCAP_SPECIAL_IVIC_LIST replacement token entry.
        /// </summary>
        private string GetAccessingRepCapsRepCapCompleteListIviC( DriverBase driver, RepeatedCapability repCap )
        {
            StringBuilder sb = new StringBuilder( Template.IviCAccessingRepCapsRepCapDetailsTableRow );
            sb.Replace( "==REPCAP_NAME_MATRIX==", GetRepCapQualifiedNameFromDriver( driver, repCap ) );
            sb.Replace( "==REPCAP_ANCHOR==", GetRepCapAnchorFromDriver( driver, repCap ) );
            sb.Replace( "==REPCAP_DYNAMIC==", GetRepCapQualifiedDynamicName( repCap ) );
            sb.Replace( "==REPCAP_STYLE==", GetRepCapQualifiedStyleIviC( repCap ) );
            sb.Replace( "==REPCAP_PHYSICAL_NAMES==", GetRepCapQualifiedPhysicalNames( repCap ) );
            return sb.ToString();
        }

        /// <summary>
        /// Returns the yes or no text describing whether the repeated capability is dynamic.
        /// </summary>
        private string GetRepCapQualifiedDynamicName( RepeatedCapability repCap )
        {
            return repCap.IsDynamic ? Template.AccessingRepCapsRepCapDetailsDynamicYes : Template.AccessingRepCapsRepCapDetailsDynamicNo;
        }

        /// <summary>
        /// Returns the IVI.NET style text for the repeated capability.
        /// </summary>
        private string GetRepCapQualifiedStyleIviNet( RepeatedCapability repCap )
        {
            // Only the Collection, Selector and Array styles are mapped. Any other style throws
            // NotSupportedException and aborts the page.
            switch ( repCap.Style )
            {
                case RepeatedCapabilityStyle.Collection: return Template.AccessingRepCapsRepCapDetailsIviNetStyleCollection;
                case RepeatedCapabilityStyle.Selector: return Template.AccessingRepCapsRepCapDetailsIviNetStyleSelector;
                // The Array style is shown with the parameter wording.
                case RepeatedCapabilityStyle.Array: return Template.AccessingRepCapsRepCapDetailsIviNetStyleParameter;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the IVI-C style text for the repeated capability.
        /// </summary>
        private string GetRepCapQualifiedStyleIviC( RepeatedCapability repCap )
        {
            // The IVI-C mapping mirrors the IVI.NET one, with the same three styles, the same
            // Array-as-parameter wording, and the same throw for anything else.
            switch ( repCap.Style )
            {
                case RepeatedCapabilityStyle.Collection: return Template.AccessingRepCapsRepCapDetailsIviCStyleCollection;
                case RepeatedCapabilityStyle.Selector: return Template.AccessingRepCapsRepCapDetailsIviCStyleSelector;
                case RepeatedCapabilityStyle.Array: return Template.AccessingRepCapsRepCapDetailsIviCStyleParameter;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the physical name entries for the repeated capability.
        /// </summary>
        private string GetRepCapQualifiedPhysicalNames( RepeatedCapability repCap )
        {
            StringBuilder sb = new StringBuilder();
            // Each physical-name entry becomes its own item. An empty list leaves the cell empty.
            foreach ( string physicalName in repCap.PhysicalNameLists )
                sb.Append( GetRepCapQualifiedPhysicalName( physicalName ) );
            return sb.ToString();
        }

        /// <summary>
        /// Returns a single physical name entry.
        /// </summary>
        private string GetRepCapQualifiedPhysicalName( string physicalName )
        {
            StringBuilder sb = new StringBuilder( Template.AccessingRepCapsRepCapDetailsPhysicalName );
            sb.Replace( "==PHYSICAL_NAME==", physicalName );
            return sb.ToString();
        }

        /// <summary>
        /// Handles PROJECT_INSTRUMENT_STYLE_SPECIFIC replacement tokens.
        /// </summary>
        private string GetProjectInstrumentStyleSpecific( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetCommandReferenceValues );
            sb.Replace( "==PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT==", GetProjectInstrumentStyleSpecificContent( driver ) );
            return sb.ToString();
        }

        /// <summary>
        /// Handles PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT replacement tokens.
        /// </summary>
        private string GetProjectInstrumentStyleSpecificContent( DriverBase driver )
        {
            StringBuilder sb = new StringBuilder();
            // Maps each instrument command string to every member that sends it. The same member
            // may appear more than once under one command.
            Dictionary<string, List<IviNetMethodAndPropertyBase>> commands = new Dictionary<string, List<IviNetMethodAndPropertyBase>>();

            /* Add all instrument commands to the list */
            AddCommandReferences( driver, driver.IviNet.Assembly, commands );

            /* Sort the commands alphabetically */
            List<string> commandNames = new List<string>();
            commandNames.AddRange( commands.Keys );
            // The default string sort is culture-sensitive, so the command order can vary with the
            // culture the generator runs under.
            commandNames.Sort();

            /* Organize the output into PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT */
            foreach ( string commandName in commandNames )
                sb.Append( GetProjectInstrumentStyleSpecificContent( commandName, commands[ commandName ] ) );

            return sb.ToString();
        }

        /// <summary>
        /// Adds references for the specified assembly to the dictionary.
        /// </summary>
        private void AddCommandReferences( DriverBase driver, IviNetAssembly assembly, Dictionary<string, List<IviNetMethodAndPropertyBase>> commands )
        {
            // Only classes that DerivesFromIDriverNode accepts for this driver contribute
            // commands.
            foreach ( IviNetClass c in assembly.Classes.Where( c => c.DerivesFromIDriverNode( driver ) ) )
            {
                /* Methods */
                foreach ( IviNetMethod m in c.Methods )
                {
                    string[] commandList = GetCommandList( m );
                    foreach ( string commandName in commandList )
                        AddCommandReference( commands, commandName, m );
                }

                /* Properties */
                foreach ( IviNetProperty p in c.Properties )
                {
                    string[] commandList = GetCommandList( p );
                    foreach ( string commandName in commandList )
                        AddCommandReference( commands, commandName, p );
                }
            }
        }

        /// <summary>
        /// Returns the list of commands for the specified method.
        /// </summary>
        private string[] GetCommandList( IviNetMethod method )
        {
            List<string> commandList = new List<string>();
            foreach ( MethodInstrumentCommandInfo commandInfo in method.InstrumentCommandMap.Values )
                commandList.Add( commandInfo.Command );
            return commandList.ToArray();
        }

        /// <summary>
        /// Returns the list of commands for the specified property.
        /// </summary>
        private string[] GetCommandList( IviNetProperty property )
        {
            List<string> commandList = new List<string>();
            foreach ( PropertyInstrumentCommandInfo commandInfo in property.InstrumentCommandMap.Values )
            {
                // A read-write property contributes both its setter and getter commands. When the
                // two are the same string, for example "FREQ" for both, the property is listed
                // twice under that command.
                if ( property.IsWritable )
                    commandList.Add( commandInfo.SetterCommand );
                if ( property.IsReadable )
                    commandList.Add( commandInfo.GetterCommand );
            }
            return commandList.ToArray();
        }

        /// <summary>
        /// Adds a command reference to the dictionary, creating it as needed.
        /// </summary>
        private void AddCommandReference( Dictionary<string, List<IviNetMethodAndPropertyBase>> commands, string name, IviNetMethodAndPropertyBase member )
        {
            List<IviNetMethodAndPropertyBase> list;

            // Keys are created on first use, so every command key holds at least one member and
            // the lookup during output never misses.
            if ( !commands.TryGetValue( name, out list ) )
            {
                list = new List<IviNetMethodAndPropertyBase>();
                commands.Add( name, list );
            }

            list.Add( member );
        }

        /// <summary>
        /// Handles a PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT entry for a specific command.
        /// </summary>
        private string GetProjectInstrumentStyleSpecificContent( string commandName, List<IviNetMethodAndPropertyBase> members )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetCommandReferenceValue );
            sb.Replace( "==COMMAND==", commandName );
            sb.Replace( "==COMMAND_REFERENCE==", GetCommandReference( members ) );
            return sb.ToString();
        }   
        
        /// <summary>
        /// Returns the command reference lists based on the list of methods and properties.
        /// </summary>
        private string GetCommandReference( List<IviNetMethodAndPropertyBase> members )
        {
            StringBuilder sb = new StringBuilder();

            foreach ( IviNetMethodAndPropertyBase member in members )
            {
                // The first-entry template is used while the builder is still empty. If that
                // template expands to nothing, the next member is also treated as first.
                if ( sb.Length == 0 )
                    sb.Append( GetFirstReferenceProjectInstrumentStyleSpecificContent( member ) );
                else
                    sb.Append( GetNextReferenceProjectInstrumentStyleSpecificContent( member ) );
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Returns the string for the first reference in a complete entry in PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT.
        /// </summary>
        private string GetFirstReferenceProjectInstrumentStyleSpecificContent( IviNetMethodAndPropertyBase member )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetCommandReferenceValueFirstReference );
            sb.Replace( "==GUID==", IviNetGuidHelper.GetGuid( member ) );
            // Entries show the parent type name and the member name joined by a dot. The link
            // itself comes from the GUID that IviNetGuidHelper supplies.
            sb.Replace( "==NAME_WITH_ALIAS==", member.ParentType.Name + "." + member.Name );
            return sb.ToString();
        }

        /// <summary>
        /// Returns the string for next references in a complete entry in PROJECT_INSTRUMENT_STYLE_SPECIFIC_CONTENT.
        /// </summary>
        private string GetNextReferenceProjectInstrumentStyleSpecificContent( IviNetMethodAndPropertyBase member )
        {
            StringBuilder sb = new StringBuilder( Template.IviNetCommandReferenceValueNextReference );
            sb.Replace( "==GUID==", IviNetGuidHelper.GetGuid( member ) );
            sb.Replace( "==NAME_WITH_ALIAS==", member.ParentType.Name + "." + member.Name );
            return sb.ToString();
        }
    }
}
