namespace ZennoVex.IviDriver.ObjectModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Model-specific settings, keyed by instrument model. The empty key holds the setting for all models.
    /// </summary>
    /// <typeparam name="T">The setting type.</typeparam>
    public class ModelSpecificCollection<T> : Dictionary<string, T>
    {
        /// <summary>
        /// Returns whether a setting exists for the specified model.
        /// </summary>
        public bool ContainsModel(string model)
        {
            return this.ContainsKey(model);
        }
    }
}
