<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_GrifCard_User_manage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员礼品卡管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>会员礼品卡管理</h3>
    <table border="1" cellspacing="0" cellpadding="3">
        <tr><th>选择</th><th>ID</th><th>会员</th><th>兑换方式</th><th>礼品卡</th><th>备注</th><th>确认时间</th><th>状态</th><th>操作</th></tr>
        <asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand" OnItemDataBound="repter_ItemDataBound">
            <ItemTemplate>
                <tr>
                    <td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
                    <td><%# Eval("id") %></td>
                    <td><asp:Label ID="lblUserid" runat="server" /></td>
                    <td><asp:Label ID="lblCardType" runat="server" /></td>
                    <td><asp:Label ID="lblCardinfo" runat="server" /></td>
                    <td><asp:Label ID="lblRemark" runat="server" /></td>
                    <td><asp:Label ID="lblConfirmData" runat="server" /></td>
                    <td><asp:Label ID="lblState" runat="server" /></td>
                    <td><asp:LinkButton ID="btnAudit" runat="server" CommandName="Confirm" CommandArgument='<%# Eval("id") %>'>确认</asp:LinkButton>
                        <asp:LinkButton ID="btnExChange" runat="server" CommandName="ExChange" CommandArgument='<%# Eval("id") %>'>兑换</asp:LinkButton>
                        <asp:LinkButton ID="btnUpdate" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>'>修改</asp:LinkButton>
                        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>'>删除</asp:LinkButton></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <p><asp:CheckBox ID="CheckSelectAll" runat="server" Text="全选" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" />
        <asp:Button ID="BtnDelete" runat="server" Text="删除选中" OnClick="BtnDelete_Click" /></p>
    <p>共 <asp:Label ID="Allnum" runat="server" /> 条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        第 <asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" /> 页
        每页 <asp:TextBox ID="txtPage" runat="server" Columns="4" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" /> 条
        转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
    </form>
</body>
</html>
