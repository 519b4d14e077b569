/*
 * Builds the text of a Visual Studio solution file by filling placeholder tokens in templates held
 * by SolutionFileTemplate. GetFileContent picks a whole-file template by host version, then
 * substitutes two generated blocks: one project declaration per SolutionFileInfo, and one
 * configuration-platform entry per configuration of each project. SolutionFileInfo and
 * SolutionFileProjectConfigurationInfo are immutable carriers whose constructors reject null
 * strings. Each Get method starts from a fresh StringBuilder, so the generator keeps no state
 * between calls.
 */
using ZennoVex.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZennoVex.IviDriver.CodeGenerators
{
	public class SolutionFileGenerator
	{
		#region Public

		public string GetFileContent(IEnumerable<SolutionFileInfo> solutionInfo, VisualStudioVersion hostVersion)
		{
			StringBuilder content;

			// Only Dev8, Dev9 and Dev10 have a template; any other value throws before the project
			// list is read.
			switch (hostVersion)
			{
				case VisualStudioVersion.Dev8:
					content = new StringBuilder(SolutionFileTemplate.template2005);
					break;
				case VisualStudioVersion.Dev9:
					content = new StringBuilder(SolutionFileTemplate.template2008);
					break;
				case VisualStudioVersion.Dev10:
					content = new StringBuilder(SolutionFileTemplate.template2010);
					break;
				default:
					throw new InvalidOperationException(Resources.UnsupportedVisualStudioVersion);
			}

			// Both blocks are built from solutionInfo, so the sequence is enumerated twice, once
			// for declarations and once for configurations.
			content.Replace("<%ProjectDeclarations%>", GetProjectDeclarations(solutionInfo));
			content.Replace("<%ProjectConfigurationPlatforms%>", GetProjectConfigurationPlatforms(solutionInfo));

			return content.ToString();
		}

		public string GetProjectDeclarations(IEnumerable<SolutionFileInfo> solutionInfo)
		{
			// Aggregate threads one builder through all projects, appending each declaration in
			// input order; an empty sequence yields an empty string.
			return solutionInfo.Aggregate(new StringBuilder(), (builder, projectInfo) => builder.Append(GetProjectDeclaration(projectInfo.ProjectGuid, projectInfo.ProjectTypeGuid, projectInfo.ProjectName, projectInfo.ProjectFileRelativePath))).ToString();
		}

		public string GetProjectDeclaration(Guid projectGuid, Guid projectTypeGuid, string projectName, string projectFileRelativePath)
		{
			StringBuilder content = new StringBuilder(SolutionFileTemplate.projectDeclaration);

			// The "B" format writes the GUID in braces with hyphens, as solution files expect.
			content.Replace("<%ProjectGuid%>", projectGuid.ToString("B"));
			content.Replace("<%ProjectTypeGuid%>", projectTypeGuid.ToString("B"));
			content.Replace("<%ProjectName%>", projectName);
			content.Replace("<%ProjectFileRelativePath%>", projectFileRelativePath);

			return content.ToString();
		}

		public string GetProjectConfigurationPlatforms(IEnumerable<SolutionFileInfo> solutionInfo)
		{
			StringBuilder content = new StringBuilder();

			foreach (var projectInfo in solutionInfo)
			{
				// Entries are grouped per project in project order; a project with no
				// configurations adds nothing.
				foreach (var configurationInfo in projectInfo.Configurations)
				{
					// The GUID written here is the configuration's own ProjectGuid, not the owning
					// project's; nothing checks that the two match.
					content.Append(GetProjectConfigurationPlatform(configurationInfo.ProjectGuid, configurationInfo.Configuration, configurationInfo.SolutionPlatform, configurationInfo.ProjectPlatform, configurationInfo.Build));
				}
			}

			return content.ToString();
		}

		public string GetProjectConfigurationPlatform(Guid projectGuid, string configuration, string solutionPlatform, string projectPlatform, bool build)
		{
			StringBuilder content = new StringBuilder(SolutionFileTemplate.projectConfigurationPlatforms);

			content.Replace("<%ActiveConfiguration%>", GetProjectActiveConfiguration(projectGuid, configuration, solutionPlatform, projectPlatform));
			// With build false the token becomes empty, so the entry holds only the
			// active-configuration text; with build true both templates are filled with the same
			// four values.
			content.Replace("<%BuildConfiguration%>", build ? GetProjectBuildConfiguration(projectGuid, configuration, solutionPlatform, projectPlatform) : String.Empty);

			return content.ToString();
		}

		public string GetProjectActiveConfiguration(Guid projectGuid, string configuration, string solutionPlatform, string projectPlatform)
		{
			StringBuilder content = new StringBuilder(SolutionFileTemplate.projectActiveConfiguration);

			content.Replace("<%ProjectGuid%>", projectGuid.ToString("B"));
			content.Replace("<%Configuration%>", configuration);
			content.Replace("<%SolutionPlatform%>", solutionPlatform);
			content.Replace("<%ProjectPlatform%>", projectPlatform);

			return content.ToString();
		}

		/// <summary>
		/// Same substitutions as GetProjectActiveConfiguration, applied to the build template
		/// instead.
		/// </summary>
		public string GetProjectBuildConfiguration(Guid projectGuid, string configuration, string solutionPlatform, string projectPlatform)
		{
			StringBuilder content = new StringBuilder(SolutionFileTemplate.projectBuildConfiguration);

			content.Replace("<%ProjectGuid%>", projectGuid.ToString("B"));
			content.Replace("<%Configuration%>", configuration);
			content.Replace("<%SolutionPlatform%>", solutionPlatform);
			content.Replace("<%ProjectPlatform%>", projectPlatform);

			return content.ToString();
		}

		#endregion
	}

	public class SolutionFileInfo
	{
		#region Constructors

		/// <summary>
		/// Because configurations is params, callers may list them inline, and passing none gives
		/// an empty array rather than null; only an explicit null array throws. GUIDs are not
		/// validated, so Guid.Empty is accepted.
		/// </summary>
		public SolutionFileInfo(Guid projectGuid, Guid projectTypeGuid, string projectName, string projectFileRelativePath, params SolutionFileProjectConfigurationInfo[] configurations)
		{
			if (projectName == null)
			{
				throw new ArgumentNullException("projectName");
			}
			if (projectFileRelativePath == null)
			{
				throw new ArgumentNullException("projectFileRelativePath");
			}
			if (configurations == null)
			{
				throw new ArgumentNullException("configurations");
			}

			this.ProjectGuid = projectGuid;
			this.ProjectTypeGuid = projectTypeGuid;
			this.ProjectName = projectName;
			this.ProjectFileRelativePath = projectFileRelativePath;
			this.Configurations = configurations;
		}

		#endregion

		#region Properties

		public Guid ProjectGuid { get; private set; }
		public Guid ProjectTypeGuid { get; private set; }
		public string ProjectName { get; private set; }
		public string ProjectFileRelativePath { get; private set; }

		/// <summary>
		/// Holds the array passed to the constructor as given, not a copy.
		/// </summary>
		public IEnumerable<SolutionFileProjectConfigurationInfo> Configurations { get; private set; }

		#endregion
	}

	public class SolutionFileProjectConfigurationInfo
	{
		#region Constructors

		/// <summary>
		/// Null strings are rejected but empty strings pass and are written into the template
		/// unchanged; build only decides whether the build line is emitted.
		/// </summary>
		public SolutionFileProjectConfigurationInfo(Guid projectGuid, string configuration, string solutionPlatform, string projectPlatform, bool build)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}
			if (solutionPlatform == null)
			{
				throw new ArgumentNullException("solutionPlatform");
			}
			if (projectPlatform == null)
			{
				throw new ArgumentNullException("projectPlatform");
			}

			this.ProjectGuid = projectGuid;
			this.Configuration = configuration;
			this.SolutionPlatform = solutionPlatform;
			this.ProjectPlatform = projectPlatform;
			this.Build = build;
		}

		#endregion

		#region Properties

		public Guid ProjectGuid { get; private set; }
		public string SolutionPlatform { get; private set; }
		public string ProjectPlatform { get; private set; }
		public string Configuration { get; private set; }
		public bool Build { get; private set; }

		#endregion
	}
}
