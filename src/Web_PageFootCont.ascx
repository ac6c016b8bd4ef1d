<%@ Control Language="C#" Inherits="member_app_Web_PageFootCont" %>
<p align="center"><%= HttpUtility.HtmlEncode(CoName) %></p>
