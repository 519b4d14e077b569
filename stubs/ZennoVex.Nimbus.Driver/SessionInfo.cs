// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver looks up, plus
// the resource name the session was opened on.
namespace ZennoVex.Nimbus
{
    /// <summary>
    /// A driver session: its options and the instrument model it talks to.
    /// </summary>
    public sealed class SessionInfo
    {
        internal SessionInfo(string resourceName, InitOptions initOptions, string instrumentModel)
        {
            this.ResourceName = resourceName;
            this.InitOptions = initOptions;
            this.InstrumentModel = instrumentModel;
        }

        public string ResourceName { get; private set; }

        public InitOptions InitOptions { get; private set; }

        public string InstrumentModel { get; private set; }
    }
}
