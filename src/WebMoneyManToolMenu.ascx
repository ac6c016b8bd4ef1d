<%@ Control Language="C#" Inherits="member_app_WebMoneyManToolMenu" %>
<p>
<a href="<%= ResolveUrl("~/WebMoneyManIn.aspx") %>">充值</a> |
<a href="<%= ResolveUrl("~/WebMoneyManOut.aspx") %>">提款</a> |
<a href="<%= ResolveUrl("~/WebMoneyManage.aspx") %>">钱包资料</a> |
<a href="<%= ResolveUrl("~/WebMoneyManPW.aspx") %>">资金密码</a> |
<a href="<%= ResolveUrl("~/WebMoneyOutInRecord.aspx") %>">充值提款记录</a> |
<a href="<%= ResolveUrl("~/today_wagers.aspx?GameType=TM") %>">今日下注 主盤</a> |
<a href="<%= ResolveUrl("~/today_wagers.aspx?GameType=D3") %>">福彩</a> |
<a href="<%= ResolveUrl("~/today_wagers.aspx?GameType=P3") %>">體彩</a> |
<a href="<%= ResolveUrl("~/WebTm/history_data.aspx?GameType=TM") %>">历史记录</a> |
<a href="<%= ResolveUrl("~/Login.aspx") %>">登录</a>
</p>
