namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Linq;

    /// <summary>
    /// The parts of an IVI-COM interface the help pages read.
    /// </summary>
    public partial class IviComInterface
    {
        /// <summary>
        /// Gets the methods and then the properties of the interface, those of its base interfaces
        /// first when asked for.
        /// </summary>
        public IviComMethodAndPropertyBase[] GetAllMembers(bool includeBaseInterfaces)
        {
            return this.GetAllMethods(includeBaseInterfaces).Cast<IviComMethodAndPropertyBase>().Concat(this.GetAllProperties(includeBaseInterfaces)).ToArray();
        }
    }
}
