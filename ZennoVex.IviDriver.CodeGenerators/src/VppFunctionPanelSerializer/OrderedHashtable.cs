using System.Collections;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    /// A list that can also be looked up by a key taken from each element.
    /// </summary>
    [System.Serializable]
    public abstract class OrderedHashtable : CollectionBase {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrderedHashtable"/> class.
        /// </summary>
        protected OrderedHashtable() {
        }

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified
        /// element.
        /// </summary>
        /// <param name="val">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected abstract object GetKey(object val);

        /// <summary>
        /// Gets the element with the specified key, or replaces the given element.
        /// </summary>
        /// <param name="key">The key.</param>
        protected virtual object this[object key] {
            // Lookup is O(n) and returns the first match, so duplicate keys shadow one another; a
            // null key throws on Equals.
            get {
                foreach (object item in List) {
                    if (key.Equals(GetKey(item)))
                        return item;
                }
                // Returns null when no element has the key; the indexer does not throw.
                return null;
            }
            set {
                // The setter replaces the first element with the key; the index stays -1 when no
                // element has the key.
                int index = -1;
                for (int i = 0; i < List.Count; i++) {
                    if (key.Equals(GetKey(List[i]))) {
                        index = i;
                        break;
                    }
                }
                List[index] = value;
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>The keys.</value>
        public virtual ICollection Keys {
            get {
                ArrayList keys = new ArrayList();
                foreach (object item in List) {
                    keys.Add(GetKey(item));
                }
                // Returns a snapshot array, so later changes to the collection are not reflected
                // in the keys already returned.
                return keys.ToArray(typeof(object));
            }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public virtual ICollection Values {
            // Returns the live underlying list, so changes made through it affect the collection
            // directly.
            get { return List; }
        }

        /// <summary>
        /// Determines whether the collection contains the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual bool Contains(object key) {
            return ContainsKey(key);
        }

        /// <summary>
        /// Determines whether the collection contains the specified value.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns></returns>
        public virtual bool ContainsValue(object val) {
            foreach (object item in List) {
                // This is a reference comparison, so an equal but distinct object is not found.
                if (val == item)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the collection contains the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual bool ContainsKey(object key) {
            foreach (object item in List) {
                if (key.Equals(GetKey(item)))
                    return true;
            }
            return false;
        }
    }
}
