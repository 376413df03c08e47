/*
 * Holds one red envelope payout for a member, tied to an honor record, with the fee deducted, its
 * payment state, the reviewing admin and two timestamps.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 红包（表 red_envelope）
    /// </summary>
    public class M_RedEnvelope
    {
        public int id { get; set; }
        /// <summary>会员ID</summary>
        public int Userid { get; set; }
        /// <summary>兑现ID（honor）</summary>
        public int RebateId { get; set; }
        /// <summary>红包（现金为金额，否则为礼品卡）</summary>
        public string RedEnvelope { get; set; } = "";
        /// <summary>扣除手续费</summary>
        public double DeducFee { get; set; }
        /// <summary>备注</summary>
        public string Remark { get; set; } = "";
        /// <summary>类型（0现金，其他为礼品卡）</summary>
        public int type { get; set; }
        /// <summary>支付状态（0未支付，1已支付）</summary>
        public int OrderState { get; set; }
        /// <summary>审核管理员ID</summary>
        public int Adminid { get; set; }
        /// <summary>支付时间</summary>
        public DateTime PayData { get; set; } = DateTime.MinValue;
        /// <summary>创建时间</summary>
        public DateTime CreateTime { get; set; } = DateTime.MinValue;
    }
}
