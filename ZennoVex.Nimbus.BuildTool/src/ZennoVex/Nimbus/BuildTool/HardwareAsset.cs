/*
 * Plain record of a hardware asset's id, name and resource descriptor.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    internal class HardwareAsset
    {
        internal int Id { get; set; }
        internal string Name { get; set; }
        internal string ResourceDescriptor { get; set; }
    }
}
