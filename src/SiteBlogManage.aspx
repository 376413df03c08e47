<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_SiteBlogManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>博客推广管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>博客推广管理 <a href="SiteBolgAdv.aspx">添加博客推广</a></h3>
    <asp:GridView ID="gvCard" runat="server" AutoGenerateColumns="false" OnRowCommand="gvCard_RowCommand" EmptyDataText="暂无博客推广内容">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="ID" />
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:TemplateField HeaderText="商城">
                <ItemTemplate><%# GetShop(Eval("shopid").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="rebate" HeaderText="返利" />
            <asp:BoundField DataField="url" HeaderText="链接地址" />
            <asp:BoundField DataField="addtime" HeaderText="添加时间" />
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="btnUpd" runat="server" CommandName="upd" CommandArgument='<%# Eval("id") %>' Text="修改" />
                    <asp:LinkButton ID="btnDel" runat="server" CommandName="del" CommandArgument='<%# Eval("id") %>' Text="删除" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>共 <asp:Label ID="Allnum" runat="server" /> 条记录
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
        每页 <asp:TextBox ID="txtPage" runat="server" Width="30" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" />条
        转到第 <asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" /> 页
    </p>
    </form>
</body>
</html>
