namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Capability groups and IVI.NET view of an instrument class.
    /// </summary>
    public partial class IviInstrumentClassInfo
    {
        /// <summary>
        /// Gets whether this is the inherent IVI driver class, whose root interface is the inherent driver interface.
        /// </summary>
        public bool IsIviDriver
        {
            get { return null != this.IviNetRootInterface && InherentTypes.DriverInterfaceName == this.IviNetRootInterface.Name; }
        }

        /// <summary>
        /// Gets the IVI.NET view of the class.
        /// </summary>
        public IviNetInstrumentClassInfo IviNet
        {
            get { return new IviNetInstrumentClassInfo(this.IviNetRootInterface); }
        }

        /// <summary>
        /// Gets the driver whose instrument classes hold this class, null while it is in none.
        /// </summary>
        internal DriverBase Driver { get; set; }

        /// <summary>
        /// Gets the capability groups: one for each interface of the class's IVI.NET root interface, supported when a
        /// class or struct of the driver's assembly implements it.
        /// </summary>
        public IEnumerable<CapabilityGroup> CapabilityGroups
        {
            get
            {
                if (null == this.IviNetRootInterface)
                {
                    return Enumerable.Empty<CapabilityGroup>();
                }

                return IviNetClass.GetInterfaceClosure(this.IviNetRootInterface).Select(i => new CapabilityGroup(
                    i.Name,
                    i.HelpSummary,
                    null != this.Driver && null != this.Driver.IviNet && null != this.Driver.IviNet.Assembly.FindTypeImplementingInterface(i))).ToList();
            }
        }
    }

    /// <summary>
    /// The instrument classes of a driver; each class added learns the driver it belongs to.
    /// </summary>
    public class IviInstrumentClassCollection : NamedItemCollection<IviInstrumentClassInfo>
    {
        private readonly DriverBase driver;

        /// <summary>
        /// Creates the empty collection of the driver.
        /// </summary>
        internal IviInstrumentClassCollection(DriverBase driver)
            : base(c => c.Name)
        {
            this.driver = driver;
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, IviInstrumentClassInfo item)
        {
            item.Driver = this.driver;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// The IVI.NET view of an instrument class.
    /// </summary>
    public class IviNetInstrumentClassInfo
    {
        /// <summary>
        /// Creates the view.
        /// </summary>
        internal IviNetInstrumentClassInfo(IviNetInterface rootInterface)
        {
            this.RootInterface = rootInterface;
        }

        /// <summary>
        /// Gets the root interface of the class.
        /// </summary>
        public IviNetInterface RootInterface { get; private set; }
    }
}
