using System.IO;
using System.Security;
using System.Security.Cryptography;

namespace ZennoVex.Nimbus.BuildTool
{
  /// <summary>
  /// This class provides two extension methods for encrypting and decrypting a string.
  /// </summary>
  internal static class StringCryptoExtensions
  {
    /// <summary>
    /// This extension method for string encrypts the string to a byte array, using the passed-in crypto transform.
    /// </summary>
    internal static byte[] EncryptString(this string clearText, ICryptoTransform transform)
    {
      using (var memoryStream = new MemoryStream())
      {
        // The writer and crypto stream must be disposed before ToArray, because that flushes the
        // final padded block; reading memoryStream inside their using block would drop it.
        using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
        using (var streamWriter = new StreamWriter(cryptoStream)) { streamWriter.Write(clearText); }

        return memoryStream.ToArray();
      }
    }

    /// <summary>
    /// This extension method for byte array decrypts the byte array to a string, using the passed-in crypto transform.
    /// </summary>
    internal static string DecryptString(this byte[] cipherText, ICryptoTransform transform)
    {
      // The crypto stream removes the padding while it reads, so a wrong transform or altered
      // cipher text fails inside ReadToEnd.
      using (var memoryStream = new MemoryStream(cipherText))
      using (var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
      using (var streamReader = new StreamReader(cryptoStream)) { return streamReader.ReadToEnd(); }
    }
  }
}
