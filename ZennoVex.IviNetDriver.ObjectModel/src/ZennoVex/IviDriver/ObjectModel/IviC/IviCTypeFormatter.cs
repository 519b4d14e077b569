namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// Writes IVI-C types as C declarations spell them.
    /// </summary>
    public static class IviCTypeFormatter
    {
        /// <summary>
        /// The C type of a value passed in the given direction: the C name of the type (ViInt32 for
        /// an enumeration); a string passed in is ViConstString, one passed out ViChar (it is
        /// written into a character buffer); ViStatus without a type.
        /// </summary>
        public static string GetCppName(IviCType type, ParameterDirection direction)
        {
            if (type == null)
            {
                return "ViStatus";
            }

            if (type == IviCPrimitiveType.String)
            {
                return direction == ParameterDirection.In ? "ViConstString" : "ViChar";
            }

            return IviCPrimitiveType.ValueTypeOf(type).CName;
        }

        /// <summary>
        /// The pointer mark of a parameter: "*" for a value passed out that is neither an array
        /// nor a character buffer, else nothing.
        /// </summary>
        public static string GetCppPointer(IviCFunctionParameter parameter)
        {
            return (parameter.Direction == ParameterDirection.In || parameter.IsArray || IsBuffer(parameter)) ? string.Empty : "*";
        }

        /// <summary>
        /// The array mark of a parameter: "[]" for an array or a character buffer, else nothing.
        /// </summary>
        public static string GetCppArray(IviCFunctionParameter parameter)
        {
            return (parameter.IsArray || IsBuffer(parameter)) ? "[]" : string.Empty;
        }

        private static bool IsBuffer(IviCFunctionParameter parameter)
        {
            return parameter.Type == IviCPrimitiveType.String && parameter.Direction != ParameterDirection.In;
        }
    }
}
