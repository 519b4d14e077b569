namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A value type with members.
    /// </summary>
    public partial class IviNetStruct : IviNetTypeMemberContainer
    {
        /// <summary>
        /// Creates an empty struct.
        /// </summary>
        internal IviNetStruct()
        {
        }
    }
}
