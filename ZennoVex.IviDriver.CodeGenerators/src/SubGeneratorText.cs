namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// Names of the typed attribute accessor functions listed in a function panel sub file; each is
	/// appended to the library prefix.
	/// </summary>
	internal static class SubGeneratorText
	{
		internal const string GetAttributeViInt32FunctionName = "_GetAttributeViInt32";
		internal const string SetAttributeViInt32FunctionName = "_SetAttributeViInt32";
		internal const string SetAttributeViInt32WithRepeatedCapabilityFunctionName = "_SetAttributeViInt32WithRepCap";
		internal const string GetAttributeViInt64FunctionName = "_GetAttributeViInt64";
		internal const string SetAttributeViInt64FunctionName = "_SetAttributeViInt64";
		internal const string SetAttributeViInt64WithRepeatedCapabilityFunctionName = "_SetAttributeViInt64WithRepCap";
		internal const string GetAttributeViReal64FunctionName = "_GetAttributeViReal64";
		internal const string SetAttributeViReal64FunctionName = "_SetAttributeViReal64";
		internal const string SetAttributeViReal64WithRepeatedCapabilityFunctionName = "_SetAttributeViReal64WithRepCap";
		internal const string GetAttributeViSessionFunctionName = "_GetAttributeViSession";
		internal const string SetAttributeViSessionFunctionName = "_SetAttributeViSession";
		internal const string SetAttributeViSessionWithRepeatedCapabilityFunctionName = "_SetAttributeViSessionWithRepCap";
		internal const string GetAttributeViBooleanFunctionName = "_GetAttributeViBoolean";
		internal const string SetAttributeViBooleanFunctionName = "_SetAttributeViBoolean";
		internal const string SetAttributeViBooleanWithRepeatedCapabilityFunctionName = "_SetAttributeViBooleanWithRepCap";
		internal const string GetAttributeViStringFunctionName = "_GetAttributeViString";
		internal const string SetAttributeViStringFunctionName = "_SetAttributeViString";
		internal const string SetAttributeViStringWithRepeatedCapabilityFunctionName = "_SetAttributeViStringWithRepCap";
	}
}
