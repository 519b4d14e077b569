using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ZennoVex.Nimbus.BuildTool;

/// <summary>
/// Builds a version resource library from the attributes of an assembly.
/// </summary>
internal class AssemblyVersionIdWriter
{
	/// <summary>
	/// Fills the version resource template with the attributes of the specified assembly, compiles it and
	/// links the result into a library.
	/// </summary>
	/// <param name="assemblyPath">The path of the assembly whose attributes are used.</param>
	/// <param name="compilerPath">The path of the executable compiling the filled template.</param>
	/// <param name="linkerPath">The path of the executable linking the compiled template.</param>
	/// <param name="outputFolder">The folder in which the library is created.</param>
	/// <param name="linkerFolder">The working directory of the linker.</param>
	/// <param name="compilerOptions">Additional options passed to the compiler.</param>
	/// <returns>The exit code of the last executable that was run.</returns>
	internal static int GenerateVersionIdFile(string assemblyPath, string compilerPath, string linkerPath, string outputFolder,
		string linkerFolder, string compilerOptions)
	{
		var temporaryFiles = new List<string>();
		try
		{
			// Assembly.LoadFrom keeps the assembly loaded for the life of the process, so the file
			// stays locked until this tool exits.
			Assembly assembly = Assembly.LoadFrom(assemblyPath);
			var content = new StringBuilder(IviVersionIdFileTemplate.IviVersionIdFile);

			// The file version wins over the assembly version because it is the number Windows
			// shows in the file's properties.
			Version version = GetFileVersion(assembly);
			// Any placeholder that a Replace call leaves unfilled reaches the resource compiler
			// unchanged.
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒗᓖᓊᓓᓘᓛᒿᓎᓛᓜᓒᓘᓗᒎ"), version.Major.ToString());
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒗᓖᓒᓗᓘᓛᒿᓎᓛᓜᓒᓘᓗᒎ"), version.Minor.ToString());
			// A Version parsed from a two-part file version such as "1.2" has Build and Revision
			// of -1, and that -1 is written into the template as text.
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒗᓋᓞᓒᓕᓍᒿᓎᓛᓜᓒᓘᓗᒎ"), version.Build.ToString());
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒗᓛᓎᓟᓒᓜᓒᓘᓗᒿᓎᓛᓜᓒᓘᓗᒎ"), version.Revision.ToString());

			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛᒗᓌᓘᓖᓙᓊᓗᓢᒎ"), GetCompany(assembly));
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛᒗᓙᓛᓘᓍᓞᓌᓝᒷᓊᓖᓎᒎ"), GetProduct(assembly));
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛᒗᓌᓘᓙᓢᓛᓒᓐᓑᓝᒎ"), GetCopyright(assembly));
			content.Replace(StringDecoder.Decode("ᒎᓍᓛᓒᓟᓎᓛᒿᓎᓗᓍᓘᓛᒗᓝᓛᓊᓍᓎᓖᓊᓛᓔᒎ"), GetTrademark(assembly));

			string fileName = Path.GetFileName(assemblyPath);
			// The file name fills two placeholders, so the internal and original names in the
			// resource always match.
			content.Replace(StringDecoder.Decode("ᒎᓏᓒᓕᓎᒗᓒᓗᓝᓎᓛᓗᓊᓕᒷᓊᓖᓎᒎ"), fileName);
			content.Replace(StringDecoder.Decode("ᒎᓏᓒᓕᓎᒗᓘᓛᓒᓐᓒᓗᓊᓕᒷᓊᓖᓎᒎ"), fileName);
			content.Replace(StringDecoder.Decode("ᒎᓏᓒᓕᓎᒗᓍᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), GetDescription(assembly));

			// GetTempFileName creates an empty file and returns its path. The file goes on the
			// cleanup list before it is written, so a failed write still leaves nothing behind.
			string sourceFile = Path.GetTempFileName();
			temporaryFiles.Add(sourceFile);
			File.WriteAllText(sourceFile, content.ToString());

			// The compiled file takes the temporary name with a new extension. Because the
			// compiler creates it, it may not exist when cleanup runs, which is why the delete is
			// guarded by File.Exists.
			string compiledFile = Path.ChangeExtension(sourceFile, StringDecoder.Decode("ᓛᓎᓜ"));
			temporaryFiles.Add(compiledFile);

			int exitCode = RunProcess(compilerPath, GetCompilerArguments(sourceFile, compiledFile, compilerOptions));
			// The linker runs only after the compiler succeeds. A non-zero compiler exit code is
			// returned as is, and no library is produced.
			if(exitCode == 0)
			{
				// Only the file name of the library path is used, so the library is always created
				// in outputFolder.
				string libraryPath = Path.Combine(outputFolder, Path.GetFileName(GetLibraryPath(assemblyPath)));
				exitCode = RunProcess(linkerPath, GetLinkerArguments(compiledFile, libraryPath), linkerFolder);
			}
			return exitCode;
		}
		finally
		{
			foreach(string temporaryFile in temporaryFiles)
			{
				// Each delete is wrapped on its own, so a locked file never stops the remaining
				// files from being removed. It also never replaces the exception or exit code
				// already on its way out.
				try
				{
					if(File.Exists(temporaryFile))
						File.Delete(temporaryFile);
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Gets the file version of the assembly, or its assembly version if no file version is defined.
	/// </summary>
	private static Version GetFileVersion(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyFileVersionAttribute), false))
		{
			// When the attribute is applied more than once, only the first instance is used.
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false)
				.Cast<AssemblyFileVersionAttribute>().First();
			// new Version throws if the attribute text is not of the form
			// "major.minor[.build[.revision]]".
			return new Version(attribute.Version);
		}
		// If the assembly has no version at all, GetName().Version can be null, and the version
		// parts then fail when read.
		return assembly.GetName().Version;
	}

	/// <summary>
	/// Gets the description of the assembly, or an empty string.
	/// </summary>
	private static string GetDescription(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyDescriptionAttribute), false))
		{
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)
				.Cast<AssemblyDescriptionAttribute>().First();
			return attribute.Description;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the company of the assembly, or an empty string.
	/// </summary>
	private static string GetCompany(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyCompanyAttribute), false))
		{
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)
				.Cast<AssemblyCompanyAttribute>().First();
			return attribute.Company;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the product of the assembly, or an empty string.
	/// </summary>
	private static string GetProduct(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyProductAttribute), false))
		{
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)
				.Cast<AssemblyProductAttribute>().First();
			return attribute.Product;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the copyright of the assembly, or an empty string.
	/// </summary>
	private static string GetCopyright(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyCopyrightAttribute), false))
		{
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)
				.Cast<AssemblyCopyrightAttribute>().First();
			return attribute.Copyright;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the trademark of the assembly, or an empty string.
	/// </summary>
	private static string GetTrademark(Assembly assembly)
	{
		if(assembly.IsDefined(typeof(AssemblyTrademarkAttribute), false))
		{
			var attribute = assembly.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false)
				.Cast<AssemblyTrademarkAttribute>().First();
			return attribute.Trademark;
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the path of the library built for the specified assembly.
	/// </summary>
	private static string GetLibraryPath(string assemblyPath)
	{
		string folder = Path.GetDirectoryName(assemblyPath);
		string name = Path.GetFileNameWithoutExtension(assemblyPath);
		// Only a dot found after the first character shortens the name. A match at position 0
		// would leave an empty base name, so the full name is kept in that case.
		int index = name.LastIndexOf(StringDecoder.Decode("ᒗᒯᓡ"));
		if(index > 0)
			return Path.Combine(folder, string.Format(StringDecoder.Decode("ᓤᒙᓦᒿᓎᓛᓜᓒᓘᓗᒗᓍᓕᓕ"), name.Substring(0, index)));
		return Path.Combine(folder, string.Format(StringDecoder.Decode("ᓤᒙᓦᒿᓎᓛᓜᓒᓘᓗᒗᓍᓕᓕ"), name));
	}

	/// <summary>
	/// Gets the command line arguments of the compiler.
	/// </summary>
	private static string GetCompilerArguments(string sourceFile, string compiledFile, string compilerOptions)
	{
		return string.Format(StringDecoder.Decode("ᒘᓟᒉᒘᓒᒉᒋᓤᒙᓦᒋᒉᒘᓏᓘᒋᓤᒚᓦᒋᒉᒋᓤᒛᓦᒋ"), compilerOptions, compiledFile, sourceFile);
	}

	/// <summary>
	/// Gets the command line arguments of the linker.
	/// </summary>
	private static string GetLinkerArguments(string compiledFile, string libraryPath)
	{
		return string.Format(StringDecoder.Decode("ᒘᒸᒾᒽᒣᒋᓤᒙᓦᒋᒉᒘᓛᓎᓕᓎᓊᓜᓎᒉᒘᓍᓕᓕᒉᒘᓗᓘᓎᓗᓝᓛᓢᒉᒘᓗᓘᓍᓎᓏᓊᓞᓕᓝᓕᓒᓋᒉᒘᓖᓊᓌᓑᓒᓗᓎᒣᓡᒡᒟᒉᒘᓗᓘᓕᓘᓐᓘᒉᒋᓤᒚᓦᒋ"), libraryPath, compiledFile);
	}

	/// <summary>
	/// Runs the specified executable in its own folder.
	/// </summary>
	private static int RunProcess(string fileName, string arguments)
	{
		return RunProcess(fileName, arguments, Path.GetDirectoryName(fileName));
	}

	/// <summary>
	/// Runs the specified executable and returns its exit code.
	/// </summary>
	private static int RunProcess(string fileName, string arguments, string workingDirectory)
	{
		// UseShellExecute must be false for standard output to be redirected.
		var startInfo = new ProcessStartInfo
		{
			FileName = fileName,
			Arguments = arguments,
			CreateNoWindow = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = workingDirectory
		};

		// The initial value is always overwritten on the normal path. If Process.Start throws, the
		// exception propagates and this value is never returned.
		int exitCode = int.MinValue;
		using(Process process = Process.Start(startInfo))
		{
			// Standard output is read to the end before waiting. Otherwise a tool that fills the
			// pipe buffer blocks, and WaitForExit never returns.
			process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			exitCode = process.ExitCode;
		}
		return exitCode;
	}
}
