<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_ProfileUpdate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改订单</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>修改订单</h3>
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><td>订单号：</td><td><asp:Label ID="lblOrderNo" runat="server" /></td></tr>
        <tr><td>商城：</td><td><asp:Label ID="lblShop" runat="server" /></td></tr>
        <tr><td>会员：</td><td><asp:Label ID="lblUser" runat="server" /></td></tr>
        <tr><td>联盟：</td><td><asp:Label ID="lblUnion" runat="server" /></td></tr>
        <tr><td>下单时间：</td><td><asp:Label ID="lblOrderData" runat="server" /></td></tr>
        <tr><td>状态：</td><td><asp:DropDownList ID="ddState" runat="server">
            <asp:ListItem Value="0" Text="未审核" />
            <asp:ListItem Value="1" Text="有效订单" />
            <asp:ListItem Value="2" Text="无效订单" />
        </asp:DropDownList></td></tr>
        <tr><td>佣金：</td><td><asp:TextBox ID="txtCommision" runat="server" /></td></tr>
        <tr><td>会员返利：</td><td><asp:TextBox ID="txtProfileMoney" runat="server" /></td></tr>
        <tr><td>推荐人返利：</td><td><asp:TextBox ID="txtParentRebate" runat="server" /></td></tr>
        <tr><td>上级推荐人返利：</td><td><asp:TextBox ID="txtParentPRebate" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存修改" OnClick="EBtnSubmit_Click" />
            <a href="OrderManage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
