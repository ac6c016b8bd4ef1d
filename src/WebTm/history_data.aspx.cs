/*
 * Lists the signed-in user's settled draw records for a company as a paged HTML table, then adds a
 * page subtotal row and a total row over all records. Each data row links to history_data_mx.aspx.
 * Page_Load checks the login and reads the page number from Pageid. On the first request it opens
 * the shared OleDb connection and refuses the listing while any game is open or awaiting a result.
 * Otherwise it calls ImageShow and then ImageSum, so the subtotal row lands above the total row,
 * and closes the connection afterwards or in its catch blocks.
 */
using System;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

namespace WebTm
{
    public partial class history_data : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew on every request in Page_Load and shared by ImageShow and ImageSum, which
        /// both expect it to be open already.
        /// </summary>
        private OleDbConnection myConnection;
        /// <summary>
        /// Indexed by (int)DayOfWeek, which counts from Sunday as 0, so the names must stay in
        /// Sunday-first order.
        /// </summary>
        private string[] LDayOfWeek = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };

        /// <summary>
        /// One-based page to show, taken from the Pageid query value and defaulting to 1.
        /// </summary>
        private int NowPage;
        /// <summary>
        /// Records per page; the 10 here is replaced by the UserShowPageRowNumber application
        /// setting on every load.
        /// </summary>
        private int PageRow = 10;
        /// <summary>
        /// Records per table row; with 1, each record gets its own row, and the paging arithmetic
        /// in ImageShow multiplies by it.
        /// </summary>
        private int PageCol = 1;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                myConnection = new OleDbConnection(Application["MySqlConn"].ToString());

                SystemItemClass SysItem = new SystemItemClass(Application["TimeZone"].ToString());
                SysItem.SqlConn = Application["MySqlConn"].ToString();
                // When verification fails the method returns before any query runs, leaving the
                // response to whatever the verification call produced.
                if (!SysItem.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
                {
                    return;
                }
                WebPageFoot1.CoName = Session["coName"].ToString();

                LabNowDate.Text = ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                string Showpagerow = Application["UserShowPageRowNumber"].ToString();
                // int.Parse throws on a non-numeric setting, which the general catch below reports
                // as an alert.
                PageRow = int.Parse(Showpagerow);

                if (Request.QueryString["Pageid"] == null)
                {
                    NowPage = 1;
                }
                else
                {
                    // A non-numeric Pageid throws here and ends in the general catch; zero or
                    // negative values parse and lead ImageShow to show no data rows.
                    NowPage = int.Parse(Request.QueryString["Pageid"]);
                }

                // Postbacks skip the queries entirely, so the table is only built on the initial
                // request.
                if (!IsPostBack)
                {
                    myConnection.Open();

                    ClsPlayStop LPlayStop = new ClsPlayStop();
                    string LCoNo = Session["cono"].ToString();
                    string LGameType = Request.QueryString["GameType"];
                    // Called with the connection already open and before the session flags below
                    // are read.
                    LPlayStop.RefreshSessionStop(this.Page, LCoNo, Application["TimeZone"].ToString(), myConnection, "tmwinend", LGameType);

                    // A game counts as open when its stop flag is "play" or its win state is "1";
                    // any one of the three games blocks the listing, whichever GameType was
                    // requested.
                    if (Session["TMStop"].ToString() == "play" || Session["P3Stop"].ToString() == "play" || Session["D3Stop"].ToString() == "play" || Session["TMWinState"].ToString() == "1" || Session["P3WinState"].ToString() == "1" || Session["D3WinState"].ToString() == "1")
                    {
                        Response.Write("<script>alert('提示信息！ 開盤中,請封盤後查詢! ')</script>");
                        // Closed here because the early return skips the Close at the end of this
                        // block.
                        myConnection.Close();
                        return;
                    }

                    ImageShow(NowPage);
                    ImageSum();

                    myConnection.Close();
                }
            }

            catch (OleDbException ex)
            {
                if (myConnection != null) myConnection.Close();
                // Single quotes and CRLF pairs become spaces so the message cannot end the
                // single-quoted JavaScript string or split the script line.
                Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                if (myConnection != null) myConnection.Close();
                Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
            }
        }
        /// <summary>
        /// Loads all of the user's rows, fills the DDPage selector, writes page LNowPage's records
        /// into TableA and ends with a subtotal row covering only that page.
        /// </summary>
        private void ImageShow(int LNowPage)
        {
            // GameType must be in the query string; when it is missing, ToString throws and
            // Page_Load's catch shows the error.
            string LGameType = Request.QueryString["GameType"].ToString();
            NowPage = LNowPage;

            double SumMoney = 0;
            double TmWinMoney = 0;
           

            string MySql;
            MySql = "SELECT  chiptype,tmDateNo,tmwinname,  tmje, tmwinje, tmjesum, tmfsje,  TmDate, Adminname, UserId, username  " +
                    " FROM V_ZhWinManageSum_User  " +
                    " WHERE   CoNo=? and UserId=?  ORDER BY tmDate DESC,chiptype,UserId ";

            // OleDb binds ? placeholders by position, not by name, so CoNo must be added before
            // UserId to match the WHERE clause.
            OleDbDataAdapter myCommand = new OleDbDataAdapter(MySql, myConnection);
            myCommand.SelectCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));
            myCommand.SelectCommand.Parameters.AddWithValue("@UserId", Convert.ToString(Session["UserId"]));
            DataSet LobjDataSet = new DataSet();
            myCommand.Fill(LobjDataSet, "V_TmWinManage");

            // Integer division rounds down, so this works as a ceiling: 23 rows at 10 per page
            // gives 22/10 = 2, plus 1, so 3 pages. With no rows, -1/10 truncates to 0, which still
            // gives one page.
            double PageCount = (LobjDataSet.Tables["V_TmWinManage"].Rows.Count - 1) / (PageRow * PageCol) + 1;

            if (!IsPostBack)
            {
                // 总页数 码表
                DDPage.Items.Clear();
                int i;
                for (i = 0; i < PageCount; i++)
                {
                    int j;
                    j = i + 1;
                    DDPage.Items.Add(j.ToString());
                }

                //显示当前页数
                if (LNowPage > PageCount)
                {
                    // A requested page beyond the end selects the last page in the list, but the
                    // rows below still use the unclamped NowPage, so they come out empty.
                    DDPage.Value = PageCount.ToString();
                }
                else
                {
                    DDPage.Value = LNowPage.ToString();
                }
            }

            int LChipType = 0;
            string[] LChipName = new string[] { "主盤", "福彩", "體彩" };

            int i1, i2, i3;
            for (i1 = 0; i1 < PageRow; i1++)
            {
                HtmlTableRow NewRow = new HtmlTableRow();
                for (i2 = 0; i2 < PageCol; i2++)
                {
                    // Absolute index of the record for this cell. With PageRow 10, PageCol 1 and
                    // NowPage 2, the fourth table row (i1 = 3) reads record 10 + 3 = 13.
                    i3 = PageRow * PageCol * (NowPage - 1) + i1 * PageCol + i2;
                    // The lower bound drops negative indexes from a Pageid of zero or less; the
                    // upper bound leaves the last page short when it is not full.
                    if (i3 < LobjDataSet.Tables["V_TmWinManage"].Rows.Count & i3 > -1)
                    {
                        DataRow Datach = LobjDataSet.Tables["V_TmWinManage"].Rows[i3];
                        HtmlTableCell newCell = new HtmlTableCell();
                        // chiptype indexes LChipName, so only 0 to 2 can be shown; any other value
                        // throws and ends in Page_Load's catch.
                        LChipType = int.Parse(Datach["chiptype"].ToString());

                        DateTime dt = DateTime.Parse(Datach["TmDate"].ToString());
                        int week = (int)dt.DayOfWeek;

                        // Query values are URL-encoded so the link carries them intact; the link
                        // text shows chip name, month, day and weekday name.
                        newCell.InnerHtml = "<P align=\"center\"><a href=\"history_data_mx.aspx?tmDateNo=" + HttpUtility.UrlEncode(Datach["tmDateNo"].ToString()) + "&chiptype=" + HttpUtility.UrlEncode(Datach["chiptype"].ToString()) + "&GameType=" + HttpUtility.UrlEncode(LGameType) + "\">" + LChipName[LChipType] + " " + DateTime.Parse(Datach["TmDate"].ToString()).ToString("MM月dd日  ") + LDayOfWeek[week] + "</a></P>";
                        NewRow.Controls.Add(newCell);

                        newCell = new HtmlTableCell();
                        newCell.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">" + Datach["tmwinname"].ToString() + "</FONT></P>";
                        NewRow.Controls.Add(newCell);

                        newCell = new HtmlTableCell();
                        newCell.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">" + Datach["tmje"].ToString() + "</FONT></P>";
                        NewRow.Controls.Add(newCell);

                        newCell = new HtmlTableCell();
                        newCell.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + Datach["tmwinje"].ToString() + "</FONT></P>";
                        NewRow.Controls.Add(newCell);

                        newCell = new HtmlTableCell();
                        double iMoney = double.Parse(Datach["tmwinje"].ToString());
                        // Repeats tmwinje with thousand separators and two decimals, so 4417 shows
                        // as 4,417.00; this pattern prints zero as .00.
                        newCell.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + iMoney.ToString("#,###.00") + "</FONT></P>";
                        NewRow.Controls.Add(newCell);

                        // The sums cover only the rows on this page, so they form the page
                        // subtotal, not the overall total.
                        SumMoney = SumMoney + double.Parse(Datach["tmje"].ToString());
                        TmWinMoney = TmWinMoney + iMoney;
                    }

                    // With PageCol of 1 this runs once per table row; rows past the end of the
                    // data stay empty and are not added.
                    if (NewRow.Controls.Count > 0)
                    {
                        NewRow.Attributes.Add("class", "list_cen");
                        NewRow.Attributes.Add("onmousedown", "light_bar(this,'clk')");
                        NewRow.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
                        NewRow.Attributes.Add("onmouseout", "light_bar(this,'out')");
                        TableA.Rows.Add(NewRow);
                    }
                }
            }

            // PageCount holds a whole number, so it prints without a fraction.
            ContSumPage.Text = (PageCount).ToString();
            ContNowPage.Text = (NowPage).ToString();


            //小计--------------------------------------------
            HtmlTableCell newCell1;
            HtmlTableRow NewRow1;

            newCell1 = new HtmlTableCell();
            NewRow1 = new HtmlTableRow();
            newCell1.InnerHtml = "小计";
            NewRow1.Controls.Add(newCell1);

            newCell1 = new HtmlTableCell();
            // Spans the name and stake columns, so the four cells of this row line up under the
            // five cells of a data row.
            newCell1.ColSpan = 2;
            newCell1.Attributes.Add("class", "td_Caption_set_right");
            // The stake subtotal and the first win cell print unformatted, while the last cell
            // repeats the win subtotal with the #,###.00 pattern.
            newCell1.InnerHtml = (SumMoney).ToString();
            NewRow1.Controls.Add(newCell1);

            newCell1 = new HtmlTableCell();
            newCell1.Attributes.Add("class", "td_Caption_set_right");
            newCell1.InnerHtml = (TmWinMoney).ToString();
            NewRow1.Controls.Add(newCell1);

            newCell1 = new HtmlTableCell();
            newCell1.Attributes.Add("class", "td_Caption_set_right");
            newCell1.InnerHtml = TmWinMoney.ToString("#,###.00");
            NewRow1.Controls.Add(newCell1);

            NewRow1.Attributes.Add("class", "list_cen");
            NewRow1.Attributes.Add("onmousedown", "light_bar(this,'clk')");
            NewRow1.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
            NewRow1.Attributes.Add("onmouseout", "light_bar(this,'out')");
            TableA.Rows.Add(NewRow1);
        }

        /// <summary>
        /// Appends the grand-total row, summing all of the user's records for the company rather
        /// than the current page, with the same cell layout as the subtotal row. It must run after
        /// ImageShow with the connection open. Its own catch writes an alert instead of rethrowing,
        /// so Page_Load still reaches its Close.
        /// </summary>
        private void ImageSum()
        {
            try
            {
                HtmlTableRow NewRow1;
                HtmlTableCell newCell1;

                string MySql;

                // An aggregate without GROUP BY yields exactly one row even when nothing matches;
                // the sums are then NULL.
                MySql = "SELECT  count(*) as rcount, sum(tmje) as tmje_sum, sum(tmwinje) as tmwinje_sum, sum(tmjesum) as tmjesum_sum, round(sum(tmfsje),2) as tmfsje_sum  " +
                        " FROM V_ZhWinManageSum_User  " +
                        " WHERE   CoNo=? and UserId=?      ";

                OleDbCommand MyCommand = new OleDbCommand(MySql, myConnection);
                MyCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));
                MyCommand.Parameters.AddWithValue("@UserId", Convert.ToString(Session["UserId"]));
                OleDbDataReader MyReader = MyCommand.ExecuteReader();
                while (MyReader.Read())
                {


                    //总计--------------------------------------------
                    newCell1 = new HtmlTableCell();
                    NewRow1 = new HtmlTableRow();
                    newCell1.InnerHtml = "总计";
                    NewRow1.Controls.Add(newCell1);

                    newCell1 = new HtmlTableCell();
                    newCell1.ColSpan = 2;
                    newCell1.Attributes.Add("class", "td_Caption_set_right");
                    newCell1.InnerHtml = MyReader["tmje_sum"].ToString();
                    NewRow1.Controls.Add(newCell1);

                    newCell1 = new HtmlTableCell();
                    newCell1.Attributes.Add("class", "td_Caption_set_right");
                    newCell1.InnerHtml = MyReader["tmwinje_sum"].ToString();
                    NewRow1.Controls.Add(newCell1);

                    newCell1 = new HtmlTableCell();
                    newCell1.Attributes.Add("class", "td_Caption_set_right");
                    double SumTemp1 = 0;
                    // A NULL sum reads as an empty string, which double.Parse would reject, so the
                    // total falls back to 0 and prints as .00.
                    if ("" != MyReader["tmwinje_sum"].ToString())
                    {
                        SumTemp1 = double.Parse(MyReader["tmwinje_sum"].ToString());
                    }
                    newCell1.InnerHtml = (SumTemp1).ToString("#,###.00");
                    NewRow1.Controls.Add(newCell1);

                    NewRow1.Attributes.Add("class", "list_cen");
                    NewRow1.Attributes.Add("onmousedown", "light_bar(this,'clk')");
                    NewRow1.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
                    NewRow1.Attributes.Add("onmouseout", "light_bar(this,'out')");
                    TableA.Rows.Add(NewRow1);
                }
                MyReader.Close();
            }

            catch (OleDbException ex)
            {
                Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
            }
        }

        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
        }
    }
}
