<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_AddShopsite" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>商城</title>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h3><asp:Label ID="Label1" runat="server" /></h3>
    <p><a href="ShopsiteManage.aspx">商城管理</a> &gt; <asp:Label ID="Label2" runat="server" /></p>
    <table>
        <tr><td>商城名称：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>商城地址：</td><td><asp:TextBox ID="txtUrl" runat="server" /> 如 http://www.abc.com</td></tr>
        <tr><td>商家编号：</td><td><asp:TextBox ID="txtUnionNo" runat="server" /></td></tr>
        <tr><td>所属联盟：</td><td><asp:DropDownList ID="ddallianceId" runat="server" /></td></tr>
        <tr><td>推广地址：</td><td><asp:TextBox ID="txtAUrl" runat="server" /></td></tr>
        <tr><td>跳转参数名：</td><td><asp:TextBox ID="txtToPara" runat="server" /></td></tr>
        <tr><td>标签名称：</td><td><asp:TextBox ID="txtUname" runat="server" /></td></tr>
        <tr><td>商城分类：</td><td>
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <asp:DropDownList ID="ddClass" runat="server" />
                    <asp:TextBox ID="txtClass" runat="server" Visible="false" />
                    <asp:Button ID="btnClass" runat="server" Text="添加分类" OnClick="btnClass_Click" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </td></tr>
        <tr><td><asp:Label ID="lblgr" runat="server" />返利：</td><td><asp:TextBox ID="txtGroupRebate" runat="server" /></td></tr>
        <tr><td>主页返利比例：</td><td><asp:TextBox ID="txtPageRebateRate" runat="server" /></td></tr>
        <tr><td>上级主页返利比例：</td><td><asp:TextBox ID="txtPrantPageRebate" runat="server" /></td></tr>
        <tr><td></td><td><asp:Button ID="EBtnSubmit" runat="server" Text="保存" OnClick="EBtnSubmit_Click" /></td></tr>
    </table>
    </form>
</body>
</html>
