// Stand-in for the ZennoVex.Nimbus driver runtime: the repeated capability base class the build
// tool looks up by name.
namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Base of a repeated capability instance node, e.g. one channel.
    /// </summary>
    public abstract class RepCap : DriverNode
    {
        protected RepCap(DriverNode parent)
            : base(parent)
        {
        }
    }
}
