namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Names and help data of a member.
    /// </summary>
    public abstract partial class IviNetTypeMember
    {
        private Dictionary<string, string> customFields;

        /// <summary>
        /// Gets the user-defined help fields of the member.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields ?? (this.customFields = new Dictionary<string, string>()); }
        }

        /// <summary>
        /// Gets whether the member belongs to an imported type.
        /// </summary>
        public bool IsImported
        {
            get { return this.ParentType.IsImported; }
        }

        /// <summary>
        /// Gets whether the member implements a member of an interface.
        /// </summary>
        public bool IsImplementingAnyInterfaceMember
        {
            get { return 0 != this.ImplementedInterfaceMembers.Count; }
        }

        /// <summary>
        /// Returns the C# signature of the member, e.g. <c>System.Double Ns.IDmm.Measure(System.Int32 count)</c> for All.
        /// </summary>
        public string GetCSharpSignature(FormatOptions options)
        {
            FormatOptions typeOptions = options & (FormatOptions.QualifiedTypeNames | FormatOptions.Generic);
            string result = string.Empty;
            IviNetType memberType = this.GetMemberType();
            if (0 != (options & FormatOptions.IncludeReturnType) && null != memberType)
            {
                result = memberType.GetCSharpName(typeOptions) + " ";
            }

            if (0 != (options & FormatOptions.AddType))
            {
                result += this.ParentType.GetCSharpName(typeOptions) + ".";
            }

            IviNetMethod method = this as IviNetMethod;
            IviNetProperty property = this as IviNetProperty;
            if (null != property && property.IsIndexer)
            {
                return result + "this[" + FormatParameters(property.Parameters, options | FormatOptions.ParamTypes, typeOptions) + "]";
            }

            result += null == method ? this.Name : method.GetCSharpName(options);
            if (null != method && 0 != (options & (FormatOptions.Params | FormatOptions.ParamTypes)))
            {
                result += "(" + FormatParameters(method.Parameters, options, typeOptions) + ")";
            }

            return result;
        }

        /// <summary>
        /// Returns the type of the property, the return type of the method or the handler type of the event.
        /// </summary>
        private IviNetType GetMemberType()
        {
            IviNetMethod method = this as IviNetMethod;
            IviNetProperty property = this as IviNetProperty;
            IviNetEvent evt = this as IviNetEvent;
            return null != method ? method.ReturnValueType : null != property ? property.Type : null != evt ? evt.Delegate : null;
        }

        /// <summary>
        /// Returns the parameter list: the types, the names or both, comma-separated.
        /// </summary>
        private static string FormatParameters(IEnumerable<IviNetParameter> parameters, FormatOptions options, FormatOptions typeOptions)
        {
            bool types = 0 != (options & FormatOptions.ParamTypes);
            bool names = 0 != (options & FormatOptions.Params);
            return string.Join(", ", parameters.Select(p => (types ? p.Type.GetCSharpName(typeOptions) : string.Empty) + (types && names ? " " : string.Empty)
                + (names ? p.Name : string.Empty)));
        }
    }
}
