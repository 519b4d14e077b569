/*
 * Serves as the shared base for the build's MSBuild tasks. The static constructor calls
 * EmbeddedAssemblyLoader.Preload once, before the type is first used. StartStopwatch gives a
 * disposable timer that logs how long its using block ran. The helper methods trim a path and map
 * a Bitness value to WiX strings.
 */
using System;
using System.Diagnostics;
using System.IO;

using Microsoft.Build.Utilities;

namespace ZennoVex.Nimbus.BuildTool
{
    public abstract class NimbusBuildTask : Task
    {
        protected class StopwatchTimer : IDisposable
        {
            private NimbusBuildTask task;
            private Stopwatch stopwatch;

            internal StopwatchTimer(NimbusBuildTask task)
            {
                this.task = task;
                this.stopwatch = Stopwatch.StartNew();
            }

            /// <summary>
            /// Stops the clock and logs the elapsed TimeSpan through the owning task's Log, so only
            /// the span of the enclosing using block is reported.
            /// </summary>
            public void Dispose()
            {
                this.stopwatch.Stop();
                this.task.Log.LogMessage(Resources.ExecutionElapsedTime, this.stopwatch.Elapsed);
            }
        }

        static NimbusBuildTask()
        {
            EmbeddedAssemblyLoader.Preload();
        }

        protected StopwatchTimer StartStopwatch()
        {
            return new StopwatchTimer(this);
        }

        /// <summary>
        /// Removes one trailing DirectorySeparatorChar, so "C:\out\" becomes "C:\out". An empty
        /// string throws IndexOutOfRangeException.
        /// </summary>
        protected string RemoveTrailingSlash(string path)
        {
            if (path[path.Length - 1] == Path.DirectorySeparatorChar)
            {
                path = path.Substring(0, path.Length - 1);
            }

            return path;
        }

        /// <summary>
        /// The WiX platform name of the bitness: "x86" or "x64".
        /// </summary>
        internal string GetBitness(Bitness bitness)
        {
            return (bitness == Bitness.Bit64) ? "x64" : "x86";
        }

        /// <summary>
        /// The Win64 attribute, with its leading space, for a WiX component of the bitness.
        /// </summary>
        internal string GetWin64Attribute(Bitness bitness)
        {
            return (bitness == Bitness.Bit64) ? @" Win64=""yes""" : @" Win64=""no""";
        }
    }
}
