namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Per-model look-ups of the driver object model. A model-specific collection is keyed by a model name, an
    /// instrument family name or the empty string (all models); the entry of the model wins over the entry of its
    /// family, and that over the entry for all models.
    /// </summary>
    public abstract partial class DriverBase
    {
        private string commandDefaultBooleanTrue = "ON,1";

        private string commandDefaultBooleanFalse = "OFF,0";

        private string helpSupportEmail = string.Empty;

        /// <summary>
        /// Gets the comma-separated instrument command texts that stand for true.
        /// </summary>
        public string CommandDefaultBooleanTrue
        {
            get { return this.commandDefaultBooleanTrue; }
        }

        /// <summary>
        /// Gets the comma-separated instrument command texts that stand for false.
        /// </summary>
        public string CommandDefaultBooleanFalse
        {
            get { return this.commandDefaultBooleanFalse; }
        }

        /// <summary>
        /// Gets the e-mail address for help support, empty when there is none.
        /// </summary>
        public string HelpSupportEmail
        {
            get { return this.helpSupportEmail; }
        }

        /// <summary>
        /// Gets the supported models of all instrument families, one a line.
        /// </summary>
        public string SupportedModels
        {
            get { return string.Join(Environment.NewLine, this.GetAllModels()); }
        }

        /// <summary>
        /// Gets the number of supported models.
        /// </summary>
        public int SupportedModelsCount
        {
            get { return this.GetAllModels().Count(); }
        }

        /// <summary>
        /// Returns the instrument class the driver is first of all, the first one that is not the inherent IVI
        /// driver class; null when there is none.
        /// </summary>
        public IviInstrumentClassInfo GetDefaultInstrumentClass()
        {
            return this.IviInstrumentClasses.FirstOrDefault(c => !c.IsIviDriver);
        }

        /// <summary>
        /// Returns the symbols that conditions of help templates test: IVINET, IVICOM, IVIC and LXI for the parts the
        /// driver has, and the name of each instrument class it complies with.
        /// </summary>
        public ICollection<string> GetDefinedSymbols()
        {
            HashSet<string> symbols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (null != this.IviNet)
            {
                symbols.Add("IVINET");
            }

            if (null != this.IviCom)
            {
                symbols.Add("IVICOM");
            }

            if (null != this.IviC)
            {
                symbols.Add("IVIC");
            }

            if (null != this.Lxi && LxiComplianceLevel.None != this.Lxi.ComplianceLevel)
            {
                symbols.Add("LXI");
            }

            foreach (IviInstrumentClassInfo instrumentClass in this.IviInstrumentClasses)
            {
                symbols.Add(instrumentClass.Name);
            }

            return symbols;
        }

        /// <summary>
        /// Returns the models the entries of the collection declare supported; a model without an entry is supported.
        /// </summary>
        public IEnumerable<string> GetEffectiveSupportedModels(ModelSpecificCollection<SupportedInfo> supportedMap)
        {
            return this.GetAllModels().Where(m => this.IsSupported(supportedMap, m));
        }

        /// <summary>
        /// Returns whether the model supports the method.
        /// </summary>
        public bool GetEffectiveMethodSupported(IviNetMethod method, string model)
        {
            return this.IsSupported(method.SupportedMap, model);
        }

        /// <summary>
        /// Returns whether the model supports the property.
        /// </summary>
        public bool GetEffectivePropertySupported(IviNetProperty property, string model)
        {
            return this.IsSupported(property.SupportedMap, model);
        }

        /// <summary>
        /// Returns the command a method sends to the model; an empty command when none is given.
        /// </summary>
        public MethodInstrumentCommandInfo GetEffectiveMethodInstrumentCommand(ModelSpecificCollection<MethodInstrumentCommandInfo> commandMap, string model)
        {
            return this.GetEffectiveEntry(commandMap, model) ?? new MethodInstrumentCommandInfo(string.Empty);
        }

        /// <summary>
        /// Returns the commands that read and write a property of the model; empty commands when none are given.
        /// </summary>
        public PropertyInstrumentCommandInfo GetEffectivePropertyInstrumentCommand(ModelSpecificCollection<PropertyInstrumentCommandInfo> commandMap,
            string model)
        {
            return this.GetEffectiveEntry(commandMap, model) ?? new PropertyInstrumentCommandInfo(string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns the values the property accepts on the model, null when its range check gives none.
        /// </summary>
        public RangeCheckData GetEffectiveRangeCheckData(IviNetProperty property, string model)
        {
            return this.GetEffectiveEntry(property.RangeCheck.DataMap, model);
        }

        /// <summary>
        /// Returns the models of all instrument families, each once.
        /// </summary>
        private IEnumerable<string> GetAllModels()
        {
            return this.InstrumentFamilies.SelectMany(f => f.Models).Distinct();
        }

        /// <summary>
        /// Returns whether the entries declare the model supported; supported when no entry applies.
        /// </summary>
        private bool IsSupported(ModelSpecificCollection<SupportedInfo> supportedMap, string model)
        {
            SupportedInfo info = this.GetEffectiveEntry(supportedMap, model);
            return null == info || info.IsSupported;
        }

        /// <summary>
        /// Returns the entry of the model, else that of its family, else that for all models; null when none exists.
        /// </summary>
        private T GetEffectiveEntry<T>(ModelSpecificCollection<T> map, string model)
            where T : class
        {
            T entry;
            if (map.TryGetValue(model ?? string.Empty, out entry))
            {
                return entry;
            }

            InstrumentFamily family = this.InstrumentFamilies.FirstOrDefault(f => f.Models.Contains(model));
            if (null != family && map.TryGetValue(family.Name, out entry))
            {
                return entry;
            }

            return map.TryGetValue(string.Empty, out entry) ? entry : null;
        }
    }
}
