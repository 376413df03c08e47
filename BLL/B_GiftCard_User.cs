/*
 * Handles member gift card redemption requests in the giftcard_user table. Reads go through
 * ToModel, which maps the first row or returns a default object. The three GetUpdate overloads
 * change different sets of columns: the confirmation, the redemption state, or the whole row. The
 * confirmation overload applies only when the state actually changes, so repeating a confirmation
 * does not take effect twice.
 */
using System;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员礼品卡兑换申请
    /// </summary>
    public class B_GiftCard_User
    {
        /// <summary>
        /// Shared column list that keeps the SELECTs and ToModel's column names in step.
        /// </summary>
        private const string Columns = "id, userid, shopcardid, cardtype, remark, confirmstate, confirmdata, state";

        public DataTable Select_All()
        {
            return SqlHelper.ExecuteTable("SELECT " + Columns + " FROM giftcard_user ORDER BY id");
        }

        /// <summary>
        /// 按ID取申请，找不到时返回空对象
        /// </summary>
        public M_GiftCard_User GetSelect(int id)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM giftcard_user WHERE id = @id", SqlHelper.Param("@id", id)));
        }

        /// <summary>
        /// 设置确认状态和确认时间；已是该状态时不改，返回 false（确认只扣一次）
        /// </summary>
        public bool GetUpdate(int id, int confirmState, DateTime confirmData)
        {
            // The condition confirmstate <> @confirmstate makes the update do nothing when the row
            // already holds that state. For example, confirming with state 1 returns true the
            // first time and false the second time, and the confirmation time stays at its first
            // value. It also returns false when the id does not exist.
            return SqlHelper.ExecuteNonQuery("UPDATE giftcard_user SET confirmstate = @confirmstate, confirmdata = @confirmdata WHERE id = @id AND confirmstate <> @confirmstate",
                SqlHelper.Param("@confirmstate", confirmState), SqlHelper.Param("@confirmdata", confirmData), SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// 设置兑换状态
        /// </summary>
        public bool GetUpdate(int id, int state)
        {
            // Unconditional: returns true even when the state was already this value, as long as
            // the row exists.
            return SqlHelper.ExecuteNonQuery("UPDATE giftcard_user SET state = @state WHERE id = @id",
                SqlHelper.Param("@state", state), SqlHelper.Param("@id", id)) > 0;
        }

        public bool GetUpdate(M_GiftCard_User model)
        {
            // Writes every column, including confirmstate and confirmdata, without the guard that
            // the confirmation overload uses.
            return SqlHelper.ExecuteNonQuery("UPDATE giftcard_user SET userid = @userid, shopcardid = @shopcardid, cardtype = @cardtype, remark = @remark, confirmstate = @confirmstate, confirmdata = @confirmdata, state = @state WHERE id = @id",
                SqlHelper.Param("@userid", model.UserId), SqlHelper.Param("@shopcardid", model.ShopCardId),
                SqlHelper.Param("@cardtype", model.CardType), SqlHelper.Param("@remark", model.Remark),
                SqlHelper.Param("@confirmstate", model.confirmState), SqlHelper.Param("@confirmdata", model.confirmData),
                SqlHelper.Param("@state", model.State), SqlHelper.Param("@id", model.id)) > 0;
        }

        /// <summary>
        /// 按ID删除申请
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            // Returns false when no row has this id.
            return SqlHelper.ExecuteNonQuery("DELETE FROM giftcard_user WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        private static M_GiftCard_User ToModel(DataTable dt)
        {
            M_GiftCard_User model = new M_GiftCard_User();
            // Reads only the first row. With no row, the model keeps its defaults.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.id = DataConverter.CLng(dr["id"]);
                model.UserId = DataConverter.CLng(dr["userid"]);
                model.ShopCardId = DataConverter.CLng(dr["shopcardid"]);
                model.CardType = DataConverter.CLng(dr["cardtype"]);
                model.Remark = dr["remark"] as string ?? "";
                model.confirmState = DataConverter.CLng(dr["confirmstate"]);
                // A NULL confirmation time comes back as DateTime.MinValue rather than null, so
                // callers compare against MinValue.
                model.confirmData = dr["confirmdata"] as DateTime? ?? DateTime.MinValue;
                model.State = DataConverter.CLng(dr["state"]);
            }
            return model;
        }
    }
}
