/*
 * Describes one store: its display name, its URL and the key taken from it, its alliance and
 * category IDs, and its rebate settings. Instances must stay serializable.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 商城（保存在 ViewState 中，须可序列化）
    /// </summary>
    [Serializable]
    public class M_Shopsite
    {
        public int id { get; set; }
        /// <summary>商城名称</summary>
        public string Sname { get; set; } = "";
        public string url { get; set; } = "";
        /// <summary>商城唯一标识（取自商城URL）</summary>
        public string name { get; set; } = "";
        public string UnionNo { get; set; } = "";
        /// <summary>所属联盟ID</summary>
        public int aid { get; set; }
        public string aurl { get; set; } = "";
        public string ToParaname { get; set; } = "";
        public string lablename { get; set; } = "";
        /// <summary>商城分类ID</summary>
        public int cid { get; set; }
        /// <summary>
        /// Stored as text, unlike the two numeric rates below, so it must be parsed before any
        /// arithmetic.
        /// </summary>
        public string RebateRate { get; set; } = "";
        public double PageRebateRate { get; set; }
        public double PrantPageRebate { get; set; }
    }
}
