<%@ Page Language="C#" Inherits="WebTm.history_data_mx" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>下注明细</title><script src="../light_bar.js"></script></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu runat="server" />
<p><asp:Label ID="LabNowDate" runat="server" /></p>
<table id="TableA" runat="server" border="1">
<tr><th>注单号 时间</th><th>玩法</th><th>内容</th><th>下注金额</th><th>实投金额</th><th>退水</th><th>输赢</th></tr>
</table>
第 <select id="DDPage" runat="server" onchange="location.search=location.search.replace(/&?Pageid=\d*/,'')+'&Pageid='+this.value"></select> 页，共 <asp:Label ID="ContSumPage" runat="server" /> 页
<uc:PageFoot ID="WebPageFoot1" runat="server" />
</form>
</body>
</html>
