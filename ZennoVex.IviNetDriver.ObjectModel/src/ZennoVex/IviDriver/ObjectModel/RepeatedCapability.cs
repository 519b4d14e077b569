namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A repeated capability of a driver, e.g. the channels of an instrument.
    /// </summary>
    public class RepeatedCapability
    {
        /// <summary>
        /// Creates a repeated capability with the specified name.
        /// </summary>
        public RepeatedCapability(string name)
        {
            this.Name = name;
            this.PhysicalNameLists = new List<string>();
        }

        /// <summary>
        /// Gets the name of the repeated capability.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets how the repeated capability is exposed.
        /// </summary>
        public RepeatedCapabilityStyle Style { get; set; }

        /// <summary>
        /// Gets or sets whether the physical names are known only at run time.
        /// </summary>
        public bool IsDynamic { get; set; }

        /// <summary>
        /// Gets or sets the repeated capability this one is nested in, null for a top-level one.
        /// </summary>
        public RepeatedCapability Parent { get; set; }

        /// <summary>
        /// Gets the physical name lists, one per model group.
        /// </summary>
        public IList<string> PhysicalNameLists { get; private set; }

        /// <summary>
        /// Returns the physical names the lists hold, in their order: each list is comma separated,
        /// and an entry "Name1-4" stands for Name1, Name2, Name3 and Name4.
        /// </summary>
        public IEnumerable<string> ExpandPhysicalNameLists()
        {
            foreach (string entry in this.PhysicalNameLists.SelectMany(l => l.Split(',')).Select(n => n.Trim()).Where(n => n.Length > 0))
            {
                Match range = Regex.Match(entry, @"^(\D*)(\d+)-(\d+)$");
                if (!range.Success)
                {
                    yield return entry;
                    continue;
                }

                for (int i = int.Parse(range.Groups[2].Value); i <= int.Parse(range.Groups[3].Value); i++)
                {
                    yield return range.Groups[1].Value + i;
                }
            }
        }
    }
}
