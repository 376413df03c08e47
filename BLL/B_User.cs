/*
 * Reads members from the users table and overwrites single balance or experience columns. Both
 * lookups go through ToModel, which maps only the first row and returns a blank M_UserInfo when
 * there is none. The update methods set absolute values, so callers must compute the new total
 * first.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员（主站会员表）
    /// </summary>
    public class B_User
    {
        private const string Columns = "userid, username, groupid, rebatesbalance, siterebatebalance, pageid, userexp";

        /// <summary>
        /// 按会员ID取会员，找不到时返回空对象
        /// </summary>
        public M_UserInfo GetUserByUserID(int userid)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM users WHERE userid = @userid", SqlHelper.Param("@userid", userid)));
        }

        /// <summary>
        /// 按会员名取会员，找不到或名称为空时返回空对象
        /// </summary>
        public M_UserInfo GetUserByName(string username)
        {
            // An empty or null name skips the query entirely.
            if (string.IsNullOrEmpty(username))
            {
                return new M_UserInfo();
            }
            // If several rows share the name, the one with the lowest userid is returned.
            return ToModel(SqlHelper.ExecuteTable("SELECT " + Columns + " FROM users WHERE username = @username ORDER BY userid LIMIT 1", SqlHelper.Param("@username", username)));
        }

        /// <summary>
        /// 设置佣金余额
        /// </summary>
        public bool UpdateRebatesBalance(int userid, double balance)
        {
            // Replaces the stored value rather than adding to it: passing 5 sets the balance to 5
            // whatever it was before. Returns false when the userid does not exist.
            return SqlHelper.ExecuteNonQuery("UPDATE users SET rebatesbalance = @balance WHERE userid = @userid",
                SqlHelper.Param("@balance", balance), SqlHelper.Param("@userid", userid)) > 0;
        }

        /// <summary>
        /// 设置网站代理费余额
        /// </summary>
        public bool UpdateSiteRebatesBalance(int userid, double balance)
        {
            return SqlHelper.ExecuteNonQuery("UPDATE users SET siterebatebalance = @balance WHERE userid = @userid",
                SqlHelper.Param("@balance", balance), SqlHelper.Param("@userid", userid)) > 0;
        }

        /// <summary>
        /// 设置会员积分（groupid 不参与）
        /// </summary>
        public bool UpdateUserExp(int exp, int userid, int groupid)
        {
            // Works like the balance setters and replaces the value. The result is false when no
            // user has this id.
            return SqlHelper.ExecuteNonQuery("UPDATE users SET userexp = @exp WHERE userid = @userid",
                SqlHelper.Param("@exp", exp), SqlHelper.Param("@userid", userid)) > 0;
        }

        private static M_UserInfo ToModel(DataTable dt)
        {
            M_UserInfo model = new M_UserInfo();
            // NULL columns fall back to 0 or "" through DataConverter and the ?? operator.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.UserID = DataConverter.CLng(dr["userid"]);
                model.UserName = dr["username"] as string ?? "";
                model.GroupID = DataConverter.CLng(dr["groupid"]);
                model.RebatesBalance = DataConverter.CDouble(dr["rebatesbalance"]);
                model.SiteRebateBalance = DataConverter.CDouble(dr["siterebatebalance"]);
                model.PageId = DataConverter.CLng(dr["pageid"]);
                model.UserExp = DataConverter.CLng(dr["userexp"]);
            }
            return model;
        }
    }
}
