/*
 * Builds the HTML help page for one IVI-C branch by filling placeholder comments in the page
 * template held by Template. GetFileContent fills the header, footer, library prefix variants and
 * the branch's own name and path. It then inserts three optional sections built from the sorted
 * child branches, the included functions and the included attributes. A section's wrapper is added
 * only when its item list is non-empty, and each item is a template fragment filled per node.
 * Placeholders replaced after the sections are inserted also reach the text inside them.
 */
namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    using System;
    using System.Text;
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.Utility;

    public class IviCBranchHtmlFileGenerator 
        :   IviComDriverHtmlTemplatizedGenerator
    {
        public IviCBranchHtmlFileGenerator (IviComDriverHtmlTemplate template) 
            :   base (template)
        { }
        
        /// <summary>
        /// Passes false for design, so the header is filled as for a non-design page.
        /// </summary>
        public string GetFileContent (IviCBranchNode branch, DriverBase driver)
        {
            return GetFileContent (branch, driver, false);
        }
        public string GetFileContent (IviCBranchNode branch, DriverBase driver, bool design)
        {
            if (null == branch)
                throw new ArgumentNullException ("branch");
            if (null == driver)
                throw new ArgumentNullException ("driver");
            
            // Every later step edits this one builder in place, and StringBuilder.Replace swaps
            // every occurrence of a placeholder, so a marker repeated in the template is filled at
            // each spot.
            StringBuilder sb = new StringBuilder (Template.IviCBranchFileContent);

            // Header & footer
            ReplaceHeader (driver, sb, design);
            ReplaceFooter (driver, sb);

            // Library substitutions
            sb.Replace ("<!-- libraryCommonPrefix -->", branch.ParentLibrary.Prefix + "_");
            sb.Replace ("<!-- libraryControlPrefix -->", branch.ParentLibrary.Prefix + "__");
            sb.Replace ("<!-- libraryEnumPrefix -->", branch.ParentLibrary.Prefix);
            sb.Replace ("<!-- libraryEnumPrefix_upper -->", branch.ParentLibrary.Prefix.ToUpper());
            sb.Replace ("<!-- libraryEnumPrefix_lower -->", branch.ParentLibrary.Prefix.ToLower());
            
            // Branch
            sb.Replace ("<!-- branchName -->", branch.DisplayName);
            sb.Replace ("<!-- branchPath -->", branch.Path);
            // The page's own branchName marker was replaced just above, so each child fragment
            // must already carry its own name, which GetBranchLIContent fills before insertion. An
            // empty LI string removes the marker and leaves the whole section off the page.
            sb.Replace ("<!-- branchesLI -->", 
                        this.GetBranchesLIContent (branch));
            sb.Replace ("<!-- functionsLI -->",
                        this.GetFunctionsLIContent (branch));
            sb.Replace ("<!-- attributesLI -->",
                        this.GetAttributesLIContent (branch));
            // These two run after the sections are inserted, so the same markers inside branch,
            // function or attribute fragments are filled as well.
            sb.Replace ("<!-- libraryName -->", branch.ParentLibrary.Prefix);
            sb.Replace ("<!-- librarySummaryHTMLLink -->",
                        GetLink (branch.ParentLibrary, 
                                 IviCLibraryHtmlFileGenerator.PageKind.
                                    FunctionsAndAttributes));
        
            return sb.ToString();
        }
        
        /// <summary>
        /// Returns the branches wrapper with its list filled in, or an empty string when the branch
        /// has no children, so no empty heading appears.
        /// </summary>
        private string GetBranchesLIContent (IviCBranchNode branch)
        {
            StringBuilder sb = new StringBuilder();

            string branchList = this.GetBranchListInnerHtml (branch);
            if (branchList.Length > 0)
            {
                sb.Append (Template.IviCBranchBranches);
                sb.Replace ("<!-- branchList -->", branchList);
            }
            
            return sb.ToString();
        }
        /// <summary>
        /// Child branches are sorted by DisplayName with the default string ordering, and each gets
        /// one filled fragment per line. Unlike functions and attributes, no Excluded check is made
        /// here.
        /// </summary>
        private string GetBranchListInnerHtml (IviCBranchNode parent)
        {
            StringBuilder sb = new StringBuilder();
            
            var sortedChildBranches = 
                from b in parent.Branches 
                orderby b.DisplayName 
                select b;
                
            foreach (var branch_ in sortedChildBranches.ToArray())
                sb.AppendLine (this.GetBranchLIContent (branch_));
                
            return sb.ToString();
        }
        private string GetBranchLIContent (IviCBranchNode branch)
        {
            StringBuilder sb = new StringBuilder (
                Template.IviCBranchBranch);
            sb.Replace ("<!-- branchName -->", 
                branch.DisplayName);
            sb.Replace ("<!-- branchHTMLLink -->", GetLink (branch));
            
            return sb.ToString();
        }
        
        private string GetFunctionsLIContent (IviCBranchNode branch)
        {
            StringBuilder sb = new StringBuilder();
            
            string functionList = 
                this.GetFunctionListInnerHtml (branch);
            if (functionList.Length > 0)
            {
                sb.Append (Template.IviCBranchFunctions);
                sb.Replace ("<!-- functionList -->", functionList);
            }
            
            return sb.ToString();
        }
        /// <summary>
        /// Sorting happens before filtering, so skipping excluded functions leaves the rest in
        /// order. If every function is excluded, the result is empty and GetFunctionsLIContent
        /// drops the section.
        /// </summary>
        private string GetFunctionListInnerHtml (IviCBranchNode parent)
        {
            StringBuilder sb = new StringBuilder();
            
            var sortedFunctions = 
                from f in parent.Functions
                orderby f.DisplayName 
                select f;
                
            foreach (var f in sortedFunctions.ToArray())
            {
                if (!f.Excluded)
                    sb.AppendLine (this.GetFunctionLIContent (f));
            }
                
            return sb.ToString();
        }
        private string GetFunctionLIContent (IviCFunction function)
        {
            StringBuilder sb = new StringBuilder (
                Template.IviCBranchFunction);
            sb.Replace ("<!-- functionName -->", 
                function.DisplayName);
            // The help summary goes through TextUtility.TextToHtmlAttribute, while the display
            // name is inserted unchanged.
            sb.Replace ("<!-- functionHelpSummary -->", 
                TextUtility.TextToHtmlAttribute (function.HelpSummary));
            sb.Replace ("<!-- functionHTMLLink -->", GetLink (function));
            
            return sb.ToString();
        }
                
        private string GetAttributesLIContent (IviCBranchNode branch)
        {
            StringBuilder sb = new StringBuilder();
            
            string attributeList = 
                this.GetAttributeListInnerHtml (branch);
            if (attributeList.Length > 0)
            {
                sb.Append (Template.IviCBranchAttributes);
                sb.Replace ("<!-- attributeList -->", attributeList);
            }
            
            return sb.ToString();
        }
        /// <summary>
        /// Follows the same pattern as functions: sort by DisplayName, skip Excluded entries and
        /// write one fragment per line. An all-excluded list yields an empty string and no
        /// attributes section.
        /// </summary>
        private string GetAttributeListInnerHtml (IviCBranchNode parent)
        {
            StringBuilder sb = new StringBuilder();
            
            var sortedAttributes = 
                from a in parent.Attributes
                orderby a.DisplayName 
                select a;
                
            foreach (var a in sortedAttributes.ToArray())
            {
                if (!a.Excluded)
                    sb.AppendLine (this.GetAttributeLIContent (a));
            }
                
            return sb.ToString();
        }
        private string GetAttributeLIContent (IviCAttribute attribute)
        {
            StringBuilder sb = new StringBuilder (
                Template.IviCBranchAttribute);
            sb.Replace ("<!-- attributeName -->", 
                attribute.DisplayName);
            sb.Replace ("<!-- attributeHelpSummary -->", 
                TextUtility.TextToHtmlAttribute (attribute.HelpSummary));
            sb.Replace ("<!-- attributeHTMLLink -->", GetLink (attribute));
            
            return sb.ToString();
        }
    }
}
