/*
 * Reads and updates records in the honor table. It can fetch one record by id, list all records by
 * descending id, and overwrite a record by id. The single-row read maps the columns itself and
 * returns a default M_Honor when the id is not found.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 兑现
    /// </summary>
    public class B_Honor
    {
        /// <summary>
        /// 按ID取兑现记录，找不到时返回空对象
        /// </summary>
        public M_Honor GetSelectId(int id)
        {
            M_Honor model = new M_Honor();
            DataTable dt = SqlHelper.ExecuteTable("SELECT id, userid, honormoney, fee, payinfo, state FROM honor WHERE id = @id", SqlHelper.Param("@id", id));
            // Reads only the first row. A NULL amount or fee becomes 0, and a NULL payinfo becomes
            // an empty string.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.Id = DataConverter.CLng(dr["id"]);
                model.UserId = DataConverter.CLng(dr["userid"]);
                model.HonorMoney = dr["honormoney"] as double? ?? 0;
                model.Fee = dr["fee"] as double? ?? 0;
                model.Payinfo = dr["payinfo"] as string ?? "";
                model.State = DataConverter.CLng(dr["state"]);
            }
            return model;
        }

        /// <summary>
        /// 全部兑现记录，新的在前
        /// </summary>
        public DataTable GetSelectAll()
        {
            // ORDER BY id DESC puts the highest ids first.
            return SqlHelper.ExecuteTable("SELECT id, userid, honormoney, fee, payinfo, state FROM honor ORDER BY id DESC");
        }

        public bool GetUpdate(M_Honor model)
        {
            // Overwrites every column from the model and returns true only when a row with that id
            // exists.
            return SqlHelper.ExecuteNonQuery("UPDATE honor SET userid = @userid, honormoney = @honormoney, fee = @fee, payinfo = @payinfo, state = @state WHERE id = @id",
                SqlHelper.Param("@userid", model.UserId), SqlHelper.Param("@honormoney", model.HonorMoney),
                SqlHelper.Param("@fee", model.Fee), SqlHelper.Param("@payinfo", model.Payinfo),
                SqlHelper.Param("@state", model.State), SqlHelper.Param("@id", model.Id)) > 0;
        }
    }
}
