/*
 * Turns the build tool's command line into a CommandLineArguments object. The expected order is an
 * optional /debug flag, one action switch, the input assembly path, the intermediate output
 * directory, and then any extra arguments. Parse returns null for any malformed line, and
 * InvalidCommandLineMessage is the text for that case. Intermediate paths are built by putting the
 * input file names under the output directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class CommandLineArguments
    {
        internal Boolean Debug { get; private set; }
        internal BuildAction Action { get; private set; }
        internal String InputAssemblyPath { get; private set; }
        internal String InputAssemblyPDBPath { get; private set; }
        internal String IntermediateOutputDirectory { get; private set; }
        internal String IntermediateAssemblyPath { get; private set; }
        /// <summary>
        /// Unlike the other properties, its setter is assembly-wide, so code outside Parse can
        /// replace it after parsing.
        /// </summary>
        internal String IntermediateAssemblyPDBPath { get; set; }
        internal List<String> Extras { get; private set; }

        internal static String InvalidCommandLineMessage
        {
            get
            {
                return String.Format(
                    "Invalid Nimbus Build Tool command line.{0}"
                    + "Usage: (/weave | /finalize | /configure | /genverid) "
                    + "path-to-input-assembly intermediate-output-dir [arguments specific to action].",
                    Environment.NewLine);
            }
        }

        internal static CommandLineArguments Parse(
            String[] args)
        {
            // Three arguments are the minimum: an action, an input path and an output directory.
            if (args == null || args.Length < 3)
            {
                return null;
            }

            Int32 i = 0;
            Boolean debug = false;
            // /debug is recognised only as the first argument and in any letter case. It shifts
            // everything by one, so "/debug /weave a.dll obj" needs four arguments.
            if (args[0].ToLower() == "/debug")
            {
                i++;
                debug = true;
            }
            if (args.Length < i + 3)
            {
                return null;
            }

            BuildAction action = BuildAction.Unknown;

            // Any unrecognised switch leaves the action Unknown and makes Parse return null.
            switch (args[i++].ToLower())
            {
                case "/weave": action = BuildAction.Weave;
                    break;
                case "/finalize": action = BuildAction.Finalize;
                    break;
                case "/configure": action = BuildAction.Configure;
                    break;
                case "/genverid": action = BuildAction.GenerateVersionId;
                    break;
            }
            if (action == BuildAction.Unknown)
            {
                return null;
            }

            String inputAssemblyPath = args[i++];
            String intermediateOutputDir = args[i++];
            // Only the input assembly must exist; the output directory is not checked.
            if (!File.Exists(inputAssemblyPath))
            {
                return null;
            }

            // The PDB is expected beside the assembly with the same base name, e.g. "bin\App.dll"
            // becomes "bin\App.pdb"; it is set to empty when that file is absent.
            String inputAssemblyPDBPath = Path.ChangeExtension(inputAssemblyPath, "pdb");
            if (!File.Exists(inputAssemblyPDBPath))
            {
                inputAssemblyPDBPath = String.Empty;
            }

            List<String> extras = new List<string>();
            // Everything after the output directory is kept in order for the action to interpret;
            // the list may be empty.
            for (Int32 j = i; j < args.Length; j++)
            {
                extras.Add(args[j]);
            }

            // With no PDB, Path.GetFileName of the empty string is empty, so
            // IntermediateAssemblyPDBPath becomes the output directory itself.
            CommandLineArguments result = new CommandLineArguments()
            {
                Debug = debug,
                Action = action,
                InputAssemblyPath = inputAssemblyPath,
                InputAssemblyPDBPath = inputAssemblyPDBPath,
                IntermediateOutputDirectory = intermediateOutputDir,
                IntermediateAssemblyPath = Path.Combine(intermediateOutputDir, Path.GetFileName(inputAssemblyPath)),
                IntermediateAssemblyPDBPath = Path.Combine(intermediateOutputDir, Path.GetFileName(inputAssemblyPDBPath)),
                Extras = extras
            };

            return result;
        }
    }
}
