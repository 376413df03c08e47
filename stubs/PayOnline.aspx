<%--
  Stand-in for the host site's online payment centre (/PayOnline/PayOnline.aspx, which
  start.sh's nginx rewrites to this page), which is not part of this module.
  It only shows the payment record of PayID from the payment table: it moves no money
  and changes no row.
--%>
<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="EvreTix.Common" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dt = SqlHelper.ExecuteTable("SELECT p.paymentnum, COALESCE(u.username, p.userid::text) AS username, p.moneypay, p.remark, p.status"
            + " FROM payment p LEFT JOIN users u ON u.userid = p.userid WHERE p.id = @id",
            SqlHelper.Param("@id", DataConverter.CLng(Request.QueryString["PayID"])));
        if (dt.Rows.Count > 0)
        {
            DataRow dr = dt.Rows[0];
            LblNum.Text = dr["paymentnum"].ToString();
            LblUser.Text = dr["username"].ToString();
            LblMoney.Text = dr["moneypay"].ToString();
            LblRemark.Text = dr["remark"].ToString();
            string[] states = { "未支付", "已支付", "退款" };
            int status = DataConverter.CLng(dr["status"]);
            LblStatus.Text = status >= 0 && status < states.Length ? states[status] : status.ToString();
        }
        else
        {
            Info.Visible = false;
            LblMsg.Text = "该支付单不存在!";
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>在线支付</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:Label ID="LblMsg" runat="server" ForeColor="Red" />
    <asp:Panel ID="Info" runat="server">
    <p>支付单号：<asp:Label ID="LblNum" runat="server" /></p>
    <p>会员：<asp:Label ID="LblUser" runat="server" /></p>
    <p>金额：<asp:Label ID="LblMoney" runat="server" /></p>
    <p>备注：<asp:Label ID="LblRemark" runat="server" /></p>
    <p>状态：<asp:Label ID="LblStatus" runat="server" /></p>
    </asp:Panel>
    </form>
</body>
</html>
