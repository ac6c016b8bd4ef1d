<%@ Page Language="C#" Inherits="member_app_WebMoneyManIn" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>充值方式</title></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu ID="WebMoneyManToolMenu2" runat="server" />
<table id="TableShow" runat="server" border="1">
<tr><th>充值方式</th><th>说明</th><th>手续费</th><th>到帐时间</th><th>金额限制</th></tr>
</table>
<uc:PageFoot ID="WebPageFoot1" runat="server" />
</form>
</body>
</html>
