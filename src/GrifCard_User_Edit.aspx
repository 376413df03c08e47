<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_GrifCard_User_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员礼品卡申请</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>会员礼品卡申请</h3>
    <table border="1" cellspacing="0" cellpadding="3">
        <tr><td>会员</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
        <tr><td>礼品卡</td><td><asp:Label ID="lblCardinfo" runat="server" /></td></tr>
        <tr><td>兑换方式</td><td><asp:Label ID="lblCardType" runat="server" /></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存" OnClick="EBtnSubmit_Click" />
            <a href="GrifCard_User_manage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
