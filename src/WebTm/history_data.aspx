<%@ Page Language="C#" Inherits="WebTm.history_data" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>历史记录</title><script src="../light_bar.js"></script></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu runat="server" />
<p><asp:Label ID="LabNowDate" runat="server" /></p>
<table id="TableA" runat="server" border="1">
<tr><th>期数</th><th>名称</th><th>下注金额</th><th>输赢</th><th>输赢合计</th></tr>
</table>
第 <select id="DDPage" runat="server" onchange="location.search=location.search.replace(/&?Pageid=\d*/,'')+'&Pageid='+this.value"></select> 页，共 <asp:Label ID="ContSumPage" runat="server" /> 页，当前第 <asp:Label ID="ContNowPage" runat="server" /> 页
<uc:PageFoot ID="WebPageFoot1" runat="server" />
</form>
</body>
</html>
