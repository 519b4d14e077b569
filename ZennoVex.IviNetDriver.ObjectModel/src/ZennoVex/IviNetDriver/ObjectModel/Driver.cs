namespace ZennoVex.IviNetDriver.ObjectModel
{
    using System.Diagnostics;
    using ZennoVex.IviDriver.ObjectModel;    
    using System.Reflection;
    using System.Diagnostics.CodeAnalysis;
    using ZennoVex.IviDriver.ObjectModel.IviNet;
    using ZennoVex.IviNetDriver.ObjectModel.Serialization;

    /// <summary>
    /// IVI .NET driver object model class.
    /// </summary>
    [DebuggerDisplay(@"\{BaseName = {BaseName}}")]    
    public sealed class Driver
        : DriverBase
    {
        #region '[ Construction ]'

        /// <summary>
        /// Creates an IVI .NET driver object model.
        /// </summary>
        public Driver()
        {
        }

        #endregion

        #region '[ DriverBase Implementation ]'

        /// <summary>
        /// Returns the appropriate kind string for this driver.
        /// </summary>
        public override string ProjectKind
        {
            // The kind string is fixed for every instance and identifies this model as an IVI .NET
            // driver project.
            get { return StringDecoder.Decode("ᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛ"); }
        }

        /// <summary>
        /// Returns the name of the generated assembly.
        /// </summary>
        public override string SoftwareModuleName
        {
            // Derived from the assembly's default namespace, so changing that namespace also
            // renames the generated module.
            get { return this.IviNet.Assembly.DefaultNamespace + '.' + StringDecoder.Decode("ᒯᓡᒛᒙ"); }
        }

        /// <summary>
        /// Create a new <see cref="DriverBase"/> instance from XML using the IVI .NET XML importer.
        /// </summary>
        public override DriverBase LoadFromXml(string xml)
        {
            // A fresh importer is built per call; its schema is loaded once per process and shared
            // by all importers.
            return new XmlImporter().Import(xml);
        }	        
	    
        /// <summary>
        /// Export an existing <see cref="DriverBase"/> instance to XML using the IVI .NET XML exporter.
        /// </summary>
        public override string SaveToXml()
        {
            // Exports this instance through the typed exporter, which rejects a null driver before
            // any XML is written.
            return new XmlExporter().Export(this);
        }

        #endregion
    }
}
