using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// This class provides access to the text and binary resources stored in a .resx file.
    /// </summary>
    public abstract class ResXTemplate
    {
        // Expanded replacement values are cached by name.
        private Dictionary<string, string> mReplacementCache = new Dictionary<string, string>();

        // Regex to match replacement expressions.
        private static Regex mReplacementRegex = new Regex(@"
                <=                      # Literal '<='.
                (?<varname> [^<]+? )     # Non-greedy match of 1 or more non-'<' characters.
                (=>|/&gt;){1}?          # Previous expression contains '=>'.  
                (?<extra>.*?)           # Non-greedy match of 0 or more characters.
                (=>|/&gt;){2}?          # Previous expression contains '=> => '.  
                ", RegexOptions.IgnoreCase | RegexOptions.Multiline |
                   RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        // Fully qualified path to the .resx file.
        private string mResXFile;

        // Holds the text resources as an in-memory set.
        private Dictionary<string, string> mTextResources;

        // Holds the binary resources as an in-memory set.
        private Dictionary<string, byte[]> mBinaryResources;

        #region PUBLIC

        /// <summary>
        /// Ctor takes the fully qualified path to the .resx file representing the template.
        /// </summary>
        protected ResXTemplate (string resXFilePath)
        {
            // A null path is rejected here, before Path.IsPathRooted or Path.GetFullPath is
            // reached.
            if (resXFilePath == null)
            {
                throw new ArgumentNullException ("resXFilePath");
            }

            // Always work from absolute paths.
            if (!Path.IsPathRooted (resXFilePath))
            {
                // Fill in the rest of the path if the user passed only a relative path.
                resXFilePath = Path.GetFullPath (resXFilePath);
            }

            // Keep the absolute path so error messages name the exact file whatever the working
            // directory was at load time.
            mResXFile = resXFilePath;
            mTextResources = new Dictionary<string, string> ();
            mBinaryResources = new Dictionary<string, byte[]> ();

            // Open the .resx file and load all the resources in the file.
            ResXResourceReader reader = new ResXResourceReader (resXFilePath);
            // Set the base path for the ResXResourceReader
            reader.BasePath = Path.GetDirectoryName (resXFilePath);

            // The whole file is read once, here, so every later lookup is served from memory.
            foreach (System.Collections.DictionaryEntry entry in reader)
            {
                // Only string and byte[] values are kept. Any other resource type aborts
                // construction, so a loaded template never holds a value it cannot return.
                if (entry.Value is string)
                {
                    // This represents a string type resource in the resource file.
                    string key = (string) entry.Key;
                    string value = (string) entry.Value;

                    // Add throws on a repeated key, so duplicate names in the file also abort
                    // construction.
                    mTextResources.Add (key, value);
                }
                else if (entry.Value is byte[])
                {
                    // This represents a binary type resource in the resource file.
                    string key = (string) entry.Key;
                    byte[] value = (byte[]) entry.Value;

                    mBinaryResources.Add (key, value);
                }
                else
                {
                    throw new NotSupportedException (
                        string.Format ("The value '{0}' from '{2}' contains an unsupported value type ({1})!",
                         entry.Key, resXFilePath, entry.Value.GetType ().Name));
                }
            }
        }

        /// <summary>
        /// This method returns the text version of the template identified by the resource name.
        /// </summary>
        protected string GetTextResource (string resourceName)
        {
            // Names are matched by the dictionary's default comparer, so lookups are exact and
            // case-sensitive.
            if (resourceName == null)
            {
                throw new ArgumentNullException ("resourceName");
            }
        
            string rawValue;
            // Every returned text template is expanded first, so references nested inside
            // referenced templates are expanded too, because expansion calls back into this
            // method.
            if (mTextResources.TryGetValue(resourceName, out rawValue))
            {
                // Produce the output.
                return ExpandValue(rawValue);
            }
            else
            {
                // We can't return the template because it doesn't exist in the file.
                throw new InvalidOperationException (
                    string.Format(CultureInfo.CurrentCulture, "The .resx file '{0}' does not contain the template '{1}'.",
                    mResXFile, resourceName));
            }
        }

        /// <summary>
        /// This method returns the binary version of the template identified
        /// by the resource name.
        /// </summary>
        protected byte[] GetBinaryResource (string resourceName)
        {
            // Binary resources are never expanded. Callers get the same array instance that is
            // stored here.
            if (resourceName == null)
            {
                throw new ArgumentNullException ("resourceName");
            }

            byte[] rawValue;
            if (mBinaryResources.TryGetValue (resourceName, out rawValue))
            {
                return rawValue;
            }
            else
            {
                // We can't return the template because it doesn't exist in the file.
                throw new InvalidOperationException (
                    string.Format(CultureInfo.CurrentCulture, "The .resx file '{0}' does not contain the template '{1}'!",
                    mResXFile, resourceName));
            }
        }

        /// <summary>
        /// This method returns the names of all text templates.
        /// </summary>
        protected string[] GetTextResourceNames ()
        {
            // The names are copied so callers cannot change the key set.
            List<string> names = new List<string> ();
            names.AddRange (mTextResources.Keys);

            return names.ToArray ();
        }

        #endregion

        #region PRIVATE
        /// <summary>
        /// This method replaces the macro found within the expression of the .resx file.
        /// </summary>
        /// <param name="rawValue">The raw contents of the .resx entry for a template.</param>
        private string ExpandValue (string rawValue)
        {
            // Each regex match is handed to ReplaceMacro, and the text it returns replaces the
            // whole matched span, extra text included.
            return mReplacementRegex.Replace (rawValue, ReplaceMacro);
        }

        /// <summary>
        /// This method is the callback that performs the replacement logic for
        /// each match found by the template replacement regex.
        /// </summary>
        private string ReplaceMacro (Match m)
        {
            Group g = m.Groups["varname"];
            // A match with no usable name is dropped from the output rather than left in place.
            if (!m.Success || g == null || string.IsNullOrEmpty (g.Value))
            {
                return string.Empty;
            }

            // See if we have a cached value for this template.
            string cachedValue;
            // The cache lives as long as this instance and holds fully expanded text. A name
            // referenced many times is therefore expanded only once, and always yields the same
            // text.
            if (mReplacementCache.TryGetValue (g.Value, out cachedValue))
            {
                return cachedValue;
            }

            // Otherwise get the replacement text.
            mReplacementCache[g.Value] = string.Empty;
            try
            {
                // The referenced name is looked up as a text template, so its own references are
                // expanded before it is cached.
                cachedValue = GetTextResource(g.Value);

                // GetTextResource never returns null in the shown code. This only keeps the cached
                // value non-null.
                if (cachedValue == null)
                {
                    cachedValue = string.Empty;
                }
            }
            catch
            {
                // Substitute empty string if the replacement text can't be retrieved.
                cachedValue = string.Empty;
            }                

            // Save the value in the cache.
            mReplacementCache[g.Value] = cachedValue;
            // A missing or failing reference is cached and returned as an empty string, so it
            // quietly disappears from the output instead of stopping generation.
            return cachedValue;
        }

        #endregion    
    }    
}
