using System;
using ZennoVex.IviDriver.ObjectModel.IviC;
using System.Text;

namespace ZennoVex.IviDriver.CodeGenerators
{
    /// <summary>
    /// Utility class containing static methods for generating the IVI-C
    /// driver source code.
    /// </summary>
    public static class IviCTypeUtility 
    {
        /// <summary>
        /// Returns the prototype text of the endpoint source file of the function.
        /// </summary>
        public static string GetFunctionDeclaration(IviCFunction func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            // Each placeholder is replaced everywhere it occurs in the template; a placeholder
            // missing from the template is simply left out without error.
            var sb = new StringBuilder(IviCTypeTemplate.FunctionDeclaration);

            sb.Replace("%PrefixedName%", func.PrefixedName);
            sb.Replace("%Parameters%", GetFunctionDeclarationParameters(func));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the prototype text of the getter endpoint source file of the attribute.
        /// </summary>
        public static string GetAttributeGetterDeclaration(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            var sb = new StringBuilder(IviCTypeTemplate.AttributeGetterDeclaration);

            sb.Replace("%Name%", attr.Name);
            // ParentLibrary is dereferenced without a check, so an attribute that is not attached
            // to a library fails here with a NullReferenceException.
            sb.Replace("%Prefix%", attr.ParentLibrary.Prefix);
            sb.Replace("%Parameters%", GetAttributeGetterDeclarationParameters(attr));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the prototype text of the setter endpoint source file of the attribute.
        /// </summary>
        public static string GetAttributeSetterDeclaration(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            var sb = new StringBuilder(IviCTypeTemplate.AttributeSetterDeclaration);

            sb.Replace("%Name%", attr.Name);
            sb.Replace("%Prefix%", attr.ParentLibrary.Prefix);
            sb.Replace("%Parameters%", GetAttributeSetterDeclarationParameters(attr));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the function parameter string suitable for declaration of the parameter.
        /// </summary>
        public static string GetParameterDeclaration(IviCFunctionParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            var sb = new StringBuilder();
            
            sb.Append(IviCTypeFormatter.GetCppName(param.Type, param.Direction));
            // The order is type, pointer suffix, name, then array suffix, so an array parameter
            // comes out in C form such as "ViReal64 data[]".
            sb.Append(IviCTypeFormatter.GetCppPointer(param));
            sb.Append(" ");
            sb.Append(param.Name);
            sb.Append(IviCTypeFormatter.GetCppArray(param));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the formatted list of endpoint source function parameter declarations.
        /// </summary>
        /// <param name="func">
        /// The source function model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as declared parameter list in the endpoint argument list.
        /// </returns>
        public static string GetFunctionDeclarationParameters(IviCFunction func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            var sb = new StringBuilder();

            foreach (IviCFunctionParameter param in func.Parameters)
            {
                sb.Append(GetParameterDeclaration(param));
                sb.Append(", ");
            }

            // Trim removes the trailing ", " after the last parameter; a function with no
            // parameters yields an empty string.
            return sb.ToString().Trim(' ', ',');
        }

        /// <summary>
        /// Returns the attribute getter declaration string.
        /// </summary>
        /// <param name="attr">
        /// The source attributes model
        /// </param>
        /// <returns>
        /// Parameter text to use as declared parameter list in the attribute endpoint source file.
        /// </returns>
        public static string GetAttributeGetterDeclarationParameters(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            string getterDeclaration = string.Empty;

            IviCType attrType = attr.Type;

            // Enum attributes are declared with the Int32 templates, so they reuse the ViInt32
            // parameter list.
            if (attrType is IviCEnum)
            {
                attrType = IviCPrimitiveType.Int32;
            }

            // Any type name not listed here falls through and leaves the result empty, so
            // unsupported attribute types produce an empty parameter list without error.
            switch (attrType.Name)
            {
                case "String":
                    getterDeclaration = IviCTypeTemplate.GetAttributeViStringSignatureParameters;
                    break;
                case "Int32":
                    getterDeclaration = IviCTypeTemplate.GetAttributeViInt32SignatureParameters;
                    break;
                case "Int64":
                    getterDeclaration = IviCTypeTemplate.GetAttributeViInt64SignatureParameters;
                    break;
                case IviCPrimitiveType.NameDouble:
                    getterDeclaration = IviCTypeTemplate.GetAttributeViReal64SignatureParameters;
                    break;
                case "Boolean":
                    getterDeclaration = IviCTypeTemplate.GetAttributeViBooleanSignatureParameters;
                    break;
                case IviCPrimitiveType.NameIntPtr:
                    getterDeclaration = IviCTypeTemplate.GetAttributeViSessionSignatureParameters;
                    break;
            }

            return getterDeclaration;
        }

        /// <summary>
        /// Returns the attribute setter declaration string.
        /// </summary>
        /// <param name="attr">
        /// The source attributes model
        /// </param>
        /// <returns>
        /// Parameter text to use as declared parameter list in the attribute endpoint source file.
        /// </returns>
        public static string GetAttributeSetterDeclarationParameters(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            string setterDeclaration = string.Empty;

            IviCType attrType = attr.Type;

            // As with the getter, enums are mapped to Int32 so that they choose the ViInt32 setter
            // template.
            if (attrType is IviCEnum)
            {
                attrType = IviCPrimitiveType.Int32;
            }

            // An unknown type name returns an empty string rather than throwing.
            switch (attrType.Name)
            {
                case "String":
                    setterDeclaration = IviCTypeTemplate.SetAttributeViStringSignatureParameters;
                    break;
                case "Int32":
                    setterDeclaration = IviCTypeTemplate.SetAttributeViInt32SignatureParameters;
                    break;
                case "Int64":
                    setterDeclaration = IviCTypeTemplate.SetAttributeViInt64SignatureParameters;
                    break;
                case IviCPrimitiveType.NameDouble:
                    setterDeclaration = IviCTypeTemplate.SetAttributeViReal64SignatureParameters;
                    break;
                case "Boolean":
                    setterDeclaration = IviCTypeTemplate.SetAttributeViBooleanSignatureParameters;
                    break;
                case IviCPrimitiveType.NameIntPtr:
                    setterDeclaration = IviCTypeTemplate.SetAttributeViSessionSignatureParameters;
                    break;
            }

            return setterDeclaration;
        }

        /// <summary>
        /// Returns the formatted list of endpoint source function call parameters.
        /// </summary>
        /// <param name="func">
        /// The source function model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as call parameter list in the endpoint argument list.
        /// </returns>
        public static string GetFunctionCallParameters(IviCFunction func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            var sb = new StringBuilder();

            foreach (IviCFunctionParameter param in func.Parameters)
            {
                sb.Append(param.Name);
                sb.Append(", ");
            }

            return sb.ToString().Trim(' ', ',');
        }

        /// <summary>
        /// Returns the formatted list of endpoint source function parameter types.
        /// </summary>
        /// <param name="func">
        /// The source function model.
        /// </param>
        /// <returns>
        /// Parameter type list text to use as call parameter list in the endpoint source file.
        /// I.e. to use for instantiation of function calling delegate.
        /// </returns>
        public static string GetFunctionParameterTypes(IviCFunction func)
        {
            if (func == null)
            {
                throw new ArgumentNullException("func");
            }

            var sb = new StringBuilder();

            foreach (IviCFunctionParameter param in func.Parameters)
            {
                // These types omit the parameter name, so the list can be used to build a delegate
                // type; each entry keeps the same pointer and array suffixes as the declaration.
                sb.Append(GetFunctionParameterType(param));
                sb.Append(", ");
            }

            return sb.ToString().Trim(' ', ',');
        }

        /// <summary>
        /// Returns the formatted type of the endpoint function parameter.
        /// </summary>
        /// <param name="param">
        /// The source <see cref="IviCFunctionParameter"/> model.
        /// </param>
        /// <returns>
        /// Parameter type string with all modifiers to use as parameter in function delegates.
        /// </returns>
        public static string GetFunctionParameterType(IviCFunctionParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            var sb = new StringBuilder();

            sb.Append(IviCTypeFormatter.GetCppName(param.Type, param.Direction));
            sb.Append(IviCTypeFormatter.GetCppPointer(param));
            sb.Append(IviCTypeFormatter.GetCppArray(param));

            return sb.ToString();
        }

        /// <summary>
        /// Returns the formatted list of function parameters to use while calling
        /// attribute getter endpoint function.
        /// </summary>
        /// <param name="attr">
        /// The source attribute model.
        /// </param>
        /// <returns>
        /// Parameter type string with all modifiers to use as parameter list 
        /// while calling attribute getter endpoint function.
        /// </returns>
        public static string GetAttributeGetterCallParameters(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            string getterCallParams = string.Empty;

            // Enums are not mapped to Int32 here, but they still reach the default branch, so only
            // String attributes use a different call list.
            switch (attr.Type.Name)
            {
                case "String":
                    getterCallParams = IviCTypeTemplate.GetAttributeViStringCallParameters;
                    break;
                default:
                    getterCallParams = IviCTypeTemplate.GetAttributeViXXXCallParameters;
                    break;
            }

            return getterCallParams;
        }

        /// <summary>
        /// Returns the formatted list of function parameters to use while calling
        /// attribute setter endpoint function.
        /// </summary>
        /// <param name="attr">
        /// The source attribute model.
        /// </param>
        /// <returns>
        /// Parameter type string with all modifiers to use as parameter list 
        /// while calling attribute setter endpoint function.
        /// </returns>
        public static string GetAttributeSetterCallParameters(IviCAttribute attr)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            // Every attribute type shares one setter call template, so the null check is the only
            // use of the attribute.
            return IviCTypeTemplate.SetAttributeViXXXCallParameters;
        }
    }
}
