/*
 * Looks up one member group by id in user_groups and returns its name and rebate rate. When the id
 * is unknown, it returns a default M_Group.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员组
    /// </summary>
    public class B_Group
    {
        /// <summary>
        /// 按组ID取会员组，找不到时返回空对象
        /// </summary>
        public M_Group GetByID(int groupid)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT groupid, groupname, rebaterate FROM user_groups WHERE groupid = @groupid", SqlHelper.Param("@groupid", groupid));
            M_Group model = new M_Group();
            // Reads only the first row. A NULL name becomes an empty string, and the rate goes
            // through DataConverter.CDouble.
            if (dt.Rows.Count > 0)
            {
                model.GroupID = DataConverter.CLng(dt.Rows[0]["groupid"]);
                model.GroupName = dt.Rows[0]["groupname"] as string ?? "";
                model.RebateRate = DataConverter.CDouble(dt.Rows[0]["rebaterate"]);
            }
            return model;
        }
    }
}
