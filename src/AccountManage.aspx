<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_AccountManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员帐户管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>会员帐户管理</h3>
    <p>会员名：<input type="text" name="username" value="<%= Server.HtmlEncode(Request["username"]) %>" />
    开户银行：<input type="text" name="bank" value="<%= Server.HtmlEncode(Request["bank"]) %>" />
    <asp:Button ID="btnSearch" runat="server" Text="搜索" OnClick="btnSearch_Click" /></p>
    <table border="1" cellspacing="0" cellpadding="4">
        <tr>
            <th>选择</th><th>ID</th><th>会员名</th><th>开户银行</th><th>开户网点</th><th>帐号</th><th>身份证号</th><th>真实姓名</th><th>状态</th><th>操作</th>
        </tr>
        <asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand" OnItemDataBound="repter_ItemDataBound">
            <ItemTemplate>
                <tr>
                    <td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
                    <td><%# Eval("id") %></td>
                    <td><%# GetUser(Eval("userid").ToString()) %></td>
                    <td><%# Eval("bankofdeposit") %></td>
                    <td><%# Eval("nameofdeposit") %></td>
                    <td><%# Eval("account") %></td>
                    <td><%# Eval("cardid") %></td>
                    <td><%# Eval("name") %></td>
                    <td><%# GetLock(Eval("lock").ToString()) %></td>
                    <td>
                        <asp:LinkButton ID="btnAudit" runat="server" CommandName="bind" CommandArgument='<%# Eval("id") %>' Text="解除绑定" />
                        <asp:LinkButton ID="btnUpd" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>' Text="修改" />
                        <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>' Text="删除" />
                    </td>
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
    每页 <asp:TextBox ID="txtPage" runat="server" Width="30" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" /> 条
    转到第 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页</p>
    </form>
</body>
</html>
