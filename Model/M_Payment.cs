/*
 * Carries one payment record: who paid, through which platform, the amount due and the amount
 * paid, two timestamps and a status code. The strings start empty and the times at
 * DateTime.MinValue, so an unfilled record holds no nulls.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 支付记录（表 payment）
    /// </summary>
    public class M_Payment
    {
        /// <summary>
        /// Record key; stays zero unless set.
        /// </summary>
        public int id { get; set; }
        /// <summary>会员ID</summary>
        public int UserID { get; set; }
        /// <summary>支付平台ID</summary>
        public int PayPlatID { get; set; }
        /// <summary>支付单号</summary>
        public string PaymentNum { get; set; } = "";
        /// <summary>应付金额</summary>
        public decimal MoneyPay { get; set; }
        /// <summary>实付金额</summary>
        public decimal MoneyTrue { get; set; }
        /// <summary>付款时间</summary>
        public DateTime PayTime { get; set; } = DateTime.MinValue;
        /// <summary>支付成功时间</summary>
        public DateTime SuccessTime { get; set; } = DateTime.MinValue;
        /// <summary>支付状态（0未支付，1已支付，2退款）</summary>
        public int Status { get; set; }
        /// <summary>平台信息</summary>
        public string PlatformInfo { get; set; } = "";
        /// <summary>备注</summary>
        public string Remark { get; set; } = "";
    }
}
