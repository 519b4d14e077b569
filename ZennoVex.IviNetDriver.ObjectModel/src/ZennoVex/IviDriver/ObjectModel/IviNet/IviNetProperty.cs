namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;

    /// <summary>
    /// A property or indexer.
    /// </summary>
    public partial class IviNetProperty : IviNetMethodAndPropertyBase
    {
        /// <summary>
        /// Creates a property of the specified type.
        /// </summary>
        internal IviNetProperty(string name, IviNetTypeMemberContainer parentType, IviNetType type, PropertyAccess access)
            : base(name, parentType)
        {
            this.Type = type;
            this.Access = access;
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        internal IviNetType Type { get; private set; }

        /// <summary>
        /// Gets the access of the property.
        /// </summary>
        internal PropertyAccess Access { get; private set; }

        /// <summary>
        /// Returns whether the property can be simulated: it is readable, not indexed, and of a Boolean,
        /// numeric, string or enumeration type that is not from the driver class library.
        /// </summary>
        public bool CanSimulate(IviNetTypeCache cache)
        {
            if (PropertyAccess.WriteOnly == this.Access || 0 != this.Parameters.Count || this.Type.IsNclType(cache))
            {
                return false;
            }

            IviNetPrimitiveType primitive = this.Type as IviNetPrimitiveType;
            return this.Type is IviNetEnum
                || (null != primitive && (typeof(string) == primitive.RuntimeType
                    || (primitive.RuntimeType.IsPrimitive && typeof(IntPtr) != primitive.RuntimeType && typeof(UIntPtr) != primitive.RuntimeType)));
        }

        /// <inheritdoc/>
        internal override IviNetTypeMember CreateImplementation(IviNetTypeMemberContainer parentType)
        {
            IviNetProperty property = new IviNetProperty(this.Name, parentType, this.Type, this.Access) { HelpSummary = this.HelpSummary };
            this.CopyParametersTo(property);
            parentType.Properties.Add(property);
            return property;
        }
    }
}
