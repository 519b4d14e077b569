/*
 * Builds AES encryptors and decryptors from a caller-supplied key and IV. Each call makes its own
 * provider through CreateProvider, so changing the algorithm there changes both transforms.
 */
using System.Security.Cryptography;

namespace ZennoVex.Nimbus.BuildTool
{
    internal static class CryptoProviderFactory
    {
        internal static SymmetricAlgorithm CreateProvider()
        {
            return new AesCryptoServiceProvider();
        }

        /// <summary>
        /// The key and IV must have sizes AES accepts. The provider is disposed as soon as the
        /// transform has been created.
        /// </summary>
        internal static ICryptoTransform CreateEncryptor (byte[] key,
                                                          byte[] iv)
        {
            using (SymmetricAlgorithm provider = CreateProvider())
            {
                return provider.CreateEncryptor (key, iv);
            }
        }

        internal static ICryptoTransform CreateDecryptor (byte[] key,
                                                          byte[] iv)
        {
            using (SymmetricAlgorithm provider = CreateProvider())
            {
                return provider.CreateDecryptor (key, iv);
            }
        }
    }
}
