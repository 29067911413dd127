/*
 * Computes an HMAC-SHA256 of a string's UTF-8 bytes with a key fixed in the class and returns the
 * 32-byte digest as Base64 (44 characters), so equal inputs always give equal strings.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Elnobex.SmartFlow.Helpers
{
    public static class TmcHmacGenerator
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("HMAC_KEY_PLACEHOLDER");

        public static string GetHmac(string value)
        {
            byte[] stringBytes = Encoding.UTF8.GetBytes(value);

            using (HMACSHA256 hmac = new HMACSHA256(Key))
            {
                return Convert.ToBase64String(hmac.ComputeHash(stringBytes));
            }
        }
    }
}
