/*
 * Plain data for a merchant's gift card offer. It carries both a rebate price as a double and a
 * points price as an integer, matching the two redemption methods a request can choose. Text
 * fields start as "" and Period as DateTime.MinValue, so none of them is null.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 商家礼品卡（表 giftcard_shop）
    /// </summary>
    public class M_GiftCard_shop
    {
        public int id { get; set; }
        /// <summary>礼品卡信息</summary>
        public string Cardinfo { get; set; } = "";
        /// <summary>兑换所需返利</summary>
        public double rebateVal { get; set; }
        /// <summary>兑换所需积分</summary>
        public int Points { get; set; }
        /// <summary>数量</summary>
        public int Num { get; set; }
        /// <summary>有效期</summary>
        public DateTime Period { get; set; } = DateTime.MinValue;
        /// <summary>天数</summary>
        public int Days { get; set; }
        /// <summary>商家ID</summary>
        public int ShopId { get; set; }
        /// <summary>图片地址</summary>
        public string PicUrl { get; set; } = "";
        /// <summary>备注</summary>
        public string remark { get; set; } = "";
    }
}
