/*
 * Plain data for an alliance entry. Every string property starts as "" rather than null, and id
 * defaults to 0.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 联盟
    /// </summary>
    public class M_Allianceinfo
    {
        public int id { get; set; }
        /// <summary>联盟主名称</summary>
        public string alanceName { get; set; } = "";
        /// <summary>帐号</summary>
        public string uid { get; set; } = "";
        /// <summary>网站编号</summary>
        public string wid { get; set; } = "";
        public string pass { get; set; } = "";
    }
}
