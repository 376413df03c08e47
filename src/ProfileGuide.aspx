<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_ProfileGuide" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>返利管理导航</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>返利管理</h3>
    <ul>
        <li><a href="ShopsiteManage.aspx">商城管理</a> | <a href="AddShopsite.aspx?menu=add">添加商城</a></li>
        <li><a href="AllianceManage.aspx">联盟管理</a> | <a href="AllianceEdit.aspx?menu=add">添加联盟</a></li>
        <li><a href="AccountManage.aspx">会员帐户管理</a></li>
        <li><a href="OrderManage.aspx">订单管理</a> | <a href="ProfileManage.aspx">返利订单管理</a></li>
        <li><a href="CashBackOrderSearch.aspx">领克特订单查询</a> | <a href="WeiyiOrderSearch.aspx">唯一订单查询</a> | <a href="YiqifaOrderSearch.aspx">亿起发订单查询</a></li>
        <li><a href="GrifCard_Shop_manage.aspx">商家礼品卡管理</a> | <a href="GrifCard_User_manage.aspx">会员礼品卡管理</a></li>
        <li><a href="RedEnvlopManage.aspx">红包管理</a> | <a href="RedenvelopeConfi.aspx">红包设置</a> | <a href="HonorManage.aspx">兑现管理</a></li>
    </ul>
    </form>
</body>
</html>
