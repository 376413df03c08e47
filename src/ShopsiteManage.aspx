<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_ShopsiteManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>商城管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>商城管理</h3>
    <p><a href="AddShopsite.aspx?menu=add">添加商城</a></p>
    <p>商城名称：<asp:TextBox ID="txtName" runat="server" />
        商城地址：<asp:TextBox ID="txtUrl" runat="server" />
        <asp:Button ID="btnSea" runat="server" Text="搜索" OnClick="btnSea_Click" /></p>
    <div id="nocontent" runat="server">暂无商城</div>
    <asp:GridView ID="gvCard" runat="server" AutoGenerateColumns="false" OnRowCommand="gvCard_RowCommand">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate>
                    <asp:CheckBox ID="chkSel" runat="server" />
                    <asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Sname" HeaderText="商城名称" />
            <asp:BoundField DataField="url" HeaderText="商城地址" />
            <asp:TemplateField HeaderText="所属联盟">
                <ItemTemplate><%# GetAlli(Eval("aid").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="btnUpd" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>' Text="修改" />
                    <asp:LinkButton ID="btnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>' Text="删除" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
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
