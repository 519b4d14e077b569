namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Design-mode ids of the editable sections of the method pages.
    /// </summary>
    public partial class IviNetMethodHtmlFileGenerator
    {
        /// <summary>
        /// Design-mode id of the method description.
        /// </summary>
        private const string MethodDescription = "description";

        /// <summary>
        /// Design-mode id of the return value description.
        /// </summary>
        private const string MethodReturns = "returns";
    }
}
