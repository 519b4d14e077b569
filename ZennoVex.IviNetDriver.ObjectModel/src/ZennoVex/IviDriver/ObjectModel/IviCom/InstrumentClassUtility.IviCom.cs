namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The IVI-COM and IVI-C parts of adding capabilities to a driver.
    /// </summary>
    public static partial class InstrumentClassUtility
    {
        static partial void AddIviComInherentCapabilities(DriverBase driver, DriverTypes driverTypes, bool deriveRootInterface)
        {
            if ((driverTypes & DriverTypes.IviComDriver) != 0)
            {
                driver.IviCom.AddInherentCapabilities();
            }
            if ((driverTypes & DriverTypes.IviCWrapperDll) != 0)
            {
                driver.IviC.AddInherentCapabilities();
            }
        }

        /// <summary>
        /// Adds the named IVI instrument class to an IVI-COM driver: its root interface ("I" + class
        /// name) is taken from the referenced type libraries or else imported, with the interfaces
        /// its properties return, from the loaded interop assembly that defines it. With cloning the
        /// driver's type library gets its own copy of the root interface. The root class implements
        /// the root interface and the interfaces its properties return; for the class of the IVI-C
        /// wrapper the IVI-C library gets their attributes. An IVI-COM interface has one base
        /// interface, which the root interface already has, so deriveRootInterface does not apply.
        /// </summary>
        static partial void AddIviComInstrumentClass(DriverBase driver, string instrumentClassName, DriverTypes driverTypes, bool deriveRootInterface,
            bool isCloningEnabled)
        {
            if ((driverTypes & DriverTypes.IviComDriver) != 0 && null == driver.IviInstrumentClasses[instrumentClassName])
            {
                driver.IviInstrumentClasses.Add(ImportIviComInstrumentClass(driver, instrumentClassName, driverTypes, isCloningEnabled));
            }
        }

        static partial void SetIviComLxiComplianceLevel(DriverBase driver, DriverTypes driverTypes, LxiComplianceLevel lxiComplianceLevel,
            bool isCloningEnabled)
        {
            if ((driverTypes & DriverTypes.IviComDriver) != 0 && LxiComplianceLevel.None != lxiComplianceLevel)
            {
                driver.Lxi.IviLxiSync = ImportIviComInstrumentClass(driver, LxiSyncClassName, DriverTypes.IviComDriver, isCloningEnabled);
            }
        }

        /// <summary>
        /// The IVI-COM and IVI-C part of <see cref="AddIviComInstrumentClass"/>: returns the class, which the root class implements.
        /// </summary>
        private static IviInstrumentClassInfo ImportIviComInstrumentClass(DriverBase driver, string instrumentClassName, DriverTypes driverTypes,
            bool isCloningEnabled)
        {
            IviComTypeLibrary typeLib = driver.IviCom.TypeLib;
            string interfaceName = 'I' + instrumentClassName;
            IviComInterface classInterface = typeLib.ReferencedTypeLibraries.SelectMany(l => l.Interfaces).FirstOrDefault(i => i.Name == interfaceName);
            if (null == classInterface)
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetExportedTypes())
                    .FirstOrDefault(t => t.IsInterface && t.Name == interfaceName);
                if (null == type)
                {
                    throw new ArgumentException("No loaded assembly defines the IVI-COM interface of the instrument class " + instrumentClassName + ".",
                        "instrumentClassName");
                }

                AssemblyName assemblyName = type.Assembly.GetName();
                IviComTypeLibrary imported = typeLib.ReferencedTypeLibraries[assemblyName.Name];
                if (null == imported)
                {
                    imported = new IviComTypeLibrary { Name = assemblyName.Name, FileName = assemblyName.Name + StringDecoder.Decode("ᒗᓍᓕᓕ"),
                        VersionMajor = assemblyName.Version.Major, VersionMinor = assemblyName.Version.Minor };
                    typeLib.ReferencedTypeLibraries.Add(imported);
                }

                classInterface = ImportIviComInterface(type, imported);
            }

            IviComTypeLibrary classTypeLib = classInterface.ParentTypeLibrary;
            var classInfo = new IviInstrumentClassInfo(instrumentClassName,
                new Version(classTypeLib.VersionMajor, classTypeLib.VersionMinor), null) { IviComRootInterface = classInterface };
            var implemented = new List<IviComInterface>();
            CollectReturnedInterfaces(classInterface, implemented);
            implemented.Remove(classInterface);
            if (isCloningEnabled)
            {
                IviComInterface clone = new IviComInterface { Name = classInterface.Name, HelpSummary = classInterface.HelpSummary, ParentTypeLibrary = typeLib,
                    BaseInterface = classInterface.BaseInterface };
                foreach (IviComProperty property in classInterface.Properties)
                {
                    clone.Properties.Add(new IviComProperty { Name = property.Name, Access = property.Access, Type = property.Type });
                }

                typeLib.Interfaces.Add(clone);
                classInterface = clone;
            }

            implemented.Insert(0, classInterface);
            foreach (IviComClass rootClass in typeLib.Classes.Where(c => c.IsRootClass))
            {
                implemented.ForEach(rootClass.BaseInterfaces.Add);
            }

            if ((driverTypes & DriverTypes.IviCWrapperDll) != 0)
            {
                driver.IviC.AddAttributes(implemented);
            }

            return classInfo;
        }

        /// <summary>
        /// Adds the interfaces the interface's properties return, and theirs in turn, to the list.
        /// </summary>
        internal static void CollectReturnedInterfaces(IviComInterface iface, List<IviComInterface> found)
        {
            foreach (IviComInterface returned in iface.Properties.Select(p => p.Type).OfType<IviComInterface>().Where(i => !found.Contains(i)))
            {
                found.Add(returned);
                CollectReturnedInterfaces(returned, found);
            }
        }

        /// <summary>
        /// Imports an interface of an interop assembly into the type library, with its properties of
        /// primitive, enum and interface types; an interface a property returns is imported as well.
        /// </summary>
        private static IviComInterface ImportIviComInterface(Type type, IviComTypeLibrary typeLib)
        {
            IviComInterface iface = typeLib.Interfaces[type.Name];
            if (null == iface)
            {
                iface = new IviComInterface { Name = type.Name, Guid = type.GUID, ParentTypeLibrary = typeLib };
                typeLib.Interfaces.Add(iface);
                foreach (PropertyInfo property in type.GetProperties())
                {
                    IviComType propertyType = ImportIviComType(property.PropertyType, typeLib);
                    if (null != propertyType)
                    {
                        PropertyAccess access = !property.CanWrite ? PropertyAccess.ReadOnly
                            : property.CanRead ? PropertyAccess.ReadWrite : PropertyAccess.WriteOnly;
                        iface.Properties.Add(new IviComProperty { Name = property.Name, Access = access, Type = propertyType });
                    }
                }
            }

            return iface;
        }

        private static IviComType ImportIviComType(Type type, IviComTypeLibrary typeLib)
        {
            if (type.IsInterface)
            {
                return ImportIviComInterface(type, typeLib);
            }

            if (type.IsEnum)
            {
                IviComEnum enumType = typeLib.Enums[type.Name];
                if (null == enumType)
                {
                    enumType = new IviComEnum { Name = type.Name, ParentTypeLibrary = typeLib };
                    foreach (string name in Enum.GetNames(type))
                    {
                        enumType.Members.Add(new IviComEnumMember { Name = name, Value = Convert.ToInt32(Enum.Parse(type, name)) });
                    }

                    typeLib.Enums.Add(enumType);
                }

                return enumType;
            }

            return IviComPrimitiveType.All.FirstOrDefault(p => p.DefaultValue != null && p.DefaultValue.GetType() == type);
        }
    }
}
