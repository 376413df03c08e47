<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_AllianceManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>联盟管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>联盟管理</h3>
    <p><a href="AllianceEdit.aspx?menu=add">添加联盟</a></p>
    <div id="nocontent" runat="server">暂无联盟</div>
    <table border="1">
        <tr><th>选择</th><th>ID</th><th>联盟主</th><th>帐号</th><th>网站编号</th><th>操作</th></tr>
        <asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand">
            <ItemTemplate>
                <tr>
                    <td><asp:CheckBox ID="chkSel" runat="server" />
                        <asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
                    <td><%# Eval("id") %></td>
                    <td><%# Eval("alanceName") %></td>
                    <td><%# Eval("uid") %></td>
                    <td><%# Eval("wid") %></td>
                    <td><asp:LinkButton ID="btnUpd" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>' Text="修改" />
                        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>' Text="删除" /></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <p><asp:CheckBox ID="CheckSelectAll" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" />
        <asp:Button ID="BtnDelete" runat="server" Text="删除选中" OnClick="BtnDelete_Click" /></p>
    <p>共 <asp:Label ID="Allnum" runat="server" /> 条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
        每页 <asp:TextBox ID="txtPage" runat="server" Columns="3" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" /> 条
        转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
    </form>
</body>
</html>
