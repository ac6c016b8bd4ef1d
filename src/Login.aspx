<%@ Page Language="C#" Inherits="member_app_Login" %>
<html>
<head><meta charset="utf-8" /><title>会员登录</title></head>
<body>
<form id="Form1" runat="server">
<table border="1">
<tr><td>公司编号</td><td><asp:TextBox ID="TxtCoNo" runat="server" /></td></tr>
<tr><td>会员帐号</td><td><asp:TextBox ID="TxtUserId" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:Button ID="CmdOk" runat="server" Text="登录" OnClick="CmdOk_Click" />
</form>
</body>
</html>
