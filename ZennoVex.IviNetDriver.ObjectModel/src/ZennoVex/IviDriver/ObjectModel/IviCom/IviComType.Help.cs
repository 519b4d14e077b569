namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Collections.Generic;

    /// <summary>
    /// The parts of an IVI-COM type the help pages read.
    /// </summary>
    public abstract partial class IviComType
    {
        private readonly Dictionary<string, string> customFields = new Dictionary<string, string>();

        /// <summary>
        /// Gets the user-defined documentation fields of the type, by field name.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields; }
        }

        /// <summary>
        /// Gets the anchor of the type on a help page: its namespace-qualified name.
        /// </summary>
        public string GetHtmlAnchor()
        {
            return this.NamespaceQualifiedName;
        }
    }
}
