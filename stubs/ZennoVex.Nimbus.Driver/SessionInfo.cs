// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver looks up.
namespace ZennoVex.Nimbus
{
    /// <summary>
    /// A driver session: its options and the instrument model it talks to.
    /// </summary>
    public sealed class SessionInfo
    {
        internal SessionInfo(InitOptions initOptions, string instrumentModel)
        {
            this.InitOptions = initOptions;
            this.InstrumentModel = instrumentModel;
        }

        public InitOptions InitOptions { get; private set; }

        public string InstrumentModel { get; private set; }
    }
}
