<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_RedenvelopeConfi" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>红包设置</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3>红包设置</h3>
    <p><a href="RedEnvlopManage.aspx">红包管理</a></p>
    </form>
</body>
</html>
