// Stand-in for the ZennoVex.Nimbus driver runtime: the repeated capability base class the build
// tool looks up by name.
namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Base of a repeated capability instance node, e.g. one channel, named by its physical name.
    /// </summary>
    public abstract class RepCap : DriverNode
    {
        protected RepCap(DriverNode parent, string physicalName)
            : base(parent)
        {
            this.PhysicalName = physicalName;
        }

        public string PhysicalName { get; private set; }
    }
}
