namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Overloads, generic arguments and instrument commands of a method.
    /// </summary>
    public partial class IviNetMethod
    {
        private readonly List<IviNetGenericParameter> genericArguments = new List<IviNetGenericParameter>();

        private readonly ModelSpecificCollection<MethodInstrumentCommandInfo> instrumentCommandMap = new ModelSpecificCollection<MethodInstrumentCommandInfo>();

        /// <summary>
        /// Gets the generic parameters of a generic method.
        /// </summary>
        public IEnumerable<IviNetGenericParameter> GenericArguments
        {
            get { return this.genericArguments; }
        }

        /// <summary>
        /// Gets whether the method is generic.
        /// </summary>
        public bool IsGenericMethod
        {
            get { return 0 != this.genericArguments.Count; }
        }

        /// <summary>
        /// Gets the name with the generic parameters in angle brackets.
        /// </summary>
        public string NameWithGenericArguments
        {
            get { return this.GetCSharpName(FormatOptions.Generic); }
        }

        /// <summary>
        /// Gets whether the declaring type has another method (or constructor) of the same name.
        /// </summary>
        public bool IsOverloaded
        {
            get { return 1 < this.ParentType.Methods.Count(m => m.Name == this.Name && m.IsConstructor == this.IsConstructor); }
        }

        /// <summary>
        /// Gets the instrument commands per model; the empty key stands for all models.
        /// </summary>
        public ModelSpecificCollection<MethodInstrumentCommandInfo> InstrumentCommandMap
        {
            get { return this.instrumentCommandMap; }
        }

        /// <summary>
        /// Returns the name, with the generic parameters when the options ask for them.
        /// </summary>
        internal string GetCSharpName(FormatOptions options)
        {
            return 0 == (options & FormatOptions.Generic) || !this.IsGenericMethod ? this.Name : this.Name + "<"
                + string.Join(",", this.genericArguments.Select(a => a.BaseName)) + ">";
        }
    }
}
