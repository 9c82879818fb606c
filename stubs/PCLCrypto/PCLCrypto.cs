// Stand-in for the PCLCrypto package: only what SolleZa.Common.CryptoHelper calls, handing the
// work on to System.Security.Cryptography.
using System;
using System.Text;

namespace PCLCrypto
{
    public enum HashAlgorithm
    {
        Sha1,
        Md5,
    }

    public interface IHashAlgorithmProvider
    {
        byte[] HashData(byte[] data);
    }

    public interface IHashAlgorithmProviderFactory
    {
        IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm);
    }

    public interface ICryptographicBuffer
    {
        string EncodeToHexString(byte[] buffer);
    }

    public static class WinRTCrypto
    {
        public static IHashAlgorithmProviderFactory HashAlgorithmProvider { get; } = new Factory();

        public static ICryptographicBuffer CryptographicBuffer { get; } = new Buffer();

        class Factory : IHashAlgorithmProviderFactory
        {
            public IHashAlgorithmProvider OpenAlgorithm(HashAlgorithm algorithm)
            {
                return new Provider(algorithm);
            }
        }

        class Provider : IHashAlgorithmProvider
        {
            readonly HashAlgorithm algorithm;

            public Provider(HashAlgorithm algorithm)
            {
                this.algorithm = algorithm;
            }

            public byte[] HashData(byte[] data)
            {
                // Every algorithm other than Sha1 hashes with MD5. This enum holds only these two,
                // far fewer than the PCLCrypto package offers.
                using (System.Security.Cryptography.HashAlgorithm hash = algorithm == HashAlgorithm.Sha1
                    ? (System.Security.Cryptography.HashAlgorithm)System.Security.Cryptography.SHA1.Create()
                    : System.Security.Cryptography.MD5.Create())
                {
                    return hash.ComputeHash(data);
                }
            }
        }

        class Buffer : ICryptographicBuffer
        {
            public string EncodeToHexString(byte[] buffer)
            {
                var sb = new StringBuilder(buffer.Length * 2);
                foreach (var b in buffer)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
