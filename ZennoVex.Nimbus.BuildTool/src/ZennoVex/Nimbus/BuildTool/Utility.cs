/*
 * Holds small helpers for the build tool: best-effort file deletion, stripping quotes from a path,
 * and an in-memory log. Each BuildLog Log* method appends one MessageEntry to a shared static
 * list, and the message text is formatted at that moment. Nothing is printed until Flush, which
 * writes every entry in logged order as indented XML to standard output under one output root.
 * When an entry carries an exception, its chain of inner exceptions is written as nested elements.
 * ProcessExitCode holds the integer codes the process returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace ZennoVex.Nimbus.BuildTool
{
  /// <summary>
  /// Utility methods.
  /// </summary>
  [SecuritySafeCritical]
  internal static class Utility
  {
    /// <summary>
    /// Try to delete the specified file, don't worry about exceptions.
    /// </summary>
    internal static void SafeDelete(string filePath)
    {
      // Every exception is swallowed, including those from a locked file, missing permission or an
      // invalid path. The caller therefore cannot tell whether the file was removed.
      try { if(File.Exists(filePath)) File.Delete(filePath); } catch { /* Don't worry about exceptions here */ }
    }

    /// <summary>
    /// Remove surrounding quotes if the passed in string is a quoted path.
    /// </summary>
    internal static string RemovePathQuotes(string path)
    {
      // The path must not be null, and quotes are removed only when both ends have one. Only the
      // outer pair goes, so "\"C:\\a b\"" becomes C:\a b and any inner quotes stay.
      if(path.StartsWith("\"", StringComparison.Ordinal) && path.EndsWith("\"", StringComparison.Ordinal))
        path = path.Substring(1, path.Length - 2);
      return path;
    }
  }

  /// <summary>
  /// BuildLog messages are cached and then written as XML to the console.
  /// </summary>
  internal static class BuildLog
  {
    /// <summary>
    /// Shared by all Log* methods and read by Flush; it grows for the life of the process, and
    /// Flush does not clear it, so a second Flush writes the same entries again.
    /// </summary>
    private static List<MessageEntry> Messages = new List<MessageEntry>();

    [System.Reflection.Obfuscation(ApplyToMembers = false)]
    private enum OutputCollection
    {
      /// <summary>
      /// Flush writes these names through ToString as the outputCollection attribute, so renaming a
      /// member changes the XML output.
      /// </summary>
      Messages,
      Warnings,
      Errors,
      Exceptions
    }

    /// <summary>
    /// Immutable record of one logged item; all values are fixed when it is constructed.
    /// </summary>
    private class MessageEntry
    {
      /// <summary>
      /// Message-only form: there is no exception or source location, and subcategory, error code
      /// and help keyword are empty.
      /// </summary>
      internal MessageEntry(OutputCollection outputCollection, string message, params object[] messageArgs)
        : this(outputCollection, null, string.Empty, string.Empty, string.Empty, null, message, messageArgs)
      {
      }
      // Two-argument constructor indicating that an exception is being propagated.
      internal MessageEntry(OutputCollection outputCollection, Exception ex)
        : this(outputCollection, ex, string.Empty, string.Empty, string.Empty, null, string.Empty)
      {
      }
      // Full constructor.
      internal MessageEntry(OutputCollection outputCollection, Exception ex, string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
      {
        // TimeStamp is recorded but Flush does not write it.
        this.TimeStamp = System.DateTime.Now;
        this.Collection = outputCollection;
        this.Exception = ex;
        // Formatting happens when the entry is logged, not at Flush. LogMessage("Copied {0}
        // files", 3) stores "Copied 3 files". A message with a placeholder but too few arguments
        // makes string.Format throw, and literal braces must be doubled.
        this.Message = string.Format(message, messageArgs);
        this.Subcategory = subcategory;
        this.ErrorCode = errorCode;
        this.HelpKeyword = helpKeyword;
        this.SourceLocation = sourceLocation;
      }
      internal DateTime TimeStamp { get; private set; }
      internal OutputCollection Collection { get; private set; }
      internal string Message { get; private set; }
      internal string Subcategory { get; private set; }
      internal string ErrorCode { get; private set; }
      internal string HelpKeyword { get; private set; }
      internal Exception Exception { get; private set; }
      internal SourceLocation SourceLocation { get; private set; }
    }

    #region LogMessage and LogWarning and LogError

    /// <summary>
    /// Each level has a short overload and a full one. Subcategory, error code and help keyword are
    /// stored by the full overloads, but Flush outputs only the message and the source location.
    /// </summary>
    internal static void LogMessage(string message, params object[] messageArgs)
    {
      MessageEntry entry = new MessageEntry(OutputCollection.Messages, message, messageArgs);
      Messages.Add(entry);
    }
    internal static void LogMessage(string subcategory, string errorCode, string helpKeyword, 
      SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      Messages.Add(new MessageEntry(OutputCollection.Messages, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
    }

    internal static void LogWarning(string message, params object[] messageArgs)
    {
      MessageEntry entry = new MessageEntry(OutputCollection.Warnings, message, messageArgs);
      Messages.Add(entry);
    }
    internal static void LogWarning(string subcategory, string errorCode, string helpKeyword,
      SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      Messages.Add(new MessageEntry(OutputCollection.Warnings, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
    }

    /// <summary>
    /// Message stays empty and SourceLocation null here, so Flush writes only the exception element
    /// for this entry.
    /// </summary>
    internal static void LogWarningFromException(Exception exception)
    {
      MessageEntry entry = new MessageEntry(OutputCollection.Warnings, exception);
      Messages.Add(entry);
    }
    internal static void LogWarningFromException(Exception exception, string subcategory, string errorCode, string helpKeyword,
      SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      Messages.Add(new MessageEntry(OutputCollection.Warnings, exception, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
    }

    internal static void LogError(string message, params object[] messageArgs)
    {
      MessageEntry entry = new MessageEntry(OutputCollection.Errors, message, messageArgs);
      Messages.Add(entry);
    }
    internal static void LogError(string subcategory, string errorCode, string helpKeyword,
     SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      Messages.Add(new MessageEntry(OutputCollection.Errors, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
    }

    internal static void LogErrorFromException(Exception exception)
    {
      MessageEntry entry = new MessageEntry(OutputCollection.Errors, exception);
      Messages.Add(entry);
    }
    internal static void LogErrorFromException(Exception exception, string subcategory, string errorCode, string helpKeyword,
     SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      Messages.Add(new MessageEntry(OutputCollection.Errors, exception, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
    }

    #endregion

    /// <summary>
    /// Pass an empty enclosingElementName for an inner exception: its fields then go straight into
    /// the caller's innerException element and no extra entry wrapper is added.
    /// </summary>
    private static void OutputException(System.Xml.XmlTextWriter xmlWriter, string enclosingElementName, Exception ex)
    {
        if (!String.IsNullOrEmpty(enclosingElementName))
        {
            xmlWriter.WriteStartElement(enclosingElementName);
            xmlWriter.WriteAttributeString("outputCollection", "Exceptions");
        }
        try
        {
            xmlWriter.WriteElementString("type", ex.GetType().FullName);
            xmlWriter.WriteElementString("message", ex.Message);
            xmlWriter.WriteElementString("stackTrace", ex.StackTrace);
            // An empty innerException element is written when there is no inner exception, so each
            // exception block has the same four children.
            if (ex.InnerException != null)
            {
                xmlWriter.WriteStartElement("innerException");
                try { OutputException(xmlWriter, String.Empty, ex.InnerException); } finally { xmlWriter.WriteEndElement(); }
            }
            else
                xmlWriter.WriteElementString("innerException", string.Empty);
        }
        finally
        {
            // Runs in finally so that start and end elements stay balanced even if writing a field
            // throws.
            if (!String.IsNullOrEmpty(enclosingElementName)) xmlWriter.WriteEndElement();
        }
    }
    internal static void Flush()
    {
      // Builds one output root with one entry element per logged item, in the order the items were
      // added.
      System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(Console.Out);
      xmlWriter.Formatting = System.Xml.Formatting.Indented;
      xmlWriter.WriteStartElement("output");
      try
      {
        foreach(MessageEntry entry in Messages)
        {
          // Entries with an exception are written from the exception, followed by a normal entry
          // when a message or source location was passed with LogWarningFromException or
          // LogErrorFromException.
          if (entry.Exception != null)
            OutputException(xmlWriter, "entry", entry.Exception);
          // Example: LogErrorFromException(ex) has an empty message and a null location, so it
          // yields only the exception entry. LogErrorFromException(ex, "", "", "", null, "Bad
          // {0}", 7) yields the exception entry followed by an Errors entry whose message is "Bad
          // 7".
          if (entry.Exception == null || !string.IsNullOrEmpty(entry.Message) || entry.SourceLocation != null)
          {
            xmlWriter.WriteStartElement("entry");
            try
            {
              xmlWriter.WriteAttributeString("outputCollection", entry.Collection.ToString());
              xmlWriter.WriteElementString("message", entry.Message);
              // Source file and line/column values appear only when a SourceLocation was given.
              // The numbers are written with ToString.
              if(entry.SourceLocation != null)
              {
                xmlWriter.WriteElementString("sourceFilePath", entry.SourceLocation.SourceFile);
                xmlWriter.WriteElementString("startLine", entry.SourceLocation.StartLine.ToString());
                xmlWriter.WriteElementString("endLine", entry.SourceLocation.EndLine.ToString());
                xmlWriter.WriteElementString("startColumn", entry.SourceLocation.StartColumn.ToString());
                xmlWriter.WriteElementString("endColumn", entry.SourceLocation.EndColumn.ToString());
              }
            }
            finally
            {
              xmlWriter.WriteEndElement();
            }
          }
        }
      }
      finally
      {
        // Closes the output root even if writing an entry throws, so the XML written up to that
        // point ends properly.
        xmlWriter.WriteEndElement();
      }
    }
  }

  /// <summary>
  /// Integer results the process can end with; Success is zero.
  /// </summary>
  internal static class ProcessExitCode
  {
    internal static readonly int Success = 0;
    internal static readonly int LicenseFailure = 1;
    internal static readonly int InvalidCommandLine = 2;
    internal static readonly int CciFailure = 3;
    internal static readonly int Exception = 4;
    internal static readonly int LicensingException = 5;
    internal static readonly int InvalidKeyForLimitedLicense = 5;
  }
}
