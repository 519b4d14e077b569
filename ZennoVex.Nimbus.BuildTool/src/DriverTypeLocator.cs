using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Resolves the table's type names against one loaded driver assembly, once, at construction. A
/// type that is not found leaves its field null rather than failing, so every getter may return
/// null and callers must check.
/// </summary>
internal class DriverTypeLocator
{
	private Type firstResolvedType;

	private Type secondResolvedType;

	private Type thirdResolvedType;

	private Type fourthResolvedType;

	private Type fifthResolvedType;

	private Type sixthResolvedType;

	private Type seventhResolvedType;

	private Type eighthResolvedType;

	private Type ninthResolvedType;

	private Type tenthResolvedType;

	private Type eleventhResolvedType;

	private Type twelfthResolvedType;

	private Type thirteenthResolvedType;

	private Type fourteenthResolvedType;

	private Type fifteenthResolvedType;

	private Type sixteenthResolvedType;

	private Type seventeenthResolvedType;

	private Type eighteenthResolvedType;

	private Type nineteenthResolvedType;

	private Type twentiethResolvedType;

	private Type twentyFirstResolvedType;

	private Type twentySecondResolvedType;

	private Type twentyThirdResolvedType;

	private Type twentyFourthResolvedType;

	private Type twentyFifthResolvedType;

	private Type twentySixthResolvedType;

	private Type twentySeventhResolvedType;

	private Type twentyEighthResolvedType;

	private Type twentyNinthResolvedType;

	private Type thirtiethResolvedType;

	private Type thirtyFirstResolvedType;

	private Type thirtySecondResolvedType;

	private Type thirtyThirdResolvedType;

	private Type thirtyFourthResolvedType;

	/// <summary>
	/// The first group is searched in the whole assembly. The second group only counts a type if it
	/// also passes IsSeventhTypeCompatible, so a same-named type that does not derive from or
	/// implement the seventh type resolves to null.
	/// </summary>
	internal DriverTypeLocator(Assembly driverAssembly)
	{
		// GetTypes loads every type in the assembly. If any type cannot be loaded, it throws
		// ReflectionTypeLoadException and no field is set.
		Type[] allTypes = driverAssembly.GetTypes();
		this.SetFirstResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameB));
		this.SetSecondResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameC));
		this.SetThirdResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameD));
		this.SetFourthResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameE));
		this.SetFifthResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameF));
		this.SetSixthResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameG));
		// Must be resolved before the filtered query below is enumerated, because that filter
		// calls IsAssignableFrom on this type.
		this.SetSeventhResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameH));
		this.SetTwentiethResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameU));
		this.SetTwentyFirstResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameV));
		this.SetTwentySecondResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameW));
		this.SetTwentyThirdResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameX));
		this.SetTwentyFifthResolvedType(this.FindType(allTypes, TypeNameTable.TypeNameZ));
		// Deferred LINQ query: nothing runs here. It is re-evaluated over the full array on each
		// FindType call below. If the seventh type was not found, the first enumeration, at line
		// 222, throws NullReferenceException from inside the filter.
		IEnumerable<Type> types = 
			from t in allTypes
			where this.MatchesSeventhType(t)
			select t;
		this.SetEighthResolvedType(this.FindType(types, TypeNameTable.TypeNameI));
		this.SetNinthResolvedType(this.FindType(types, TypeNameTable.TypeNameJ));
		this.SetTenthResolvedType(this.FindType(types, TypeNameTable.TypeNameK));
		this.SetEleventhResolvedType(this.FindType(types, TypeNameTable.TypeNameL));
		this.SetTwelfthResolvedType(this.FindType(types, TypeNameTable.TypeNameM));
		this.SetThirteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameN));
		this.SetFourteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameO));
		this.SetFifteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameP));
		this.SetSixteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameQ));
		this.SetSeventeenthResolvedType(this.FindType(types, TypeNameTable.TypeNameR));
		this.SetEighteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameS));
		this.SetNineteenthResolvedType(this.FindType(types, TypeNameTable.TypeNameT));
		this.SetTwentyFourthResolvedType(this.FindType(types, TypeNameTable.TypeNameY));
		this.SetTwentySixthResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperA));
		this.SetTwentySeventhResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperB));
		this.SetTwentyEighthResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperC));
		this.SetTwentyNinthResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperD));
		this.SetThirtiethResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperE));
		this.SetThirtyFirstResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperF));
		this.SetThirtySecondResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperG));
		this.SetThirtyThirdResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperH));
		this.SetThirtyFourthResolvedType(this.FindType(types, TypeNameTable.TypeNameUpperI));
	}

	/// <summary>
	/// True for the seventh type itself, for any class derived from it, and for implementers if it
	/// is an interface. It throws NullReferenceException when the seventh type was not found. A
	/// null argument returns false.
	/// </summary>
	internal bool IsSeventhTypeCompatible(Type t)
	{
		return this.SeventhResolvedType().IsAssignableFrom(t);
	}

	/// <summary>
	/// Same rules as IsSeventhTypeCompatible, applied to the second resolved type. It throws if
	/// that type was not found in the assembly.
	/// </summary>
	internal bool IsSecondTypeCompatible(Type t)
	{
		return this.SecondResolvedType().IsAssignableFrom(t);
	}

	/// <summary>
	/// Same rules as IsSeventhTypeCompatible, applied to the third resolved type. It throws if that
	/// type was not found in the assembly.
	/// </summary>
	internal bool IsThirdTypeCompatible(Type t)
	{
		return this.ThirdResolvedType().IsAssignableFrom(t);
	}

	/// <summary>
	/// Returns the first type whose FullName equals the qualified name exactly, with a
	/// case-sensitive ordinal comparison, or null if none matches. Nested types carry a '+' in
	/// FullName and generic types carry a backtick and arity, so the given name must use those
	/// forms.
	/// </summary>
	private Type FindType(IEnumerable<Type> types, string typeNameSuffix)
	{
		string name = typeNameSuffix;
		// Lets callers pass either a full name or a bare suffix. Every TypeNameTable entry already
		// starts with the root, so for those entries this branch is skipped and the name is used
		// unchanged. StartsWith(string) here uses the current culture's comparison.
		if (!name.StartsWith(TypeNameTable.RootNamespace))
		{
			// Inserts the decoded separator between root and suffix. The result has the same
			// root-separator-suffix shape as the table's entries.
			name = TypeNameTable.RootNamespace + StringDecoder.Decode("ᒗ") + name;
		}
		// FirstOrDefault picks the first match in assembly order. A null FullName, as on some
		// generic parameter types, never equals name and is simply skipped.
		return 
			(
				from t in types
				where t.FullName == name
				select t).FirstOrDefault<Type>();
	}

	internal Type FirstResolvedType()
	{
		return this.firstResolvedType;
	}

	private void SetFirstResolvedType(Type value)
	{
		this.firstResolvedType = value;
	}

	internal Type SecondResolvedType()
	{
		return this.secondResolvedType;
	}

	private void SetSecondResolvedType(Type value)
	{
		this.secondResolvedType = value;
	}

	internal Type ThirdResolvedType()
	{
		return this.thirdResolvedType;
	}

	private void SetThirdResolvedType(Type value)
	{
		this.thirdResolvedType = value;
	}

	internal Type FourthResolvedType()
	{
		return this.fourthResolvedType;
	}

	private void SetFourthResolvedType(Type value)
	{
		this.fourthResolvedType = value;
	}

	internal Type FifthResolvedType()
	{
		return this.fifthResolvedType;
	}

	private void SetFifthResolvedType(Type value)
	{
		this.fifthResolvedType = value;
	}

	internal Type SixthResolvedType()
	{
		return this.sixthResolvedType;
	}

	private void SetSixthResolvedType(Type value)
	{
		this.sixthResolvedType = value;
	}

	/// <summary>
	/// This type gates the second group in the constructor. It is also the base for
	/// IsSeventhTypeCompatible.
	/// </summary>
	internal Type SeventhResolvedType()
	{
		return this.seventhResolvedType;
	}

	private void SetSeventhResolvedType(Type value)
	{
		this.seventhResolvedType = value;
	}

	internal Type EighthResolvedType()
	{
		return this.eighthResolvedType;
	}

	private void SetEighthResolvedType(Type value)
	{
		this.eighthResolvedType = value;
	}

	internal Type NinthResolvedType()
	{
		return this.ninthResolvedType;
	}

	private void SetNinthResolvedType(Type value)
	{
		this.ninthResolvedType = value;
	}

	internal Type TenthResolvedType()
	{
		return this.tenthResolvedType;
	}

	private void SetTenthResolvedType(Type value)
	{
		this.tenthResolvedType = value;
	}

	internal Type EleventhResolvedType()
	{
		return this.eleventhResolvedType;
	}

	private void SetEleventhResolvedType(Type value)
	{
		this.eleventhResolvedType = value;
	}

	internal Type TwelfthResolvedType()
	{
		return this.twelfthResolvedType;
	}

	private void SetTwelfthResolvedType(Type value)
	{
		this.twelfthResolvedType = value;
	}

	internal Type ThirteenthResolvedType()
	{
		return this.thirteenthResolvedType;
	}

	private void SetThirteenthResolvedType(Type value)
	{
		this.thirteenthResolvedType = value;
	}

	internal Type FourteenthResolvedType()
	{
		return this.fourteenthResolvedType;
	}

	private void SetFourteenthResolvedType(Type value)
	{
		this.fourteenthResolvedType = value;
	}

	internal Type FifteenthResolvedType()
	{
		return this.fifteenthResolvedType;
	}

	private void SetFifteenthResolvedType(Type value)
	{
		this.fifteenthResolvedType = value;
	}

	internal Type SixteenthResolvedType()
	{
		return this.sixteenthResolvedType;
	}

	private void SetSixteenthResolvedType(Type value)
	{
		this.sixteenthResolvedType = value;
	}

	internal Type SeventeenthResolvedType()
	{
		return this.seventeenthResolvedType;
	}

	private void SetSeventeenthResolvedType(Type value)
	{
		this.seventeenthResolvedType = value;
	}

	internal Type EighteenthResolvedType()
	{
		return this.eighteenthResolvedType;
	}

	private void SetEighteenthResolvedType(Type value)
	{
		this.eighteenthResolvedType = value;
	}

	internal Type NineteenthResolvedType()
	{
		return this.nineteenthResolvedType;
	}

	private void SetNineteenthResolvedType(Type value)
	{
		this.nineteenthResolvedType = value;
	}

	internal Type TwentiethResolvedType()
	{
		return this.twentiethResolvedType;
	}

	private void SetTwentiethResolvedType(Type value)
	{
		this.twentiethResolvedType = value;
	}

	internal Type TwentyFirstResolvedType()
	{
		return this.twentyFirstResolvedType;
	}

	private void SetTwentyFirstResolvedType(Type value)
	{
		this.twentyFirstResolvedType = value;
	}

	internal Type TwentySecondResolvedType()
	{
		return this.twentySecondResolvedType;
	}

	private void SetTwentySecondResolvedType(Type value)
	{
		this.twentySecondResolvedType = value;
	}

	internal Type TwentyThirdResolvedType()
	{
		return this.twentyThirdResolvedType;
	}

	private void SetTwentyThirdResolvedType(Type value)
	{
		this.twentyThirdResolvedType = value;
	}

	internal Type TwentyFourthResolvedType()
	{
		return this.twentyFourthResolvedType;
	}

	private void SetTwentyFourthResolvedType(Type value)
	{
		this.twentyFourthResolvedType = value;
	}

	internal Type TwentyFifthResolvedType()
	{
		return this.twentyFifthResolvedType;
	}

	private void SetTwentyFifthResolvedType(Type value)
	{
		this.twentyFifthResolvedType = value;
	}

	internal Type TwentySixthResolvedType()
	{
		return this.twentySixthResolvedType;
	}

	private void SetTwentySixthResolvedType(Type value)
	{
		this.twentySixthResolvedType = value;
	}

	internal Type TwentySeventhResolvedType()
	{
		return this.twentySeventhResolvedType;
	}

	private void SetTwentySeventhResolvedType(Type value)
	{
		this.twentySeventhResolvedType = value;
	}

	internal Type TwentyEighthResolvedType()
	{
		return this.twentyEighthResolvedType;
	}

	private void SetTwentyEighthResolvedType(Type value)
	{
		this.twentyEighthResolvedType = value;
	}

	internal Type TwentyNinthResolvedType()
	{
		return this.twentyNinthResolvedType;
	}

	private void SetTwentyNinthResolvedType(Type value)
	{
		this.twentyNinthResolvedType = value;
	}

	internal Type ThirtiethResolvedType()
	{
		return this.thirtiethResolvedType;
	}

	private void SetThirtiethResolvedType(Type value)
	{
		this.thirtiethResolvedType = value;
	}

	internal Type ThirtyFirstResolvedType()
	{
		return this.thirtyFirstResolvedType;
	}

	private void SetThirtyFirstResolvedType(Type value)
	{
		this.thirtyFirstResolvedType = value;
	}

	internal Type ThirtySecondResolvedType()
	{
		return this.thirtySecondResolvedType;
	}

	private void SetThirtySecondResolvedType(Type value)
	{
		this.thirtySecondResolvedType = value;
	}

	internal Type ThirtyThirdResolvedType()
	{
		return this.thirtyThirdResolvedType;
	}

	private void SetThirtyThirdResolvedType(Type value)
	{
		this.thirtyThirdResolvedType = value;
	}

	internal Type ThirtyFourthResolvedType()
	{
		return this.thirtyFourthResolvedType;
	}

	private void SetThirtyFourthResolvedType(Type value)
	{
		this.thirtyFourthResolvedType = value;
	}

	/// <summary>
	/// Predicate for the constructor's filtered query. It delegates to IsSeventhTypeCompatible, so
	/// it has the same null-type failure.
	/// </summary>
	private bool MatchesSeventhType(Type t)
	{
		return this.IsSeventhTypeCompatible(t);
	}
}
