namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type is the base of the types a type library defines itself (classes, interfaces and
    /// enumerations), as opposed to the primitive types.
    /// </summary>
    public abstract class IviComUserDefinedType : IviComType
    {
        /// <summary>
        /// Creates the type with a new GUID.
        /// </summary>
        protected IviComUserDefinedType()
        {
            this.Guid = System.Guid.NewGuid();
        }
    }
}
