<%@ Page Language="C#" Inherits="member_app_today_wagers" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>今日下注</title><script src="light_bar.js"></script></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu runat="server" />
<p><asp:Label ID="LabNowDate" runat="server" /></p>
<table border="1">
<thead><tr><th>注单号 时间</th><th>玩法</th><th>内容</th><th>下注金额</th><th>可赢金额</th></tr></thead>
<tbody id="TabTbody" runat="server"></tbody>
<tr><td colspan="2">小计</td><td><asp:Label ID="labXjCount" runat="server" /> 笔</td><td><asp:Label ID="labXjXzje" runat="server" /></td><td><asp:Label ID="labXjKyje" runat="server" /></td></tr>
<tr><td colspan="2">总计</td><td><asp:Label ID="labSumCount" runat="server" /> 笔</td><td><asp:Label ID="labSumXzje" runat="server" /></td><td><asp:Label ID="labSumKyje" runat="server" /></td></tr>
</table>
第 <select id="DDPage" runat="server" onchange="location.search=location.search.replace(/&?Pageid=\d*/,'')+'&Pageid='+this.value"></select> 页，共 <asp:Label ID="ContSumPage" runat="server" /> 页
<uc:PageFoot ID="WebPageFoot1" runat="server" />
</form>
</body>
</html>
