using System;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The help formats an <see cref="IviNetDriverHelpBuilder"/> writes.
    /// </summary>
    [Flags]
    public enum IviNetDriverHelpFormats
    {
        /// <summary>
        /// No format.
        /// </summary>
        None = 0,

        /// <summary>
        /// HTML Help 1.x project files (.hhp, .hhc, .hhk).
        /// </summary>
        Help1 = 1,

        /// <summary>
        /// Help 2.x collection files.
        /// </summary>
        Help2 = 2,

        /// <summary>
        /// Help 3 (Help Viewer) content.
        /// </summary>
        Help3 = 4,

        /// <summary>
        /// All formats.
        /// </summary>
        All = Help1 | Help2 | Help3
    }
}
