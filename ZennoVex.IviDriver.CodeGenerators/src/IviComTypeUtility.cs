using System;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using System.Text;

namespace ZennoVex.IviDriver.CodeGenerators
{
    /// <summary>
    /// Utility class containing static methods for generating the IVI-COM
    /// driver source code.
    /// </summary>
    public static class IviComTypeUtility
    {
        /// <summary>
        /// Returns the formatted list of method parameters in the format suitable for the actual method call.
        /// </summary>
        /// <param name="meth">
        /// The source method model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as actual parameter list inside method body.
        /// </returns>
        public static string GetMethodCallParameters(IviComMethod meth)
        {
            if (meth == null)
            {
                throw new ArgumentNullException("meth");
            }

            StringBuilder sb = new StringBuilder();

            foreach (IviComParameter param in meth.Parameters)
            {
                sb.Append(param.Name);
                sb.Append(", ");
            }

            // return value is the last parameter.
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                // The name "val" must match the name used for the return slot in
                // GetMethodSignatureParameters, or the call would not line up with the declared
                // signature.
                sb.Append("val");
            }

            // TrimEnd strips the trailing ", " left by the loop when there is no return value, so
            // a void method with parameters "a, b" yields "a, b" and one with none yields an empty
            // string.
            return sb.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Returns the formatted list of property method parameters in the format suitable for the actual setter/getter method call.
        /// </summary>
        /// <param name="prop">
        /// The source property model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as actual parameter list in getter/setter method body.
        /// </returns>
        public static string GetPropertyCallParameters(IviComProperty prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            StringBuilder sb = new StringBuilder();

            foreach (IviComParameter param in prop.Parameters)
            {
                sb.Append(param.Name);
                sb.Append(", ");
            }

            // appending parameter, same for getter and the setter.
            sb.Append("val");

            // No trim is needed here because "val" is always appended last, so the list never ends
            // with a separator; a property with no parameters yields just "val".
            return sb.ToString();
        }

        /// <summary>
        /// Returns the formatted list of property getter method parameter declarations.
        /// </summary>
        /// <param name="prop">
        /// The source property model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as declared parameter list in the property getter method inside the
        /// custom interface.
        /// </returns>
        public static string GetPropertyGetterSignatureParameters(IviComProperty prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            StringBuilder sb = new StringBuilder();

            foreach (IviComParameter param in prop.Parameters)
            {
                sb.Append(GetParameterType(param));
                sb.Append(" ");
                sb.Append(param.Name);
                sb.Append(", ");
            }

            // appending parameter.
            sb.Append(GetParameterType(prop.Type, prop.IsArray, true));
            sb.Append(" val");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the formatted list of property setter method parameter declarations.
        /// </summary>
        /// <param name="prop">
        /// The source property model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as declared parameter list in the property setter method inside the
        /// custom interface.
        /// </returns>
        public static string GetPropertySetterSignatureParameters(IviComProperty prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            var sb = new StringBuilder();

            foreach (IviComParameter param in prop.Parameters)
            {
                sb.Append(GetParameterType(param));
                sb.Append(" ");
                sb.Append(param.Name);
                sb.Append(", ");
            }

            // appending parameter.
            sb.Append(GetParameterType(prop.Type, prop.IsArray, false));
            sb.Append(" val");

            return sb.ToString();
        }

        /// <summary>
        /// Returns the formatted list of method parameter declarations.
        /// </summary>
        /// <param name="meth">
        /// The source method model.
        /// </param>
        /// <returns>
        /// Parameter list text to use as declared parameter list in the method inside the
        /// custom interface.
        /// </returns>
        public static string GetMethodSignatureParameters(IviComMethod meth)
        {
            if (meth == null)
            {
                throw new ArgumentNullException("meth");
            }

            StringBuilder sb = new StringBuilder();

            foreach (IviComParameter param in meth.Parameters)
            {
                sb.Append(GetParameterType(param));
                sb.Append(" ");
                sb.Append(param.Name);
                sb.Append(", ");
            }

            // return value is the last parameter, so we need to put it to the back of the list
            if (meth.ReturnValueType != IviComPrimitiveType.Void)
            {
                // The return value is declared as an output parameter so the COM method itself can
                // return a status; arrays still become "SAFEARRAY**" regardless of direction.
                sb.Append(GetParameterType(meth.ReturnValueType, meth.ReturnValueIsArray, true));
                sb.Append(" ");
                sb.Append("val");
            }

            // This trim matters only for void methods, where the loop leaves a trailing ", "; with
            // a return value the list already ends in "val".
            return sb.ToString().TrimEnd(' ', ',');
        }

        /// <summary>
        /// Returns the type of the input parameter of the source parameter model.
        /// </summary>
        /// <param name="param">
        /// The source parameter model.
        /// </param>
        /// <returns>
        /// Parameter type string to use within formatted parameter list declarations for various syntaxes.
        /// </returns>
        public static string GetParameterType(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            // Any direction other than Input counts as output here, so in/out parameters also
            // receive the pointer suffix.
            return GetParameterType(param.Type, param.IsArray, (param.Direction != ParameterDirection.Input));
        }

        /// <summary>
        /// Returns the type of the property getter method parameter.
        /// </summary>
        /// <param name="prop">
        /// The source property model.
        /// </param>
        /// <returns>
        /// Parameter type string to use within formatted parameter list declarations for various syntaxes.
        /// </returns>
        public static string GetPropertyGetterType(IviComProperty prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            return GetParameterType(prop.Type, prop.IsArray, true);
        }

        /// <summary>
        /// Returns the type of the property setter method parameter.
        /// </summary>
        /// <param name="prop">
        /// The source property model.
        /// </param>
        /// <returns>
        /// Parameter type string to use within formatted parameter list declarations for various syntaxes.
        /// </returns>
        public static string GetPropertySetterType(IviComProperty prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            return GetParameterType(prop.Type, prop.IsArray, false);
        }

        /// <summary>
        /// Returns the type of the input data type with the proper direction.
        /// </summary>
        /// <param name="type">
        /// The source type model.
        /// </param>
        /// <param name="isArray">
        /// Whether the type is an array or not.
        /// </param>
        /// <param name="isOutput">
        /// Whether the direction of the module is output or not.
        /// </param>
        /// <returns>
        /// Parameter type string to use within formatted parameter list declarations for various syntaxes.
        /// </returns>
        public static string GetParameterType(IviComType type, bool isArray, bool isOutput)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            string paramType;

            // The isOutput flag is ignored for arrays, so an input array and an output array
            // declare the same type.
            if (isArray)
            {
                // arrays are always passed as a pointer to a SAFEARRAY pointer
                paramType = "SAFEARRAY**";
            }
            else
            {
                paramType = IviComTypeFormatter.GetCppName(type);

                // add the indirection operator if it's passed an output parameter
                if (isOutput)
                {
                    // Only one level of indirection is added, so a scalar output of type "BSTR"
                    // becomes "BSTR*".
                    paramType += "*";
                }
            }

            return paramType;
        }

        /// <summary>
        /// Returns the type as a C# type.
        /// </summary>
        /// <param name="type">
        /// The source type model.
        /// </param>
        /// <returns>
        /// Type name string.
        /// </returns>
        public static string GetSyntaxCSharpTypeName(IviComType type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return IviComTypeFormatter.GetCSharpName(type);
        }

        /// <summary>
        /// Returns the type as VisualBasic type.
        /// </summary>
        /// <param name="type">
        /// The source type model.
        /// </param>
        /// <returns>
        /// Type name string.
        /// </returns>
        public static string GetSyntaxVisualBasicTypeName(IviComType type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return IviComTypeFormatter.GetVisualBasicName(type);
        }

        /// <summary>
        /// Returns the type as C++ type.
        /// </summary>
        /// <param name="type">
        /// The source type model.
        /// </param>
        /// <param name="isArray">
        /// Whether the type is an array or not.
        /// </param>
        /// <param name="direction">
        /// Direction of the type.
        /// </param>
        /// <returns>
        /// Type name string.
        /// </returns>
        public static string GetSyntaxCppTypeName(IviComType type, bool isArray, ParameterDirection direction)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // This keeps the C++ syntax name consistent with the declarations above by reusing the
            // same direction rule, where only Input stays without a pointer.
            return IviComTypeUtility.GetParameterType(type, isArray, (direction != ParameterDirection.Input));
        }
    }
}
