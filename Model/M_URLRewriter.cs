/*
 * Holds one URL rewrite rule, unique by KeyName, with the pattern to look for and where to send a
 * match.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// URL 重写规则
    /// </summary>
    public class M_URLRewriter
    {
        /// <summary>规则键名（唯一）</summary>
        public string KeyName { get; set; } = "";
        public string LookFor { get; set; } = "";
        public string Sendto { get; set; } = "";
        /// <summary>
        /// Starts at DateTime.MinValue when not set.
        /// </summary>
        public DateTime Addtime { get; set; } = DateTime.MinValue;
        public int NodeID { get; set; }
        public int UrlGo { get; set; }
    }
}
