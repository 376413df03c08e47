/*
 * Looks up one member page by id in user_pages and returns its user id and parent user id. When
 * nothing matches, it returns a default M_Page.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 会员页面
    /// </summary>
    public class B_Page
    {
        /// <summary>
        /// 按页面ID取页面，找不到时返回空对象
        /// </summary>
        public M_Page GetSelect(int id)
        {
            DataTable dt = SqlHelper.ExecuteTable("SELECT id, userid, parentuserid FROM user_pages WHERE id = @id", SqlHelper.Param("@id", id));
            M_Page model = new M_Page();
            // Reads only the first row. With no row, all three ids keep their defaults.
            if (dt.Rows.Count > 0)
            {
                model.ID = DataConverter.CLng(dt.Rows[0]["id"]);
                model.UserID = DataConverter.CLng(dt.Rows[0]["userid"]);
                model.ParentUserID = DataConverter.CLng(dt.Rows[0]["parentuserid"]);
            }
            return model;
        }
    }
}
