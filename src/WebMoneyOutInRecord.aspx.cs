/*
 * Shows the signed-in user's money in/out request records for a date range as an HTML table with
 * two totals. Page_Load reads the connection string and time zone from application state and
 * checks the login. It then fills the date and type filters from the query string, and on the
 * first request opens the shared connection around a call to ShowData. ShowData runs an OleDb
 * query limited to the session's UserId and CoNo, visible rows, the date range and an optional
 * direction. It writes the first page of up to ten rows into MyTbody and fills the total labels.
 * Errors in either method reach the browser as a JavaScript alert written into the response.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Data.OleDb;

public partial class member_app_WebMoneyOutInRecord : System.Web.UI.Page
{
    /// <summary>
    /// PageRow times PageCol sets the rows per page; with 10 and 1 each page holds ten records in
    /// one column.
    /// </summary>
    private int PageRow = 10;
    private int PageCol = 1;
    /// <summary>
    /// ShowData sets this to 1 before rendering, so only the newest ten matching records are ever
    /// drawn.
    /// </summary>
    private int NowPage;
    /// <summary>
    /// Created in Page_Load and opened there just before ShowData runs, then closed after it;
    /// ShowData uses it for its adapter.
    /// </summary>
    private OleDbConnection myConnection;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // The connection string and time zone come from application state; if either key is
            // missing, ToString throws and the general catch below shows the alert.
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            SystemItemClass SIC = new SystemItemClass(Application["TimeZone"].ToString());
            SIC.SqlConn = Application["MySqlConn"].ToString();

            //检查用户是否已经登录系统
            if (!SIC.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
                return;

            // A missing date defaults to today in yyyy-MM-dd form, the same text form the query
            // compares against. Query string values are copied without checks.
            if (Request.QueryString["date_start"] == null)
            {
                this.date_start.Value = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
            {
                this.date_start.Value = Request.QueryString["date_start"].ToString();
            }

            if (Request.QueryString["date_end"] == null)
            {
                this.date_end.Value = DateTime.Now.ToString("yyyy-MM-dd");
            }
            else
            {
                this.date_end.Value = Request.QueryString["date_end"].ToString();
            }

            // When no SelOutInType is in the query string, the control keeps its own value, which
            // ShowData then reads.
            if (Request.QueryString["SelOutInType"] != null)
            {
                this.SelOutInType.Value = Request.QueryString["SelOutInType"].ToString();
            }

            // The table is built only on the first request; a postback leaves MyTbody as the page
            // rebuilds it without new rows.
            if (!this.Page.IsPostBack)
            {
                myConnection.Open();
                ShowData();
                myConnection.Close();
            }
        }
        catch (OleDbException Ex)
        {
            // Single quotes in the message become spaces so they cannot close the JavaScript
            // string in alert(...).
            Response.Write("<script>alert('提示信息！ " + Ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception Ex)
        {
            Response.Write("<script>alert('错误信息！ " + Ex.Message.ToString().Replace("'", " ") + "')</script>");
            return;
        }
    }

    protected void CmdOk_Click(object sender, EventArgs e)
    {
    }

    private void ShowData()
    {
        int jlcount = 0;

        decimal MoneyIn = 0;
        decimal MoneyOut = 0;

        try
        {
            NowPage = 1;

            // Both ends are inclusive and compared as yyyy-MM-dd text, which sorts in date order;
            // a start and end on the same day match every record of that day.
            string SqlWhere = " and (format(ActionDate,'yyyy-MM-dd') >= ? and format(ActionDate,'yyyy-MM-dd') <= ?) ";

            // Type 1 keeps only OutIn = 1 rows and type 2 only OutIn = 0 rows. Types 0, 3 and any
            // other value add no filter.
            switch (this.SelOutInType.Value)
            {
                case "0":
                    break;
                case "1":
                    SqlWhere += " and OutIn = 1 ";
                    break;
                case "2":
                    SqlWhere += " and OutIn = 0 ";
                    break;
                case "3":
                    break;
            }

            OleDbDataAdapter sda = new OleDbDataAdapter("SELECT   sysid," +
                                                          "ActionId," +
                                                          "BankID," +
                                                          "BankName," +
                                                          "CoNo," +
                                                          "ManageName," +
                                                          "ManageDate," +
                                                          "IpAddress," +
                                                          "OutIn," +
                                                          "ActionMoney," +
                                                          "ActionMemo," +
                                                          "OutIn," +
                                                          "Userid," +
                                                          "ActionOver," +
                                                          "ActionDate," +
                                                          "BankUserCaption," +
                                                          "BankUserId," +
                                                          "BankUserTel " +


                        " FROM T_MoneyOutInSq WHERE UserId=? and cono = ? and UserVisible =0 " + SqlWhere + "  ORDER BY sysid DESC  ", myConnection);
            // OleDb binds parameters by position, not by name. These four must be added in the
            // same order as the ? marks: UserId, cono, then the start and end dates from SqlWhere.
            sda.SelectCommand.Parameters.AddWithValue("@UserId", Convert.ToString(Session["UserId"]));
            // If Session["CoNo"] is null, ToString throws a NullReferenceException, which the
            // general catch turns into an alert with no rows drawn.
            sda.SelectCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            // A null control value is bound as an empty string.
            sda.SelectCommand.Parameters.AddWithValue("@DateStart", this.date_start.Value ?? "");
            sda.SelectCommand.Parameters.AddWithValue("@DateEnd", this.date_end.Value ?? "");

            DataSet ds = new DataSet();
            sda.Fill(ds, "T_MoneyOutInSq");
            // Integer division truncates, so 25 matching rows give 2.
            int pagecount = ds.Tables["T_MoneyOutInSq"].Rows.Count / (PageRow * PageCol);

            for (int rn = 0; rn < PageRow; rn++)
            {
                HtmlTableRow tr = new HtmlTableRow();

                for (int m = 0; m < PageCol; m++)
                {
                    // The index of the record for this cell: with 10 rows, 1 column and NowPage 1,
                    // rn = 3 gives record 3, while NowPage 2 would start at record 10.
                    int number = PageRow * PageCol * (NowPage - 1) + rn * PageCol + m;
                    // Indexes past the last record are skipped, so fewer than ten matches leave
                    // the later table rows without cells.
                    if ((number < ds.Tables["T_MoneyOutInSq"].Rows.Count) & (number > -1))
                    {
                        DataRow dr = ds.Tables["T_MoneyOutInSq"].Rows[number];

                        HtmlTableCell th;

                        //生成 表格的 HTML 代码
                        //加入 序号
                        th = new HtmlTableCell();
                        th.InnerHtml = "<P align=\"center\">" + HttpUtility.HtmlEncode(dr["ActionId"].ToString()) + "</P>";
                        tr.Controls.Add(th);

                        //加入 日期
                        th = new HtmlTableCell();
                        th.InnerHtml = "<P align=\"center\">" + HttpUtility.HtmlEncode(dr["ActionDate"].ToString()) + "</P>";
                        tr.Controls.Add(th);

                        //加入 状态
                        string ActionOverState = "", ActionOver = "";

                        // Codes map to labels: 0 pending, 1 approved with a lime amount cell, 2
                        // rejected with a red, struck-through amount cell, 3 external input, and
                        // anything else other input. Only codes 1 and 2 style the amount cell.
                        switch (dr["ActionOver"].ToString())
                        {
                            case "0":
                                ActionOverState = "待批";
                                break;
                            case "1":
                                ActionOverState = "批准";
                                ActionOver = "style=\"BACKGROUND-COLOR: lime; \" ";
                                break;
                            case "2":
                                ActionOverState = "拒绝";
                                ActionOver = "style=\"BACKGROUND-COLOR: Red; TEXT-DECORATION: line-through \" ";
                                break;
                            case "3":
                                ActionOverState = "外接输入";
                                break;
                            default:
                                ActionOverState = "其它输入";
                                break;
                        }

                        th = new HtmlTableCell();
                        // ActionOverState is always one of the fixed labels above, so it is
                        // inserted without encoding, unlike the database fields.
                        th.InnerHtml = "<P align=\"center\">" + ActionOverState + "</P>";
                        tr.Controls.Add(th);

                        //加入 操作类型
                        th = new HtmlTableCell();
                        th.InnerHtml = "<P align=\"center\">" + HttpUtility.HtmlEncode(dr["ActionMemo"].ToString()) + "</P>";
                        tr.Controls.Add(th);

                        //加入 提款
                        if (dr["OutIn"].ToString() == "0")
                        {
                            th = new HtmlTableCell();
                            th.InnerHtml = "<P align=\"center\"></P>";
                            tr.Controls.Add(th);

                            th = new HtmlTableCell();
                            th.InnerHtml = "<P align=\"center\" " + ActionOver + "> " + HttpUtility.HtmlEncode(dr["ActionMoney"].ToString()) + "</P>";
                            tr.Controls.Add(th);
                        }
                        else
                        {
                            th = new HtmlTableCell();
                            th.InnerHtml = "<P align=\"center\" " + ActionOver + ">" + HttpUtility.HtmlEncode(dr["ActionMoney"].ToString()) + "</P>";
                            tr.Controls.Add(th);

                            th = new HtmlTableCell();
                            th.InnerHtml = "<P align=\"center\"></P>";
                            tr.Controls.Add(th);
                        }

                        // The totals are summed inside the paging loop, so they cover only the
                        // rows shown, at most PageRow * PageCol of them. Amounts may have cents.
                        if (dr["OutIn"].ToString() == "0")
                        {
                            // An amount that is not a number, including a null field that prints
                            // as empty, makes decimal.Parse throw. The general catch then stops
                            // the loop, leaving the rows drawn so far and the total labels unset.
                            MoneyIn = MoneyIn + decimal.Parse(dr["ActionMoney"].ToString());
                        }
                        else
                        {
                            MoneyOut = MoneyOut + decimal.Parse(dr["ActionMoney"].ToString());
                        }

                        // Counts the records drawn into the table.
                        jlcount++;
                    }

                    //如果该行中有列生成，则可添加这行
                    if (tr.Controls.Count > 0)
                    {
                        tr.Attributes.Add("class", "list_cen");
                        // Mouse down, over and out call the page's light_bar script with 'clk',
                        // 'ovr' and 'out' to highlight the row.
                        tr.Attributes.Add("onmousedown", "light_bar(this,'clk')");
                        tr.Attributes.Add("onmouseover", "light_bar(this,'ovr')");
                        tr.Attributes.Add("onmouseout", "light_bar(this,'out')");

                        MyTbody.Controls.Add(tr);
                    }
                }
            }

            // The totals are written with the default decimal format of the current culture.
            this.labMoneyIn.Text = MoneyIn.ToString();
            this.labMoneyOut.Text = MoneyOut.ToString();
        }
        catch (OleDbException Ex)
        {
            Response.Write("<script>alert('提示信息！ " + Ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception Ex)
        {
            Response.Write("<script>alert('错误信息！ " + Ex.Message.ToString().Replace("'", " ") + "')</script>");
            return;
        }
    }
}
