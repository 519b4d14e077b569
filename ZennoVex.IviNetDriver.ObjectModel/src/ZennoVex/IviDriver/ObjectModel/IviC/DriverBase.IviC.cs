namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviC;

    /// <summary>
    /// The IVI-C members of the driver object model.
    /// </summary>
    public abstract partial class DriverBase
    {
        /// <summary>
        /// Removes from the IVI-C library every attribute that only an IVI class driver implements.
        /// </summary>
        public void RemoveIviCClassDriverAttributes()
        {
            foreach (IviCBranchNode branch in this.IviC.Library.RootNode.GetSubtree())
            {
                foreach (IviCAttribute attribute in branch.Attributes.Where(a => a.IsClassDriverAttribute).ToList())
                {
                    branch.Attributes.Remove(attribute);
                }
            }
        }
    }
}
