<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_AllianceEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>联盟</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="Label1" runat="server" /></h3>
    <p><a href="AllianceManage.aspx">联盟管理</a> &gt; <asp:Label ID="Label2" runat="server" /></p>
    <asp:HiddenField ID="val" runat="server" />
    <table>
        <tr><td>联盟主：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>帐号：</td><td><asp:TextBox ID="txtAccount" runat="server" /></td></tr>
        <tr><td>网站编号：</td><td><asp:TextBox ID="txtwid" runat="server" /></td></tr>
        <tbody id="old" runat="server">
            <tr><td>原密码：</td><td><asp:TextBox ID="txtOldpass" runat="server" TextMode="Password" /></td></tr>
        </tbody>
        <tr><td>密码：</td><td><asp:TextBox ID="txtPass" runat="server" TextMode="Password" /></td></tr>
        <tr><td>确认密码：</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存" OnClick="EBtnSubmit_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
