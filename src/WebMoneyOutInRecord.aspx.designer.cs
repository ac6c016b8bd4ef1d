//------------------------------------------------------------------------------
// 控件声明，对应 WebMoneyOutInRecord.aspx 中的服务器控件。
//------------------------------------------------------------------------------

public partial class member_app_WebMoneyOutInRecord
{
    protected System.Web.UI.HtmlControls.HtmlInputText date_start;
    protected System.Web.UI.HtmlControls.HtmlInputText date_end;
    protected System.Web.UI.HtmlControls.HtmlSelect SelOutInType;
    protected System.Web.UI.HtmlControls.HtmlGenericControl MyTbody;
    protected System.Web.UI.WebControls.Label labMoneyIn;
    protected System.Web.UI.WebControls.Label labMoneyOut;
}
