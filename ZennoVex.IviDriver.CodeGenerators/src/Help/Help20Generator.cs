namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	using System;
	using System.Text;
	using System.IO;
	using System.Globalization;
	using ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel;
    using ZennoVex.Utility;

	/// <summary>
	/// Generates the Help 2.0 project, collection and registration files.
	/// </summary>
	public class Help20Generator
	{
		/// <summary>
		/// Writes all of the Help 2.0 files to the output directory.
		/// </summary>
		/// <param name="project">The Help project.</param>
		/// <param name="outputFolder">The output directory for the generated
		/// files.</param>
		public static void WriteAllFiles(HelpProject project, string outputFolder)
		{
			// Every generated file name and every filled-in template depends on the project, so a
			// null project is rejected here, before any file is written.
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// Each target path is built with Path.Combine from this folder. The folder must
			// already exist, because File.WriteAllText does not create directories.
			if (outputFolder == null)
			{
				throw new ArgumentNullException("outputFolder");
			}

			// The content methods are instance methods, so one generator is created and reused for
			// all sixteen files.
			Help20Generator helpGenerator = new Help20Generator();

			// Each WriteAllText call overwrites any existing file of the same name. If a later
			// write fails, the files already written stay on disk, so a failed run can leave a
			// partial set.
			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpHxcFilePath(project)),
				helpGenerator.GetHelpHxc(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpHxfFilePath(project)),
				helpGenerator.GetHelpHxf(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpHxtFilePath(project)),
				helpGenerator.GetHelpHxt(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpAHxkFilePath(project)),
				helpGenerator.GetHelpAHxK(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpFHxkFilePath(project)),
				helpGenerator.GetHelpFHxK(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpKHxkFilePath(project)),
				helpGenerator.GetHelpKHxK(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetHelpNHxkFilePath(project)),
				helpGenerator.GetHelpNHxK(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionHxaFilePath(project)),
				helpGenerator.GetCollectionHxa(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionHxcFilePath(project)),
				helpGenerator.GetCollectionHxc(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionHxtFilePath(project)),
				helpGenerator.GetCollectionHxt(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionAHxkFilePath(project)),
				helpGenerator.GetCollectionAHxk(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionFHxkFilePath(project)),
				helpGenerator.GetCollectionFHxk(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionKHxkFilePath(project)),
				helpGenerator.GetCollectionKHxk(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetCollectionNHxkFilePath(project)),
				helpGenerator.GetCollectionNHxk(project));

			File.WriteAllText(
                            Path.Combine(outputFolder, GetH2RegIniFilePath()),
				helpGenerator.GetH2RegIni(project));

			// This always writes a zero-length log file, because GetH2RegLog returns an empty
			// string.
			File.WriteAllText(
                            Path.Combine(outputFolder, GetH2RegLogFilePath()),
				helpGenerator.GetH2RegLog());

			// The viewer and registration tool locations come from NimbusPaths, not from the
			// project. GetViewHelp20Bat throws if either of them is null.
			File.WriteAllText(
                            Path.Combine(outputFolder, GetViewHelp20BatPath()),
				helpGenerator.GetViewHelp20Bat(project, NimbusPaths.DocumentExplorerPath, NimbusPaths.Help20RegistrationPath));
		}

		#region Get{File}FilePath methods

		/// <summary>
		/// Gets the relative file path for the help registration *.hxc file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help registration *.hxc file.</returns>
		public static string GetHelpHxcFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// Doubled braces in the format string become literal braces. For a project named
			// "Foo", this yields "{!Foo}.hxc".
			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}}.hxc",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help files *.hxf file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help files *.hxf file.</returns>
		public static string GetHelpHxfFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}}.hxf",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help's table of contents *.hxt file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help's table of contents *.hxt file.</returns>
		public static string GetHelpHxtFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}}.hxt",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help data *.hxk file with the 'A' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help data *.hxk file with the 'A' index
		/// type.</returns>
		public static string GetHelpAHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// The index letter follows a single space. For "Foo", this gives "{!Foo} A.hxk", and
			// the F, K and N variants differ only in that letter.
			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}} A.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help data *.hxk file with the 'F' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help data *.hxk file with the 'F' index
		/// type.</returns>
		public static string GetHelpFHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}} F.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help data *.hxk file with the 'K' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help data *.hxk file with the 'K' index
		/// type.</returns>
		public static string GetHelpKHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}} K.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the help data *.hxk file with the 'N' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the help data *.hxk file with the 'N' index
		/// type.</returns>
		public static string GetHelpNHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{!{0}}} N.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection's table of attributes *.hxa file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection's table of attributes *.hxa file.</returns>
		public static string GetCollectionHxaFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// The collection names put the fixed prefix before the project part. For "Foo", this
			// gives "{MS.VSCC.v80}{MS.VSCC.v80.en-us}u{!Foo}.hxa", and the sibling methods change
			// only the extension or index letter.
			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}}.hxa",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection registration *.hxc file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection registration *.hxc file.</returns>
		public static string GetCollectionHxcFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}}.hxc",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection's table of contents *.hxt file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection's table of contents *.hxt file.</returns>
		public static string GetCollectionHxtFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}}.hxt",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection data *.hxk file with the 'A' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection data *.hxk file with the 'A' index
		/// type.</returns>
		public static string GetCollectionAHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}} A.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection data *.hxk file with the 'F' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection data *.hxk file with the 'F' index
		/// type.</returns>
		public static string GetCollectionFHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}} F.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection data *.hxk file with the 'K' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection data *.hxk file with the 'K' index
		/// type.</returns>
		public static string GetCollectionKHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}} K.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the collection data *.hxk file with the 'N' index
		/// type.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The relative file path for the collection data *.hxk file with the 'N' index
		/// type.</returns>
		public static string GetCollectionNHxkFilePath(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return string.Format(CultureInfo.InvariantCulture,
                                "{{MS.VSCC.v80}}{{MS.VSCC.v80.en-us}}u{{!{0}}} N.hxk",
				project.Name);
		}

		/// <summary>
		/// Gets the relative file path for the H2Reg.ini registration file.
		/// </summary>
		/// <returns>The relative file path for the H2Reg.ini registration file.</returns>
		public static string GetH2RegIniFilePath()
		{
			// This name is fixed and does not depend on the project, so every project written to
			// the same folder shares it.
			return "{!H2RegInstructions}.ini";
		}

		/// <summary>
		/// Gets the relative file path for the H2Reg.log (output) file.
		/// </summary>
		/// <returns>The relative file path for the H2Reg.log (output) file.</returns>
		public static string GetH2RegLogFilePath()
		{
			return "{!H2RegLog}.log";
		}

		/// <summary>
		/// Gets the relative file path for the ViewHelp20.cmd batch file.
		/// </summary>
		/// <returns>The relative file path for the ViewHelp20.cmd batch file.</returns>
		public static string GetViewHelp20BatPath()
		{
			return "{!ViewHelp20}.cmd";
		}

		#endregion Get{File}FilePath methods

		#region Get{File} methods

		/// <summary>
		/// Gets the contents of the project's *.hxc help registration file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The contents of the project's *.hxc help registration file.</returns>
		public string GetHelpHxc(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// StringBuilder.Replace replaces every occurrence of a placeholder, not just the
			// first. Because each token is closed by "%%", "%%ProjectName%%" cannot match inside
			// "%%ProjectNameCDATA%%", so the order of these calls does not matter.
			StringBuilder helpHxc = new StringBuilder(
				Help20Template.GetHelpHxc());

			helpHxc.Replace("%%ProjectName%%", project.Name);
			helpHxc.Replace("%%ProjectNameCDATA%%", project.Name);
			helpHxc.Replace("%%ProjectGuidString%%", project.Name);
			helpHxc.Replace("%%ProjectGuidStringCDATA%%",
				project.Name);
			// These placeholders get the same relative names that WriteAllFiles uses for the files
			// it writes. This keeps the references in the .hxc file consistent with the files on
			// disk.
			helpHxc.Replace("%%HelpHxfFilePath%%", GetHelpHxfFilePath(project));
			helpHxc.Replace("%%HelpHxtFilePath%%", GetHelpHxtFilePath(project));
			helpHxc.Replace("%%HelpKHxkFilePath%%",
				GetHelpKHxkFilePath(project));
			helpHxc.Replace("%%HelpAHxkFilePath%%",
				GetHelpAHxkFilePath(project));
			helpHxc.Replace("%%HelpFHxkFilePath%%",
				GetHelpFHxkFilePath(project));
			helpHxc.Replace("%%HelpNHxkFilePath%%",
				GetHelpNHxkFilePath(project));

			return helpHxc.ToString();
		}

		/// <summary>
		/// Gets the contents of the project's *.hxf help files file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The contents of the project's *.hxf help files file.</returns>
		public string GetHelpHxf(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder helpHxf = new StringBuilder(
				Help20Template.GetHelpHxf());

			// The whole file list is built first and then substituted into the template in one
			// step. If the project has no topics and no binaries, the placeholder is replaced with
			// nothing.
			helpHxf.Replace("%%ClassesTitle%%", GetClassesTitle(project));

			return helpHxf.ToString();
		}

		/// <summary>
		/// Gets the contents of the project's *.hxt help table of contents file.
		/// </summary>
		/// <param name="project">The help project.</param>
		/// <returns>The contents of the project's *.hxt help table of contents file.</returns>
		public string GetHelpHxt(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder helpHxt = new StringBuilder(
				Help20Template.GetHelpHxt());

			// The table of contents must be non-null. Only its child nodes are emitted, and the
			// root node itself adds no entry.
			helpHxt.Replace("%%TableOfContent%%", GetTableOfContent(
                project.TableOfContents));

			return helpHxt.ToString();
		}

		public string GetHelpAHxK(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// The index files are fixed template text. The project is only checked for null and
			// does not change the output.
			return Help20Template.GetHelpAHxK();
		}

		public string GetHelpFHxK(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetHelpFHxK();
		}

		public string GetHelpKHxK(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetHelpKHxK();
		}

		public string GetHelpNHxK(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetHelpNHxK();
		}

		public string GetCollectionHxa(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder collectionHxa = new StringBuilder(
				Help20Template.GetCollectionHxa());

			collectionHxa.Replace("%%ProjectName%%", project.Name);
			collectionHxa.Replace("%%ProjectNamesTablesOfContentFilePath%%",
				project.Name);

			return collectionHxa.ToString();
		}

		public string GetCollectionHxc(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder collectionHxc = new StringBuilder(
				Help20Template.GetCollectionHxc());

			collectionHxc.Replace("%%ProjectName%%", project.Name);
			collectionHxc.Replace("%%ProjectCopyright%%", project.Copyright);
			// The collection file must refer to the collection-level names, not the help-level
			// ones, because those are the files written next to it.
			collectionHxc.Replace("%%CollectionHxaFilePath%%",
				GetCollectionHxaFilePath(project));
			collectionHxc.Replace("%%CollectionHxtFilePath%%",
				GetCollectionHxtFilePath(project));
			collectionHxc.Replace("%%CollectionKHxkFilePath%%",
				GetCollectionKHxkFilePath(project));
			collectionHxc.Replace("%%CollectionAHxkFilePath%%",
				GetCollectionAHxkFilePath(project));
			collectionHxc.Replace("%%CollectionFHxkFilePath%%",
				GetCollectionFHxkFilePath(project));
			collectionHxc.Replace("%%CollectionNHxkFilePath%%",
				GetCollectionNHxkFilePath(project));

			return collectionHxc.ToString();
		}

		public string GetCollectionHxt(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder collectionHxt = new StringBuilder(
				Help20Template.GetCollectionHxt());

			collectionHxt.Replace("%%ProjectName%%", project.Name);
			collectionHxt.Replace("%%ProjectNameTitle%%", project.Name);

			return collectionHxt.ToString();
		}

		public string GetCollectionAHxk(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// As with the help index files, the collection index files are fixed text and the
			// project does not affect their content.
			return Help20Template.GetCollectionAHxk();
		}

		public string GetCollectionFHxk(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetCollectionFHxk();
		}

		public string GetCollectionKHxk(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetCollectionKHxk();
		}

		public string GetCollectionNHxk(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			return Help20Template.GetCollectionNHxk();
		}

		public string GetH2RegIni(HelpProject project)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			StringBuilder h2RegIni = new StringBuilder(
				Help20Template.GetH2RegIni());

			// Only the collection .hxc and .hxa names are filled in here as relative file names.
			// The remaining placeholders take the project name or description directly.
			h2RegIni.Replace("%%HelpKHxkFilePathInH2Reg%%",
				project.Name);
			h2RegIni.Replace("%%ProjectName%%", project.Name);
			h2RegIni.Replace("%%CollectionTitle%%", project.Name);
			h2RegIni.Replace("%%ProjectNameCDATA%%", project.Name);
			h2RegIni.Replace("%%ProjectGuidStringCDATA%%", project.Name);
			h2RegIni.Replace("%%ProjectDescriptionCDATA%%", project.Description);
			h2RegIni.Replace("%%CollectionHxcFilePath%%",
				GetCollectionHxcFilePath(project));
			h2RegIni.Replace("%%CollectionHxaFilePath%%",
				GetCollectionHxaFilePath(project));

			return h2RegIni.ToString();
		}

		public string GetH2RegLog()
		{
			return string.Empty;
		}

		public string GetViewHelp20Bat(
			HelpProject project,
			string documentExplorerPath,
			string help20RegistrationPath)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}

			// All three arguments are checked before the template is read, so a null path never
			// produces a partly filled script.
			if (documentExplorerPath == null)
			{
				throw new ArgumentNullException("documentExplorerPath");
			}

			if (help20RegistrationPath == null)
			{
				throw new ArgumentNullException("help20RegistrationPath");
			}

			StringBuilder viewHelp20Bat = new StringBuilder(
				Help20Template.GetViewHelp20Bat());

			viewHelp20Bat.Replace("%%ProjectName%%", project.Name);
			viewHelp20Bat.Replace("%%DocumentExplorerPath%%",
				documentExplorerPath);
			viewHelp20Bat.Replace("%%CollectionTitle%%", project.Name);
			viewHelp20Bat.Replace("%%Help20RegSrcFolder%%",
				help20RegistrationPath);

			return viewHelp20Bat.ToString();
		}

		#endregion GET{File} methods

		/// <summary>
		/// Gets the classes title.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <returns>The classes title.</returns>
		private string GetClassesTitle(HelpProject project)
		{
			// Topics are listed before binaries, with one template entry for each item, in the
			// order of each collection.
			StringBuilder classData = new StringBuilder();

			foreach (HelpTopic helpTopic in project.Topics)
			{
				classData.Append(BuildHelpHxfData(helpTopic));
			}

			foreach (HelpItem helpItem in project.Binaries)
			{
				classData.Append(BuildHelpHxfData(helpItem));
			}

			return classData.ToString();
		}

		/// <summary>
		/// Each item must have a NodePath, because it is the only value substituted into the
		/// per-file template.
		/// </summary>
		private static string BuildHelpHxfData(HelpItem helpItem)
		{
			StringBuilder helpItemsData = new StringBuilder(
				Help20Template.GetHelpHxfData());
			helpItemsData.Replace("%%HelpFilePath%%", helpItem.NodePath);

			return helpItemsData.ToString();
		}

		private string GetTableOfContent(HelpTableOfContents tableOfContents)
		{
			StringBuilder tableOfContentData = new StringBuilder();

			foreach (HelpTableOfContentsNode node in tableOfContents.ChildNodes)
			{
				tableOfContentData.Append(BuildTOCData(node));
			}

			return tableOfContentData.ToString();
		}

		/// <summary>
		/// The output is a recursive, well-nested fragment. A node with children writes an opening
		/// entry, then all of its children, then exactly one closing entry. A leaf writes a single
		/// self-contained entry. For example, a parent with two leaves yields open, leaf, leaf,
		/// close.
		/// </summary>
		private string BuildTOCData(HelpTableOfContentsNode node)
		{
			StringBuilder tocData = new StringBuilder();

			// Whether a node has children is checked first, so a parent always gets its own
			// closing entry, even if its title is empty.
			if (node.ChildNodes.Count > 0)
			{
				// Title and Url must be non-null, because their Length is read directly. An empty
				// Url on a parent node means the heading has no page of its own.
				if (node.Url.Length > 0)
				{
					tocData.Append(GetSubTOCWithTitleAndUrlData(
						node.Title, node.Url));
				}
				else
				{
					tocData.Append(GetSubTOCWithTitleData(node.Title));
				}

				foreach (HelpTableOfContentsNode childNode in node.ChildNodes)
				{
					tocData.Append(BuildTOCData(childNode));
				}

				// This closing entry must come after every child entry. Moving it would break the
				// nesting of the whole table of contents.
				tocData.Append(GetEndTOCData());
			}
			else if (node.Title.Length > 0)
			{
				tocData.Append(GetTOCWithTitleAndUrlData(node.Title,
					node.Url));
			}
			else
			{
				tocData.Append(GetTOCWithUrlData(node.Url));
			}

			return tocData.ToString();
		}

		private static string GetTOCWithUrlData(string url)
		{
			StringBuilder noTitleTOCData = new StringBuilder(
				Help20Template.GetNoTitleTOC());
			noTitleTOCData.Replace("%%HelpFilePath%%", url);

			return noTitleTOCData.ToString();
		}

		private static string GetTOCWithTitleAndUrlData(string title,
			string url)
		{
			StringBuilder tocData = new StringBuilder(
				Help20Template.GetTOCWithTitleAndUrl());
			tocData.Replace("%%Title%%", title);
			tocData.Replace("%%HelpFilePath%%", url);
			return tocData.ToString();
		}

		private static string GetSubTOCWithTitleData(string title)
		{
			StringBuilder subTOCData = new StringBuilder(
				Help20Template.GetSubTOCWithTitle());
			subTOCData.Replace("%%Title%%", title);
			return subTOCData.ToString();
		}

		private static string GetSubTOCWithTitleAndUrlData(string title,
			string url)
		{
			StringBuilder subTOCData = new StringBuilder(
				Help20Template.GetSubTOCWithTitleAndUrl());
			subTOCData.Replace("%%Title%%", title);
			subTOCData.Replace("%%HelpFilePath%%", url);

			return subTOCData.ToString();
		}

		/// <summary>
		/// This is the shared closing fragment that matches either kind of opening entry written
		/// for a parent node.
		/// </summary>
		private string GetEndTOCData()
		{
			return Help20Template.GetEndTOC();
		}
	}
}
