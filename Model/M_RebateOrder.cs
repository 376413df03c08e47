/*
 * Holds one rebate order: its number, source union, review state, the store's commission and the
 * shares paid from it, item figures and two dates. Because instances are serialized, any field
 * added here must be of a serializable type.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 返利订单（保存在 ViewState 中，须可序列化）
    /// </summary>
    [Serializable]
    public class M_RebateOrder
    {
        public int Id { get; set; }
        public string OrderNo { get; set; } = "";
        /// <summary>联盟名称</summary>
        public string UnionId { get; set; } = "";
        /// <summary>0 未审核，1 有效，2 无效</summary>
        public int OrderState { get; set; }
        /// <summary>商城佣金</summary>
        public double Commision { get; set; }
        /// <summary>
        /// Held as text, unlike the int user IDs on other models, so pages run it through
        /// DataConverter.CLng before looking the member up.
        /// </summary>
        public string UserId { get; set; } = "";
        /// <summary>会员所得佣金</summary>
        public double ProfileMoney { get; set; }
        /// <summary>商城ID（无对应商城时为联盟的商家编号）</summary>
        public string Shopsite { get; set; } = "";
        /// <summary>
        /// ParentRebate and ParentPRebate are edited beside the commission and the member's share
        /// on the order edit page.
        /// </summary>
        public double ParentRebate { get; set; }
        public double ParentPRebate { get; set; }
        /// <summary>下单时间</summary>
        public DateTime OrderData { get; set; } = DateTime.MinValue;
        public int MerNum { get; set; }
        public double MerPrice { get; set; }
        public double OrderMoney { get; set; }
        public double MerSumPrice { get; set; }
        /// <summary>处理时间</summary>
        public DateTime OrderFbackData { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Kept as strings, like UserId.
        /// </summary>
        public string ParentUser { get; set; } = "";
        public string ParentPUser { get; set; } = "";
    }
}
