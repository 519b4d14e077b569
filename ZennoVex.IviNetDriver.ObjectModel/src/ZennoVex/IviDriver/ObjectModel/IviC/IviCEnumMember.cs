namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// A value of an IVI-C attribute or parameter: a macro named with the library prefix.
    /// </summary>
    public partial class IviCEnumMember
    {
        /// <summary>
        /// Gets or sets the macro name with the library prefix, e.g. <c>AGDMM_VAL_DC_VOLTS</c>.
        /// </summary>
        public string PrefixedName { get; set; }
    }
}
