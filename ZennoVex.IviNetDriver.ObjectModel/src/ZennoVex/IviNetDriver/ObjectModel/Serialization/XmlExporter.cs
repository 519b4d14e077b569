namespace ZennoVex.IviNetDriver.ObjectModel.Serialization
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ZennoVex.IviDriver.ObjectModel;
    using ZennoVex.IviDriver.ObjectModel.IviNet;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// XML exporter for Nimbus IVI .NET objects.
    /// </summary>
    public class XmlExporter : XmlExporterBase
    {
        /// <summary>
        /// Create an instance of <see cref="XmlExporter"/>.
        /// </summary>
        public XmlExporter()
            : base(StringDecoder.Decode("ᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛᒹᓛᓘᓓᓎᓌᓝ"),
                    StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓙᓊᓌᓒᓏᓒᓌᓖᓒᓗᓍᓠᓘᓛᓔᓜᒗᓌᓘᓖᒘᒷᓒᓖᓋᓞᓜᒭᓛᓒᓟᓎᓛᒼᓝᓞᓍᓒᓘᒘᒲᓟᓒᒷᓎᓝᒭᓛᓒᓟᓎᓛ"))
        {
        }

        #region '[ Methods ]'

        /// <summary>
        /// Export an existing <see cref="Driver"/> object instance to XML using the IVI .NET XML exporter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public string Export(Driver driver, params IviNetAssembly[] importedAssembliesToEmbed)
        {
            // Null is rejected here so the error names this argument rather than failing inside
            // the base exporter.
            if (null == driver)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓍᓛᓒᓟᓎᓛ"));
            }

            return base.Export(driver, importedAssembliesToEmbed);
        }

        #endregion
    }
}
