namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An interface type.
    /// </summary>
    public partial class IviNetInterface : IviNetTypeMemberContainer
    {
    }
}
