namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.IviDriver.ObjectModel.IviNet;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// XML form of the driver object model. Each part writes and reads its own element:
    /// <c>internal XElement WriteXml(XNamespace ns)</c> and <c>internal void ReadXml(XElement element, XNamespace ns)</c>.
    /// </summary>
    public abstract partial class DriverBase
    {
        /// <summary>
        /// Writes the model into the root element.
        /// </summary>
        internal void WriteXml(XElement root, XNamespace ns, IviNetAssembly[] importedAssembliesToEmbed)
        {
            root.Add(
                XmlModel.Attribute("ProjectName", this.ProjectName),
                XmlModel.Attribute("Copyright", this.Copyright),
                XmlModel.Attribute("DefaultInstrumentModel", this.DefaultInstrumentModel),
                XmlModel.Attribute("DriverVendor", this.DriverVendor),
                XmlModel.Attribute("InstrumentManufacturer", this.InstrumentManufacturer));
            root.Add(this.InstrumentFamilies.Select(f => new XElement(ns + "InstrumentFamily", new XAttribute("Name", f.Name),
                f.Models.Select(m => new XElement(ns + "Model", m)))));
            root.Add(this.RepeatedCapabilities.Select(r => new XElement(
                ns + "RepeatedCapability",
                new XAttribute("Name", r.Name),
                new XAttribute("Style", r.Style),
                new XAttribute("IsDynamic", r.IsDynamic),
                XmlModel.Attribute("Parent", null == r.Parent ? null : r.Parent.Name),
                r.PhysicalNameLists.Select(l => new XElement(ns + "PhysicalNameList", l)))));
            Func<IviInstrumentClassInfo, XElement> writeClass = c => new XElement(
                ns + "InstrumentClass",
                new XAttribute("Name", c.Name),
                XmlModel.Attribute("Version", c.Version),
                IviComXml.WriteInterfaceReference(c.IviComRootInterface),
                null == c.IviNetRootInterface ? null : IviNetXmlWriter.WriteTypeReference(ns + "IviNetRootInterface", c.IviNetRootInterface));
            if (null != this.Lxi)
            {
                root.Add(new XElement(ns + "Lxi", new XAttribute("ComplianceLevel", this.Lxi.ComplianceLevel),
                    null == this.Lxi.IviLxiSync ? null : writeClass(this.Lxi.IviLxiSync)));
            }

            if (null != this.IviNet)
            {
                root.Add(this.IviNet.WriteXml(ns, importedAssembliesToEmbed));
            }

            root.Add(this.IviInstrumentClasses.Select(writeClass));

            root.Add(this.IviCom?.WriteXml(ns), this.IviC?.WriteXml(ns));
        }

        /// <summary>
        /// Fills this (new) model from the root element.
        /// </summary>
        internal void ReadXml(XElement root, XNamespace ns)
        {
            this.ProjectName = (string)root.Attribute("ProjectName");
            this.Copyright = (string)root.Attribute("Copyright");
            this.DefaultInstrumentModel = (string)root.Attribute("DefaultInstrumentModel");
            this.DriverVendor = (string)root.Attribute("DriverVendor");
            this.InstrumentManufacturer = (string)root.Attribute("InstrumentManufacturer");
            foreach (XElement family in root.Elements(ns + "InstrumentFamily"))
            {
                this.InstrumentFamilies.Add(new InstrumentFamily((string)family.Attribute("Name"),
                    family.Elements(ns + "Model").Select(m => m.Value).ToArray()));
            }

            foreach (XElement element in root.Elements(ns + "RepeatedCapability"))
            {
                RepeatedCapability repeatedCapability = new RepeatedCapability((string)element.Attribute("Name"))
                {
                    Style = XmlModel.ReadEnum<RepeatedCapabilityStyle>(element, "Style"),
                    IsDynamic = (bool)element.Attribute("IsDynamic")
                };
                foreach (XElement list in element.Elements(ns + "PhysicalNameList"))
                {
                    repeatedCapability.PhysicalNameLists.Add(list.Value);
                }

                this.RepeatedCapabilities.Add(repeatedCapability);
            }

            foreach (XElement element in root.Elements(ns + "RepeatedCapability").Where(e => null != e.Attribute("Parent")))
            {
                this.RepeatedCapabilities[(string)element.Attribute("Name")].Parent = this.RepeatedCapabilities[(string)element.Attribute("Parent")];
            }

            XElement lxi = root.Element(ns + "Lxi");
            if (null != lxi)
            {
                this.Lxi = new LxiInfo(XmlModel.ReadEnum<LxiComplianceLevel>(lxi, "ComplianceLevel"));
            }

            XElement iviNet = root.Element(ns + "IviNet");
            IviNetXmlReader reader = null;
            if (null != iviNet)
            {
                this.IviNet = new IviNetInfo(this);
                reader = this.IviNet.ReadXml(iviNet, ns);
            }

            Func<XElement, IviInstrumentClassInfo> readClass = element =>
            {
                XElement iviNetRootInterface = element.Element(ns + "IviNetRootInterface");
                return new IviInstrumentClassInfo(
                    (string)element.Attribute("Name"),
                    XmlModel.ReadVersion(element, "Version"),
                    null == iviNetRootInterface ? null : (IviNetInterface)reader.ReadTypeReference(iviNetRootInterface));
            };
            foreach (XElement element in root.Elements(ns + "InstrumentClass"))
            {
                this.IviInstrumentClasses.Add(readClass(element));
            }

            XElement lxiSync = lxi?.Element(ns + "InstrumentClass");
            if (null != lxiSync)
            {
                this.Lxi.IviLxiSync = readClass(lxiSync);
            }

            foreach (XElement iviCom in root.Elements(ns + "IviCom"))
            {
                this.IviCom = new IviComInfo(this);
                this.IviCom.ReadXml(iviCom, ns);
            }

            foreach (XElement element in root.Elements(ns + "InstrumentClass").Where(e => null != e.Attribute("IviComInterface")))
            {
                this.IviInstrumentClasses[(string)element.Attribute("Name")].IviComRootInterface = IviComXml.ReadInterfaceReference(element,
                    this.IviCom.TypeLib);
            }

            if (null != lxiSync?.Attribute("IviComInterface"))
            {
                this.Lxi.IviLxiSync.IviComRootInterface = IviComXml.ReadInterfaceReference(lxiSync, this.IviCom.TypeLib);
            }

            foreach (XElement iviC in root.Elements(ns + "IviC"))
            {
                this.IviC = new IviCInfo(this);
                this.IviC.ReadXml(iviC, ns);
            }
        }
    }
}
