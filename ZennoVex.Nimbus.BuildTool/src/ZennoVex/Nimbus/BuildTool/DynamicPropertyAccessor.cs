using System.Reflection;

namespace ZennoVex.Nimbus.BuildTool {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Simplifies setting and getting all instance properties (public and non-public)
    /// on a generic object.
    /// </summary>
    internal class DynamicPropertyAccessor {
        private object Object { get; set; }
        private Type ObjectType { get; set; }
        private Dictionary<string, PropertyInfo> Properties { get; set; }

        /// <summary>
        /// Creates a dynamic property accessor on the given generic object.
        /// </summary>
        /// <param name="obj">An object on which to operate.</param>
        internal DynamicPropertyAccessor(object obj) {
            Object = obj;
            // A null obj throws here, so every accessor always holds a non-null target.
            ObjectType = obj.GetType();
            // Set up a dictionary of the public and non-public instance properties
            // of this object.
            Properties = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo pi in ObjectType.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)) {
                // Indexer assignment rather than Add, so a repeated name overwrites the earlier
                // entry instead of throwing. A property hidden with "new" in a derived class can
                // therefore resolve to either declaration.
                Properties[pi.Name] = pi;
            }
        }

        /// <summary>
        /// Gets the value of the property out of the object.
        /// </summary>
        /// <typeparam name="T">The type of the object to obtain. If this doesn't match any of the type of the property,
        /// an exception is thrown.</typeparam>
        /// <param name="propName">The name of the property to obtain. The comparison is a case-sensitive ordinal comparison,
        /// as per the typical comparison in reflection. If this property name isn't found, an exception is thrown.</param>
        /// <returns>The value of the property.</returns>
        internal T Get<T>(string propName) {
            // Lookup is exact and case-sensitive, because the keys are the names reflection
            // returned. Overloaded indexers share one name, so only one of them is kept by the
            // constructor.
            if (!Properties.ContainsKey(propName)) {
                throw new ArgumentException("No such property.");
            }
            PropertyInfo pi = Properties[propName];
            // The check runs on declared types in the direction property-to-T, so T may be a base
            // type or interface. Requesting object for an int property is accepted and boxes the
            // value.
            if (!typeof(T).IsAssignableFrom(pi.PropertyType)) {
                throw new ArgumentException(String.Format("Type mismatch for property {0}: requested={1}, actual={2}.", propName,
                    typeof (T).FullName, pi.PropertyType.FullName));
            }
            return (T)pi.GetValue(Object, null);
        }

        /// <summary>
        /// Sets the value of the given property on the given object.
        /// </summary>
        /// <typeparam name="T">The type of the object to set. If this doesn't match any of the type of the property,
        /// an exception is thrown.</typeparam>
        /// <param name="propName">The name of the property to set. The comparison is a case-sensitive ordinal comparison,
        /// as per the typical comparison in reflection. If this property name isn't found, an exception is thrown.</param>
        /// <param name="value">The value to set on the property. If this is of the wrong type, an exception is thrown.</param>
        internal void Set<T>(string propName, T value) {
            if (!Properties.ContainsKey(propName)) {
                throw new ArgumentException("No such property.");
            }
            PropertyInfo pi = Properties[propName];
            // Here the direction is reversed: T must be assignable to the property type. The check
            // uses the compile-time T, so a base-typed variable holding a matching instance is
            // still rejected.
            if (!pi.PropertyType.IsAssignableFrom(typeof(T))) {
                throw new ArgumentException(String.Format("Type mismatch for property {0}: required={1}, actual={2}.", propName,
                    pi.PropertyType.FullName, typeof(T).FullName));
            }
            pi.SetValue(Object, value, null);
        }
    }
}
