namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents an IVI-COM class (coclass).
    /// </summary>
    public class IviComClass : IviComUserDefinedType
    {
        private readonly NamedItemCollection<IviComInterface> baseInterfaces = new NamedItemCollection<IviComInterface>(x => x.Name);

        /// <summary>
        /// Gets the interfaces the class implements.
        /// </summary>
        public NamedItemCollection<IviComInterface> BaseInterfaces
        {
            get { return this.baseInterfaces; }
        }

        /// <summary>
        /// Gets or sets the default interface of the class.
        /// </summary>
        public IviComInterface DefaultInterface { get; set; }

        /// <summary>
        /// Gets or sets the ProgID of the class.
        /// </summary>
        public string ProgId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this is the driver's root class. Only the root class
        /// is created by clients, so it is the one class with a ProgID.
        /// </summary>
        public bool IsRootClass
        {
            get { return !string.IsNullOrEmpty(this.ProgId); }
        }

        /// <summary>
        /// Gets a value indicating whether this class implements a repeated capability: every
        /// class of a driver type library other than the root class does.
        /// </summary>
        public bool IsRepCapClass
        {
            get { return !this.IsRootClass; }
        }
    }
}
