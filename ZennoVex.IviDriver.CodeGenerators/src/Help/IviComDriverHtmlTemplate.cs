/*
 * Exposes named text fragments for generated HTML help pages as read-only string properties, each
 * one resolved by key through the inherited GetTextResource method. The constructor hands a
 * resource file path to HtmlTemplate, so the base object is built before any property can be read.
 * The properties hold no state of their own and compute nothing: every getter passes a fixed key
 * literal and returns whatever the base call yields, with no fallback, trimming or formatting
 * added here. Keys are grouped by prefix for IviCom pages, IviC pages, shared page pieces,
 * compliance names, command references and repeated-capability access details.
 */
using System.Resources;

using HtmlAgilityPack;

using ZennoVex.IviDriver.ObjectModel;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	public partial class IviComDriverHtmlTemplate : HtmlTemplate
	{
		/// <summary>
		/// The path is forwarded unchanged, and this class adds no check of its own. A null path or
		/// a missing file is handled however HtmlTemplate handles it.
		/// </summary>
		public IviComDriverHtmlTemplate(string resXFilePath) : base(resXFilePath)
		{
		}

		#region ResX Properties

		/// <summary>
		/// Every key literal in this region matches its property name character for character. For
		/// example, reading IviComHierarchyFileContent calls
		/// GetTextResource("IviComHierarchyFileContent"). Renaming a property does not change the
		/// key it reads, but editing the literal does. What an unknown key returns depends only on
		/// GetTextResource.
		/// </summary>
		public string IviComHierarchyFileContent
		{
			// No value is stored in this class, so each read of a property makes a new base
			// lookup. Reading the same property twice makes two calls to GetTextResource.
			get { return GetTextResource("IviComHierarchyFileContent"); }
		}

		/// <summary>
		/// The root-interface text is its own entry and is not derived from
		/// IviComHierarchyFileContent. Editing one resource leaves the other unchanged.
		/// </summary>
		public string IviComHierarchyRootInterface
		{
			get { return GetTextResource("IviComHierarchyRootInterface"); }
		}

		public string IviComFlatFileContent
		{
			get { return GetTextResource("IviComFlatFileContent"); }
		}

		public string IviComFlatNamespace
		{
			get { return GetTextResource("IviComFlatNamespace"); }
		}

		/// <summary>
		/// Namespace keys form three tiers: the page body, one node-page body each for classes,
		/// interfaces and enums, and then section texts (plural) and item texts (singular). Each
		/// tier is a separate entry.
		/// </summary>
		public string IviComNamespaceFileContent
		{
			get { return GetTextResource("IviComNamespaceFileContent"); }
		}

		public string IviComNamespaceClassesNodeFileContent
		{
			get { return GetTextResource("IviComNamespaceClassesNodeFileContent"); }
		}

		public string IviComNamespaceInterfacesNodeFileContent
		{
			get { return GetTextResource("IviComNamespaceInterfacesNodeFileContent"); }
		}

		public string IviComNamespaceEnumsNodeFileContent
		{
			get { return GetTextResource("IviComNamespaceEnumsNodeFileContent"); }
		}

		public string IviComNamespaceClasses
		{
			get { return GetTextResource("IviComNamespaceClasses"); }
		}

		public string IviComNamespaceInterfaces
		{
			get { return GetTextResource("IviComNamespaceInterfaces"); }
		}

		public string IviComNamespaceEnums
		{
			get { return GetTextResource("IviComNamespaceEnums"); }
		}

		/// <summary>
		/// The singular keys IviComNamespaceClass, IviComNamespaceInterface and IviComNamespaceEnum
		/// differ from the plural section keys by only a trailing letter. Using the wrong property
		/// still compiles and quietly returns the other resource.
		/// </summary>
		public string IviComNamespaceClass
		{
			get { return GetTextResource("IviComNamespaceClass"); }
		}

		public string IviComNamespaceInterface
		{
			get { return GetTextResource("IviComNamespaceInterface"); }
		}

		public string IviComNamespaceEnum
		{
			get { return GetTextResource("IviComNamespaceEnum"); }
		}

		public string IviComInterfaceFileContent
		{
			get { return GetTextResource("IviComInterfaceFileContent"); }
		}

		/// <summary>
		/// Interface syntax repeats one pattern for each of VisualBasic, CSharp and Cpp: a plain
		/// syntax key, a BaseInterface key and a BaseInterfaceLinked key. That makes nine interface
		/// syntax entries, and all of them follow the same spelling scheme.
		/// </summary>
		public string IviComInterfaceSyntaxVisualBasic
		{
			get { return GetTextResource("IviComInterfaceSyntaxVisualBasic"); }
		}

		public string IviComInterfaceSyntaxVisualBasicBaseInterface
		{
			get { return GetTextResource("IviComInterfaceSyntaxVisualBasicBaseInterface"); }
		}

		public string IviComInterfaceSyntaxVisualBasicBaseInterfaceLinked
		{
			get { return GetTextResource("IviComInterfaceSyntaxVisualBasicBaseInterfaceLinked"); }
		}

		public string IviComInterfaceSyntaxCSharp
		{
			get { return GetTextResource("IviComInterfaceSyntaxCSharp"); }
		}

		public string IviComInterfaceSyntaxCSharpBaseInterface
		{
			get { return GetTextResource("IviComInterfaceSyntaxCSharpBaseInterface"); }
		}

		public string IviComInterfaceSyntaxCSharpBaseInterfaceLinked
		{
			get { return GetTextResource("IviComInterfaceSyntaxCSharpBaseInterfaceLinked"); }
		}

		public string IviComInterfaceSyntaxCpp
		{
			get { return GetTextResource("IviComInterfaceSyntaxCpp"); }
		}

		public string IviComInterfaceSyntaxCppBaseInterface
		{
			get { return GetTextResource("IviComInterfaceSyntaxCppBaseInterface"); }
		}

		public string IviComInterfaceSyntaxCppBaseInterfaceLinked
		{
			get { return GetTextResource("IviComInterfaceSyntaxCppBaseInterfaceLinked"); }
		}

		/// <summary>
		/// Methods and MethodsNode are distinct keys, as are Properties and PropertiesNode. The
		/// getters do not relate a section text to its node-page text in any way.
		/// </summary>
		public string IviComInterfaceMethods
		{
			get { return GetTextResource("IviComInterfaceMethods"); }
		}

		public string IviComInterfaceMethodsNode
		{
			get { return GetTextResource("IviComInterfaceMethodsNode"); }
		}

		public string IviComInterfaceProperties
		{
			get { return GetTextResource("IviComInterfaceProperties"); }
		}

		public string IviComInterfacePropertiesNode
		{
			get { return GetTextResource("IviComInterfacePropertiesNode"); }
		}

		public string IviComInterfaceMethod
		{
			get { return GetTextResource("IviComInterfaceMethod"); }
		}

		public string IviComInterfaceProperty
		{
			get { return GetTextResource("IviComInterfaceProperty"); }
		}

		/// <summary>
		/// The inherited variants are separate from IviComInterfaceMethod and
		/// IviComInterfaceProperty. The text for own members and for inherited members can
		/// therefore differ without any code change.
		/// </summary>
		public string IviComInterfaceInheritedMethod
		{
			get { return GetTextResource("IviComInterfaceInheritedMethod"); }
		}

		public string IviComInterfaceInheritedProperty
		{
			get { return GetTextResource("IviComInterfaceInheritedProperty"); }
		}

		/// <summary>
		/// The enum group has a page body, three language syntax keys, a section key, an item key
		/// and an index-value key. Unlike the interface group, none of the enum syntax keys has a
		/// base or linked variant.
		/// </summary>
		public string IviComEnumFileContent
		{
			get { return GetTextResource("IviComEnumFileContent"); }
		}

		public string IviComEnumSyntaxVisualBasic
		{
			get { return GetTextResource("IviComEnumSyntaxVisualBasic"); }
		}

		public string IviComEnumSyntaxCSharp
		{
			get { return GetTextResource("IviComEnumSyntaxCSharp"); }
		}

		public string IviComEnumSyntaxCpp
		{
			get { return GetTextResource("IviComEnumSyntaxCpp"); }
		}

		public string IviComEnumValues
		{
			get { return GetTextResource("IviComEnumValues"); }
		}

		public string IviComEnumValue
		{
			get { return GetTextResource("IviComEnumValue"); }
		}

		/// <summary>
		/// IviComEnumIndexValue is a different key from CommonIndexValue further down. Changing one
		/// resource entry does not affect the other.
		/// </summary>
		public string IviComEnumIndexValue
		{
			get { return GetTextResource("IviComEnumIndexValue"); }
		}

		/// <summary>
		/// The class group offers only a page body and one syntax key per language. It has none of
		/// the BaseInterface or Linked variants that the interface group defines.
		/// </summary>
		public string IviComClassFileContent
		{
			get { return GetTextResource("IviComClassFileContent"); }
		}

		public string IviComClassSyntaxVisualBasic
		{
			get { return GetTextResource("IviComClassSyntaxVisualBasic"); }
		}

		public string IviComClassSyntaxCSharp
		{
			get { return GetTextResource("IviComClassSyntaxCSharp"); }
		}

		public string IviComClassSyntaxCpp
		{
			get { return GetTextResource("IviComClassSyntaxCpp"); }
		}

		/// <summary>
		/// Method-and-property syntax keys are not symmetric across languages. VisualBasic and
		/// CSharp each have ParameterDirectionIn, Out and InOut; only CSharp has TypeVoid; Cpp has
		/// no direction keys and no TypeArray. As a result, a key built by joining a language name
		/// to a fixed suffix would not exist for every language.
		/// </summary>
		public string IviComMethodAndPropertySyntaxVisualBasicParameterEntry
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicParameterEntry"); }
		}

		/// <summary>
		/// ParameterEntry and ParameterEntryLast are looked up independently. Nothing in this class
		/// decides which of the two applies to a given parameter.
		/// </summary>
		public string IviComMethodAndPropertySyntaxVisualBasicParameterEntryLast
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicParameterEntryLast"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicParameterDirectionIn
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicParameterDirectionIn"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicParameterDirectionOut
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicParameterDirectionOut"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicParameterDirectionInOut
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicParameterDirectionInOut"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicType
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicType"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicTypeArray
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicTypeArray"); }
		}

		public string IviComMethodAndPropertySyntaxVisualBasicTypeLinked
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxVisualBasicTypeLinked"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpParameterEntry
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpParameterEntry"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpParameterEntryLast
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpParameterEntryLast"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpParameterDirectionIn
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpParameterDirectionIn"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpParameterDirectionOut
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpParameterDirectionOut"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpParameterDirectionInOut
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpParameterDirectionInOut"); }
		}
		/// <summary>
		/// This is where CSharp gains TypeVoid. Of the three languages in this group, only CSharp
		/// has that key; VisualBasic goes straight from Type to TypeArray.
		/// </summary>
		public string IviComMethodAndPropertySyntaxCSharpType
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpType"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpTypeVoid
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpTypeVoid"); }
		}
		public string IviComMethodAndPropertySyntaxCSharpTypeArray
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpTypeArray"); }
		}

		public string IviComMethodAndPropertySyntaxCSharpTypeLinked
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCSharpTypeLinked"); }
		}

		/// <summary>
		/// Cpp defines just four keys in this group: ParameterEntry, ParameterEntryLast, Type and
		/// TypeLinked.
		/// </summary>
		public string IviComMethodAndPropertySyntaxCppParameterEntry
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCppParameterEntry"); }
		}

		public string IviComMethodAndPropertySyntaxCppParameterEntryLast
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCppParameterEntryLast"); }
		}

		public string IviComMethodAndPropertySyntaxCppType
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCppType"); }
		}

		public string IviComMethodAndPropertySyntaxCppTypeLinked
		{
			get { return GetTextResource("IviComMethodAndPropertySyntaxCppTypeLinked"); }
		}

		/// <summary>
		/// There is a single rep-cap parameter description key for both methods and properties.
		/// Changing it affects any page that reads it, whichever kind of member that page
		/// documents.
		/// </summary>
		public string IviComMethodAndPropertyParameterDescriptionRepCap
		{
			get { return GetTextResource("IviComMethodAndPropertyParameterDescriptionRepCap"); }
		}

		/// <summary>
		/// Method page keys cover requirements, returns, a command section in Single, Table and
		/// TableEntry forms, and parameter descriptions. These are followed by the language syntax
		/// keys.
		/// </summary>
		public string IviComMethodFileContent
		{
			get { return GetTextResource("IviComMethodFileContent"); }
		}

		public string IviComMethodRequirements
		{
			get { return GetTextResource("IviComMethodRequirements"); }
		}

		public string IviComMethodReturns
		{
			get { return GetTextResource("IviComMethodReturns"); }
		}

		/// <summary>
		/// CommandsSingle and CommandsTable are separate entries, and these getters do not choose
		/// between them. Whatever reads them makes that choice.
		/// </summary>
		public string IviComMethodCommandsSingle
		{
			get { return GetTextResource("IviComMethodCommandsSingle"); }
		}

		public string IviComMethodCommandsTable
		{
			get { return GetTextResource("IviComMethodCommandsTable"); }
		}

		public string IviComMethodCommandsTableEntry
		{
			get { return GetTextResource("IviComMethodCommandsTableEntry"); }
		}

		public string IviComMethodParameterDescriptions
		{
			get { return GetTextResource("IviComMethodParameterDescriptions"); }
		}

		/// <summary>
		/// VisualBasic has two method syntax keys, Sub and Function, while CSharp and Cpp have one
		/// each. Picking between Sub and Function happens outside these getters.
		/// </summary>
		public string IviComMethodSyntaxVisualBasicSub
		{
			get { return GetTextResource("IviComMethodSyntaxVisualBasicSub"); }
		}

		public string IviComMethodSyntaxVisualBasicFunction
		{
			get { return GetTextResource("IviComMethodSyntaxVisualBasicFunction"); }
		}

		public string IviComMethodSyntaxCSharp
		{
			get { return GetTextResource("IviComMethodSyntaxCSharp"); }
		}

		public string IviComMethodSyntaxCpp
		{
			get { return GetTextResource("IviComMethodSyntaxCpp"); }
		}

		/// <summary>
		/// Property pages reuse the Single, Table and TableEntry pattern for commands, ranges and
		/// discrete values. Commands also have a Separator key that the method group lacks.
		/// </summary>
		public string IviComPropertyFileContent
		{
			get { return GetTextResource("IviComPropertyFileContent"); }
		}

		public string IviComPropertyRequirements
		{
			get { return GetTextResource("IviComPropertyRequirements"); }
		}

		public string IviComPropertyCommandsSeparator
		{
			get { return GetTextResource("IviComPropertyCommandsSeparator"); }
		}

		public string IviComPropertyCommandsSingle
		{
			get { return GetTextResource("IviComPropertyCommandsSingle"); }
		}

		public string IviComPropertyCommandsTable
		{
			get { return GetTextResource("IviComPropertyCommandsTable"); }
		}

		public string IviComPropertyCommandsTableEntry
		{
			get { return GetTextResource("IviComPropertyCommandsTableEntry"); }
		}

		public string IviComPropertyParameterDescriptions
		{
			get { return GetTextResource("IviComPropertyParameterDescriptions"); }
		}

		/// <summary>
		/// The range keys are distinct from the CommonRanges comparison keys further down. Both
		/// sets must exist as entries for their getters to resolve.
		/// </summary>
		public string IviComPropertyRangesSingle
		{
			get { return GetTextResource("IviComPropertyRangesSingle"); }
		}

		public string IviComPropertyRangesTable
		{
			get { return GetTextResource("IviComPropertyRangesTable"); }
		}

		public string IviComPropertyRangesTableEntry
		{
			get { return GetTextResource("IviComPropertyRangesTableEntry"); }
		}

		public string IviComPropertyDiscreteValuesSingle
		{
			get { return GetTextResource("IviComPropertyDiscreteValuesSingle"); }
		}

		public string IviComPropertyDiscreteValuesTable
		{
			get { return GetTextResource("IviComPropertyDiscreteValuesTable"); }
		}

		public string IviComPropertyDiscreteValuesTableEntry
		{
			get { return GetTextResource("IviComPropertyDiscreteValuesTableEntry"); }
		}

		/// <summary>
		/// VisualBasic property syntax splits into NoParam and WithParams forms, plus three access
		/// keys: ReadOnly, WriteOnly and ReadWrite.
		/// </summary>
		public string IviComPropertySyntaxVisualBasicNoParam
		{
			get { return GetTextResource("IviComPropertySyntaxVisualBasicNoParam"); }
		}

		public string IviComPropertySyntaxVisualBasicWithParams
		{
			get { return GetTextResource("IviComPropertySyntaxVisualBasicWithParams"); }
		}

		public string IviComPropertySyntaxVisualBasicAccessReadOnly
		{
			get { return GetTextResource("IviComPropertySyntaxVisualBasicAccessReadOnly"); }
		}

		public string IviComPropertySyntaxVisualBasicAccessWriteOnly
		{
			get { return GetTextResource("IviComPropertySyntaxVisualBasicAccessWriteOnly"); }
		}

		public string IviComPropertySyntaxVisualBasicAccessReadWrite
		{
			get { return GetTextResource("IviComPropertySyntaxVisualBasicAccessReadWrite"); }
		}

		/// <summary>
		/// CSharp property syntax uses the same NoParam, WithParams and access keys as VisualBasic,
		/// and adds GetterSetter.
		/// </summary>
		public string IviComPropertySyntaxCSharpNoParam
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpNoParam"); }
		}

		public string IviComPropertySyntaxCSharpWithParams
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpWithParams"); }
		}

		public string IviComPropertySyntaxCSharpGetterSetter
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpGetterSetter"); }
		}

		public string IviComPropertySyntaxCSharpAccessReadOnly
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpAccessReadOnly"); }
		}

		public string IviComPropertySyntaxCSharpAccessWriteOnly
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpAccessWriteOnly"); }
		}

		public string IviComPropertySyntaxCSharpAccessReadWrite
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpAccessReadWrite"); }
		}

		/// <summary>
		/// Cpp property syntax has only a plain key and a GetterSetter key, with no access-level or
		/// parameter variants.
		/// </summary>
		public string IviComPropertySyntaxCpp
		{
			get { return GetTextResource("IviComPropertySyntaxCpp"); }
		}

		public string IviComPropertySyntaxCppGetterSetter
		{
			get { return GetTextResource("IviComPropertySyntaxCppGetterSetter"); }
		}

		/// <summary>
		/// The errors-and-warnings group exists twice, under the IviCom and IviC prefixes, each
		/// with FileContent, Error and Warning. That gives six independent entries, and editing the
		/// IviCom texts does not change the IviC ones.
		/// </summary>
		public string IviComErrorsWarningsFileContent
		{
			get { return GetTextResource("IviComErrorsWarningsFileContent"); }
		}

		public string IviComErrorsWarningsError
		{
			get { return GetTextResource("IviComErrorsWarningsError"); }
		}

		public string IviComErrorsWarningsWarning
		{
			get { return GetTextResource("IviComErrorsWarningsWarning"); }
		}

		/// <summary>
		/// IviC library keys pair a page body with item keys: IviCLibraryFunction belongs to the
		/// functions page and IviCLibraryAttribute to the attributes page.
		/// </summary>
		public string IviCLibraryFileContent
		{
			get { return GetTextResource("IviCLibraryFileContent"); }
		}

		public string IviCLibraryFunctionsFileContent
		{
			get { return GetTextResource("IviCLibraryFunctionsFileContent"); }
		}

		public string IviCLibraryFunction
		{
			get { return GetTextResource("IviCLibraryFunction"); }
		}

		public string IviCLibraryAttributesFileContent
		{
			get { return GetTextResource("IviCLibraryAttributesFileContent"); }
		}

		public string IviCLibraryAttribute
		{
			get { return GetTextResource("IviCLibraryAttribute"); }
		}

		public string IviCErrorsWarningsFileContent
		{
			get { return GetTextResource("IviCErrorsWarningsFileContent"); }
		}

		public string IviCErrorsWarningsError
		{
			get { return GetTextResource("IviCErrorsWarningsError"); }
		}

		public string IviCErrorsWarningsWarning
		{
			get { return GetTextResource("IviCErrorsWarningsWarning"); }
		}

		/// <summary>
		/// Branch keys follow the namespace pattern: a page body, plural section texts for
		/// branches, functions and attributes, and singular item texts for each.
		/// </summary>
		public string IviCBranchFileContent
		{
			get { return GetTextResource("IviCBranchFileContent"); }
		}

		public string IviCBranchBranches
		{
			get { return GetTextResource("IviCBranchBranches"); }
		}

		public string IviCBranchFunctions
		{
			get { return GetTextResource("IviCBranchFunctions"); }
		}

		public string IviCBranchAttributes
		{
			get { return GetTextResource("IviCBranchAttributes"); }
		}

		public string IviCBranchBranch
		{
			get { return GetTextResource("IviCBranchBranch"); }
		}

		public string IviCBranchFunction
		{
			get { return GetTextResource("IviCBranchFunction"); }
		}

		public string IviCBranchAttribute
		{
			get { return GetTextResource("IviCBranchAttribute"); }
		}

		public string IviCFunctionFileContent
		{
			get { return GetTextResource("IviCFunctionFileContent"); }
		}

		/// <summary>
		/// Function and attribute defined-value keys are separate sets, so the two lists can be
		/// worded differently. Each set pairs a section key with a single-value key.
		/// </summary>
		public string IviCFunctionParameterDescriptions
		{
			get { return GetTextResource("IviCFunctionParameterDescriptions"); }
		}

		public string IviCFunctionParameterDescriptionRepCap
		{
			get { return GetTextResource("IviCFunctionParameterDescriptionRepCap"); }
		}

		public string IviCFunctionParameterDefinedValues
		{
			get { return GetTextResource("IviCFunctionParameterDefinedValues"); }
		}

		public string IviCFunctionParameterDefinedValue
		{
			get { return GetTextResource("IviCFunctionParameterDefinedValue"); }
		}

		public string IviCAttributeDefinedValues
		{
			get { return GetTextResource("IviCAttributeDefinedValues"); }
		}

		public string IviCAttributeDefinedValue
		{
			get { return GetTextResource("IviCAttributeDefinedValue"); }
		}

		/// <summary>
		/// IviC function syntax has one language form only. Like the CSharp method group, it
		/// includes a TypeVoid key next to Type, along with Entry and EntryLast keys for
		/// parameters.
		/// </summary>
		public string IviCFunctionSyntax
		{
			get { return GetTextResource("IviCFunctionSyntax"); }
		}

		public string IviCFunctionSyntaxParameterEntry
		{
			get { return GetTextResource("IviCFunctionSyntaxParameterEntry"); }
		}

		public string IviCFunctionSyntaxParameterEntryLast
		{
			get { return GetTextResource("IviCFunctionSyntaxParameterEntryLast"); }
		}

		public string IviCFunctionSyntaxType
		{
			get { return GetTextResource("IviCFunctionSyntaxType"); }
		}

		public string IviCFunctionSyntaxTypeVoid
		{
			get { return GetTextResource("IviCFunctionSyntaxTypeVoid"); }
		}

		public string IviCAttributeFileContent
		{
			get { return GetTextResource("IviCAttributeFileContent"); }
		}

		public string IviCAttributeSyntax
		{
			get { return GetTextResource("IviCAttributeSyntax"); }
		}

		/// <summary>
		/// IviCAttributeSyntaxAccessor is distinct from IviCAttributeSyntax. The two are read
		/// separately, and neither one embeds the other.
		/// </summary>
		public string IviCAttributeSyntaxAccessor
		{
			get { return GetTextResource("IviCAttributeSyntaxAccessor"); }
		}

		/// <summary>
		/// Attribute rep-cap identifier descriptions come in three variants: RepCap, NestedRepCap
		/// and NoRepCap. These getters do not pick among them.
		/// </summary>
		public string IviCAttributeRepCapIdentifierDescriptionRepCap
		{
			get { return GetTextResource("IviCAttributeRepCapIdentifierDescriptionRepCap"); }
		}

		public string IviCAttributeRepCapIdentifierDescriptionNestedRepCap
		{
			get { return GetTextResource("IviCAttributeRepCapIdentifierDescriptionNestedRepCap"); }
		}

		public string IviCAttributeRepCapIdentifierDescriptionNoRepCap
		{
			get { return GetTextResource("IviCAttributeRepCapIdentifierDescriptionNoRepCap"); }
		}

		public string IviCAttributeIdParameterDescription
		{
			get { return GetTextResource("IviCAttributeIdParameterDescription"); }
		}

		/// <summary>
		/// The Common keys carry neither the IviCom nor the IviC prefix. Each one is still a single
		/// entry, so an edit reaches every page that reads it.
		/// </summary>
		public string CommonDevLangsDropdown
		{
			get { return GetTextResource("CommonDevLangsDropdown"); }
		}

		public string CommonDevLangsMenu
		{
			get { return GetTextResource("CommonDevLangsMenu"); }
		}

		public string CommonSeeAlso
		{
			get { return GetTextResource("CommonSeeAlso"); }
		}

		public string CommonIndexValue
		{
			get { return GetTextResource("CommonIndexValue"); }
		}

		public string CommonModelsAll
		{
			get { return GetTextResource("CommonModelsAll"); }
		}

		public string CommonModelsNone
		{
			get { return GetTextResource("CommonModelsNone"); }
		}

		/// <summary>
		/// CommonModelsAll and CommonModelsNone stand apart from the Entry and EntryLast pair.
		/// Those two follow the same first-versus-last split as the parameter entries.
		/// </summary>
		public string CommonModelsEntry
		{
			get { return GetTextResource("CommonModelsEntry"); }
		}

		public string CommonModelsEntryLast
		{
			get { return GetTextResource("CommonModelsEntryLast"); }
		}

		/// <summary>
		/// Six range keys cover both-bounds, one-bound and four comparison texts (Less,
		/// LessOrEqual, Greater and GreaterOrEqual). Each is fetched on its own, with nothing here
		/// combining them.
		/// </summary>
		public string CommonRangesMinAndMax
		{
			get { return GetTextResource("CommonRangesMinAndMax"); }
		}

		public string CommonRangesMinOrMax
		{
			get { return GetTextResource("CommonRangesMinOrMax"); }
		}

		public string CommonRangesLess
		{
			get { return GetTextResource("CommonRangesLess"); }
		}

		public string CommonRangesLessOrEqual
		{
			get { return GetTextResource("CommonRangesLessOrEqual"); }
		}

		public string CommonRangesGreater
		{
			get { return GetTextResource("CommonRangesGreater"); }
		}

		public string CommonRangesGreaterOrEqual
		{
			get { return GetTextResource("CommonRangesGreaterOrEqual"); }
		}

		public string CommonParameterDescription
		{
			get { return GetTextResource("CommonParameterDescription"); }
		}

		/// <summary>
		/// Style sheet script and CSS come back as plain strings, like every other key. No escaping
		/// or encoding is applied in this class.
		/// </summary>
		public string CommonStyleSheetScript
		{
			get { return GetTextResource("CommonStyleSheetScript"); }
		}

		public string CommonStyleSheetCss
		{
			get { return GetTextResource("CommonStyleSheetCss"); }
		}

		public string CommonObjectCookie
		{
			get { return GetTextResource("CommonObjectCookie"); }
		}

		/// <summary>
		/// HeaderTitle, Footer, FooterEmail and CreatedWithNimbus are plain page-frame texts,
		/// resolved by the same one-call lookup as the rest.
		/// </summary>
		public string HeaderTitle
		{
			get { return GetTextResource("HeaderTitle"); }
		}

		public string Footer
		{
			get { return GetTextResource("Footer"); }
		}

		public string FooterEmail
		{
			get { return GetTextResource("FooterEmail"); }
		}

		public string CreatedWithNimbus
		{
			get { return GetTextResource("CreatedWithNimbus"); }
		}

		/// <summary>
		/// InstallationIviCFiles is a single entry with no language or variant split.
		/// </summary>
		public string InstallationIviCFiles
		{
			get { return GetTextResource("InstallationIviCFiles"); }
		}

		/// <summary>
		/// The supported group-capability list has one entry key plus Supported and NotSupported
		/// markers, and each of the three is read separately.
		/// </summary>
		public string SupportedGroupCapabilityListEntry
		{
			get { return GetTextResource("SupportedGroupCapabilityListEntry"); }
		}

		public string SupportedGroupCapabilityListEntrySupported
		{
			get { return GetTextResource("SupportedGroupCapabilityListEntrySupported"); }
		}

		public string SupportedGroupCapabilityListEntryNotSupported
		{
			get { return GetTextResource("SupportedGroupCapabilityListEntryNotSupported"); }
		}

		/// <summary>
		/// Four compliance name keys cover the combinations of IviCom alone or IviCom with IviC,
		/// each in a plain and a Custom form. Nothing here picks one of the four.
		/// </summary>
		public string ComplianceNameIviComSpecificDriver
		{
			get { return GetTextResource("ComplianceNameIviComSpecificDriver"); }
		}

		public string ComplianceNameIviComAndIviCSpecificDriver
		{
			get { return GetTextResource("ComplianceNameIviComAndIviCSpecificDriver"); }
		}

		public string ComplianceNameIviComCustomSpecificDriver
		{
			get { return GetTextResource("ComplianceNameIviComCustomSpecificDriver"); }
		}

		public string ComplianceNameIviComAndIviCCustomSpecificDriver
		{
			get { return GetTextResource("ComplianceNameIviComAndIviCCustomSpecificDriver"); }
		}

		public string Definition
		{
			get { return GetTextResource("Definition"); }
		}

		/// <summary>
		/// Command reference keys run from the section text through Values and Value down to
		/// FirstReference and NextReference. The last two are separate entries, so the first
		/// reference and later ones can read differently.
		/// </summary>
		public string IviComCommandReference
		{
			get { return GetTextResource("IviComCommandReference"); }
		}

		public string IviComCommandReferenceValues
		{
			get { return GetTextResource("IviComCommandReferenceValues"); }
		}

		public string IviComCommandReferenceValue
		{
			get { return GetTextResource("IviComCommandReferenceValue"); }
		}

		public string IviComCommandReferenceValueFirstReference
		{
			get { return GetTextResource("IviComCommandReferenceValueFirstReference"); }
		}

		public string IviComCommandReferenceValueNextReference
		{
			get { return GetTextResource("IviComCommandReferenceValueNextReference"); }
		}
		/// <summary>
		/// AccessingRepCapsRepCapListItem carries neither prefix, while the details table row comes
		/// in two prefixed forms, one for IviCom and one for IviC.
		/// </summary>
		public string AccessingRepCapsRepCapListItem
		{
			get { return GetTextResource("AccessingRepCapsRepCapListItem"); }
		}

		public string IviComAccessingRepCapsRepCapDetailsTableRow
		{
			get { return GetTextResource("IviComAccessingRepCapsRepCapDetailsTableRow"); }
		}

		public string IviCAccessingRepCapsRepCapDetailsTableRow
		{
			get { return GetTextResource("IviCAccessingRepCapsRepCapDetailsTableRow"); }
		}

		/// <summary>
		/// Detail texts include a physical-name key and a Yes/No pair for dynamic repeated
		/// capabilities. Yes and No are independent entries.
		/// </summary>
		public string AccessingRepCapsRepCapDetailsPhysicalName
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsPhysicalName"); }
		}

		public string AccessingRepCapsRepCapDetailsDynamicYes
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsDynamicYes"); }
		}

		public string AccessingRepCapsRepCapDetailsDynamicNo
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsDynamicNo"); }
		}

		/// <summary>
		/// Collection, Selector and Parameter style keys exist once under IviCom and once under
		/// IviC, giving six separate entries.
		/// </summary>
		public string AccessingRepCapsRepCapDetailsIviComStyleCollection
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviComStyleCollection"); }
		}

		public string AccessingRepCapsRepCapDetailsIviComStyleSelector
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviComStyleSelector"); }
		}

		public string AccessingRepCapsRepCapDetailsIviComStyleParameter
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviComStyleParameter"); }
		}

		public string AccessingRepCapsRepCapDetailsIviCStyleCollection
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleCollection"); }
		}

		public string AccessingRepCapsRepCapDetailsIviCStyleSelector
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleSelector"); }
		}

		/// <summary>
		/// This is the last getter in the region. Any new resource added here follows the same
		/// shape: a read-only property whose key literal equals its name.
		/// </summary>
		public string AccessingRepCapsRepCapDetailsIviCStyleParameter
		{
			get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleParameter"); }
		}

		#endregion
	}
}
