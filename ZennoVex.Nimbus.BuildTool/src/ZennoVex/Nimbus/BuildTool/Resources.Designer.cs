namespace ZennoVex.Nimbus.BuildTool {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZennoVex.Nimbus.BuildTool.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Gets the culture used for all resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static void SetCulture(global::System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
        }
        
        internal static string GetStringA() {
            return ResourceManager.GetString("StringA", resourceCulture);
        }
        
        internal static string GetStringB() {
            return ResourceManager.GetString("StringB", resourceCulture);
        }
        
        internal static string GetMatlabWrapperWxsTemplate() {
            return ResourceManager.GetString("StringC", resourceCulture);
        }
        
        internal static string GetMatlabWrapperComponentTemplate() {
            return ResourceManager.GetString("StringD", resourceCulture);
        }
        
        internal static string GetMatlabWrapperComponentRefTemplate() {
            return ResourceManager.GetString("StringE", resourceCulture);
        }
        
        internal static string GetMatlabWrapperDirectoryTemplate() {
            return ResourceManager.GetString("StringF", resourceCulture);
        }
        
        internal static string GetMatlabWrapperFragmentTemplate() {
            return ResourceManager.GetString("StringG", resourceCulture);
        }
        
        internal static string GetVersionPolicyWxsTemplate() {
            return ResourceManager.GetString("StringH", resourceCulture);
        }
        
        internal static string GetVersionPolicyComponentTemplate() {
            return ResourceManager.GetString("StringI", resourceCulture);
        }
        
        internal static string GetVersionPolicyFragmentTemplate() {
            return ResourceManager.GetString("StringJ", resourceCulture);
        }
        
        internal static string GetPolicyComponentGroupComponentTemplate() {
            return ResourceManager.GetString("StringK", resourceCulture);
        }
        
        internal static string GetPolicyComponentGroupWxsTemplate() {
            return ResourceManager.GetString("StringL", resourceCulture);
        }
        
        internal static string GetPolicyConfigFileTemplate() {
            return ResourceManager.GetString("StringM", resourceCulture);
        }
        
        internal static string ExecutionElapsedTime {
            get {
                return ResourceManager.GetString("ExecutionElapsedTime", resourceCulture);
            }
        }
        
        internal static string ImportPropertyGroup_ProjectDoesNotExist {
            get {
                return ResourceManager.GetString("ImportPropertyGroup_ProjectDoesNotExist", resourceCulture);
            }
        }
        
        internal static string GenerateVersionPolicyFiles_Executing {
            get {
                return ResourceManager.GetString("GenerateVersionPolicyFiles_Executing", resourceCulture);
            }
        }
        
        internal static string MakeCab_CmdLineFormatString {
            get {
                return ResourceManager.GetString("MakeCab_CmdLineFormatString", resourceCulture);
            }
        }
        
        internal static string MakeCab_InputFileDoesNotExist {
            get {
                return ResourceManager.GetString("MakeCab_InputFileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string MakeCab_MakeCabFailed {
            get {
                return ResourceManager.GetString("MakeCab_MakeCabFailed", resourceCulture);
            }
        }
        
        internal static string MakeCab_MakeCabFailed2 {
            get {
                return ResourceManager.GetString("MakeCab_MakeCabFailed2", resourceCulture);
            }
        }
        
        internal static string SignFile_SignToolFailed {
            get {
                return ResourceManager.GetString("SignFile_SignToolFailed", resourceCulture);
            }
        }
        
        internal static string SignFile_SignToolFailed2 {
            get {
                return ResourceManager.GetString("SignFile_SignToolFailed2", resourceCulture);
            }
        }
        
        internal static string SignFile_SignToolNotPresent {
            get {
                return ResourceManager.GetString("SignFile_SignToolNotPresent", resourceCulture);
            }
        }
        
        internal static string SignFile_TargetFileDoesNotExist {
            get {
                return ResourceManager.GetString("SignFile_TargetFileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string Executing {
            get {
                return ResourceManager.GetString("_uExecuting", resourceCulture);
            }
        }
        
        internal static string GenerateVersionPolicyComponentGroup_Executing {
            get {
                return ResourceManager.GetString("_uGenerateVersionPolicyComponentGroup_Executing", resourceCulture);
            }
        }
        
        internal static string HelpCompileGroupCode {
            get {
                return ResourceManager.GetString("HelpCompileGroupCode", resourceCulture);
            }
        }
        
        internal static string HelpCompileGroupFilename {
            get {
                return ResourceManager.GetString("HelpCompileGroupFilename", resourceCulture);
            }
        }
        
        internal static string HelpCompileGroupMessage {
            get {
                return ResourceManager.GetString("HelpCompileGroupMessage", resourceCulture);
            }
        }
        
        internal static string HelpCompileLogMessage {
            get {
                return ResourceManager.GetString("HelpCompileLogMessage", resourceCulture);
            }
        }
        
        internal static string HelpCompileOutput {
            get {
                return ResourceManager.GetString("HelpCompileOutput", resourceCulture);
            }
        }
        
        internal static string HelpCompileOutputCompress {
            get {
                return ResourceManager.GetString("HelpCompileOutputCompress", resourceCulture);
            }
        }
        
        internal static string HelpCompileOutputInvalidAttribute {
            get {
                return ResourceManager.GetString("HelpCompileOutputInvalidAttribute", resourceCulture);
            }
        }
        
        internal static string HelpCompileOutputError {
            get {
                return ResourceManager.GetString("HelpCompileOutputError", resourceCulture);
            }
        }
        
        internal static string HelpCompileOutputWarning {
            get {
                return ResourceManager.GetString("HelpCompileOutputWarning", resourceCulture);
            }
        }
        
        internal static string HelpCompiler {
            get {
                return ResourceManager.GetString("HelpCompiler", resourceCulture);
            }
        }
        
        internal static string IgnoringErrors {
            get {
                return ResourceManager.GetString("IgnoringErrors", resourceCulture);
            }
        }
        
        internal static string IgnoringWarnings {
            get {
                return ResourceManager.GetString("IgnoringWarnings", resourceCulture);
            }
        }
        
        internal static string InvokingProcess {
            get {
                return ResourceManager.GetString("InvokingProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The strings that the tasks look up as Resource.Name.
        /// </summary>
        internal static class Resource {
            internal static string CommandLine {
                get {
                    return ResourceManager.GetString("CommandLine", resourceCulture);
                }
            }
            
            internal static string MsBuildCommandLine {
                get {
                    return ResourceManager.GetString("MsBuildCommandLine", resourceCulture);
                }
            }
            
            internal static string MsBuildExe {
                get {
                    return ResourceManager.GetString("MsBuildExe", resourceCulture);
                }
            }
            
            internal static string MSBuildExeFileIsNotFoundInTheP1Directory {
                get {
                    return ResourceManager.GetString("MSBuildExeFileIsNotFoundInTheP1Directory", resourceCulture);
                }
            }
            
            internal static string PropertyNameMetadata {
                get {
                    return ResourceManager.GetString("MSBuildProjectFileFullPath", resourceCulture);
                }
            }
            
            internal static string PropertyValueMetadata {
                get {
                    return ResourceManager.GetString("MSBuildProjectFileValue", resourceCulture);
                }
            }
            
            internal static string P1ReplacementsMade {
                get {
                    return ResourceManager.GetString("P1ReplacementsMade", resourceCulture);
                }
            }
            
            internal static string PropertyTarget {
                get {
                    return ResourceManager.GetString("PropertyTarget", resourceCulture);
                }
            }
            
            internal static string ReplacingContentOfP1 {
                get {
                    return ResourceManager.GetString("ReplacingContentOfP1", resourceCulture);
                }
            }
        }
        
        internal static string HelpLibManager_Silent {
            get {
                return ResourceManager.GetString("HelpLibManager_Silent", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_BadRegistration {
            get {
                return ResourceManager.GetString("MergeHelp3Content_BadRegistration", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_BadRegistration2 {
            get {
                return ResourceManager.GetString("MergeHelp3Content_BadRegistration2", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_Help1xDetected {
            get {
                return ResourceManager.GetString("MergeHelp3Content_Help1xDetected", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_Help20Detected {
            get {
                return ResourceManager.GetString("MergeHelp3Content_Help20Detected", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_Help21Detected {
            get {
                return ResourceManager.GetString("MergeHelp3Content_Help21Detected", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_LaunchHelpLibraryManagerFailed {
            get {
                return ResourceManager.GetString("MergeHelp3Content_LaunchHelpLibraryManagerFailed", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_MergeFailed {
            get {
                return ResourceManager.GetString("MergeHelp3Content_MergeFailed", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_NoH3ViewerInstalled {
            get {
                return ResourceManager.GetString("MergeHelp3Content_NoH3ViewerInstalled", resourceCulture);
            }
        }
        
        internal static string MergeHelp3Content_Succeeded {
            get {
                return ResourceManager.GetString("MergeHelp3Content_Succeeded", resourceCulture);
            }
        }
    }
}
