<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_GrifCard_Shop_manage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>商家礼品卡管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>商家礼品卡管理</h3>
    <p><a href="GrifCard_Shop_Edit.aspx?menu=add">添加商家礼品卡</a></p>
    <div id="nocontent" runat="server">暂无礼品卡</div>
    <div id="cont" runat="server">
    <table border="1" cellspacing="0" cellpadding="3">
        <tr><th>选择</th><th>ID</th><th>礼品卡信息</th><th>商家</th><th>所需返利</th><th>所需积分</th><th>数量</th><th>有效期</th><th>天数</th><th>操作</th></tr>
        <asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand" OnItemDataBound="repter_ItemDataBound">
            <ItemTemplate>
                <tr>
                    <td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
                    <td><%# Eval("id") %></td>
                    <td><%# Eval("cardinfo") %></td>
                    <td><%# GetShop(Eval("shopid").ToString()) %></td>
                    <td><%# Eval("rebateval") %></td>
                    <td><%# Eval("points") %></td>
                    <td><%# Eval("num") %></td>
                    <td><%# Eval("period") %></td>
                    <td><%# Eval("days") %></td>
                    <td><asp:LinkButton ID="btnUpdate" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>'>修改</asp:LinkButton>
                        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>'>删除</asp:LinkButton></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <p><asp:CheckBox ID="CheckSelectAll" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" />
        <asp:Button ID="BtnDelete" runat="server" Text="删除选中的过期礼品卡" OnClick="BtnDelete_Click" /></p>
    <p>共 <asp:Label ID="Allnum" runat="server" /> 条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        第 <asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" /> 页
        每页 <asp:TextBox ID="txtPage" runat="server" Columns="4" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" /> 条
        转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
    </div>
    </form>
</body>
</html>
