namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// An instrument command parsed into its placeholders: <c>{param}</c> for a parameter (or <c>{value}</c> for the
    /// property value), <c>{@RepCap}</c> for the name and <c>{#RepCap}</c> for the index of a repeated capability; the
    /// repeated capability name may be left out to mean the one the member is associated with.
    /// </summary>
    public class InstrumentCommandSpecifier
    {
        /// <summary>
        /// The text that opens a placeholder.
        /// </summary>
        public const string PlaceholderBeginStr = "{";

        /// <summary>
        /// The text that closes a placeholder.
        /// </summary>
        public const string PlaceholderEndStr = "}";

        /// <summary>
        /// The character that separates choices in a placeholder.
        /// </summary>
        public const char SeparatorStr = '|';

        /// <summary>
        /// Creates an empty specifier.
        /// </summary>
        internal InstrumentCommandSpecifier()
        {
            this.ParamTags = new List<InstrumentCommandOrResponseParamTag>();
            this.RepCapNameTags = new List<InstrumentCommandRepCapNameTag>();
            this.RepCapIndexTags = new List<InstrumentCommandRepCapIndexTag>();
        }

        /// <summary>
        /// Gets the parameter placeholders in the order they appear.
        /// </summary>
        public IEnumerable<InstrumentCommandOrResponseParamTag> ParamTags { get; private set; }

        /// <summary>
        /// Gets the repeated capability name placeholders in the order they appear.
        /// </summary>
        public IEnumerable<InstrumentCommandRepCapNameTag> RepCapNameTags { get; private set; }

        /// <summary>
        /// Gets the repeated capability index placeholders in the order they appear.
        /// </summary>
        public IEnumerable<InstrumentCommandRepCapIndexTag> RepCapIndexTags { get; private set; }
    }
}
