/*
 * Handles red envelope records in the red_envelope table. It can list all records or filter them
 * by member and creation date range, read one by id, and update the reviewing admin, the payment
 * time and state, or the whole row. Lists come back as DataTables ordered by userid and then id,
 * so each member's rows sit together. The single read maps columns by name and returns a default
 * M_RedEnvelope when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using Npgsql;

namespace EvreTix.BLL
{
    /// <summary>
    /// 红包
    /// </summary>
    public class B_RedEnvelope
    {
        /// <summary>
        /// Shared column list for every SELECT, including createtime, which the date filter uses.
        /// </summary>
        private const string Columns = "id, userid, rebateid, redenvelope, deducfee, remark, type, orderstate, adminid, paydata, createtime";

        /// <summary>
        /// 全部红包，同一会员的记录相邻（按会员、ID排序）
        /// </summary>
        public DataTable Select_All()
        {
            // Sorting by userid first keeps each member's records next to each other, and id
            // orders them within a member.
            return SqlHelper.ExecuteTable("SELECT " + Columns + " FROM red_envelope ORDER BY userid, id");
        }

        /// <summary>
        /// 按会员（0为全部）和创建日期范围查询，日期为空或无效时不限，结束日期包含当天
        /// </summary>
        public DataTable GetSeleByCondi(int userid, string start, string end)
        {
            // WHERE 1 = 1 lets each optional filter be appended with AND.
            string sql = "SELECT " + Columns + " FROM red_envelope WHERE 1 = 1";
            List<NpgsqlParameter> parms = new List<NpgsqlParameter>();
            DateTime date;
            // A userid of 0 adds no filter, so 0 means all members.
            if (userid != 0)
            {
                sql += " AND userid = @userid";
                parms.Add(SqlHelper.Param("@userid", userid));
            }
            // A start date that fails to parse adds no filter. When it parses, the time part is
            // dropped, so the range starts at midnight.
            if (DateTime.TryParse(start, out date))
            {
                sql += " AND createtime >= @start";
                parms.Add(SqlHelper.Param("@start", date.Date));
            }
            if (DateTime.TryParse(end, out date))
            {
                sql += " AND createtime < @end";
                // Adding one day and comparing with < makes the end date include its whole day.
                // For an end date D, rows created any time on D qualify.
                parms.Add(SqlHelper.Param("@end", date.Date.AddDays(1)));
            }
            return SqlHelper.ExecuteTable(sql + " ORDER BY userid, id", parms.ToArray());
        }

        /// <summary>
        /// 按ID取红包，找不到时返回空对象
        /// </summary>
        public M_RedEnvelope GetSelect(int id)
        {
            M_RedEnvelope model = new M_RedEnvelope();
            DataTable dt = SqlHelper.ExecuteTable("SELECT " + Columns + " FROM red_envelope WHERE id = @id", SqlHelper.Param("@id", id));
            // Reads only the first row. NULL text becomes an empty string, a NULL fee becomes 0,
            // and NULL times become DateTime.MinValue.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.id = DataConverter.CLng(dr["id"]);
                model.Userid = DataConverter.CLng(dr["userid"]);
                model.RebateId = DataConverter.CLng(dr["rebateid"]);
                model.RedEnvelope = dr["redenvelope"] as string ?? "";
                model.DeducFee = dr["deducfee"] as double? ?? 0;
                model.Remark = dr["remark"] as string ?? "";
                model.type = DataConverter.CLng(dr["type"]);
                model.OrderState = DataConverter.CLng(dr["orderstate"]);
                model.Adminid = DataConverter.CLng(dr["adminid"]);
                model.PayData = dr["paydata"] as DateTime? ?? DateTime.MinValue;
                model.CreateTime = dr["createtime"] as DateTime? ?? DateTime.MinValue;
            }
            return model;
        }

        /// <summary>
        /// 设置审核管理员
        /// </summary>
        public bool GetUpdataAdmin(int id, int adminid)
        {
            // Changes only adminid and leaves the other columns untouched. Returns false when the
            // id does not exist.
            return SqlHelper.ExecuteNonQuery("UPDATE red_envelope SET adminid = @adminid WHERE id = @id",
                SqlHelper.Param("@adminid", adminid), SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// 设置支付时间和支付状态
        /// </summary>
        public bool GetUpdatePaySta(int id, DateTime paydata, int orderstate)
        {
            // Sets the payment time and the state in one statement, so the two always change
            // together.
            return SqlHelper.ExecuteNonQuery("UPDATE red_envelope SET paydata = @paydata, orderstate = @orderstate WHERE id = @id",
                SqlHelper.Param("@paydata", paydata), SqlHelper.Param("@orderstate", orderstate), SqlHelper.Param("@id", id)) > 0;
        }

        public bool GetUpdate(M_RedEnvelope model)
        {
            // createtime is not in the SET list, so this full update never changes the creation
            // time. Every other column is overwritten from the model.
            return SqlHelper.ExecuteNonQuery("UPDATE red_envelope SET userid = @userid, rebateid = @rebateid, redenvelope = @redenvelope, deducfee = @deducfee, remark = @remark, type = @type, orderstate = @orderstate, adminid = @adminid, paydata = @paydata WHERE id = @id",
                SqlHelper.Param("@userid", model.Userid), SqlHelper.Param("@rebateid", model.RebateId),
                SqlHelper.Param("@redenvelope", model.RedEnvelope), SqlHelper.Param("@deducfee", model.DeducFee),
                SqlHelper.Param("@remark", model.Remark), SqlHelper.Param("@type", model.type),
                SqlHelper.Param("@orderstate", model.OrderState), SqlHelper.Param("@adminid", model.Adminid),
                SqlHelper.Param("@paydata", model.PayData), SqlHelper.Param("@id", model.id)) > 0;
        }
    }
}
