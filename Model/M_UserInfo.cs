/*
 * Holds the member fields used here: ID, name, group, two balances, page link and points. Pages
 * treat a lookup with UserID of zero or less as not found.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 会员（主站会员表）
    /// </summary>
    public class M_UserInfo
    {
        public int UserID { get; set; }
        public string UserName { get; set; } = "";
        public int GroupID { get; set; }
        /// <summary>佣金余额</summary>
        public double RebatesBalance { get; set; }
        /// <summary>网站代理费余额</summary>
        public double SiteRebateBalance { get; set; }
        public int PageId { get; set; }
        /// <summary>积分</summary>
        public int UserExp { get; set; }
    }
}
