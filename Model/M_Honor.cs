/*
 * Plain data for one member's cash-out request, holding the amount, the fee and a payment note.
 * State starts at 0, and Payinfo starts as "" rather than null.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 兑现（表 honor）
    /// </summary>
    public class M_Honor
    {
        public int Id { get; set; }
        /// <summary>会员ID</summary>
        public int UserId { get; set; }
        /// <summary>兑现金额</summary>
        public double HonorMoney { get; set; }
        /// <summary>手续费</summary>
        public double Fee { get; set; }
        /// <summary>支付说明</summary>
        public string Payinfo { get; set; } = "";
        /// <summary>状态（1已支付）</summary>
        public int State { get; set; }
    }
}
