/*
 * Shows one page of the logged-in user's records from V_ZhWinManage for the tmDateNo and chip type
 * given in the query string, then a subtotal of that page and a grand total over all matching
 * records. Page_Load checks the login and the query values. On the first request it opens the
 * shared connection, calls ImageShow to draw the page rows, page selector and subtotal, then
 * ImageSum to append the grand total, and finally closes the connection. ImageShow must run first
 * so the subtotal row comes before the total row, and both rely on the connection already being
 * open.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

namespace WebTm
{
    public class history_data_mx : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.TextBox ContNowPage;
        protected System.Web.UI.WebControls.Label LabNowDate;
        protected System.Web.UI.HtmlControls.HtmlSelect DDPage;
        protected System.Web.UI.WebControls.Label ContSumPage;
        protected System.Web.UI.HtmlControls.HtmlTable TableA;
        protected member_app_Web_PageFootCont WebPageFoot1;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        public string mMessageInfo = "";
        /// <summary>
        /// Default page size; Page_Load replaces it with the UserShowPageRowNumber application
        /// setting before any query runs.
        /// </summary>
        private int PageRow = 10;
        private int PageCol = 1;
        /// <summary>
        /// 1-based page number taken from the Pageid query value.
        /// </summary>
        private int NowPage;
        /// <summary>
        /// Created and opened in Page_Load and used by both ImageShow and ImageSum, which expect it
        /// to be open already.
        /// </summary>
        private OleDbConnection myConnection;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
                //检查用户是否已经登陆
                SystemItemClass SysItem = new SystemItemClass(Application["TimeZone"].ToString());
                SysItem.SqlConn = Application["MySqlConn"].ToString();
                // A failed login check ends the request here, before any query value is read.
                if (!SysItem.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
                {
                    return;
                }

                WebPageFoot1.CoName = Session["coName"].ToString();

                // Current time converted to the configured time zone and shown as yyyy-MM-dd
                // HH:mm:ss.
                LabNowDate.Text = ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                string Showpagerow = Application["UserShowPageRowNumber"].ToString();
                // int.Parse throws on a non-numeric setting; the generic handler then shows it as
                // an alert and nothing is drawn.
                PageRow = int.Parse(Showpagerow);

                string chiptype = "0";

                //检查传输变量
                if (Request.QueryString["Pageid"] == null)
                {
                    this.NowPage = 1;
                }
                else
                {
                    // A Pageid that is not a whole number makes int.Parse throw, which ends in the
                    // generic alert below.
                    this.NowPage = int.Parse(Request.QueryString["Pageid"]);
                }
                // chiptype defaults to "0"; only "0", "1" and "2" select a query in ImageShow and
                // ImageSum.
                if (Request.QueryString["chiptype"] != null)
                {
                    chiptype = Request.QueryString["chiptype"].ToString();
                }
                // Without tmDateNo the page returns silently and the table stays empty.
                if (Request.QueryString["tmDateNo"] == null)
                {
                    return;
                }

                string tmDateNostr = Request.QueryString["tmDateNo"].ToString();
                long tmDateNoValue;
                // tmDateNo goes into the SQL unquoted, as a number, so anything that does not
                // parse as a long stops the page here with no rows.
                if (!long.TryParse(tmDateNostr, out tmDateNoValue))
                {
                    return;
                }
                // Rows are built only on the first request; postbacks leave the table as the
                // markup defines it.
                if (!this.Page.IsPostBack)
                {
                    myConnection.Open();
                    ImageShow(this.NowPage, chiptype);
                    ImageSum(chiptype);

                    myConnection.Close();
                }
            }
            catch (OleDbException ex)
            {
                // Quotes in the message become spaces so the text cannot close the alert's string
                // literal.
                Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion


        /// <summary>
        /// Fills the page selector and the total-page label from the record count; vRecordStartId
        /// is the zero-based offset of the first record on the current page.
        /// </summary>
        private void ShowPageNo(int vPageRowCount, long vRecordStartId, long vGetRecordCount)
        {
            try
            {
                long MT_PageCount = 0;	//总页数

                // Rounds up so a partial last page still counts: 23 records at 10 per page give
                // ceiling(2.3) = 3 pages, and no records give 0.
                MT_PageCount = (long)Decimal.Ceiling(vGetRecordCount / (decimal)vPageRowCount);

                // Turns the offset back into a 1-based page number: offset 20 at 10 per page gives
                // 20 / 10 + 1 = 3.
                long MT_NowPageNo = (long)Decimal.Ceiling(vRecordStartId / (decimal)vPageRowCount + 1);
                if (!this.Page.IsPostBack)
                {
                    DDPage.Items.Clear();
                    // Entries run from 1 to MT_PageCount. They are rebuilt only on the first
                    // request, so a postback keeps the earlier list and selection.
                    for (int PI = 0; PI < MT_PageCount; PI++)
                    {
                        int b = PI + 1;
                        DDPage.Items.Add(b.ToString());
                    }
                    // A Pageid beyond the last page selects the last page instead; with no records
                    // the value set is "0".
                    if (MT_NowPageNo > MT_PageCount)
                    {
                        DDPage.Value = MT_PageCount.ToString();
                    }
                    else
                    {
                        DDPage.Value = MT_NowPageNo.ToString();
                    }

                }

                // The total-page label is refreshed on every call, postback or not.
                ContSumPage.Text = MT_PageCount.ToString();
            }
            catch (OleDbException ex)
            {
                // The doubled backslash writes a literal \r escape into the script, so the alert
                // breaks the line after its heading. Line breaks inside the message become spaces
                // so the script stays on one line.
                Response.Write("<script>alert('提示信息！ \\r" + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                Response.Write("<script>alert('错误信息！ \\r" + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
            }
        }
        #region 图形化显示
        /// <summary>
        /// Draws the requested page. It builds the chip-type query and asks ClsDataManage for that
        /// page's rows and the total count, then hands the count to ShowPageNo. It then adds one
        /// seven-cell row per record and a subtotal row over those rows only.
        /// </summary>
        private void ImageShow(int LNowPage, string vchiptype)
        {
            NowPage = LNowPage;

            int totalcount = 0;
            decimal totalje = 0;
            decimal totaltmjesum = 0;
            decimal totaltmwinje = 0;
            decimal totaltmfsje = 0;
            try
            {

                string SelectSql = "";
                string WhereSql = "";
                // The three cases differ only in the ChipType filter; any other value leaves both
                // SQL strings empty.
                switch (vchiptype)
                {
                    case "0":
                        // Ordered newest tmSysNo first. SelectSql carries the ORDER BY, while
                        // WhereSql holds the same filter on its own for the count query.
                        SelectSql = "SELECT   sysid,tmSysNo,TmClassId,TmClassName, tmnouser,tmDateNo, TmTypeId, tmno, tmwinName, tmje, TmTypePl, TmTypeFs, tmfsje, tmwin , tmjesum ,tmwinje, UserId, username, userDate, ManageId, ManageDate, ManageOver,  TmTypeName, tmnoMemo  FROM V_ZhWinManage WHERE  UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 0) ORDER BY tmSysNo DESC ";
                        WhereSql = "UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 0)";
                        break;
                    case "1":
                        SelectSql = "SELECT   sysid,tmSysNo,TmClassId,TmClassName, tmnouser,tmDateNo, TmTypeId, tmno, tmwinName, tmje, TmTypePl, TmTypeFs, tmfsje, tmwin , tmjesum ,tmwinje, UserId, username, userDate, ManageId, ManageDate, ManageOver,  TmTypeName, tmnoMemo  FROM V_ZhWinManage WHERE  UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 1) ORDER BY tmSysNo DESC ";
                        WhereSql = "UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 1)";
                        break;
                    case "2":
                        SelectSql = "SELECT   sysid,tmSysNo,TmClassId,TmClassName, tmnouser,tmDateNo, TmTypeId, tmno, tmwinName, tmje, TmTypePl, TmTypeFs, tmfsje, tmwin , tmjesum ,tmwinje, UserId, username, userDate, ManageId, ManageDate, ManageOver,  TmTypeName, tmnoMemo  FROM V_ZhWinManage WHERE  UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 2) ORDER BY tmSysNo DESC ";
                        WhereSql = "UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 2)";
                        break;
                }
                DataSet Ds = new DataSet();

                ClsDataManage myclsdm = new ClsDataManage(Application["TimeZone"].ToString());
                myclsdm.SetMyConnection = myConnection;


                // Zero-based offset of the page's first record: page 3 at 10 rows per page gives
                // (3 - 1) * 10 = 20.
                long FromStartRecordCount = (LNowPage - 1) * (PageRow * PageCol);

                long PageRecordCount = (PageRow * PageCol);

                // Passes the offset and the page size. The loop below reads Ds from index 0, so it
                // expects the table to hold only this page's rows.
                myclsdm.GetDataSetList(ref Ds, SelectSql, FromStartRecordCount, PageRecordCount);

                // Counts every matching record, not just this page, so ShowPageNo can work out the
                // number of pages.
                long SumGetRecordCount = myclsdm.GetRecordCount(this.Page, "v_zhwinmanage as t ", "where " + WhereSql);

                ShowPageNo(PageRow * PageCol, FromStartRecordCount, SumGetRecordCount);

                for (int j = 0; j < PageRow; j++)
                {
                    HtmlTableRow Tr = new HtmlTableRow();
                    for (int i = 0; i < PageCol; i++)
                    {
                        // Index within the fetched page; with PageCol at 1 it is simply j, and
                        // slots past the end of the data leave Tr empty.
                        int showcount = j * PageCol + i;
                        if (showcount < Ds.Tables[0].Rows.Count && showcount > -1)
                        {
                            DataRow dsshow = Ds.Tables[0].Rows[showcount];
                            HtmlTableCell td = new HtmlTableCell();

                            td.Attributes.Add("class", "ball_td");
                            // The first cell shows the record number with the time of userDate.
                            // DateTime.Parse throws if userDate cannot be parsed, which ends the
                            // table at that row.
                            td.InnerHtml = "<P align=\"center\"><FONT color=\"#000080\">" +
                                dsshow["tmSysNo"].ToString() +
                                "  </font><font color=\"#800000\">" +
                                DateTime.Parse(dsshow["userDate"].ToString()).ToString("HH:mm:ss") + "</FONT></P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            td.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">" + dsshow["TmClassName"].ToString() + "</FONT></P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            string typestr = "";
                            // Maps tmnouser codes 0 to 3 to their input labels; any other value is
                            // shown as 其它输入.
                            switch (dsshow["tmnouser"].ToString())
                            {
                                case "0":
                                    typestr = "普通输入";
                                    break;
                                case "1":
                                    typestr = "超快速输入";
                                    break;
                                case "2":
                                    typestr = "快速输入";
                                    break;
                                case "3":
                                    typestr = "外接输入";
                                    break;
                                default:
                                    typestr = "其它输入";
                                    break;
                            }
                            // Combines into one cell tmwinName as the period, TmNoMemo, TmTypePl
                            // trimmed to at most three decimals (1.950 shows as 1.95), TmTypeFs
                            // and the input label.
                            td.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">第" +
                                dsshow["tmwinName"].ToString() +
                                "期 </font><font color=\"#800000\"> " +
                                dsshow["TmNoMemo"].ToString() +
                                " </font><font color=\"000000\"> @ </font><font color=\"#800000\">" +
                                decimal.Parse(dsshow["TmTypePl"].ToString()).ToString("0.###") +
                                " </font><font color=\"000000\"> & </font><font color=\"#800000\">" +
                                dsshow["TmTypeFs"].ToString() +
                                "  </font><font color=\"#000080\">" +
                                typestr +
                                "</FONT></P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + dsshow["tmje"].ToString() + "</FONT></P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            td.InnerHtml = "<P  class=\"tdbg\"  align=\"right\">" + dsshow["tmjesum"].ToString() + "</P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            td.InnerHtml = "<P  class=\"tdbg\"  align=\"right\">" + dsshow["tmfsje"].ToString() + "</P>";
                            Tr.Controls.Add(td);

                            td = new HtmlTableCell();
                            // Tmwin equal to 1 keeps the tdbg style; every other value gets
                            // tdbg_Win.
                            if (decimal.Parse(dsshow["Tmwin"].ToString()) == 1)
                            {
                                td.InnerHtml = "<P  class=\"tdbg\"  align=\"right\">" + dsshow["tmwinje"].ToString() + "</P>";
                            }
                            else
                            {
                                td.InnerHtml = "<P  class=\"tdbg_Win\"  align=\"right\">" + dsshow["tmwinje"].ToString() + "</P>";
                            }
                            Tr.Controls.Add(td);

                            totalcount++;
                            // Page-only totals for the subtotal row. A null or non-numeric value
                            // in any of these columns makes decimal.Parse throw, which skips the
                            // rest of the page and the subtotal and shows an alert.
                            totalje += decimal.Parse(dsshow["tmje"].ToString());
                            totaltmjesum += decimal.Parse(dsshow["tmjesum"].ToString());
                            totaltmwinje += decimal.Parse(dsshow["tmwinje"].ToString());
                            totaltmfsje += decimal.Parse(dsshow["tmfsje"].ToString());

                        }
                        // Empty rows, from slots past the last record, are not added, so a short
                        // last page has no blank lines.
                        if (Tr.Controls.Count > 0)
                        {
                            Tr.Attributes.Add("class", "list_cen");
                            Tr.Attributes.Add("onmousedown", "light_bar(this,'clk')");
                            Tr.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
                            Tr.Attributes.Add("onmouseout", "light_bar(this,'out')");
                            this.TableA.Rows.Add(Tr);
                        }

                    }


                }
                //小计显示

                HtmlTableCell tdCou = new HtmlTableCell();

                HtmlTableRow TrCou = new HtmlTableRow();

                tdCou.Attributes.Add("class", "ball_td");
                // The subtotal row lines up with the record rows: the label sits under the first
                // column, the count spans the second and third, then come the four amount columns
                // in the same order as the record cells.
                tdCou.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">小计</FONT></P>";
                TrCou.Controls.Add(tdCou);


                tdCou = new HtmlTableCell();
                tdCou.ColSpan = 2;
                tdCou.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + totalcount.ToString() + "</FONT></P>";
                TrCou.Controls.Add(tdCou);


                tdCou = new HtmlTableCell();
                tdCou.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + totalje.ToString() + "</FONT></P>";
                TrCou.Controls.Add(tdCou);

                tdCou = new HtmlTableCell();
                tdCou.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + totaltmjesum.ToString() + "</FONT></P>";
                TrCou.Controls.Add(tdCou);

                tdCou = new HtmlTableCell();
                tdCou.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + totaltmfsje.ToString() + "</FONT></P>";
                TrCou.Controls.Add(tdCou);

                tdCou = new HtmlTableCell();
                // Only the win total gets thousands separators and two decimals: 1234.5 shows as
                // 1,234.50, and zero shows as .00.
                tdCou.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + totaltmwinje.ToString("#,###.00") + "</FONT></P>";
                TrCou.Controls.Add(tdCou);

                TrCou.Attributes.Add("class", "list_cen");
                TableA.Rows.Add(TrCou);

            }
            catch (OleDbException ex)
            {
                Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
            }
        }

        /// <summary>
        /// Appends a grand total row that the database computes over all records matching the same
        /// user, tmDateNo and chip type, whatever page is shown. It uses the connection Page_Load
        /// opened.
        /// </summary>
        private void ImageSum(string vchiptype)
        {
            try
            {
                string SumSql = "";
                switch (vchiptype)
                {
                    case "0":
                        // An aggregate without GROUP BY returns exactly one row, so the loop below
                        // adds a single total row.
                        SumSql = "SELECT  count(*) as rcount, sum(tmje) as tmje,sum(tmjesum) as tmjesum, sum(tmfsje) as tmfsje , sum(tmwinje) as tmwinje FROM V_ZhWinManage WHERE UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 0) ";
                        break;
                    case "1":
                        SumSql = "SELECT  count(*) as rcount, sum(tmje) as tmje,sum(tmjesum) as tmjesum, sum(tmfsje) as tmfsje , sum(tmwinje) as tmwinje FROM V_ZhWinManage WHERE UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 1) ";
                        break;
                    case "2":
                        SumSql = "SELECT  count(*) as rcount, sum(tmje) as tmje,sum(tmjesum) as tmjesum, sum(tmfsje) as tmfsje , sum(tmwinje) as tmwinje FROM V_ZhWinManage WHERE UserId='" + Session["UserId"] + "' and tmDateNo = " + Request.QueryString["tmDateNo"] + " and (ChipType = 2) ";
                        break;
                }
                OleDbCommand myCommand = new OleDbCommand(SumSql, myConnection);
                OleDbDataReader MyReader = myCommand.ExecuteReader();
                while (MyReader.Read())
                {
                    HtmlTableCell td = new HtmlTableCell();

                    HtmlTableRow Tr = new HtmlTableRow();

                    td.Attributes.Add("class", "ball_td");
                    td.InnerHtml = "<P align=\"center\"><FONT color=\"#000000\">总计</FONT></P>";
                    Tr.Controls.Add(td);


                    td = new HtmlTableCell();
                    td.ColSpan = 2;
                    // count(*) is never null, so it is written as returned. tmje is also written
                    // unformatted, so with no matching records it appears empty.
                    td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + MyReader["rcount"].ToString() + "</FONT></P>";
                    Tr.Controls.Add(td);


                    td = new HtmlTableCell();
                    td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + MyReader["tmje"].ToString() + "</FONT></P>";
                    Tr.Controls.Add(td);

                    td = new HtmlTableCell();
                    // SUM gives null when no records match. That reads as an empty string here and
                    // is treated as 0, which the format renders as .00.
                    td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + (MyReader["tmjesum"].ToString() == "" ? 0 : decimal.Parse(MyReader["tmjesum"].ToString())).ToString("#,###.00") + "</FONT></P>";
                    Tr.Controls.Add(td);

                    td = new HtmlTableCell();
                    td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + (MyReader["tmfsje"].ToString() == "" ? 0 : decimal.Parse(MyReader["tmfsje"].ToString())).ToString("#,###.00") + "</FONT></P>";
                    Tr.Controls.Add(td);

                    td = new HtmlTableCell();
                    decimal tmwinjesum = 0;
                    if (MyReader["tmwinje"].ToString() != "")
                    {
                        tmwinjesum = decimal.Parse(MyReader["tmwinje"].ToString());
                    }
                    td.InnerHtml = "<P align=\"right\"><FONT color=\"#000000\">" + tmwinjesum.ToString("#,###.00") + "</FONT></P>";
                    Tr.Controls.Add(td);

                    Tr.Attributes.Add("class", "list_cen");
                    this.TableA.Rows.Add(Tr);

                }
                // Only the reader is closed here; Page_Load closes the connection after this
                // method returns.
                MyReader.Close();
            }
            catch (OleDbException ex)
            {
                Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
            }
            catch (Exception ex)
            {
                Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
            }
        }
        #endregion

    }
}
