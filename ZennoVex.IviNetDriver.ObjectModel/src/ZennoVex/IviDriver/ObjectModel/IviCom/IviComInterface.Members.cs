namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This type represents an IVI-COM interface.
    /// </summary>
    public partial class IviComInterface
    {
        private readonly NamedItemCollection<IviComMethod> methods;

        /// <summary>
        /// Creates an interface without members.
        /// </summary>
        public IviComInterface()
        {
            this.properties = new MemberCollection<IviComProperty>(this);
            this.methods = new MemberCollection<IviComMethod>(this);
        }

        /// <summary>
        /// Gets the methods declared by this interface.
        /// </summary>
        public NamedItemCollection<IviComMethod> Methods
        {
            get { return this.methods; }
        }

        /// <summary>
        /// Gets a value indicating whether this is the collection interface of a repeated
        /// capability: it has an indexed property that returns the items.
        /// </summary>
        public bool IsIviComCollectionInterface
        {
            get { return this.properties.Any(p => p.IsRepeatedCapabilityItemProperty); }
        }

        /// <summary>
        /// Returns the methods of this interface, after those of its base interfaces when
        /// <paramref name="includeBaseInterfaces"/> is true.
        /// </summary>
        public IviComMethod[] GetAllMethods(bool includeBaseInterfaces)
        {
            return this.GetAll(includeBaseInterfaces, i => i.methods).ToArray();
        }

        /// <summary>
        /// Returns the properties of this interface, after those of its base interfaces when
        /// <paramref name="includeBaseInterfaces"/> is true.
        /// </summary>
        public IviComProperty[] GetAllProperties(bool includeBaseInterfaces)
        {
            return this.GetAll(includeBaseInterfaces, i => i.properties).ToArray();
        }

        /// <summary>
        /// Returns the properties that <see cref="GetAllProperties(bool)"/> returns and that match
        /// the predicate.
        /// </summary>
        public IviComProperty[] GetAllProperties(bool includeBaseInterfaces, Predicate<IviComProperty> match)
        {
            return this.GetAll(includeBaseInterfaces, i => i.properties).Where(p => match(p)).ToArray();
        }

        private IEnumerable<T> GetAll<T>(bool includeBaseInterfaces, Func<IviComInterface, IEnumerable<T>> members)
        {
            IEnumerable<T> inherited = (includeBaseInterfaces && this.BaseInterface != null)
                ? this.BaseInterface.GetAll(true, members)
                : Enumerable.Empty<T>();
            return inherited.Concat(members(this));
        }

        /// <summary>
        /// Members of an interface: each added member gets the interface as its parent.
        /// </summary>
        private sealed class MemberCollection<T> : NamedItemCollection<T>
            where T : IviComMethodAndPropertyBase
        {
            private readonly IviComInterface owner;

            internal MemberCollection(IviComInterface owner)
                : base(x => x.Name)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                item.ParentType = this.owner;
                base.InsertItem(index, item);
            }
        }
    }
}
