<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_SiteGuide" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站广告导航</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>网站广告</h3>
    <ul>
        <li><a href="SiteTextAdvManage.aspx">文字广告管理</a> | <a href="SiteTextAdv.aspx">添加文字广告</a></li>
        <li><a href="SiteBlogManage.aspx">博客推广管理</a> | <a href="SiteBolgAdv.aspx">添加博客推广</a></li>
        <li><a href="sitepicManage.aspx">图片广告管理</a> | <a href="SitePicAdv.aspx">添加图片广告</a></li>
    </ul>
    </form>
</body>
</html>
