<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_AccountEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>修改会员帐户</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>修改会员帐户</h3>
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><td>开户银行：</td><td><asp:TextBox ID="txtP" runat="server" /></td></tr>
        <tr><td>开户网点：</td><td><asp:TextBox ID="txtPName" runat="server" /></td></tr>
        <tr><td>帐号：</td><td><asp:TextBox ID="txtAccount" runat="server" /></td></tr>
        <tr><td>身份证号：</td><td><asp:TextBox ID="txtCardID" runat="server" /></td></tr>
        <tr><td>真实姓名：</td><td><asp:TextBox ID="txtTrName" runat="server" />
            <asp:HiddenField ID="hfval" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="绑定姓名" OnClick="Button1_Click" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存修改" OnClick="EBtnSubmit_Click" />
            <a href="AccountManage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
