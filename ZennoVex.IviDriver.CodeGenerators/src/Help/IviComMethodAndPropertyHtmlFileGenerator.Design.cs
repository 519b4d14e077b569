namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The text design pages show in place of a missing description.
    /// </summary>
    public partial class IviComMethodAndPropertyHtmlFileGenerator
    {
        /// <summary>
        /// The description a design page shows for a parameter without one.
        /// </summary>
        protected const string DefaultSummary = "Enter the description here.";
    }
}
