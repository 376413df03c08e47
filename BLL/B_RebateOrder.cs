/*
 * Data access for rebate orders in the rebate_order table. Every read selects the shared Columns
 * list and maps rows with ToModel. List reads go through ToList, and single-row reads take the
 * first row or return a default M_RebateOrder. GetSelectByCondi builds its WHERE clause from
 * whichever filters are set and adds one parameter per filter. GetInsert and GetUpdate share
 * Params, so the mapping from model fields to parameter names lives in one place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 返利订单
    /// </summary>
    public class B_RebateOrder
    {
        /// <summary>
        /// ToModel reads these columns by name, not by position, so a column added here must also
        /// be mapped there.
        /// </summary>
        private const string Columns = "id, orderno, unionid, orderstate, commision, userid, profilemoney, shopsite, parentrebate, parentprebate,"
            + " orderdata, mernum, merprice, ordermoney, mersumprice, orderfbackdata, parentuser, parentpuser";

        /// <summary>
        /// 按订单号取订单，找不到时返回空对象
        /// </summary>
        public M_RebateOrder GetSelByOrderID(string orderNo)
        {
            // Order numbers are not assumed unique, so the row with the lowest id is taken.
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM rebate_order WHERE orderno = @orderno ORDER BY id LIMIT 1", SqlHelper.Param("@orderno", orderNo));
            return dt.Rows.Count > 0 ? ToModel(dt.Rows[0]) : new M_RebateOrder();
        }

        /// <summary>
        /// 按ID取订单，找不到时返回空对象
        /// </summary>
        public M_RebateOrder GetSelectByid(int id)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM rebate_order WHERE id = @id", SqlHelper.Param("@id", id));
            return dt.Rows.Count > 0 ? ToModel(dt.Rows[0]) : new M_RebateOrder();
        }

        public List<M_RebateOrder> GetSelectAll()
        {
            // Loads every order into memory, highest id first.
            return ToList(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM rebate_order ORDER BY id DESC"));
        }

        /// <summary>
        /// 按条件查询订单
        /// </summary>
        /// <param name="userid">会员ID，-2 为不限</param>
        /// <param name="orderno">订单号，空为不限</param>
        /// <param name="orderDateFrom">下单起始日期，空或无效为不限</param>
        /// <param name="orderDateTo">下单截止日期（含当天）</param>
        /// <param name="applyDateFrom">处理起始日期</param>
        /// <param name="applyDateTo">处理截止日期（含当天）</param>
        /// <param name="union">联盟名称，空或“--请选择--”为不限</param>
        public List<M_RebateOrder> GetSelectByCondi(int userid, string orderno, string orderDateFrom, string orderDateTo, string applyDateFrom, string applyDateTo, string union)
        {
            // WHERE 1 = 1 lets each optional filter be appended with AND.
            string sql = "SELECT " + Columns + " FROM rebate_order WHERE 1 = 1";
            List<NpgsqlParameter> parms = new List<NpgsqlParameter>();
            // Here -2 is the value for no member filter, so 0 and -1 still filter by those ids.
            if (userid != -2)
            {
                sql += " AND userid = @userid";
                // The member id is bound as a string, matching ToModel, which reads userid as
                // text.
                parms.Add(SqlHelper.Param("@userid", userid.ToString()));
            }
            if (!string.IsNullOrEmpty(orderno))
            {
                sql += " AND orderno = @orderno";
                parms.Add(SqlHelper.Param("@orderno", orderno));
            }
            DateTime date;
            // A date that fails to parse adds no filter and raises no error, so a mistyped date
            // gives a wider result. TryParse uses the current culture.
            if (DateTime.TryParse(orderDateFrom, out date))
            {
                sql += " AND orderdata >= @orderfrom";
                // Only the date part is kept, so the range starts at midnight of that day.
                parms.Add(SqlHelper.Param("@orderfrom", date.Date));
            }
            if (DateTime.TryParse(orderDateTo, out date))
            {
                sql += " AND orderdata < @orderto";
                // Adding one day and comparing with < makes the end date inclusive. For an end
                // date D, rows qualify when orderdata is before D+1 at 00:00, which covers every
                // time on D.
                parms.Add(SqlHelper.Param("@orderto", date.Date.AddDays(1)));
            }
            if (DateTime.TryParse(applyDateFrom, out date))
            {
                sql += " AND orderfbackdata >= @applyfrom";
                // Same rule as the order dates, applied to orderfbackdata: the start is truncated
                // to midnight.
                parms.Add(SqlHelper.Param("@applyfrom", date.Date));
            }
            if (DateTime.TryParse(applyDateTo, out date))
            {
                sql += " AND orderfbackdata < @applyto";
                // The end date includes its whole day in the same way as the order end date.
                parms.Add(SqlHelper.Param("@applyto", date.Date.AddDays(1)));
            }
            // The literal "--请选择--" is treated like an empty value and adds no filter.
            if (!string.IsNullOrEmpty(union) && union != "--请选择--")
            {
                sql += " AND unionid = @unionid";
                parms.Add(SqlHelper.Param("@unionid", union));
            }
            // Newest ids come first, and ToList keeps that order.
            return ToList(SqlHelper.ExecuteTable(sql + " ORDER BY id DESC", parms.ToArray()));
        }

        /// <summary>
        /// 添加订单，返回新ID
        /// </summary>
        public int GetInsert(M_RebateOrder model)
        {
            // The column list matches Columns without id. RETURNING id hands back the key the
            // database assigned.
            string sql = "INSERT INTO rebate_order (orderno, unionid, orderstate, commision, userid, profilemoney, shopsite, parentrebate, parentprebate,"
                + " orderdata, mernum, merprice, ordermoney, mersumprice, orderfbackdata, parentuser, parentpuser)"
                + " VALUES (@orderno, @unionid, @orderstate, @commision, @userid, @profilemoney, @shopsite, @parentrebate, @parentprebate,"
                + " @orderdata, @mernum, @merprice, @ordermoney, @mersumprice, @orderfbackdata, @parentuser, @parentpuser) RETURNING id";
            return DataConverter.CLng(SqlHelper.ExecuteScalar(sql, Params(model)));
        }

        public bool GetUpdate(M_RebateOrder model)
        {
            string sql = "UPDATE rebate_order SET orderno = @orderno, unionid = @unionid, orderstate = @orderstate, commision = @commision, userid = @userid,"
                + " profilemoney = @profilemoney, shopsite = @shopsite, parentrebate = @parentrebate, parentprebate = @parentprebate,"
                + " orderdata = @orderdata, mernum = @mernum, merprice = @merprice, ordermoney = @ordermoney, mersumprice = @mersumprice,"
                + " orderfbackdata = @orderfbackdata, parentuser = @parentuser, parentpuser = @parentpuser WHERE id = @id";
            // Returns true only when a row with model.Id exists and was changed.
            return SqlHelper.ExecuteNonQuery(sql, Params(model)) > 0;
        }

        public bool GetDelete(int id)
        {
            // Returns false when no row has this id.
            return SqlHelper.ExecuteNonQuery("DELETE FROM rebate_order WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// One array serves both the INSERT and the UPDATE, and each value is matched to its
        /// placeholder by name.
        /// </summary>
        private static NpgsqlParameter[] Params(M_RebateOrder model)
        {
            return new NpgsqlParameter[]
            {
                SqlHelper.Param("@id", model.Id),
                SqlHelper.Param("@orderno", model.OrderNo),
                SqlHelper.Param("@unionid", model.UnionId),
                SqlHelper.Param("@orderstate", model.OrderState),
                SqlHelper.Param("@commision", model.Commision),
                SqlHelper.Param("@userid", model.UserId),
                SqlHelper.Param("@profilemoney", model.ProfileMoney),
                SqlHelper.Param("@shopsite", model.Shopsite),
                SqlHelper.Param("@parentrebate", model.ParentRebate),
                SqlHelper.Param("@parentprebate", model.ParentPRebate),
                SqlHelper.Param("@orderdata", model.OrderData),
                SqlHelper.Param("@mernum", model.MerNum),
                SqlHelper.Param("@merprice", model.MerPrice),
                SqlHelper.Param("@ordermoney", model.OrderMoney),
                SqlHelper.Param("@mersumprice", model.MerSumPrice),
                SqlHelper.Param("@orderfbackdata", model.OrderFbackData),
                SqlHelper.Param("@parentuser", model.ParentUser),
                SqlHelper.Param("@parentpuser", model.ParentPUser)
            };
        }

        /// <summary>
        /// Builds one model per row in table order, so the ORDER BY of the query carries through.
        /// An empty table gives an empty list, never null.
        /// </summary>
        private static List<M_RebateOrder> ToList(DataTable dt)
        {
            List<M_RebateOrder> list = new List<M_RebateOrder>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(ToModel(dr));
            }
            return list;
        }

        /// <summary>
        /// Expects every column in Columns to be present. A NULL text column becomes an empty
        /// string, and numbers and dates go through DataConverter.
        /// </summary>
        private static M_RebateOrder ToModel(DataRow dr)
        {
            M_RebateOrder model = new M_RebateOrder();
            model.Id = DataConverter.CLng(dr["id"]);
            model.OrderNo = dr["orderno"] as string ?? "";
            model.UnionId = dr["unionid"] as string ?? "";
            model.OrderState = DataConverter.CLng(dr["orderstate"]);
            model.Commision = DataConverter.CDouble(dr["commision"]);
            model.UserId = dr["userid"] as string ?? "";
            model.ProfileMoney = DataConverter.CDouble(dr["profilemoney"]);
            model.Shopsite = dr["shopsite"] as string ?? "";
            model.ParentRebate = DataConverter.CDouble(dr["parentrebate"]);
            model.ParentPRebate = DataConverter.CDouble(dr["parentprebate"]);
            model.OrderData = DataConverter.CDate(dr["orderdata"]);
            model.MerNum = DataConverter.CLng(dr["mernum"]);
            model.MerPrice = DataConverter.CDouble(dr["merprice"]);
            model.OrderMoney = DataConverter.CDouble(dr["ordermoney"]);
            model.MerSumPrice = DataConverter.CDouble(dr["mersumprice"]);
            model.OrderFbackData = DataConverter.CDate(dr["orderfbackdata"]);
            model.ParentUser = dr["parentuser"] as string ?? "";
            model.ParentPUser = dr["parentpuser"] as string ?? "";
            return model;
        }
    }
}
