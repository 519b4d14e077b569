namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// A parameter placeholder of an instrument command or response.
    /// </summary>
    public class InstrumentCommandOrResponseParamTag
    {
        /// <summary>
        /// Creates the tag from its match.
        /// </summary>
        internal InstrumentCommandOrResponseParamTag(Match match, string paramName)
        {
            this.Match = match;
            this.ParamName = paramName;
        }

        /// <summary>
        /// Gets the match of the placeholder in the command text.
        /// </summary>
        public Match Match { get; private set; }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        public string ParamName { get; private set; }
    }

    /// <summary>
    /// A repeated capability placeholder of an instrument command.
    /// </summary>
    public class InstrumentCommandRepCapTag
    {
        /// <summary>
        /// Creates the tag from its match.
        /// </summary>
        internal InstrumentCommandRepCapTag(Match match, string repCapName)
        {
            this.Match = match;
            this.RepCapName = repCapName;
        }

        /// <summary>
        /// Gets the match of the placeholder in the command text.
        /// </summary>
        public Match Match { get; private set; }

        /// <summary>
        /// Gets the name of the repeated capability, empty for the one the member is associated with.
        /// </summary>
        public string RepCapName { get; private set; }
    }

    /// <summary>
    /// A placeholder for the name of a repeated capability instance.
    /// </summary>
    public class InstrumentCommandRepCapNameTag : InstrumentCommandRepCapTag
    {
        /// <summary>
        /// Creates the tag from its match.
        /// </summary>
        internal InstrumentCommandRepCapNameTag(Match match, string repCapName)
            : base(match, repCapName)
        {
        }
    }

    /// <summary>
    /// A placeholder for the index of a repeated capability instance.
    /// </summary>
    public class InstrumentCommandRepCapIndexTag : InstrumentCommandRepCapTag
    {
        /// <summary>
        /// Creates the tag from its match.
        /// </summary>
        internal InstrumentCommandRepCapIndexTag(Match match, string repCapName)
            : base(match, repCapName)
        {
        }
    }
}
