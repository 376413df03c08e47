<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_SiteBolgAdv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>博客推广内容</title>
</head>
<body>
    <form id="form1" runat="server">
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><th colspan="2"><asp:Label ID="Label1" runat="server" /></th></tr>
        <tr><td>标题：</td><td><asp:TextBox ID="txtTitle" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTitle" ErrorMessage="请输入标题" Display="Dynamic" /></td></tr>
        <tr><td>商城：</td><td><asp:DropDownList ID="ddlShop" runat="server" /></td></tr>
        <tr><td>返利：</td><td><asp:TextBox ID="txtrebate" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtrebate" ErrorMessage="请输入返利" Display="Dynamic" /></td></tr>
        <tr><td>链接地址：</td><td><asp:TextBox ID="txturl" runat="server" Width="300" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txturl" ErrorMessage="请输入链接地址" Display="Dynamic" /></td></tr>
        <tr><td>内容：</td><td><textarea id="content" runat="server" rows="6" cols="60"></textarea></td></tr>
        <tr><td colspan="2">
            <asp:HiddenField ID="hdid" runat="server" />
            <asp:Button ID="EBtnAdZone" runat="server" Text="保存" OnClick="EBtnAdZone_Click" />
            <a href="SiteBlogManage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
