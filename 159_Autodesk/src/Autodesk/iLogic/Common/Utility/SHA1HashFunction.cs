using System.Security.Cryptography;
using System.Text;

namespace Autodesk.iLogic.Common.Utility
{
    /// <summary>
    /// SHA-1 of a text's UTF-8 bytes, as lower-case hex; used for file names of grants.
    /// </summary>
    public static class SHA1HashFunction
    {
        public static string CalculateHash(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
