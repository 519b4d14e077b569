using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// Names IVI-COM types as the generated sources spell them.
	/// </summary>
	public static partial class IviComTypeFormatter
	{
		/// <summary>
		/// The IDL type of a parameter or return value: interfaces are passed as pointers, arrays
		/// as a pointer to a SAFEARRAY of the element type, and every value that is not an input
		/// by pointer, e.g. LONG, LONG* and SAFEARRAY(LONG)*.
		/// </summary>
		public static string GetIdlName(IviComType type, bool isArray, bool isInput)
		{
			string name = (type is IviComInterface) ? type.Name + "*" : type.Name;

			if (isArray)
			{
				return "SAFEARRAY(" + name + ")*";
			}

			return isInput ? name : name + "*";
		}
	}
}
