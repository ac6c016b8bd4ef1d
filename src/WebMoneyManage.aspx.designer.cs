//------------------------------------------------------------------------------
// 控件声明，对应 WebMoneyManage.aspx 中的服务器控件。
//------------------------------------------------------------------------------

public partial class member_app_WebMoneyManage
{
    protected System.Web.UI.HtmlControls.HtmlSelect LstBank;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserId;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserCaption;
    protected System.Web.UI.HtmlControls.HtmlInputText TxtBankUserTel;
}
