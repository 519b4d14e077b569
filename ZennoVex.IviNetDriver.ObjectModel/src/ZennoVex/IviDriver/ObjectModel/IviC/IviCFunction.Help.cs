namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The parts of an IVI-C function the help pages read.
    /// </summary>
    public partial class IviCFunction
    {
        private readonly ParameterCollection parameters;

        /// <summary>
        /// Creates a function without parameters.
        /// </summary>
        public IviCFunction()
        {
            this.parameters = new ParameterCollection(this);
        }

        /// <summary>
        /// Gets the parameters of the function, in their order.
        /// </summary>
        public IList<IviCFunctionParameter> Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Gets or sets the type the function returns.
        /// </summary>
        public IviCType ReturnValueType { get; set; }

        /// <summary>
        /// Gets or sets the IVI-COM method or property the function wraps; null when it wraps none.
        /// </summary>
        public IviComMethodAndPropertyBase IviComMethodOrProperty { get; set; }

        /// <summary>
        /// Gets or sets the repeated capability the function belongs to; null when it belongs to none.
        /// </summary>
        public RepeatedCapability AssociatedRepeatedCapability { get; set; }

        private sealed class ParameterCollection : Collection<IviCFunctionParameter>
        {
            private readonly IviCFunction owner;

            internal ParameterCollection(IviCFunction owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, IviCFunctionParameter item)
            {
                item.ParentFunction = this.owner;
                base.InsertItem(index, item);
            }
        }
    }
}
