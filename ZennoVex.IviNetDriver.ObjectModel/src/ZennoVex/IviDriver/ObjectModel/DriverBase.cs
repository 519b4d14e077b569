namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Reflection;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Base class of the driver object models (IVI.NET, IVI-COM).
    /// </summary>
    public abstract partial class DriverBase
    {
        private IviNetTypeCache iviNetTypeCache;

        /// <summary>
        /// Creates an empty driver object model.
        /// </summary>
        protected DriverBase()
        {
            this.InstrumentFamilies = new NamedItemCollection<InstrumentFamily>(f => f.Name);
            this.RepeatedCapabilities = new NamedItemCollection<RepeatedCapability>(r => r.Name);
            this.IviInstrumentClasses = new IviInstrumentClassCollection(this);
        }

        #region '[ Kind and persistence ]'

        /// <summary>
        /// Gets the kind string of the project.
        /// </summary>
        public abstract string ProjectKind { get; }

        /// <summary>
        /// Gets the name of the software module the driver builds.
        /// </summary>
        public abstract string SoftwareModuleName { get; }

        /// <summary>
        /// Creates a new driver object model from XML.
        /// </summary>
        public abstract DriverBase LoadFromXml(string xml);

        /// <summary>
        /// Saves the driver object model to XML.
        /// </summary>
        public abstract string SaveToXml();

        #endregion

        #region '[ Identity ]'

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets the base name of the driver, the project name.
        /// </summary>
        public string BaseName
        {
            get { return this.ProjectName; }
        }

        /// <summary>
        /// Gets the file name, without extension, of the driver's 32-bit module: the software module name.
        /// </summary>
        public string ModuleName32
        {
            get { return this.SoftwareModuleName; }
        }

        /// <summary>
        /// Gets the file name, without extension, of the driver's 64-bit module: the software module name with "_64".
        /// </summary>
        public string ModuleName64
        {
            get { return this.SoftwareModuleName + "_64"; }
        }

        /// <summary>
        /// Gets or sets the copyright notice.
        /// </summary>
        public string Copyright { get; set; }

        /// <summary>
        /// Gets or sets the default instrument model.
        /// </summary>
        public string DefaultInstrumentModel { get; set; }

        /// <summary>
        /// Gets or sets the driver vendor.
        /// </summary>
        public string DriverVendor { get; set; }

        /// <summary>
        /// Gets or sets the instrument manufacturer.
        /// </summary>
        public string InstrumentManufacturer { get; set; }

        /// <summary>
        /// Gets the instrument families and their models.
        /// </summary>
        public NamedItemCollection<InstrumentFamily> InstrumentFamilies { get; private set; }

        /// <summary>
        /// Gets the repeated capabilities.
        /// </summary>
        public NamedItemCollection<RepeatedCapability> RepeatedCapabilities { get; private set; }

        /// <summary>
        /// Gets the IVI instrument classes the driver complies with.
        /// </summary>
        public NamedItemCollection<IviInstrumentClassInfo> IviInstrumentClasses { get; private set; }

        /// <summary>
        /// Gets the LXI settings, null when none are set.
        /// </summary>
        public LxiInfo Lxi { get; internal set; }

        #endregion

        #region '[ Sub-models ]'

        /// <summary>
        /// Gets or sets the IVI.NET part, null for drivers without one.
        /// </summary>
        public IviNetInfo IviNet { get; set; }

        /// <summary>
        /// Gets or sets the IVI-COM part, null for drivers without one.
        /// </summary>
        public IviComInfo IviCom { get; set; }

        /// <summary>
        /// Gets or sets the IVI-C part, null when there is no IVI-C wrapper.
        /// </summary>
        public IviCInfo IviC { get; set; }

        /// <summary>
        /// Gets the well-known types of the IVI.NET part.
        /// </summary>
        public IviNetTypeCache IviNetTypeCache
        {
            get { return this.iviNetTypeCache ?? (this.iviNetTypeCache = new IviNetTypeCache(this)); }
        }

        #endregion

        #region '[ Standard members ]'

        /// <summary>
        /// Adds the standard IVI.NET constructors to the specified driver class: resource name, ID query and
        /// reset, and the same with an option string.
        /// </summary>
        public static void AddStandardIviNetConstructors(DriverBase driver, IviNetClass driverClass)
        {
            IviNetType stringType = IviNetPrimitiveType.FromType(typeof(string));
            IviNetType booleanType = IviNetPrimitiveType.FromType(typeof(bool));
            foreach (bool withOptions in new[] { false, true })
            {
                IviNetMethod constructor = new IviNetMethod(ConstructorInfo.ConstructorName, driverClass, IviNetPrimitiveType.FromType(typeof(void)));
                constructor.IsConstructor = true;
                constructor.HelpSummary = "Creates an instance of the " + driver.ProjectName + " driver and opens an I/O session to the instrument.";
                constructor.Parameters.Add(new IviNetParameter("resourceName", stringType, ParameterDirection.In, constructor));
                constructor.Parameters.Add(new IviNetParameter("idQuery", booleanType, ParameterDirection.In, constructor));
                constructor.Parameters.Add(new IviNetParameter("reset", booleanType, ParameterDirection.In, constructor));
                if (withOptions)
                {
                    constructor.Parameters.Add(new IviNetParameter("options", stringType, ParameterDirection.In, constructor));
                }

                driverClass.Methods.Add(constructor);
            }
        }

        /// <summary>
        /// Returns the value a simulated property starts with: false, zero, the empty string, or the
        /// name of the first member of an enumeration; null for other types.
        /// </summary>
        public static object GetFactoryDefaultValueForSimulatedProperty(IviNetProperty property)
        {
            IviNetEnum enumType = property.Type as IviNetEnum;
            if (null != enumType)
            {
                return 0 == enumType.Members.Count ? null : enumType.Members[0].Name;
            }

            IviNetPrimitiveType primitive = property.Type as IviNetPrimitiveType;
            if (null == primitive || typeof(void) == primitive.RuntimeType)
            {
                return null;
            }

            return typeof(string) == primitive.RuntimeType ? string.Empty : Activator.CreateInstance(primitive.RuntimeType);
        }

        #endregion
    }
}
