/*
 * Gives each text template a C# property of its own. The constructor passes a file path to the
 * HtmlTemplate base, and each property then calls GetTextResource with a key spelled exactly like
 * the property's name and returns the string it gets back. The keys cover IVI.NET hierarchy, flat
 * and assembly views, interfaces, classes, structs, enums, delegates, methods, properties and
 * events, with syntax variants per language. Shared Common, header, footer, compliance,
 * command-reference and repeated-capability entries follow. Nothing is cached, combined or filled
 * in here, so every read calls GetTextResource again and callers may read the properties in any
 * order.
 */
namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public partial class IviNetDriverHtmlTemplate : HtmlTemplate
    {
        /// <summary>
        /// The path is not checked or stored here; it goes unchanged to the HtmlTemplate base
        /// constructor. Any handling of a null, empty or unusable path, and any loading tied to it,
        /// happens there. Because the base constructor has finished before any property can be
        /// read, every getter below can rely on whatever the base set up from this path.
        /// </summary>
        public IviNetDriverHtmlTemplate(string resXFilePath)
            : base(resXFilePath)
        {
        }

        /// <summary>
        /// Every getter follows one rule: the literal passed to GetTextResource must match the
        /// property name character for character. The compiler does not check a string literal.
        /// Renaming a property leaves its key unchanged, and editing only the literal makes the
        /// property return another entry's text while still compiling.
        /// </summary>
        public string IviNetHierarchyFileContent
        {
            get { return GetTextResource("IviNetHierarchyFileContent"); }
        }

        /// <summary>
        /// Like every getter here, this only forwards its key. How the root interface text is
        /// combined with the hierarchy file content is decided by the callers.
        /// </summary>
        public string IviNetHierarchyRootInterface
        {
            get { return GetTextResource("IviNetHierarchyRootInterface"); }
        }

        /// <summary>
        /// The flat view has the same two-key shape as the hierarchy view above: one file-content
        /// key and one namespace key, both passed through unchanged.
        /// </summary>
        public string IviNetFlatFileContent
        {
            get { return GetTextResource("IviNetFlatFileContent"); }
        }

        public string IviNetFlatNamespace
        {
            get { return GetTextResource("IviNetFlatNamespace"); }
        }

        /// <summary>
        /// Assembly keys come in three layers by name. There is one file-content key, then six
        /// NodeFileContent keys for classes, exceptions, interfaces, enums, structs and delegates,
        /// then six plural list keys and six singular item keys for the same six kinds.
        /// </summary>
        public string IviNetAssemblyFileContent
        {
            get { return GetTextResource("IviNetAssemblyFileContent"); }
        }

        /// <summary>
        /// The six NodeFileContent keys list structs before delegates, while the plural keys
        /// further down list delegates before structs. Declaration order has no effect on lookups,
        /// so the difference is only in how the file reads.
        /// </summary>
        public string IviNetAssemblyClassesNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyClassesNodeFileContent"); }
        }

        public string IviNetAssemblyExceptionsNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyExceptionsNodeFileContent"); }
        }

        public string IviNetAssemblyInterfacesNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyInterfacesNodeFileContent"); }
        }

        public string IviNetAssemblyEnumsNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyEnumsNodeFileContent"); }
        }

        public string IviNetAssemblyStructsNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyStructsNodeFileContent"); }
        }

        public string IviNetAssemblyDelegatesNodeFileContent
        {
            get { return GetTextResource("IviNetAssemblyDelegatesNodeFileContent"); }
        }

        /// <summary>
        /// Plural list keys for the six assembly member kinds. Each returns the text stored under
        /// its own name, with no item text merged into it here.
        /// </summary>
        public string IviNetAssemblyClasses
        {
            get { return GetTextResource("IviNetAssemblyClasses"); }
        }

        public string IviNetAssemblyExceptions
        {
            get { return GetTextResource("IviNetAssemblyExceptions"); }
        }

        public string IviNetAssemblyInterfaces
        {
            get { return GetTextResource("IviNetAssemblyInterfaces"); }
        }

        public string IviNetAssemblyEnums
        {
            get { return GetTextResource("IviNetAssemblyEnums"); }
        }

        public string IviNetAssemblyDelegates
        {
            get { return GetTextResource("IviNetAssemblyDelegates"); }
        }

        public string IviNetAssemblyStructs
        {
            get { return GetTextResource("IviNetAssemblyStructs"); }
        }

        /// <summary>
        /// Singular item keys for the same six kinds. This class returns one fixed string per key,
        /// so any repetition per item has to be done by the caller.
        /// </summary>
        public string IviNetAssemblyClass
        {
            get { return GetTextResource("IviNetAssemblyClass"); }
        }

        public string IviNetAssemblyException
        {
            get { return GetTextResource("IviNetAssemblyException"); }
        }

        public string IviNetAssemblyInterface
        {
            get { return GetTextResource("IviNetAssemblyInterface"); }
        }

        public string IviNetAssemblyEnum
        {
            get { return GetTextResource("IviNetAssemblyEnum"); }
        }

        public string IviNetAssemblyStruct
        {
            get { return GetTextResource("IviNetAssemblyStruct"); }
        }

        public string IviNetAssemblyDelegate
        {
            get { return GetTextResource("IviNetAssemblyDelegate"); }
        }

        /// <summary>
        /// Interface page keys start here: one file-content key, then syntax keys per language,
        /// then section, member and inherited-member keys.
        /// </summary>
        public string IviNetInterfaceFileContent
        {
            get { return GetTextResource("IviNetInterfaceFileContent"); }
        }

        /// <summary>
        /// Interface syntax keys cover three languages: Visual Basic, C# and C++. Each language has
        /// a main syntax key plus First and Next base-interface keys, each in a plain and a Linked
        /// spelling. That makes five keys per language and fifteen in all. Choosing between First
        /// and Next, or plain and Linked, is left to the caller.
        /// </summary>
        public string IviNetInterfaceSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetInterfaceSyntaxVisualBasic"); }
        }

        public string IviNetInterfaceSyntaxVisualBasicFirstBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxVisualBasicFirstBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxVisualBasicFirstBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxVisualBasicFirstBaseInterfaceLinked"); }
        }

        public string IviNetInterfaceSyntaxVisualBasicNextBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxVisualBasicNextBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxVisualBasicNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxVisualBasicNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// The C# block repeats the Visual Basic pattern exactly: main key, FirstBaseInterface,
        /// FirstBaseInterfaceLinked, NextBaseInterface, NextBaseInterfaceLinked.
        /// </summary>
        public string IviNetInterfaceSyntaxCSharp
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCSharp"); }
        }

        public string IviNetInterfaceSyntaxCSharpFirstBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCSharpFirstBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxCSharpFirstBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCSharpFirstBaseInterfaceLinked"); }
        }

        public string IviNetInterfaceSyntaxCSharpNextBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCSharpNextBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxCSharpNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCSharpNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// Among the type kinds in this class, only interfaces have C++ syntax keys. Classes,
        /// structs, enums and delegates have Visual Basic and C# keys only, so no C++ syntax block
        /// for them can be obtained through these properties.
        /// </summary>
        public string IviNetInterfaceSyntaxCpp
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCpp"); }
        }

        public string IviNetInterfaceSyntaxCppFirstBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCppFirstBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxCppFirstBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCppFirstBaseInterfaceLinked"); }
        }

        public string IviNetInterfaceSyntaxCppNextBaseInterface
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCppNextBaseInterface"); }
        }

        public string IviNetInterfaceSyntaxCppNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetInterfaceSyntaxCppNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// Interface member sections come in pairs of a list key and a Node key, for events,
        /// methods and properties. There are no constructor keys for interfaces, unlike classes and
        /// structs further down.
        /// </summary>
        public string IviNetInterfaceEvents
        {
            get { return GetTextResource("IviNetInterfaceEvents"); }
        }

        public string IviNetInterfaceEventsNode
        {
            get { return GetTextResource("IviNetInterfaceEventsNode"); }
        }

        public string IviNetInterfaceMethods
        {
            get { return GetTextResource("IviNetInterfaceMethods"); }
        }

        public string IviNetInterfaceMethodsNode
        {
            get { return GetTextResource("IviNetInterfaceMethodsNode"); }
        }

        public string IviNetInterfaceProperties
        {
            get { return GetTextResource("IviNetInterfaceProperties"); }
        }

        public string IviNetInterfacePropertiesNode
        {
            get { return GetTextResource("IviNetInterfacePropertiesNode"); }
        }

        /// <summary>
        /// Single-member keys for interface methods, properties and events. None has a Static
        /// variant, unlike the class and struct member keys.
        /// </summary>
        public string IviNetInterfaceMethod
        {
            get { return GetTextResource("IviNetInterfaceMethod"); }
        }

        public string IviNetInterfaceProperty
        {
            get { return GetTextResource("IviNetInterfaceProperty"); }
        }

        public string IviNetInterfaceEvent
        {
            get { return GetTextResource("IviNetInterfaceEvent"); }
        }

        /// <summary>
        /// Inherited-member keys exist for interfaces and classes but not for structs. A struct
        /// member therefore has only its own plain or Static key to draw on here.
        /// </summary>
        public string IviNetInterfaceInheritedMethod
        {
            get { return GetTextResource("IviNetInterfaceInheritedMethod"); }
        }

        public string IviNetInterfaceInheritedProperty
        {
            get { return GetTextResource("IviNetInterfaceInheritedProperty"); }
        }

        public string IviNetInterfaceInheritedEvent
        {
            get { return GetTextResource("IviNetInterfaceInheritedEvent"); }
        }

        /// <summary>
        /// Enum keys are one file-content key, one syntax key each for Visual Basic and C# with no
        /// C++ key, a values list key, and two per-value keys.
        /// </summary>
        public string IviNetEnumFileContent
        {
            get { return GetTextResource("IviNetEnumFileContent"); }
        }

        public string IviNetEnumSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetEnumSyntaxVisualBasic"); }
        }

        public string IviNetEnumSyntaxCSharp
        {
            get { return GetTextResource("IviNetEnumSyntaxCSharp"); }
        }

        public string IviNetEnumValues
        {
            get { return GetTextResource("IviNetEnumValues"); }
        }

        public string IviNetEnumValue
        {
            get { return GetTextResource("IviNetEnumValue"); }
        }

        /// <summary>
        /// This sits beside the plain value key above and CommonIndexValue further down; the three
        /// keys are separate, and none falls back to another inside this class.
        /// </summary>
        public string IviNetEnumIndexValue
        {
            get { return GetTextResource("IviNetEnumIndexValue"); }
        }

        /// <summary>
        /// File-content keys for class, struct and delegate pages, each under its own name. They
        /// are separate from the singular assembly item keys above.
        /// </summary>
        public string IviNetClassFileContent
        {
            get { return GetTextResource("IviNetClassFileContent"); }
        }

        public string IviNetStructFileContent
        {
            get { return GetTextResource("IviNetStructFileContent"); }
        }

        public string IviNetDelegateFileContent
        {
            get { return GetTextResource("IviNetDelegateFileContent"); }
        }

        /// <summary>
        /// Class syntax keys split the first base interface by whether a base class is present
        /// (NoBaseClass or WithBaseClass), each with a Linked spelling. Next and NextLinked keys
        /// complete the set, giving seven keys per language for Visual Basic and for C#.
        /// </summary>
        public string IviNetClassSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasic"); }
        }

        public string IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClass"); }
        }

        public string IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicFirstBaseInterfaceNoBaseClassLinked"); }
        }

        public string IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClass"); }
        }

        public string IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicFirstBaseInterfaceWithBaseClassLinked"); }
        }

        public string IviNetClassSyntaxVisualBasicNextBaseInterface
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicNextBaseInterface"); }
        }

        public string IviNetClassSyntaxVisualBasicNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// The C# class block mirrors the seven Visual Basic keys one for one, so a change to the
        /// set of variants for one language has a matching key to change in the other.
        /// </summary>
        public string IviNetClassSyntaxCSharp
        {
            get { return GetTextResource("IviNetClassSyntaxCSharp"); }
        }

        public string IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClass"); }
        }

        public string IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpFirstBaseInterfaceNoBaseClassLinked"); }
        }

        public string IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClass"); }
        }

        public string IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpFirstBaseInterfaceWithBaseClassLinked"); }
        }

        public string IviNetClassSyntaxCSharpNextBaseInterface
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpNextBaseInterface"); }
        }

        public string IviNetClassSyntaxCSharpNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// The base-class keys are one SeeAlso key, then a plain and a Linked base-class syntax key
        /// for C# and for Visual Basic. Here C# comes first, the reverse of the blocks above, which
        /// makes no difference to lookups.
        /// </summary>
        public string IviNetClassSeeAlsoBaseClass
        {
            get { return GetTextResource("IviNetClassSeeAlsoBaseClass"); }
        }

        public string IviNetClassSyntaxCSharpBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpBaseClass"); }
        }

        public string IviNetClassSyntaxCSharpBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxCSharpBaseClassLinked"); }
        }

        public string IviNetClassSyntaxVisualBasicBaseClass
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicBaseClass"); }
        }

        public string IviNetClassSyntaxVisualBasicBaseClassLinked
        {
            get { return GetTextResource("IviNetClassSyntaxVisualBasicBaseClassLinked"); }
        }

        /// <summary>
        /// Struct syntax keys have only First and Next base-interface variants, plain and Linked,
        /// with no base-class split. That gives five keys per language instead of the seven used
        /// for classes.
        /// </summary>
        public string IviNetStructSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetStructSyntaxVisualBasic"); }
        }

        public string IviNetStructSyntaxVisualBasicFirstBaseInterface
        {
            get { return GetTextResource("IviNetStructSyntaxVisualBasicFirstBaseInterface"); }
        }

        public string IviNetStructSyntaxVisualBasicFirstBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetStructSyntaxVisualBasicFirstBaseInterfaceLinked"); }
        }

        public string IviNetStructSyntaxVisualBasicNextBaseInterface
        {
            get { return GetTextResource("IviNetStructSyntaxVisualBasicNextBaseInterface"); }
        }

        public string IviNetStructSyntaxVisualBasicNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetStructSyntaxVisualBasicNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// The C# struct block mirrors the Visual Basic one: main key, then First, FirstLinked,
        /// Next and NextLinked base-interface keys.
        /// </summary>
        public string IviNetStructSyntaxCSharp
        {
            get { return GetTextResource("IviNetStructSyntaxCSharp"); }
        }

        public string IviNetStructSyntaxCSharpFirstBaseInterface
        {
            get { return GetTextResource("IviNetStructSyntaxCSharpFirstBaseInterface"); }
        }

        public string IviNetStructSyntaxCSharpFirstBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetStructSyntaxCSharpFirstBaseInterfaceLinked"); }
        }

        public string IviNetStructSyntaxCSharpNextBaseInterface
        {
            get { return GetTextResource("IviNetStructSyntaxCSharpNextBaseInterface"); }
        }

        public string IviNetStructSyntaxCSharpNextBaseInterfaceLinked
        {
            get { return GetTextResource("IviNetStructSyntaxCSharpNextBaseInterfaceLinked"); }
        }

        /// <summary>
        /// Delegate syntax has two Visual Basic keys, Sub and Function, against one C# key; method
        /// syntax further down has the same split. Which Visual Basic key a delegate gets is
        /// decided outside this class.
        /// </summary>
        public string IviNetDelegateSyntaxVisualBasicSub
        {
            get { return GetTextResource("IviNetDelegateSyntaxVisualBasicSub"); }
        }

        public string IviNetDelegateSyntaxVisualBasicFunction
        {
            get { return GetTextResource("IviNetDelegateSyntaxVisualBasicFunction"); }
        }

        /// <summary>
        /// There is a single C# delegate key with no Void or non-Void split, unlike the two Visual
        /// Basic delegate keys above.
        /// </summary>
        public string IviNetDelegateSyntaxCSharp
        {
            get { return GetTextResource("IviNetDelegateSyntaxCSharp"); }
        }

        /// <summary>
        /// Class member sections each have a list key and a Node key, for events, methods,
        /// constructors and properties. Two struct constructor keys are declared in between.
        /// </summary>
        public string IviNetClassEvents
        {
            get { return GetTextResource("IviNetClassEvents"); }
        }

        public string IviNetClassEventsNode
        {
            get { return GetTextResource("IviNetClassEventsNode"); }
        }

        public string IviNetClassMethods
        {
            get { return GetTextResource("IviNetClassMethods"); }
        }

        public string IviNetClassConstructors
        {
            get { return GetTextResource("IviNetClassConstructors"); }
        }

        /// <summary>
        /// This struct key sits among the class keys. Its position has no effect on what it
        /// returns, and the other struct section keys appear further down.
        /// </summary>
        public string IviNetStructConstructors
        {
            get { return GetTextResource("IviNetStructConstructors"); }
        }

        public string IviNetClassMethodsNode
        {
            get { return GetTextResource("IviNetClassMethodsNode"); }
        }

        public string IviNetClassConstructorsNode
        {
            get { return GetTextResource("IviNetClassConstructorsNode"); }
        }

        public string IviNetClassProperties
        {
            get { return GetTextResource("IviNetClassProperties"); }
        }

        public string IviNetClassPropertiesNode
        {
            get { return GetTextResource("IviNetClassPropertiesNode"); }
        }

        /// <summary>
        /// Class methods, properties and events each have a plain and a Static key. The key to use
        /// is chosen by the caller, since nothing here inspects a member.
        /// </summary>
        public string IviNetClassMethod
        {
            get { return GetTextResource("IviNetClassMethod"); }
        }

        public string IviNetClassStaticMethod
        {
            get { return GetTextResource("IviNetClassStaticMethod"); }
        }

        /// <summary>
        /// Class and struct each have their own single-constructor key, declared next to each
        /// other. They can hold different text even though the names differ only in Class and
        /// Struct.
        /// </summary>
        public string IviNetClassConstructor
        {
            get { return GetTextResource("IviNetClassConstructor"); }
        }

        public string IviNetStructConstructor
        {
            get { return GetTextResource("IviNetStructConstructor"); }
        }

        public string IviNetClassProperty
        {
            get { return GetTextResource("IviNetClassProperty"); }
        }

        public string IviNetClassStaticProperty
        {
            get { return GetTextResource("IviNetClassStaticProperty"); }
        }

        public string IviNetClassEvent
        {
            get { return GetTextResource("IviNetClassEvent"); }
        }

        public string IviNetClassStaticEvent
        {
            get { return GetTextResource("IviNetClassStaticEvent"); }
        }

        /// <summary>
        /// Inherited keys for class methods, properties and events. There are no Static inherited
        /// variants, so the three keys here are the only inherited forms for classes.
        /// </summary>
        public string IviNetClassInheritedMethod
        {
            get { return GetTextResource("IviNetClassInheritedMethod"); }
        }

        public string IviNetClassInheritedProperty
        {
            get { return GetTextResource("IviNetClassInheritedProperty"); }
        }

        public string IviNetClassInheritedEvent
        {
            get { return GetTextResource("IviNetClassInheritedEvent"); }
        }

        /// <summary>
        /// Struct member sections mirror the class ones: list and Node keys for events, methods,
        /// constructors and properties, plus plain and Static keys for methods, properties and
        /// events. There are no Inherited keys.
        /// </summary>
        public string IviNetStructEvents
        {
            get { return GetTextResource("IviNetStructEvents"); }
        }

        public string IviNetStructEventsNode
        {
            get { return GetTextResource("IviNetStructEventsNode"); }
        }

        public string IviNetStructMethods
        {
            get { return GetTextResource("IviNetStructMethods"); }
        }

        public string IviNetStructMethodsNode
        {
            get { return GetTextResource("IviNetStructMethodsNode"); }
        }

        public string IviNetStructConstructorsNode
        {
            get { return GetTextResource("IviNetStructConstructorsNode"); }
        }

        public string IviNetStructProperties
        {
            get { return GetTextResource("IviNetStructProperties"); }
        }

        public string IviNetStructPropertiesNode
        {
            get { return GetTextResource("IviNetStructPropertiesNode"); }
        }

        /// <summary>
        /// Each struct member kind has a plain and a Static key. Together with the class keys, that
        /// is six single-member keys per type kind.
        /// </summary>
        public string IviNetStructMethod
        {
            get { return GetTextResource("IviNetStructMethod"); }
        }

        public string IviNetStructStaticMethod
        {
            get { return GetTextResource("IviNetStructStaticMethod"); }
        }

        public string IviNetStructProperty
        {
            get { return GetTextResource("IviNetStructProperty"); }
        }

        public string IviNetStructStaticProperty
        {
            get { return GetTextResource("IviNetStructStaticProperty"); }
        }

        public string IviNetStructEvent
        {
            get { return GetTextResource("IviNetStructEvent"); }
        }

        public string IviNetStructStaticEvent
        {
            get { return GetTextResource("IviNetStructStaticEvent"); }
        }

        /// <summary>
        /// Visual Basic parameter building blocks come in three groups: an Entry and an EntryLast
        /// key, three direction keys (In, Out, InOut), and three type keys (plain, Array, Linked).
        /// Any joining of parameters into a list happens outside this class.
        /// </summary>
        public string IviNetMethodAndPropertySyntaxVisualBasicParameterEntry
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicParameterEntry"); }
        }

        public string IviNetMethodAndPropertySyntaxVisualBasicParameterEntryLast
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicParameterEntryLast"); }
        }

        /// <summary>
        /// There are three direction keys, one for each of In, Out and InOut. This class maps no
        /// direction value to a key, so the caller must pick the matching property.
        /// </summary>
        public string IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionIn
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionIn"); }
        }

        public string IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionOut
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionOut"); }
        }

        public string IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionInOut
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionInOut"); }
        }

        /// <summary>
        /// Visual Basic type keys come in three variants: plain, Array and Linked. Unlike C#, there
        /// is no Void variant.
        /// </summary>
        public string IviNetMethodAndPropertySyntaxVisualBasicType
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicType"); }
        }

        public string IviNetMethodAndPropertySyntaxVisualBasicTypeArray
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicTypeArray"); }
        }

        public string IviNetMethodAndPropertySyntaxVisualBasicTypeLinked
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxVisualBasicTypeLinked"); }
        }

        /// <summary>
        /// The C# parameter block has the same Entry, EntryLast and direction keys as Visual Basic,
        /// and four type keys instead of three.
        /// </summary>
        public string IviNetMethodAndPropertySyntaxCSharpParameterEntry
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpParameterEntry"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpParameterEntryLast
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpParameterEntryLast"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpParameterDirectionIn
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpParameterDirectionIn"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpParameterDirectionOut
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpParameterDirectionOut"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpParameterDirectionInOut
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpParameterDirectionInOut"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpType
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpType"); }
        }

        /// <summary>
        /// TypeVoid has no Visual Basic counterpart in this class. Visual Basic instead draws the
        /// Sub and Function distinction through separate method and delegate syntax keys.
        /// </summary>
        public string IviNetMethodAndPropertySyntaxCSharpTypeVoid
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpTypeVoid"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpTypeArray
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpTypeArray"); }
        }

        public string IviNetMethodAndPropertySyntaxCSharpTypeLinked
        {
            get { return GetTextResource("IviNetMethodAndPropertySyntaxCSharpTypeLinked"); }
        }

        /// <summary>
        /// The repeated-capability parameter description key is shared by methods and properties,
        /// as its name shows. It is the only parameter-description key with that prefix here.
        /// </summary>
        public string IviNetMethodAndPropertyParameterDescriptionRepCap
        {
            get { return GetTextResource("IviNetMethodAndPropertyParameterDescriptionRepCap"); }
        }

        /// <summary>
        /// Method and constructor pages each have their own file-content key. Overloaded methods
        /// and constructors have Node keys of their own, declared next.
        /// </summary>
        public string IviNetMethodFileContent
        {
            get { return GetTextResource("IviNetMethodFileContent"); }
        }

        public string IviNetConstructorFileContent
        {
            get { return GetTextResource("IviNetConstructorFileContent"); }
        }

        public string IviNetOverloadedMethodNode
        {
            get { return GetTextResource("IviNetOverloadedMethodNode"); }
        }

        public string IviNetOverloadedConstructorNode
        {
            get { return GetTextResource("IviNetOverloadedConstructorNode"); }
        }

        /// <summary>
        /// Requirements and Returns keys exist for methods, and a separate Returns key exists for
        /// delegates. No Returns key exists for properties or constructors.
        /// </summary>
        public string IviNetMethodRequirements
        {
            get { return GetTextResource("IviNetMethodRequirements"); }
        }

        public string IviNetMethodReturns
        {
            get { return GetTextResource("IviNetMethodReturns"); }
        }

        public string IviNetDelegateReturns
        {
            get { return GetTextResource("IviNetDelegateReturns"); }
        }

        /// <summary>
        /// Method command keys form a trio: Single, Table and TableEntry. Properties have the same
        /// trio plus a separator key further down.
        /// </summary>
        public string IviNetMethodCommandsSingle
        {
            get { return GetTextResource("IviNetMethodCommandsSingle"); }
        }

        public string IviNetMethodCommandsTable
        {
            get { return GetTextResource("IviNetMethodCommandsTable"); }
        }

        public string IviNetMethodCommandsTableEntry
        {
            get { return GetTextResource("IviNetMethodCommandsTableEntry"); }
        }

        /// <summary>
        /// Parameter-description list keys exist separately for methods, constructors and
        /// delegates, plus one for properties further down. The single-parameter text is under
        /// CommonParameterDescription.
        /// </summary>
        public string IviNetMethodParameterDescriptions
        {
            get { return GetTextResource("IviNetMethodParameterDescriptions"); }
        }

        public string IviNetConstructorParameterDescriptions
        {
            get { return GetTextResource("IviNetConstructorParameterDescriptions"); }
        }

        public string IviNetDelegateParameterDescriptions
        {
            get { return GetTextResource("IviNetDelegateParameterDescriptions"); }
        }

        /// <summary>
        /// Method syntax follows the delegate pattern: Sub and Function keys for Visual Basic and
        /// one key for C#.
        /// </summary>
        public string IviNetMethodSyntaxVisualBasicSub
        {
            get { return GetTextResource("IviNetMethodSyntaxVisualBasicSub"); }
        }

        public string IviNetMethodSyntaxVisualBasicFunction
        {
            get { return GetTextResource("IviNetMethodSyntaxVisualBasicFunction"); }
        }

        public string IviNetMethodSyntaxCSharp
        {
            get { return GetTextResource("IviNetMethodSyntaxCSharp"); }
        }

        /// <summary>
        /// Constructor syntax has one key per language, with no Sub or Function split for Visual
        /// Basic.
        /// </summary>
        public string IviNetConstructorSyntaxCSharp
        {
            get { return GetTextResource("IviNetConstructorSyntaxCSharp"); }
        }

        public string IviNetConstructorSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetConstructorSyntaxVisualBasic"); }
        }

        /// <summary>
        /// Property and event pages each have their own file-content key. Events have only syntax
        /// keys here, with no requirements, commands or ranges keys.
        /// </summary>
        public string IviNetPropertyFileContent
        {
            get { return GetTextResource("IviNetPropertyFileContent"); }
        }

        public string IviNetEventFileContent
        {
            get { return GetTextResource("IviNetEventFileContent"); }
        }

        public string IviNetEventSyntaxVisualBasic
        {
            get { return GetTextResource("IviNetEventSyntaxVisualBasic"); }
        }

        public string IviNetEventSyntaxCSharp
        {
            get { return GetTextResource("IviNetEventSyntaxCSharp"); }
        }

        /// <summary>
        /// This property Requirements key is separate from the method one above. Editing the text
        /// of one does not change the other.
        /// </summary>
        public string IviNetPropertyRequirements
        {
            get { return GetTextResource("IviNetPropertyRequirements"); }
        }

        /// <summary>
        /// Property command keys add a Separator key to the Single, Table and TableEntry trio used
        /// for methods. The separator is returned as plain text, and nothing here places it between
        /// entries.
        /// </summary>
        public string IviNetPropertyCommandsSeparator
        {
            get { return GetTextResource("IviNetPropertyCommandsSeparator"); }
        }

        public string IviNetPropertyCommandsSingle
        {
            get { return GetTextResource("IviNetPropertyCommandsSingle"); }
        }

        public string IviNetPropertyCommandsTable
        {
            get { return GetTextResource("IviNetPropertyCommandsTable"); }
        }

        public string IviNetPropertyCommandsTableEntry
        {
            get { return GetTextResource("IviNetPropertyCommandsTableEntry"); }
        }

        public string IviNetPropertyParameterDescriptions
        {
            get { return GetTextResource("IviNetPropertyParameterDescriptions"); }
        }

        /// <summary>
        /// Range keys form a Single, Table and TableEntry trio. The comparison wording is under the
        /// CommonRanges keys further down.
        /// </summary>
        public string IviNetPropertyRangesSingle
        {
            get { return GetTextResource("IviNetPropertyRangesSingle"); }
        }

        public string IviNetPropertyRangesTable
        {
            get { return GetTextResource("IviNetPropertyRangesTable"); }
        }

        public string IviNetPropertyRangesTableEntry
        {
            get { return GetTextResource("IviNetPropertyRangesTableEntry"); }
        }

        /// <summary>
        /// Discrete-value keys repeat the Single, Table and TableEntry trio, so properties have
        /// three such trios: commands, ranges and discrete values.
        /// </summary>
        public string IviNetPropertyDiscreteValuesSingle
        {
            get { return GetTextResource("IviNetPropertyDiscreteValuesSingle"); }
        }

        public string IviNetPropertyDiscreteValuesTable
        {
            get { return GetTextResource("IviNetPropertyDiscreteValuesTable"); }
        }

        public string IviNetPropertyDiscreteValuesTableEntry
        {
            get { return GetTextResource("IviNetPropertyDiscreteValuesTableEntry"); }
        }

        /// <summary>
        /// Visual Basic property syntax has NoParam and WithParams keys. Access is expressed
        /// through the three separate ReadOnly, WriteOnly and ReadWrite keys that follow.
        /// </summary>
        public string IviNetPropertySyntaxVisualBasicNoParam
        {
            get { return GetTextResource("IviNetPropertySyntaxVisualBasicNoParam"); }
        }

        public string IviNetPropertySyntaxVisualBasicWithParams
        {
            get { return GetTextResource("IviNetPropertySyntaxVisualBasicWithParams"); }
        }

        /// <summary>
        /// Three access keys, one each for ReadOnly, WriteOnly and ReadWrite. Which one applies is
        /// decided outside this class.
        /// </summary>
        public string IviNetPropertySyntaxVisualBasicAccessReadOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxVisualBasicAccessReadOnly"); }
        }

        public string IviNetPropertySyntaxVisualBasicAccessWriteOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxVisualBasicAccessWriteOnly"); }
        }

        public string IviNetPropertySyntaxVisualBasicAccessReadWrite
        {
            get { return GetTextResource("IviNetPropertySyntaxVisualBasicAccessReadWrite"); }
        }

        /// <summary>
        /// C# property syntax has more forms than Visual Basic: NoParam, WithParams, GetterSetter
        /// and Indexer keys, each returned unchanged.
        /// </summary>
        public string IviNetPropertySyntaxCSharpNoParam
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpNoParam"); }
        }

        public string IviNetPropertySyntaxCSharpWithParams
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpWithParams"); }
        }

        public string IviNetPropertySyntaxCSharpGetterSetter
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpGetterSetter"); }
        }

        public string IviNetPropertySyntaxCSharpIndexer
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexer"); }
        }

        /// <summary>
        /// The indexer access keys are a separate ReadOnly, WriteOnly and ReadWrite trio from the
        /// plain C# access keys below, so the two trios can hold different text.
        /// </summary>
        public string IviNetPropertySyntaxCSharpIndexerAccessReadOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexerAccessReadOnly"); }
        }

        public string IviNetPropertySyntaxCSharpIndexerAccessWriteOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexerAccessWriteOnly"); }
        }

        public string IviNetPropertySyntaxCSharpIndexerAccessReadWrite
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexerAccessReadWrite"); }
        }

        /// <summary>
        /// The indexer parameter has a First key and a plain key. This is a different naming
        /// pattern from the Entry and EntryLast keys used for method and property parameters.
        /// </summary>
        public string IviNetPropertySyntaxCSharpIndexerParameterFirst
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexerParameterFirst"); }
        }

        public string IviNetPropertySyntaxCSharpIndexerParameter
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpIndexerParameter"); }
        }

        /// <summary>
        /// The plain C# access trio is used apart from the indexer trio above. Both trios exist
        /// only for C#, while Visual Basic has a single trio.
        /// </summary>
        public string IviNetPropertySyntaxCSharpAccessReadOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpAccessReadOnly"); }
        }

        public string IviNetPropertySyntaxCSharpAccessWriteOnly
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpAccessWriteOnly"); }
        }

        public string IviNetPropertySyntaxCSharpAccessReadWrite
        {
            get { return GetTextResource("IviNetPropertySyntaxCSharpAccessReadWrite"); }
        }

        /// <summary>
        /// Keys from here on mostly drop the IviNet prefix and start with Common, Header, Footer
        /// and similar. They address entries stored under those shorter names through the same
        /// GetTextResource call.
        /// </summary>
        public string CommonDevLangsDropdown
        {
            get { return GetTextResource("CommonDevLangsDropdown"); }
        }

        public string CommonDevLangsMenu
        {
            get { return GetTextResource("CommonDevLangsMenu"); }
        }

        /// <summary>
        /// The shared SeeAlso key is separate from IviNetClassSeeAlsoBaseClass above, so each is
        /// looked up under its own name.
        /// </summary>
        public string CommonSeeAlso
        {
            get { return GetTextResource("CommonSeeAlso"); }
        }

        public string CommonIndexValue
        {
            get { return GetTextResource("CommonIndexValue"); }
        }

        /// <summary>
        /// Model keys are All and None, plus an Entry and an EntryLast key, following the same
        /// Entry and EntryLast naming as the parameter keys.
        /// </summary>
        public string CommonModelsAll
        {
            get { return GetTextResource("CommonModelsAll"); }
        }

        public string CommonModelsNone
        {
            get { return GetTextResource("CommonModelsNone"); }
        }

        public string CommonModelsEntry
        {
            get { return GetTextResource("CommonModelsEntry"); }
        }

        public string CommonModelsEntryLast
        {
            get { return GetTextResource("CommonModelsEntryLast"); }
        }

        /// <summary>
        /// There are six range-wording keys: MinAndMax, MinOrMax, Less, LessOrEqual, Greater and
        /// GreaterOrEqual. Each is returned as stored, with no numbers put in here.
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

        /// <summary>
        /// This single-parameter key is shared by all kinds. The per-kind list keys for methods,
        /// constructors, delegates and properties are declared above.
        /// </summary>
        public string CommonParameterDescription
        {
            get { return GetTextResource("CommonParameterDescription"); }
        }

        /// <summary>
        /// Style sheet script and CSS keys sit side by side and are returned as text, like every
        /// other key here.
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
        /// Type-parameter keys are a singular and a plural key. Unlike the method keys, no per-kind
        /// type-parameter key exists.
        /// </summary>
        public string CommonTypeParameterDescription
        {
            get { return GetTextResource("CommonTypeParameterDescription"); }
        }

        public string CommonTypeParameterDescriptions
        {
            get { return GetTextResource("CommonTypeParameterDescriptions"); }
        }

        /// <summary>
        /// The static keyword has one key each for C#, C++ and Visual Basic. Here C++ has an entry,
        /// even though the class and struct syntax keys cover only C# and Visual Basic.
        /// </summary>
        public string CommonSyntaxCSharpStaticKeyword
        {
            get { return GetTextResource("CommonSyntaxCSharpStaticKeyword"); }
        }

        public string CommonSyntaxCppStaticKeyword
        {
            get { return GetTextResource("CommonSyntaxCppStaticKeyword"); }
        }

        public string CommonSyntaxVisualBasicStaticKeyword
        {
            get { return GetTextResource("CommonSyntaxVisualBasicStaticKeyword"); }
        }

        /// <summary>
        /// Header and footer keys are HeaderTitle, Footer and FooterEmail. Each is separate, so
        /// changing one leaves the others as they are.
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
        /// This installation key carries IviC in its name. It is looked up with exactly that
        /// spelling, like every other key here.
        /// </summary>
        public string InstallationIviCFiles
        {
            get { return GetTextResource("InstallationIviCFiles"); }
        }

        /// <summary>
        /// Group capability list keys are one base entry key plus Supported and NotSupported
        /// variants. The supported flag is not evaluated here, so the caller must choose the key.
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
        /// Compliance name keys come in two forms, plain specific driver and custom specific
        /// driver. Each returns its own stored text.
        /// </summary>
        public string ComplianceNameIviNetSpecificDriver
        {
            get { return GetTextResource("ComplianceNameIviNetSpecificDriver"); }
        }

        public string ComplianceNameIviNetCustomSpecificDriver
        {
            get { return GetTextResource("ComplianceNameIviNetCustomSpecificDriver"); }
        }

        public string Definition
        {
            get { return GetTextResource("Definition"); }
        }

        /// <summary>
        /// Command reference keys: a main key, a values key, a value key, and FirstReference and
        /// NextReference keys. The latter follow the First and Next pattern of the base-interface
        /// keys.
        /// </summary>
        public string IviNetCommandReference
        {
            get { return GetTextResource("IviNetCommandReference"); }
        }

        public string IviNetCommandReferenceValues
        {
            get { return GetTextResource("IviNetCommandReferenceValues"); }
        }

        public string IviNetCommandReferenceValue
        {
            get { return GetTextResource("IviNetCommandReferenceValue"); }
        }

        public string IviNetCommandReferenceValueFirstReference
        {
            get { return GetTextResource("IviNetCommandReferenceValueFirstReference"); }
        }

        public string IviNetCommandReferenceValueNextReference
        {
            get { return GetTextResource("IviNetCommandReferenceValueNextReference"); }
        }

        /// <summary>
        /// Repeated-capability keys include one list-item key and a details table-row key for each
        /// of the IVI.NET and IVI-C styles.
        /// </summary>
        public string AccessingRepCapsRepCapListItem
        {
            get { return GetTextResource("AccessingRepCapsRepCapListItem"); }
        }

        public string IviNetAccessingRepCapsRepCapDetailsTableRow
        {
            get { return GetTextResource("IviNetAccessingRepCapsRepCapDetailsTableRow"); }
        }

        /// <summary>
        /// Only this key and InstallationIviCFiles start with the IviC prefix. Both go to
        /// GetTextResource in the same way as every other key.
        /// </summary>
        public string IviCAccessingRepCapsRepCapDetailsTableRow
        {
            get { return GetTextResource("IviCAccessingRepCapsRepCapDetailsTableRow"); }
        }

        /// <summary>
        /// Detail keys are a physical-name key and a Yes and a No key for the dynamic column. No
        /// boolean is mapped to text here.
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
        /// Style keys are Collection, Selector and Parameter for IviNet and the same three for
        /// IviC, six in all, each returned unchanged.
        /// </summary>
        public string AccessingRepCapsRepCapDetailsIviNetStyleCollection
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviNetStyleCollection"); }
        }

        public string AccessingRepCapsRepCapDetailsIviNetStyleSelector
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviNetStyleSelector"); }
        }

        public string AccessingRepCapsRepCapDetailsIviNetStyleParameter
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviNetStyleParameter"); }
        }

        public string AccessingRepCapsRepCapDetailsIviCStyleCollection
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleCollection"); }
        }

        public string AccessingRepCapsRepCapDetailsIviCStyleSelector
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleSelector"); }
        }

        public string AccessingRepCapsRepCapDetailsIviCStyleParameter
        {
            get { return GetTextResource("AccessingRepCapsRepCapDetailsIviCStyleParameter"); }
        }
    }
}
