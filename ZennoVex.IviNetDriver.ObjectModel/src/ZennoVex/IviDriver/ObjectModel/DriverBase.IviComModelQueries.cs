namespace ZennoVex.IviDriver.ObjectModel
{
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The per-model queries of the IVI-COM help pages.
    /// </summary>
    public abstract partial class DriverBase
    {
        /// <summary>
        /// Gets whether the method is supported on the model: the entry for the model, else for
        /// its family, else the default entry; no entry means supported.
        /// </summary>
        public bool GetEffectiveMethodSupported(IviComMethod method, string model)
        {
            return this.IsSupported(method.SupportedMap, model);
        }

        /// <summary>
        /// Gets whether the property is supported on the model, looked up as for methods.
        /// </summary>
        public bool GetEffectivePropertySupported(IviComProperty property, string model)
        {
            return this.IsSupported(property.SupportedMap, model);
        }

        /// <summary>
        /// Gets the values the property accepts on the model; null when no entry applies.
        /// </summary>
        public RangeCheckData GetEffectiveRangeCheckData(IviComProperty property, string model)
        {
            return this.GetEffectiveEntry(property.RangeCheck.DataMap, model);
        }
    }
}
