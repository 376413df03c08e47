<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_RedEnvlopEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改红包</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>修改红包</h3>
    <table>
        <tr><td>兑现金额：</td><td><asp:Label ID="lblMoney" runat="server" /></td></tr>
        <tr><td>红包：</td><td><asp:TextBox ID="txtRedEnv" runat="server" /></td></tr>
        <tr><td>手续费：</td><td><asp:TextBox ID="txtFee" runat="server" /></td></tr>
        <tr><td>备注：</td><td><asp:TextBox ID="txtRemark" runat="server" TextMode="MultiLine" Rows="4" Columns="40" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存" OnClick="EBtnSubmit_Click" /> <a href="RedEnvlopManage.aspx">返回</a></td></tr>
    </table>
    </form>
</body>
</html>
