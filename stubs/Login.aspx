<%--
  Stand-in for the host site's admin sign-in, which is not part of this module.
  It checks a name and password against the admin table (password stored as its MD5)
  and signs the admin in with the Forms authentication cookie that B_Admin reads, then
  sends the browser back, or to Web.config's defaultUrl (the module's guide page).
--%>
<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="EvreTix.Common" %>
<script runat="server">
    protected void BtnLogin_Click(object sender, EventArgs e)
    {
        DataTable dt = SqlHelper.ExecuteTable("SELECT adminname FROM admin WHERE adminname=@name AND password=@pass",
            SqlHelper.Param("@name", TxtName.Text.Trim()), SqlHelper.Param("@pass", StringHelper.MD5(TxtPass.Text)));
        if (dt.Rows.Count > 0)
        {
            // Mono's RedirectFromLoginPage ignores defaultUrl, so the redirect is made here.
            FormsAuthentication.SetAuthCookie(dt.Rows[0]["adminname"].ToString(), false);
            Response.Redirect(Request.QueryString["ReturnUrl"] ?? FormsAuthentication.DefaultUrl);
        }
        else
        {
            LblMsg.Text = "用户名或密码错误!";
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>管理员登录</title>
</head>
<body>
    <form id="form1" runat="server">
    <p>用户名：<asp:TextBox ID="TxtName" runat="server" /></p>
    <p>密　码：<asp:TextBox ID="TxtPass" runat="server" TextMode="Password" /></p>
    <p><asp:Button ID="BtnLogin" runat="server" Text="登录" OnClick="BtnLogin_Click" /> <asp:Label ID="LblMsg" runat="server" ForeColor="Red" /></p>
    </form>
</body>
</html>
