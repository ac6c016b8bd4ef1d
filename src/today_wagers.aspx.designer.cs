//------------------------------------------------------------------------------
// 控件声明，对应 today_wagers.aspx 中的服务器控件。
//------------------------------------------------------------------------------

public partial class member_app_today_wagers
{
    protected member_app_Web_PageFootCont WebPageFoot1;
    protected System.Web.UI.WebControls.Label LabNowDate;
    protected System.Web.UI.HtmlControls.HtmlSelect DDPage;
    protected System.Web.UI.WebControls.Label ContSumPage;
    protected System.Web.UI.HtmlControls.HtmlGenericControl TabTbody;
    protected System.Web.UI.WebControls.Label labXjCount;
    protected System.Web.UI.WebControls.Label labXjXzje;
    protected System.Web.UI.WebControls.Label labXjKyje;
    protected System.Web.UI.WebControls.Label labSumCount;
    protected System.Web.UI.WebControls.Label labSumXzje;
    protected System.Web.UI.WebControls.Label labSumKyje;
}
