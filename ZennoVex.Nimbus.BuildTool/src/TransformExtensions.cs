using System.IO;
using System.Security.Cryptography;

/// <summary>Provides extension methods for running text through a cryptographic transform.</summary>
internal static class TransformExtensions
{
  /// <summary>Writes the specified text through the transform and returns the resulting bytes.</summary>
  internal static byte[] EncryptToBytes(this string text, ICryptoTransform transform)
  {
    using(MemoryStream stream = new MemoryStream())
    {
      using(CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
      {
        // Disposing the writer before reading the buffer flushes the final cipher block into the
        // stream; reading earlier would miss the padded tail.
        using(StreamWriter writer = new StreamWriter(cryptoStream))
        {
          writer.Write(text);
        }
        return stream.ToArray();
      }
    }
  }

  /// <summary>Reads the specified bytes through the transform and returns the resulting text.</summary>
  internal static string DecryptToString(this byte[] data, ICryptoTransform transform)
  {
    using(MemoryStream stream = new MemoryStream(data))
    {
      using(CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
      {
        using(StreamReader reader = new StreamReader(cryptoStream))
        {
          // ReadToEnd drains the crypto stream, so a wrong key or corrupt padding surfaces here as
          // an exception.
          return reader.ReadToEnd();
        }
      }
    }
  }
}
