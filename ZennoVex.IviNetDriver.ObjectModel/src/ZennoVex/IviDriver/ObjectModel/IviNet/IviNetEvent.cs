namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An event.
    /// </summary>
    public partial class IviNetEvent : IviNetTypeMember
    {
        /// <summary>
        /// Creates an event of the specified type.
        /// </summary>
        internal IviNetEvent(string name, IviNetTypeMemberContainer parentType, IviNetType handlerType)
            : base(name, parentType)
        {
            this.Delegate = handlerType;
        }

        /// <summary>
        /// Gets the delegate type of the event.
        /// </summary>
        internal IviNetType Delegate { get; private set; }

        /// <inheritdoc/>
        internal override IviNetTypeMember CreateImplementation(IviNetTypeMemberContainer parentType)
        {
            IviNetEvent implementation = new IviNetEvent(this.Name, parentType, this.Delegate) { HelpSummary = this.HelpSummary };
            parentType.Events.Add(implementation);
            return implementation;
        }
    }
}
