/*
 * Resolves a fixed set of type definitions from a driver assembly by full name, once, in the
 * constructor, and keeps them in read-only properties for later checks. The names come from
 * TypeNameTable. Each name has '+' turned into '.', and the root namespace is added in front when
 * it is missing. The lookup then matches on the TypeHelper name. Twelve types are searched among
 * all of the assembly's types. The rest are searched only among types assignment-compatible with
 * KnownType07, so KnownType07 must be set before that second group runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;

/// <summary>
/// Locates the well-known driver types within a driver assembly.
/// </summary>
internal class KnownTypeRegistry
{
	/// <summary>
	/// Initializes a new instance of the <see cref="KnownTypeRegistry"/> class.
	/// </summary>
	/// <param name="driverAssembly">The driver assembly to search.</param>
	internal KnownTypeRegistry(IAssembly driverAssembly) {
		// Kept as a lazy sequence, so every FindType call below enumerates the assembly's types
		// again.
		IEnumerable<INamedTypeDefinition> allTypes = driverAssembly.GetAllTypes();

		// Each lookup yields null when no type has the qualified name, and the constructor does
		// not check for that.
		this.KnownType01 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameB));
		this.KnownType02 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameC));
		this.KnownType03 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameD));
		this.KnownType04 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameE));
		this.KnownType05 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameF));
		this.KnownType06 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameG));
		this.KnownType07 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameH));
		this.KnownType20 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameU));
		this.KnownType21 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameV));
		this.KnownType22 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameW));
		this.KnownType23 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameX));
		this.KnownType25 = this.FindType(allTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameZ));

		IEnumerable<INamedTypeDefinition> derivedTypes = allTypes.Where(t => this.IsAssignableToKnownType07(t));

		// Restricting to KnownType07-compatible types means a type with the right name but outside
		// that hierarchy is not matched, and the property stays null.
		this.KnownType08 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameI));
		this.KnownType09 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameJ));
		this.KnownType10 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameK));
		this.KnownType11 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameL));
		this.KnownType12 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameM));
		this.KnownType13 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameN));
		this.KnownType14 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameO));
		this.KnownType15 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameP));
		this.KnownType16 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameQ));
		this.KnownType17 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameR));
		this.KnownType18 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameS));
		// TypeNameT is used as given, so any '+' in it is kept, unlike every other lookup here.
		this.KnownType19 = this.FindType(derivedTypes, TypeNameTable.TypeNameT);
		this.KnownType24 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameY));
		this.KnownType26 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperA));
		this.KnownType27 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperB));
		this.KnownType28 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperC));
		this.KnownType29 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperD));
		this.KnownType30 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperE));
		this.KnownType31 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperF));
		this.KnownType32 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperG));
		this.KnownType33 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperH));
		this.KnownType34 = this.FindType(derivedTypes, NormalizeNestedTypeName(TypeNameTable.TypeNameUpperI));
	}

	/// <summary>
	/// Set only in the constructor; any of these may be null if its name was not found.
	/// </summary>
	internal ITypeDefinition KnownType01 { get; private set; }
	internal ITypeDefinition KnownType02 { get; private set; }
	internal ITypeDefinition KnownType03 { get; private set; }
	internal ITypeDefinition KnownType04 { get; private set; }
	internal ITypeDefinition KnownType05 { get; private set; }
	internal ITypeDefinition KnownType06 { get; private set; }
	internal ITypeDefinition KnownType07 { get; private set; }
	internal ITypeDefinition KnownType08 { get; private set; }
	internal ITypeDefinition KnownType09 { get; private set; }
	internal ITypeDefinition KnownType10 { get; private set; }
	internal ITypeDefinition KnownType11 { get; private set; }
	internal ITypeDefinition KnownType12 { get; private set; }
	internal ITypeDefinition KnownType13 { get; private set; }
	internal ITypeDefinition KnownType14 { get; private set; }
	internal ITypeDefinition KnownType15 { get; private set; }
	internal ITypeDefinition KnownType16 { get; private set; }
	internal ITypeDefinition KnownType17 { get; private set; }
	internal ITypeDefinition KnownType18 { get; private set; }
	internal ITypeDefinition KnownType19 { get; private set; }
	internal ITypeDefinition KnownType20 { get; private set; }
	internal ITypeDefinition KnownType21 { get; private set; }
	internal ITypeDefinition KnownType22 { get; private set; }
	internal ITypeDefinition KnownType23 { get; private set; }
	internal ITypeDefinition KnownType24 { get; private set; }
	internal ITypeDefinition KnownType25 { get; private set; }
	internal ITypeDefinition KnownType26 { get; private set; }
	internal ITypeDefinition KnownType27 { get; private set; }
	internal ITypeDefinition KnownType28 { get; private set; }
	internal ITypeDefinition KnownType29 { get; private set; }
	internal ITypeDefinition KnownType30 { get; private set; }
	internal ITypeDefinition KnownType31 { get; private set; }
	internal ITypeDefinition KnownType32 { get; private set; }
	internal ITypeDefinition KnownType33 { get; private set; }
	internal ITypeDefinition KnownType34 { get; private set; }

	/// <summary>
	/// Converts a reflection-style nested type name into the dotted form.
	/// </summary>
	private static string NormalizeNestedTypeName(string typeName) {
		// Example: "Outer+Inner" becomes "Outer.Inner"; a name without '+' comes back unchanged.
		return typeName.Replace('+', '.');
	}

	internal bool IsAssignableToKnownType07(ITypeDefinition type) {
		// Delegates to the CCI assignment-compatibility check against the resolved KnownType07;
		// the false argument is passed through as is.
		return TypeHelper.TypesAreAssignmentCompatible(type, this.KnownType07, false);
	}

	internal bool IsNonInterfaceAssignableToKnownType01(ITypeDefinition type) {
		// The interface test runs first and short-circuits, so interfaces are rejected even when
		// they would be compatible.
		return !type.IsInterface && TypeHelper.TypesAreAssignmentCompatible(type, this.KnownType01, false);
	}

	internal bool IsAssignableToKnownType02(ITypeDefinition type) {
		return TypeHelper.TypesAreAssignmentCompatible(type, this.KnownType02, false);
	}

	internal bool IsAssignableToKnownType03(ITypeDefinition type) {
		return TypeHelper.TypesAreAssignmentCompatible(type, this.KnownType03, false);
	}

	/// <summary>
	/// Finds the type with the specified name, qualifying it with the root namespace if needed.
	/// </summary>
	private ITypeDefinition FindType(IEnumerable<ITypeDefinition> types, string name) {
		// Names that already begin with the root namespace are left alone, which avoids prefixing
		// them twice.
		string typeName = name;
		if (!typeName.StartsWith(TypeNameTable.RootNamespace)) {
			// Other names get the root namespace and a decoded string placed in front. For
			// example, a name N becomes RootNamespace + decoded + N.
			typeName = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗ") + typeName;
		}
		// Compares with ordinal string equality against each candidate's TypeHelper name. It
		// returns the first match in enumeration order, so with duplicate names the earlier type
		// wins, and it returns null when nothing matches.
		return types.Where(t => TypeHelper.GetTypeName(t) == typeName).FirstOrDefault();
	}
}
