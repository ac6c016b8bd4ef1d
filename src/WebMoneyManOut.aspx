<%@ Page Language="C#" Inherits="member_app_WebMoneyManOut" %>
<%@ Register Src="~/WebMoneyManToolMenu.ascx" TagPrefix="uc" TagName="ToolMenu" %>
<%@ Register Src="~/Web_PageFootCont.ascx" TagPrefix="uc" TagName="PageFoot" %>
<html>
<head><meta charset="utf-8" /><title>提款申请</title></head>
<body>
<form id="Form1" runat="server">
<uc:ToolMenu runat="server" />
<table border="1">
<tr><td>银行</td><td><select id="LstBank" runat="server"></select></td></tr>
<tr><td>银行帐号</td><td><input id="TxtBankUserId" runat="server" type="text" /></td></tr>
<tr><td>户名</td><td><input id="TxtBankUserCaption" runat="server" type="text" /></td></tr>
<tr><td>联系电话</td><td><input id="TxtBankUserTel" runat="server" type="text" /></td></tr>
<tr><td>余额</td><td><input id="TxtMoney" runat="server" type="text" readonly="readonly" /></td></tr>
<tr><td>提款金额</td><td><input id="TxtMoneyOut" runat="server" type="text" /></td></tr>
<tr><td>提款密码</td><td><asp:TextBox ID="TxtPassword" runat="server" TextMode="Password" /></td></tr>
</table>
<asp:Button ID="CmdOk" runat="server" Text="提交" OnClick="CmdOk_Click" />
</form>
</body>
</html>
