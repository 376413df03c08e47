<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_WeiyiOrderSearch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>唯一订单查询</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><th colspan="2">唯一订单查询</th></tr>
        <tr><td>用户名：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>密码：</td><td><asp:TextBox ID="txtpass" runat="server" TextMode="Password" /></td></tr>
        <tr><td>开始时间：</td><td><asp:TextBox ID="txtAtime" runat="server" />（如 2026-12-01）</td></tr>
        <tr><td>结束时间：</td><td><asp:TextBox ID="txtEtime" runat="server" />（不超过31天）</td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="查询" OnClick="EBtnSubmit_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
