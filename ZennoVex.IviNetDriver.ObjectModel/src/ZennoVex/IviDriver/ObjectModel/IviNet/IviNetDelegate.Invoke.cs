namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Linq;

    /// <summary>
    /// The signature of a delegate, given by its Invoke method.
    /// </summary>
    public partial class IviNetDelegate
    {
        /// <summary>
        /// Gets the parameters of the Invoke method.
        /// </summary>
        public NamedItemCollection<IviNetParameter> InvokeMethodParameters
        {
            get { return null == this.InvokeMethod ? new NamedItemCollection<IviNetParameter>(p => p.Name) : this.InvokeMethod.Parameters; }
        }

        /// <summary>
        /// Gets the return type of the Invoke method; System.Void when there is none.
        /// </summary>
        public IviNetType InvokeMethodReturnValueType
        {
            get { return null == this.InvokeMethod ? IviNetPrimitiveType.Void : this.InvokeMethod.ReturnValueType; }
        }

        /// <summary>
        /// Gets the help summary of the return value of the Invoke method.
        /// </summary>
        public string InvokeMethodReturnValueHelpSummary
        {
            get { return null == this.InvokeMethod ? null : this.InvokeMethod.ReturnValueHelpSummary; }
        }

        /// <summary>
        /// Gets the Invoke method, null when the delegate has none.
        /// </summary>
        private IviNetMethod InvokeMethod
        {
            get { return this.Methods.FirstOrDefault(m => "Invoke" == m.Name); }
        }
    }
}
