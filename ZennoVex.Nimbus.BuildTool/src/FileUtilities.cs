using System;
using System.IO;
using System.Security;

/// <summary>Provides helper methods for working with files and paths.</summary>
[SecuritySafeCritical]
internal static class FileUtilities
{
  /// <summary>Deletes the specified file if it exists, ignoring any failure.</summary>
  internal static void DeleteFileIfExists(string path)
  {
    // Any failure, such as a locked file or a bad path, is swallowed, so callers cannot tell
    // whether the file is gone.
    try
    {
      if(File.Exists(path))
      {
        File.Delete(path);
      }
    }
    catch
    {
    }
  }

  /// <summary>Removes a pair of quotes enclosing the specified value.</summary>
  internal static string RemoveSurroundingQuotes(string value)
  {
    // The length check keeps a single quote character from being treated as both the opening and
    // the closing quote.
    if(value.Length >= 2 && value.StartsWith(StringDecoder.Decode("ᒋ"), StringComparison.Ordinal) && value.EndsWith(StringDecoder.Decode("ᒋ"), StringComparison.Ordinal))
    {
      value = value.Substring(1, value.Length - 2);
    }
    return value;
  }
}
