using System;
using System.Diagnostics.CodeAnalysis;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviComDriver.ObjectModel.Serialization
{
    /// <summary>
    /// This type exports driver objects to XML strings.
    /// </summary>
    public class XmlExporter : XmlExporterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlExporter"/> class.
        /// </summary>
        public XmlExporter()
            : base(StringDecoder.Decode("ᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛᒹᓛᓘᓓᓎᓌᓝ"), 
                   StringDecoder.Decode("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓙᓊᓌᓒᓏᓒᓌᓖᓒᓗᓍᓠᓘᓛᓔᓜᒗᓌᓘᓖᒘᒷᓒᓖᓋᓞᓜᒭᓛᓒᓟᓎᓛᒼᓝᓞᓍᓒᓘᒘᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛ"))
        {
        }

        /// <summary>
        /// Exports the specified driver to its XML representation.
        /// </summary>
        /// <param name="driver">The driver.</param>
        /// <returns>The XML representation of the driver.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="driver"/> is null.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public string Export(Driver driver)
        {
            if (driver == null)
            {
                throw new ArgumentNullException(StringDecoder.Decode("ᓍᓛᓒᓟᓎᓛ"));
            }
            // The driver is exported with an empty list of assemblies, so the output contains no
            // assembly entries.
            return Export(driver, new IviNetAssembly[] { });
        }
    }
}
