/*
 * Collects report entries in a shared static list through the Message, Warning and Error
 * overloads, and later writes them out as XML. Each overload wraps its arguments in a LogEntry,
 * which formats the message and stamps the time at once. WriteReport walks the list in insertion
 * order and writes an indented XML tree to Console.Out. An entry that holds an exception goes
 * through WriteException. Entries must be added before WriteReport runs, because the list is read
 * only at that point.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>Collects the messages, warnings, errors and exceptions reported by the tool and writes them to the console as an XML report.</summary>
internal static partial class OutputLogger
{
  /// <summary>
  /// Uses the short LogEntry constructor, so subcategory, code and keyword become empty strings and
  /// the location is null; with message "{0} done" and argument "Build", the stored text is "Build
  /// done".
  /// </summary>
  internal static void Message(string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Messages, message, messageArgs));
  }

  /// <summary>
  /// The exception is null, so WriteReport writes only a message element, and adds location
  /// children when sourceLocation is set.
  /// </summary>
  internal static void Message(string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Messages, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
  }

  internal static void Warning(string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Warnings, message, messageArgs));
  }

  internal static void Warning(string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Warnings, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
  }

  internal static void Warning(Exception exception)
  {
    entries.Add(new LogEntry(OutputCollection.Warnings, exception));
  }

  /// <summary>
  /// If the formatted message is non-empty, WriteReport writes two elements for this entry: the
  /// exception element and then a separate message element.
  /// </summary>
  internal static void Warning(Exception exception, string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Warnings, exception, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
  }

  internal static void Error(string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Errors, message, messageArgs));
  }

  internal static void Error(string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Errors, null, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
  }

  internal static void Error(Exception exception)
  {
    entries.Add(new LogEntry(OutputCollection.Errors, exception));
  }

  internal static void Error(Exception exception, string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
  {
    entries.Add(new LogEntry(OutputCollection.Errors, exception, subcategory, errorCode, helpKeyword, sourceLocation, message, messageArgs));
  }

  /// <summary>Writes an exception, and any chain of inner exceptions, to the report.</summary>
  private static void WriteException(XmlTextWriter writer, string elementName, Exception exception)
  {
    // A non-empty elementName marks a top-level call that opens its own element; the recursive
    // call passes an empty name so its fields land inside the caller's open element.
    if(!string.IsNullOrEmpty(elementName))
    {
      writer.WriteStartElement(elementName);
      writer.WriteAttributeString(StringDecoder.Decode("ᓘᓞᓝᓙᓞᓝᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗ"), StringDecoder.Decode("ᒮᓡᓌᓎᓙᓝᓒᓘᓗᓜ"));
    }
    // The finally blocks close every element they opened even if reading a property throws,
    // keeping the XML nesting balanced.
    try
    {
      writer.WriteElementString(StringDecoder.Decode("ᓝᓢᓙᓎ"), exception.GetType().FullName);
      writer.WriteElementString(StringDecoder.Decode("ᓖᓎᓜᓜᓊᓐᓎ"), exception.Message);
      writer.WriteElementString(StringDecoder.Decode("ᓜᓝᓊᓌᓔᒽᓛᓊᓌᓎ"), exception.StackTrace);
      // Recursion adds one nested level per inner exception, so a chain A→B→C produces C's fields
      // two levels below A's.
      if(exception.InnerException != null)
      {
        writer.WriteStartElement(StringDecoder.Decode("ᓒᓗᓗᓎᓛᒮᓡᓌᓎᓙᓝᓒᓘᓗ"));
        try
        {
          WriteException(writer, string.Empty, exception.InnerException);
        }
        finally
        {
          writer.WriteEndElement();
        }
      }
      else
      {
        // The element is still written, but empty, when there is no inner exception, so every
        // exception block has the same set of children.
        writer.WriteElementString(StringDecoder.Decode("ᓒᓗᓗᓎᓛᒮᓡᓌᓎᓙᓝᓒᓘᓗ"), string.Empty);
      }
    }
    finally
    {
      if(!string.IsNullOrEmpty(elementName))
      {
        writer.WriteEndElement();
      }
    }
  }

  /// <summary>Writes all collected entries to the console as an indented XML report.</summary>
  internal static void WriteReport()
  {
    // The writer is neither closed nor disposed here, so output stays buffered in it until it is
    // flushed.
    XmlTextWriter writer = new XmlTextWriter(Console.Out);
    writer.Formatting = Formatting.Indented;
    writer.WriteStartElement(StringDecoder.Decode("ᓘᓞᓝᓙᓞᓝ"));
    try
    {
      foreach(LogEntry entry in entries)
      {
        // Exceptions get their own element layout; entries with a message carry it and an
        // optional source location.
        if(entry.Exception != null)
        {
          WriteException(writer, StringDecoder.Decode("ᓎᓗᓝᓛᓢ"), entry.Exception);
        }
        // An entry without an exception always gets a message element; one with an exception gets
        // it only when its formatted message is non-empty.
        if(entry.Exception == null || !string.IsNullOrEmpty(entry.Message))
        {
          writer.WriteStartElement(StringDecoder.Decode("ᓎᓗᓝᓛᓢ"));
          try
          {
            // Enum ToString writes the member name, e.g. "Warnings", not its number 1.
            writer.WriteAttributeString(StringDecoder.Decode("ᓘᓞᓝᓙᓞᓝᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗ"), entry.Collection.ToString());
            writer.WriteElementString(StringDecoder.Decode("ᓖᓎᓜᓜᓊᓐᓎ"), entry.Message);
            // All five location children are written together or not at all.
            if(entry.SourceLocation != null)
            {
              writer.WriteElementString(StringDecoder.Decode("ᓜᓘᓞᓛᓌᓎᒯᓒᓕᓎᒹᓊᓝᓑ"), entry.SourceLocation.GetDocumentPath());
              writer.WriteElementString(StringDecoder.Decode("ᓜᓝᓊᓛᓝᒵᓒᓗᓎ"), entry.SourceLocation.GetStartLine().ToString());
              writer.WriteElementString(StringDecoder.Decode("ᓎᓗᓍᒵᓒᓗᓎ"), entry.SourceLocation.GetEndLine().ToString());
              writer.WriteElementString(StringDecoder.Decode("ᓜᓝᓊᓛᓝᒬᓘᓕᓞᓖᓗ"), entry.SourceLocation.GetStartColumn().ToString());
              writer.WriteElementString(StringDecoder.Decode("ᓎᓗᓍᒬᓘᓕᓞᓖᓗ"), entry.SourceLocation.GetEndColumn().ToString());
            }
          }
          finally
          {
            writer.WriteEndElement();
          }
        }
      }
    }
    finally
    {
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// Shared by every caller and never cleared here, so a second WriteReport call would repeat
  /// earlier entries.
  /// </summary>
  private static List<LogEntry> entries = new List<LogEntry>();

  /// <summary>Represents a single entry collected for the report.</summary>
  private partial class LogEntry
  {
    /// <summary>
    /// Chains to the full constructor with no exception, empty strings and no location.
    /// </summary>
    internal LogEntry(OutputCollection outputCollection, string message, params object[] messageArgs)
      : this(outputCollection, null, string.Empty, string.Empty, string.Empty, null, message, messageArgs)
    {
    }

    internal LogEntry(OutputCollection outputCollection, Exception exception, string subcategory, string errorCode, string helpKeyword, SourceLocation sourceLocation, string message, params object[] messageArgs)
    {
      // Local time; WriteReport does not output it.
      Timestamp = DateTime.Now;
      Collection = outputCollection;
      Exception = exception;
      // string.Format runs immediately, so a message with literal braces must escape them, and
      // "{1}" with a single argument throws FormatException at the logging call.
      Message = string.Format(message, messageArgs);
      Subcategory = subcategory;
      ErrorCode = errorCode;
      HelpKeyword = helpKeyword;
      SourceLocation = sourceLocation;
    }

    internal DateTime Timestamp { get; private set; }
    internal OutputCollection Collection { get; private set; }
    internal string Message { get; private set; }
    internal string Subcategory { get; private set; }
    internal string ErrorCode { get; private set; }
    internal string HelpKeyword { get; private set; }
    internal Exception Exception { get; private set; }
    internal SourceLocation SourceLocation { get; private set; }
  }

  /// <summary>
  /// Values are explicit, so the numbers stay fixed if members are reordered.
  /// </summary>
  private enum OutputCollection
  {
    Messages = 0,
    Warnings = 1,
    Errors = 2,
    Exceptions = 3
  }
}
