namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Parses instrument command texts into their placeholders (see <see cref="InstrumentCommandSpecifier"/>).
    /// </summary>
    public static class InstrumentCommandParser
    {
        private static readonly Regex Placeholder = new Regex(@"\{(?<kind>[@#]?)(?<name>\w*)\}");

        /// <summary>
        /// Parses the command; an empty command gives no placeholders.
        /// </summary>
        public static InstrumentCommandSpecifier ParseCommand(string command)
        {
            InstrumentCommandSpecifier specifier = new InstrumentCommandSpecifier();
            foreach (Match match in Placeholder.Matches(command))
            {
                string name = match.Groups["name"].Value;
                switch (match.Groups["kind"].Value)
                {
                    case "@":
                        ((List<InstrumentCommandRepCapNameTag>)specifier.RepCapNameTags).Add(new InstrumentCommandRepCapNameTag(match, name));
                        break;
                    case "#":
                        ((List<InstrumentCommandRepCapIndexTag>)specifier.RepCapIndexTags).Add(new InstrumentCommandRepCapIndexTag(match, name));
                        break;
                    default:
                        if (0 != name.Length)
                        {
                            ((List<InstrumentCommandOrResponseParamTag>)specifier.ParamTags).Add(new InstrumentCommandOrResponseParamTag(match, name));
                        }

                        break;
                }
            }

            return specifier;
        }
    }
}
