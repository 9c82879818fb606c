/*
 * Hashes a string's UTF-8 bytes with SHA-1 or MD5 through PCLCrypto and returns the digest as hex
 * text.
 */
using System.Text;
using PCLCrypto;

namespace SolleZa.Common
{
    public class CryptoHelper
    {
        public static string CreateSHA1(string content)
        {
            return CreateHash(HashAlgorithm.Sha1, content);
        }

        public static string CreateMD5(string content)
        {
            return CreateHash(HashAlgorithm.Md5, content);
        }

        private static string CreateHash(HashAlgorithm algorithm, string content)
        {
            var provider = WinRTCrypto.HashAlgorithmProvider.OpenAlgorithm(algorithm);
            var bytes = Encoding.UTF8.GetBytes(content);
            // The digest is 20 bytes for SHA-1 and 16 for MD5, giving 40 and 32 hex characters.
            return  WinRTCrypto.CryptographicBuffer.EncodeToHexString(provider.HashData(bytes));
        }
    }
}
