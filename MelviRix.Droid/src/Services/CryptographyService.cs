/*
 * Hashes strings with SHA-256 or SHA-512 over their UTF-8 bytes and returns the digest as
 * uppercase hexadecimal text.
 */
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using MelviRix.Helpers;

namespace MelviRix.Droid.Services
{
    public class CryptographyService : ICryptography
    {
        public string GenerateSHA256String(string inputString)
        {
            SHA256 sha256 = SHA256.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(inputString);
            byte[] hash = sha256.ComputeHash(bytes);
            return GetStringFromHash(hash);
        }

        public string GenerateSHA512String(string inputString)
        {
            SHA512 sha512 = SHA512.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(inputString);
            byte[] hash = sha512.ComputeHash(bytes);
            return GetStringFromHash(hash);
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, so a SHA-256 digest gives 64 characters and a
        /// SHA-512 digest gives 128; an empty array gives an empty string.
        /// </summary>
        public string GetStringFromHash(byte[] hash)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                result.Append(hash[i].ToString("X2"));
            }
            return result.ToString();
        }
    }
}
