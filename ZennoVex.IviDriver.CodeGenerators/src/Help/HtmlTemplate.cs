using System;
using System.Collections.Generic;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// This class provides access to the HTML templates for IVI HTML help output.
    /// </summary>
    public class HtmlTemplate : ResXTemplate
    {
        #region PUBLIC

        /// <summary>
        /// Ctor takes the fully qualified path to the ResX file for the set of templates.
        /// </summary>
        public HtmlTemplate (string resXFilePath) : base (resXFilePath)
        {
        }

        /// <summary>
        /// Gets the description of this template.
        /// </summary>
        public string TemplateDescription
        {
            get
            {
                // DESCRIPTION is read as an ordinary text template, so it is expanded too and
                // throws if the file lacks that entry.
                return GetTextResource("DESCRIPTION");
            }
        }

        /// <summary>
        /// This method returns a collection of field names that correspond to this 
        /// field type.   You can use the field names to retrieve the template.
        /// </summary>
        public IList<string> GetCustomFieldNames (string fieldType)
        {
            // Create the result set.
            List<string> result = new List<string>();

            // Parse the template names looking for a name that starts with this type.
            string name = string.Format ("CustomField_{0}_", fieldType);
            // Custom field templates are named "CustomField_<type>_<name>". For a type "Method"
            // and a template "CustomField_Method_Remarks", this yields "Remarks".
            foreach (string templateName in GetTextResourceNames())
            {
                // StartsWith here is culture-sensitive and case-sensitive. A type that is itself a
                // prefix of another, such as "A" and "A_B", will also pick up the other type's
                // fields with "B_" left at the front of the name.
                if (templateName.StartsWith (name))
                {
                    // Remove the type portion of the name.
                    string fieldName = templateName.Substring (name.Length);

                    // Add this field name to the result set.
                    result.Add (fieldName);
                }
            }

            // Return the result.
            return result;
        }

        /// <summary>
        /// Gets the contents of the specified binary file template.
        /// </summary>
        public byte[] GetBinaryTemplate (string name)
        {
            // Throws InvalidOperationException when no binary entry has this name. Text entries
            // are never searched.
            return GetBinaryResource (name);
        }

        /// <summary>
        /// Gets the contents of the specified HTML template.
        /// </summary>
        public string GetHtmlTemplate (string name)
        {
            return GetTextResource (name);
        }

        /// <summary>
        /// Gets the contents of the specified template.
        /// </summary>
        public string GetCustomFieldTemplate (string fieldType, string fieldName)
        {
            // This name must follow the same convention that GetCustomFieldNames parses, so any
            // name it returned can be passed back here.
            string templateName = string.Format ("CustomField_{0}_{1}", fieldType, fieldName);
            return GetTextResource (templateName);
        }
        #endregion
    }
}
