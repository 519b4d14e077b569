namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.IO;
    using Microsoft.Build.Framework;
    using ZennoVex.IviComDriver.ObjectModel;
    using ZennoVex.IviComDriver.ObjectModel.Serialization;

    /// <summary>
    /// A base class for IVI-COM build tasks.
    /// </summary>
    public abstract class IviComDriverObjectModelTask : NimbusBuildTask
    {
        private Driver _driver;

        /// <summary>
        /// The path of the .nimbus project file.
        /// </summary>
        [Required]
        public string NimbusProjectFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the driver object model.
        /// </summary>
        protected Driver Driver
        {
            get
            {
                // Loaded the first time it is read and cached; an empty file leaves it null, so
                // the next read tries to load again.
                if (_driver == null)
                {
                    // A missing or unreadable file throws here, from inside the property getter.
                    string xml = File.ReadAllText(this.NimbusProjectFilePath);

                    if (!String.IsNullOrEmpty(xml))
                    {
                        _driver = new XmlImporter().Import(xml);
                    }
                }

                return _driver;
            }
        }
    }
}
