/*
 * Renders the driver's errors-and-warnings help page by filling one template with a section per
 * error code and a section per warning code. Codes come from the ErrorAndWarningCodesEnum of each
 * type library. Referenced libraries that IsIviDriverTypeLib accepts come first, then the
 * remaining referenced ones, then the driver's own library. Within one library codes are listed by
 * ascending value. The error and warning passes walk the same libraries in the same order, and
 * each keeps only the members flagged for its kind.
 */
using System;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviComErrorsWarningsHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        public IviComErrorsWarningsHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {
        }

        public string GetFileContent(ZennoVex.IviDriver.ObjectModel.DriverBase driver)
        {
            return GetFileContent(driver, false);
        }

        public string GetFileContent(ZennoVex.IviDriver.ObjectModel.DriverBase driver, bool design)
        {
            if (driver == null)
                throw new ArgumentNullException("driver"); 

            StringBuilder sb = new StringBuilder(Template.IviComErrorsWarningsFileContent);
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            sb.Replace("||TemplateName||", driver.BaseName);
            sb.Replace("||TemplateErrorBody||", GetErrorBody(driver));
            sb.Replace("||TemplateWarningBody||", GetWarningBody(driver));

            return sb.ToString();
        }

        private string GetErrorBody(ZennoVex.IviDriver.ObjectModel.DriverBase driver)
        {
            StringBuilder sb = new StringBuilder();
            // The referenced libraries are enumerated twice so that those IsIviDriverTypeLib
            // accepts come first and all others follow, each group in enumeration order.
            foreach (IviComTypeLibrary typeLib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
            {
                if (IviComTypeLibrary.IsIviDriverTypeLib(typeLib))
                    sb.Append(GetErrorBody(typeLib));
            }
            foreach (IviComTypeLibrary typeLib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
            {
                if (!IviComTypeLibrary.IsIviDriverTypeLib(typeLib))
                    sb.Append(GetErrorBody(typeLib));
            }
            // The driver's own library is appended last, so its codes follow those of every
            // referenced library.
            sb.Append(GetErrorBody(driver.IviCom.TypeLib));
            return sb.ToString();   
        }

        private string GetErrorBody(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            // A library without an error and warning enum contributes nothing.
            if (typeLib.ErrorAndWarningCodesEnum != null)
            {
                IviComEnumMember[] errCodes = typeLib.ErrorAndWarningCodesEnum.Members.ToArray();
                // OrderBy is stable, so members sharing a value keep their declared order; a
                // member flagged as both error and warning appears in both lists, and one flagged
                // as neither appears in none.
                foreach (IviComEnumMember errCode in errCodes.OrderBy(m => m.Value))
                {
                    if (errCode.IsError)
                        sb.AppendLine(GetErrorSection(errCode));
                }
            }
            return sb.ToString();
        }

        private string GetErrorSection(IviComEnumMember errCode)
        {
            StringBuilder sb = new StringBuilder(Template.IviComErrorsWarningsError);
            sb.Replace("||TemplateName||", errCode.Name);
            // A value of 255 gives "0xFF" in the hex token and "255" in the decimal one.
            sb.Replace("||TemplateValueFormattedHex||", string.Format("0x{0}", errCode.Value.ToString("X")));
            sb.Replace("||TemplateValueDecimal||", string.Format("{0}", errCode.Value));
            // The message is converted by TextToHtmlAttribute before it enters the page.
            sb.Replace("||TemplateErrorMessage||", TextUtility.TextToHtmlAttribute(errCode.ErrorMessage));

            return sb.ToString();
        }

        private string GetWarningBody(ZennoVex.IviDriver.ObjectModel.DriverBase driver)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IviComTypeLibrary typeLib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
            {
                if (IviComTypeLibrary.IsIviDriverTypeLib(typeLib))
                    sb.Append(GetWarningBody(typeLib));
            }
            foreach (IviComTypeLibrary typeLib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
            {
                if (!IviComTypeLibrary.IsIviDriverTypeLib(typeLib))
                    sb.Append(GetWarningBody(typeLib));
            }
            sb.Append(GetWarningBody(driver.IviCom.TypeLib));
            return sb.ToString();   
        }

        private string GetWarningBody(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            if (typeLib.ErrorAndWarningCodesEnum != null)
            {
                // Here the members are sorted before the array copy rather than after it; the
                // resulting order is the same as in the error pass.
                IviComEnumMember[] errCodes = typeLib.ErrorAndWarningCodesEnum.Members.OrderBy(m => m.Value).ToArray();
                foreach (IviComEnumMember errCode in errCodes)
                {
                    if (errCode.IsWarning)
                        sb.AppendLine(GetWarningSection(errCode));
                }
            }
            return sb.ToString();
        }

        private string GetWarningSection(IviComEnumMember warnCode)
        {
            StringBuilder sb = new StringBuilder(Template.IviComErrorsWarningsWarning);
            sb.Replace("||TemplateName||", warnCode.Name);
            sb.Replace("||TemplateValueFormattedHex||", string.Format("0x{0}", warnCode.Value.ToString("X")));
            sb.Replace("||TemplateValueDecimal||", string.Format("{0}", warnCode.Value));
            // Warning fragments use the same ||TemplateErrorMessage|| token name as error
            // fragments for their message text.
            sb.Replace("||TemplateErrorMessage||", TextUtility.TextToHtmlAttribute(warnCode.ErrorMessage));

            return sb.ToString();
        }
    }
}
