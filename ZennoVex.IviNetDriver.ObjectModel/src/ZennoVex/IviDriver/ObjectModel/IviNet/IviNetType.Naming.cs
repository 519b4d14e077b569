namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Names and help data of a type.
    /// </summary>
    public partial class IviNetType
    {
        private Dictionary<string, string> customFields;

        /// <summary>
        /// Gets the user-defined help fields of the type.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields ?? (this.customFields = new Dictionary<string, string>()); }
        }

        /// <summary>
        /// Gets the name with generic parameters or arguments in angle brackets, e.g. <c>List&lt;T&gt;</c>.
        /// </summary>
        public string NameWithGenericArguments
        {
            get { return this.GetCSharpName(FormatOptions.Generic); }
        }

        /// <summary>
        /// Gets whether the type is an array type.
        /// </summary>
        public bool HasElementType
        {
            get { return null != this.ElementType; }
        }

        /// <summary>
        /// Gets the innermost element type of an array type, null for other types.
        /// </summary>
        public IviNetType RootElementType
        {
            get
            {
                IviNetType type = this.ElementType;
                while (null != type && null != type.ElementType)
                {
                    type = type.ElementType;
                }

                return type;
            }
        }

        /// <summary>
        /// Gets whether the type is a generic parameter.
        /// </summary>
        public bool IsGenericParameter
        {
            get { return this is IviNetGenericParameter; }
        }

        /// <summary>
        /// Gets whether the type is a generic type definition.
        /// </summary>
        public bool IsGenericTypeDefinition
        {
            get { return 0 != this.GenericParameters.Count; }
        }

        /// <summary>
        /// Returns the C# name of the type.
        /// </summary>
        public string GetCSharpName(FormatOptions options)
        {
            if (null != this.ElementType)
            {
                return this.ElementType.GetCSharpName(options) + "[]";
            }

            if (null != this.GenericTypeDefinition)
            {
                string name = this.GenericTypeDefinition.GetCSharpName(options & ~FormatOptions.Generic);
                return 0 == (options & FormatOptions.Generic) ? name : name + "<"
                    + string.Join(",", this.GenericArguments.Select(a => a.GetCSharpName(options))) + ">";
            }

            string result = 0 != (options & FormatOptions.QualifiedTypeNames) && !this.IsGenericParameter && !string.IsNullOrEmpty(this.Namespace)
                ? this.Namespace + "." + this.BaseName : this.BaseName;
            if (0 != (options & FormatOptions.Generic) && this.IsGenericTypeDefinition)
            {
                result += "<" + string.Join(",", this.GenericParameters.Select(p => p.BaseName)) + ">";
            }

            return result;
        }

        /// <summary>
        /// Returns the name of the help page of the type: its full C# name with parentheses for angle brackets.
        /// </summary>
        public string GetSafeHtmlQualifiedName()
        {
            return GetSafeHtmlName(this.GetCSharpName(FormatOptions.All)) + ".html";
        }

        /// <summary>
        /// Returns the text with the characters that file names and links cannot hold replaced.
        /// </summary>
        internal static string GetSafeHtmlName(string name)
        {
            return name.Replace('<', '(').Replace('>', ')').Replace(' ', '_');
        }
    }
}
