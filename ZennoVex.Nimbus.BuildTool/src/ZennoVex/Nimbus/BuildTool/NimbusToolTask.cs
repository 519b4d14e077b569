using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Build.Framework;

namespace ZennoVex.Nimbus.BuildTool
{
  /// <summary>Encpsulates the basic structure and tasks associated with running any standalone <c>Nimbus.Tool</c>.</summary>  
  public abstract class NimbusToolTask : NimbusBuildTask
  {
    /// <summary>Overrides the base class <see cref="NimbusBuildTask.Execute"/> method to factilitate execution and output processing for any <c>Nimbus.Tool</c> task.</summary>
    public override bool Execute()
    {
      bool wasExecutionSuccessful;
      try
      {
        // Int32.MinValue stays as the exit code when the tool never runs or fails before exiting.
        ExitCode = Int32.MinValue;

        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.FileName = GenerateFullPathToTool();
        startInfo.Arguments = GenerateCommandLineCommands();
        startInfo.CreateNoWindow = true;
        startInfo.RedirectStandardOutput = true;
        startInfo.UseShellExecute = false;

        // The check makes a missing tool fail with a clear file name rather than a process start
        // error.
        if(!File.Exists(startInfo.FileName)) throw new FileNotFoundException("The file does not exist.", startInfo.FileName);

        Log.LogMessage("Executing [\"{0}\" {1}].", startInfo.FileName, startInfo.Arguments);
        using(StopwatchTimer stopwatch = StartStopwatch())
        {
          using(Process process = Process.Start(startInfo))
          {
            // Standard output is read to the end before waiting for exit; waiting first could
            // deadlock once the redirected pipe buffer fills.
            XDocument outputDoc = XDocument.Load(process.StandardOutput);
            process.WaitForExit();
            ExitCode = process.ExitCode;
            // Entries are logged after the exit code is stored, but only the exit code decides
            // success; logged errors alone do not fail the task.
            LogToolOutput(outputDoc);
          }
        }

        wasExecutionSuccessful = (ExitCode == 0);
      }
      catch(Exception ex)
      {
        // Any failure, including malformed XML from the tool, is reported as a build error and
        // makes the task return false.
        Log.LogErrorFromException(ex, showStackTrace: true, showDetail: true, file: "Build task execution failed.");
        wasExecutionSuccessful = false;
      }

      return wasExecutionSuccessful;
    }

    /// <summary>
    /// Derived types must override to return the name of the tool being invoked. 
    /// </summary>
    protected abstract string ToolName
    {
      get;
    }

    /// <summary>
    /// Derived types must override to provide the full path to the tool to be invoked.
    /// </summary> 
    protected abstract string GenerateFullPathToTool();

    /// <summary>
    /// Derived types must override to provide the complete command line command collection to be specified when invoking the tool.
    /// </summary> 
    protected abstract string GenerateCommandLineCommands();

    /// <summary>
    /// Gets or sets the directory to which any temporary outputs should be written.
    /// </summary>
    public string IntermediateOutputDirectory
    {
      get;
      set;
    }

    /// <summary>Gets the exit code returned by the invoked tool.</summary>
    [Output]
    public int ExitCode 
    { 
      get; 
      protected set; 
    }

    /// <summary>
    /// Logs the tool output, as a serialized list of log entries, to the build engine.
    /// </summary>  
    /// <param name="srcDoc">The source document containing the serialized output to be logged.</param>
    private void LogToolOutput(XDocument srcDoc)
    {
      foreach(ToolLogEntry entry in GetLogEntries(srcDoc))
      {
        EntryLogger logEntryDelegate = GetEntryLogger(entry.Collection);
        logEntryDelegate(entry);
      }
    }

    /// <summary>
    /// Returns the <see cref="EntryLogger"/> matching a specified <see cref="OutputCollection"/> value.
    /// </summary> 
    /// <param name="collection">Identifies the output collection to which the <see cref="EntryLogger"/> should apply.</param>
    private EntryLogger GetEntryLogger(OutputCollection collection)
    {
      switch(collection)
      {
        case OutputCollection.Messages:
          return LogMessage;
        
        case OutputCollection.Warnings:
          return LogWarning;
        
        case OutputCollection.Errors:
          return LogError;
        
        case OutputCollection.Exceptions:
          return LogException;
        
        default:
          // Unreachable for parsed values, since GetLogEntries only yields defined collections.
          throw new ArgumentException(String.Format(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒉᒸᓞᓝᓙᓞᓝᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᒑᓤᒙᓦᒒ"), collection));
      }
    }

    /// <summary>
    /// Logs an entry as a build message.
    /// </summary> 
    /// <param name="entry">The entry to be logged.</param>
    private void LogMessage(ToolLogEntry entry)
    {
      if(entry.IsDetailed)
      {
        // xbuild's TaskLoggingHelper has no LogMessage overload that takes a location, so the
        // location is written into the text, in the form the build log gives warnings and errors.
        Log.LogMessage(MessageImportance.Normal, "{0}({1},{2}): {3}", entry.SourceFilePath, entry.StartLineNumber, entry.StartColumn, entry.Message);
      }
      else
      {
        Log.LogMessage(entry.Message);
      }
    }

    /// <summary>
    /// Logs an entry as a build warning.
    /// </summary> 
    /// <param name="entry">The entry to be logged.</param>
    private void LogWarning(ToolLogEntry entry)
    {
      if(entry.IsDetailed)
      {
        Log.LogWarning(subcategory: string.Empty, warningCode: string.Empty, helpKeyword: string.Empty, file: entry.SourceFilePath, lineNumber: entry.StartLineNumber, columnNumber: entry.StartColumn, endLineNumber: entry.EndLineNumber, endColumnNumber: entry.EndColumn, message: entry.Message);
      }
      else
      {
        Log.LogWarning(entry.Message);
      }
    }

    /// <summary>
    /// Logs an entry as a build error.
    /// </summary> 
    /// <param name="entry">The entry to be logged.</param>
    private void LogError(ToolLogEntry entry)
    {
      if(entry.IsDetailed)
      {
        Log.LogError(subcategory: string.Empty, errorCode: string.Empty, helpKeyword: string.Empty, file: entry.SourceFilePath, lineNumber: entry.StartLineNumber, columnNumber: entry.StartColumn, endLineNumber: entry.EndLineNumber, endColumnNumber: entry.EndColumn, message: entry.Message);
      }
      else
      {
        Log.LogError(entry.Message);
      }
    }

    /// <summary>
    /// Logs an exception entry as a build error.
    /// </summary> 
    /// <param name="entry">The entry to be logged.</param>
    private void LogException(ToolLogEntry entry)
    {
      // Exceptions are logged as errors, so they surface in the build the same way as tool errors.
      if(entry.IsDetailed)
      {
        Log.LogError(subcategory: string.Empty, errorCode: string.Empty, helpKeyword: string.Empty, file: entry.SourceFilePath, lineNumber: entry.StartLineNumber, columnNumber: entry.StartColumn, endLineNumber: entry.EndLineNumber, endColumnNumber: entry.EndColumn, message: entry.Message);
      }
      else
      {
        Log.LogError(entry.Message);
      }
    }

    /// <summary>
    /// Generates a sequence of <see cref="ToolLogEntry"/> objects corresponding to the log entries identified in the specified input document.
    /// </summary> 
    /// <param name="srcDoc">The document containing the serialized tool output.</param>
    private IEnumerable<ToolLogEntry> GetLogEntries(XDocument srcDoc)
    {
      // A missing root element yields no entries rather than an exception.
      var outputs = ((srcDoc.Element("output") != null) ? srcDoc.Element("output").Elements("entry") : Enumerable.Empty<XElement>());
      foreach(XElement output in outputs)
      {
        XAttribute xItemType = output.Attribute("outputCollection");
        if(xItemType == null) continue;

        OutputCollection? collection = null;
        try
        {
          // Enum.Parse here is case-sensitive and also accepts numeric strings; unknown names are
          // skipped without a message.
          collection = (OutputCollection)Enum.Parse(typeof(OutputCollection), xItemType.Value);
        }
        catch
        {
        }

        if(!collection.HasValue) continue;
        yield return new ToolLogEntry(output, collection.Value);
      }
    }

    /// <summary>
    /// Defines the output groupings reported by the tool and supported by the build task.
    /// </summary>
    internal enum OutputCollection
    {
      Messages,
      Warnings,
      Errors,
      Exceptions
    }

    /// <summary>
    /// Represents a single log entry (message, warning, error, or exception) to be processed by the build engine.
    /// </summary>
    internal class ToolLogEntry
    {
      internal OutputCollection Collection { get; private set; }
      internal string Message { get; private set; }
      internal bool IsDetailed { get; private set; }
      internal int StartLineNumber { get; private set; }
      internal int EndLineNumber { get; private set; }
      internal int StartColumn { get; private set; }
      internal int EndColumn { get; private set; }
      internal string SourceFilePath { get; private set; }

      internal ToolLogEntry(XElement entry, OutputCollection collection)
      {
        Collection = collection;
        IsDetailed = false;

        if(collection == OutputCollection.Exceptions)
        {
          Message = FormatAsMessage(entry);
        }
        else
        {
          // A non-exception entry without a Message element throws here and stops output
          // processing.
          Message = entry.Element("message").Value;
        }
        
        XElement xStartLineNumber = entry.Element("startLine");
        XElement xEndLineNumber = entry.Element("endLine");
        XElement xStartColumn = entry.Element("startColumn");
        XElement xEndColumn = entry.Element("endColumn");
        XElement xSourceFilePath = entry.Element(StringDecoder.Decode("ᓜᓘᓞᓛᓌᓎᒯᓒᓕᓎᒹᓊᓝᓑ"));
        // Location details are used only when all five elements exist and every number parses;
        // otherwise the entry is logged without a location.
        if(xStartLineNumber != null && xEndLineNumber != null && xStartColumn != null && xEndColumn != null && xSourceFilePath != null)
        {
          try
          {
            StartLineNumber = Int32.Parse(xStartLineNumber.Value);
            EndLineNumber = Int32.Parse(xEndLineNumber.Value);
            StartColumn = Int32.Parse(xStartColumn.Value);
            EndColumn = Int32.Parse(xEndColumn.Value);
            SourceFilePath = xSourceFilePath.Value;

            IsDetailed = true;
          }
          catch
          {
          }
        }
      }

      /// <summary>
      /// Formats an exception entry, including its chain of inner exceptions, as a single message.
      /// </summary> 
      /// <param name="entry">The exception entry to be formatted.</param>
      private string FormatAsMessage(XElement entry)
      {
        var srcMsg = string.Format("[{0}] {1}", entry.Element("type").Value, entry.Element("message").Value);

        var innerException = entry.Element("innerException");
        // An empty InnerException element ends the chain, matching the empty marker that the
        // report writer emits.
        if(innerException != null && innerException.HasElements)
        {
          return string.Format(StringDecoder.Decode("ᓤᒙᓦᒉᒦᒧᒉᓤᒚᓦ"), srcMsg, FormatAsMessage(innerException));
        }

        return srcMsg;
      }
    }

    /// <summary>
    /// Defines the callback method signature to be used when generating each build task log entry.
    /// </summary>
    private delegate void EntryLogger(ToolLogEntry entry);
  }
}
