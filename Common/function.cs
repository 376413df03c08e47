/*
 * Renders error pages and enforces an optional allow list of client addresses for the admin area,
 * working through the current HTTP context.
 */
using System;
using System.Configuration;
using System.Web;

namespace EvreTix.Common
{
    public static class function
    {
        /// <summary>
        /// 输出错误信息并结束响应
        /// </summary>
        public static void WriteErrMsg(string msg)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write("<html><head><meta charset=\"utf-8\" /><title>错误信息</title></head><body><div class=\"errmsg\">" + HttpUtility.HtmlEncode(msg) + "</div></body></html>");
            // End stops the rest of the page from running, so code after a call to WriteErrMsg is
            // not reached.
            response.End();
        }

        /// <summary>
        /// 后台访问规则：Web.config 的 AdminAllowIP 列出允许的客户端地址（逗号分隔），不在其中的访问被拒绝；未设置时全部允许
        /// </summary>
        public static void AccessRulo()
        {
            string allowed = ConfigurationManager.AppSettings["AdminAllowIP"];
            if (string.IsNullOrEmpty(allowed)) return;
            string ip = HttpContext.Current.Request.UserHostAddress;
            foreach (string item in allowed.Split(','))
            {
                // Entries are trimmed but compared exactly to UserHostAddress, so spaces after
                // commas are harmless, while ranges or wildcards are not recognized.
                if (item.Trim() == ip) return;
            }
            WriteErrMsg("您的IP地址不允许访问后台管理");
        }
    }
}
