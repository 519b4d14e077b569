namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Linq;

    /// <summary>
    /// This type represents an IVI-COM type library.
    /// </summary>
    public partial class IviComTypeLibrary
    {
        private readonly NamedItemCollection<IviComClass> classes = new NamedItemCollection<IviComClass>(x => x.Name);
        private readonly NamedItemCollection<IviComInterface> interfaces = new NamedItemCollection<IviComInterface>(x => x.Name);
        private readonly NamedItemCollection<IviComEnum> enums = new NamedItemCollection<IviComEnum>(x => x.Name);
        private readonly NamedItemCollection<IviComTypeLibrary> referencedTypeLibraries = new ReferenceCollection();

        /// <summary>
        /// Gets or sets the name of the type library.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the namespace of the interop assembly.
        /// </summary>
        public string Namespace { get; set; }

        /// <summary>
        /// Gets or sets the file name of the type library.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the interop assembly.
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the file name of the interop assembly.
        /// </summary>
        public string AssemblyFileName { get; set; }

        /// <summary>
        /// Gets or sets the help summary of the type library.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets the help context ID of the type library.
        /// </summary>
        public int HelpContextId { get; set; }

        /// <summary>
        /// Gets or sets the major version of the type library.
        /// </summary>
        public int VersionMajor { get; set; }

        /// <summary>
        /// Gets or sets the minor version of the type library.
        /// </summary>
        public int VersionMinor { get; set; }

        /// <summary>
        /// Gets or sets the first error code of the driver.
        /// </summary>
        public uint ErrorCodeBase { get; set; }

        /// <summary>
        /// Gets or sets the first warning code of the driver.
        /// </summary>
        public int WarningCodeBase { get; set; }

        /// <summary>
        /// Gets or sets the enum that holds the driver's error and warning codes.
        /// </summary>
        public IviComEnum ErrorAndWarningCodesEnum { get; set; }

        /// <summary>
        /// Gets the classes of the type library.
        /// </summary>
        public NamedItemCollection<IviComClass> Classes
        {
            get { return this.classes; }
        }

        /// <summary>
        /// Gets the interfaces of the type library.
        /// </summary>
        public NamedItemCollection<IviComInterface> Interfaces
        {
            get { return this.interfaces; }
        }

        /// <summary>
        /// Gets the enums of the type library.
        /// </summary>
        public NamedItemCollection<IviComEnum> Enums
        {
            get { return this.enums; }
        }

        /// <summary>
        /// Gets the type libraries whose types this type library uses.
        /// </summary>
        public NamedItemCollection<IviComTypeLibrary> ReferencedTypeLibraries
        {
            get { return this.referencedTypeLibraries; }
        }

        /// <summary>
        /// Returns a help context ID that neither the type library nor any of its types uses yet.
        /// </summary>
        /// <returns>One more than the highest help context ID in use.</returns>
        public int GetUniqueHelpContextId()
        {
            var types = this.classes.Cast<IviComType>().Concat(this.interfaces).Concat(this.enums);
            if (this.ErrorAndWarningCodesEnum != null)
            {
                types = types.Concat(new IviComType[] { this.ErrorAndWarningCodesEnum });
            }
            return types.Select(t => t.HelpContextId).Concat(new[] { this.HelpContextId }).Max() + 1;
        }
    }
}
