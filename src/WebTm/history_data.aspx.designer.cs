//------------------------------------------------------------------------------
// 控件声明，对应 history_data.aspx 中的服务器控件。
//------------------------------------------------------------------------------

namespace WebTm
{
    public partial class history_data
    {
        protected member_app_Web_PageFootCont WebPageFoot1;
        protected System.Web.UI.WebControls.Label LabNowDate;
        protected System.Web.UI.HtmlControls.HtmlSelect DDPage;
        protected System.Web.UI.WebControls.Label ContSumPage;
        protected System.Web.UI.WebControls.Label ContNowPage;
        protected System.Web.UI.HtmlControls.HtmlTable TableA;
    }
}
