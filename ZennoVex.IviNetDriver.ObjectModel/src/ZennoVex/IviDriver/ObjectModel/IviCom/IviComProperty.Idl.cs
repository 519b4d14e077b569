namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// The IDL placement of a property's accessors.
    /// </summary>
    public partial class IviComProperty
    {
        /// <summary>
        /// Gets or sets the position of the property getter among its interface's IDL entries; -1
        /// puts it after all numbered entries.
        /// </summary>
        public int GetterIdlIndex { get; set; }

        /// <summary>
        /// Gets or sets the position of the property setter among its interface's IDL entries; -1
        /// puts it after all numbered entries.
        /// </summary>
        public int SetterIdlIndex { get; set; }
    }
}
