/*
 * Plain data for one member's bank account record in accountinfo. Every string field starts as "",
 * so a newly built object never holds null text. The integer fields, including Lock and PayId,
 * start at 0, which for Lock is the unbound state.
 */
using System;

namespace EvreTix.Model
{
    /// <summary>
    /// 会员银行帐户（表 accountinfo）
    /// </summary>
    public class M_Accountinfo
    {
        public int id { get; set; }
        /// <summary>会员ID</summary>
        public int UserID { get; set; }
        /// <summary>开户银行</summary>
        public string BankOfDeposit { get; set; } = "";
        /// <summary>开户网点</summary>
        public string NameOfDeposit { get; set; } = "";
        /// <summary>帐号</summary>
        public string Account { get; set; } = "";
        /// <summary>身份证号</summary>
        public string CardID { get; set; } = "";
        /// <summary>真实姓名</summary>
        public string Name { get; set; } = "";
        /// <summary>是否绑定姓名（0未绑定，1已绑定）</summary>
        public int Lock { get; set; }
        /// <summary>支付平台ID</summary>
        public int PayId { get; set; }
    }
}
