/*
 * Copies a SecureString into a managed byte array of UTF-16 code units, so Get can rebuild the
 * plain string. Dispose zeroes that array, so the plain bytes stay in memory only until the helper
 * is disposed.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Autodesk.Connectivity.WebServicesTools
{
    /////
    // Interface classes to secure the password
    /////
    class PasswordSecurityHelper : IDisposable
    {
        readonly byte[] m_plain;
        readonly UnicodeEncoding encoder = new UnicodeEncoding();

        internal string Get() { return encoder.GetString(m_plain); }

        internal PasswordSecurityHelper(SecureString password)
        {
            // Uses two bytes per char, so a 5-char password gives 10 bytes.
            int len = password.Length * sizeof(char);
            m_plain = new byte[len];
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(password);
            try
            {
                Marshal.Copy(ptr, m_plain, 0, len);
            }
            finally
            {
                // Zeroes and frees the unmanaged copy even if Marshal.Copy throws.
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        #region Implementation of IDisposable
        public void Dispose()
        {
            // After this, Get returns a string of the same length made of NUL characters.
            Array.Clear(m_plain, 0, m_plain.Length);
        }
        #endregion
    }
}
