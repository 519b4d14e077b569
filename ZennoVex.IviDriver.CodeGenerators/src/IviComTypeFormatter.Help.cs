using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// Names IVI-COM types as the C++, C# and Visual Basic syntax of the help pages spells them.
	/// </summary>
	public static partial class IviComTypeFormatter
	{
		/// <summary>
		/// The C++ name: the COM name of a primitive type, an interface as a pointer (e.g.
		/// IFoo*), any other type by its name.
		/// </summary>
		public static string GetCppName(IviComType type)
		{
			if (type == IviComPrimitiveType.Void)
			{
				return "void";
			}

			return (type is IviComInterface) ? type.Name + "*" : type.Name;
		}

		/// <summary>
		/// The C# name: the C# keyword of a primitive type, any other type by its name.
		/// </summary>
		public static string GetCSharpName(IviComType type)
		{
			return GetPrimitiveName(type, "bool", "double", "short", "int", "long", "string", "void");
		}

		/// <summary>
		/// The Visual Basic name: the Visual Basic keyword of a primitive type, any other type by its name.
		/// </summary>
		public static string GetVisualBasicName(IviComType type)
		{
			return GetPrimitiveName(type, "Boolean", "Double", "Short", "Integer", "Long", "String", "Void");
		}

		private static string GetPrimitiveName(IviComType type, params string[] names)
		{
			IviComPrimitiveType[] primitives = { IviComPrimitiveType.Boolean, IviComPrimitiveType.Double, IviComPrimitiveType.Int16,
				IviComPrimitiveType.Int32, IviComPrimitiveType.Int64, IviComPrimitiveType.String, IviComPrimitiveType.Void };
			int index = System.Array.IndexOf(primitives, type);
			return index < 0 ? type.Name : names[index];
		}
	}
}
