/*
 * Plain data for a member group and its rebate rate, which is stored as a double.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 会员组
    /// </summary>
    public class M_Group
    {
        public int GroupID { get; set; }
        public string GroupName { get; set; } = "";
        /// <summary>返利比例</summary>
        public double RebateRate { get; set; }
    }
}
