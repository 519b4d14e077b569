// Sample driver (not part of the product): what the configuration store generator reads from a
// driver assembly.
using ZennoVex.Nimbus;

[assembly: SupportedInstrumentClass("IviDmm", 4, 1)]
[assembly: HardwareAsset("BenchDmm", "TCPIP0::bench-dmm.example::INSTR")]
[assembly: DriverSession("SampleDmmSession", HardwareAsset = "BenchDmm", DriverSetup = "Model=SD2020", Cache = true, RangeCheck = true,
    QueryInstrumentStatus = true)]
[assembly: DriverSession("SampleDmmSimulated", DriverSetup = "Model=SD3000", Cache = true, RangeCheck = true, Simulate = true)]
[assembly: LogicalName("SampleDmm", "SampleDmmSession")]
[assembly: ConfigurableInitialSetting("TriggerDelay", 0.5, Description = "Trigger delay in seconds applied when a session opens.")]
[assembly: ConfigurableInitialSetting("DisplayEnabled", true, UsedInSession = UsedInSession.Required,
    Description = "Whether the front panel display stays on.")]
