namespace ZennoVex.IviDriver.CodeGenerators
{
	/// <summary>
	/// The Visual Studio versions a solution file can be written for.
	/// </summary>
	public enum VisualStudioVersion
	{
		/// <summary>Visual Studio 2005.</summary>
		Dev8,
		/// <summary>Visual Studio 2008.</summary>
		Dev9,
		/// <summary>Visual Studio 2010.</summary>
		Dev10
	}
}
