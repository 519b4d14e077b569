/*
 * Turns an IVI-C library model into the text of a function panel sub file. GetFileContent has
 * BuildSubFile build the whole model in memory, then serializes it into a string using the
 * invariant culture. BuildSubFile first adds the standard get and set attribute functions, then
 * mirrors the branch tree as nested classes that hold the non-excluded attributes. Attributes of
 * enum type point to value sets that are created once per enum name and stored in the sub file's
 * ValueSets collection. Later attributes of the same enum find the set there and reuse it.
 */
using System;
using System.Text;
using HtmlAgilityPack;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.Utility;
using ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer;
using System.IO;
using System.Globalization;

namespace ZennoVex.IviDriver.CodeGenerators
{
	public class SubGenerator
	{
        public SubGenerator() { }

		/// <summary>
		/// Throws ArgumentNullException for a null library. Otherwise the complete sub file is
		/// built before any text is written, so an exception while building produces no partial
		/// output.
		/// </summary>
		public string GetFileContent(IviCLibrary library)
		{
			if (library == null)
			{
				throw new ArgumentNullException("library");
			}

			FunctionPanelSubFile subFile = BuildSubFile(library);
			var stringBuilder = new StringBuilder();
			// Disposing the writer at the end of the using block leaves the builder's contents
			// intact, and they are read after the block closes.
			using (var theWriter = new StringWriter(stringBuilder, System.Globalization.CultureInfo.InvariantCulture))
			{
				FunctionPanelSerializer.SerializeFunctionPanelSubFile(subFile, theWriter);
			}

			return stringBuilder.ToString();
		}

		private FunctionPanelSubFile BuildSubFile(IviCLibrary library)
		{
			FunctionPanelSubFile subFile = new FunctionPanelSubFile(null);
			// The standard functions are added before any branch is visited, so they do not depend
			// on the branch tree.
			AddStandardFunctionsToSubFile(subFile, library);

			foreach (IviCBranchNode topLevelBranch in library.RootNode.Branches)
			{
				// A branch whose subtree has no attributes produces no class at all.
				// PopulateBranch repeats the same check at every deeper level.
				if (topLevelBranch.SubtreeContainsAnyAttributes(true))
				{

					FPSubClass fpSubClass = new FPSubClass(subFile, topLevelBranch.DisplayName);
					subFile.Classes.Add(fpSubClass);
					// Only top-level classes get an explicit empty help text; nested classes
					// created in PopulateBranch keep whatever their constructor sets.
					fpSubClass.HelpText = string.Empty;
					PopulateBranch(topLevelBranch, subFile, fpSubClass);
				}
			}

			return subFile;
		}

		/// <summary>
		/// Recursively fills fpSubClass, first with the branch's own non-excluded attributes in
		/// order, then with one nested class per child branch that has attributes below it. For
		/// example, root &gt; A &gt; B with attributes only in B gives class A containing class B.
		/// </summary>
		private void PopulateBranch(IviCBranchNode ivicBranch, FunctionPanelSubFile subFile, FPSubClass fpSubClass)
		{
			foreach (IviCAttribute ivicAttribute in ivicBranch.Attributes)
			{
				if (ivicAttribute.Excluded == false)
				{
					FPSubAttribute subAttribute = GenerateAttribute(subFile, ivicAttribute);
					fpSubClass.ChildAttributes.Add(subAttribute);
				}
			}

			foreach (IviCBranchNode childBranch in ivicBranch.Branches)
			{
				if (childBranch.SubtreeContainsAnyAttributes(true))
				{
					FPSubClass newFPClass = new FPSubClass(subFile, childBranch.DisplayName);
					fpSubClass.ChildClasses.Add(newFPClass);
					PopulateBranch(childBranch, subFile, newFPClass);
				}
			}
		}

		private static FPSubAttribute GenerateAttribute(FunctionPanelSubFile subFile, IviCAttribute ivicAttribute)
		{
			// Starts as SettableAndGettable, so any access value not listed in the switch maps to
			// read-write.
			FPSubAttributeAccess rw = FPSubAttributeAccess.SettableAndGettable;
			switch (ivicAttribute.Access)
			{
				case PropertyAccess.Read:
					rw = FPSubAttributeAccess.Gettable;
					break;
				case PropertyAccess.Write:
					rw = FPSubAttributeAccess.Settable;
					break;
				case PropertyAccess.ReadWrite:
					rw = FPSubAttributeAccess.SettableAndGettable;
					break;
			}

			FPSubAttribute fpAttribute = new FPSubAttribute(subFile, ivicAttribute.DisplayName, ivicAttribute.PrefixedName, rw);
			fpAttribute.HelpText = TextUtility.TextToLabWindowsSub(ivicAttribute.HelpSummary);

			// Enum attributes are carried as ViInt32 and point to a value set listing the enum's
			// constants. The set is looked up by name, so all attributes of one enum share it.
			if (ivicAttribute.Type is IviCEnum)
			{
				fpAttribute.VisaType = FPSubAttributeVisaType.ViInt32;
				fpAttribute.ValueSet = GenerateValueSet(subFile, (IviCEnum)ivicAttribute.Type);
			}
			else
			{
				// Matching is by type name. A name not listed here leaves VisaType as the
				// FPSubAttribute constructor set it, and no value set is attached.
				switch (ivicAttribute.Type.Name)
				{
					case IviCPrimitiveType.NameBoolean:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViBoolean;
						break;
					case IviCPrimitiveType.NameChar:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViChar;
						break;
					case IviCPrimitiveType.NameString:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViString;
						break;
					case IviCPrimitiveType.NameInt16:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViInt16;
						break;
					case IviCPrimitiveType.NameInt32:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViInt32;
						break;
					case IviCPrimitiveType.NameInt64:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViInt64;
						break;
					case IviCPrimitiveType.NameSingle:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViReal32;
						break;
					case IviCPrimitiveType.NameDouble:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViReal64;
						break;
					case IviCPrimitiveType.NameIntPtr:
						fpAttribute.VisaType = FPSubAttributeVisaType.ViSession;
						break;
				}
			}

			return fpAttribute;
		}

		private static FPSubValueSet GenerateValueSet(FunctionPanelSubFile subFile, IviCEnum ivicEnum)
		{
            // The value set is only the name, since all it's values are just constants
			string valueSetName = ivicEnum.Name;
			// A null result means no set with this name exists yet. With two attributes of the
			// same enum, the first call builds and registers the set, and the second finds it
			// here.
			FPSubValueSet fpValueset = subFile.ValueSets[valueSetName];

			if (fpValueset == null)
			{
				fpValueset = GenerateValueSet(subFile, ivicEnum, valueSetName);
			}

			return fpValueset;
		}

		/// <summary>
		/// Each non-excluded member becomes a constant made from its prefixed name, its value
		/// formatted with the invariant culture and its converted help text. The set is then
		/// registered in ValueSets so later lookups by the same name find it.
		/// </summary>
		private static FPSubValueSet GenerateValueSet(FunctionPanelSubFile subFile, IviCEnum ivicEnum, string valueSetName)
		{
			FPSubValueSet fpValueSet = new FPSubValueSet(subFile, valueSetName);

			foreach (IviCEnumMember ivicEnumMember in ivicEnum.Members)
			{
				// Skip any of the members that were specified to be excluded
				if (ivicEnumMember.Excluded == false)
				{
					string helpText = TextUtility.TextToLabWindowsSub(ivicEnumMember.HelpSummary);
					FPSubValueSetConstantValue fpConstantValue = new FPSubValueSetConstantValue(ivicEnumMember.PrefixedName,
																								 ivicEnumMember.Value.ToString(CultureInfo.InvariantCulture),
																								 helpText, fpValueSet);
					fpValueSet.Values.Add(fpConstantValue);
				}
			}

			subFile.ValueSets.Add(fpValueSet);

			return fpValueSet;
		}

		/// <summary>
		/// Adds Get, Set and Set-with-repeated-capability functions for ViInt32, ViReal64,
		/// ViSession, ViBoolean and ViString, each name prefixed with the library prefix. That
		/// gives 15 functions, or 18 when the Int64 group is added.
		/// </summary>
		private static void AddStandardFunctionsToSubFile(FunctionPanelSubFile subFile, IviCLibrary library)
		{
			string prefix = library.Prefix;

			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViInt32FunctionName, 3, 4,
											   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViInt32));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViInt32FunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViInt32));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViInt32WithRepeatedCapabilityFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViInt32));

			// The ViInt64 group is added only when the library has an attribute getter for Int64.
			if (library.FindAttributeGetter(IviCPrimitiveType.Int64) != null)
			{
				subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViInt64FunctionName, 3, 4,
											   	   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViInt64));
				subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViInt64FunctionName, 3, 4,
											   	   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViInt64));
				subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViInt64WithRepeatedCapabilityFunctionName, 3, 4,
											   	   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViInt64));
			}

			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViReal64FunctionName, 3, 4,
											   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViReal64));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViReal64FunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViReal64));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViReal64WithRepeatedCapabilityFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViReal64));

			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViSessionFunctionName, 3, 4,
											   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViSession));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViSessionFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViSession));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViSessionWithRepeatedCapabilityFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViSession));

			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViBooleanFunctionName, 3, 4,
											   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViBoolean));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViBooleanFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViBoolean));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViBooleanWithRepeatedCapabilityFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViBoolean));

			// The ViString getter is the only entry built with 5 rather than 4 as its fourth
			// argument.
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.GetAttributeViStringFunctionName, 3, 5,
											   FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViString));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViStringFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViString));
			subFile.Functions.Add(new FPSubFunction(subFile, prefix + SubGeneratorText.SetAttributeViStringWithRepeatedCapabilityFunctionName, 3, 4,
											   FPSubFunctionAccess.Set, FPSubAttributeVisaType.ViString));
		}
    }
}
