//------------------------------------------------------------------------------
// 控件声明，对应 WebMoneyManOut.aspx 中的服务器控件。
//------------------------------------------------------------------------------

public partial class member_app_WebMoneyManOut
{
    protected System.Web.UI.HtmlControls.HtmlSelect LstBank;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserId;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserCaption;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserTel;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtMoney;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtMoneyOut;
    protected System.Web.UI.WebControls.TextBox TxtPassword;
}
