namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An interface type.
    /// </summary>
    public class IviNetInterface : IviNetTypeMemberContainer
    {
    }
}
