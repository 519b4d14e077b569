/*
 * Builds the HTML help page that lists an IVI-C library's errors and warnings by filling
 * placeholder comments in a template. GetFileContent fills the header, footer and library prefix
 * variants, then inserts the error items and warning items. Each list is sorted by numeric code,
 * and excluded entries are skipped. Each item is a template fragment carrying the prefixed name,
 * the code in hex and decimal, and the converted help summary.
 */
using System;
using System.Linq;
using System.Text;

using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviCErrorsWarningsHtmlFileGenerator 
        :   IviComDriverHtmlTemplatizedGenerator
    {
        public IviCErrorsWarningsHtmlFileGenerator (IviComDriverHtmlTemplate template) 
            :   base (template)
        { }
        
        public string GetFileContent (IviCLibrary library, DriverBase driver)
        {
            return GetFileContent (library, driver, false);
        }
        /// <summary>
        /// The design flag reaches only ReplaceHeader. A null library or driver is rejected before
        /// any template work starts.
        /// </summary>
        public string GetFileContent (IviCLibrary library, DriverBase driver, bool design)
        {
            if (null == library)
                throw new ArgumentNullException ("library");
            if (null == driver)
                throw new ArgumentNullException ("driver");
            
            StringBuilder sb = new StringBuilder (
                Template.IviCErrorsWarningsFileContent);

            // Header & footer
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);

            // Library substitutions
            sb.Replace ("<!-- libraryCommonPrefix -->", library.Prefix + "_");
            sb.Replace ("<!-- libraryControlPrefix -->", library.Prefix + "__");
            sb.Replace ("<!-- libraryEnumPrefix -->", library.Prefix);
            sb.Replace ("<!-- libraryEnumPrefix_upper -->", library.Prefix.ToUpper());
            sb.Replace ("<!-- libraryEnumPrefix_lower -->", library.Prefix.ToLower());
            
            // There is no section wrapper here. When no errors or warnings exist, or all are
            // excluded, the marker is simply replaced with an empty string.
            sb.Replace ("<!-- errorsLI -->",
                               this.GetErrorsLIContent (library));
            sb.Replace ("<!-- warningsLI -->",
                               this.GetWarningsLIContent (library));
            
            return sb.ToString();
        }
        
        private string GetErrorsLIContent (IviCLibrary library)
        {
            StringBuilder sb = new StringBuilder();
            
            // Errors are ordered numerically by ErrorCode, so with signed codes the negative
            // values come before the positive ones. ToArray fixes the order before excluded errors
            // are filtered out.
            var sortedErrors = from error in library.Errors 
                               orderby error.ErrorCode
                               select error;
            foreach (var error in sortedErrors.ToArray())
            {
                if (!error.Excluded)
                    sb.AppendLine (this.GetErrorLIContent (error));
            }
            
            return sb.ToString();
        }
        private string GetErrorLIContent (IviCError error)
        {
            StringBuilder sb = new StringBuilder (
                Template.IviCErrorsWarningsError);
            sb.Replace ("<!-- errorEnumerationValueWithCommonPrefix -->", 
                error.PrefixedName);
            // Hex and decimal render the same code, so 255 gives 0xFF and 255. If the code is a
            // signed 32-bit value, -1 gives 0xFFFFFFFF beside -1.
            sb.Replace ("<!-- errorEnumerationValueHex -->", 
                string.Format ("0x{0}", error.ErrorCode.ToString ("X")));
            sb.Replace ("<!-- errorEnumerationValueDecimal -->", 
                string.Format ("{0}", error.ErrorCode.ToString()));
            sb.Replace ("<!-- errorHelpSummary -->", 
                TextUtility.TextToHtmlAttribute (error.HelpSummary));
            
            return sb.ToString();
        }
        
        private string GetWarningsLIContent (IviCLibrary library)
        {
            StringBuilder sb = new StringBuilder();
        
            // Warnings follow the same sort-then-skip-excluded pattern as errors, keyed on
            // WarningCode.
            var sortedWarnings = from warning in library.Warnings 
                               orderby warning.WarningCode
                               select warning;
            foreach (var warning in sortedWarnings.ToArray())
            {
                if (!warning.Excluded)
                    sb.AppendLine (this.GetWarningLIContent (warning));
            }
            
            return sb.ToString();
        }
        private string GetWarningLIContent (IviCWarning warning)
        {
            StringBuilder sb = new StringBuilder (
                Template.IviCErrorsWarningsWarning);
            sb.Replace ("<!-- warningEnumerationValueWithCommonPrefix -->", 
                warning.PrefixedName);
            sb.Replace ("<!-- warningEnumerationValueHex -->", 
                string.Format ("0x{0}", warning.WarningCode.ToString ("X")));
            sb.Replace ("<!-- warningEnumerationValueDecimal -->", 
                string.Format ("{0}", warning.WarningCode.ToString()));
            sb.Replace ("<!-- warningHelpSummary -->", 
                TextUtility.TextToHtmlAttribute (warning.HelpSummary));
            
            return sb.ToString();
        }
    }
}
