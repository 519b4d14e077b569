using System;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Used to generate HTML driver help topic files
    /// </summary>
    public class IviComDriverHelpTopicGenerator
    {
        /// <summary>
        /// Backing fields for the get-only public properties below. They are assigned only in the
        /// constructor, through the private setters.
        /// </summary>
        private  IviCLibraryHtmlFileGenerator             iviCLibrary;
        private  IviCErrorsWarningsHtmlFileGenerator      iviCErrorsWarnings;
        private  IviCBranchHtmlFileGenerator              iviCBranch;
        private  IviCAttributeHtmlFileGenerator           iviCAttribute;
        private  IviCFunctionHtmlFileGenerator            iviCFunction;
        private  IviComClassHtmlFileGenerator             iviComClass;
        private  IviComEnumHtmlFileGenerator              iviComEnum;
        private  IviComInterfaceHtmlFileGenerator         iviComInterface;
        private  IviComMethodHtmlFileGenerator            iviComMethod;
        private  IviComNamespaceHtmlFileGenerator         iviComNamespace;
        private  IviComPropertyHtmlFileGenerator          iviComProperty;
        private  IviComErrorsWarningsHtmlFileGenerator    iviComErrorsWarnings;
        private  IviComDriverBoilerplateGenerator         boilerplate;
        private  IviComDriverTocRootGenerator             tocRoot;

        /// <summary>
        /// Object initializer
        /// </summary>
        public IviComDriverHelpTopicGenerator (IviComDriverHtmlTemplate template)
        {
            // Each generator receives the template itself. The constructor does not check the
            // template for null, so its handling is left to the generator constructors.
            this.IviCLibrary           = new IviCLibraryHtmlFileGenerator(template);
            this.IviCErrorsWarnings    = new IviCErrorsWarningsHtmlFileGenerator(template);
            this.IviCBranch            = new IviCBranchHtmlFileGenerator(template);
            this.IviCAttribute         = new IviCAttributeHtmlFileGenerator(template);
            this.IviCFunction          = new IviCFunctionHtmlFileGenerator(template);
            this.IviComClass           = new IviComClassHtmlFileGenerator(template);
            this.IviComEnum            = new IviComEnumHtmlFileGenerator(template);
            this.IviComInterface       = new IviComInterfaceHtmlFileGenerator(template);
            this.IviComMethod          = new IviComMethodHtmlFileGenerator(template);
            this.IviComNamespace       = new IviComNamespaceHtmlFileGenerator(template);
            this.IviComProperty        = new IviComPropertyHtmlFileGenerator(template);
            this.IviComErrorsWarnings  = new IviComErrorsWarningsHtmlFileGenerator(template);
            // The boilerplate and table-of-contents generators take the same template as the
            // topic-page generators.
            this.Boilerplate           = new IviComDriverBoilerplateGenerator(template);
            this.TocRoot               = new IviComDriverTocRootGenerator(template);
        }

        #region Public Class Properties

        /// <summary>
        /// Indicates the HTML file generator for IVI-C libraries.
        /// </summary>
        public IviCLibraryHtmlFileGenerator IviCLibrary
        {
            get
            {
                return this.iviCLibrary;
            }

            // The setter is private and only the constructor calls it, so the generator instance
            // is fixed for the lifetime of this object.
            private set
            {
                this.iviCLibrary = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-C error.warning lists pages.
        /// </summary>
        public IviCErrorsWarningsHtmlFileGenerator IviCErrorsWarnings
        {
            get
            {
                return this.iviCErrorsWarnings;
            }

            private set
            {
                this.iviCErrorsWarnings = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for IVI-C object model branch nodes.
        /// </summary>
        public IviCBranchHtmlFileGenerator IviCBranch
        {
            get
            {
                return this.iviCBranch;
            }

            private set
            {
                this.iviCBranch = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-C object model attributes.
        /// </summary>
        public IviCAttributeHtmlFileGenerator IviCAttribute
        {
            get
            {
                return this.iviCAttribute;
            }

            private set
            {
                this.iviCAttribute = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-C object model functions.
        /// </summary>
        public IviCFunctionHtmlFileGenerator IviCFunction
        {
            get
            {
                return this.iviCFunction;
            }

            private set
            {
                this.iviCFunction = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-COM classes.
        /// </summary>
        public IviComClassHtmlFileGenerator IviComClass
        {
            get
            {
                return this.iviComClass;
            }

            private set
            {
                this.iviComClass = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-COM enumerations.
        /// </summary>
        public IviComEnumHtmlFileGenerator IviComEnum
        {
            get
            {
                return this.iviComEnum;
            }

            private set
            {
                this.iviComEnum = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for IVI-COM interfaces.
        /// </summary>
        public IviComInterfaceHtmlFileGenerator IviComInterface
        {
            get
            {
                return this.iviComInterface;
            }

            private set
            {
                this.iviComInterface = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for IVI-COM methods.
        /// </summary>
        public IviComMethodHtmlFileGenerator IviComMethod
        {
            get
            {
                return this.iviComMethod;
            }

            private set
            {
                this.iviComMethod = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for IVI-COM namespaces.
        /// </summary>
        public IviComNamespaceHtmlFileGenerator IviComNamespace
        {
            get
            {
                return this.iviComNamespace;
            }

            private set
            {
                this.iviComNamespace = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for IVI-COM properties.
        /// </summary>
        public IviComPropertyHtmlFileGenerator IviComProperty
        {
            get
            {
                return this.iviComProperty;
            }

            private set
            {
                this.iviComProperty = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for IVI-COM error.warning lists pages.
        /// </summary>
        public IviComErrorsWarningsHtmlFileGenerator IviComErrorsWarnings
        {
            get
            {
                return this.iviComErrorsWarnings;
            }

            private set
            {
                this.iviComErrorsWarnings = value;
            }
        }

        /// <summary>
        /// Indicates the HTML file generator for driver boilerplate pages.
        /// </summary>
        public IviComDriverBoilerplateGenerator Boilerplate
        {
            get
            {
                return this.boilerplate;
            }

            private set
            {
                this.boilerplate = value;
            }
        }
        
        /// <summary>
        /// Indicates the HTML file generator for the driver help table of contents root page.
        /// </summary>
        public IviComDriverTocRootGenerator TocRoot
        {
            get
            {
                return this.tocRoot;
            }

            private set
            {
                this.tocRoot = value;
            }
        }
        #endregion
    }
}
