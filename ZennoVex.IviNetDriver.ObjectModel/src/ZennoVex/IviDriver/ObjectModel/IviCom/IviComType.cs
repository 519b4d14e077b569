namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;

    /// <summary>
    /// This type is the base of every type declared in an IVI-COM type library.
    /// </summary>
    public abstract partial class IviComType
    {
        /// <summary>
        /// Gets or sets the name of the type.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the help summary of the type.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets the help context ID of the type.
        /// </summary>
        public int HelpContextId { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the type.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets the type library that declares the type.
        /// </summary>
        public IviComTypeLibrary ParentTypeLibrary { get; set; }
    }
}
