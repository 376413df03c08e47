/*
 * Produces an MD5 digest of a string as lowercase hexadecimal.
 */
using System.Security.Cryptography;
using System.Text;

namespace EvreTix.Common
{
    public static class StringHelper
    {
        /// <summary>
        /// MD5 摘要，32 位小写十六进制
        /// </summary>
        public static string MD5(string input)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                // Null is hashed as the empty string, and the text is encoded as UTF-8 first.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                StringBuilder sb = new StringBuilder();
                // 16 hash bytes at two hex digits each give the 32-character result.
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
