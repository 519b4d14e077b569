namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// The file sources of the "VersionPolicy.wxs" fragment.
    /// </summary>
    public partial class GenerateVersionPolicyWxs
    {
        /// <summary>
        /// The folder, relative to the WiX source, that holds the policy files of one bitness:
        /// "x86\" or "x64\".
        /// </summary>
        private string GetFileSource(Bitness bitness)
        {
            return this.GetBitness(bitness) + @"\";
        }
    }
}
