<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_HonorManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>兑现管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>兑现管理</h3>
    <asp:GridView ID="gvHonor" runat="server" AutoGenerateColumns="false" EmptyDataText="暂无兑现记录">
        <Columns>
            <asp:BoundField DataField="id" HeaderText="ID" />
            <asp:TemplateField HeaderText="会员">
                <ItemTemplate><%# GetUserName(Eval("userid").ToString()) %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="honormoney" HeaderText="兑现金额" />
            <asp:BoundField DataField="fee" HeaderText="手续费" />
            <asp:BoundField DataField="payinfo" HeaderText="支付说明" />
            <asp:TemplateField HeaderText="状态">
                <ItemTemplate><%# Eval("state").ToString() == "1" ? "已支付" : "未支付" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate><a href='HonorEdit.aspx?id=<%# Eval("id") %>'>修改</a></ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    </form>
</body>
</html>
