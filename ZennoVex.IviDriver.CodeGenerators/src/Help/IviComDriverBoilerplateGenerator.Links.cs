using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Links of the command reference of the boilerplate pages.
    /// </summary>
    public partial class IviComDriverBoilerplateGenerator
    {
        /// <summary>
        /// Gets the link to a method's or a property's page.
        /// </summary>
        private string GetLink(IviComMethodAndPropertyBase methodOrProperty)
        {
            IviComMethod method = methodOrProperty as IviComMethod;
            return method != null ? this.GetLink(method) : this.GetLink((IviComProperty)methodOrProperty);
        }
    }
}
