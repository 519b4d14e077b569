namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type is the base of every type declared in an IVI-COM type library.
    /// </summary>
    public abstract partial class IviComType
    {
        /// <summary>
        /// Gets the name of the type qualified with the namespace of its type library's interop
        /// assembly; a type of no type library (a primitive type) has its bare name.
        /// </summary>
        public string NamespaceQualifiedName
        {
            get
            {
                return (this.ParentTypeLibrary == null || string.IsNullOrEmpty(this.ParentTypeLibrary.Namespace))
                    ? this.Name
                    : this.ParentTypeLibrary.Namespace + "." + this.Name;
            }
        }
    }
}
