namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Linq;
    using System.Reflection;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Adds inherent capabilities, LXI settings and IVI instrument classes to a driver.
    /// </summary>
    public static partial class InstrumentClassUtility
    {
        /// <summary>
        /// The name of the IVI LXI synchronization class, whose root interface is "I" + this name.
        /// </summary>
        internal const string LxiSyncClassName = "IviLxiSync";

        /// <summary>
        /// Adds the inherent capabilities: the driver's main class implements the inherent driver interface
        /// (which derives from <see cref="IDisposable"/>) and <see cref="IServiceProvider"/>; the root
        /// interface derives from the inherent driver interface when deriveRootInterface is true.
        /// </summary>
        public static void AddInherentCapabilities(DriverBase driver, DriverTypes driverTypes, bool deriveRootInterface)
        {
            if (null != driver.IviNet)
            {
                IviNetAssembly assembly = driver.IviNet.Assembly;
                IviNetAssembly inherentAssembly = assembly.ReferencedAssemblies[InherentTypes.AssemblyName];
                if (null == inherentAssembly)
                {
                    inherentAssembly = new IviNetAssembly(null) { Name = InherentTypes.AssemblyName, DefaultNamespace = InherentTypes.AssemblyName,
                        IsImported = true };
                    assembly.ReferencedAssemblies.Add(inherentAssembly);
                }

                IviNetInterface driverInterface = inherentAssembly.Interfaces[InherentTypes.DriverInterfaceName];
                if (null == driverInterface)
                {
                    driverInterface = new IviNetInterface { BaseName = InherentTypes.DriverInterfaceName, Namespace = InherentTypes.AssemblyName,
                        ParentAssembly = inherentAssembly, IsImported = true };
                    driverInterface.BaseInterfaces.Add(FindReferencedInterface(assembly, typeof(IDisposable)));
                    inherentAssembly.Interfaces.Add(driverInterface);
                    inherentAssembly.RootInterface = driverInterface;
                }

                if (deriveRootInterface && !assembly.RootInterface.BaseInterfaces.Contains(driverInterface))
                {
                    assembly.RootInterface.BaseInterfaces.Add(driverInterface);
                }

                assembly.RootClass.AddImplementedInterface(driverInterface, driver.IviNetTypeCache);
                assembly.RootClass.AddImplementedInterface(FindReferencedInterface(assembly, typeof(IServiceProvider)), driver.IviNetTypeCache);
            }

            AddIviComInherentCapabilities(driver, driverTypes, deriveRootInterface);
        }

        /// <summary>
        /// Sets the LXI compliance level of the driver.
        /// </summary>
        public static void SetLxiComplianceLevel(DriverBase driver, DriverTypes driverTypes, LxiComplianceLevel lxiComplianceLevel, bool isCloningEnabled)
        {
            driver.Lxi = new LxiInfo(lxiComplianceLevel);
            if (null != driver.IviNet && LxiComplianceLevel.None != lxiComplianceLevel)
            {
                driver.Lxi.IviLxiSync = ImportInstrumentClass(driver, LxiSyncClassName, false, isCloningEnabled);
            }

            SetIviComLxiComplianceLevel(driver, driverTypes, lxiComplianceLevel, isCloningEnabled);
        }

        /// <summary>
        /// Adds the named IVI instrument class: its IVI.NET root interface ("I" + class name) is taken from
        /// the referenced assemblies or else imported from the loaded assembly that defines it. With cloning
        /// the driver gets its own copy of that interface. The driver's main class implements the interface
        /// and, when deriveRootInterface is true, the root interface derives from it.
        /// </summary>
        public static void AddInstrumentClass(DriverBase driver, string instrumentClassName, DriverTypes driverTypes, bool deriveRootInterface,
            bool isCloningEnabled)
        {
            if (null != driver.IviNet && null == driver.IviInstrumentClasses[instrumentClassName])
            {
                driver.IviInstrumentClasses.Add(ImportInstrumentClass(driver, instrumentClassName, deriveRootInterface, isCloningEnabled));
            }

            AddIviComInstrumentClass(driver, instrumentClassName, driverTypes, deriveRootInterface, isCloningEnabled);
        }

        /// <summary>
        /// The IVI.NET part of <see cref="AddInstrumentClass"/>: returns the class, which the driver's main class implements.
        /// </summary>
        private static IviInstrumentClassInfo ImportInstrumentClass(DriverBase driver, string instrumentClassName, bool deriveRootInterface,
            bool isCloningEnabled)
        {
            IviNetAssembly assembly = driver.IviNet.Assembly;
            string interfaceName = 'I' + instrumentClassName;
            IviNetInterface classInterface = assembly.ReferencedAssemblies.SelectMany(a => a.Interfaces).FirstOrDefault(i => i.Name == interfaceName);
            if (null == classInterface)
            {
                Assembly definingAssembly = AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => !a.IsDynamic && a.GetExportedTypes().Any(t => t.IsInterface && t.Name == interfaceName));
                if (null == definingAssembly)
                {
                    throw new ArgumentException("No loaded assembly defines the IVI.NET interface of the instrument class " + instrumentClassName + ".",
                        "instrumentClassName");
                }

                IviNetAssembly imported = IviNetAssemblyImporter.ImportAssembly(definingAssembly, false);
                assembly.ReferencedAssemblies.Add(imported);
                classInterface = imported.Interfaces[interfaceName];
            }

            Version version = classInterface.ParentAssembly.Version;
            // The class's root interface is the root interface of the assembly defining it.
            classInterface.ParentAssembly.RootInterface = classInterface.ParentAssembly.RootInterface ?? classInterface;
            if (isCloningEnabled)
            {
                classInterface = CloneInterface(classInterface, assembly);
            }

            if (deriveRootInterface)
            {
                assembly.RootInterface.BaseInterfaces.Add(classInterface);
            }

            assembly.RootClass.AddImplementedInterface(classInterface, driver.IviNetTypeCache);
            return new IviInstrumentClassInfo(instrumentClassName, version, classInterface);
        }

        /// <summary>
        /// IVI-COM and IVI-C part of <see cref="AddInherentCapabilities"/>.
        /// </summary>
        static partial void AddIviComInherentCapabilities(DriverBase driver, DriverTypes driverTypes, bool deriveRootInterface);

        /// <summary>
        /// IVI-COM and IVI-C part of <see cref="SetLxiComplianceLevel"/>.
        /// </summary>
        static partial void SetIviComLxiComplianceLevel(DriverBase driver, DriverTypes driverTypes, LxiComplianceLevel lxiComplianceLevel,
            bool isCloningEnabled);

        /// <summary>
        /// IVI-COM and IVI-C part of <see cref="AddInstrumentClass"/>.
        /// </summary>
        static partial void AddIviComInstrumentClass(DriverBase driver, string instrumentClassName, DriverTypes driverTypes, bool deriveRootInterface,
            bool isCloningEnabled);

        private static IviNetInterface FindReferencedInterface(IviNetAssembly assembly, Type type)
        {
            return assembly.ReferencedAssemblies.SelectMany(a => a.Interfaces).First(i => i.NamespaceQualifiedName == type.FullName);
        }

        private static IviNetInterface CloneInterface(IviNetInterface original, IviNetAssembly assembly)
        {
            IviNetInterface clone = new IviNetInterface { BaseName = original.BaseName, Namespace = assembly.DefaultNamespace, ParentAssembly = assembly,
                HelpSummary = original.HelpSummary };
            foreach (IviNetInterface baseInterface in original.BaseInterfaces)
            {
                clone.BaseInterfaces.Add(baseInterface);
            }

            foreach (IviNetTypeMember member in original.Methods.Cast<IviNetTypeMember>().Concat(original.Properties).Concat(original.Events))
            {
                member.CreateImplementation(clone);
            }

            assembly.Interfaces.Add(clone);
            return clone;
        }
    }
}
