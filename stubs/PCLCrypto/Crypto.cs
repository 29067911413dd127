// Stand-in for PCLCrypto: the members that Elnobex.Mobile.Logging.Crypto calls, handing on to
// System.Security.Cryptography (AES-CBC with PKCS7 padding and a zero IV, PBKDF2 key
// derivation, random bytes, base64).
using System;
using System.Security.Cryptography;
using System.Text;

namespace PCLCrypto
{
    /// <summary>
    /// A key made by CreateSymmetricKey only holds its bytes; each Encrypt or Decrypt builds a
    /// fresh AES transform from them and runs the whole buffer through TransformFinalBlock, so no
    /// chaining state carries from one call to the next.
    /// </summary>
    public enum SymmetricAlgorithm
    {
        AesCbcPkcs7
    }

    public interface ICryptographicKey
    {
    }

    public class CryptographicBufferProvider
    {
        public string ConvertBinaryToString(Encoding encoding, byte[] buffer) => encoding.GetString(buffer, 0, buffer.Length);

        public string EncodeToBase64String(byte[] buffer) => Convert.ToBase64String(buffer);

        public byte[] DecodeFromBase64String(string value) => Convert.FromBase64String(value);

        public byte[] GenerateRandom(int length)
        {
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return bytes;
        }
    }

    public class SymmetricKeyAlgorithmProviderFactory
    {
        public SymmetricAlgorithm Algorithm { get; private set; }

        public SymmetricKeyAlgorithmProviderFactory OpenAlgorithm(SymmetricAlgorithm algorithm) => new SymmetricKeyAlgorithmProviderFactory { Algorithm = algorithm };

        public ICryptographicKey CreateSymmetricKey(byte[] keyMaterial) => new SymmetricKey(keyMaterial);
    }

    internal class SymmetricKey : ICryptographicKey
    {
        public SymmetricKey(byte[] material) => Material = material;

        public byte[] Material { get; }

        public ICryptoTransform Create(bool encrypt)
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Material;
            aes.IV = new byte[aes.BlockSize / 8];
            return encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }
    }

    public class CryptographicEngineProvider
    {
        public byte[] Encrypt(ICryptographicKey key, byte[] data) => Transform(key, data, true);

        public byte[] Decrypt(ICryptographicKey key, byte[] data) => Transform(key, data, false);

        private static byte[] Transform(ICryptographicKey key, byte[] data, bool encrypt)
        {
            using (var transform = ((SymmetricKey)key).Create(encrypt))
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }

    public class DeriveBytesProvider
    {
        public byte[] GetBytes(string password, byte[] salt, int iterations, int countBytes)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, iterations))
            {
                return pbkdf2.GetBytes(countBytes);
            }
        }
    }

    public static class WinRTCrypto
    {
        public static CryptographicBufferProvider CryptographicBuffer { get; } = new CryptographicBufferProvider();

        public static SymmetricKeyAlgorithmProviderFactory SymmetricKeyAlgorithmProvider { get; } = new SymmetricKeyAlgorithmProviderFactory();

        public static CryptographicEngineProvider CryptographicEngine { get; } = new CryptographicEngineProvider();
    }

    public static class NetFxCrypto
    {
        public static DeriveBytesProvider DeriveBytes { get; } = new DeriveBytesProvider();
    }
}
