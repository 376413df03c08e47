<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Shop_profile_SitePicAdv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>图片广告</title>
    <script>
    function ShowZoenTypePanel() {
        var t = document.querySelector("input[name=radlZonetype]:checked").value;
        for (var i = 1; i <= 7; i++) document.getElementById("ZoneTypeSetting" + i).style.display = (i == +t + 1) ? "" : "none";
    }
    function ChangePositonShow(o) { }
    function Zone_SelectSize(o) {
        var s = o.value.split("x");
        if (s.length == 2) { document.getElementById("TxtZoneWidth").value = s[0]; document.getElementById("TxtZoneHeight").value = s[1]; }
    }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><th colspan="2"><asp:Label ID="Label1" runat="server" /></th></tr>
        <tr><td>版位名称：</td><td><asp:TextBox ID="TxtZoneName" runat="server" /></td></tr>
        <tr><td>JS文件名：</td><td><asp:TextBox ID="TxtZoneJSName" runat="server" /></td></tr>
        <tr><td>版位说明：</td><td><asp:TextBox ID="TxtZoneIntro" runat="server" Width="300" /></td></tr>
        <tr><td>版位尺寸：</td><td><asp:DropDownList ID="DropAdZoneSize" runat="server">
                <asp:ListItem Value="">自定义</asp:ListItem><asp:ListItem>468x60</asp:ListItem><asp:ListItem>760x90</asp:ListItem><asp:ListItem>250x250</asp:ListItem>
            </asp:DropDownList>
            宽 <asp:TextBox ID="TxtZoneWidth" runat="server" Width="50" /> 高 <asp:TextBox ID="TxtZoneHeight" runat="server" Width="50" /></td></tr>
        <tr><td>版位类型：</td><td><asp:RadioButtonList ID="radlZonetype" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="0" Selected="True">矩形横幅</asp:ListItem><asp:ListItem Value="1">弹出窗口</asp:ListItem>
                <asp:ListItem Value="2">随屏移动</asp:ListItem><asp:ListItem Value="3">固定位置</asp:ListItem>
                <asp:ListItem Value="4">漂浮移动</asp:ListItem><asp:ListItem Value="5">文字代码</asp:ListItem>
                <asp:ListItem Value="6">对联广告</asp:ListItem>
            </asp:RadioButtonList></td></tr>
        <tr><td>版位设置：</td><td><asp:RadioButtonList ID="RBLDefaultSetting" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="1" Selected="True">默认设置</asp:ListItem><asp:ListItem Value="0">自定义设置</asp:ListItem>
            </asp:RadioButtonList>
            <div id="ZoneTypeSetting1" runat="server" style="display:none">矩形横幅无需设置</div>
            <div id="ZoneTypeSetting2" runat="server" style="display:none">
                方式 <asp:DropDownList ID="DropPopType" runat="server"><asp:ListItem Value="1">弹出</asp:ListItem><asp:ListItem Value="2">弹入</asp:ListItem></asp:DropDownList>
                左 <asp:TextBox ID="TxtPopLeft" runat="server" Text="100" /> 上 <asp:TextBox ID="TxtPopTop" runat="server" Text="100" />
                间隔小时 <asp:TextBox ID="TxtPopCookieHour" runat="server" Text="0" />
                位置 <asp:DropDownList ID="DropPopPosition" runat="server"><asp:ListItem Value="1">自定义</asp:ListItem><asp:ListItem Value="2">居中</asp:ListItem></asp:DropDownList></div>
            <div id="ZoneTypeSetting3" runat="server" style="display:none">
                左 <asp:TextBox ID="TxtMoveLeft" runat="server" Text="15" /> 上 <asp:TextBox ID="TxtMoveTop" runat="server" Text="200" />
                速度 <asp:TextBox ID="TxtMoveDelay" runat="server" Text="0.015" />
                关闭按钮 <asp:RadioButtonList ID="RadlMoveShowCloseAD" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal"><asp:ListItem Value="true">显示</asp:ListItem><asp:ListItem Value="false" Selected="True">不显示</asp:ListItem></asp:RadioButtonList>
                颜色 <asp:TextBox ID="TxtMoveCloseFontColor" runat="server" Text="#FFFFFF" />
                位置 <asp:DropDownList ID="DropMovePosition" runat="server"><asp:ListItem Value="1">左侧</asp:ListItem><asp:ListItem Value="2">右侧</asp:ListItem></asp:DropDownList></div>
            <div id="ZoneTypeSetting4" runat="server" style="display:none">
                左 <asp:TextBox ID="TxtFixedLeft" runat="server" Text="100" /> 上 <asp:TextBox ID="TxtFixedTop" runat="server" Text="100" />
                关闭按钮 <asp:RadioButtonList ID="RadlFixedShowCloseAD" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal"><asp:ListItem Value="true">显示</asp:ListItem><asp:ListItem Value="false" Selected="True">不显示</asp:ListItem></asp:RadioButtonList>
                颜色 <asp:TextBox ID="TxtFixedCloseFontColor" runat="server" Text="#FFFFFF" />
                位置 <asp:DropDownList ID="DropFixedPosition" runat="server"><asp:ListItem Value="1">左侧</asp:ListItem><asp:ListItem Value="2">右侧</asp:ListItem></asp:DropDownList></div>
            <div id="ZoneTypeSetting5" runat="server" style="display:none">
                方式 <asp:DropDownList ID="DropFloatType" runat="server"><asp:ListItem Value="1">上下左右</asp:ListItem><asp:ListItem Value="2">上下</asp:ListItem></asp:DropDownList>
                左 <asp:TextBox ID="TxtFloatLeft" runat="server" Text="100" /> 上 <asp:TextBox ID="TxtFloatTop" runat="server" Text="100" />
                关闭按钮 <asp:RadioButtonList ID="RadlFloatShowCloseAD" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal"><asp:ListItem Value="true">显示</asp:ListItem><asp:ListItem Value="false" Selected="True">不显示</asp:ListItem></asp:RadioButtonList>
                颜色 <asp:TextBox ID="TxtFloatCloseFontColor" runat="server" Text="#FFFFFF" />
                位置 <asp:DropDownList ID="DropFloatPosition" runat="server"><asp:ListItem Value="1">自定义</asp:ListItem><asp:ListItem Value="2">居中</asp:ListItem></asp:DropDownList></div>
            <div id="ZoneTypeSetting6" runat="server" style="display:none">文字代码无需设置</div>
            <div id="ZoneTypeSetting7" runat="server" style="display:none">
                左 <asp:TextBox ID="TxtCoupletLeft" runat="server" Text="15" /> 上 <asp:TextBox ID="TxtCoupletTop" runat="server" Text="200" />
                速度 <asp:TextBox ID="TxtCoupletDelay" runat="server" Text="0.015" />
                关闭按钮 <asp:RadioButtonList ID="RadlCoupletShowCloseAD" runat="server" RepeatLayout="Flow" RepeatDirection="Horizontal"><asp:ListItem Value="true">显示</asp:ListItem><asp:ListItem Value="false" Selected="True">不显示</asp:ListItem></asp:RadioButtonList>
                颜色 <asp:TextBox ID="TxtCoupletCloseFontColor" runat="server" Text="#FFFFFF" /></div></td></tr>
        <tr><td>广告名称：</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
        <tr><td>图片地址：</td><td><asp:TextBox ID="txtpic" runat="server" Width="300" /></td></tr>
        <tr><td>图片尺寸：</td><td>宽 <asp:TextBox ID="txtWidth" runat="server" Width="50" /> 高 <asp:TextBox ID="txtHeight" runat="server" Width="50" /></td></tr>
        <tr><td>链接地址：</td><td><asp:TextBox ID="txturl" runat="server" Width="300" /></td></tr>
        <tr><td>链接提示：</td><td><asp:TextBox ID="txtUrlTitle" runat="server" /></td></tr>
        <tr><td>打开方式：</td><td><asp:RadioButtonList ID="rdtarget" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                <asp:ListItem Value="0" Selected="True">新窗口</asp:ListItem><asp:ListItem Value="1">原窗口</asp:ListItem>
            </asp:RadioButtonList></td></tr>
        <tr><td colspan="2"><asp:HiddenField ID="HdnZoneId" runat="server" />
            <asp:Button ID="EBtnAdZone" runat="server" Text="保存" OnClick="EBtnAdZone_Click" />
            <a href="sitepicManage.aspx">返回列表</a></td></tr>
    </table>
    </form>
</body>
</html>
