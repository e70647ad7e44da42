// Stand-in for PCLCrypto: its WinRT-style calls handed to System.Security.Cryptography.
using System.Security.Cryptography;

namespace PCLCrypto
{
    /// <summary>
    /// One member only; PCLCrypto's own enum names many more algorithms.
    /// </summary>
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }

    public enum AsymmetricAlgorithm
    {
        RsaPkcs1
    }

    public enum CryptographicPublicKeyBlobType
    {
        X509SubjectPublicKeyInfo
    }

    public interface ICryptographicKey
    {
    }

    public interface ISymmetricKeyAlgorithmProviderFactory
    {
        ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm);
    }

    public interface ISymmetricKeyAlgorithmProvider
    {
        ICryptographicKey CreateSymmetricKey(byte[] keyMaterial);
    }

    public interface IAsymmetricKeyAlgorithmProviderFactory
    {
        IAsymmetricKeyAlgorithmProvider OpenAlgorithm(AsymmetricAlgorithm algorithm);
    }

    public interface IAsymmetricKeyAlgorithmProvider
    {
        ICryptographicKey ImportPublicKey(byte[] keyBlob, CryptographicPublicKeyBlobType blobType);
    }

    public interface ICryptographicEngine
    {
        byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null);
        byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null);
    }

    public interface ICryptographicBuffer
    {
        byte[] GenerateRandom(int length);
    }

    public static class WinRTCrypto
    {
        private static readonly NetCrypto Crypto = new NetCrypto();

        public static ISymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider => Crypto;
        public static IAsymmetricKeyAlgorithmProviderFactory AsymmetricKeyAlgorithmProvider => Crypto;
        public static ICryptographicEngine CryptographicEngine => Crypto;
        public static ICryptographicBuffer CryptographicBuffer => Crypto;
    }

    /// <summary>
    /// AES-CBC with PKCS#7 padding (a zero IV when none is given) and RSA with PKCS#1 v1.5 padding.
    /// </summary>
    internal class NetCrypto : ISymmetricKeyAlgorithmProviderFactory, ISymmetricKeyAlgorithmProvider,
        IAsymmetricKeyAlgorithmProviderFactory, IAsymmetricKeyAlgorithmProvider, ICryptographicEngine, ICryptographicBuffer
    {
        private class AesKey : ICryptographicKey
        {
            public byte[] Material;
        }

        private class RsaKey : ICryptographicKey
        {
            public RSA Rsa;
        }

        /// <summary>
        /// The algorithm is ignored: every provider is this same AES-CBC-PKCS#7 and RSA-PKCS#1
        /// object.
        /// </summary>
        public ISymmetricKeyAlgorithmProvider OpenAlgorithm(SymmetricAlgorithm algorithm) => this;

        public IAsymmetricKeyAlgorithmProvider OpenAlgorithm(AsymmetricAlgorithm algorithm) => this;

        public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial) => new AesKey { Material = keyMaterial };

        public ICryptographicKey ImportPublicKey(byte[] keyBlob, CryptographicPublicKeyBlobType blobType)
        {
            var rsa = RSA.Create();
            // blobType is ignored and the blob is always read as SubjectPublicKeyInfo, while
            // PCLCrypto also takes other blob formats.
            rsa.ImportSubjectPublicKeyInfo(keyBlob, out _);
            return new RsaKey { Rsa = rsa };
        }

        public byte[] Encrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
        {
            if (key is RsaKey rsaKey)
            {
                return rsaKey.Rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
            }

            using (var aes = CreateAes(key, iv))
            using (var encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public byte[] Decrypt(ICryptographicKey key, byte[] data, byte[] iv = null)
        {
            using (var aes = CreateAes(key, iv))
            using (var decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public byte[] GenerateRandom(int length)
        {
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            return bytes;
        }

        private static Aes CreateAes(ICryptographicKey key, byte[] iv)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = ((AesKey)key).Material;
            aes.IV = iv ?? new byte[16];
            return aes;
        }
    }
}
