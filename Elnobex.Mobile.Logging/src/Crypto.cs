/*
 * Thin wrappers over PCLCrypto for Base64, random salts, password-based key derivation and AES-CBC
 * with PKCS7 padding. FileLoggerBase calls CreateSalt, EncryptAes and Base64Encode to encrypt log
 * lines. DecryptAes reverses EncryptAes only when it is given the same password and salt.
 */
using System.Text;
using PCLCrypto;
using static PCLCrypto.WinRTCrypto;
using ICryptographicKey = PCLCrypto.ICryptographicKey;

namespace Elnobex.Mobile.Logging
{
    public static class Crypto
    {
        public static string ConvertByteArrayToString(Encoding encoding, byte[] buffer)
        {
            return CryptographicBuffer.ConvertBinaryToString(encoding, buffer);
        }

        public static string Base64Encode(byte[] array)
        {
            return CryptographicBuffer.EncodeToBase64String(array);
        }

        public static byte[] Base64Decode(string encodedBase64String)
        {
            return CryptographicBuffer.DecodeFromBase64String(encodedBase64String);
        }

        public static byte[] CreateSalt(int lengthInBytes)
        {
            return CryptographicBuffer.GenerateRandom(lengthInBytes);
        }

        /// <summary>
        /// With the defaults, the result is a 32-byte key, which makes the cipher AES-256, and the
        /// derivation runs 1000 iterations over the password and salt.
        /// </summary>
        public static byte[] CreateDerivedKey(string password, byte[] salt,
            int keyLengthInBytes = 32, int iterations = 1000)
        {
            return NetFxCrypto.DeriveBytes.GetBytes(password, salt, iterations, keyLengthInBytes);
        }


        /// <summary>
        /// The key is derived again on every call, so each call with a fresh salt encrypts under a
        /// different key.
        /// </summary>
        public static byte[] EncryptAes(string data, string password, byte[] salt)
        {
            // get key
            var key = CreateDerivedKey(password, salt);

            var provider = SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            ICryptographicKey symmetricKey = provider.CreateSymmetricKey(key);
            var clearBytes = Encoding.UTF8.GetBytes(data);

            // The returned bytes hold only the ciphertext; the caller has to keep the salt to
            // decrypt later.
            return CryptographicEngine.Encrypt(symmetricKey, clearBytes);
        }

        public static string DecryptAes(byte[] data, string password, byte[] salt)
        {
            var encoding = Encoding.UTF8;

            // get key
            var key = CreateDerivedKey(password, salt, 32, 1000);

            var provider = SymmetricKeyAlgorithmProvider.OpenAlgorithm(SymmetricAlgorithm.AesCbcPkcs7);
            var symmetricKey = provider.CreateSymmetricKey(key);

            var clearBytes = CryptographicEngine.Decrypt(symmetricKey, data);
            return encoding.GetString(clearBytes, 0, clearBytes.Length);
        }
    }
}
