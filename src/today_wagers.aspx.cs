/*
 * Lists the logged-in user's wagers on the current draw of one game type (TM, D3 or P3, taken from
 * the GameType query value), one page at a time. It also shows subtotals for the page and totals
 * for all pages, covering stake and potential payout. Page_Load reads the page size from
 * application settings and the page number from Pageid. If the session says a game is in play, it
 * opens the shared connection and calls ImageShow. ImageShow refreshes the three stop flags,
 * builds a filter from them and loads one page of rows. It counts all matching rows for
 * ShowPageNo, renders the table rows and then calls ImageSum for the overall totals. All helpers
 * use the connection that Page_Load opened, which is closed only after ImageShow returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
public partial class member_app_today_wagers : System.Web.UI.Page
{
   
    OleDbConnection myConnection;
    /// <summary>
    /// Wagers per table row multiplied by rows gives the page size; PageRow is overwritten from
    /// UserShowPageRowNumber on every load.
    /// </summary>
    int PageRow = 10;
    int PageCol = 1;
    /// <summary>
    /// 1-based page number taken from the Pageid query value.
    /// </summary>
    int NowPage;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string Showpagerow = Application["UserShowPageRowNumber"].ToString();

     
            // A non-numeric setting makes Parse throw, and the general catch below turns that into
            // an alert, so no list is built.
            PageRow = Int32.Parse(Showpagerow);
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            SystemItemClass m_SystemItemClass = new SystemItemClass(Application["TimeZone"].ToString());
            m_SystemItemClass.SqlConn = Application["MySqlConn"].ToString();

            if (!m_SystemItemClass.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;
            }

            WebPageFoot1.CoName = Session["coName"].ToString();
            
            this.LabNowDate.Text = ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
            // With no Pageid the first page is shown; a non-numeric Pageid throws FormatException,
            // which the outer catch reports.
            if (Request.QueryString["Pageid"] == null)
            { NowPage = 1; }
            else
            { NowPage = int.Parse(Request.QueryString["Pageid"]); }
     
            // Upper-casing lets "tm" match the "TM" case in ImageShow. A missing GameType makes
            // ToUpper throw, which is caught below.
            String vGameType = this.Page.Request.QueryString["GameType"].ToUpper();

            // Session keys are case-insensitive, so TMStop reads the value ImageShow stores under
            // TmStop. These flags were left by an earlier request, because ImageShow refreshes
            // them only after this check passes.
            if (Session["TMStop"] == (object)"play" || Session["P3Stop"] == (object)"play" || Session["D3Stop"] == (object)"play")
            {
                if (!Page.IsPostBack)
                {
                    myConnection.Open();
                    ImageShow(vGameType, NowPage);
                    myConnection.Close();
                }
            }

        }
        catch (OleDbException E1)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception E2)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }


    /// <summary>
    /// Fills the page drop-down on the first load and always sets the total-pages label.
    /// vRecordStartId is the offset of the first row on the current page.
    /// </summary>
    private void ShowPageNo(int vPageRowCount, long vRecordStartId, long vGetRecordCount)
    {
        try
        {
          
            long vAllPage = 0;
            // Total pages is the ceiling of count / page size, e.g. 23 wagers at 10 per page gives
            // ceiling(2.3) = 3. With 0 wagers the result is 0 and the list stays empty.
            vAllPage = (long)(decimal.Ceiling(vGetRecordCount / (decimal)vPageRowCount));

            long nowPage;
            // Current page from the offset: offset 20 with size 10 gives 20/10 + 1 = 3, and offset
            // 0 gives 1.
            nowPage = (long)(decimal.Ceiling((vRecordStartId / (decimal)vPageRowCount) + 1));
            if (!Page.IsPostBack)
            {
                this.DDPage.Items.Clear();
                for (int i = 0; i < vAllPage; i++)
                {
                    int n = i + 1;
                    this.DDPage.Items.Add(n.ToString());

                }
                
                // A requested page past the end selects the last page in the list instead, e.g.
                // offset 40 (page 5) with 3 pages selects "3".
                if (nowPage > vAllPage)
                {
                    DDPage.Value = vAllPage.ToString();
                }
                else
                {
                    DDPage.Value = nowPage.ToString();

                }
            }
            ContSumPage.Text = vAllPage.ToString();
        }
        catch (OleDbException E1)
        {
            Response.Write("<script>alert('提示信息！ \\r" + E1.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");

        }
        catch (Exception E2)
        {
            Response.Write("<script>alert('错误信息！ \\r" + E2.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
        }
    }

    private void ImageShow(string vGameType, int LNowPage)
    {
        int SumCount = 0;
        decimal vXzSum = 0;
        decimal vPlSum = 0;
        string vShowType = "";
        long RecordCount;
        DataSet ds;
        ClsDataManage m_manage;
        ClsPlayStop playstop = new ClsPlayStop();
        string vPlayStop;

        // "cono" reads the same session entry as "CoNo" elsewhere, because session keys ignore
        // case.
        string vCoNo = Session["cono"].ToString();


        //前台玩法停用判断,记录前台玩法停用状态
        vPlayStop = playstop.RefreshSessionStop(this.Page, vCoNo, Application["TimeZone"].ToString(), myConnection, "tmwinend", "TM"); Session["TmStop"] = vPlayStop ;
        // This call and the ones around it run outside the try block, so a failure here goes to
        // Page_Load's handlers, which close the connection. Each result is stored in the session
        // and used by the filter below.
        vPlayStop = playstop.RefreshSessionStop(this.Page, vCoNo, Application["TimeZone"].ToString(), myConnection, "tmwinend", "D3"); Session["D3Stop"] = vPlayStop;
        vPlayStop = playstop.RefreshSessionStop(this.Page, vCoNo, Application["TimeZone"].ToString(), myConnection, "tmwinend", "P3"); Session["P3Stop"] = vPlayStop;

        try
        {


            this.NowPage = LNowPage;

            // Each game that is not in play is removed by its ChipType, TM 0, D3 1 and P3 2. For
            // example, a stopped D3 adds " and ChipType <> 1 ".
            if (Session["TmStop"].ToString() != "play")
            {
                vShowType += " and ChipType <> 0 ";
            }


            if (Session["D3Stop"].ToString() != "play")
            {
                vShowType += " and ChipType <> 1 ";
            }

            if (Session["P3Stop"].ToString() != "play")
            {
                vShowType += " and  ChipType <> 2 ";
            }

            string vSelectSql = "";
            string vWhereSql = "";
            string vViewName = "";

            // Each case chooses its view and the session key that holds that game's current draw
            // number. The SELECT and the WHERE used for counting share the same filter, so the
            // pager count matches the listed rows.
            switch (vGameType)
            {
                case "TM":
                    // Newest wagers come first, because sysid is sorted in descending order.
                    vSelectSql = "SELECT  sysid,  tmDateNo, TmTypeId, TmTypeName,TmNoMemo,tmno,userDate,TmClassName ,  tmnouser,tmje, " +
                        " TmTypePl " +
                       "FROM v_tmWin_small WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["tmwinno"] + " and UserId='" + Session["UserId"] + "'" + vShowType +
                         "  ORDER BY sysid DESC ";

                    vWhereSql = "ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["tmwinno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + " ";
                    vViewName = "v_tmWin_small";

                    break;
                case "D3":
                    vSelectSql = "SELECT  sysid,  tmDateNo, TmTypeId, TmTypeName,TmNoMemo,tmno,userDate,TmClassName ,  tmnouser,tmje, " +
                        " TmTypePl " +
                       "FROM v_d3Win_small WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["D3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType +
                         "  ORDER BY sysid DESC ";


                    vWhereSql = "ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["D3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + " ";
                    vViewName = "v_d3Win_small";
                    break;

                case "P3":
                    vSelectSql = "SELECT  sysid,  tmDateNo, TmTypeId, TmTypeName,TmNoMemo,tmno,userDate,TmClassName ,  tmnouser,tmje, " +
                        " TmTypePl " +
                       "FROM v_p3Win_small WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["P3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType +
                         "  ORDER BY sysid DESC ";

                    vWhereSql = "ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["P3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + " ";
                    vViewName = "v_p3Win_small";

                    break;
            }
            ds = new DataSet();
            m_manage = new ClsDataManage(Application["TimeZone"].ToString());
            m_manage.SetMyConnection = myConnection;

            // Offset of the first row on the page, e.g. page 3 with PageRow 10 and PageCol 1 gives
            // (3 - 1) * 10 = 20.
            int PageLast = (this.NowPage - 1) * (PageRow * PageCol);
            long m_PageRow = PageRow * PageCol;
            // Passes the offset and page size to GetDataSetList, which loads the current page into
            // ds.
            m_manage.GetDataSetList(ref ds, vSelectSql, PageLast, m_PageRow);

            // Counts over the whole filtered view, aliased as t, so the pager covers every
            // matching wager and not only this page.
            RecordCount = m_manage.GetRecordCount(this.Page, vViewName + " as t ", " where " + vWhereSql);
            ShowPageNo(PageRow * PageCol, PageLast, RecordCount);
            // showcount maps the grid cell (row j, column i) to an index in the page's rows.
            // Indexes past the end, as on a short last page, add no cells.
            for (int j = 0; j < PageRow; j++)
            {
                HtmlTableRow Tr = new HtmlTableRow();
                for (int i = 0; i < PageCol; i++)
                {
                    int showcount = j * PageCol + i;
                    if (showcount < ds.Tables[0].Rows.Count && showcount > -1)
                    {

                        DataRow mrow = ds.Tables[0].Rows[showcount];

                        HtmlTableCell td = new HtmlTableCell();
                        td.Attributes.Add("class", "ball_td");
                        // First cell shows sysid and only the time part of userDate;
                        // DateTime.Parse follows the server's current culture.
                        td.InnerHtml = "<P align=\"center\">" + mrow["sysid"].ToString() + "  <font color=\"#800000\">" + DateTime.Parse(mrow["userDate"].ToString()).ToString("HH:mm:ss") + "</FONT></P>";
                        Tr.Controls.Add(td);
                        td = new HtmlTableCell();
                        td.InnerHtml = "<P align=\"center\">" + mrow["TmClassName"].ToString() + "</P>";
                        Tr.Controls.Add(td);
                        td = new HtmlTableCell();

                        String vInputType = "";
                        // Maps the tmnouser code to an input-method label, and any unlisted code
                        // gets the default label.
                        switch (mrow["tmnouser"].ToString())
                        {
                            case "0":
                                vInputType = "普通输入";
                                break;
                            case "1":
                                vInputType = "超快速输入";
                                break;

                            case "2":
                                vInputType = "快速输入";
                                break;
                            case "3":
                                vInputType = "外接输入";
                                break;
                            default:
                                vInputType = "其它输入";
                                break;
                        }

                        // Shows the bet content, the odds with at most three decimals (1.950
                        // becomes 1.95) and the input-method label.
                        td.InnerHtml = "<P align=\"center\"><font color=\"#800000\"> " + mrow["TmNoMemo"].ToString() + " </font>" +
                            "<font color=\"000000\"> @ </font><font color=\"#800000\">"
                            + decimal.Parse(mrow["TmTypePl"].ToString()).ToString("0.###") + "  </font><font color=\"#000080\">" + vInputType + "</FONT></P>";
                        Tr.Controls.Add(td);
                        td = new HtmlTableCell();
                        td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + mrow["tmje"].ToString() + "</FONT></P>";
                        Tr.Controls.Add(td);

                        td = new HtmlTableCell();
                        // Potential payout is stake times odds, e.g. 100 * 1.95 = 195. "#,###.00"
                        // prints 195.00, while 1234.5 prints 1,234.50.
                        decimal vPl = decimal.Parse(mrow["tmje"].ToString()) * decimal.Parse(mrow["TmTypePl"].ToString());
                        td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + vPl.ToString("#,###.00") + "</FONT></P>";
                        Tr.Controls.Add(td);
                        // Page subtotals add up only the rows rendered on this page; ImageSum
                        // computes the totals over all pages.
                        vXzSum += decimal.Parse(mrow["tmje"].ToString());
                        vPlSum += vPl;
                        SumCount++;

                    }
                    // Rows that received no cells are not added, so a short last page shows no
                    // blank rows.
                    if (Tr.Controls.Count > 0)
                    {
                        Tr.Attributes.Add("class", "list_cen");
                        Tr.Attributes.Add("onmousedown", "light_bar(this,'clk')");
                        Tr.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
                        Tr.Attributes.Add("onmouseout", "light_bar(this,'out')");

                        this.TabTbody.Controls.Add(Tr);
                    }
                }
            }

           
            ds.Dispose();
            labXjCount.Text = SumCount.ToString();
            labXjXzje.Text = vXzSum.ToString("#,###.00");
            labXjKyje.Text = vPlSum.ToString("#,###.00");
            // The overall totals are computed only after the page rendered without an exception.
            ImageSum(vGameType, vShowType);
        }
        catch (OleDbException E1)
        {
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception E2)
        {
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ") + "')</script>");
        }

    }

    /// <summary>
    /// Runs one aggregate query over the same view and filter as the list, so its totals cover all
    /// pages.
    /// </summary>
    private void ImageSum(string vGameType, string vShowType)
    {
        try
        {
            string vSumSql = "";
            DataSet ds;
            ClsDataManage m_manage;

            switch (vGameType)
            {
                case "TM":
                    vSumSql = "SELECT  count(sysid) as rcount, sum(tmje) as tmje, sum(tmje*TmTypePl) as TmTypePl FROM v_tmWin_small " +
                        "WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["tmwinno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + "    ";

                    break;
                case "D3":
                    vSumSql = "SELECT  count(sysid) as rcount, sum(tmje) as tmje, sum(tmje*TmTypePl) as TmTypePl FROM v_d3Win_small " +
                        "WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["D3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + "   ";
                    break;

                case "P3":
                    vSumSql = "SELECT  count(sysid) as rcount, sum(tmje) as tmje, sum(tmje*TmTypePl) as TmTypePl FROM v_p3Win_small " +
                        "WHERE ManageDelete =0 and manageover = 0 and tmDateNo =" + Session["P3winno"] + " and UserId='" + Session["UserId"] + "'" + vShowType + "    ";
                    break;
            }



            ds = new DataSet();
            m_manage = new ClsDataManage(Application["TimeZone"].ToString());
            m_manage.SetMyConnection = myConnection;


            m_manage.GetDataSet(ref ds, vSumSql);

            // An aggregate without GROUP BY always returns exactly one row, so Rows[0] exists even
            // when there are no wagers; in that case rcount is 0.
            DataRow mrow = ds.Tables[0].Rows[0];

            labSumCount.Text = mrow["rcount"].ToString();
            decimal vXzSum = 0;
            // SUM over no rows is NULL, which ToString turns into "", so the total stays 0 and is
            // shown as ".00".
            if ("" != mrow["tmje"].ToString())
            {
                vXzSum = decimal.Parse(mrow["tmje"].ToString());
            }
            labSumXzje.Text = vXzSum.ToString("#,###.00");
            decimal vPl = 0;
            if ("" != mrow["TmTypePl"].ToString())
            {
                vPl = decimal.Parse(mrow["TmTypePl"].ToString());
            }
            labSumKyje.Text = vPl.ToString("#,###.00");



            ds.Dispose();


        }
        catch (OleDbException E1)
        {
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception E2)
        {
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }
  
   
}
