namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A method or constructor.
    /// </summary>
    public partial class IviNetMethod : IviNetMethodAndPropertyBase
    {
        /// <summary>
        /// Creates a method of the specified type.
        /// </summary>
        internal IviNetMethod(string name, IviNetTypeMemberContainer parentType, IviNetType returnValueType)
            : base(name, parentType)
        {
            this.ReturnValueType = returnValueType;
        }

        /// <summary>
        /// Gets the type of the return value.
        /// </summary>
        internal IviNetType ReturnValueType { get; private set; }

        /// <summary>
        /// Gets or sets the help summary of the return value.
        /// </summary>
        public string ReturnValueHelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the method is a constructor.
        /// </summary>
        internal bool IsConstructor { get; set; }

        /// <inheritdoc/>
        internal override IviNetTypeMember CreateImplementation(IviNetTypeMemberContainer parentType)
        {
            IviNetMethod method = new IviNetMethod(this.Name, parentType, this.ReturnValueType)
            {
                HelpSummary = this.HelpSummary,
                ReturnValueHelpSummary = this.ReturnValueHelpSummary
            };
            this.CopyParametersTo(method);
            parentType.Methods.Add(method);
            return method;
        }
    }
}
