using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// Generates IDL file content based on an IVI-COM driver object model.
	/// </summary>
	public class IdlGenerator
	{
		/// <summary>
		/// Generates an IDL file content from the specified IVI-COM driver type library object.
		/// </summary>
		/// <param name="typeLib">An IVI-COM type library object describing the IVI-COM driver</param>
		/// <returns>A string containing the text of the IDL file</returns>
		public string GetFileContent(IviComTypeLibrary typeLib)
		{
			// A null library is rejected here, before any template text is built.
			if (typeLib == null)
			{
				throw new ArgumentNullException("typeLib");
			}

			// Each Replace swaps every occurrence of its token and returns the same builder. Later
			// calls also act on text that earlier calls inserted, so keep this order if inserted
			// values might contain tokens.
			StringBuilder builder = new StringBuilder(IdlTemplate.TypeLibrary);
			builder = builder.Replace("@TypeLibName@", typeLib.Name);
			builder = builder.Replace("@TypeLibUuid@", typeLib.LibraryUuid.ToString());
			builder = builder.Replace("@TypeLibVersionMajor@", typeLib.VersionMajor.ToString(CultureInfo.InvariantCulture));
			builder = builder.Replace("@TypeLibVersionMinor@", typeLib.VersionMinor.ToString(CultureInfo.InvariantCulture));
			builder = builder.Replace("@TypeLibTypeNamePrefix@", typeLib.TypeNamePrefix);
			// Help summaries pass through TextToIdlHelpString before they go into the template.
			builder = builder.Replace("@TypeLibHelpSummary@", TextUtility.TextToIdlHelpString(typeLib.HelpSummary));
			builder = builder.Replace("@TypeLibHelpContextId@", typeLib.HelpContextId.ToString(CultureInfo.InvariantCulture));
			// Each section is built in full as one string before it is put into the library
			// template.
			builder = builder.Replace("@TypeLibBaseClasses@", AppendIdlBaseClasses(typeLib));
			builder = builder.Replace("@TypeLibBaseInterfaces@", AppendIdlInterfaces(typeLib));
			// This placeholder takes the forward declarations of every interface in the library.
			builder = builder.Replace("@TypeLibBaseDispInterfaces@", AppendIdlImportReferences(typeLib));
			// This fills the enumeration section, including the error and warning codes
			// enumeration when it has members.
			builder = builder.Replace("@TypeLibBaseEnums@", AppendIdlBaseEnums(typeLib));
			// This fills the importlib lines for every referenced type library.
			builder = builder.Replace("@TypeLibImportEntries@", AppendIdlImportEntries(typeLib));
			
			return builder.ToString();
		}

		/// <summary>
		/// Appends all IVI-COM coclass declarations to the IDL text.
		/// </summary>
		/// <param name="typeLib">The IVI-COM library object</param>
		private string AppendIdlBaseClasses(IviComTypeLibrary typeLib)
		{
			// One coclass block is written per class, each followed by a line break, in the order
			// of typeLib.Classes.
			StringBuilder builder = new StringBuilder();

			foreach (IviComClass cls in typeLib.Classes)
			{
				builder.AppendLine(GetClassIdl(cls));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified IVI-COM class.
		/// </summary>
		/// <param name="cls">An IVI-COM class type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetClassIdl(IviComClass cls)
		{
			// The class fragment combines the non-default interfaces, then the default interface
			// line, then the help attributes.
			StringBuilder builder = new StringBuilder(IdlTemplate.CoClass);

			builder = builder.Replace("@Name@", cls.Name);
			builder = builder.Replace("@Uuid@", cls.Guid.ToString());
			builder = builder.Replace("@BaseInterfaces@", AppendIdlBaseInterfaces(cls));
			builder = builder.Replace("@DefaultInterface@", GetDefaultInterfaceIdl(cls));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(cls.HelpSummary));
			builder = builder.Replace("@HelpContextId@", cls.HelpContextId.ToString(CultureInfo.InvariantCulture));

			return builder.ToString();
		}

		/// <summary>
		/// Appends all IVI-COM interface entries to the IDL text.
		/// </summary>
		/// <param name="typeLib">The IVI-COM library object</param>
		private string AppendIdlInterfaces(IviComTypeLibrary typeLib)
		{
			StringBuilder builder = new StringBuilder();

			foreach (IviComInterface iface in typeLib.Interfaces)
			{
				builder.AppendLine(GetInterfaceIdl(iface));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified IVI-COM interface.
		/// </summary>
		/// <param name="iface">An IVI-COM interface type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetInterfaceIdl(IviComInterface iface)
		{
			// Each interface fragment holds its own members, ordered as in
			// AppendIdlInterfaceEntries.
			StringBuilder builder = new StringBuilder(IdlTemplate.Interface);

			builder = builder.Replace("@Name@", iface.Name);
			builder = builder.Replace("@BaseName@", GetIdlBaseInterfaceName(iface));
			builder = builder.Replace("@Uuid@", iface.Guid.ToString());
			builder = builder.Replace("@Entries@", AppendIdlInterfaceEntries(iface));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(iface.HelpSummary));
			builder = builder.Replace("@HelpContextId@", iface.HelpContextId.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Determines the COM base interface name for the specified IVI-COM interface type.
		/// </summary>
		/// <param name="iface">An IVI-COM interface type</param>
		/// <returns>The name of the base interface</returns>
		private string GetIdlBaseInterfaceName(IviComInterface iface)
		{
			// An interface with no BaseInterface derives from IUnknown.
			string baseName = "IUnknown";

			if (iface.BaseInterface != null)
			{
				baseName = iface.BaseInterface.Name;
			}

			return baseName;
		}

	    /// <summary>
	    /// Appends the IDL declarations for all IVI-COM interface members.
	    /// </summary>
	    /// <param name="iface">An IVI-COM interface type</param>
	    private string AppendIdlInterfaceEntries(IviComInterface iface)
	    {
	        StringBuilder builder = new StringBuilder();

	        // Some instruments are now requiring that all methods and properties
	        // are added in order or they refuse to load the driver.
	        // This causes some conflicts with entries that we want to leave
	        // out of the driver, (DriverSetup, DriverCapabilities), by
	        // specifying a -1 IDL index.
	        // Solution: Add entries in order and append entries with a -1 index 
	        // to the end of the .idl file.
	        List<TextWithIndex> methodAndPropertyText = new List<TextWithIndex>();
            // These are entries with index -1. They are written after the indexed entries, in the
            // order they are found: methods first, then properties.
            List<TextWithIndex> otherText = new List<TextWithIndex>();

	        foreach (IviComMethod method in iface.Methods)
	        {
                if (method.IdlIndex != -1)
                {
                    // The entry text is rendered now; only the index is used for sorting.
                    methodAndPropertyText.Add(new TextWithIndex(method.IdlIndex, GetMethodIdlEntry(method)));
                }
                else
                {
                    otherText.Add(new TextWithIndex(method.IdlIndex, GetMethodIdlEntry(method)));
                }
	        }

	        foreach (IviComProperty prop in iface.Properties)
	        {
	            // Every property except a write-only one gets a getter. A read/write property
	            // therefore yields two entries, and each can have its own index.
	            if (prop.Access != PropertyAccess.WriteOnly)
	            {
                    if (prop.GetterIdlIndex != -1)
                    {
                        methodAndPropertyText.Add(new TextWithIndex(prop.GetterIdlIndex, GetPropertyGetIdlEntry(prop)));
                    }
                    else
                    {
                        otherText.Add(new TextWithIndex(prop.GetterIdlIndex, GetPropertyGetIdlEntry(prop)));
                    }
	            }

	            // Every property except a read-only one gets a setter.
	            if (prop.Access != PropertyAccess.ReadOnly)
	            {
                    if (prop.SetterIdlIndex != -1)
                    {
                        methodAndPropertyText.Add(new TextWithIndex(prop.SetterIdlIndex, GetPropertyPutIdlEntry(prop)));
                    }
                    else
                    {
                        otherText.Add(new TextWithIndex(prop.SetterIdlIndex, GetPropertyPutIdlEntry(prop)));
                    }
	            }
	        }

            // List.Sort is not stable, so two entries with the same index may come out in either
            // order. Any index other than -1, including other negative values, is sorted in here.
            methodAndPropertyText.Sort(TextWithIndex.Compare);

            foreach (TextWithIndex entry in methodAndPropertyText)
            {
                builder.AppendLine(entry.Text);
            }

            // Entries with index -1 always come after every sorted entry.
            foreach (TextWithIndex entry in otherText)
            {
                builder.AppendLine(entry.Text);
            }    
	   		
			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL declaration for a method member of an IVI-COM interface.
		/// </summary>
		/// <param name="method">An IVI-COM method type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetMethodIdlEntry(IviComMethod method)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.OperationMethod);

            builder = builder.Replace("@Name@", method.Name);
            builder = builder.Replace("@Parameters@", AppendIdlParameterDeclarations(method));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(method.HelpSummary));
			builder = builder.Replace("@HelpContextId@", method.HelpContextId.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Appends all IDL declarations of the specified IVI-COM method parameters.
		/// </summary>
        /// <param name="method">An IVI-COM method type</param>
		private string AppendIdlParameterDeclarations(IviComMethod method)
		{
			StringBuilder builder = new StringBuilder();

            foreach (IviComParameter param in method.Parameters)
			{
                builder.Append(IdlTypeUtility.GetParameterDeclaration(param.Type, param.IsArray, param.Direction, param.Name));
				// A separator follows every parameter. The trailing one is trimmed at the end, so
				// a method with no parameters and a void return yields an empty list.
				builder.Append(", ");
			}

            // Add return type as a first-last parameter.
            if (method.ReturnValueType != IviComPrimitiveType.Void)
            {
                // The return value always goes last and is named "Val".
                builder.Append(IdlTypeUtility.GetRetValParameterDeclaration(method.ReturnValueType,
                    method.ReturnValueIsArray, "Val"));
            }
			
			// TrimEnd strips every trailing space and comma, not just the last separator. For
			// example, "[in]  T a, " becomes "[in]  T a".
			return builder.ToString().TrimEnd(' ', ',');
		}

		/// <summary>
		/// Gets the IDL declaration of a property getter function of an IVI-COM interface.
		/// </summary>
		/// <param name="prop">An IVI-COM property type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetPropertyGetIdlEntry(IviComProperty prop)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.OperationPropGet);

            builder = builder.Replace("@Name@", prop.Name);
			builder = builder.Replace("@Parameters@", AppendIdlGetPropertyParameters(prop));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(prop.HelpSummary));
			builder = builder.Replace("@HelpContextId@", prop.HelpContextId.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL declaration of an IVI-COM property getter's parameters.
		/// </summary>
		/// <param name="prop">An IVI-COM property type</param>
		private string AppendIdlGetPropertyParameters(IviComProperty prop)
		{
			StringBuilder builder = new StringBuilder();

            foreach (IviComParameter param in prop.Parameters)
			{
                builder.Append(IdlTypeUtility.GetParameterDeclaration(param.Type, param.IsArray, param.Direction, param.Name));
				builder.Append(", ");
			}

            // Add return type as a first-last parameter.
            builder.Append(IdlTypeUtility.GetRetValParameterDeclaration(prop.Type, prop.IsArray, "Val"));
			
			return builder.ToString().TrimEnd(' ', ',');
		}

		/// <summary>
		/// Gets the IDL declaration of a property setter function of an IVI-COM interface.
		/// </summary>
		/// <param name="prop">An IVI-COM property type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetPropertyPutIdlEntry(IviComProperty prop)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.OperationPropPut);

            builder = builder.Replace("@Name@", prop.Name);
			builder = builder.Replace("@Parameters@", AppendIdlSetPropertyParameters(prop));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(prop.HelpSummary));
			builder = builder.Replace("@HelpContextId@", prop.HelpContextId.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL declaration of an IVI-COM property setter's parameters.
		/// </summary>
		/// <param name="prop">An IVI-COM property type</param>
		private string AppendIdlSetPropertyParameters(IviComProperty prop)
		{
			StringBuilder builder = new StringBuilder();
			
            foreach (IviComParameter param in prop.Parameters)
			{
                builder.Append(IdlTypeUtility.GetParameterDeclaration(param.Type, param.IsArray, param.Direction, param.Name));
				builder.Append(", ");
			}

            // Add the new value as a last input parameter.
            builder.Append(IdlTypeUtility.GetParameterDeclaration(prop.Type, prop.IsArray, ParameterDirection.In, "Val"));
			
			return builder.ToString().TrimEnd(' ', ',');
		}

		/// <summary>
		/// Appends the forward declarations of all IVI-COM interfaces of the specified library.
		/// </summary>
		/// <param name="typeLib">The IVI-COM library object</param>
		private string AppendIdlImportReferences(IviComTypeLibrary typeLib)
		{
			StringBuilder builder = new StringBuilder();

			foreach (IviComInterface iface in typeLib.Interfaces)
			{
				// The order of the forward declarations follows typeLib.Interfaces. No line break
				// is added here, so the template supplies its own.
				builder.Append(GetInterfaceDeclarationIdl(iface));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL forward declaration for the specified IVI-COM interface.
		/// </summary>
		/// <param name="iface">An IVI-COM interface type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetInterfaceDeclarationIdl(IviComInterface iface)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.ForwardDeclaration);
			builder = builder.Replace("@Name@", iface.Name);
			
			return builder.ToString();
		}

		/// <summary>
		/// Appends the IDL declaration base names of all interface entries of the specified IVI-COM class object.
		/// </summary>
		/// <param name="cls">An IVI-COM class type</param>
		private string AppendIdlBaseInterfaces(IviComClass cls)
		{
			StringBuilder builder = new StringBuilder();

            foreach (IviComInterface iface in cls.BaseInterfaces)
			{
                // The default interface is left out here because GetDefaultInterfaceIdl writes it
                // separately. Reference equality is used, so an equal but distinct object would be
                // listed twice.
                if (iface != cls.DefaultInterface)
				{
					builder.Append(GetBaseInterfaceNameIdl(iface));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified IVI-COM interface.
		/// </summary>
		/// <param name="iface">An IVI-COM interface type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetBaseInterfaceNameIdl(IviComInterface iface)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.DualInterface);
			builder = builder.Replace("@Name@", iface.Name);
			
			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the default interface of the specified IVI-COM class.
		/// </summary>
		/// <param name="cls">An IVI-COM class type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetDefaultInterfaceIdl(IviComClass cls)
		{
			StringBuilder builder = new StringBuilder();

            // A class with no default interface gets an empty string in place of the default
            // interface line.
            if (cls.DefaultInterface != null)
            {
                builder.Append(IdlTemplate.DefCoClassInterfaceDeclaration);
                // Replace acts on the whole builder. That is fine here, because the builder holds
                // only the template just appended.
                builder = builder.Replace("@Name@", cls.DefaultInterface.Name);
            }

			return builder.ToString();
		}

		/// <summary>
		/// Appends the declarations of all IVI-COM enumerations to the IDL text.
		/// </summary>
		/// <param name="typeLib">The IVI-COM library object</param>
		private string AppendIdlBaseEnums(IviComTypeLibrary typeLib)
		{
			StringBuilder builder = new StringBuilder();

			foreach (IviComEnum iviEnum in typeLib.Enums)
			{
				builder.AppendLine(GetEnumIdl(iviEnum));
			}

            // The error and warning codes enumeration is written only if it exists and has at
            // least one member. It always comes after the regular enumerations.
            if ((typeLib.ErrorAndWarningCodesEnum != null) && (typeLib.ErrorAndWarningCodesEnum.Members.Count > 0))
            {
                builder.AppendLine(GetEnumIdl(typeLib.ErrorAndWarningCodesEnum));
            }

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified IVI-COM enumeration type.
		/// </summary>
		/// <param name="iviEnum">An  IVI-COM enumeration type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetEnumIdl(IviComEnum iviEnum)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.Enum);

			builder = builder.Replace("@Name@", iviEnum.Name);
			builder = builder.Replace("@Uuid@", iviEnum.Guid.ToString());
			builder = builder.Replace("@Members@", AppendIdlEnumMemberEntry(iviEnum));
			builder = builder.Replace("@HelpSummary@", TextUtility.TextToIdlHelpString(iviEnum.HelpSummary));
			builder = builder.Replace("@HelpContextId@", iviEnum.HelpContextId.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Appends the IDL code of all enumeration members to the enumeration IDL code.
		/// </summary>
		/// <param name="iviEnum">An IVI-COM enumeration type</param>
		private string AppendIdlEnumMemberEntry(IviComEnum iviEnum)
		{
			StringBuilder builder = new StringBuilder();

			foreach (IviComEnumMember member in iviEnum.Members)
			{
				// Members are joined with no separator, so any separator and line break must come
				// from the member template.
				builder.Append(GetEnumMemberIdl(member));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified member of an IVI-COM enumeration type.
		/// </summary>
		/// <param name="enumMember">A member of an IVI-COM enumeration type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetEnumMemberIdl(IviComEnumMember enumMember)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.EnumMember);

			builder = builder.Replace("@Name@", enumMember.Name);
			// The value is formatted with the invariant culture, so for example -5 is written as
			// "-5" on every system locale.
			builder = builder.Replace("@Value@", enumMember.Value.ToString(CultureInfo.InvariantCulture));
			
			return builder.ToString();
		}

		/// <summary>
		/// Appends all IDL import entries for the specified library.
		/// </summary>
		/// <param name="typeLib">The IVI-COM library object</param>
		private string AppendIdlImportEntries(IviComTypeLibrary typeLib)
		{
			StringBuilder builder = new StringBuilder();

		    // One importlib line is written per library returned by GetAllReferencedTypeLibraries,
		    // with no separator added.
		    foreach (IviComTypeLibrary library in typeLib.GetAllReferencedTypeLibraries())
		    {
		        builder.Append(GetIdlImportEntry(library));
		    }

		    return builder.ToString();
		}

		/// <summary>
		/// Gets the IDL fragment for the specified IVI-COM library.
		/// </summary>
		/// <param name="library">An IVI-COM type library type</param>
		/// <returns>A string containing the IDL text</returns>
		private string GetIdlImportEntry(IviComTypeLibrary library)
		{
			StringBuilder builder = new StringBuilder(IdlTemplate.ImportDeclaration);
			// The library's FileName is inserted as it stands, inside the quotes the template
			// supplies.
			builder = builder.Replace("@ImpHeaderIviPath@", library.FileName);
			
			return builder.ToString();
		}

        /// <summary>
        /// Wrapper class used when sorting IDL entries by their IDL index.
        /// </summary>
        internal class TextWithIndex
        {
            private int index;
            private string text;

            public TextWithIndex(int idlIndex, string text)
            {
                this.index = idlIndex;
                this.text = text;
            }

            public int Index
            {
                get
                {
                    return this.index;
                }
            }

            public string Text
            {
                get
                {
                    return this.text;
                }
            }

            /// <summary>
            /// Null entries sort before non-null ones, and two nulls are equal. Otherwise entries
            /// are ordered by ascending index, so 3 comes before 10 and duplicates are equal.
            /// </summary>
            public static int Compare(TextWithIndex left, TextWithIndex right)
            {
                if ((left == null) && (right == null))
                {
                    return 0;
                }

                if ((left == null) && (right != null))
                {
                    return -1;
                }
                
                if ((left != null) && (right == null))
                {
                    return 1;
                }

                return left.Index.CompareTo(right.Index);
            }
        }
	}
}
