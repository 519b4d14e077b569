/*
 * Builds a new driver object model with its defaults already in place, for a given project name,
 * instrument model, vendor, manufacturer and assembly prefix. It checks the arguments, then fills
 * the driver's identity, version and assembly naming fields. Next it creates the root interface
 * and root class, references the framework and VISA assemblies, and adds the shared base types
 * through AddBaseClasses. It then applies inherent capabilities, standard constructors, LXI
 * settings and the selected instrument classes, in that order. Finally it resets simulation
 * defaults and help text on the members those steps produced.
 */
namespace ZennoVex.IviNetDriver.ObjectModel
{
    using System;
    using System.Linq;
    using Ivi.Visa;
    using System.Diagnostics.CodeAnalysis;
    using Ivi.Visa.FormattedIO;

    using ZennoVex.Utility;       
    using ZennoVex.IviDriver;
    using ZennoVex.IviDriver.ObjectModel;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Factory class for instances of <see cref="Driver"/>.
    /// </summary>
    public static class IviNetDriverFactory
    {
        /// <summary>
        /// Create a new <see cref="Driver" /> instance with version information prepopulated.
        /// </summary>
        /// <param name="newProjectName">Short name of the instrument, e.g. DMM2030.</param>
        /// <param name="instrumentModel">Instrument's model identification string as returned for *IDN-Query.</param>
        /// <param name="driverVendor">A user-definable string that identifies a driver vendor.</param>
        /// <param name="instrumentManufacturer">A user-definable string that identifies an instrument manufacturer.</param>
        /// <param name="assemblyNamePrefix">The string to combine with the project name to generate the assembly name/namespace.</param>
        /// <param name="lxiComplianceLevel">The LXI Compliance Level setting/status.</param>
        /// <param name="isLxiCloningEnabled">True, if the LXI instrument classes will be added non-derived.</param>
        /// <param name="instrClassNames">Names of the instrument classes to add.</param>
        /// <param name="isClassCloningEnabled">True, if the non-LXI instrument classes will be added non-derived.</param>
        /// <returns>The new driver object.</returns>        
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static Driver CreateDriver(string newProjectName, string instrumentModel, string driverVendor, string instrumentManufacturer, string assemblyNamePrefix, LxiComplianceLevel lxiComplianceLevel, string[] instrClassNames, bool isLxiCloningEnabled, bool isClassCloningEnabled)
        {
            // Each of the six reference arguments is checked before any object is created, so a
            // null fails before a half-built driver exists; empty strings are not rejected, and
            // the enum and boolean arguments need no check.
            if (null == newProjectName)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓗᓎᓠᒹᓛᓘᓓᓎᓌᓝᒷᓊᓖᓎ"));
            }

            if (null == instrumentModel)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓘᓍᓎᓕ"));
            }

            if (null == driverVendor)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛ"));
            }
        
            if (null == instrumentManufacturer)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓊᓗᓞᓏᓊᓌᓝᓞᓛᓎᓛ"));
            }

            if (null == assemblyNamePrefix)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓊᓜᓜᓎᓖᓋᓕᓢᒷᓊᓖᓎᒹᓛᓎᓏᓒᓡ"));
            }

            if (null == instrClassNames)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᒬᓕᓊᓜᓜᒷᓊᓖᓎᓜ"));
            }

            Driver driver = new Driver();

            // setup defaults on driver
            driver.ProjectName = newProjectName;
            // The driver starts with one instrument family, whose name is a decoded literal,
            // listing only instrumentModel; the same model string also becomes the default model.
            driver.InstrumentFamilies.Add(new InstrumentFamily(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝᒯᓊᓖᓒᓕᓢ"), new[] { instrumentModel }));
            driver.DefaultInstrumentModel = instrumentModel;
            driver.DriverVendor = driverVendor;
            driver.InstrumentManufacturer = instrumentManufacturer;
            // Every IviNet member set below goes through this object, so it has to be assigned
            // before them; Driver.SoftwareModuleName later reads the namespace set on its
            // Assembly.
            driver.IviNet = new IviNetInfo(driver);

            // The description is a decoded prefix followed directly by the project name, with no
            // separator added here.
            driver.IviNet.Description = StringDecoder.Decode("ᒲᒿᒲᒗᒷᒮᒽᒉᒭᓛᓒᓟᓎᓛᒉᓏᓘᓛᒉ") + newProjectName;
            driver.Copyright = StringDecoder.Decode("ᒬᓘᓙᓢᓛᓒᓐᓑᓝᒉ") + DateTime.Now.Year + StringDecoder.Decode("ᒕᒉ") + driver.DriverVendor;
            driver.IviNet.MinimalIviVersion = new Version(2, 0, 0, 0);
            driver.IviNet.Version = new Version(0, 1, 0, 0);

            // Naming chain, for example prefix "Lab.Drivers" and project "DMM2030": Name and
            // DefaultNamespace both become "Lab.Drivers.DMM2030", and the file name is that string
            // plus a decoded suffix.
            driver.IviNet.Assembly.Name = assemblyNamePrefix + '.' + newProjectName;
            driver.IviNet.Assembly.DefaultNamespace = driver.IviNet.Assembly.Name;
            driver.IviNet.Assembly.FileName = driver.IviNet.Assembly.DefaultNamespace + StringDecoder.Decode("ᒗᒯᓡᒛᒙᒗᓍᓕᓕ");
            driver.IviNet.Assembly.Version = driver.IviNet.Version;

            // create root interface
            driver.IviNet.Assembly.RootInterface = new IviNetInterface();
            // The root interface is linked to its parent assembly and also added to the assembly's
            // Interfaces list, so both directions of the link exist; its base name is a decoded
            // prefix plus the project name.
            driver.IviNet.Assembly.RootInterface.ParentAssembly = driver.IviNet.Assembly;
            driver.IviNet.Assembly.RootInterface.BaseName = StringDecoder.Decode("ᒲ") + newProjectName;
            driver.IviNet.Assembly.RootInterface.Namespace = driver.IviNet.Assembly.DefaultNamespace;
            driver.IviNet.Assembly.RootInterface.HelpSummary = HelpSummaries.IviNetRootInterface;
            driver.IviNet.Assembly.Interfaces.Add(driver.IviNet.Assembly.RootInterface);
            
            // create root class
            driver.IviNet.Assembly.RootClass = new IviNetClass();
            // The root class needs its parent assembly, namespace and the root interface before it
            // is added to Classes; the type cache is passed so the interface can be resolved
            // against the driver's types.
            driver.IviNet.Assembly.RootClass.ParentAssembly = driver.IviNet.Assembly;
            driver.IviNet.Assembly.RootClass.BaseName = newProjectName;
            driver.IviNet.Assembly.RootClass.Namespace = driver.IviNet.Assembly.DefaultNamespace;
            driver.IviNet.Assembly.RootClass.HelpSummary = HelpSummaries.IviNetMainDriverClass;
            driver.IviNet.Assembly.RootClass.AddImplementedInterface(driver.IviNet.Assembly.RootInterface, driver.IviNetTypeCache);
            driver.IviNet.Assembly.Classes.Add(driver.IviNet.Assembly.RootClass);

            // import mscorlib into this driver's assembly
            IviNetAssembly systemAssembly = IviNetAssemblyImporter.ImportAssembly(typeof(int).Assembly, false);
            // Core library types are reached through typeof(int) and general System types through
            // typeof(Uri); each import passes false as its second argument.
            driver.IviNet.Assembly.ReferencedAssemblies.Add(systemAssembly);

            // import System.dll into this driver's assembly
            IviNetAssembly systemDotNetAssembly = IviNetAssemblyImporter.ImportAssembly(typeof(Uri).Assembly, false);
            driver.IviNet.Assembly.ReferencedAssemblies.Add(systemDotNetAssembly);

            // import IVI.Visa API used by wrapper functions
            IviNetAssembly visaAssembly = IviNetAssemblyImporter.ImportAssembly(typeof(IVisaSession).Assembly, false);
            driver.IviNet.Assembly.ReferencedAssemblies.Add(visaAssembly);
            
            // if necessary (the MessageBasedFormattedIOHelper class is also defined in another assembly)
            // then import the MessageBasedFormattedIOHelper class being used (but avoid duplicating the import)
            if (typeof(MessageBasedFormattedIOHelper).Assembly != typeof(IVisaSession).Assembly)
            {           
                IviNetAssembly visaFormattedIOAssembly = IviNetAssemblyImporter.ImportAssembly(typeof(MessageBasedFormattedIOHelper).Assembly, false);
                driver.IviNet.Assembly.ReferencedAssemblies.Add(visaFormattedIOAssembly);
            }
            
            // add common base types to driver's assembly
            AddBaseClasses(driver);

            // use our common source code base class for all driver's main drivers
            driver.IviNet.Assembly.RootClass.BaseClass = driver.IviNetTypeCache.NimbusClassLibraryTypes.Driver;

            // The Custom driver type is shared by the capability, LXI and instrument class calls
            // below, so they all agree on it.
            DriverTypes driverTypes = DriverTypes.Custom;

            // add inherent capabilities
            InstrumentClassUtility.AddInherentCapabilities(driver, driverTypes, true);

            // add standard iviNet constructors
            DriverBase.AddStandardIviNetConstructors(driver, driver.IviNet.Assembly.RootClass);

            // set the LXI compliance level/status
            if (LxiComplianceLevel.None != lxiComplianceLevel)
            {
                // Skipped when the level is None; otherwise the level and the LXI cloning flag are
                // passed through together.
                InstrumentClassUtility.SetLxiComplianceLevel(driver, driverTypes, lxiComplianceLevel, isLxiCloningEnabled);
            }

            // add instrument class(es) as per class selection
            foreach (string instrClassName in instrClassNames)
            {
                // Classes are added one per name, in array order; an empty array adds none.
                InstrumentClassUtility.AddInstrumentClass(driver, instrClassName, driverTypes, true, isClassCloningEnabled);
            }
            
            // Runs only after all instrument classes are added, so it also covers their
            // properties. It picks properties of driver-node classes that can be simulated and do
            // not implement an inherent interface. The query is deferred and is evaluated when
            // ForEach walks it.
            var simulatableProperties = from n in driver.IviNet.Assembly.Classes.Where(n => n.IsDriverNode)
                                        from p in n.Properties.Where(p => p.CanSimulate(driver.IviNetTypeCache) && !p.IsImplementingInherentInterface(driver.IviNetTypeCache.InherentTypes))
                                        select p;
            simulatableProperties.ForEach(m =>
                {
                    // Each selected property loses any earlier simulation entries and gets exactly
                    // one entry, keyed by the empty string, holding the factory default for that
                    // property; the style makes simulation fall back to the last set value when no
                    // exact match exists.
                    m.Simulation.Style = SimulationStyle.UseLastValueForAnySettingIfNoExactMatch;
                    m.Simulation.DataMap.Clear();
                    m.Simulation.DataMap.Add(string.Empty, new SimulationData() { Value = DriverBase.GetFactoryDefaultValueForSimulatedProperty(m) });
                });

            // Matches a root-class method with a decoded name that implements exactly one
            // interface, and that interface's name must equal a second decoded literal.
            var closeMethod = from n in driver.IviNet.Assembly.RootClass.Methods
                              where n.Name == StringDecoder.Decode("ᒭᓒᓜᓙᓘᓜᓎ")
                                 && 1 == n.GetImplementedInterfaces().Count()
                                 && StringDecoder.Decode("ᒲᒭᓒᓜᓙᓘᓜᓊᓋᓕᓎ") == n.GetImplementedInterfaces().First().Name
                               select n;
            // SingleOrDefault gives null when nothing matched, which skips the help text, and
            // throws InvalidOperationException if more than one method matched.
            IviNetMethod disposeMethod = closeMethod.SingleOrDefault();
            if (null != disposeMethod)
            {
                disposeMethod.HelpSummary = HelpSummaries.IDisposable_Dispose;
            }

            var getServiceCandidates = from n in driver.IviNet.Assembly.RootClass.Methods
                                       where n.Name == StringDecoder.Decode("ᒰᓎᓝᒼᓎᓛᓟᓒᓌᓎ")
                                          && 1 == n.GetImplementedInterfaces().Count()
                                          && StringDecoder.Decode("ᒲᒼᓎᓛᓟᓒᓌᓎᒹᓛᓘᓟᓒᓍᓎᓛ") == n.GetImplementedInterfaces().First().Name
                                       select n;
            // Same single-match rule as above, here for the service lookup method; the method, its
            // return value and its first parameter each receive their own help text.
            IviNetMethod getServiceMethod = getServiceCandidates.SingleOrDefault();
            if (null != getServiceMethod)
            {
                getServiceMethod.HelpSummary = HelpSummaries.IServiceProvder_GetService;
                getServiceMethod.ReturnValueHelpSummary = HelpSummaries.IServiceProvder_GetService_retVal;
                // A method without parameters keeps no parameter help, because FirstOrDefault then
                // returns null.
                IviNetParameter serviceTypeParameter = getServiceMethod.Parameters.FirstOrDefault();
                if (null != serviceTypeParameter)
                {
                    serviceTypeParameter.HelpSummary = HelpSummaries.IServiceProvder_GetService_serviceType;
                }
            }

            return driver;
        }

        /// <summary>
        /// Add the common base interfaces and classes to the driver.
        /// </summary>
        private static void AddBaseClasses(Driver driver)
        {
            // Adds two interfaces and five classes to the driver's assembly, all in one decoded
            // namespace. One class derives from Object and implements the first interface. Three
            // classes derive from that class, and the fifth derives from the third of those.
            IviNetInterface iviDriverInterface = new IviNetInterface();
            iviDriverInterface.ParentAssembly = driver.IviNet.Assembly;
            iviDriverInterface.BaseName = StringDecoder.Decode("ᒲᒭᓛᓒᓟᓎᓛᒷᓘᓍᓎ");
            iviDriverInterface.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Interfaces.Add(iviDriverInterface);

            IviNetClass driverObject = new IviNetClass();
            driverObject.ParentAssembly = driver.IviNet.Assembly;
            driverObject.BaseName = StringDecoder.Decode("ᒭᓛᓒᓟᓎᓛᒷᓘᓍᓎ");
            // The primitive Object type is the root of this small hierarchy; the classes below use
            // driverObject as their base, so it must be created first.
            driverObject.BaseClass = IviNetPrimitiveType.Object;
            driverObject.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driverObject.BaseInterfaces.Add(iviDriverInterface);
            driver.IviNet.Assembly.Classes.Add(driverObject);

            IviNetClass iviDriverSession = new IviNetClass();
            iviDriverSession.ParentAssembly = driver.IviNet.Assembly;
            iviDriverSession.BaseName = StringDecoder.Decode("ᒭᓛᓒᓟᓎᓛ");
            iviDriverSession.BaseClass = driverObject;
            iviDriverSession.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Classes.Add(iviDriverSession);

            IviNetClass iviDriverOperations = new IviNetClass();
            iviDriverOperations.ParentAssembly = driver.IviNet.Assembly;
            iviDriverOperations.BaseName = StringDecoder.Decode("ᒻᓎᓙᒬᓊᓙ");
            iviDriverOperations.BaseClass = driverObject;
            iviDriverOperations.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Classes.Add(iviDriverOperations);

            IviNetClass iviDriverHardwareInterface = new IviNetClass();
            iviDriverHardwareInterface.ParentAssembly = driver.IviNet.Assembly;
            iviDriverHardwareInterface.BaseName = StringDecoder.Decode("ᒻᓎᓙᒬᓊᓙᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗ");
            iviDriverHardwareInterface.BaseClass = driverObject;
            iviDriverHardwareInterface.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Classes.Add(iviDriverHardwareInterface);

            // Unlike the other classes, this one is built with the constructor overload that takes
            // a decoded string argument.
            IviNetClass iviDriverSimulation = new IviNetClass(
                StringDecoder.Decode("ᒽ"));
            iviDriverSimulation.ParentAssembly = driver.IviNet.Assembly;
            iviDriverSimulation.BaseName = StringDecoder.Decode("ᒻᓎᓙᒬᓊᓙᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗ");
            // Its base is the class created just above, not driverObject, so the order of these
            // two blocks matters.
            iviDriverSimulation.BaseClass = iviDriverHardwareInterface;
            iviDriverSimulation.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Classes.Add(iviDriverSimulation);

            // The last interface is added only to Interfaces; no class in this method lists it as
            // a base.
            IviNetInterface iwrapper = new IviNetInterface();
            iwrapper.ParentAssembly = driver.IviNet.Assembly;
            iwrapper.BaseName = StringDecoder.Decode("ᒲᒬᓊᓌᓑᓎᒮᓚᓞᓊᓝᓊᓋᓕᓎ");
            iwrapper.Namespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
            driver.IviNet.Assembly.Interfaces.Add(iwrapper);
        }
    }
}
