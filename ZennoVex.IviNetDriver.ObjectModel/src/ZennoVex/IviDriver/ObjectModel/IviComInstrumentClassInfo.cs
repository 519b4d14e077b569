namespace ZennoVex.IviDriver.ObjectModel
{
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The IVI-COM side of an IVI instrument class: its root interface and the type library that defines it.
    /// </summary>
    public class IviComInstrumentClassInfo
    {
        internal IviComInstrumentClassInfo(IviComInterface rootInterface)
        {
            this.RootInterface = rootInterface;
        }

        /// <summary>
        /// Gets the root interface of the class; null when the class has no IVI-COM interface.
        /// </summary>
        public IviComInterface RootInterface { get; private set; }

        /// <summary>
        /// Gets the name of the type library that defines the root interface; null without one.
        /// </summary>
        public string TypeLibName
        {
            get { return (this.RootInterface == null || this.RootInterface.ParentTypeLibrary == null) ? null : this.RootInterface.ParentTypeLibrary.Name; }
        }
    }
}
