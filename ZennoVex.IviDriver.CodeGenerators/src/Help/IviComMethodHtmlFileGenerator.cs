/*
 * Builds the HTML help page for one COM driver method by filling a template from the driver's help
 * template with text taken from the method and its driver. GetFileContent copies the page
 * template, then swaps each "## ... ##" token for a value or for an HTML fragment built by a
 * helper. Each helper starts from its own sub-template and fills that fragment's tokens before the
 * result is put into the page. Optional sections such as return value, parameters, commands and
 * requirements become empty strings when they do not apply, so their tokens vanish from the page.
 * The design flag narrows the syntax block and is passed on to ReplaceDesignTags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviComMethodHtmlFileGenerator : IviComMethodAndPropertyHtmlFileGenerator
    {
        public IviComMethodHtmlFileGenerator(IviComDriverHtmlTemplate template) :
            base(template)
        {
        }
		
		/// <summary>
		/// Convenience overload that renders the normal help page, with the design flag set to
		/// false.
		/// </summary>
		public string GetFileContent(IviComMethod meth, DriverBase driver)
		{
			return GetFileContent(meth, driver, false);
		}
		
        public string GetFileContent(IviComMethod meth, DriverBase driver, bool design)
        {
			#region ErrorHandling
            if (meth == null)
            {
                throw new ArgumentNullException("meth");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
			#endregion
				
            // Every Replace below works on this copy, so the shared template string stays
            // unchanged for the next method. StringBuilder.Replace swaps every occurrence of a
            // token, not only the first.
            StringBuilder fileContent = new StringBuilder(Template.IviComMethodFileContent);

            ReplaceHeader(driver, fileContent, design);
            ReplaceFooter(driver, fileContent);

            // The "IviComMethod" string is passed to ReplaceCustomFields together with the
            // method's custom fields.
            ReplaceCustomFields(driver, meth.CustomFields, fileContent, "IviComMethod");

            fileContent.Replace(@"## Method.Name ##", meth.Name);
            fileContent.Replace(@"## Method.NamespaceQualifiedName ##", meth.NamespaceQualifiedName);

            fileContent.Replace(@"## Method.ParentType.ParentTypeLibrary.Namespace ##", meth.ParentType.ParentTypeLibrary.Namespace);
            fileContent.Replace(@"## Method.ParentType.ParentTypeLibrary.Name.Link ##", GetLink(meth.ParentType.ParentTypeLibrary));
            fileContent.Replace(@"## Method.ParentType.ParentTypeLibrary.AssemblyName ##", meth.ParentType.ParentTypeLibrary.AssemblyName);
            fileContent.Replace(@"## Method.ParentType.ParentTypeLibrary.AssemblyFileName ##", meth.ParentType.ParentTypeLibrary.AssemblyFileName);

            fileContent.Replace(@"## Method.ParentType.Name ##", meth.ParentType.Name);
            fileContent.Replace(@"## Method.ParentType.Name.Link ##", GetLink(meth.ParentType));

            fileContent.Replace(@"## Method.HelpDescription ##", GetHelpDescription(meth, design));

            // The summary is converted with TextToHtmlAttribute before ReplaceDesignTags is
            // called. That call receives the design flag and a fixed identifier string, which
            // differs from the one used for the return value summary.
            fileContent.Replace(@"## Method.HelpSummary ##", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(meth.HelpSummary), "dc11db74-517b-4f2c-92c6-5914c41fa08d", design));
            // Replaces the page token with a whole block, or with nothing for void methods. That
            // block is built from a sub-template carrying a token of the same name, which
            // GetMethodReturns fills first.
            fileContent.Replace(@"## Method.ReturnValueHelpSummary ##", GetMethodReturns(meth, design));
            fileContent.Replace(@"## Method.ParameterDescriptions ##", GetMethodParameterDescriptions(meth, design, driver));
            fileContent.Replace(@"## Method.SyntaxEntries ##", GetMethodSyntax(meth));
            fileContent.Replace(@"## Method.Commands ##", GetMethodCommands(meth, driver));
            fileContent.Replace(@"## Method.Requirements ##", GetMethodRequirements(meth, driver));

            return fileContent.ToString();
        }
        
        /// <summary>
        /// Yields the requirements section, or an empty string when the driver supports one model
        /// or none. A single-model driver has no model list worth showing.
        /// </summary>
        public string GetMethodRequirements(IviComMethod meth, DriverBase driver)
        {
			#region ErrorHandling
            if (meth == null)
            {
                throw new ArgumentNullException("meth");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
			#endregion
			
			StringBuilder stringBuilder = new StringBuilder();
			
			// For example, a driver with three supported models gets the section, and its model
			// list comes from the method's SupportedMap. A driver with one model gets "".
			if (driver.SupportedModelsCount > 1) 
			{
				stringBuilder.Append(Template.IviComMethodRequirements);
            
	            stringBuilder.Replace(@"## Method.Resource.Models ##", 
	                GetSupportedModels(meth.SupportedMap, driver));
			}
            
			return stringBuilder.ToString();
        }

        private string GetMethodSyntax(IviComMethod meth)
        {
			return string.Empty;
        }

        /// <summary>
        /// Chooses the command layout from the number of entries in the method's command map. Zero
        /// entries give "", one gives the single form without a model column, and two or more give
        /// a per-model table.
        /// </summary>
        public string GetMethodCommands(IviComMethod meth, DriverBase driver)
        {
			#region ErrorHandling
            if (meth == null)
            {
                throw new ArgumentNullException("meth");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            #endregion
			
            StringBuilder stringBuilder = new StringBuilder();
            if (meth.InstrumentCommandMap.Count == 1)
            {
                stringBuilder.Append(GetMethodCommandsSingle(meth));
            }
            else if (meth.InstrumentCommandMap.Count > 1)
            {
                stringBuilder.Append(GetMethodCommandsTable(meth, driver));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Assumes the only map entry is stored under the empty-string key. The model placeholder
        /// is then filled with an empty string.
        /// </summary>
        private string GetMethodCommandsSingle(IviComMethod meth)
        {
            string ret = Template.IviComMethodCommandsSingle;
            
            StringBuilder methodCommandsSingle = new StringBuilder(ret);
            
            ReplaceCommandTags(meth, string.Empty, meth.InstrumentCommandMap[string.Empty], methodCommandsSingle);

            return methodCommandsSingle.ToString();
        }

        private string GetMethodCommandsTable(IviComMethod meth, DriverBase driver)
        {
            StringBuilder stringBuilder = new StringBuilder(Template.IviComMethodCommandsTable);
            stringBuilder.Replace(@"## Method.Commands.EntryList ##", GetMethodCommandEntries(meth, driver));
            return stringBuilder.ToString();
        }
        
        private string GetMethodCommandEntries(IviComMethod meth, DriverBase driver)
        {
			StringBuilder stringBuilder = new StringBuilder();

            // SortedList orders rows by model name with the default string comparer, so models
            // "B2" and "A1" come out as A1 then B2. Add throws if the same model name appears
            // twice across families.
            SortedList<string, MethodInstrumentCommandInfo> sortedInstrumentCommandMap = new SortedList<string, MethodInstrumentCommandInfo>();
            
            // Rows cover every model of every instrument family for which the driver reports the
            // method as effectively supported. This can include models that have no key of their
            // own in InstrumentCommandMap. Each model's command is resolved by
            // GetEffectiveMethodInstrumentCommand.
            foreach (string model in driver.InstrumentFamilies.SelectMany(family => family.Models).Where(m => driver.GetEffectiveMethodSupported(meth, m)))
            {
				MethodInstrumentCommandInfo commandInfo = driver.GetEffectiveMethodInstrumentCommand(meth.InstrumentCommandMap, model);				
                sortedInstrumentCommandMap.Add(model, commandInfo);
            }
            
            foreach (string model in sortedInstrumentCommandMap.Keys)
            {
                stringBuilder.Append(GetMethodCommandsTableEntry(meth, model, sortedInstrumentCommandMap[model]));
            }
            
            return stringBuilder.ToString();
        }
        
		private string GetMethodCommandsTableEntry(IviComMethod meth, string model, MethodInstrumentCommandInfo commandInfo)
		{
			string ret = Template.IviComMethodCommandsTableEntry;
			
			StringBuilder entry = new StringBuilder(ret);
            ReplaceCommandTags(meth, model, commandInfo, entry);
            return entry.ToString();
		}

        /// <summary>
        /// Shared by the single form and each table row. The only difference between them is the
        /// model text, which is empty for the single form.
        /// </summary>
        private void ReplaceCommandTags(IviComMethod meth, string model, MethodInstrumentCommandInfo commandInfo, StringBuilder builder)
        {
            builder.Replace(@"## Method.Commands.ItemModel ##", model);
            builder.Replace(@"## Method.Commands.InstrumentCommandSpecifier ##", GetCommandTextFromInfo(meth, commandInfo));
        }

        /// <summary>
        /// Starts from the raw command text. When InstrumentCommandParser cannot parse it and
        /// returns null, the text is returned unchanged with no parameter or repeated-capability
        /// tags filled in.
        /// </summary>
        private string GetCommandTextFromInfo(IviComMethod meth, MethodInstrumentCommandInfo commandInfo)
        {
            StringBuilder commandStringBuilder = new StringBuilder(commandInfo.Command);
            InstrumentCommandSpecifier specifier = InstrumentCommandParser.ParseCommand(commandInfo.Command);
            if (specifier != null)
            {
				// Parameter tags are filled before the repeated-capability tags, using the
				// method's parameters, return type, array flag and per-enum-member commands.
				ReplaceCommandParamTags(meth.Parameters, meth.ReturnValueType, 
				                        meth.ReturnValueIsArray, commandInfo.EnumMemberCommands,
				                        commandStringBuilder, specifier);
                ReplaceCommandRepCapTags(meth, commandStringBuilder, specifier);
            }
            return commandStringBuilder.ToString();
        }
        
        #region Get Methods
        /// <summary>
        /// Void methods get an empty string, so the page's return value token disappears. Any other
        /// return type gets the returns sub-template with its summary converted to HTML attribute
        /// text.
        /// </summary>
        private string GetMethodReturns(IviComMethod meth, bool design)
        {
            StringBuilder methodReturnsStringBuilder = new StringBuilder();
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                methodReturnsStringBuilder.Append(Template.IviComMethodReturns);
				methodReturnsStringBuilder.Replace(@"## Method.ReturnValueHelpSummary ##", 
					ReplaceDesignTags(TextUtility.TextToHtmlAttribute(meth.ReturnValueHelpSummary), "829351d4-c7d7-48de-8aa8-54e3b419c96c", design));
            }
            return methodReturnsStringBuilder.ToString();
        }

        private string GetMethodParameterDescriptions(IviComMethod meth, bool design, DriverBase driver)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // A method without parameters produces no parameter section at all, instead of an
            // empty list.
            if (meth.Parameters.Count > 0)
            {
                stringBuilder.Append(Template.IviComMethodParameterDescriptions);
                stringBuilder.Replace(@"## Method.Argument.EntryList ##", this.GetParameterDescriptionEntries(meth, design, driver));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// In design mode only the C# syntax is emitted. Otherwise the block holds Visual Basic, C#
        /// and C++ syntax in that order.
        /// </summary>
        private string GetHelpDescription(IviComMethod meth, bool design)
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			if (!design)
			{
                stringBuilder.Append(this.GetSyntaxVisualBasic(meth));
			}
			stringBuilder.Append(this.GetSyntaxCSharp(meth));
			if (!design)
			{
				stringBuilder.Append(this.GetSyntaxCpp(meth));
			}
			
			return stringBuilder.ToString();
		}
        
        private string GetSyntaxVisualBasic(IviComMethod meth)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Functions and subs use different Visual Basic templates. Only the function template
            // receives a return type.
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                stringBuilder.Append(Template.IviComMethodSyntaxVisualBasicFunction);
                stringBuilder.Replace(@"## Method.ReturnType.Name ##", GetSyntaxVisualBasicType(meth.ReturnValueType, meth.ReturnValueIsArray));
            }
            else
            {
                stringBuilder.Append(Template.IviComMethodSyntaxVisualBasicSub);
            }

            stringBuilder.Replace(@"## Method.Name ##", meth.Name);
            stringBuilder.Replace(@"## Method.Parameters.EntryList ##", GetSyntaxVisualBasicParameters(meth));

            return stringBuilder.ToString();
        }

        private string GetSyntaxCSharp(IviComMethod meth)
        {
            StringBuilder stringBuilder = new StringBuilder(Template.IviComMethodSyntaxCSharp);

            // C# uses one template for both cases. For void methods the return type token is
            // filled by GetSyntaxCSharpTypeVoid.
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                stringBuilder.Replace(@"## Method.ReturnType.Name ##", GetSyntaxCSharpType(meth.ReturnValueType, meth.ReturnValueIsArray));
            }
            else
            {
                stringBuilder.Replace(@"## Method.ReturnType.Name ##", GetSyntaxCSharpTypeVoid());
            }

            stringBuilder.Replace(@"## Method.Name ##", meth.Name);
            stringBuilder.Replace(@"## Method.Parameters.EntryList ##", GetSyntaxCSharpParameters(meth));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The C++ syntax has no return type token. A non-void result is written as an extra
        /// trailing entry in the parameter list instead.
        /// </summary>
        private string GetSyntaxCpp(IviComMethod meth)
        {
            StringBuilder stringBuilder = new StringBuilder(Template.IviComMethodSyntaxCpp);

            stringBuilder.Replace(@"## Method.Name ##", meth.Name);
            stringBuilder.Replace(@"## Method.Parameters.EntryList ##", GetSyntaxCppPropAccessor(meth));

            return stringBuilder.ToString();
        }

        /// <summary>
        /// The last parameter uses the "Last" formatter and all earlier ones the normal formatter.
        /// A non-void return value is then appended after it. For example, two parameters and a
        /// non-void result give: first parameter via GetSyntaxCppParameter, second via
        /// GetSyntaxCppParameterLast, then the GetSyntaxCppParameterRetVal entry. A void method
        /// with no parameters gives "".
        /// </summary>
        private string GetSyntaxCppPropAccessor(IviComMethod meth)
        {
            StringBuilder stringBuilderParameters = new StringBuilder();

            for (int i = 0; i < meth.Parameters.Count; i++)
            {
                if (i < meth.Parameters.Count - 1)
                {
                    stringBuilderParameters.Append(GetSyntaxCppParameter(meth.Parameters[i]));
                }
                else
                {
                    stringBuilderParameters.Append(GetSyntaxCppParameterLast(meth.Parameters[i]));
                }
            }

            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                stringBuilderParameters.Append(GetSyntaxCppParameterRetVal(meth.ReturnValueType, meth.ReturnValueIsArray));
            }

            return stringBuilderParameters.ToString();
        }
        #endregion
    }
}
