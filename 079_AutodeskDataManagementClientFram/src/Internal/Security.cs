using System.Security.Cryptography;
using System.Text;
using System.ComponentModel;
using System.IO;
using System;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Utility class used to simplify Base64/Encoding operations in the Vault SDK. 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class Security
    {
        /// <summary>
        /// Cryptographically secure encrypts a string.
        /// </summary>
        /// <param name="data">The plaintext.</param>
        /// <param name="dataProtectionScope">A constant value (LocalMachine, CurrentUser) used to specify the cryptographic protection attribute of the target data.</param>
        /// <returns>Encrypted string</returns>
        public static string Protect(string data, DataProtectionScope dataProtectionScope)
        {
            return Protect(data, dataProtectionScope, null);
        }

        /// <summary>
        /// Cryptographically secure encrypts a string.
        /// </summary>
        /// <param name="data">The plaintext.</param>
        /// <param name="optionalEntropy">The byte array to reinforce the protection.</param>
        /// <param name="dataProtectionScope">A constant value (LocalMachine, CurrentUser) used to specify the cryptographic protection attribute of the target data.</param>
        /// <returns>Encrypted string</returns>
        public static string Protect(string data, DataProtectionScope dataProtectionScope, byte[] optionalEntropy)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(data), optionalEntropy, dataProtectionScope));
        }

        /// <summary>
        /// Cryptographically secure decrypts a string.
        /// </summary>
        /// <param name="data">The encrypted text.</param>
        /// <param name="dataProtectionScope">A constant value (LocalMachine, CurrentUser) used to specify the cryptographic protection attribute of the target data.</param>
        /// <returns>Decrypted string</returns>
        public static string Unprotect(string data, DataProtectionScope dataProtectionScope)
        {
            return Unprotect(data, dataProtectionScope, null);
        }

        /// <summary>
        /// Cryptographically secure decrypts a string.
        /// </summary>
        /// <param name="data">The encrypted text.</param>
        /// <param name="optionalEntropy">The byte array used to reinforce the protection.</param>
        /// <param name="dataProtectionScope">A constant value (LocalMachine, CurrentUser) used to specify the cryptographic protection attribute of the target data.</param>
        /// <returns>Decrypted string</returns>
        public static string Unprotect(string data, DataProtectionScope dataProtectionScope, byte[] optionalEntropy)
        {
            byte[] unietcodeBytes = ProtectedData.Unprotect(Convert.FromBase64String(data), optionalEntropy, dataProtectionScope);

            return Encoding.Unicode.GetString(unietcodeBytes);
        }

        public static string CreatePasswordHash(string password)
        {
            string hash;
            var passwordBytes = Encoding.UTF8.GetBytes(password);
            using (var sha256 = SHA256.Create())
            {
                hash = Convert.ToBase64String(sha256.ComputeHash(passwordBytes));
            }
            return hash;
        }

        public static byte[] AESEncrypt(Guid id, string appNameValue)
        {
            byte[] key;
            byte[] iv;
            Security.MakeKey(id, out key, out iv);
            return AESEncrypt(key, iv, Encoding.UTF8.GetBytes(appNameValue));
        }

        public static string AESDecrypt(Guid id, byte[] encryptedText)
        {
            byte[] key;
            byte[] iv;
            Security.MakeKey(id, out key, out iv);
            return Encoding.UTF8.GetString(AESDecrypt(key, iv, encryptedText));
        }

        private static void MakeKey(Guid id, out byte[] key, out byte[] iv)
        {
            using (SHA384Managed sha = new SHA384Managed())
            {
                sha.ComputeHash(id.ToByteArray());
                byte[] bytes = sha.Hash;

                // System.Security.Cryptography.RijndaelManaged.Key must be 192 bits in length. Value was 384
                key = new byte[24]; // 192 bits
                iv = new byte[16];

                // first 24 bytes for aes key
                for (int i = 0; i < 24; i++)
                {
                    key[i] = bytes[i];
                }

                // next 16 bytes for aes initialization vector
                for (int i = 24; i < 24 + 16; i++)
                {
                    iv[i - 24] = bytes[i];
                }
            }
        }

        public static byte[] AESEncrypt(byte[] key, byte[] iv, byte[] data)
        {
            return AESTransform(key, iv, TransformType.ENCRYPT, data);
        }

        public static byte[] AESDecrypt(byte[] key, byte[] iv, byte[] data)
        {
            return AESTransform(key, iv, TransformType.DECRYPT, data);
        }

        private enum TransformType { ENCRYPT, DECRYPT };

        private static byte[] AESTransform(byte[] key, byte[] iv, TransformType type, byte[] data)
        {
            SymmetricAlgorithm cryptAlgorithm = null;
            try
            {
                cryptAlgorithm = new RijndaelManaged
                {
                    Key = key,
                    IV = iv
                };
                return Transform(cryptAlgorithm, type, data);
            }
            finally
            {
                if (cryptAlgorithm != null)
                {
                    cryptAlgorithm.Clear();
                }
            }
        }

        private static byte[] Transform(SymmetricAlgorithm cryptAlgorithm, TransformType type, byte[] data)
        {
            ICryptoTransform transform = null;
            switch (type)
            {
                case TransformType.ENCRYPT:
                    transform = cryptAlgorithm.CreateEncryptor();
                    break;
                case TransformType.DECRYPT:
                    transform = cryptAlgorithm.CreateDecryptor();
                    break;
                default:
                    break;
            }

            using (transform)
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                {
                    cs.Write(data, 0, data.Length);
                    cs.FlushFinalBlock();
                    return ms.ToArray();
                }
            }
        }
    }
}
