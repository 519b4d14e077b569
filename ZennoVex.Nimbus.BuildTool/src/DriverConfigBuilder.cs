/*
 * Builds a configuration XML document for a driver by filling placeholders in string templates
 * with values that reflection reads from the driver type, its assembly attributes and the types in
 * its assembly. BuildConfigXml starts from the whole-file template and replaces each placeholder
 * with the output of a Get method. Most of these call a lazy Initialize method that reads
 * attributes once into a cached list or dictionary, then render one template fragment per entry
 * with a Render method. Every entry takes its numeric index from one shared ConfigModel, so the
 * order of the Replace calls in BuildConfigXml decides which index each entry gets. Later sections
 * refer to earlier ones by name: sessions look up hardware assets and logical names look up
 * sessions, and an unknown name makes the lookup throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using ZennoVex.Nimbus.BuildTool;

/// <summary>
/// Generates the XML used by the Config Server based on reflection of the driver.
/// </summary>
internal class DriverConfigBuilder
{
    /// <summary>
    /// One shared compiled pattern splits each end of a physical name range into two named groups.
    /// The first group is compared as text across both ends and the second is parsed as an integer.
    /// It ignores case, which matches the case-insensitive comparison of the first groups in
    /// RenderPhysicalNameRange.
    /// </summary>
    private static Regex _portNameRangeRegex = new Regex(StringDecoder.Decode("ᒑᒨᒥᓙᓛᓎᓏᓒᓡᒧᓄᓇᒣᓅᓍᓆᒔᒒᒑᒨᒥᓗᓞᓖᒧᓅᓍᒔᒒ"), RegexOptions.IgnoreCase);

    /**
     * Constructor.
     */
    internal DriverConfigBuilder(DriverDescriptor driverInfo)
    {
        // A null descriptor is rejected here because every later member reads DriverInfo without
        // checking it.
        if (driverInfo == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓍᓛᓒᓟᓎᓛᒲᓗᓏᓘ"));

        this.DriverInfo = driverInfo;
        // Everything this builder creates shares this one model, and each read of its NextIndex
        // gives the index for a new entry.
        this.Model = new ConfigModel();

        this.AssemblyQualifiedClassName = driverInfo.DriverType.AssemblyQualifiedName;
        // The module name is the driver assembly's file name with no directory or extension. An
        // assembly with an empty Location gives an empty name.
        this.SoftwareModuleName = Path.GetFileNameWithoutExtension(driverInfo.DriverAssembly.Location);
        // The three ids are turned into text once here with their own ToString, and BuildConfigXml
        // inserts them as they are.
        this.SoftwareModuleId = this.DriverInfo.SoftwareModuleId.ToString();
        this.InitialSettingsId = this.DriverInfo.InitialSettingsId.ToString();
        this.DefaultModelId = this.DriverInfo.DefaultModelId.ToString();
        // This stays empty until InitializeSupportedModels runs, so read it only through
        // GetDefaultModel, which runs that method first.
        this.DefaultModelName = string.Empty;
    }

    private DriverDescriptor DriverInfo { get; set; }

    private ConfigModel Model { get; set; }

    private string SoftwareModuleName { get; set; }

    private string SoftwareModuleId { get; set; }

    private string InitialSettingsId { get; set; }

    private string DefaultModelId { get; set; }

    private string AssemblyQualifiedClassName { get; set; }

    private string DefaultModelName { get; set; }

    /// <summary>
    /// These lists and dictionaries are lazy caches, and null means the attributes have not been
    /// read yet. Each Initialize method fills its cache on the first call and returns at once after
    /// that, so repeated Get calls don't take new indexes.
    /// </summary>
    private List<string> SupportedModelNames { get; set; }

    private List<InstrumentClassInfo> InstrumentClasses { get; set; }

    private List<PhysicalNameInfo> PhysicalNames { get; set; }

    private List<ConfigurableSettingInfo> ConfigurableSettings { get; set; }

    private List<ConfigurableSettingInfo> DriverSettings { get; set; }

    private Dictionary<string, HardwareAssetInfo> HardwareAssets { get; set; }

    private Dictionary<string, DriverSessionInfo> DriverSessions { get; set; }

    internal string BuildConfigXml()
    {
        // Each Replace below puts a value or a rendered fragment in place of every occurrence of
        // one placeholder. The order also matters for numbering: instrument classes, physical
        // names, range definitions, hardware assets, sessions, logical names and settings read
        // Model.NextIndex in the order their Get methods first run here, so moving these lines
        // renumbers the output.
        StringBuilder builder = new StringBuilder(ConfigStoreXmlFileTemplate.XmlFileStart);
        // GetDefaultModel runs before the model list is rendered, and either call fills the shared
        // model cache used by both.
        builder.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓊᓞᓕᓝᒶᓘᓍᓎᓕᒎ"), this.GetDefaultModel());
        builder.Replace(StringDecoder.Decode("ᒎᒼᓞᓙᓙᓘᓛᓝᓎᓍᒶᓘᓍᓎᓕᓜᒎ"), this.GetSupportedModels());
        builder.Replace(StringDecoder.Decode("ᒎᒼᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒷᓊᓖᓎᒎ"), this.SoftwareModuleName);
        builder.Replace(StringDecoder.Decode("ᒎᒼᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒲᓍᒎ"), this.SoftwareModuleId);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓒᓝᓒᓊᓕᒼᓎᓝᓝᓒᓗᓐᓜᒲᓍᒎ"), this.InitialSettingsId);
        builder.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓊᓞᓕᓝᒶᓘᓍᓎᓕᒲᓍᒎ"), this.DefaultModelId);
        builder.Replace(StringDecoder.Decode("ᒎᒼᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), this.GetSoftwareModuleDescription());
        builder.Replace(StringDecoder.Decode("ᒎᒶᓘᓍᓞᓕᓎᒹᓊᓝᓑᒜᒛᒎ"), this.GetModulePath32());
        builder.Replace(StringDecoder.Decode("ᒎᒶᓘᓍᓞᓕᓎᒹᓊᓝᓑᒟᒝᒎ"), this.GetModulePath64());
        builder.Replace(StringDecoder.Decode("ᒎᒪᓜᓜᓎᓖᓋᓕᓢᒺᓞᓊᓕᓒᓏᓒᓎᓍᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), this.AssemblyQualifiedClassName);
        builder.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓐᒲᓍᒎ"), this.GetProgId());
        builder.Replace(StringDecoder.Decode("ᒎᒹᓛᓎᓏᓒᓡᒎ"), this.GetPrefix());
        // Both published API sections walk the same cached instrument class list, so each
        // reference fragment carries the same index as its matching API fragment.
        builder.Replace(StringDecoder.Decode("ᒎᒹᓞᓋᓕᓒᓜᓑᓎᓍᒪᓙᓒᓜᒎ"), this.GetPublishedApisContent());
        builder.Replace(StringDecoder.Decode("ᒎᒹᓞᓋᓕᓒᓜᓑᓎᓍᒪᓙᓒᒻᓎᓏᓜᒎ"), this.GetPublishedApiRefsContent());
        builder.Replace(StringDecoder.Decode("ᒎᒹᓑᓢᓜᓒᓌᓊᓕᒷᓊᓖᓎᓜᒎ"), this.GetPhysicalNamesContent());
        builder.Replace(StringDecoder.Decode("ᒎᒱᓊᓛᓍᓠᓊᓛᓎᒪᓜᓜᓎᓝᓜᒎ"), this.GetHardwareAssetsContent());
        // Rendering sessions looks up their hardware asset names in the assets built on the line
        // above. A session that names an asset not kept there makes this call throw.
        builder.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒼᓎᓜᓜᓒᓘᓗᓜᒎ"), this.GetDriverSessionsContent());
        // Logical names look up their session names in the sessions built above and throw on an
        // unknown name.
        builder.Replace(StringDecoder.Decode("ᒎᒵᓘᓐᓒᓌᓊᓕᒷᓊᓖᓎᓜᒎ"), this.GetLogicalNamesContent());
        builder.Replace(StringDecoder.Decode("ᒎᒬᓘᓗᓏᓒᓐᓞᓛᓊᓋᓕᓎᒲᓗᓒᓝᓒᓊᓕᒼᓎᓝᓝᓒᓗᓐᓜᒎ"), this.GetConfigurableSettingsContent());
        return builder.ToString();
    }

    private string GetSoftwareModuleDescription()
    {
        // The filter matches the exact runtime type with ReferenceEquals, so an attribute of a
        // derived type is not picked. Every assembly attribute lookup in this class uses the same
        // exact-type rule. If several match, the first in the collection wins, and if none match
        // the description is an empty string.
        var descriptionAttribute = this.DriverInfo.AssemblyAttributes
            .Where(attr => object.ReferenceEquals(attr.GetType(), typeof(AssemblyDescriptionAttribute)))
            .FirstOrDefault();
        if (descriptionAttribute != null)
            return (descriptionAttribute as AssemblyDescriptionAttribute).Description;

        return string.Empty;
    }

    private string GetDefaultModel()
    {
        // This fills the model cache on first use, so DefaultModelName holds the value read from
        // the attributes before it is returned.
        this.InitializeSupportedModels();
        return this.DefaultModelName;
    }

    private string GetSupportedModels()
    {
        this.InitializeSupportedModels();
        var builder = new StringBuilder();
        bool first = true;
        // Names are joined with commas and no spaces. For example, models A, B and C give "A,B,C",
        // and an empty list gives an empty string.
        foreach (var model in this.SupportedModelNames)
        {
            if (first)
                first = false;
            else
                builder.Append(',');
            builder.Append(model);
        }

        return builder.ToString();
    }

    private void InitializeSupportedModels()
    {
        // The model attributes are read only once, and later calls reuse both cached values.
        if (this.SupportedModelNames != null)
            return;

        // DriverConfiguration receives the assembly attributes and the two attribute types to look
        // for, and it supplies both the default model and the list of supported models.
        var configuration = new DriverConfiguration(this.DriverInfo.AssemblyAttributes,
                                                    this.DriverInfo.AttributeTypes.SupportedModelAttributeType,
                                                    this.DriverInfo.AttributeTypes.DefaultModelAttributeType);
        this.DefaultModelName = configuration.DefaultModel;
        this.SupportedModelNames = new List<string>(configuration.SupportedModels);
    }

    private string GetModulePath32()
    {
        return string.Empty;
    }

    private string GetModulePath64()
    {
        return string.Empty;
    }

    private string GetPublishedApisContent()
    {
        // The shared instrument class cache is filled on first use, and GetPublishedApiRefsContent
        // reads the same list.
        this.InitializeInstrumentClasses();
        var builder = new StringBuilder();

        if (this.InstrumentClasses != null)
        {
            foreach (var instrumentClass in this.InstrumentClasses)
            {
                // Each class is rendered with the index it got when the cache was filled, not with
                // a new one.
                builder.Append(this.RenderInstrumentClass(instrumentClass.Index, instrumentClass.Name, instrumentClass.MajorVersion, instrumentClass.MinorVersion, instrumentClass.Type));
            }
        }

        return builder.ToString();
    }

    internal string RenderInstrumentClass(int index, string name, int majorVersion, int minorVersion, string type)
    {
        // Name and type must both be non-null. Index and versions are written as plain integers.
        if (name == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓗᓊᓖᓎ"));
        if (type == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓝᓢᓙᓎ"));

        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.PublishedApi);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒷᓊᓖᓎᒎ"), name);
        builder.Replace(StringDecoder.Decode("ᒎᒿᓎᓛᓜᓒᓘᓗᒶᓊᓓᓘᓛᒎ"), majorVersion.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒿᓎᓛᓜᓒᓘᓗᒶᓒᓗᓘᓛᒎ"), minorVersion.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒽᓢᓙᓎᒎ"), type);
        return builder.ToString();
    }

    private string GetPublishedApiRefsContent()
    {
        this.InitializeInstrumentClasses();
        var builder = new StringBuilder();

        if (this.InstrumentClasses != null)
        {
            foreach (var instrumentClass in this.InstrumentClasses)
            {
                // This emits one reference per instrument class, in the same order and with the
                // same indexes as GetPublishedApisContent.
                builder.Append(this.RenderPublishedApiReference(instrumentClass.Index));
            }
        }

        return builder.ToString();
    }

    internal string RenderPublishedApiReference(int index)
    {
        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.PublishedApiReference);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        return builder.ToString();
    }

    private void InitializePhysicalNames()
    {
        // The list is built once. Both sources below append to it, so names from driver-type
        // attributes come first and names from rep-cap classes follow.
        if (this.PhysicalNames != null)
            return;

        this.PhysicalNames = new List<PhysicalNameInfo>();

        // The first source is the physical name attributes declared directly on the driver type,
        // since the false argument leaves out inherited ones. Each of these attributes names its
        // rep-cap itself.
        foreach (object attr in this.DriverInfo.DriverType.GetCustomAttributes(this.DriverInfo.AttributeTypes.DriverPhysicalNamesAttributeType, false))
        {
            var reader = new AttributeReader(attr);
            var repCapName = reader.GetValue<string>(StringDecoder.Decode("ᒻᓎᓙᒬᓊᓙᒷᓊᓖᓎ"));
            var useQualifiedNames = reader.GetValue<bool>(StringDecoder.Decode("ᒾᓜᓎᒺᓞᓊᓕᓒᓏᓒᓎᓍᒷᓊᓖᓎᓜ"));
            // The names value is a comma-separated list and must not be null, because Split is
            // called on it directly. The split drops empty entries, and entries made only of
            // blanks become empty after Trim and are skipped below. For example, "1, ,3-5" gives
            // "1" and "3-5".
            var names = reader.GetValue<string>(StringDecoder.Decode("ᒹᓑᓢᓜᓒᓌᓊᓕᒷᓊᓖᓎᓜ")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var name in names.Select(n => n.Trim()))
            {
                if (!string.IsNullOrEmpty(name))
                {
                    // Each name that is kept takes its own index from the shared model at this
                    // point.
                    this.PhysicalNames.Add(new PhysicalNameInfo
                    {
                        Index = this.Model.NextIndex,
                        Name = name,
                        RepCapName = repCapName,
                        UseQualifiedNames = useQualifiedNames
                    });
                }
            }
        }

        // The second source is classes in the driver assembly that can be assigned to the rep-cap
        // base type and carry at least one physical names attribute of their own.
        var repCapClasses = from t in this.DriverInfo.AssemblyTypes
                            let physicalNamesAttributes = t.GetCustomAttributes(this.DriverInfo.AttributeTypes.PhysicalNamesAttributeType, false)
                            where t.IsClass && this.DriverInfo.AttributeTypes.RepCapBaseType.IsAssignableFrom(t) && physicalNamesAttributes != null && physicalNamesAttributes.Length > 0
                            select new { Target = t, PhysicalNameAttributes = physicalNamesAttributes };

        foreach (var repCapClass in repCapClasses)
        {
            // The rep-cap name is the class name with its first N characters removed, where N is
            // the length of the driver type's name. For example, driver "Dmm" and class
            // "DmmChannel" give "Channel". The class name must be at least as long as the driver
            // name, or Substring throws.
            var repCapName = repCapClass.Target.Name.Substring(this.DriverInfo.DriverType.Name.Length);
            foreach (object attr in repCapClass.PhysicalNameAttributes)
            {
                var reader = new AttributeReader(attr);
                // Unlike the first source, the rep-cap name here comes from the class and not from
                // the attribute.
                var useQualifiedNames = reader.GetValue<bool>(StringDecoder.Decode("ᒾᓜᓎᒺᓞᓊᓕᓒᓏᓒᓎᓍᒷᓊᓖᓎᓜ"));
                var names = reader.GetValue<string>(StringDecoder.Decode("ᒹᓑᓢᓜᓒᓌᓊᓕᒷᓊᓖᓎᓜ")).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var name in names.Select(n => n.Trim()))
                {
                    if (!string.IsNullOrEmpty(name))
                    {
                        this.PhysicalNames.Add(new PhysicalNameInfo
                        {
                            Index = this.Model.NextIndex,
                            Name = name,
                            RepCapName = repCapName,
                            UseQualifiedNames = useQualifiedNames
                        });
                    }
                }
            }
        }

        // When a name occurs more than once across all entries, each entry with that name is
        // prefixed with its rep-cap name and a decoded separator. A range "1-4" under rep-cap A
        // becomes A, separator, "1", "-", A, separator, "4", so both ends are qualified. A plain
        // name gets one prefix, and a name with more than two dash-separated parts is left as it
        // is.
        foreach (var group in this.PhysicalNames.GroupBy(p => p.Name))
        {
            if (group.Count() > 1)
            {
                // GroupBy has already formed its groups, so changing Name inside this loop does
                // not regroup anything.
                foreach (var physicalName in group)
                {
                    var parts = physicalName.Name.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 2)
                    {
                        physicalName.Name = physicalName.RepCapName + StringDecoder.Decode("ᒊᒊ") + parts[0] + '-' + physicalName.RepCapName + StringDecoder.Decode("ᒊᒊ") + parts[1];
                    }
                    else if (parts.Length == 1)
                    {
                        physicalName.Name = physicalName.RepCapName + StringDecoder.Decode("ᒊᒊ") + physicalName.Name;
                    }
                }
            }
        }
    }

    private string GetPhysicalNamesContent()
    {
        // Entries whose name contains a dash are rendered as ranges and all others as single
        // ports. Both kinds keep the order of the list.
        this.InitializePhysicalNames();
        StringBuilder builder = new StringBuilder();

        if (this.PhysicalNames != null)
        {
            foreach (var physicalName in this.PhysicalNames)
            {
                if (this.IsRangeName(physicalName.Name))
                {
                    builder.Append(this.RenderPhysicalNameRange(physicalName.Index, physicalName.RepCapName, physicalName.Name, physicalName.UseQualifiedNames));
                }
                else
                {
                    builder.Append(this.RenderPhysicalName(physicalName.Index, physicalName.RepCapName, physicalName.Name, physicalName.UseQualifiedNames));
                }
            }
        }
        return builder.ToString();
    }

    /**
     * Returns a boolean value indicating if the name parameter is specifying
     * a range (e.g. "1-5").
     */
    internal bool IsRangeName(string physName)
    {
        // A dash anywhere counts. A name such as "-5" is sent to the range renderer, which then
        // rejects it because the split yields only one part.
        return physName.Contains('-');
    }

    internal string RenderPhysicalName(int index, string repCapName, string instanceName, bool useQualifiedNames)
    {
        if (repCapName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓛᓎᓙᒬᓊᓙᒷᓊᓖᓎ"));
        if (instanceName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓒᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎ"));

        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.Port);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒻᓎᓙᒬᓊᓙᒷᓊᓖᓎᒎ"), repCapName);
        // When useQualifiedNames is set, the instance name is prefixed with the rep-cap name and
        // the decoded separator that is also used for duplicate names.
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎᒎ"), useQualifiedNames ? repCapName + StringDecoder.Decode("ᒊᒊ") + instanceName : instanceName);
        return builder.ToString();
    }

    internal string RenderPhysicalNameRange(int index, string repCapName, string instanceName, bool useQualifiedNames)
    {
        // The name must split on dashes into exactly two non-empty ends. "1-5" passes, while
        // "1-5-9" or "5-" fails with an ArgumentException for instanceName.
        var rangeEnds = instanceName.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        if (rangeEnds.Length != 2)
            throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓘᓛᒉᓞᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᓙᓑᓢᓜᓒᓌᓊᓕᒉᓛᓊᓗᓐᓎᒉᓏᓘᓛᓖᓊᓝᒗ"), StringDecoder.Decode("ᓒᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎ"));

        // Each end must match the shared pattern, otherwise the same ArgumentException is thrown.
        var match1 = _portNameRangeRegex.Match(rangeEnds[0]);
        var match2 = _portNameRangeRegex.Match(rangeEnds[1]);
        if (!match1.Success || !match2.Success || (match1.Groups[StringDecoder.Decode("ᓙᓛᓎᓏᓒᓡ")] == null) || (match1.Groups[StringDecoder.Decode("ᓗᓞᓖ")] == null) || (match2.Groups[StringDecoder.Decode("ᓙᓛᓎᓏᓒᓡ")] == null) || (match2.Groups[StringDecoder.Decode("ᓗᓞᓖ")] == null))
            throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓘᓛᒉᓞᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᓙᓑᓢᓜᓒᓌᓊᓕᒉᓛᓊᓗᓐᓎᒉᓏᓘᓛᓖᓊᓝᒗ"), StringDecoder.Decode("ᓒᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎ"));

        var prefix1 = match1.Groups[StringDecoder.Decode("ᓙᓛᓎᓏᓒᓡ")].Value;
        var prefix2 = match2.Groups[StringDecoder.Decode("ᓙᓛᓎᓏᓒᓡ")].Value;
        // The first groups of both ends must be equal when case is ignored. If they differ, the
        // message shows both values. Only prefix1 is written out, so any difference in case keeps
        // the form of the first end.
        if (!String.Equals(prefix1, prefix2, StringComparison.InvariantCultureIgnoreCase))
        {
            var message = String.Format(StringDecoder.Decode("ᒹᓑᓢᓜᓒᓌᓊᓕᒉᓛᓊᓗᓐᓎᒉᓏᓘᓛᓖᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓎᓜᒉᓖᓒᓜᓖᓊᓝᓌᓑᓎᓍᒉᓛᓊᓗᓐᓎᒉᓙᓛᓎᓏᓒᓡᓎᓜᒉᒑᒋᓤᒙᓦᒋᒉᒊᒦᒉᒋᓤᒚᓦᒋᒒᒗ"), prefix1, prefix2);
            throw new ArgumentException(message, StringDecoder.Decode("ᓒᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎ"));
        }
        // Parsing throws FormatException for text that is not a number and OverflowException for a
        // value outside the int range.
        var index1 = int.Parse(match1.Groups[StringDecoder.Decode("ᓗᓞᓖ")].Value);
        var index2 = int.Parse(match2.Groups[StringDecoder.Decode("ᓗᓞᓖ")].Value);
        // The ends may come in either order. Numbers that parse to 5 and 2 give minIndex 2 and
        // maxIndex 5.
        var minIndex = Math.Min(index1, index2);
        var maxIndex = Math.Max(index1, index2);

        // The range fragment is built from two templates. The outer one gets this entry's index.
        // The inner definition gets a new index and the min and max bounds, and is then placed in
        // the outer one's placeholder.
        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.PortRange);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒻᓎᓙᒬᓊᓙᒷᓊᓖᓎᒎ"), repCapName);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎᒎ"), useQualifiedNames ? repCapName + StringDecoder.Decode("ᒊᒊ") + prefix1 : prefix1);

        var defBuilder = new StringBuilder(ConfigStoreXmlFileTemplate.PortRangeDef);
        // This index is taken while rendering, so each call takes one more index. In
        // BuildConfigXml that happens after every physical name entry has its index and before any
        // hardware asset gets one.
        defBuilder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), this.Model.NextIndex.ToString());
        defBuilder.Replace(StringDecoder.Decode("ᒎᒲᓗᓜᓝᓊᓗᓌᓎᒷᓊᓖᓎᒎ"), prefix1);
        defBuilder.Replace(StringDecoder.Decode("ᒎᒻᓊᓗᓐᓎᒶᓊᓡᒎ"), maxIndex.ToString());
        defBuilder.Replace(StringDecoder.Decode("ᒎᒻᓊᓗᓐᓎᒶᓒᓗᒎ"), minIndex.ToString());

        builder.Replace(StringDecoder.Decode("ᒎᒹᓑᓢᓜᓒᓌᓊᓕᒻᓊᓗᓐᓎᓜᒎ"), defBuilder.ToString());

        return builder.ToString();
    }

    private void InitializeInstrumentClasses()
    {
        if (this.InstrumentClasses != null)
            return;

        // The list always starts with one fixed class at version 1.0, which takes the first index
        // of this section. Classes declared by attributes follow it.
        this.InstrumentClasses = new List<InstrumentClassInfo>();
        this.InstrumentClasses.Add(new InstrumentClassInfo
        {
            Index = this.Model.NextIndex,
            Name = StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛ"),
            MajorVersion = 1,
            MinorVersion = 0
        });

        var classNames = new List<string>();
        var supportedInstrumentClassAttributeType = this.DriverInfo.AttributeTypes.SupportedInstrumentClassAttributeType;
        var attributes = this.DriverInfo.AssemblyAttributes.Where(attr => object.ReferenceEquals(attr.GetType(), supportedInstrumentClassAttributeType));

        foreach (var attr in attributes)
        {
            var reader = new AttributeReader(attr);
            var className = reader.GetValue<string>(StringDecoder.Decode("ᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒬᓕᓊᓜᓜᒷᓊᓖᓎ"));
            // A repeated class name is ignored, so the first attribute for a name supplies its
            // versions and a later one with other versions is dropped. Names are compared with the
            // default case-sensitive string equality.
            if (!classNames.Contains(className))
            {
                classNames.Add(className);
                var majorVersion = reader.GetValue<int>(StringDecoder.Decode("ᒶᓊᓓᓘᓛᒿᓎᓛᓜᓒᓘᓗ"));
                var minorVersion = reader.GetValue<int>(StringDecoder.Decode("ᒶᓒᓗᓘᓛᒿᓎᓛᓜᓒᓘᓗ"));
                this.InstrumentClasses.Add(new InstrumentClassInfo
                {
                    Index = this.Model.NextIndex,
                    Name = className,
                    MajorVersion = majorVersion,
                    MinorVersion = minorVersion
                });
            }
        }
    }

    private string GetProgId()
    {
        return string.Empty;
    }

    private string GetPrefix()
    {
        return string.Empty;
    }

    private void InitializeHardwareAssets()
    {
        if (this.HardwareAssets != null)
            return;

        // Assets are keyed by name. An attribute with an empty name or descriptor is skipped, as
        // is any later attribute that reuses a name already kept, so the first one wins.
        this.HardwareAssets = new Dictionary<string, HardwareAssetInfo>();
        var assetNames = new List<string>();
        var hardwareAssetAttributeType = this.DriverInfo.AttributeTypes.HardwareAssetAttributeType;

        foreach (var attr in this.DriverInfo.AssemblyAttributes.Where(a => object.ReferenceEquals(a.GetType(), hardwareAssetAttributeType)))
        {
            var reader = new AttributeReader(attr);
            var name = reader.GetValue<string>(StringDecoder.Decode("ᒷᓊᓖᓎ"));
            var resourceDescriptor = reader.GetValue<string>(StringDecoder.Decode("ᒻᓎᓜᓘᓞᓛᓌᓎᒭᓎᓜᓌᓛᓒᓙᓝᓘᓛ"));
            if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(resourceDescriptor) && !assetNames.Contains(name))
            {
                this.HardwareAssets.Add(name, new HardwareAssetInfo
                {
                    Index = this.Model.NextIndex,
                    Name = name,
                    ResourceDescriptor = resourceDescriptor
                });
                assetNames.Add(name);
            }
        }
    }

    private string GetHardwareAssetsContent()
    {
        this.InitializeHardwareAssets();

        var builder = new StringBuilder();
        // Each asset that was kept is rendered with the index it took when it was added.
        foreach (var asset in this.HardwareAssets.Values)
        {
            builder.Append(this.RenderHardwareAsset(asset.Index, asset.Name, asset.ResourceDescriptor));
        }

        return builder.ToString();
    }

    internal string RenderHardwareAsset(int index, string assetName, string resourceDescriptor)
    {
        if (assetName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓊᓜᓜᓎᓝᒷᓊᓖᓎ"));
        if (resourceDescriptor == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓛᓎᓜᓘᓞᓛᓌᓎᒭᓎᓜᓌᓛᓒᓙᓝᓘᓛ"));

        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.HardwareAsset);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒷᓊᓖᓎᒎ"), assetName);
        builder.Replace(StringDecoder.Decode("ᒎᒻᓎᓜᓘᓞᓛᓌᓎᒭᓎᓜᓌᓛᓒᓙᓝᓘᓛᒎ"), resourceDescriptor);
        return builder.ToString();
    }

    internal string RenderHardwareAssetList(int index)
    {
        var builder = new StringBuilder(ConfigStoreXmlFileTemplate.HardwareAssetReference);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        return builder.ToString();
    }

    private void InitializeDriverSessions()
    {
        if (this.DriverSessions != null)
            return;

        // Sessions are keyed by session name through Dictionary.Add. Unlike the other sections, a
        // second attribute with the same name throws ArgumentException, and a null name throws
        // ArgumentNullException.
        this.DriverSessions = new Dictionary<string, DriverSessionInfo>();
        var driverSessionAttributeType = this.DriverInfo.AttributeTypes.DriverSessionAttributeType;

        foreach (var attr in this.DriverInfo.AssemblyAttributes.Where(a => object.ReferenceEquals(a.GetType(), driverSessionAttributeType)))
        {
            var reader = new AttributeReader(attr);
            var sessionName = reader.GetValue<string>(StringDecoder.Decode("ᒼᓎᓜᓜᓒᓘᓗᒷᓊᓖᓎ"));
            var hardwareAsset = reader.GetValue<string>(StringDecoder.Decode("ᒱᓊᓛᓍᓠᓊᓛᓎᒪᓜᓜᓎᓝ"));
            var driverSetup = reader.GetValue<string>(StringDecoder.Decode("ᒭᓛᓒᓟᓎᓛᒼᓎᓝᓞᓙ"));
            var cache = reader.GetValue<bool>(StringDecoder.Decode("ᒬᓊᓌᓑᓎ"));
            var rangeCheck = reader.GetValue<bool>(StringDecoder.Decode("ᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔ"));
            var recordCoercions = reader.GetValue<bool>(StringDecoder.Decode("ᒻᓎᓌᓘᓛᓍᒬᓘᓎᓛᓌᓒᓘᓗᓜ"));
            var interchangeCheck = reader.GetValue<bool>(StringDecoder.Decode("ᒲᓗᓝᓎᓛᓌᓑᓊᓗᓐᓎᒬᓑᓎᓌᓔ"));
            var queryInstrumentStatus = reader.GetValue<bool>(StringDecoder.Decode("ᒺᓞᓎᓛᓢᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒼᓝᓊᓝᓞᓜ"));
            var simulate = reader.GetValue<bool>(StringDecoder.Decode("ᒼᓒᓖᓞᓕᓊᓝᓎ"));

            // The session object receives the shared model, and the Index, InitialSettingsIndex
            // and DefaultModelIndex read back in GetDriverSessionsContent come from that object.
            // The GetDefaultModel call also fills the model cache if it is still empty.
            this.DriverSessions.Add(sessionName, new DriverSessionInfo(this.Model)
            {
                SessionName = sessionName,
                DefaultModel = this.GetDefaultModel(),
                HardwareAsset = hardwareAsset,
                DriverSetup = driverSetup,
                Cache = cache,
                RangeCheck = rangeCheck,
                RecordCoercions = recordCoercions,
                InterchangeCheck = interchangeCheck,
                QueryInstrumentStatus = queryInstrumentStatus,
                Simulate = simulate
            });
        }
    }

    private string GetDriverSessionsContent()
    {
        this.InitializeDriverSessions();

        var builder = new StringBuilder();
        foreach (var session in this.DriverSessions.Values)
        {
            // A session with no asset name gets an empty id, which makes RenderDriverSession pick
            // the session template without an asset alias. A named asset becomes a reference built
            // from its index, and a name that InitializeHardwareAssets did not keep throws.
            var hardwareAssetId = string.IsNullOrEmpty(session.HardwareAsset) ? string.Empty : this.GetHardwareAssetReference(session.HardwareAsset);
            builder.Append(this.RenderDriverSession(session.Index,
                                                    session.InitialSettingsIndex,
                                                    session.DefaultModelIndex,
                                                    session.SessionName,
                                                    session.DefaultModel,
                                                    hardwareAssetId,
                                                    this.SoftwareModuleId,
                                                    this.SoftwareModuleName,
                                                    session.DriverSetup,
                                                    session.Cache,
                                                    session.InterchangeCheck,
                                                    session.QueryInstrumentStatus,
                                                    session.RangeCheck,
                                                    session.RecordCoercions,
                                                    session.Simulate));
        }

        return builder.ToString();
    }

    private string GetDriverSessionReference(string sessionName)
    {
        this.InitializeDriverSessions();
        // The reference is the session's index put into a decoded format string, the same one used
        // for hardware asset references. An unknown name throws ArgumentException with the name in
        // the message.
        if (this.DriverSessions.ContainsKey(sessionName))
            return string.Format(StringDecoder.Decode("ᓙᓤᒙᓦ"), this.DriverSessions[sessionName].Index);

        throw new ArgumentException(string.Format(StringDecoder.Decode("ᒽᓑᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓍᓛᓒᓟᓎᓛᒉᓜᓎᓜᓜᓒᓘᓗᒉᓗᓊᓖᓎᒉᒑᓤᒙᓦᒒᒉᓒᓜᒉᓒᓗᓟᓊᓕᓒᓍᒗ"), sessionName));
    }

    private string ToBoolText(bool value)
    {
        // False and true map to the two decoded texts used for every boolean placeholder, boolean
        // setting values included.
        if (!value)
            return StringDecoder.Decode("ᒙ");

        return StringDecoder.Decode("ᒚ");
    }

    private string RenderDriverSession(int sessionIndex, int initialSettingsIndex, int defaultModelIndex, string sessionName, string defaultModel, string hardwareAssetId, string softwareModuleId, string softwareModuleName, string driverSetup, bool cache, bool interchangeCheck, bool queryInstrumentStatus, bool rangeCheck, bool recordCoercions, bool simulate)
    {
        // Every string argument except driverSetup must be non-null. An empty hardwareAssetId is
        // allowed and chooses the template.
        if (sessionName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓜᓎᓜᓜᓒᓘᓗᒷᓊᓖᓎ"));
        if (defaultModel == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓍᓎᓏᓊᓞᓕᓝᒶᓘᓍᓎᓕ"));
        if (hardwareAssetId == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓑᓊᓛᓍᓠᓊᓛᓎᒪᓜᓜᓎᓝᒲᓍ"));
        if (softwareModuleId == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓜᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒲᒭ"));
        if (softwareModuleName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓜᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒷᓊᓖᓎ"));

        string content = string.IsNullOrEmpty(hardwareAssetId) ? ConfigStoreXmlFileTemplate.AssetSession : ConfigStoreXmlFileTemplate.AssetSessionAlias;

        var builder = new StringBuilder(content);
        builder.Replace(StringDecoder.Decode("ᒎᒼᓎᓜᓜᓒᓘᓗᒲᓗᓍᓎᓡᒎ"), sessionIndex.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒼᓎᓜᓜᓒᓘᓗᒷᓊᓖᓎᒎ"), sessionName);
        builder.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓊᓞᓕᓝᒶᓘᓍᓎᓕᒎ"), defaultModel);
        builder.Replace(StringDecoder.Decode("ᒎᒱᓊᓛᓍᓠᓊᓛᓎᒪᓜᓜᓎᓝᒲᓍᒎ"), hardwareAssetId);
        builder.Replace(StringDecoder.Decode("ᒎᒼᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒲᓍᒎ"), softwareModuleId);
        builder.Replace(StringDecoder.Decode("ᒎᒼᓘᓏᓝᓠᓊᓛᓎᒶᓘᓍᓞᓕᓎᒷᓊᓖᓎᒎ"), softwareModuleName);
        builder.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒼᓎᓝᓞᓙᒎ"), driverSetup);
        builder.Replace(StringDecoder.Decode("ᒎᒬᓊᓌᓑᓎᒎ"), this.ToBoolText(cache));
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓝᓎᓛᓌᓑᓊᓗᓐᓎᒬᓑᓎᓌᓔᒎ"), this.ToBoolText(interchangeCheck));
        builder.Replace(StringDecoder.Decode("ᒎᒺᓞᓎᓛᓢᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒼᓝᓊᓝᓞᓜᒎ"), this.ToBoolText(queryInstrumentStatus));
        builder.Replace(StringDecoder.Decode("ᒎᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᒎ"), this.ToBoolText(rangeCheck));
        builder.Replace(StringDecoder.Decode("ᒎᒻᓎᓌᓘᓛᓍᒬᓘᓎᓛᓌᓒᓘᓗᓜᒎ"), this.ToBoolText(recordCoercions));
        builder.Replace(StringDecoder.Decode("ᒎᒼᓒᓖᓞᓕᓊᓝᓎᒎ"), this.ToBoolText(simulate));
        // The initial settings and default model indexes are written as plain numbers, while
        // hardwareAssetId above is already a formatted reference.
        builder.Replace(StringDecoder.Decode("ᒎᒼᓎᓜᓜᓒᓘᓗᒲᓗᓒᓝᓒᓊᓕᒼᓎᓝᓝᓒᓗᓐᓜᒲᓗᓍᓎᓡᒎ"), initialSettingsIndex.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒼᓎᓜᓜᓒᓘᓗᒲᓗᓒᓝᓒᓊᓕᒼᓎᓝᓝᓒᓗᓐᓜᒭᓎᓏᓊᓞᓕᓝᒶᓘᓍᓎᓕᒲᓗᓍᓎᓡᒎ"), defaultModelIndex.ToString());
        return builder.ToString();
    }

    private string GetHardwareAssetReference(string assetName)
    {
        this.InitializeHardwareAssets();
        // This uses the same decoded format as session references, with the asset's index in it.
        if (this.HardwareAssets.ContainsKey(assetName))
            return string.Format(StringDecoder.Decode("ᓙᓤᒙᓦ"), this.HardwareAssets[assetName].Index);

        throw new ArgumentException(string.Format(StringDecoder.Decode("ᒽᓑᓎᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓑᓊᓛᓍᓠᓊᓛᓎᒉᓊᓜᓜᓎᓝᒉᓗᓊᓖᓎᒉᒑᓤᒙᓦᒒᒉᓒᓜᒉᓒᓗᓟᓊᓕᓒᓍᒗ"), assetName));
    }

    private string GetLogicalNamesContent()
    {
        // This section has no cache. Each call reads the attributes again and takes new indexes,
        // so calling it twice numbers the entries differently.
        var builder = new StringBuilder();
        var logicalNames = new List<string>();
        var logicalNameAttributeType = this.DriverInfo.AttributeTypes.LogicalNameAttributeType;

        foreach (var attr in this.DriverInfo.AssemblyAttributes.Where(a => object.ReferenceEquals(a.GetType(), logicalNameAttributeType)))
        {
            var reader = new AttributeReader(attr);
            var logicalName = reader.GetValue<string>(StringDecoder.Decode("ᒵᓘᓐᓒᓌᓊᓕᒷᓊᓖᓎ"));
            var driverSession = reader.GetValue<string>(StringDecoder.Decode("ᒭᓛᓒᓟᓎᓛᒼᓎᓜᓜᓒᓘᓗ"));
            // The session is looked up before any filtering, so an unknown session name throws
            // even for an entry that would have been skipped. An empty session name gives an empty
            // id, and that entry is dropped.
            var driverSessionId = string.IsNullOrEmpty(driverSession) ? string.Empty : this.GetDriverSessionReference(driverSession);
            if (!string.IsNullOrEmpty(logicalName) && !string.IsNullOrEmpty(driverSessionId) && !logicalNames.Contains(logicalName))
            {
                // An index is taken only for entries that are kept. The first attribute for a
                // logical name wins, and later duplicates are ignored.
                builder.Append(this.RenderLogicalName(this.Model.NextIndex, logicalName, driverSessionId));
                logicalNames.Add(logicalName);
            }
        }

        return builder.ToString();
    }

    internal string RenderLogicalName(int index, string logicalName, string driverSessionId)
    {
        if (logicalName == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓕᓘᓐᓒᓌᓊᓕᒷᓊᓖᓎ"));

        // A null or empty session id selects the template that has no session reference.
        string content = string.IsNullOrEmpty(driverSessionId) ? ConfigStoreXmlFileTemplate.LogicalName : ConfigStoreXmlFileTemplate.LogicalNameWithSession;

        var builder = new StringBuilder(content);
        builder.Replace(StringDecoder.Decode("ᒎᒲᓗᓍᓎᓡᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒷᓊᓖᓎᒎ"), logicalName);
        builder.Replace(StringDecoder.Decode("ᒎᒭᓛᓒᓟᓎᓛᒼᓎᓜᓜᓒᓘᓗᒲᓍᒎ"), driverSessionId);
        return builder.ToString();
    }

    private void InitializeConfigurableSettings()
    {
        // Both lists are created together, so if either is null the attributes have not been read
        // yet.
        if (this.ConfigurableSettings != null && this.DriverSettings != null)
            return;

        this.ConfigurableSettings = new List<ConfigurableSettingInfo>();
        this.DriverSettings = new List<ConfigurableSettingInfo>();
        var configurableInitialSettingAttributeType = this.DriverInfo.AttributeTypes.ConfigurableInitialSettingAttributeType;
        var keyNames = new List<string>();

        foreach (var attr in this.DriverInfo.AssemblyAttributes.Where(a => object.ReferenceEquals(a.GetType(), configurableInitialSettingAttributeType)))
        {
            var reader = new AttributeReader(attr);
            var keyName = reader.GetValue<string>(StringDecoder.Decode("ᒴᓎᓢᒷᓊᓖᓎ"));
            var value = reader.GetValue<object>(StringDecoder.Decode("ᒿᓊᓕᓞᓎ"));
            // The in-session value is read as an enum and stored under its ToString name. For
            // example, a member named Yes becomes "Yes", and a flags combination gives
            // comma-separated names.
            var usedInSession = reader.GetValue<Enum>(StringDecoder.Decode("ᒾᓜᓎᓍᒲᓗᒼᓎᓜᓜᓒᓘᓗ"));
            var helpFilePath = reader.GetValue<string>(StringDecoder.Decode("ᒱᓎᓕᓙᒯᓒᓕᓎᒹᓊᓝᓑ"));
            var helpContextId = reader.GetValue<int>(StringDecoder.Decode("ᒱᓎᓕᓙᒬᓘᓗᓝᓎᓡᓝᒲᓍ"));
            var description = reader.GetValue<string>(StringDecoder.Decode("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
            var dataType = DataComponentType.Unknown;
            // The order of the checks matters: TryGetDataType runs only for a non-empty key name
            // and sets dataType. A value it does not recognise, or a key name already kept, causes
            // the attribute to be skipped. Key names are compared case-sensitively, and the first
            // attribute wins.
            if (!string.IsNullOrEmpty(keyName) && ConfigurableSettingInfo.TryGetDataType(value, out dataType) && !keyNames.Contains(keyName))
            {
                this.ConfigurableSettings.Add(new ConfigurableSettingInfo
                {
                    Index = this.Model.NextIndex,
                    KeyName = keyName,
                    DataType = dataType,
                    MappedProperty = string.Empty,
                    Value = dataType == DataComponentType.Boolean ? (object)this.ToBoolText((bool)value) : value,
                    UsedInSession = usedInSession.ToString(),
                    HelpFilePath = helpFilePath,
                    HelpContextId = helpContextId,
                    Description = description
                });
                keyNames.Add(keyName);
            }
        }
    }

    private string GetConfigurableSettingsContent()
    {
        this.InitializeConfigurableSettings();

        var builder = new StringBuilder();

        if (this.ConfigurableSettings != null)
        {
            foreach (var setting in this.ConfigurableSettings)
            {
                // Settings are rendered in attribute order, each with the index it took during
                // initialization.
                builder.Append(this.RenderConfigurableSetting(setting.Index, setting.KeyName, setting.DataType, setting.Value, setting.UsedInSession, setting.HelpFilePath, setting.HelpContextId, setting.Description));
            }
        }

        return builder.ToString();
    }

    internal string SettingTypeToText(DataComponentType dataType)
    {
        // The type selects the setting template. Unknown, or any value not listed, gives an empty
        // template, so the setting would render as an empty string.
        switch (dataType)
        {
            case DataComponentType.Integer:
                return ConfigStoreXmlFileTemplate.Integer;
            case DataComponentType.Boolean:
                return ConfigStoreXmlFileTemplate.Bool;
            case DataComponentType.Real:
                return ConfigStoreXmlFileTemplate.Real;
            case DataComponentType.String:
                return ConfigStoreXmlFileTemplate.String;
            default:
                return string.Empty;
        }
    }

    internal string RenderConfigurableSetting(int index, string name, DataComponentType type, object value, string usedInSession, string helpFilePath, int helpContextId, string description)
    {
        if (name == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓗᓊᓖᓎ"));
        // Unknown has no template, so it is rejected here.
        if (type == DataComponentType.Unknown)
            throw new ArgumentException(StringDecoder.Decode("ᓝᓢᓙᓎ"));
        // The value must be non-null. For a Boolean setting built by
        // InitializeConfigurableSettings it is already the ToBoolText string, so the conversion
        // below passes it through unchanged.
        if (value == null)
            throw new ArgumentNullException(StringDecoder.Decode("ᓟᓊᓕᓞᓎ"));

        var builder = new StringBuilder(this.SettingTypeToText(type));
        builder.Replace(StringDecoder.Decode("ᒎᒬᓘᓖᓙᓘᓗᓎᓗᓝᒲᓍᒎ"), index.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒷᓊᓖᓎᒎ"), name);
        // The type placeholder gets the enum member's name, for example Integer for
        // DataComponentType.Integer.
        builder.Replace(StringDecoder.Decode("ᒎᒬᓘᓖᓙᓘᓗᓎᓗᓝᒽᓢᓙᓎᒎ"), type.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒾᓜᓎᓍᒲᓗᒼᓎᓜᓜᓒᓘᓗᒎ"), usedInSession);
        builder.Replace(StringDecoder.Decode("ᒎᒱᓎᓕᓙᒯᓒᓕᓎᒹᓊᓝᓑᒎ"), helpFilePath);
        builder.Replace(StringDecoder.Decode("ᒎᒱᓎᓕᓙᒬᓘᓗᓝᓎᓡᓝᒲᒭᒎ"), helpContextId.ToString());
        builder.Replace(StringDecoder.Decode("ᒎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), description);
        // The value is written with the invariant culture, so a Real value always uses the same
        // decimal mark whatever the current locale.
        builder.Replace(StringDecoder.Decode("ᒎᒿᓊᓕᓞᓎᒎ"), Convert.ToString(value, CultureInfo.InvariantCulture));
        return builder.ToString();
    }
}
