namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Style of a simulated property.
    /// </summary>
    public enum SimulationStyle
    {
        /// <summary>
        /// Static.
        /// </summary>
        Static,

        /// <summary>
        /// Dynamic.
        /// </summary>
        Dynamic,

        /// <summary>
        /// UseLastValueForAnySettingIfNoExactMatch.
        /// </summary>
        UseLastValueForAnySettingIfNoExactMatch
    }
}
