/*
 * Builds the text of a configuration-store XML file for a driver assembly. It fills the
 * placeholder tokens of ConfigStoreXmlFileTemplate strings with values read by reflection from the
 * driver's assembly attributes, class attributes and types. GetFileContent is the entry point: it
 * replaces each top-level token in turn, and each Get method loads its data into a cached
 * collection on first use and renders one template fragment per item. All elements share one
 * ElementIdFactory, and cross-references (a session's hardware asset, a logical name's session)
 * are written as "p" followed by the referenced element's id. Attribute values are read by
 * property name through DynamicPropertyAccessor.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

using ReflectionUtil;

#endregion

namespace ZennoVex.Nimbus.BuildTool
{

	/// <summary>
	/// Holds per-file state. The caches below are filled once and never cleared, and the id
	/// sequence keeps advancing, so one instance should produce one file.
	/// </summary>
	class ConfigStoreXmlFileGenerator
	{
		#region Private properties

		/// <summary>
		/// Source of every reflected value: the driver assembly and class, its assembly attributes,
		/// its types, and the attribute types listed in WellKnownTypes.
		/// </summary>
		private DriverInfo DriverInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Single id source for every element written to the file; it is also handed to each
		/// DriverSession, so all ids come from one sequence.
		/// </summary>
		private ElementIdFactory IdFactory
		{
			get;
			set;
		}

		private string SoftwareModuleName
		{
			get;
			set;
		}

		/// <summary>
		/// The module, initial-settings and default-model ids are the first three ids drawn, in
		/// that order, by the constructor.
		/// </summary>
		private string SoftwareModuleId
		{
			get;
			set;
		}

		private string SoftwareModuleInitialSettingsId
		{
			get;
			set;
		}

		private string SoftwareModuleDefaultModelId
		{
			get;
			set;
		}

		private string AssemblyQualifiedClassName
		{
			get;
			set;
		}

		/// <summary>
		/// Stays empty until LoadModels copies the assembly's default simulation model into it.
		/// </summary>
		private string DefaultModel
		{
			get;
			set;
		}

		/// <summary>
		/// Null means the models have not been read yet; LoadModels uses that as its guard and
		/// fills this list and DefaultModel together.
		/// </summary>
		private List<string> SupportedModels
		{
			get;
			set;
		}

		private List<IviNetSpecificationInfo> PublishedAPIs
		{
			get;
			set;
		}

		/// <summary>
		/// Filled by LoadPhysicalNames from repeated-capability attributes on the driver class and
		/// physical-name attributes on node classes; null until then.
		/// </summary>
		private List<PhysicalName> PhysicalNames
		{
			get;
			set;
		}

		/// <summary>
		/// Null until LoadConfigurableInitialSettings runs; its early return needs both this list
		/// and SessionConfigurableInitialSettings to be non-null.
		/// </summary>
		private List<DataComponent> ModuleConfigurableInitialSettings
		{
			get;
			set;
		}

		private List<DataComponent> SessionConfigurableInitialSettings
		{
			get;
			set;
		}

		private Dictionary<string, string> InstalledInstrumentClasses
		{
			get;
			set;
		}

		/// <summary>
		/// Keyed by asset name, so GetHardwareAssetId can turn a session's asset name into the
		/// asset's element id.
		/// </summary>
		private Dictionary<string, HardwareAsset> HardwareAssets
		{
			get;
			set;
		}

		/// <summary>
		/// Keyed by session name, so GetDriverSessionId can turn a logical name's session name into
		/// the session's element id.
		/// </summary>
		private Dictionary<string, DriverSession> DriverSessions
		{
			get;
			set;
		}

		#endregion
		#region Constructors

		/// <summary>
		/// Throws ArgumentNullException for a null driverInfo before touching any member, because
		/// every later step reads from it.
		/// </summary>
		internal ConfigStoreXmlFileGenerator (DriverInfo driverInfo)
		{
			if (driverInfo == null)
			{
				throw new ArgumentNullException("driverInfo");
			}

			this.DriverInfo = driverInfo;
			IdFactory = new ElementIdFactory();
			AssemblyQualifiedClassName = driverInfo.DriverClassType.AssemblyQualifiedName;
			// The module name is the assembly file name without extension; for example
			// "Foo.Driver.dll" gives "Foo.Driver".
			SoftwareModuleName = System.IO.Path.GetFileNameWithoutExtension(driverInfo.DriverAssembly.Location);
			SoftwareModuleId = IdFactory.NextId.ToString();
			SoftwareModuleInitialSettingsId = IdFactory.NextId.ToString();
			SoftwareModuleDefaultModelId = IdFactory.NextId.ToString();
			DefaultModel = String.Empty;
		}

		#endregion
		#region Internal methods

		/// <summary>
		/// Every lazy Load method draws ids the first time it runs, so the order of these Replace
		/// calls decides which ids each element receives. Logical names and physical ranges draw
		/// fresh ids on every call, so calling this twice gives them different ids.
		/// </summary>
		internal string GetFileContent ()
		{
			StringBuilder sb = new StringBuilder(ConfigStoreXmlFileTemplate.FileContent);
			// GetDefaultInstrumentModel triggers LoadModels here, so SupportedModels is already
			// loaded when the next line runs.
			sb.Replace("%DefaultModel%", GetDefaultInstrumentModel());
			sb.Replace("%SupportedModels%", GetSupportedModels());
			sb.Replace("%SoftwareModuleName%", SoftwareModuleName);
			sb.Replace("%SoftwareModuleId%", SoftwareModuleId);
			sb.Replace("%InitialSettingsId%", SoftwareModuleInitialSettingsId);
			sb.Replace("%DefaultModelId%", SoftwareModuleDefaultModelId);
			sb.Replace("%SoftwareModuleDescription%", GetSoftwareModuleDescription());
			sb.Replace("%ModulePath32%", GetModulePath32());
			sb.Replace("%ModulePath64%", GetModulePath64());
			sb.Replace("%AssemblyQualifiedClassName%", AssemblyQualifiedClassName);
			sb.Replace("%ProgId%", GetProgId());
			sb.Replace("%Prefix%", GetPrefix());
			sb.Replace("%PublishedApis%", GetPublishedApis());
			sb.Replace("%PublishedApiRefs%", GetPublishedApiRefs());
			sb.Replace("%PhysicalNames%", GetPhysicalNames());
			sb.Replace("%HardwareAssets%", GetHardwareAssets());
			sb.Replace("%DriverSessions%", GetDriverSessions());
			// Logical names resolve their sessions through GetDriverSessionId, which loads the
			// sessions itself if they are not loaded yet.
			sb.Replace("%LogicalNames%", GetLogicalNames());
			sb.Replace("%ConfigurableInitialSettings%", GetConfigurableInitialSettings());

			return sb.ToString();
		}

		#endregion
		#region AssemblyDescriptionAttribute handling

		/// <summary>
		/// Returns the Description of the first AssemblyDescriptionAttribute found, or an empty
		/// string when the assembly has none.
		/// </summary>
		private string GetSoftwareModuleDescription ()
		{
			// Matches by exact runtime type through ReferenceEquals, so an attribute of a type
			// derived from AssemblyDescriptionAttribute is not picked up.
			Attribute attr = DriverInfo.AssemblyAttributes
					.Where(attribtue => Object.ReferenceEquals(attribtue.GetType(), typeof(AssemblyDescriptionAttribute)))
					.FirstOrDefault();

			if (attr != null)
			{
				return (attr as AssemblyDescriptionAttribute).Description;
			}

			return String.Empty;
		}

		#endregion
		#region InstrumentModelsAttribute and InstrumentFamiliesAttribute handling

		private string GetDefaultInstrumentModel ()
		{
			LoadModels();
			return DefaultModel;
		}

		/// <summary>
		/// Joins the model names with commas and no spaces, for example ["A", "B", "C"] gives
		/// "A,B,C"; no models gives an empty string.
		/// </summary>
		private string GetSupportedModels ()
		{
			LoadModels();

			StringBuilder sb = new StringBuilder();
			bool first = true;
			foreach (string modelName in SupportedModels)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					sb.Append(',');
				}

				sb.Append(modelName);
			}

			return sb.ToString();
		}

		/// <summary>
		/// The models are read only once: the first call sets SupportedModels, and later calls
		/// return at the guard.
		/// </summary>
		private void LoadModels ()
		{
			if (SupportedModels != null)
			{
				return;
			}

			// The families and models attribute types come from WellKnownTypes, so
			// DriverInstrumentModels reads them from the driver assembly itself.
			var models = new DriverInstrumentModels(
					DriverInfo.DriverAssembly,
					DriverInfo.WellKnownTypes.InstrumentFamiliesAttribute,
					DriverInfo.WellKnownTypes.InstrumentModelsAttribute);

			DefaultModel = models.DefaultModelForSimulation;
			SupportedModels = new List<string>(models.ModelNames);
		}

		#endregion
		#region ConfigServerModulePath32/64Attribute handling

		private string GetModulePath32 ()
		{
			return String.Empty;
		}

		private string GetModulePath64 ()
		{
			return String.Empty;
		}

		#endregion
		#region ConfigStoreSupportedInstrumentClassAttribute handling

		/// <summary>
		/// Emits one published-API fragment per entry, in list order, so the IviDriver entry added
		/// first by LoadPublishedAPIs always comes first.
		/// </summary>
		private string GetPublishedApis ()
		{
			LoadPublishedAPIs();

			StringBuilder sb = new StringBuilder();
			if (PublishedAPIs != null)
			{
				foreach (IviNetSpecificationInfo specInfo in PublishedAPIs)
				{
					sb.Append(GetPublishedApi(specInfo.Id, specInfo.Name, specInfo.MajorVersion, specInfo.MinorVersion, specInfo.Type));
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Null name or type throws ArgumentNullException; the version numbers and id are written
		/// with the current culture's integer formatting.
		/// </summary>
		internal string GetPublishedApi (int id, string name, int versionMajor, int versionMinor, string type)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			StringBuilder sb = new StringBuilder (ConfigStoreXmlFileTemplate.PublishedApi);
			sb.Replace("%Index%", id.ToString());
			sb.Replace("%Name%", name);
			sb.Replace("%VersionMajor%", versionMajor.ToString());
			sb.Replace("%VersionMinor%", versionMinor.ToString());
			sb.Replace("%Type%", type);

			return sb.ToString();
		}

		/// <summary>
		/// Emits one reference per published API with the same ids as GetPublishedApis, so both
		/// lists stay in step as long as the cached list is not rebuilt.
		/// </summary>
		private string GetPublishedApiRefs ()
		{
			LoadPublishedAPIs();

			StringBuilder sb = new StringBuilder();
			if (PublishedAPIs != null)
			{
				foreach (IviNetSpecificationInfo specInfo in PublishedAPIs)
				{
					sb.Append(GetPublishedApiRef(specInfo.Id));
				}
			}

			return sb.ToString();
		}

		internal string GetPublishedApiRef (int id)
		{
			StringBuilder sb = new StringBuilder (ConfigStoreXmlFileTemplate.PublishedApiRef);
			sb.Replace("%Index%", id.ToString());

			return sb.ToString();
		}

		/// <summary>
		/// Lazily builds the published-API list: a fixed IviDriver 1.0 entry, then one entry per
		/// distinct instrument class name from the supported-instrument-class attributes.
		/// </summary>
		private void LoadPublishedAPIs ()
		{
			if (PublishedAPIs != null)
			{
				return;
			}

			PublishedAPIs = new List<IviNetSpecificationInfo>();
			// IviDriver is always published and takes the first id drawn here, ahead of the
			// instrument classes.
			PublishedAPIs.Add(new IviNetSpecificationInfo()
			{
				Id = IdFactory.NextId,
				Name = "IviDriver",
				MajorVersion = 1,
				MinorVersion = 0
			});

			List<string> processedClasses = new List<string>();
			Type supportedInstrumentClassAttributeType = DriverInfo.WellKnownTypes.SupportedInstrumentClassAttribute;
			IEnumerable<Attribute> attributes = DriverInfo.AssemblyAttributes
					.Where(attribtue => Object.ReferenceEquals(attribtue.GetType(), supportedInstrumentClassAttributeType));

			foreach (Attribute attr in attributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor(attr);
				string instrumentClassName = dpa.Get<string>("InstrumentClassName");

				// Only the first attribute for a given class name is used; a later attribute with
				// the same name but other version numbers is ignored.
				if (!processedClasses.Contains(instrumentClassName))
				{
					processedClasses.Add(instrumentClassName);

					int versionMajor = dpa.Get<Int32>("MajorVersion");
					int versionMinor = dpa.Get<Int32>("MinorVersion");

					PublishedAPIs.Add(new IviNetSpecificationInfo()
					{
						Id = IdFactory.NextId,
						Name = instrumentClassName,
						MajorVersion = versionMajor,
						MinorVersion = versionMinor
					});
				}
			}
		}

		#endregion
		#region ConfigServerProgId/PrefixAttribute handling

		private string GetProgId ()
		{
			return String.Empty;
		}

		private string GetPrefix ()
		{
			return String.Empty;
		}

		#endregion
		#region HardwareAssetAttribute handling

		/// <summary>
		/// An asset is kept only when both its name and resource descriptor are non-empty and the
		/// name has not been seen; the first attribute with a given name wins.
		/// </summary>
		private void LoadHardwareAssets ()
		{
			if (HardwareAssets != null)
			{
				return;
			}

			HardwareAssets = new Dictionary<string, HardwareAsset>();
			List<string> processedAssetNames = new List<string>();

			Type hardwareAssetAttributeType = DriverInfo.WellKnownTypes.HardwareAssetAttribute;
			IEnumerable<Attribute> attributes = DriverInfo.AssemblyAttributes
					.Where(attr => Object.ReferenceEquals(attr.GetType(), hardwareAssetAttributeType));

			foreach (Attribute attr in attributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor(attr);

				string assetName = dpa.Get<string>("Name");
				string resourceDescriptor = dpa.Get<string>("ResourceDescriptor");

				if (!String.IsNullOrEmpty(assetName) &&
					!String.IsNullOrEmpty(resourceDescriptor) &&
					!processedAssetNames.Contains(assetName))
				{
					// The asset's id is drawn at load time, so GetHardwareAssetId later returns
					// the same "p"-prefixed id that its fragment was written with.
					HardwareAssets.Add(assetName, new HardwareAsset() { Id = IdFactory.NextId, Name = assetName, ResourceDescriptor = resourceDescriptor });
					processedAssetNames.Add(assetName);
				}
			}
		}

		/// <summary>
		/// Loads the assets first, then renders each stored asset with the id it was given at load
		/// time.
		/// </summary>
		private string GetHardwareAssets ()
		{
			LoadHardwareAssets();
			StringBuilder sb = new StringBuilder();
			foreach (HardwareAsset hwa in HardwareAssets.Values)
			{
				sb.Append(GetHardwareAsset(hwa.Id, hwa.Name, hwa.ResourceDescriptor));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Null name or descriptor throws ArgumentNullException; an empty string is allowed here,
		/// though LoadHardwareAssets never stores one.
		/// </summary>
		internal string GetHardwareAsset (int id, string assetName, string resourceDescriptor)
		{
			if (assetName == null)
			{
				throw new ArgumentNullException("assetName");
			}

			if (resourceDescriptor == null)
			{
				throw new ArgumentNullException("resourceDescriptor");
			}

			StringBuilder sb = new StringBuilder (ConfigStoreXmlFileTemplate.HardwareAsset);
			sb.Replace("%Index%", id.ToString());
			sb.Replace("%Name%", assetName);
			sb.Replace("%ResourceDescriptor%", resourceDescriptor);

			return sb.ToString();
		}

		/// <summary>
		/// Renders a reference fragment whose only token is the asset's numeric id.
		/// </summary>
		internal string GetHardwareAssetRef (int id)
		{
			StringBuilder sb = new StringBuilder (ConfigStoreXmlFileTemplate.HardwareAssetRef);
			sb.Replace("%Index%", id.ToString());

			return sb.ToString();
		}

		#endregion
		#region DriverSessionAttribute handling

		/// <summary>
		/// Unlike assets, sessions are not filtered or de-duplicated: a second attribute with the
		/// same session name makes Dictionary.Add throw, and so does a null name.
		/// </summary>
		private void LoadDriverSessions ()
		{
			if (DriverSessions != null)
			{
				return;
			}

			DriverSessions = new Dictionary<string, DriverSession>();

			Type attrType = DriverInfo.WellKnownTypes.DriverSessionAttribute;
			IEnumerable<Attribute> attributes = DriverInfo.AssemblyAttributes
					.Where (attr => Object.ReferenceEquals (attr.GetType(), attrType));

			foreach (Attribute attr in attributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor (attr);
				string sessionName = dpa.Get<string> ("SessionName");
				string hardwareAssetName = dpa.Get<string> ("HardwareAsset");
				string driverSetup = dpa.Get<string> ("DriverSetup");
				bool cache = dpa.Get<bool> ("Cache");
				bool rangeCheck = dpa.Get<bool> ("RangeCheck");
				bool recordCoercions = dpa.Get<bool> ("RecordCoercions");
				bool interchangeCheck = dpa.Get<bool> ("InterchangeCheck");
				bool queryInstrumentStatus = dpa.Get<bool> ("QueryInstrumentStatus");
				bool simulate= dpa.Get<bool> ("Simulate");

				// Each session receives the assembly's default model, which loads the models here
				// if that has not happened yet.
				DriverSessions.Add (sessionName, new DriverSession (IdFactory) { 
					Name = sessionName,
					DefaultModel = GetDefaultInstrumentModel(),
					HardwareAssetName = hardwareAssetName,
					DriverSetup = driverSetup,
					Cache = cache,
					RangeCheck = rangeCheck,
					RecordCoercions = recordCoercions,
					InterchangeCheck = interchangeCheck,
					QueryInstrumentStatus = queryInstrumentStatus,
					Simulate = simulate,
				});
			}
		}


		/// <summary>
		/// A session without an asset name gets an empty asset id, which selects the template
		/// without a hardware asset. A named asset that is unknown makes GetHardwareAssetId throw.
		/// </summary>
		private string GetDriverSessions ()
		{
			LoadDriverSessions();

			StringBuilder sb = new StringBuilder();
			foreach (DriverSession driverSession in DriverSessions.Values)
			{
				string id = String.IsNullOrEmpty (driverSession.HardwareAssetName) ? String.Empty : GetHardwareAssetId (driverSession.HardwareAssetName);
				sb.Append (GetDriverSession (driverSession.Id, driverSession.IdInitialSettings, driverSession.IdInitialSettingsDefaultModel, driverSession.Name,
					driverSession.DefaultModel, id, SoftwareModuleId, SoftwareModuleName,
					driverSession.DriverSetup, driverSession.Cache, driverSession.InterchangeCheck,
					driverSession.QueryInstrumentStatus, driverSession.RangeCheck, driverSession.RecordCoercions,
					driverSession.Simulate));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns "p" plus the session's id, for example "p12" for id 12. A name that matches no
		/// session throws ArgumentException, which stops the whole file from being generated.
		/// </summary>
		private string GetDriverSessionId (string driverSessionName)
		{
			LoadDriverSessions();

			if (DriverSessions.ContainsKey (driverSessionName))
			{
				return string.Format ("p{0}", DriverSessions[driverSessionName].Id);
			}
			else
			{
				throw new ArgumentException (string.Format ("The specified driver session name ({0}) is invalid.", driverSessionName));
			}
		}

		/// <summary>
		/// The config store writes booleans as "1" for true and "0" for false.
		/// </summary>
		private string GetConfigStoreValueForBool(bool b)
		{
			return b ? "1" : "0";
		}

		/// <summary>
		/// The string arguments except driverSetup must not be null; empty is allowed. The
		/// session's own id and its two initial-settings ids fill separate index tokens.
		/// </summary>
		private string GetDriverSession (int id, int idInitialSettings, int idInitialSettingsDefaultModel, string sessionName, string defaultModel, string hardwareAssetId, string softwareModuleID, string softwareModuleName,
			string driverSetup, bool cache, bool interchangeCheck, bool queryInstrumentStatus, bool rangeCheck, bool recordCoercions, bool simulate)
		{
			if (sessionName == null)
			{
				throw new ArgumentNullException ("sessionName");
			}

			if (defaultModel == null)
			{
				throw new ArgumentNullException ("defaultModel");
			}

			if (hardwareAssetId == null)
			{
				throw new ArgumentNullException ("hardwareAssetId");
			}

			if (softwareModuleID == null)
			{
				throw new ArgumentNullException ("softwareModuleID");
			}

			if (softwareModuleName == null)
			{
				throw new ArgumentNullException ("softwareModuleName");
			}

			// An empty hardwareAssetId selects the template without an asset, so a session without
			// an asset name never needs a reference token.
			string template = String.IsNullOrEmpty (hardwareAssetId) ?
				ConfigStoreXmlFileTemplate.DriverSessionWithoutHardwareAsset : ConfigStoreXmlFileTemplate.DriverSessionWithHardwareAsset;
			StringBuilder sb = new StringBuilder (template);
			sb.Replace ("%SessionIndex%", id.ToString());
			sb.Replace ("%SessionName%", sessionName);
			sb.Replace ("%DefaultModel%", defaultModel);
			sb.Replace ("%HardwareAssetId%", hardwareAssetId);
			sb.Replace ("%SoftwareModuleId%", softwareModuleID);
			sb.Replace ("%SoftwareModuleName%", softwareModuleName);
			sb.Replace ("%DriverSetup%", driverSetup);
			sb.Replace ("%Cache%", GetConfigStoreValueForBool(cache));
			sb.Replace("%InterchangeCheck%", GetConfigStoreValueForBool(interchangeCheck));
			sb.Replace ("%QueryInstrumentStatus%", GetConfigStoreValueForBool(queryInstrumentStatus));
			sb.Replace ("%RangeCheck%", GetConfigStoreValueForBool(rangeCheck));
			sb.Replace ("%RecordCoercions%", GetConfigStoreValueForBool(recordCoercions));
			sb.Replace ("%Simulate%", GetConfigStoreValueForBool(simulate));

			// The initial-settings tokens are replaced after the others, so they must not overlap
			// any token replaced earlier.
			sb.Replace ("%SessionInitialSettingsIndex%", idInitialSettings.ToString ());
			sb.Replace ("%SessionInitialSettingsDefaultModelIndex%", idInitialSettingsDefaultModel.ToString ());

			return sb.ToString();
		}

		/// <summary>
		/// Same lookup pattern as GetDriverSessionId: a known asset name gives "p" plus its id, and
		/// an unknown one throws ArgumentException.
		/// </summary>
		private string GetHardwareAssetId (string hardwareAssetName)
		{
			LoadHardwareAssets();

			if (HardwareAssets.ContainsKey (hardwareAssetName))
			{
				return string.Format ("p{0}", HardwareAssets[hardwareAssetName].Id);
			}
			else
			{
				throw new ArgumentException (string.Format ("The specified hardware asset name ({0}) is invalid.", hardwareAssetName));
			}
		}

		#endregion
		#region LogicalNameAttribute handling

		/// <summary>
		/// Not cached, so every call walks the attributes again and draws new ids. Only the first
		/// attribute for each logical name is written.
		/// </summary>
		private string GetLogicalNames ()
		{
			StringBuilder sb = new StringBuilder();
			List<string> processedNames = new List<string>();

			Type logicalNameAttributeType = DriverInfo.WellKnownTypes.LogicalNameAttribute;
			IEnumerable<Attribute> attributes = DriverInfo.AssemblyAttributes
					.Where (attr => Object.ReferenceEquals (attr.GetType(), logicalNameAttributeType));

			foreach (Attribute attr in attributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor (attr);
				string logicalName = dpa.Get<string> ("LogicalName");
				string driverSessionName = dpa.Get<string> ("DriverSession");
				// An empty session name gives an empty id, so that logical name is skipped by the
				// check below. A non-empty name that matches no session throws.
				string driverSessionId = String.IsNullOrEmpty (driverSessionName) ? String.Empty :
					GetDriverSessionId (driverSessionName);

				if (!String.IsNullOrEmpty (logicalName) &&
					!String.IsNullOrEmpty (driverSessionId) &&
					!processedNames.Contains (logicalName))
				{
					// The id is drawn only for names that are actually written, so skipped or
					// repeated names use no id.
					sb.Append (GetLogicalName (IdFactory.NextId, logicalName, driverSessionId));
					processedNames.Add (logicalName);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// An empty or null driverSessionId selects the template without a session; only
		/// logicalName is checked for null.
		/// </summary>
		internal string GetLogicalName (int id, string logicalName, string driverSessionId)
		{
			if (logicalName == null)
			{
				throw new ArgumentNullException ("logicalName");
			}

			string template = String.IsNullOrEmpty (driverSessionId) ?
				ConfigStoreXmlFileTemplate.LogicalNameWithoutSession : ConfigStoreXmlFileTemplate.LogicalNameWithSession;
			StringBuilder sb = new StringBuilder (template);
			sb.Replace ("%Index%", id.ToString());
			sb.Replace ("%Name%", logicalName);
			sb.Replace ("%DriverSessionId%", driverSessionId);

			return sb.ToString();
		}

		#endregion
		#region ConfigurableInitialSettingAttribute handling

		/// <summary>
		/// Reads the configurable-initial-setting attributes into
		/// ModuleConfigurableInitialSettings. A setting is kept when its key is non-empty,
		/// DataComponent.IsValidType accepts the value and sets its type, and the key has not been
		/// seen.
		/// </summary>
		private void LoadConfigurableInitialSettings ()
		{
			if ((ModuleConfigurableInitialSettings != null) && (SessionConfigurableInitialSettings != null))
			{
				return;
			}

			ModuleConfigurableInitialSettings = new List<DataComponent>();
			SessionConfigurableInitialSettings = new List<DataComponent>();

			Type attrType = DriverInfo.WellKnownTypes.ConfigurableInitialSettingAttribute;
			IEnumerable<Attribute> attributes = DriverInfo.AssemblyAttributes
					.Where (attr => Object.ReferenceEquals (attr.GetType(), attrType));
			List<string> processedKeyNames = new List<string>();

			foreach (Attribute attr in attributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor (attr);
				string keyName = dpa.Get<string>("KeyName");
				object value = dpa.Get<object>("Value");
				Enum usedInSession = dpa.Get<Enum>("UsedInSession");
				string helpFilePath = dpa.Get<string>("HelpFilePath");
				int helpContextId = dpa.Get<int>("HelpContextId");
				string description = dpa.Get<string>("Description");

				var type = DataComponentType.Unknown;

				if (!String.IsNullOrEmpty (keyName) &&
					DataComponent.IsValidType (value, out type) &&
					!processedKeyNames.Contains (keyName))
				{
					// A boolean value is stored as the string "1" or "0" before rendering; other
					// values keep their original object. UsedInSession holds the enum member's
					// name text.
					ModuleConfigurableInitialSettings.Add (new DataComponent() {
						Id = IdFactory.NextId,
						Name = keyName,
						Type = type,
						SessionName = String.Empty,
						Value = (type == DataComponentType.Boolean) ? GetConfigStoreValueForBool((bool)value) : value,
						UsedInSession = usedInSession.ToString(),
						HelpFilePath = helpFilePath,
						HelpContextId = helpContextId,
						Description = description });

					processedKeyNames.Add (keyName);
				}
			}
		}

		/// <summary>
		/// Loads the settings and renders each module-level setting with the id it received at load
		/// time.
		/// </summary>
		private string GetConfigurableInitialSettings ()
		{
			LoadConfigurableInitialSettings();

			StringBuilder sb = new StringBuilder();
			if (ModuleConfigurableInitialSettings != null)
			{
				foreach (DataComponent dc in ModuleConfigurableInitialSettings)
				{
					sb.Append(GetConfigurableInitialSetting(dc.Id, dc.Name, dc.Type,
						dc.Value, dc.UsedInSession,
						dc.HelpFilePath, dc.HelpContextId, dc.Description));
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Any type other than the four listed gives an empty template, which renders as an empty
		/// string.
		/// </summary>
		internal string GetDataComponentTemplate(DataComponentType type)
		{
			switch (type)
			{
			case DataComponentType.Integer:
				return ConfigStoreXmlFileTemplate.DataComponentInteger;

			case DataComponentType.Boolean:
				return ConfigStoreXmlFileTemplate.DataComponentBoolean;

			case DataComponentType.Real:
				return ConfigStoreXmlFileTemplate.DataComponentReal;

			case DataComponentType.String:
				return ConfigStoreXmlFileTemplate.DataComponentString;

			default:
				return String.Empty;
			}
		}

		/// <summary>
		/// A null name or value throws ArgumentNullException, and an Unknown type throws
		/// ArgumentException, so an empty template is never rendered from here.
		/// </summary>
		internal string GetConfigurableInitialSetting (int id, string name, DataComponentType type, object value,
				string usedInSession, string helpFilePath, int helpContextId, string description)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (type == DataComponentType.Unknown)
			{
				throw new ArgumentException("type");
			}

			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			StringBuilder sb = new StringBuilder(GetDataComponentTemplate(type));
			sb.Replace("%ComponentId%", id.ToString());
			sb.Replace("%Name%", name);
			sb.Replace("%ComponentType%", type.ToString());
			sb.Replace("%UsedInSession%", usedInSession);
			sb.Replace("%HelpFilePath%", helpFilePath);
			sb.Replace("%HelpContextID%", helpContextId.ToString());
			sb.Replace("%Description%", description);
			// The value is written with the invariant culture, so a real value always uses the same
			// decimal mark whatever the current locale.
			sb.Replace("%Value%", Convert.ToString(value, CultureInfo.InvariantCulture));

			return sb.ToString();
		}

		#endregion
		#region PhysicalNamesAttribute handling

		/// <summary>
		/// Collects physical names from two sources: the driver class's repeated-capability
		/// attributes, and node classes derived from DriverNodeBaseClass that carry physical-name
		/// attributes. Duplicates across repeated capabilities are then qualified.
		/// </summary>
		private void LoadPhysicalNames ()
		{
			if (PhysicalNames != null)
			{
				return;
			}

			PhysicalNames = new List<PhysicalName>();

			// Passing false reads only attributes declared on the driver class itself, not on its
			// base classes.
			object[] classAttributes = DriverInfo.DriverClassType.GetCustomAttributes (DriverInfo.WellKnownTypes.RepeatedCapabilityAttribute, false);

			foreach (object classAttribute in classAttributes)
			{
				DynamicPropertyAccessor dpa = new DynamicPropertyAccessor(classAttribute);
				string repCapName = dpa.Get<string>("RepCapName");
				bool useQualifiedNames = dpa.Get<bool>("UseQualifiedNames");
				// The list is comma-separated and each entry is trimmed, so "A, B,,C" yields "A",
				// "B" and "C"; the empty entry is skipped below.
				string[] names = dpa.Get<string>("PhysicalNames").Split(',')
						.Select (pn => pn.Trim())
						.ToArray();

				foreach (string name in names)
				{
					if (!string.IsNullOrEmpty (name))
					{
						PhysicalNames.Add (new PhysicalName()
							{
								Id = IdFactory.NextId,
								Name = name,
								RepCapName = repCapName,
								UseQualifiedNames = useQualifiedNames
							});
					}
				}
			}

			// A type qualifies only if it is a class, is assignable to DriverNodeBaseClass and has
			// at least one physical-names attribute of its own.
			var nodeClasses = from t in DriverInfo.Types
							  let attributes = t.GetCustomAttributes(DriverInfo.WellKnownTypes.PhysicalNamesAttribute, false)
							  where t.IsClass && (DriverInfo.WellKnownTypes.DriverNodeBaseClass.IsAssignableFrom(t)) && attributes != null && attributes.Length > 0
							  select new { Target = t, PhysicalNameAttributes = attributes };

			foreach (var nodeClass in nodeClasses)
			{
				// The repeated-capability name is the node class name with as many leading
				// characters removed as the driver class name has. For driver "Dev" and node
				// "DevChannel" this gives "Channel". A node name shorter than the driver name
				// makes Substring throw.
				string repCapName = nodeClass.Target.Name.Substring(DriverInfo.DriverClassType.Name.Length);

				foreach (var attribute in nodeClass.PhysicalNameAttributes)
				{
					DynamicPropertyAccessor dpa = new DynamicPropertyAccessor(attribute);
					bool useQualifiedNames = dpa.Get<bool>("UseQualifiedNames");
					string[] names = dpa.Get<string>("PhysicalNames")
						.Split(',')
						.Select(pn => pn.Trim())
						.ToArray();

					foreach (string name in names)
					{
						if (!string.IsNullOrEmpty(name))
						{
							PhysicalNames.Add(new PhysicalName()
							{
								Id = IdFactory.NextId,
								Name = name,
								RepCapName = repCapName,
								UseQualifiedNames = useQualifiedNames
							});
						}
					}
				}
			}

			// Qualify duplicated names with the rep cap name
			var namesWithDups = from pn in PhysicalNames
								group pn by pn.Name
								into g
								where g.Count() > 1
								select g;

			// Every entry sharing a name is rewritten, including the first one. Names "1" under
			// rep caps "A" and "B" become "A!!1" and "B!!1".
			foreach (var dupGroup in namesWithDups)
			{
				foreach (var pn in dupGroup)
				{
					var parts = pn.Name.Split(new char[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 2)
					{
						// A range such as "Ch1-Ch4" under rep cap "X" becomes "X!!Ch1-X!!Ch4". A
						// name that splits into zero or more than two parts is left unchanged.
						pn.Name = pn.RepCapName + "!!" + parts[0] + '-' + pn.RepCapName + "!!" + parts[1];
					}
					else if (parts.Length == 1)
					{
						pn.Name = pn.RepCapName + "!!" + pn.Name;
					}
				}
			}
		}

		/// <summary>
		/// Any name containing '-' is written as a range; all others are written as a single
		/// physical name.
		/// </summary>
		private string GetPhysicalNames ()
		{
			LoadPhysicalNames();

			StringBuilder sb = new StringBuilder();
			if (PhysicalNames != null)
			{
				foreach (PhysicalName physicalName in PhysicalNames)
				{
					if (IsPhysicalRange (physicalName.Name))
					{
						sb.Append (GetPhysicalRange (physicalName.Id, physicalName.RepCapName, physicalName.Name, physicalName.UseQualifiedNames));
					}
					else
					{
						sb.Append (GetPhysicalName (physicalName.Id, physicalName.RepCapName, physicalName.Name, physicalName.UseQualifiedNames));
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Any hyphen counts, so a plain name containing '-' is routed to GetPhysicalRange and must
		/// then parse as a range.
		/// </summary>
		internal bool IsPhysicalRange (string instanceName)
		{
			return instanceName.Contains('-');
		}

		/// <summary>
		/// When qualifyWithRepCapName is true, the instance name is written as repCapName + "!!" +
		/// name, for example "Channel!!1".
		/// </summary>
		internal string GetPhysicalName (int id, string repCapName, string instanceName, bool qualifyWithRepCapName)
		{
			if (repCapName == null)
			{
				throw new ArgumentNullException ("repCapName");
			}

			if (instanceName == null)
			{
				throw new ArgumentNullException ("instanceName");
			}

			StringBuilder sb = new StringBuilder (ConfigStoreXmlFileTemplate.PhysicalName);
			sb.Replace ("%Index%", id.ToString());
			sb.Replace ("%RepCapName%", repCapName);
			sb.Replace ("%InstanceName%", qualifyWithRepCapName ? repCapName + "!!" + instanceName : instanceName);

			return sb.ToString();
		}

		/// <summary>
		/// Parses "prefixN-prefixM" into one range element. For "Ch4-Ch1" the parts are "Ch4" and
		/// "Ch1", the prefix is "Ch", and the range runs from min 1 to max 4. It throws
		/// ArgumentException unless there are exactly two parts and both parse with equal prefixes.
		/// </summary>
		internal string GetPhysicalRange (int id, string repCapName, string instanceName, bool qualifyWithRepCapName)
		{
			var nameParts = instanceName.Split(new char[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
			if (nameParts.Length != 2)
			{
				throw new ArgumentException ("Invalid or unsupported physical range format.", "instanceName");
			}

			// Each part is matched separately; the expression is not anchored, so it matches the
			// first prefix-then-digits run found in the part.
			Match m0 = s_physicalRangeExpression.Match (nameParts[0]);
			Match m1 = s_physicalRangeExpression.Match (nameParts[1]);
			if (!m0.Success || !m1.Success ||
				(m0.Groups["prefix"] == null) || (m0.Groups["num"] == null) ||
				(m1.Groups["prefix"] == null) || (m1.Groups["num"] == null))
			{
				throw new ArgumentException ("Invalid or unsupported physical range format.", "instanceName");
			}

			string prefix0 = m0.Groups["prefix"].Value;
			string prefix1 = m1.Groups["prefix"].Value;
			// Prefixes are compared ignoring case, and prefix0 is the one written, so "ch1-CH3" is
			// written with "ch".
			if (!string.Equals(prefix0, prefix1, StringComparison.OrdinalIgnoreCase))
			{
				string message = string.Format("Physical range format specifies mismatched range prefixes (\"{0}\" != \"{1}\").", prefix0, prefix1);
				throw new ArgumentException(message, "instanceName");
			}

			// int.Parse throws OverflowException when a digit run does not fit in an int.
			int num0 = int.Parse(m0.Groups["num"].Value);
			int num1 = int.Parse(m1.Groups["num"].Value);

			// Taking the min and max makes the order of the two ends irrelevant.
			int num_start = Math.Min(num0, num1);
			int num_end = Math.Max(num0, num1);

			StringBuilder range = new StringBuilder(ConfigStoreXmlFileTemplate.PhysicalNameWithRanges);
			range.Replace("%Index%", id.ToString());
			range.Replace("%RepCapName%", repCapName);
			// Qualified name uses only the prefix. Range min and max are specified as
			// elements of the ConfigStoreXmlFileTemplate.PhysicalRange element.
			range.Replace("%InstanceName%", qualifyWithRepCapName ? (repCapName + "!!" + prefix0) : prefix0);

			StringBuilder physicalRange = new StringBuilder(ConfigStoreXmlFileTemplate.PhysicalRange);
			// The range element draws its own id during rendering, not during loading, so each
			// render uses a new id.
			physicalRange.Replace("%Index%", IdFactory.NextId.ToString());
			physicalRange.Replace("%InstanceName%", prefix0);
			physicalRange.Replace("%RangeMax%", num_end.ToString());
			physicalRange.Replace("%RangeMin%", num_start.ToString());
			range.Replace("%PhysicalRanges%", physicalRange.ToString());

			return range.ToString();
		}

		#endregion

		/// <summary>
		/// The prefix is one or more characters that are neither ':' nor a digit, followed by the
		/// number as one or more digits; for example "Ch12" gives prefix "Ch" and num "12".
		/// </summary>
		private static Regex s_physicalRangeExpression = new Regex(@"(?<prefix>[^:\d]+)(?<num>\d+)", RegexOptions.CultureInvariant);
	}
}
