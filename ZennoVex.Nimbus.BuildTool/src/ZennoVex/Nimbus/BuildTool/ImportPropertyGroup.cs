using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Represents a build task that imports a group of properties from a particular
    /// property group node within an MSBuild project file.
    /// </summary>
    public class ImportPropertyGroup : NimbusBuildTask
    {
        /// <summary>
        /// Gets or sets the full path of the MSBuild project file from which to import properties.
        /// </summary>
        [Required]
        public string ProjectFilePath { get; set; }


        /// <summary>
        /// Gets or sets the Label attribute value of the property group node within the MSBuild project 
        /// file from which to import properties.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If a value is specified for this property, the task will search the project file for a property
        /// group node that has a Label attribute with that value, and import the properties from that
        /// node. If this property is null or empty, the task will import from the first property
        /// group node.
        /// </para>
        /// </remarks>
        public string Label { get; set; }


        /// <summary>
        /// Gets an array containing the property names and values that were imported from the MSBuild project file.
        /// </summary>
        [Output]
        public ITaskItem[] PropertyValues { get; private set; }


        /// <summary>
        /// Gets the number of properties that were imported from the MSBuild project file.
        /// </summary>
        [Output]
        public int PropertyCount { get; private set; }


        /// <summary>
        /// Performs whatever tasks are required to execute this build action.
        /// </summary>
        /// <returns>
        /// True if the build actions are completed successfully, or false if they are not.
        /// </returns>
        public override bool Execute()
        {
            // A missing project file is logged as a build error rather than surfacing as a load
            // exception.
            if (!File.Exists(ProjectFilePath))
            {
                Log.LogError(Resources.ImportPropertyGroup_ProjectDoesNotExist, ProjectFilePath);
                return false;
            }

            XDocument projectFileContent = XDocument.Load(ProjectFilePath);
            // Only PropertyGroup elements directly under the root Project element are considered,
            // matched by local name so any XML namespace is accepted. First throws if the root
            // element is not named Project.
            IEnumerable<XElement> propertyGroupNodes = projectFileContent.Elements()
                .Where(e => e.Name.LocalName == @"Project")
                .First()
                .Elements()
                .Where(e => e.Name.LocalName == @"PropertyGroup");

            XElement propertyGroupNode;

            if (!string.IsNullOrEmpty(Label))
            {
                // Label matching ignores case; if no group carries the label, nothing is imported
                // and the task still succeeds with a count of zero.
                propertyGroupNode = propertyGroupNodes.FirstOrDefault(g => HasAttributeEqualTo(g, @"Label", Label));
            }
            else
            {
                propertyGroupNode = propertyGroupNodes.FirstOrDefault();
            }

            List<TaskItem> properties = new List<TaskItem>();

            if (propertyGroupNode != null)
            {
                // Only direct child elements are read, and Value joins the text of any nested
                // elements.
                foreach (XElement property in propertyGroupNode.Elements())
                {
                    string propertyName = property.Name.LocalName;
                    string propertyValue = property.Value;

                    if (!string.IsNullOrEmpty(propertyName))
                    {
                        Dictionary<string, string> propertyMetadata = new Dictionary<string, string>();

                        propertyMetadata.Add(@"PropertyName", propertyName);
                        propertyMetadata.Add(@"PropertyValue", propertyValue);

                        // The item spec is the property name, so a name repeated in the group
                        // produces repeated items rather than being merged.
                        properties.Add(new TaskItem(propertyName, propertyMetadata));
                    }
                }
            }

            PropertyValues = properties.ToArray();
            PropertyCount = PropertyValues.Length;

            return true;
        }


        /// <summary>
        /// A missing attribute counts as no match; values compare ordinally without regard to case.
        /// </summary>
        private bool HasAttributeEqualTo(XElement element, string attrName, string attrValue)
        {
            XAttribute attr = element.Attribute(attrName);
            return attr != null && string.Equals(attr.Value, attrValue, StringComparison.OrdinalIgnoreCase);
        }
    }
}
