/*
 * Inserts one payment record into the payment table and returns the id the database assigns. The
 * id is read from the RETURNING clause through ExecuteScalar and converted with
 * DataConverter.CLng.
 */
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 支付记录
    /// </summary>
    public class B_Payment
    {
        /// <summary>
        /// 添加支付记录，返回新ID
        /// </summary>
        public int Add(M_Payment model)
        {
            // Every field, including both times and the status, is bound straight from the model.
            // The caller must set them before calling, because this method fills in nothing.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO payment (userid, payplatid, paymentnum, moneypay, moneytrue, paytime, successtime, status, platforminfo, remark) VALUES (@userid, @payplatid, @paymentnum, @moneypay, @moneytrue, @paytime, @successtime, @status, @platforminfo, @remark) RETURNING id",
                SqlHelper.Param("@userid", model.UserID), SqlHelper.Param("@payplatid", model.PayPlatID),
                SqlHelper.Param("@paymentnum", model.PaymentNum), SqlHelper.Param("@moneypay", model.MoneyPay),
                SqlHelper.Param("@moneytrue", model.MoneyTrue), SqlHelper.Param("@paytime", model.PayTime),
                SqlHelper.Param("@successtime", model.SuccessTime), SqlHelper.Param("@status", model.Status),
                SqlHelper.Param("@platforminfo", model.PlatformInfo), SqlHelper.Param("@remark", model.Remark)));
        }
    }
}
