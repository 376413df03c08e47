/*
 * Reads and changes member bank account rows in the accountinfo table through SqlHelper, using
 * named parameters. Single-row lookups pass the result to ToModel, which maps the first row to an
 * M_Accountinfo. When nothing matches, ToModel returns a default object, so callers check its id
 * rather than null. The list query builds its WHERE clause one filter at a time and returns a raw
 * DataTable. The updates and the delete return true only when at least one row changed.
 */
using System.Collections.Generic;
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using Npgsql;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员银行帐户
    /// </summary>
    public class B_Accountinfo
    {
        /// <summary>
        /// Shared column list, so every SELECT returns the columns that ToModel reads by name.
        /// </summary>
        private const string Columns = "id, userid, bankofdeposit, nameofdeposit, account, cardid, name, lock, payid";

        /// <summary>
        /// 按ID取帐户，找不到时返回空对象
        /// </summary>
        public M_Accountinfo GetSelect(int id)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM accountinfo WHERE id = @id", SqlHelper.Param("@id", id)));
        }

        /// <summary>
        /// 按会员ID取帐户，找不到时返回空对象
        /// </summary>
        public M_Accountinfo GetSelectByuserId(int userid)
        {
            // A member can have several account rows, so ORDER BY id with LIMIT 1 picks the lowest
            // id and the result does not vary between calls.
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM accountinfo WHERE userid = @userid ORDER BY id LIMIT 1", SqlHelper.Param("@userid", userid)));
        }

        /// <summary>
        /// 按会员（0为全部）和开户银行（空为全部，模糊匹配）查询
        /// </summary>
        public DataTable GetSelectByCondi(int userid, string bank)
        {
            // WHERE 1 = 1 lets each optional filter be appended with AND, whether none, one or
            // both filters apply.
            string sql = "SELECT " + Columns + " FROM accountinfo WHERE 1 = 1";
            List<NpgsqlParameter> parms = new List<NpgsqlParameter>();
            if (userid != 0)
            {
                sql += " AND userid = @userid";
                // A userid of 0 adds no filter, so 0 means all members.
                parms.Add(SqlHelper.Param("@userid", userid));
            }
            if (!string.IsNullOrEmpty(bank))
            {
                sql += " AND bankofdeposit ILIKE @bank";
                // The text is wrapped in % wildcards and matched with ILIKE, so it matches
                // anywhere in bankofdeposit regardless of case. For example, "china" matches "Bank
                // of China".
                parms.Add(SqlHelper.Param("@bank", "%" + bank + "%"));
            }
            return SqlHelper.ExecuteTable(sql + " ORDER BY id", parms.ToArray());
        }

        /// <summary>
        /// 设置绑定状态和真实姓名
        /// </summary>
        public bool GetUpdate(int id, int lockid, string name)
        {
            // Returns false when no row has this id.
            return SqlHelper.ExecuteNonQuery("UPDATE accountinfo SET lock = @lock, name = @name WHERE id = @id",
                SqlHelper.Param("@lock", lockid), SqlHelper.Param("@name", name), SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// 设置绑定状态
        /// </summary>
        public bool GetUpdate(int id, int lockid)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE accountinfo SET lock = @lock WHERE id = @id",
                SqlHelper.Param("@lock", lockid), SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// Overwrites every column from the model by id, so fields left at their defaults are
        /// written as they are.
        /// </summary>
        public bool GetUpdate(M_Accountinfo model)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE accountinfo SET userid = @userid, bankofdeposit = @bankofdeposit, nameofdeposit = @nameofdeposit, account = @account, cardid = @cardid, name = @name, lock = @lock, payid = @payid WHERE id = @id",
                SqlHelper.Param("@userid", model.UserID), SqlHelper.Param("@bankofdeposit", model.BankOfDeposit),
                SqlHelper.Param("@nameofdeposit", model.NameOfDeposit), SqlHelper.Param("@account", model.Account),
                SqlHelper.Param("@cardid", model.CardID), SqlHelper.Param("@name", model.Name),
                SqlHelper.Param("@lock", model.Lock), SqlHelper.Param("@payid", model.PayId), SqlHelper.Param("@id", model.id)) > 0;
        }

        /// <summary>
        /// 按ID删除帐户
        /// </summary>
        public bool DeleteByGroupID(int id)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM accountinfo WHERE id = @id", SqlHelper.Param("@id", id)) > 0;
        }

        /// <summary>
        /// Reads only the first row. With no rows, the model keeps its defaults. A NULL text column
        /// becomes an empty string.
        /// </summary>
        private static M_Accountinfo ToModel(DataTable dt)
        {
            M_Accountinfo model = new M_Accountinfo();
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.id = DataConverter.CLng(dr["id"]);
                model.UserID = DataConverter.CLng(dr["userid"]);
                model.BankOfDeposit = dr["bankofdeposit"] as string ?? "";
                model.NameOfDeposit = dr["nameofdeposit"] as string ?? "";
                model.Account = dr["account"] as string ?? "";
                model.CardID = dr["cardid"] as string ?? "";
                model.Name = dr["name"] as string ?? "";
                model.Lock = DataConverter.CLng(dr["lock"]);
                model.PayId = DataConverter.CLng(dr["payid"]);
            }
            return model;
        }
    }
}
