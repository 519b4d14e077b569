using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.IviComDriver.ObjectModel.Serialization;
using ZennoVex.IviDriver;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviComDriver.ObjectModel
{
    /// <summary>
    /// This type represents an IVI-COM driver.
    /// </summary>
    public sealed class Driver : DriverBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Driver"/> class. 
        /// This constructor is used internally -- you 
        /// should use the <see cref="IviComDriverFactory.CreateDriver"/> factory method 
        /// to create a new driver project instead.
        /// </summary>
        public Driver()
        {
            // Every new project starts in the standard view.
            MasterView = ProjectView.Standard;
        }
        #endregion

        /// <summary>
        /// Gets the kind of project ("driver type").
        /// </summary>
        public override string ProjectKind
        {
            get
            {
                return StringDecoder.Decode("ᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛ");
            }
        }

        /// <summary>
        /// Loads the state of this project from the specified XML string.
        /// </summary>
        /// <param name="xml">The XML representation of the project.</param>
        /// <returns>A Driver-derived type.</returns>
        public override DriverBase LoadFromXml(string xml)
        {
            return new XmlImporter().Import(xml);
        }

        /// <summary>
        /// Saves the state of this object to an XML string.
        /// </summary>
        /// <returns>The XML representation of the driver.</returns>
        public override string SaveToXml()
        {
            return new XmlExporter().Export(this);
        }

        /// <summary>
        /// Gets a name which reflects the inclusion of the driver project.
        /// </summary>
        /// <returns>
        /// A name.
        /// </returns>
        public override string SoftwareModuleName
        {
            get
            {
                // When an IVI-C wrapper exists its library prefix names the module, otherwise the
                // base name does.
                if (IviC != null)
                {
                    return IviC.Library.Prefix;
                }
                return BaseName;
            }
        }

        /// <summary>
        /// This method removes the IVI-C functions that get and set Int64 attributes.
        /// </summary>
        public void RemoveIviCInt64AttributeAccessors()
        {
            // The second argument is passed as false for both lookups, and a missing function is
            // skipped, so calling this on a project without these accessors changes nothing.
            IviCFunction f = IviC.Library.FindFunctionByName(StringDecoder.Decode("ᒰᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ"), false);
            if (f != null)
            {
                // Each function is removed from its own parent node rather than from the library
                // root, so functions nested under any node are found and removed.
                f.ParentNode.Functions.Remove(f);
            }
            f = IviC.Library.FindFunctionByName(StringDecoder.Decode("ᒼᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎᒿᓒᒲᓗᓝᒟᒝ"), false);
            if (f != null)
            {
                f.ParentNode.Functions.Remove(f);
            }
        }
    }
}
