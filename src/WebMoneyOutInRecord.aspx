<%@ Page Language="C#" Inherits="member_app_WebMoneyOutInRecord" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>充值提款记录</title><script src="light_bar.js"></script></head>
<body>
<uc:ToolMenu runat="server" />
<form method="get" action="WebMoneyOutInRecord.aspx">
日期 <input id="date_start" runat="server" type="text" /> 至 <input id="date_end" runat="server" type="text" />
<select id="SelOutInType" runat="server"><option value="0">全部</option><option value="1">提款</option><option value="2">充值</option></select>
<input type="submit" value="查询" />
</form>
<table border="1">
<thead><tr><th>单号</th><th>日期</th><th>状态</th><th>类型</th><th>提款</th><th>充值</th></tr></thead>
<tbody id="MyTbody" runat="server"></tbody>
<tr><td colspan="4">合计</td><td><asp:Label ID="labMoneyOut" runat="server" /></td><td><asp:Label ID="labMoneyIn" runat="server" /></td></tr>
</table>
</body>
</html>
