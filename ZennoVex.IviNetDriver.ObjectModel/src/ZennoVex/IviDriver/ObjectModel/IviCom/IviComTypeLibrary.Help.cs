namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The parts of an IVI-COM type library the help pages read.
    /// </summary>
    public partial class IviComTypeLibrary
    {
        private readonly Dictionary<string, string> customFields = new Dictionary<string, string>();

        /// <summary>
        /// Gets the user-defined documentation fields of the type library, by field name.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields; }
        }

        /// <summary>
        /// Gets whether the type library comes from elsewhere, i.e. it was added as a referenced
        /// type library of another one rather than defined by the driver.
        /// </summary>
        public bool IsImported { get; private set; }

        /// <summary>
        /// Gets the interface at the top of the library's hierarchy: the default interface of the
        /// root class, or the first interface when the library has no root class.
        /// </summary>
        public IviComInterface RootInterface
        {
            get
            {
                IviComClass rootClass = this.RootClass;
                return (rootClass != null && rootClass.DefaultInterface != null) ? rootClass.DefaultInterface : this.interfaces.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets whether the type library is the IVI driver type library that every driver references.
        /// </summary>
        public static bool IsIviDriverTypeLib(IviComTypeLibrary typeLib)
        {
            return typeLib != null && typeLib.Name == StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛᒵᓒᓋ");
        }

        /// <summary>
        /// Gets the enumerations of the library, with the error and warning codes enumeration when
        /// asked for and the library has one.
        /// </summary>
        public IviComEnum[] GetAllEnums(bool includeErrorAndWarningCodesEnum)
        {
            List<IviComEnum> result = this.enums.ToList();
            if (includeErrorAndWarningCodesEnum && this.ErrorAndWarningCodesEnum != null && !result.Contains(this.ErrorAndWarningCodesEnum))
            {
                result.Add(this.ErrorAndWarningCodesEnum);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the anchor of the type library on a help page: its namespace, or its name when it has none.
        /// </summary>
        public string GetHtmlAnchor()
        {
            return string.IsNullOrEmpty(this.Namespace) ? this.Name : this.Namespace;
        }

        private sealed class ReferenceCollection : NamedItemCollection<IviComTypeLibrary>
        {
            internal ReferenceCollection()
                : base(x => x.Name)
            {
            }

            protected override void InsertItem(int index, IviComTypeLibrary item)
            {
                item.IsImported = true;
                base.InsertItem(index, item);
            }
        }
    }
}
