namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Collection of model items that can also be looked up by name.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public class NamedItemCollection<T> : Collection<T>
    {
        private readonly Func<T, string> nameOf;

        /// <summary>
        /// Creates an empty collection whose items are named by the specified function.
        /// </summary>
        internal NamedItemCollection(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        /// <summary>
        /// Gets the first item with the specified name, or null when there is none.
        /// </summary>
        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                {
                    if (this.nameOf(item) == name)
                    {
                        return item;
                    }
                }

                return default(T);
            }
        }
    }
}
