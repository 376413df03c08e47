<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_RedEnvlopManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>红包管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>红包管理</h3>
    <p>会员ID：<asp:TextBox ID="txtUserid" runat="server" Columns="6" />
        创建日期：<asp:TextBox ID="txtData" runat="server" Columns="10" /> 至 <asp:TextBox ID="txtEnddata" runat="server" Columns="10" />
        <asp:Button ID="btnClick" runat="server" Text="查询" OnClick="btnClick_Click" /></p>
    <asp:GridView ID="gvCard" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvCard_RowDataBound" OnRowCommand="gvCard_RowCommand" EmptyDataText="暂无红包">
        <Columns>
            <asp:TemplateField HeaderText="会员">
                <ItemTemplate><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /><asp:Label ID="lblUser" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="红包">
                <ItemTemplate><asp:Label ID="lblRedEnv" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="手续费">
                <ItemTemplate><asp:Label ID="lblMoney" runat="server" Text='<%# Eval("deducfee") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="审核人">
                <ItemTemplate><asp:Label ID="lblRemark" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="开户银行" DataField="BankOfDeposit" />
            <asp:BoundField HeaderText="帐号" DataField="Account" />
            <asp:BoundField HeaderText="真实姓名" DataField="Name" />
            <asp:BoundField HeaderText="开户网点" DataField="NameOfDeposit" />
            <asp:BoundField HeaderText="身份证号" DataField="CardID" />
            <asp:TemplateField HeaderText="支付时间">
                <ItemTemplate><asp:Label ID="lblPayData" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="btnadmin" runat="server" CommandName="admin" CommandArgument='<%# Eval("id") %>' Text="批准" />
                    <asp:LinkButton ID="btnUpdate" runat="server" CommandName="Upd" CommandArgument='<%# Eval("id") %>' Text="支付" />
                    <asp:LinkButton ID="btnBeture" runat="server" CommandName="beture" CommandArgument='<%# Eval("id") %>' Text="已支付" />
                    <a href='RedEnvlopEdit.aspx?id=<%# Eval("id") %>'>修改</a>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>共<asp:Label ID="Allnum" runat="server" />条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
        每页<asp:TextBox ID="txtPage" runat="server" Columns="4" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" />条
        转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页</p>
    </form>
</body>
</html>
