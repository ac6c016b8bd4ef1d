//------------------------------------------------------------------------------
// 控件声明，对应 WebMoneyManInOk.aspx 中的服务器控件。
//------------------------------------------------------------------------------

public partial class member_app_WebMoneyManInOk
{
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserCaption;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserTel;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtMoney;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtMoneyOut;
}
