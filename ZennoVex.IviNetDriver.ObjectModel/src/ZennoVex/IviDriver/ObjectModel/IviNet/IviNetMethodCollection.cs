namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// The methods of a type; overloads share one name.
    /// </summary>
    public class IviNetMethodCollection : NamedItemCollection<IviNetMethod>
    {
        /// <summary>
        /// Creates an empty method collection.
        /// </summary>
        internal IviNetMethodCollection()
            : base(m => m.Name)
        {
        }
    }
}
