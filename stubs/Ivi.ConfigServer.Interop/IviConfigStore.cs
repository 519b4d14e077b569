// Stand-in for the IVI Configuration Server interop (Ivi.ConfigServer.Interop): only the members the build tool
// calls. A store is read from and written to an XML file; the master store is the file named by the environment
// variable IVI_CONFIG_MASTER_STORE.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Ivi.ConfigServer.Interop
{
    /// <summary>
    /// An IVI configuration store: its components, read from and written to an XML store file.
    /// </summary>
    public class IviConfigStore
    {
        private const string MasterLocationVariable = "IVI_CONFIG_MASTER_STORE";

        private XDocument document = new XDocument(new XElement("IviConfigurationStore"));

        private int lastId;

        /// <summary>
        /// The path of the master store file, from the environment variable IVI_CONFIG_MASTER_STORE.
        /// </summary>
        public string MasterLocation
        {
            get
            {
                string location = Environment.GetEnvironmentVariable(MasterLocationVariable);
                if (string.IsNullOrEmpty(location))
                {
                    throw new InvalidOperationException("The master configuration store location is not set (environment variable "
                        + MasterLocationVariable + ").");
                }
                return location;
            }
        }

        /// <summary>The software modules of the store.</summary>
        public IviComponentCollection SoftwareModules
        {
            get { return new IviComponentCollection(this, "SoftwareModules", "SoftwareModule"); }
        }

        /// <summary>The driver sessions of the store.</summary>
        public IviComponentCollection DriverSessions
        {
            get { return new IviComponentCollection(this, "DriverSessions", "DriverSession"); }
        }

        /// <summary>The logical names of the store.</summary>
        public IviComponentCollection LogicalNames
        {
            get { return new IviComponentCollection(this, "LogicalNames", "LogicalName"); }
        }

        /// <summary>Reads the store from a store file.</summary>
        public void Deserialize(string fileName)
        {
            this.document = XDocument.Load(fileName);
            this.lastId = this.document.Descendants().Attributes("id")
                              .Select(id => { int number; return int.TryParse(id.Value.Substring(1), out number) ? number : 0; })
                              .DefaultIfEmpty()
                              .Max();
        }

        /// <summary>Writes the store to a store file.</summary>
        public void Serialize(string fileName)
        {
            this.document.Save(fileName);
        }

        /// <summary>The store's element that holds the components of one kind; it is added when missing.</summary>
        internal XElement Container(XName name)
        {
            XElement container = this.document.Root.Element(name);
            if (container == null)
            {
                container = new XElement(name);
                this.document.Root.Add(container);
            }
            return container;
        }

        /// <summary>
        /// Copies a component of another store into this one, with new ids for it and its parts. A reference to a
        /// component outside it is pointed at this store's component of the same kind and attributes (apart from
        /// the id), which is copied in first when this store has none.
        /// </summary>
        internal XElement Import(XElement component)
        {
            XElement copy = new XElement(component);
            Dictionary<string, string> newIds = new Dictionary<string, string>();
            foreach (XAttribute id in copy.DescendantsAndSelf().Attributes("id"))
            {
                string newId = "p" + (++this.lastId);
                newIds.Add(id.Value, newId);
                id.Value = newId;
            }

            foreach (XAttribute reference in copy.Descendants().Attributes("idref"))
            {
                string newId;
                if (!newIds.TryGetValue(reference.Value, out newId))
                {
                    XElement referenced = component.Document.Descendants().First(e => (string)e.Attribute("id") == reference.Value);
                    newId = (string)(this.Find(referenced) ?? this.Import(referenced)).Attribute("id");
                }
                reference.Value = newId;
            }

            this.Container(component.Parent.Name).Add(copy);
            return copy;
        }

        private XElement Find(XElement component)
        {
            return this.Container(component.Parent.Name).Elements(component.Name)
                       .FirstOrDefault(e => Identity(e) == Identity(component));
        }

        private static string Identity(XElement component)
        {
            return string.Join(" ", component.Attributes().Where(a => a.Name != "id"));
        }
    }
}
