namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// The values a property accepts for the models an entry stands for: a range (Min, Max) or a list (AllowedValues).
    /// </summary>
    public class RangeCheckData
    {
        /// <summary>
        /// Gets the lower bound of the range.
        /// </summary>
        public double Min { get; internal set; }

        /// <summary>
        /// Gets the upper bound of the range.
        /// </summary>
        public double Max { get; internal set; }

        /// <summary>
        /// Gets whether the lower bound belongs to the range.
        /// </summary>
        public bool MinInclusive { get; internal set; }

        /// <summary>
        /// Gets whether the upper bound belongs to the range.
        /// </summary>
        public bool MaxInclusive { get; internal set; }

        /// <summary>
        /// Gets the allowed values of a list.
        /// </summary>
        public IEnumerable<string> AllowedValues { get; internal set; }
    }
}
