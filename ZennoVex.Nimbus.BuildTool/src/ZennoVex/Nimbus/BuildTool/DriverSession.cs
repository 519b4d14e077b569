/*
 * Holds the settings of one driver session: default model, hardware asset name, setup string and
 * the boolean driver options.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    internal class DriverSession
    {
        internal int Id { get; private set; }
        internal int IdInitialSettings { get; private set; }
        internal int IdInitialSettingsDefaultModel { get; private set; }
        internal string Name { get; set; }
        internal string DefaultModel { get; set; }
        internal string HardwareAssetName { get; set; }
        internal string DriverSetup { get; set; }
        internal bool Cache { get; set; }
        internal bool RangeCheck { get; set; }
        internal bool RecordCoercions { get; set; }
        internal bool InterchangeCheck { get; set; }
        internal bool QueryInstrumentStatus { get; set; }
        internal bool Simulate { get; set; }

        /// <summary>
        /// Draws three consecutive ids from a shared factory. A fresh factory starting at 1 gives
        /// Id 1, IdInitialSettings 2 and IdInitialSettingsDefaultModel 3.
        /// </summary>
        internal DriverSession (ElementIdFactory idFactory)
        {
            Id = idFactory.NextId;
            IdInitialSettings = idFactory.NextId;
            IdInitialSettingsDefaultModel = idFactory.NextId;
        }
    }
}
