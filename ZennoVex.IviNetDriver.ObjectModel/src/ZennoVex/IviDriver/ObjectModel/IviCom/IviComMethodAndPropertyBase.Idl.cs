namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// The IDL placement of a method or property.
    /// </summary>
    public abstract partial class IviComMethodAndPropertyBase
    {
        /// <summary>
        /// Gets or sets the help context id written with the member's IDL declaration.
        /// </summary>
        public int HelpContextId { get; set; }

        /// <summary>
        /// Gets or sets the position of a method among its interface's IDL entries; -1 puts it
        /// after all numbered entries. Properties use GetterIdlIndex and SetterIdlIndex.
        /// </summary>
        public int IdlIndex { get; set; }
    }
}
