<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_GrifCard_Shop_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title><asp:Literal ID="LTitle" runat="server" /></title>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="lblName" runat="server" /></h3>
    <table border="1" cellspacing="0" cellpadding="3">
        <tr><td>礼品卡信息</td><td><asp:TextBox ID="txtCardinfo" runat="server" Columns="40" /></td></tr>
        <tr><td>所需返利</td><td><asp:TextBox ID="txtproVal" runat="server" /></td></tr>
        <tr><td>所需积分</td><td><asp:TextBox ID="txtPoint" runat="server" /></td></tr>
        <tr><td>数量</td><td><asp:TextBox ID="txtNum" runat="server" /></td></tr>
        <tr><td>有效期</td><td><asp:TextBox ID="txtProdata" runat="server" /> (如 2030-12-31)</td></tr>
        <tr><td>天数</td><td><asp:DropDownList ID="ddday" runat="server" /></td></tr>
        <tr><td>商家</td><td><asp:DropDownList ID="ddshop" runat="server" /></td></tr>
        <tr><td>图片地址</td><td><asp:TextBox ID="txt_logos" runat="server" Columns="40" /></td></tr>
        <tr><td>备注</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="3" Columns="40" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存" OnClick="EBtnSubmit_Click" />
            <a href="GrifCard_Shop_manage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
