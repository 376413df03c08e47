/*
 * Finds the logged-in administrator by looking up the Forms authentication user name in the admin
 * table. That record is used for login checks and for comma-separated permission lookups.
 * GetAdminLogin is the shared entry point, and CheckMulitLogin and ChkPermissions both call it, so
 * each call queries the database again. When there is no request, no user or no authenticated
 * identity, it returns an empty record with AdminId 0, which means nobody is logged in.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using EvreTix.Common;
using EvreTix.Model;

namespace EvreTix.BLL
{
    /// <summary>
    /// 管理员：登录的管理员为 Forms 验证的用户名
    /// </summary>
    public class B_Admin
    {
        /// <summary>
        /// 没有登录的管理员时转到登录页并结束响应
        /// </summary>
        public void CheckMulitLogin()
        {
            if (GetAdminLogin().AdminId == 0)
            {
                FormsAuthentication.RedirectToLoginPage();
                // Response.End stops the rest of the page from running after the redirect is
                // issued.
                HttpContext.Current.Response.End();
            }
        }

        /// <summary>
        /// 登录的管理员是否有该权限代码
        /// </summary>
        public bool ChkPermissions(string code)
        {
            // Permissions are stored as a comma list, and each entry is trimmed, so "a, b" matches
            // the code "b". An empty permissions string splits into one empty entry, which matches
            // only an empty code.
            foreach (string permission in GetAdminLogin().Permissions.Split(','))
            {
                if (permission.Trim() == code)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 取登录的管理员，没有时返回空对象
        /// </summary>
        public M_AdminInfo GetAdminLogin()
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated)
            {
                return new M_AdminInfo();
            }
            return ToModel(SqlHelper.ExecuteTable("SELECT adminid, adminname, permissions FROM admin WHERE adminname = @adminname",
                SqlHelper.Param("@adminname", context.User.Identity.Name)));
        }

        /// <summary>
        /// 按ID取管理员，找不到时返回空对象
        /// </summary>
        public static M_AdminInfo GetAdminByAdminId(int adminId)
        {
            return ToModel(SqlHelper.ExecuteTable("SELECT adminid, adminname, permissions FROM admin WHERE adminid = @adminid",
                SqlHelper.Param("@adminid", adminId)));
        }

        /// <summary>
        /// Reads only the first row. With no row, AdminId stays 0, which callers treat as not
        /// logged in.
        /// </summary>
        private static M_AdminInfo ToModel(DataTable dt)
        {
            M_AdminInfo model = new M_AdminInfo();
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                model.AdminId = DataConverter.CLng(dr["adminid"]);
                model.AdminName = dr["adminname"] as string ?? "";
                model.Permissions = dr["permissions"] as string ?? "";
            }
            return model;
        }
    }
}
