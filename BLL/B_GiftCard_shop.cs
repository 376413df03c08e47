/*
 * Manages merchant gift card definitions in the giftcard_shop table. Insert and update share one
 * parameter builder, Params, so both statements bind the same names from the model. Reads map the
 * first row through ToModel and return defaults when nothing matches. Insert returns the new id
 * through RETURNING.
 */
using System;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 商家礼品卡
    /// </summary>
    public class B_GiftCard_shop
    {
        /// <summary>
        /// Shared column list; ToModel reads the same names.
        /// </summary>
        private const string Columns = "id, cardinfo, rebateval, points, num, period, days, shopid, picurl, remark";

        public DataTable Select_All()
        {
            return SqlHelper.ExecuteTable("SELECT " + Columns + " FROM giftcard_shop ORDER BY id");
        }

        /// <summary>
        /// 按ID取礼品卡，找不到时返回空对象
        /// </summary>
        public M_GiftCard_shop GetSelect(int id)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM giftcard_shop WHERE id = @id", SqlHelper.Param("@id", id)));
        }

        /// <summary>
        /// 添加礼品卡，返回新ID
        /// </summary>
        public int GetInsert(M_GiftCard_shop model)
        {
            // The database assigns the new id, RETURNING sends it back, and CLng converts it to
            // int.
            return DataConverter.CLng(SqlHelper.ExecuteScalar("INSERT INTO giftcard_shop (cardinfo, rebateval, points, num, period, days, shopid, picurl, remark) VALUES (@cardinfo, @rebateval, @points, @num, @period, @days, @shopid, @picurl, @remark) RETURNING id", Params(model)));
        }

        public bool GetUpdate(M_GiftCard_shop model)
        {
            // Uses the same parameter set as the insert; @id picks the row to change. Returns true
            // only when that row exists.
            return SqlHelper.ExecuteNonQuery("UPDATE giftcard_shop SET cardinfo = @cardinfo, rebateval = @rebateval, points = @points, num = @num, period = @period, days = @days, shopid = @shopid, picurl = @picurl, remark = @remark WHERE id = @id", Params(model)) > 0;
        }

        /// <summary>
        /// 按ID删除礼品卡
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            // Returns false when no row has this id.
            return SqlHelper.ExecuteNonQuery("DELETE FROM giftcard_shop WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        private static M_GiftCard_shop ToModel(DataTable dt)
        {
            M_GiftCard_shop model = new M_GiftCard_shop();
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.id = DataConverter.CLng(dr["id"]);
                model.Cardinfo = dr["cardinfo"] as string ?? "";
                // A NULL rebate value becomes 0. Below, a NULL period becomes DateTime.MinValue
                // and NULL text becomes an empty string.
                model.rebateVal = dr["rebateval"] as double? ?? 0;
                model.Points = DataConverter.CLng(dr["points"]);
                model.Num = DataConverter.CLng(dr["num"]);
                model.Period = dr["period"] as DateTime? ?? DateTime.MinValue;
                model.Days = DataConverter.CLng(dr["days"]);
                model.ShopId = DataConverter.CLng(dr["shopid"]);
                model.PicUrl = dr["picurl"] as string ?? "";
                model.remark = dr["remark"] as string ?? "";
            }
            return model;
        }

        /// <summary>
        /// Parameters are bound by name, so their order in this array does not have to follow the
        /// column order in either statement.
        /// </summary>
        private static Npgsql.NpgsqlParameter[] Params(M_GiftCard_shop model)
        {
            return new Npgsql.NpgsqlParameter[]
            {
                SqlHelper.Param("@cardinfo", model.Cardinfo), SqlHelper.Param("@rebateval", model.rebateVal),
                SqlHelper.Param("@points", model.Points), SqlHelper.Param("@num", model.Num),
                SqlHelper.Param("@period", model.Period), SqlHelper.Param("@days", model.Days),
                SqlHelper.Param("@shopid", model.ShopId), SqlHelper.Param("@picurl", model.PicUrl),
                SqlHelper.Param("@remark", model.remark), SqlHelper.Param("@id", model.id)
            };
        }
    }
}
