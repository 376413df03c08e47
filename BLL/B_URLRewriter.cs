/*
 * Saves and removes URL rewrite rules in url_rewriter, keyed by keyname.
 */
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// URL 重写规则
    /// </summary>
    public class B_URLRewriter
    {
        /// <summary>
        /// 按键名添加规则，键名已存在时更新
        /// </summary>
        public bool InsertUpdate(M_URLRewriter model)
        {
            // In PostgreSQL, ON CONFLICT (keyname) needs a unique index or constraint on keyname.
            // With it, saving the same key a second time overwrites every other column instead of
            // adding a row.
            string sql = "INSERT INTO url_rewriter (keyname, lookfor, sendto, addtime, nodeid, urlgo) VALUES (@keyname, @lookfor, @sendto, @addtime, @nodeid, @urlgo)"
                + " ON CONFLICT (keyname) DO UPDATE SET lookfor = EXCLUDED.lookfor, sendto = EXCLUDED.sendto, addtime = EXCLUDED.addtime,"
                + " nodeid = EXCLUDED.nodeid, urlgo = EXCLUDED.urlgo";
            return SqlHelper.ExecuteNonQuery(sql, SqlHelper.Param("@keyname", model.KeyName), SqlHelper.Param("@lookfor", model.LookFor),
                SqlHelper.Param("@sendto", model.Sendto), SqlHelper.Param("@addtime", model.Addtime),
                SqlHelper.Param("@nodeid", model.NodeID), SqlHelper.Param("@urlgo", model.UrlGo)) > 0;
        }

        public bool Deletekey(string key)
        {
            // Removes the rule with exactly this keyname, and returns false when none existed.
            return SqlHelper.ExecuteNonQuery("DELETE FROM url_rewriter WHERE keyname = @keyname", SqlHelper.Param("@keyname", key)) > 0;
        }
    }
}
