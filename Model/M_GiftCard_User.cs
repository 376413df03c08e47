/*
 * Plain data for one member's gift card redemption request. Integer fields start at 0, which for
 * confirmState and State are the unconfirmed and unredeemed values. confirmData starts at
 * DateTime.MinValue until it is set, and Remark starts as "".
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 会员礼品卡兑换申请（表 giftcard_user）
    /// </summary>
    public class M_GiftCard_User
    {
        public int id { get; set; }
        /// <summary>会员ID</summary>
        public int UserId { get; set; }
        /// <summary>商家礼品卡ID</summary>
        public int ShopCardId { get; set; }
        /// <summary>兑换方式（1积分，2返利）</summary>
        public int CardType { get; set; }
        /// <summary>备注</summary>
        public string Remark { get; set; } = "";
        /// <summary>确认状态（0未确认，1已确认）</summary>
        public int confirmState { get; set; }
        /// <summary>确认时间</summary>
        public DateTime confirmData { get; set; } = DateTime.MinValue;
        /// <summary>兑换状态（0未兑换，1已兑换）</summary>
        public int State { get; set; }
    }
}
