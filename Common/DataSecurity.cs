/*
 * Builds random strings from a caller-supplied set of characters, using one shared Random.
 */
using System;
using System.Text;

namespace EvreTix.Common
{
    public static class DataSecurity
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// 从给定字符中随机取出指定长度的字符串
        /// </summary>
        public static string MakeRandomString(string chars, int length)
        {
            StringBuilder sb = new StringBuilder();
            // Random is not thread-safe, so all callers serialize on it. chars must be non-empty
            // whenever length is positive.
            lock (random)
            {
                for (int i = 0; i < length; i++) sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }
    }
}
