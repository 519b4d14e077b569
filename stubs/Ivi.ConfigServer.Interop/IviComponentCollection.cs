// Stand-in for the IVI Configuration Server interop (Ivi.ConfigServer.Interop): only the members the build tool
// calls. A collection of one kind of component (software modules, driver sessions, logical names) of a store.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Ivi.ConfigServer.Interop
{
    /// <summary>
    /// The components of one kind in a configuration store, each known by its name.
    /// </summary>
    public class IviComponentCollection : IEnumerable<IviComponent>
    {
        private readonly IviConfigStore store;

        private readonly string containerName;

        private readonly string componentName;

        internal IviComponentCollection(IviConfigStore store, string containerName, string componentName)
        {
            this.store = store;
            this.containerName = containerName;
            this.componentName = componentName;
        }

        /// <summary>Adds a copy of a component of another store, with the components it refers to.</summary>
        public void Add(IviComponent component)
        {
            this.store.Import(component.Element);
        }

        /// <summary>Removes the component with the given name, if the store has one.</summary>
        public void Remove(string name)
        {
            this.Elements().Where(e => (string)e.Attribute("Name") == name).Remove();
        }

        /// <summary>Enumerates the components.</summary>
        public IEnumerator<IviComponent> GetEnumerator()
        {
            return this.Elements().Select(e => new IviComponent(e)).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private IEnumerable<XElement> Elements()
        {
            return this.store.Container(this.containerName).Elements(this.componentName);
        }
    }

    /// <summary>
    /// A named component of a configuration store.
    /// </summary>
    public class IviComponent
    {
        internal IviComponent(XElement element)
        {
            this.Element = element;
        }

        /// <summary>The component's name.</summary>
        public string Name
        {
            get { return (string)this.Element.Attribute("Name"); }
        }

        internal XElement Element { get; private set; }
    }
}
