namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// How a property checks the values written to it, per model.
    /// </summary>
    public class RangeCheckInfo
    {
        /// <summary>
        /// Creates a range check of style None.
        /// </summary>
        internal RangeCheckInfo()
        {
            this.DataMap = new ModelSpecificCollection<RangeCheckData>();
        }

        /// <summary>
        /// Gets or sets the style of the check.
        /// </summary>
        public RangeCheckStyle Style { get; set; }

        /// <summary>
        /// Gets the values per model; the empty key stands for all models.
        /// </summary>
        public ModelSpecificCollection<RangeCheckData> DataMap { get; private set; }
    }
}
