using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

/// <summary>
/// Holds the full names of the driver types that DriverTypeLocator looks up. Each name is
/// RootNamespace plus a decoded suffix, so every entry already starts with the root namespace.
/// </summary>
internal class TypeNameTable
{
	/// <summary>
	/// Prefix shared by every other name in this table. It must be assigned before them, because
	/// each of them reads it while being built.
	/// </summary>
	internal static readonly string RootNamespace;

	internal static readonly string TypeNameB;

	internal static readonly string TypeNameC;

	internal static readonly string TypeNameD;

	internal static readonly string TypeNameE;

	internal static readonly string TypeNameF;

	internal static readonly string TypeNameG;

	internal static readonly string TypeNameH;

	internal static readonly string TypeNameI;

	internal static readonly string TypeNameJ;

	internal static readonly string TypeNameK;

	internal static readonly string TypeNameL;

	internal static readonly string TypeNameM;

	internal static readonly string TypeNameN;

	internal static readonly string TypeNameO;

	internal static readonly string TypeNameP;

	internal static readonly string TypeNameQ;

	internal static readonly string TypeNameR;

	internal static readonly string TypeNameS;

	internal static readonly string TypeNameT;

	internal static readonly string TypeNameU;

	internal static readonly string TypeNameV;

	internal static readonly string TypeNameW;

	internal static readonly string TypeNameX;

	internal static readonly string TypeNameY;

	internal static readonly string TypeNameZ;

	internal static readonly string TypeNameUpperA;

	internal static readonly string TypeNameUpperB;

	internal static readonly string TypeNameUpperC;

	internal static readonly string TypeNameUpperD;

	internal static readonly string TypeNameUpperE;

	internal static readonly string TypeNameUpperF;

	internal static readonly string TypeNameUpperG;

	internal static readonly string TypeNameUpperH;

	internal static readonly string TypeNameUpperI;

	/// <summary>
	/// No instance state; the class is only used through its static fields.
	/// </summary>
	public TypeNameTable()
	{
	}

	/// <summary>
	/// Runs once, before the first access to any field. If StringDecoder.Decode throws here, the
	/// class fails with TypeInitializationException and stays unusable for the rest of the process.
	/// </summary>
	static TypeNameTable()
	{
		// Must stay first. Moving any of the lines below above it would concatenate with a null
		// prefix, and the resulting names would no longer start with the root namespace.
		TypeNameTable.RootNamespace = StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒷᓒᓖᓋᓞᓜ");
		// Every suffix is appended directly to the root, so the separator between namespace and
		// type name comes from the decoded suffix itself. A suffix without it would fuse two
		// identifiers into one name.
		TypeNameTable.TypeNameB = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒲᒭᓛᓒᓟᓎᓛᒷᓘᓍᓎ");
		TypeNameTable.TypeNameC = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒷᓘᓍᓎ");
		TypeNameTable.TypeNameD = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛ");
		TypeNameTable.TypeNameE = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒔᒬᓊᓌᓑᓎ");
		TypeNameTable.TypeNameF = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒬᓘᓎᓛᓌᓒᓘᓗᒼᓝᓢᓕᓎ");
		TypeNameTable.TypeNameG = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓒᓖᓋᓞᓜᒬᓘᓖᓙᓒᓕᓎᓛᒶᓘᓍᓒᓏᓒᓎᓍᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameH = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓒᓖᓋᓞᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameI = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒶᓎᓖᓋᓎᓛᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameJ = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒹᓛᓘᓙᓎᓛᓝᓢᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameK = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒶᓎᓝᓑᓘᓍᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameL = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒮᓟᓎᓗᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameM = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᒶᓒᓗᒶᓊᓡᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameN = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᒭᓒᓜᓌᓛᓎᓝᓎᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameO = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᒼᓝᓛᓒᓗᓐᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameP = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓞᓕᓕᒪᓕᓕᓘᓠᓎᓍᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameQ = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameR = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒬᓊᓌᓑᓎᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameS = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒶᓘᓍᓎᓕᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameT = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒯᓊᓖᓒᓕᓒᓎᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameU = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒮᓛᓛᓘᓛᒼᓎᓛᓟᓒᓌᓎ");
		TypeNameTable.TypeNameV = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒼᓎᓜᓜᓒᓘᓗᒲᓗᓏᓘ");
		TypeNameTable.TypeNameW = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒲᓗᓒᓝᒸᓙᓝᓒᓘᓗᓜ");
		// Several names may share a nested path under the root. Lookups compare the whole string,
		// so the names only have to be exact, not unique by suffix.
		TypeNameTable.TypeNameX = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓒᓖᓋᓞᓜᒬᓘᓍᓎᓀᓎᓊᓟᓎᓛᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameY = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒷᓒᓖᓋᓞᓜᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameZ = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒻᓎᓙᒬᓊᓙ");
		TypeNameTable.TypeNameUpperA = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒹᓑᓢᓜᓒᓌᓊᓕᒷᓊᓖᓎᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperB = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒻᓎᓙᓎᓊᓝᓎᓍᒬᓊᓙᓊᓋᓒᓕᓒᓝᓢᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperC = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒱᓊᓛᓍᓠᓊᓛᓎᒪᓜᓜᓎᓝᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperD = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒭᓛᓒᓟᓎᓛᒼᓎᓜᓜᓒᓘᓗᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperE = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒵᓘᓐᓒᓌᓊᓕᒷᓊᓖᓎᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperF = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒬᓘᓗᓏᓒᓐᓞᓛᓊᓋᓕᓎᒲᓗᓒᓝᓒᓊᓕᒼᓎᓝᓝᓒᓗᓐᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperG = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒼᓞᓙᓙᓘᓛᓝᓎᓍᒲᓗᓜᓝᓛᓞᓖᓎᓗᓝᒬᓕᓊᓜᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperH = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒼᓒᓖᓞᓕᓊᓝᓒᓘᓗᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
		TypeNameTable.TypeNameUpperI = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗᒲᓗᓟᓊᓕᓒᓍᓊᓝᓎᒬᓊᓌᓑᓎᒮᓗᓝᓛᓒᓎᓜᒪᓝᓝᓛᓒᓋᓞᓝᓎ");
	}
}
