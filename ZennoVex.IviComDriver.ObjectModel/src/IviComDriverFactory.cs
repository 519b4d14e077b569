/*
 * Builds a complete new IVI-COM driver project in memory from the caller's settings, optionally
 * with an IVI-C wrapper and a MATLAB wrapper. CreateDriver checks its arguments and then fills in
 * the driver, its type library, one interface, an error-code enum and one class. It then adds the
 * inherent capabilities, LXI support and the requested instrument classes, each driven by a
 * DriverTypes flag set. The order of these steps matters, because later steps read what earlier
 * ones added. Last, it turns on simulation for eligible properties and trims IVI-C accessors that
 * are not needed.
 */
using System;
using ZennoVex.IviDriver;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.IviComDriver.ObjectModel
{
    /// <summary>
    /// This static (Shared in VB) class is a factory class used to create new driver projects.
    /// </summary>
    public static class IviComDriverFactory
    {
        /// <summary>
        /// Creates a new IVI-COM driver project.
        /// </summary>
        /// <param name="newProjectName">The project (core) name.</param>
        /// <param name="instrumentModel">The instrument model.</param>
        /// <param name="driverVendor">The driver vendor.</param>
        /// <param name="instrumentManufacturer">The instrument manufacturer.</param>
        /// <param name="assemblyNamePrefix">The assembly name prefix.</param>
        /// <param name="createIviCWrapper">True to create the IVI-C wrapper, false otherwise.</param>
        /// <param name="iviCPrefix">The IVI-C prefix (if the IVI-C wrapper is to be created - ignored otherwise).</param>
        /// <param name="createMatlabWrapper">True to create the MATLAB wrapper, false otherwise.</param>
        /// <param name="lxiComplianceLevel">The desired LXI compliance level.</param>
        /// <param name="instrClassNames">A list of desired instrument class names.</param>
        /// <param name="iviCInstrClassName">
        /// The name of the instrument class to be used for the IVI-C wrapper.
        /// </param>
        /// <param name="matlabPrimaryInstrClass">
        /// The name of the instrument class to be used for the MATLAB primary instrument class.
        /// </param>
        /// <param name="isLxiCloningEnabled">True to enable LXI CLONING, false otherwise.</param>
        /// <param name="isClassCloningEnabled">True to enable instrument class CLONING, false otherwise.</param>
        /// <returns>The new project object.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="newProjectName"/> or <paramref name="instrumentModel"/> or 
        /// <paramref name="driverVendor"/> or <paramref name="instrumentManufacturer"/> or 
        /// <paramref name="assemblyNamePrefix"/> or <paramref name="iviCPrefix"/> or
        /// <paramref name="instrClassNames"/> or <paramref name="iviCInstrClassName"/> or
        /// <paramref name="matlabPrimaryInstrClass"/> is null.
        /// </exception>
        public static Driver CreateDriver(string newProjectName, string instrumentModel,
            string driverVendor, string instrumentManufacturer, string assemblyNamePrefix,
            bool createIviCWrapper, string iviCPrefix, bool createMatlabWrapper,
            LxiComplianceLevel lxiComplianceLevel, string[] instrClassNames, 
            string iviCInstrClassName, string matlabPrimaryInstrClass,
            bool isLxiCloningEnabled, bool isClassCloningEnabled)
        {
            // Nine string arguments are checked for null. An empty string passes these checks, and
            // iviCPrefix is checked even when no IVI-C wrapper is requested.
            if (newProjectName == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓗᓎᓠᒹᓛᓘᓓᓎᓌᓝᒷᓊᓖᓎ"));
            }
            if (instrumentModel == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓘᓍᓎᓕ"));
            }
            if (driverVendor == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛ"));
            }
            if (instrumentManufacturer == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓊᓗᓞᓏᓊᓌᓝᓞᓛᓎᓛ"));
            }
            if (assemblyNamePrefix == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓊᓜᓜᓎᓖᓋᓕᓢᒷᓊᓖᓎᒹᓛᓎᓏᓒᓡ"));
            }
            if (iviCPrefix == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓟᓒᒬᒹᓛᓎᓏᓒᓡ"));
            }
            if (instrClassNames == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓛᒬᓕᓊᓜᓜᒷᓊᓖᓎᓜ"));
            }
            if (iviCInstrClassName == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓒᓟᓒᒬᒲᓗᓜᓝᓛᒬᓕᓊᓜᓜᒷᓊᓖᓎ"));
            }
            if (matlabPrimaryInstrClass == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓖᓊᓝᓕᓊᓋᒹᓛᓒᓖᓊᓛᓢᒲᓗᓜᓝᓛᒬᓕᓊᓜᓜ"));
            }
            // The Driver constructor sets MasterView to Standard; the rest of the project state is
            // assigned below.
            Driver ret = new Driver();
            ret.ProjectName = newProjectName;
            // One instrument family is registered that holds only the given model, and the next
            // line makes that same model the default.
            ret.InstrumentFamilies.Add(new InstrumentFamily(StringDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝᒯᓊᓖᓒᓕᓢ"),
                new string[] { instrumentModel }));
            ret.DefaultInstrumentModel = instrumentModel;
            ret.DriverVendor = driverVendor;
            ret.InstrumentManufacturer = instrumentManufacturer;
            ret.Copyright = string.Format(StringDecoder.Decode("ᒬᓘᓙᓢᓛᓒᓐᓑᓝᒉᓤᒙᓦᒉᓤᒚᓦᒗᒉᒪᓕᓕᒉᓛᓒᓐᓑᓝᓜᒉᓛᓎᓜᓎᓛᓟᓎᓍᒗ"),
                DateTime.Now.Year, driverVendor);
            // Assigning IviCom first is required, because every TypeLib access below goes through
            // it.
            ret.IviCom = new IviComInfo(ret);
            ret.IviCom.Description = StringDecoder.Decode("ᒲᒿᒲᒉᒭᓛᓒᓟᓎᓛᒉᓏᓘᓛᒉ") +
                newProjectName;
            ret.IviCom.MinimalIviVersion = new Version(2, 0, 0, 0);
            ret.IviCom.Version = new Version(0, 1, 0, 0);
            ret.IviCom.TypeLib.VersionMajor = ret.IviCom.Version.Major;
            ret.IviCom.TypeLib.VersionMinor = ret.IviCom.Version.Minor;
            ret.IviCom.TypeLib.Name = newProjectName + StringDecoder.Decode("ᒵᓒᓋ");
            ret.IviCom.TypeLib.FileName = newProjectName
                + StringDecoder.Decode("ᒗᓍᓕᓕ");
            ret.IviCom.TypeLib.HelpSummary = string.Format(StringDecoder.Decode("ᒲᒿᒲᒉᓤᒙᓦᒉᓤᒚᓦᒗᓤᒛᓦᒉᒽᓢᓙᓎᒉᒵᓒᓋᓛᓊᓛᓢ"),
                newProjectName, ret.IviCom.TypeLib.VersionMajor, ret.IviCom.TypeLib.VersionMinor);
            // GetUniqueHelpContextId is also called for the interface, the enum and the class, so
            // each of them gets its own help context id.
            ret.IviCom.TypeLib.HelpContextId = ret.IviCom.TypeLib.GetUniqueHelpContextId();
            ret.IviCom.TypeLib.Namespace = string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒚᓦᒗᒲᓗᓝᓎᓛᓘᓙ"),
                assemblyNamePrefix, newProjectName);
            // The assembly name is the same as the namespace, which is built from the assembly
            // prefix and the project name.
            ret.IviCom.TypeLib.AssemblyName = ret.IviCom.TypeLib.Namespace;
            ret.IviCom.TypeLib.AssemblyFileName = ret.IviCom.TypeLib.AssemblyName
                + StringDecoder.Decode("ᒗᓍᓕᓕ");
            ret.IviCom.TypeLib.ErrorCodeBase = 0x80044000;
            ret.IviCom.TypeLib.WarningCodeBase = 0x00044000;
            // driverType collects the flags for this project and is passed to
            // AddInherentCapabilities and SetLxiComplianceLevel.
            var driverType = DriverTypes.IviComDriver;
            // With the wrapper, IviC is created and FileName is set again from the IVI-C prefix,
            // replacing the project-name-based value assigned above. Without it, IviC stays null,
            // and later steps test that null.
            if (createIviCWrapper)
            {
                driverType |= DriverTypes.IviCWrapperDll;
                ret.IviC = new IviCInfo(ret);
                ret.IviC.Library.Prefix = iviCPrefix;
                ret.IviC.Library.RootNode.DisplayName = newProjectName;
                ret.IviC.Library.AttributeIdBase = 1150000;
                ret.IviC.Library.ErrorCodeBase = 0xbffa4000U;
                ret.IviC.Library.WarningCodeBase = 0x3ffa4000;
                ret.IviCom.TypeLib.FileName = ret.IviC.Library.Prefix
                    + StringDecoder.Decode("ᒗᓍᓕᓕ");
            }
            ret.IviCom.MatlabWrapperEnabled = createMatlabWrapper;
            var iface = new IviComInterface();
            // The default interface name is 'I' followed by the project name, so a project named
            // Foo gets IFoo.
            iface.Name = 'I' + newProjectName;
            iface.ParentTypeLibrary = ret.IviCom.TypeLib;
            iface.HelpContextId = ret.IviCom.TypeLib.GetUniqueHelpContextId();
            iface.HelpSummary = string.Format(StringDecoder.Decode("ᓤᒙᓦᒉᓒᓗᓝᓎᓛᓏᓊᓌᓎᒗ"), iface.Name);
            ret.IviCom.TypeLib.Interfaces.Add(iface);
            IviComEnum enm = new IviComEnum();
            enm.ParentTypeLibrary = ret.IviCom.TypeLib;
            enm.Name = newProjectName + StringDecoder.Decode("ᒮᓛᓛᓘᓛᒬᓘᓍᓎᓜᒮᓗᓞᓖ");
            enm.HelpContextId = ret.IviCom.TypeLib.GetUniqueHelpContextId();
            ret.IviCom.TypeLib.ErrorAndWarningCodesEnum = enm;
            // The standard errors are added to the new enum using the upper-case project name, so
            // Foo becomes FOO.
            DriverBase.AddStandardIviComErrors(ret, enm, newProjectName.ToUpperInvariant());
            IviComClass cls = new IviComClass();
            // A new GUID is made on every call, so each project created gets a distinct class
            // identity.
            cls.Guid = Guid.NewGuid();
            cls.ProgId = string.Format(StringDecoder.Decode("ᓤᒙᓦᒗᓤᒙᓦ"),
                newProjectName);
            cls.Name = newProjectName;
            cls.DefaultInterface = iface;
            cls.ParentTypeLibrary = ret.IviCom.TypeLib;
            cls.HelpContextId = ret.IviCom.TypeLib.GetUniqueHelpContextId();
            cls.BaseInterfaces.Add(iface);
            ret.IviCom.TypeLib.Classes.Add(cls);
            // Inherent capabilities are added before the referenced type library is looked up
            // below, and the lookups depend on the result of this call.
            InstrumentClassUtility.AddInherentCapabilities(ret, driverType, true);
            var baseLib = ret.IviCom.TypeLib.ReferencedTypeLibraries[StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛᒵᓒᓋ")];
            iface.BaseInterface = baseLib.Interfaces[StringDecoder.Decode("ᒲᒲᓟᓒᒭᓛᓒᓟᓎᓛ")];
            var baseInstrumentClass = baseLib.Interfaces[StringDecoder.Decode("ᒲᒲᓟᓒᒬᓕᓊᓜᓜᓀᓛᓊᓙᓙᓎᓛ")];
            // The class-driver base interface is taken off the class's base interfaces only if it
            // is present there.
            if (cls.BaseInterfaces.Contains(baseInstrumentClass))
            {
                cls.BaseInterfaces.Remove(baseInstrumentClass);
            }
            // Class-driver attributes are removed from the IVI-C library only when the wrapper
            // exists and after the inherent capabilities have been added.
            if (ret.IviC != null)
            {
                ret.RemoveIviCClassDriverAttributes();
            }
            // This runs before the loop below, while driverType still carries the wrapper flag;
            // the loop overwrites driverType.
            if (lxiComplianceLevel != LxiComplianceLevel.None)
            {
                InstrumentClassUtility.SetLxiComplianceLevel(ret, driverType, lxiComplianceLevel, isLxiCloningEnabled);
            }
            foreach (var c in instrClassNames)
            {
                // driverType is reset on every pass, so the wrapper flag from one class never
                // carries over to the next. With classes A and B and iviCInstrClassName B, only B
                // is added with IviCWrapperDll, and only when IviC exists.
                driverType = DriverTypes.IviComDriver;
                if (ret.IviC != null)
                {
                    if (c == iviCInstrClassName)
                    {
                        driverType |= DriverTypes.IviCWrapperDll;
                    }
                }
                InstrumentClassUtility.AddInstrumentClass(ret, c, driverType, true, isClassCloningEnabled);
            }
            // The query is deferred and is evaluated by ForEach below, so it sees every class
            // added by the loop above. It selects simulatable properties from base interfaces of
            // root or repeated-capability classes, skipping interfaces matched by the two name
            // filters.
            var simulatableProperties = from c in ret.IviCom.TypeLib.Classes
                      where c.IsRootClass || c.IsRepCapClass
                      from i in c.BaseInterfaces
                      where !i.Name.StartsWith(StringDecoder.Decode("ᒲᒲᓟᓒᒭᓛᓒᓟᓎᓛ")) &&
                          i.Name != StringDecoder.Decode("ᒲᒲᓟᓒᒬᓘᓖᓙᓘᓗᓎᓗᓝᒲᓍᓎᓗᓝᓒᓝᓢ")
                      from p in i.Properties
                      where p.CanSimulate
                      select p;
            // A property reached through more than one class may be visited again;
            // EnableSimulationForProperty clears its map first, so a repeat gives the same result.
            simulatableProperties.ForEach(EnableSimulationForProperty);
            if (ret.IviC != null)
            {
                // The Int64 accessors are removed only after all instrument classes are added, and
                // only when none of them added an Int64 attribute.
                if (!ret.IviC.Library.ContainsAnyInt64Attributes())
                {
                    ret.RemoveIviCInt64AttributeAccessors();
                }
            }
            // An empty matlabPrimaryInstrClass skips this step. Otherwise the first class with an
            // exact name match is chosen, and if none matches, MatlabPrimaryInstrumentClass is
            // left as it was.
            if (ret.IviCom.MatlabWrapperEnabled && matlabPrimaryInstrClass.Any())
            {
                foreach (var c in ret.IviInstrumentClasses)
                {
                    if (c.Name == matlabPrimaryInstrClass)
                    {
                        ret.IviCom.MatlabPrimaryInstrumentClass = c;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives a property one simulation entry under an empty-string key that holds the factory
        /// default value. Writable properties get the Dynamic style and read-only ones the Static
        /// style.
        /// </summary>
        private static void EnableSimulationForProperty(IviComProperty p)
        {
            p.Simulation.Style = p.IsWritable ? SimulationStyle.Dynamic : SimulationStyle.Static;
            // Clearing first leaves exactly one entry, whatever simulation data the property
            // already had.
            p.Simulation.DataMap.Clear();
            p.Simulation.DataMap.Add(string.Empty, new SimulationData
            {
                Value = DriverBase.GetFactoryDefaultValueForSimulatedProperty(p)
            });
        }
    }
}
