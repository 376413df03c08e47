<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_YiqifaOrderSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>亿起发订单查询</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><th colspan="2">亿起发订单查询</th></tr>
        <tr><td>用户名：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>私钥：</td><td><asp:TextBox ID="txtpass" runat="server" TextMode="Password" /></td></tr>
        <tr><td>网站编号：</td><td><asp:TextBox ID="txtSh" runat="server" /></td></tr>
        <tr><td>订单状态：</td><td><asp:DropDownList ID="type" runat="server">
            <asp:ListItem Value="">全部</asp:ListItem>
            <asp:ListItem Value="0">待审核</asp:ListItem>
            <asp:ListItem Value="1">有效</asp:ListItem>
            <asp:ListItem Value="2">无效</asp:ListItem>
        </asp:DropDownList></td></tr>
        <tr><td>开始时间：</td><td><asp:TextBox ID="txtAtime" runat="server" />（如 2026-12-01）</td></tr>
        <tr><td>结束时间：</td><td><asp:TextBox ID="txtEtime" runat="server" />（不超过7天）</td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="查询" OnClick="EBtnSubmit_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
