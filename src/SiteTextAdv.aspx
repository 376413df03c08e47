<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_SiteTextAdv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>文字广告</title>
</head>
<body>
    <form id="form1" runat="server">
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><th colspan="2"><asp:Label ID="Label1" runat="server" /></th></tr>
        <tr><td>广告标题：</td><td><asp:TextBox ID="txtTitle" runat="server" Width="300" /></td></tr>
        <tr><td>链接地址：</td><td><asp:TextBox ID="txturl" runat="server" Width="300" /></td></tr>
        <tr><td>打开方式：</td><td>
            <asp:RadioButtonList ID="rdtarget" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="0" Selected="True">新窗口</asp:ListItem>
                <asp:ListItem Value="1">原窗口</asp:ListItem>
            </asp:RadioButtonList></td></tr>
        <tr><td colspan="2">
            <asp:HiddenField ID="hdid" runat="server" />
            <asp:Button ID="EBtnAdZone" runat="server" Text="保存" OnClick="EBtnAdZone_Click" />
            <a href="SiteTextAdvManage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
