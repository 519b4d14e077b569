namespace ZennoVex.Utility
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Extension methods used across the parts.
    /// </summary>
    public static class UtilityExtensions
    {
        /// <summary>
        /// Runs the action on each item of the sequence, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }
    }
}
