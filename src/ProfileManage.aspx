<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_ProfileManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>返利订单管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>返利订单管理</h3>
    <table>
        <tr>
            <td>订单号：<asp:TextBox ID="txtOrderno" runat="server" /></td>
            <td>下单日期：<asp:TextBox ID="txtorderdata" runat="server" /> 至 <asp:TextBox ID="txtorderdata2" runat="server" /></td>
        </tr>
        <tr>
            <td>会员名：<asp:TextBox ID="txtUserId" runat="server" /></td>
            <td>处理日期：<asp:TextBox ID="txtapplydata" runat="server" /> 至 <asp:TextBox ID="txtappdata" runat="server" /></td>
        </tr>
        <tr>
            <td>联盟：<asp:DropDownList ID="ddalli" runat="server" /></td>
            <td></td>
        </tr>
        <tr>
            <td colspan="2"><asp:Button ID="btnName" runat="server" Text="搜索" OnClick="btnName_Click" />
                <asp:Button ID="Button1" runat="server" Text="清空" OnClick="Button1_Click" /></td>
        </tr>
    </table>
    <asp:GridView ID="gvCard" runat="server" AutoGenerateColumns="false" OnRowCommand="gvCard_RowCommand" OnRowDataBound="gvCard_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="ID">
                <ItemTemplate><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("Id") %>' /><%# Eval("Id") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="订单号"><ItemTemplate><%# Eval("OrderNo") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="会员">
                <ItemTemplate><asp:Label ID="lblUser" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="商城">
                <ItemTemplate><%# GetShopsite(Eval("Shopsite").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="联盟"><ItemTemplate><%# Eval("UnionId") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="订单金额"><ItemTemplate><%# Eval("OrderMoney") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="佣金"><ItemTemplate><%# Eval("Commision") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="返利"><ItemTemplate><%# Eval("ProfileMoney") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="下单时间"><ItemTemplate><%# Eval("OrderData", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="处理时间"><ItemTemplate><%# Eval("OrderFbackData", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><asp:Label ID="lblAudit" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="btnUpd" runat="server" CommandName="Upd" CommandArgument='<%# Eval("Id") %>' Text="修改" />
                    <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("Id") %>' Text="删除" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
        <EmptyDataTemplate>没有订单</EmptyDataTemplate>
    </asp:GridView>
    <p>
        共 <asp:Label ID="Allnum" runat="server" /> 条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        第 <asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" /> 页
        每页 <asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Columns="4" /> 条
        转到 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页
    </p>
    </form>
</body>
</html>
