<%@ Page Language="C#" Inherits="member_app_WebMoneyManPW" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>资金密码</title></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu ID="WebMoneyManToolMenu2" runat="server" />
<table id="TableA" runat="server" border="1">
<tr><td>原密码（未设置时留空）</td><td><asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码</td><td><asp:TextBox ID="TxtPasswordNew" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码</td><td><asp:TextBox ID="TxtPasswordNewly" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:Button ID="CmdOk" runat="server" Text="修改" OnClick="CmdOk_Click" />
<uc:PageFoot ID="WebPageFoot1" runat="server" />
</form>
</body>
</html>
