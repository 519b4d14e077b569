namespace ZennoVex.Utility
{
    using System;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;

    /// <summary>
    /// Expands machine-dependent variables in text.
    /// </summary>
    public static class EnvironmentUtility
    {
        private static readonly Regex RegistryVariable = new Regex(@"\$\(Registry:(?<key>[^@)]+)(@(?<value>[^)]*))?\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Replaces each %NAME% with the value of the environment variable NAME and each
        /// $(Registry:KEY@VALUE) with the registry value VALUE of KEY (the default value when @VALUE is
        /// left out; empty when the key or value does not exist).
        /// </summary>
        public static string ExpandEnvironmentAndRegistryVariables(string text)
        {
            string expanded = Environment.ExpandEnvironmentVariables(text);
            return RegistryVariable.Replace(expanded, m => Convert.ToString(Registry.GetValue(m.Groups["key"].Value, m.Groups["value"].Value, string.Empty)));
        }
    }
}
