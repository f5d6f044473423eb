using System;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Map.IM.Tools.Cryptography;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// Encrypts the secrets the data model stores (passwords of connections and users) so that
    /// they are not kept as plain text; <see cref="Decrypt"/> reverses <see cref="Encrypt"/>.
    /// </summary>
    public static class Cryptography
    {
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(typeof(Cryptography).FullName));

        /// <summary>The encrypted text (Base64); null and empty stay as they are.</summary>
        public static string Encrypt([CanBeNull] string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            using (var encoder = new AesEncoder(Key))
            {
                string result;
                encoder.Encode(text, out result);
                return result;
            }
        }

        /// <summary>The text that <see cref="Encrypt"/> gave <paramref name="encrypted"/> for; null and empty stay as they are.</summary>
        public static string Decrypt([CanBeNull] string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
                return encrypted;
            using (var decoder = new AesDecoder(Key))
            {
                string result;
                decoder.Decode(encrypted, out result);
                return result;
            }
        }
    }
}
