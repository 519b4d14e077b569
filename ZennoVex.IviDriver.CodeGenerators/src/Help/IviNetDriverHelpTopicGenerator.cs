/*
 * Bundles the help-page generators for one driver so callers reach every kind of page through a
 * single object. The constructor builds twelve generators and hands each one the same template
 * instance it receives, so all pages share that template. Each generator is then read through a
 * property whose setter is private, and nothing in this class replaces a generator after
 * construction. The class keeps no other state and does no work beyond creating the generators.
 */
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetDriverHelpTopicGenerator
    {
        /// <summary>
        /// The constructor fills these backing fields through the private setters. From then on,
        /// each field holds the object created there for the lifetime of this instance.
        /// </summary>
        private IviNetClassHtmlFileGenerator classGenerator;
        private IviNetEnumHtmlFileGenerator enumGenerator;
        private IviNetInterfaceHtmlFileGenerator interfaceGenerator;
        private IviNetStructHtmlFileGenerator structGenerator;
        private IviNetDelegateHtmlFileGenerator delegateGenerator;
        private IviNetMethodHtmlFileGenerator methodGenerator;
        private IviNetConstructorHtmlFileGenerator constructorGenerator;
        private IviNetAssemblyHtmlFileGenerator namespaceGenerator;
        private IviNetPropertyHtmlFileGenerator propertyGenerator;
        private IviNetEventHtmlFileGenerator eventGenerator;
        private IviNetDriverBoilerplateGenerator boilerplateGenerator;
        private IviNetDriverTocRootGenerator tocRootGenerator;

        /// <summary>
        /// No generator depends on another, so the order of creation does not matter. This
        /// constructor does not check the template, so a null template is passed on to every
        /// generator as it is.
        /// </summary>
        public IviNetDriverHelpTopicGenerator(IviNetDriverHtmlTemplate template)
        {
            IviNetClass = new IviNetClassHtmlFileGenerator(template);
            IviNetStruct = new IviNetStructHtmlFileGenerator(template);
            IviNetEnum = new IviNetEnumHtmlFileGenerator(template);
            IviNetInterface = new IviNetInterfaceHtmlFileGenerator(template);
            IviNetDelegate = new IviNetDelegateHtmlFileGenerator(template);
            IviNetMethod = new IviNetMethodHtmlFileGenerator(template);
            IviNetConstructor = new IviNetConstructorHtmlFileGenerator(template);
            // The assembly-page generator is stored under the namespace name, so callers who want
            // namespace pages use this property.
            IviNetNamespace = new IviNetAssemblyHtmlFileGenerator(template);
            IviNetProperty = new IviNetPropertyHtmlFileGenerator(template);
            IviNetEvent = new IviNetEventHtmlFileGenerator(template);
            Boilerplate = new IviNetDriverBoilerplateGenerator(template);
            TocRoot = new IviNetDriverTocRootGenerator(template);
        }

        public IviNetClassHtmlFileGenerator IviNetClass
        {
            get { return classGenerator; }
            private set { classGenerator = value; }
        }

        public IviNetEnumHtmlFileGenerator IviNetEnum
        {
            get { return enumGenerator; }
            private set { enumGenerator = value; }
        }

        public IviNetInterfaceHtmlFileGenerator IviNetInterface
        {
            get { return interfaceGenerator; }
            private set { interfaceGenerator = value; }
        }

        public IviNetStructHtmlFileGenerator IviNetStruct
        {
            get { return structGenerator; }
            private set { structGenerator = value; }
        }

        public IviNetDelegateHtmlFileGenerator IviNetDelegate
        {
            get { return delegateGenerator; }
            private set { delegateGenerator = value; }
        }

       public IviNetMethodHtmlFileGenerator IviNetMethod
        {
            get { return methodGenerator; }
            private set { methodGenerator = value; }
        }

        public IviNetConstructorHtmlFileGenerator IviNetConstructor
        {
            get { return constructorGenerator; }
            private set { constructorGenerator = value; }
        }

        /// <summary>
        /// Returns the generator built from the template in the constructor. The property and field
        /// names say namespace, while the type says assembly.
        /// </summary>
        public IviNetAssemblyHtmlFileGenerator IviNetNamespace
        {
            get { return namespaceGenerator; }
            private set { namespaceGenerator = value; }
        }
        public IviNetPropertyHtmlFileGenerator IviNetProperty
        {
            get { return propertyGenerator; }
            private set { propertyGenerator = value; }
        }

        public IviNetEventHtmlFileGenerator IviNetEvent
        {
            get { return eventGenerator; }
            private set { eventGenerator = value; }
        }

        /// <summary>
        /// Boilerplate and TocRoot come from the same template as the per-kind page generators.
        /// Pages they produce therefore share that template with the rest.
        /// </summary>
        public IviNetDriverBoilerplateGenerator Boilerplate
        {
            get { return boilerplateGenerator; }
            private set { boilerplateGenerator = value; }
        }

        public IviNetDriverTocRootGenerator TocRoot
        {
            get { return tocRootGenerator; }
            private set { tocRootGenerator = value; }
        }
    }
}
