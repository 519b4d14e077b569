// Sample driver (not part of the product): the instrument models and families the weaver's
// model-specific generators and the configuration store generator read.
using ZennoVex.Nimbus;

namespace SampleDmm
{
    /// <summary>
    /// The supported models; SD2010 is simulated when the driver setup names no model.
    /// </summary>
    [InstrumentModels("SD2010")]
    internal static class Models
    {
        private const string SD2010 = "SD2010";
        private const string SD2020 = "SD2020";
        private const string SD3000 = "SD3000";
    }

    /// <summary>
    /// The model families: SD2 holds SD2010 and SD2020.
    /// </summary>
    [InstrumentFamilies]
    internal static class Families
    {
        private const string SD2 = "SD2";
    }
}
