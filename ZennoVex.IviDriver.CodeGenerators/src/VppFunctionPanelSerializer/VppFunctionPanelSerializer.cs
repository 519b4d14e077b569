/*
 * Reads and writes the items of a function panel sub file: attributes, classes, command functions,
 * value sets and the sub file header. Each item type except the header takes one item's text,
 * split into tokens by ParseItemText, and fills its fields in Load. Its Save writes it back as a
 * line starting with its level or item code. Classes own keyed collections of child attributes and
 * child classes, and adding to these sets the child's ParentClass; that parent chain drives the
 * depth written on save and the qualified names from GetFullName. Saving a class recurses through
 * its children in name order, attributes before subclasses. Attributes resolve their value set by
 * name from the parent file's ValueSets while loading, so those sets must be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
	#region Attribute

	/// <exclude/>
	public class FPSubAttribute :	FPSubItem
	{
		/// <summary>
		/// Level token as read by Load (12, 13 or 14); Save does not write it but derives the depth
		/// from the parent chain instead.
		/// </summary>
		protected int					m_level;
		/// <summary>
		/// Owning class, or null for an attribute at the top of the tree;
		/// FPSubAttributeCollection.Add sets it.
		/// </summary>
		protected FPSubClass			m_parentClass;
		protected string				m_constantName;
		protected FPSubAttributeVisaType m_visaType ;
		protected FPSubAttributeAccess	m_access;
		/// <summary>
		/// Set only when Load finds a value set name token; while null, Save writes an empty value
		/// set field.
		/// </summary>
		protected FPSubValueSet			m_valueSet;

		#region class functions (room)

		/// <summary>
		/// Starts with empty name and constant name and access Hidden until Load fills the fields
		/// from the text.
		/// </summary>
		internal FPSubAttribute(FunctionPanelSubFile parentFile) :
			this(parentFile, string.Empty, string.Empty, FPSubAttributeAccess.Hidden) {}

		/// <exclude />
		public FPSubAttribute(FunctionPanelSubFile parentFile, string name, string constantName,
		                      FPSubAttributeAccess access) : base(parentFile)
		{
			this.m_name = name;
			this.m_constantName = constantName;
			this.m_access = access;
		}

		#endregion

		#region class properties (room)

		internal int Level
		{
			get { return this.m_level; }
		}

		/// <exclude />
		public FPSubClass ParentClass
		{
			get { return this.m_parentClass; }
			set { this.m_parentClass = value; }
		}

		//depth method.
		int GetLevel()
		{
			// Depth counts the attribute itself plus every class above it: with no parent the
			// result is 1, inside a top-level class it is 2, inside that class's child class 3.
			return 1 + GetLevel(this.ParentClass);
		}
		int GetLevel(FPSubClass item)
		{
			// Ends the recursion at the top of the tree; each non-null class adds one.
			if (item == null) return 0;
			return 1 + GetLevel(item.ParentClass);
		}

		/// <exclude />
		public string ConstantName
		{
			get { return this.m_constantName; }
			set { this.m_constantName = value; }
		}

		/// <exclude />
		public FPSubAttributeVisaType VisaType
		{
			get { return this.m_visaType; }
			set { this.m_visaType = value; }
		}

		/// <exclude />
		public FPSubAttributeAccess Access
		{
			get { return this.m_access; }
			set { this.m_access = value; }
		}

		/// <exclude />
		public FPSubValueSet ValueSet
		{
			get { return this.m_valueSet; }
			set { this.m_valueSet = value; }
		}

		/// <exclude />
		public string GetFullName(string rootName)
		{
			// Builds the path from the inside out: for attribute Voltage in class Output whose
			// parent is Channel, the loop yields Output::Voltage, then Channel::Output::Voltage,
			// and a rootName of Driver gives Driver::Channel::Output::Voltage.
			string fullName = this.Name;

			FPSubClass theClass = this.ParentClass;
			while (theClass != null)
			{
				fullName = theClass.Name + "::" + fullName;
				theClass = theClass.ParentClass;
			}

			// A null or empty rootName adds no prefix, so the name starts at the outermost class.
			if (rootName != null && rootName != string.Empty)
			{
				fullName  = rootName + "::" + fullName;
			}

			return fullName;
		}

		#endregion

		#region class functions (house)

		/// <exclude />
		public override void Load(string itemText)
		{
			// Token layout: level, type (skipped), quoted name, constant name, data type, access,
			// then an optional value set name and/or a '*' comment. Text whose first token is not
			// 12, 13 or 14 leaves the object unchanged.
			string[] tokens = ParseItemText(itemText);

			int k = 0;
			if (tokens[k] == "12" || tokens[k] == "13" || tokens[k] == "14")
			{
				//level
				this.m_level = int.Parse(tokens[k]);
				k++;

				//type
				k++;

				//name
				string[] nameTokens = tokens[k++].Split(new char[] {'"'});
				// Splitting on quotes must give exactly three parts: "Voltage" gives empty,
				// Voltage, empty. An unquoted name or one with extra quotes is rejected.
				if (nameTokens.Length != 3)
				{
					throw new FPFormatException("Function panel file attribute name incorrectly specified.");
				}
				this.m_name = nameTokens[1];

				//constant name
				this.m_constantName = tokens[k++];

				//visa type
				switch(tokens[k])
				{
					case "ViChar": this.m_visaType = FPSubAttributeVisaType.ViChar; break;
					case "ViInt16": this.m_visaType = FPSubAttributeVisaType.ViInt16; break;
					case "ViInt32": this.m_visaType = FPSubAttributeVisaType.ViInt32; break;
					case "ViInt64": this.m_visaType = FPSubAttributeVisaType.ViInt64; break;
					case "ViReal32": this.m_visaType = FPSubAttributeVisaType.ViReal32; break;
					case "ViReal64": this.m_visaType = FPSubAttributeVisaType.ViReal64; break;
					case "ViBoolean": this.m_visaType = FPSubAttributeVisaType.ViBoolean; break;
					case "ViSession": this.m_visaType = FPSubAttributeVisaType.ViSession; break;
					case "ViString": this.m_visaType = FPSubAttributeVisaType.ViString; break;
					case "ViAddr": this.m_visaType = FPSubAttributeVisaType.ViAddr; break;
					// Any data type name outside the listed ones aborts the load, reporting the
					// offending token and the attribute's name.
					default:
						throw new FPFormatException(string.Format("Attribute '{0}' for '{1}' has an unexpected value.",
							tokens[k], this.Name));
				}
				k++;

				//access
				switch(tokens[k])
				{
					case "W": this.m_access = FPSubAttributeAccess.Settable; break;
					case "R": this.m_access = FPSubAttributeAccess.Gettable; break;
					// Both orders of the combined token map to SettableAndGettable; Save always
					// writes it back as R&W.
					case "W&R":
					case "R&W": this.m_access = FPSubAttributeAccess.SettableAndGettable; break;
					case "H": this.m_access = FPSubAttributeAccess.Hidden; break;
				}

				// Access sits at index 5, so ++k reads token 6. With 7 tokens that one is either a
				// comment or a value set name; with 8 it is the value set and the eighth is the
				// comment.
				if (tokens.Length >= 7)
				{
					//Comments or value set
					if (tokens[++k].StartsWith("*"))
					{
						//comments - read to the end
						this.m_helpText = tokens[k].Trim().Trim(new char[] {'"'}).Trim();
						return;
					}
					else
					{
						string valueSetName = tokens[k];
						// The lookup goes through the parent file's value sets by name, so they
						// must already be loaded; an unknown name is a format error rather than a
						// null ValueSet.
						this.m_valueSet = this.ParentFile.ValueSets[valueSetName];
						if (this.m_valueSet == null)
						{
							throw new FPFormatException(string.Format("Attribute '{0}' has an unknown value set '{1}'.",
								this.Name, valueSetName));
						}
					}

					if (tokens.Length == 8)
					{
						//Comments
						this.m_helpText = tokens[++k].Trim().Trim(new char[] {'"'}).Trim();
					}
				}
			}
		}

		/// <exclude/>
		public override void Save(TextWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Depth comes from the parent chain at save time, so moving an attribute to another
			// class changes the level written without touching m_level.
			int itemLevel = this.GetLevel();

			string accessName = string.Empty;
			switch(this.Access)
			{
				case FPSubAttributeAccess.Gettable:
					accessName = "R";
					break;
				case FPSubAttributeAccess.Settable:
					accessName = "W";
					break;
				case FPSubAttributeAccess.SettableAndGettable:
					accessName = "R&W";
					break;
				case FPSubAttributeAccess.Hidden:
					accessName = "H";
					break;
			}

			// An attribute with no value set writes an empty last field, and the line then ends in
			// a trailing space.
			string valueSetName = (this.ValueSet != null) ? this.ValueSet.Name : string.Empty;

			// For attribute Voltage with constant VOLT, type ViReal64, access R&W and no value set
			// at top level this writes 1 1 "Voltage" VOLT ViReal64 R&W followed by a space.
			writer.WriteLine("{0} 1 \"{1}\" {2} {3} {4} {5}", itemLevel, this.Name, this.ConstantName, this.VisaType, accessName, valueSetName);
			string formattedHelpText = FPHelpText.Format(this.HelpText);
			if (formattedHelpText != string.Empty)
			{
				// Line-break pairs become spaces first. Any lone '\n' left then starts a new
				// output line, and each line gets the '* ' prefix.
				formattedHelpText = formattedHelpText.Replace(Environment.NewLine, " ");
				foreach (string str in formattedHelpText.Split('\n'))
				{
					writer.WriteLine("* " + str);
				}
			}
		}
		#endregion
	}

	#endregion

	#region Attribute Collection

	/// <exclude/>
	[Serializable]
	public class FPSubAttributeCollection : OrderedHashtable
	{
		#region class member variables

		/// <summary>
		/// Owner given as ParentClass to each attribute passed through Add.
		/// </summary>
		protected FPSubClass m_parentClass;
		#endregion

		#region class functions

		internal FPSubAttributeCollection(FPSubClass parentClass) :
			base()
		{
			this.m_parentClass = parentClass;
		}

		#endregion

		#region class functions (Room)

			/// <summary>
			/// Attributes are keyed by ConstantName rather than Name, while the class and function
			/// collections key on Name.
			/// </summary>
			protected override object GetKey(object val)
			{
				return (val as FPSubAttribute).ConstantName;
			}

		#endregion

		#region class properties

		/// <exclude/>
		public FPSubAttribute this[int index]
		{
			get
			{
				// The 'as' cast yields null rather than throwing when the slot holds something
				// other than an FPSubAttribute.
				return this.List[index] as FPSubAttribute;
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <exclude/>
		public FPSubAttribute this[string name]
		{
			get
			{
				return base[name] as FPSubAttribute;
			}
			set
			{
				base[name] = value;
			}
		}

		/// <exclude/>
		public int Add(FPSubAttribute obj)
		{
			// Linking the parent here places the attribute in the tree, so its GetLevel and
			// GetFullName walk up through this collection's owning class.
			obj.ParentClass = this.ParentClass;
			return this.List.Add(obj);
		}

		/// <exclude/>
		public void Remove(FPSubAttribute obj)
		{
			this.List.Remove(obj);
		}

		/// <exclude/>
		public bool Contains(FPSubAttribute obj)
		{
			return this.List.Contains(obj);
		}

		/// <exclude/>
		public void Insert(int index, FPSubAttribute obj)
		{
			this.List.Insert(index, obj);
		}

		/// <exclude/>
		public FPSubClass ParentClass
		{
			get { return this.m_parentClass; }
		}

		/// <exclude/>
		public FPSubAttribute[] GetSortedList(IComparer comparer)
		{
			// Copies into a fresh ArrayList so the sort leaves the collection's own order
			// untouched; FPSubClass.Save uses this to write children by name.
			ArrayList newList = new ArrayList();
			foreach(FPSubAttribute item in this.List)
			{
				newList.Add(item);
			}
			newList.Sort(comparer);
			return newList.ToArray(typeof(FPSubAttribute)) as FPSubAttribute[];
		}

		#endregion
	}

	#endregion

	#region Attribute Comparer

	/// <exclude/>
	public class FPSubAttributeComparer : IComparer
	{
		#region IComparer Members

		/// <exclude/>
		public int Compare(object x, object y)
		{
			FPSubAttribute fpAttributeX = x as FPSubAttribute;
			FPSubAttribute fpAttributeY = y as FPSubAttribute;
			// Orders by Name with String.CompareTo, a culture-sensitive comparison; both arguments
			// must be attributes with non-null names.
			return fpAttributeX.Name.CompareTo(fpAttributeY.Name);
		}

		#endregion
	}

	#endregion

	#region Class

	/// <exclude/>
	public class FPSubClass : FPSubItem
	{
		#region class member variables (room) - paired with properties (house)

		/// <summary>
		/// Level token as read by Load; Save writes the depth from GetLevel instead.
		/// </summary>
		protected int m_level;
		protected FPSubClass m_parentClass;
		/// <summary>
		/// Both child collections are created with this class as owner, so Add on either one sets
		/// the child's ParentClass to this class.
		/// </summary>
		protected FPSubAttributeCollection m_childAttributes;
		protected FPSubClassCollection m_childClasses;

		#endregion

		#region class functions

		internal FPSubClass(FunctionPanelSubFile parentFile) :
			this(parentFile, string.Empty) {}

		/// <exclude/>
		public FPSubClass(FunctionPanelSubFile parentFile, string name)
			: base(parentFile)
		{
			this.m_name = name;
			// Both child collections are non-null right after construction, so callers can add
			// children at once.
			this.m_childAttributes = new FPSubAttributeCollection(this);
			this.m_childClasses = new FPSubClassCollection(this);
		}

		#endregion

		#region class properties (room) - paired with member variables (house)

		internal int Level
		{
			get { return this.m_level; }
		}

		/// <exclude/>
		public FPSubClass ParentClass
		{
			get { return this.m_parentClass; }
			set { this.m_parentClass = value; }
		}

		//depth method.
		int GetLevel()
		{
			// A class with no parent has depth 1 and its child classes depth 2. This equals the
			// depth of the class's own attributes, since an attribute directly in a top-level
			// class also gets 1 + 1 = 2.
			return 1 + GetLevel(this.ParentClass);
		}
		int GetLevel(FPSubClass item)
		{
			if (item == null) return 0;
			return 1 + GetLevel(item.ParentClass);
		}

		/// <exclude/>
		public FPSubAttributeCollection ChildAttributes
		{ get { return m_childAttributes; } }

		/// <exclude/>
		public FPSubClassCollection ChildClasses
		{ get { return m_childClasses; } }
		#endregion

		#region class functions (house)

		/// <exclude/>
		public override void Load(string itemText)
		{
			string[] tokens = ParseItemText(itemText);

			int k = 0;
			// Only level tokens 12 and 13 are accepted here, one fewer than attributes allow; any
			// other first token leaves the class unchanged.
			if (tokens[k] == "12" || tokens[k] == "13")
			{
				//level
				this.m_level = int.Parse(tokens[k]);
				k++;

				//type
				k++;

				//name
				string[] nameTokens = tokens[k++].Split(new char[] {'"'});
				// The name is the text between the first two quotes of the third token.
				this.m_name = nameTokens[1];

				//separate out help text
				int separatorIndex = this.m_name.IndexOf(Environment.NewLine);
				// A quoted name can carry help text after a line break: "Output\r\nSets the
				// output" yields name Output and help text Sets the output, and the +2 skips the
				// two-character break. A break at index 0 is ignored, and the whole text stays the
				// name.
				if (separatorIndex > 0)
				{
					this.m_helpText = this.m_name.Substring(separatorIndex + 2).Trim().Trim(new char[] {'"'}).Trim();
					this.m_name = this.m_name.Substring(0, separatorIndex);
				}
			}
		}

		/// <exclude/>
		public override void Save(TextWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// Same parent-chain depth as for attributes, not the loaded m_level.
			int itemLevel = this.GetLevel();

			//write out the class
			writer.WriteLine("{0} 1 \"{1}\"", itemLevel, this.Name);

			//write the help text
			string formattedHelpText = FPHelpText.Format(this.HelpText);
			// Help text goes out on its own line as formatted, without the '* ' prefix that
			// attributes add.
			if (formattedHelpText != string.Empty)
				writer.WriteLine(formattedHelpText);

			//write out any child attributes
			foreach(FPSubAttribute item in this.ChildAttributes.GetSortedList(new FPSubAttributeComparer()))
			{
				// Attributes come first, each after a blank line and sorted by Name, then child
				// classes, also by Name. Each child class writes its own subtree in turn, so the
				// output is depth-first.
				writer.WriteLine();
				item.Save(writer);
			}

			//write out any child classes
			foreach(FPSubClass item in this.ChildClasses.GetSortedList(new FPSubClassComparer()))
			{
				writer.WriteLine();
				item.Save(writer);
			}
		}

		#endregion
	}

	#endregion

	#region Class Collection

	/// <exclude/>
	[Serializable]
	public class FPSubClassCollection : OrderedHashtable
	{
		#region class member variables

		/// <summary>
		/// Owner given as ParentClass to each class passed through Add.
		/// </summary>
		protected FPSubClass m_parentClass;
		#endregion

		#region class functions

		internal FPSubClassCollection(FPSubClass parentClass) :
			base()
		{
			this.m_parentClass = parentClass;
		}

		#endregion

		#region class functions (Room)
		protected override object GetKey(object val)
		{
			// Sibling classes are told apart by Name alone.
			return (val as FPSubClass).Name;
		}

		#endregion

		#region class properties

		/// <exclude/>
		public FPSubClass this[int index]
		{
			get
			{
				return this.List[index] as FPSubClass;
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <exclude/>
		public FPSubClass this[string name]
		{
			get
			{
				return base[name] as FPSubClass;
			}
			set
			{
				base[name] = value;
			}
		}

		/// <exclude/>
		public int Add(FPSubClass obj)
		{
			// Setting the parent makes this child's depth, and the depth of everything under it,
			// one more than the collection owner's.
			obj.ParentClass = this.ParentClass;
			return this.List.Add(obj);
		}

		/// <exclude/>
		public void Remove(FPSubClass obj)
		{
			this.List.Remove(obj);
		}

		/// <exclude/>
		public bool Contains(FPSubClass obj)
		{
			return this.List.Contains(obj);
		}

		/// <exclude/>
		public void Insert(int index, FPSubClass obj)
		{
			this.List.Insert(index, obj);
		}

		/// <exclude/>
		public FPSubClass ParentClass
		{
			get { return this.m_parentClass; }
		}

		/// <exclude/>
		public FPSubClass[] GetSortedList(IComparer comparer)
		{
			// Same copy-then-sort as the attribute collection; the stored order is not changed.
			ArrayList newList = new ArrayList();
			foreach(FPSubClass item in this.List)
			{
				newList.Add(item);
			}
			newList.Sort(comparer);
			return newList.ToArray(typeof(FPSubClass)) as FPSubClass[];
		}

		#endregion
	}

	#endregion

	#region Class Comparer

	/// <exclude/>
	public class FPSubClassComparer : IComparer
	{
		#region IComparer Members

		/// <exclude/>
		public int Compare(object x, object y)
		{
			FPSubClass fpClassX = x as FPSubClass;
			FPSubClass fpClassY = y as FPSubClass;
			// Same Name ordering as FPSubAttributeComparer; both arguments must be classes with
			// non-null names.
			return fpClassX.Name.CompareTo(fpClassY.Name);
		}

		#endregion
	}

	#endregion

	#region Function

	/// <exclude/>
	public class FPSubFunction : FPSubItem
	{
		#region class member variables (room) - paired with properties (house)

		/// <summary>
		/// Attribute ID and value positions as read from the function line; Save writes them back
		/// unchanged.
		/// </summary>
		protected int m_attributeIDPosition;
		protected int m_attributeValuePosition;
		protected FPSubFunctionAccess m_access;
		protected FPSubAttributeVisaType m_visaType;

		#endregion

		#region class functions

		/// <summary>
		/// Starts as a Get of ViInt32 with both positions 0 until Load fills the fields.
		/// </summary>
		internal FPSubFunction(FunctionPanelSubFile parentFile) :
			this(parentFile, string.Empty, 0, 0, FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViInt32) {}

		/// <exclude/>
		public FPSubFunction(FunctionPanelSubFile parentFile, string name, int attrIdPos, int attrValuePos,
			FPSubFunctionAccess access, FPSubAttributeVisaType visaType) : base(parentFile)
		{
			this.m_name = name;
			this.m_attributeIDPosition = attrIdPos;
			this.m_attributeValuePosition = attrValuePos;
			this.m_access = access;
			this.m_visaType = visaType;
		}

		#endregion

		#region class properties (room) - paired with member variables (house)

		/// <exclude/>
		public int AttributeIDPosition
		{
			get { return this.m_attributeIDPosition; }
		}

		/// <exclude/>
		public int AttributeValuePosition
		{
			get { return this.m_attributeValuePosition; }
		}

		/// <exclude/>
		public FPSubFunctionAccess Access
		{
			get { return this.m_access; }
		}

		/// <exclude/>
		public FPSubAttributeVisaType VisaType
		{
			get { return this.m_visaType; }
		}

		#endregion

		#region class functions (house)

		/// <exclude/>
		public override void Load(string itemText)
		{
			string[] tokens = ParseItemText(itemText);
			// The length check runs before the item code check, so even text with another code
			// must have exactly seven tokens or Load throws.
			if (tokens.Length != 7)
			{
				throw new FPFormatException("Function panel file function incorrectly specified.");
			}

			// Positions are read with int.Parse, so a non-numeric position throws FormatException,
			// not FPFormatException.
			int k = 0;
			// For tokens 7 Name 2 3 1 W IviFPType_Int32 the result is ID position 2, value
			// position 3, access Set and type ViInt32. The fifth token is skipped, and Save always
			// writes 1 in its place.
			if (tokens[k] == "7")
			{
				//command
				k++;

				//name
				this.m_name = tokens[k++];

				//attribute id position
				this.m_attributeIDPosition = int.Parse(tokens[k++]);

				//attribute value position
				this.m_attributeValuePosition = int.Parse(tokens[k++]);

				//unknown value
				k++;

				//access specifier
				if (tokens[k] != "W" && tokens[k] != "R")
				{
					throw new FPFormatException(string.Format("Command function '{1}' has an unknown access specification '{0}'.",
						tokens[k], this.Name));
				}
				// Only W and R get past the check above; W maps to Set and R to Get.
				this.m_access = (tokens[k++] == "W") ? FPSubFunctionAccess.Set : FPSubFunctionAccess.Get;

				//data type
				switch (tokens[k])
				{
					// The function type list has no Char or Addr entries, so those types are
					// rejected in command functions.
					case "IviFPType_Int16": this.m_visaType = FPSubAttributeVisaType.ViInt16; break;
					case "IviFPType_Int32": this.m_visaType = FPSubAttributeVisaType.ViInt32; break;
					case "IviFPType_Int64": this.m_visaType = FPSubAttributeVisaType.ViInt64; break;
					case "IviFPType_Real32": this.m_visaType = FPSubAttributeVisaType.ViReal32; break;
					case "IviFPType_Real64": this.m_visaType = FPSubAttributeVisaType.ViReal64; break;
					case "IviFPType_Boolean": this.m_visaType = FPSubAttributeVisaType.ViBoolean; break;
					case "IviFPType_Session": this.m_visaType = FPSubAttributeVisaType.ViSession; break;
					case "IviFPType_String": this.m_visaType = FPSubAttributeVisaType.ViString; break;
					default:
						throw new FPFormatException(string.Format("Command function '{1}' has an unknown data type specification '{0}'.",
							tokens[k], this.Name));
				}
			}
		}

		/// <exclude/>
		public override void Save(TextWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			//access
			string access = string.Empty;
			// Maps back to the tokens Load accepts: Get to R, Set to W.
			switch (this.Access)
			{
				case FPSubFunctionAccess.Get:
					access = "R";
					break;
				case FPSubFunctionAccess.Set:
					access = "W";
					break;
			}

			//write out command function; the data type goes without its "Vi", e.g. IviFPType_Int32 as Load reads it
			writer.WriteLine("7 \"{0}\" {1} {2} 1 {3} IviFPType_{4}",
				this.Name, this.AttributeIDPosition, this.AttributeValuePosition, access, this.VisaType.ToString().Substring(2));
		}

		#endregion
	}

	#endregion

	#region Function Collection

	/// <exclude/>
	[Serializable]
	public class FPSubFunctionCollection : OrderedHashtable
	{
		#region class functions

		/// <summary>
		/// Not tied to a class; functions sit directly in their collection.
		/// </summary>
		internal FPSubFunctionCollection() :
			base()
		{
		}

		#endregion

		#region class functions (Room)

		/// <summary>
		/// Functions are keyed by Name.
		/// </summary>
		protected override object GetKey(object val)
		{
			return (val as FPSubFunction).Name;
		}

		#endregion

		#region class properties

		/// <exclude/>
		public FPSubFunction this[int index]
		{
			get
			{
				return this.List[index] as FPSubFunction;
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <exclude/>
		public FPSubFunction this[string name]
		{
			get
			{
				return base[name] as FPSubFunction;
			}
			set
			{
				base[name] = value;
			}
		}

		/// <exclude/>
		public int Add(FPSubFunction obj)
		{
			// FPSubFunction has no parent link, so Add only appends.
			return this.List.Add(obj);
		}

		/// <exclude/>
		public void Remove(FPSubFunction obj)
		{
			this.List.Remove(obj);
		}

		/// <exclude/>
		public bool Contains(FPSubFunction obj)
		{
			return this.List.Contains(obj);
		}

		/// <exclude/>
		public void Insert(int index, FPSubFunction obj)
		{
			this.List.Insert(index, obj);
		}

		#endregion
	}

	#endregion

	#region Header

	/// <exclude/>
	public class FPSubHeader
	{
		#region class member variables (room) - paired with properties (house)

		protected FunctionPanelSubFile m_parentSubFile;
		protected FPSubFileType m_subFileType;
		protected int m_version;

		#endregion

		#region class functions

		internal FPSubHeader(FunctionPanelSubFile parentSubFile)
		{
			this.m_parentSubFile = parentSubFile;
			// Type and version hold Unknown and 0 until Load finds their entries.
			this.m_subFileType = FPSubFileType.Unknown;
			this.m_version = 0;
		}

		#endregion

		#region class properties (room) - paired with member variables (house)

		/// <exclude/>
		public FunctionPanelSubFile ParentFile
		{
			get { return this.m_parentSubFile; }
		}

		/// <exclude/>
		public FPSubFileType SubFileType
		{
			get { return this.m_subFileType; }
		}

		/// <exclude/>
		public int Version
		{
			get { return this.m_version; }
		}

		#endregion

		#region class functions (house)

		/// <summary>
		/// Reads forward in three passes on the same reader: to the line HVI_Sub_File_Header, then
		/// to the Sub_File_Type entry, then to the Sub_File_Version entry. Type must come before
		/// version, because lines passed while looking for one are not read again. Reaching end of
		/// input in any pass throws FPFormatException.
		/// </summary>
		internal void Load(TextReader reader)
		{
			bool loaded = false;

			//section
			string itemText;
			while ((itemText = reader.ReadLine()) != null)
			{
				loaded = itemText == "HVI_Sub_File_Header";
				if (loaded)
					break;
			}
			if (!loaded)
				throw new FPFormatException("Function panel sub file did not contain a valid header section.");

			//type
			loaded = false;
			while ((itemText = reader.ReadLine()) != null)
			{
				string[] tokens = itemText.TrimEnd().Split();
				// Candidate lines start with a token beginning with 'n'. The key=value pair must
				// be one token without spaces: the second token when there are exactly two,
				// otherwise the third.
				if (tokens.Length >= 2 && tokens[0][0] == 'n')
				{
					string remainder = (tokens.Length == 2) ? tokens[1] : tokens[2];
					loaded = remainder.StartsWith("Sub_File_Type");
					if (loaded)
					{
						tokens = remainder.Split('=');
						// Splitting Sub_File_Type="X" on '=' leaves "X". Spaces and quotes are
						// trimmed, then Enum.Parse maps the text case-sensitively to FPSubFileType
						// and throws ArgumentException for a name the enum lacks.
						this.m_subFileType = (FPSubFileType)System.Enum.Parse(typeof(FPSubFileType),
							tokens[1].Trim().Trim(new char[]{'"'}));
						break;
					}
				}
			}
			if (!loaded)
				throw new FPFormatException("Function panel sub file did not contain a valid header section.");

			//version
			loaded = false;
			while ((itemText = reader.ReadLine()) != null)
			{
				string[] tokens = itemText.TrimEnd().Split();
				if (tokens.Length >= 2 && tokens[0][0] == 'n')
				{
					string remainder = (tokens.Length == 2) ? tokens[1] : tokens[2];
					loaded = remainder.StartsWith("Sub_File_Version");
					if (loaded)
					{
						tokens = remainder.Split('=');
						// int.Parse throws FormatException if the trimmed version text is not a
						// whole number.
						this.m_version = int.Parse(tokens[1].Trim().Trim(new char[]{'"'}));
						break;
					}
				}
			}
			if (!loaded)
				throw new FPFormatException("Function panel sub file did not contain a valid header section.");
		}

		#endregion
	}

	#endregion

	#region ValueSet

	/// <exclude/>
	public class FPSubValueSet : FPSubItem
	{
		#region class member variables (room) - paired with properties (house)

		/// <summary>
		/// Integer unless Load finds a data type token.
		/// </summary>
		protected FPSubValueSetDataType m_dataType;
		protected FPSubValueSetConstantValueCollection m_values;
		/// <summary>
		/// Turned on once any constant name has a 0x or 0X prefix, and it stays on for the whole
		/// set.
		/// </summary>
		protected bool m_hexModeOn;

		#endregion

		#region class functions

		internal FPSubValueSet(FunctionPanelSubFile parentFile) :
			this(parentFile, string.Empty) {}

		/// <exclude/>
		public FPSubValueSet(FunctionPanelSubFile parentFile, string name) :
			base(parentFile)
		{
			this.m_name = name;
			this.m_dataType = FPSubValueSetDataType.Integer;
			this.m_values = new FPSubValueSetConstantValueCollection();
			this.m_hexModeOn = false;
		}

		#endregion

		#region class properties (room) - paired with member variables (house)

		/// <exclude/>
		public FPSubValueSetDataType DataType
		{
			get { return this.m_dataType; }
		}

		/// <exclude/>
		public FPSubValueSetConstantValueCollection Values { get { return m_values; } }

		/// <exclude/>
		public bool HexModeOn
		{
			get { return this.m_hexModeOn; }
		}

		#endregion

		#region class functions (house)

		/// <exclude/>
		public override void Load(string itemText)
		{
			string[] items = ParseItemText(itemText);

			int k = 0;
			// Layout: code 23 and the set name, then an optional Sub_File_Type token holding INT,
			// DBL or STR in quotes. Pairs of constant name and parenthesised range follow, each
			// optionally trailed by a '*' help token.
			if (items[k] == "23")
			{
				//value set name
				k++;
				// The set name is taken as the raw token; attributes look the set up in
				// ParentFile.ValueSets by the name token they carry.
				this.m_name = items[k];

				//data type
				if (items[k+1].StartsWith("Sub_File_Type"))
				{
					k++;
					string[] dataTypeTokens = items[k].Split(new char[] {'"'});
					// The data type token must hold exactly one quoted word: Sub_File_Type = "DBL"
					// splits into three parts with DBL in the middle.
					if (dataTypeTokens.Length != 3)
					{
						throw new FPFormatException(
							string.Format("Function panel file value set '{0}' data type incorrectly specified.", this.Name));
					}
					switch(dataTypeTokens[1])
					{
						case "INT":
							this.m_dataType = FPSubValueSetDataType.Integer;
							break;
						case "DBL":
							this.m_dataType = FPSubValueSetDataType.Double;
							break;
						case "STR":
							this.m_dataType = FPSubValueSetDataType.String;
							break;
						default:
							throw new FPFormatException(
								string.Format("Function panel file value set '{0}' data type incorrectly specified.", this.Name));
					}
				}

				//constants
				while (k < items.Length - 1)
				{
					// Each pass uses a name and its range token, plus a help token when the next
					// one starts with '*'. For 0x10 (16) the stored name is 10, the range 16, and
					// HexModeOn becomes true.
					k++;
					string constName = items[k];
					if (constName.StartsWith("0x") || constName.StartsWith("0X"))
					{
						constName = constName.Substring(2);
						this.m_hexModeOn = true;
					}

					k++;
					// Splitting on both parentheses must give exactly three parts: (16) gives
					// empty, 16, empty; missing or extra parentheses throw.
					string[] ranges = items[k].Split(new char[] {'(', ')'});
					if (ranges.Length != 3)
					{
						throw new FPFormatException(
							string.Format("Function panel file value set '{0}' constant '{1}' incorrectly specified.", this.Name, constName));
					}
					string constRange = ranges[1];

					string helpText = string.Empty;
					// The bounds test lets the last constant go without a help token; the '*'
					// stays in the help text.
					if(k + 1 < items.Length && items[k+1].StartsWith("*"))
					{
						k++;
						helpText = items[k].Trim().Trim(new char[] {'"'}).Trim();
					}
					// A repeated constant name keeps the first definition; later ones, their help
					// text included, are dropped.
					if (!this.Values.ContainsKey(constName))
					{
						this.Values.Add(new FPSubValueSetConstantValue(constName, constRange, helpText, this));
					}
				}
			}
		}

		/// <exclude/>
		public override void Save(TextWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// An empty set writes nothing, not even its header line, so it does not appear in the
			// output.
			if (this.Values.Count == 0)
			{
				return;
			}

			//data type
			string dataType = string.Empty;
			switch(this.DataType)
			{
				case FPSubValueSetDataType.Double:
					dataType = "DBL";
					break;
				case FPSubValueSetDataType.Integer:
					dataType = "INT";
					break;
				case FPSubValueSetDataType.String:
					dataType = "STR";
					break;
			}

			// The header carries the type in quotes, e.g. 23 "Modes" Sub_File_Type = "INT". Each
			// constant then writes itself, followed by an empty line.
			writer.WriteLine("23 \"{0}\" Sub_File_Type = \"{1}\"", this.Name, dataType);

			foreach(FPSubValueSetConstantValue val in this.Values)
			{
				val.Save(writer);
				writer.WriteLine();
			}
		}

		#endregion
	}

	#endregion
}
