using System;
using System.Globalization;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// Provides functionality for converting an IVI-COM driver description to IDL language constructs.
	/// </summary>
	public static class IdlTypeUtility
	{
        /// <summary>
        /// Gets an IDL declaration fragment for a return value parameter based
        /// on the specified IVI-COM parameter type.
        /// </summary>
        /// <param name="type">The IVI-COM parameter type object</param>
        /// <param name="isArray">If true, <paramref name="type"/> is treated as being an array of <paramref name="type"/>.</param>
        /// <param name="paramName">A string to be used as the IDL parameter name</param>
        /// <returns>A string containing IDL syntax</returns>
        public static string GetRetValParameterDeclaration(IviComType type, bool isArray, 
            string paramName)
        {
            // Both the type and the name are required. A null value fails here rather than inside
            // the formatter.
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (paramName == null)
            {
                throw new ArgumentNullException("paramName");
            }
            
            string retValAttribute = "[out, retval]";
            // The false argument formats the type as a non-input parameter.
            string idlTypeName = IviComTypeFormatter.GetIdlName(type, isArray, false);

            // Two spaces follow the attribute. For example, type T named "Val" gives "[out,
            // retval]  T Val".
            return String.Format(CultureInfo.InvariantCulture, "{0}  {1} {2}", retValAttribute,
				idlTypeName, paramName);
        }

		/// <summary>
		/// Gets an IDL declaration fragment based on the specified IVI-COM parameter type.
		/// </summary>
        /// <param name="param">The parameter description</param>
		/// <returns>A string containing IDL syntax</returns>
        public static string GetParameterDeclaration(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            // This overload only unpacks the parameter object, after checking it for null.
            return GetParameterDeclaration(param.Type, param.IsArray, param.Direction, param.Name);
        }

		/// <summary>
		/// Gets an IDL declaration fragment based on the specified IVI-COM parameter type.
		/// </summary>
		/// <param name="type">The IVI-COM parameter type object</param>
        /// <param name="isArray">If true, <paramref name="type"/> is treated as being an array of <paramref name="type"/>.</param>
        /// <param name="direction">Direction of the parameter</param>
		/// <param name="paramName">A string to be used as the IDL parameter name</param>
		/// <returns>A string containing IDL syntax</returns>
		public static string GetParameterDeclaration(IviComType type, bool isArray, ParameterDirection direction,
			string paramName)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

            if (paramName == null)
            {
                throw new ArgumentNullException("paramName");
            }
            
            string attributes = GetParameterAttributes(direction);
            // Only In parameters pass true, so the type is formatted differently for input
            // parameters than for Out and InOut.
            string idlTypeName = IviComTypeFormatter.GetIdlName(type, isArray, direction == ParameterDirection.In);

            return String.Format(CultureInfo.InvariantCulture, "{0}  {1} {2}", attributes, idlTypeName, paramName);
		}

		/// <summary>
		/// Gets a string representing parameter attributes based on a specified IVI-COM parameter direction.
		/// </summary>
		/// <param name="direction">The IVI-COM parameter direction type</param>
		/// <returns>A string containing IDL syntax</returns>
		public static string GetParameterAttributes(ParameterDirection direction)
		{
			// A direction that matches no case yields an empty attribute string.
			string result = string.Empty;

			switch (direction)
			{
				case ParameterDirection.In:
					result = "[in]";
					break;
				case ParameterDirection.Out:
				// Out and InOut both give the same attribute text.
				case ParameterDirection.InOut:
					result = "[in, out]";
					break;
			}

			return result;
		}
	}
}
