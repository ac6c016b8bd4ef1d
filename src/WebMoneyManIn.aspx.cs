/*
 * Lists the payment methods set up for the company in the current session, as rows of a
 * server-side HTML table. Page_Load checks the login. On the first request it opens the shared
 * connection, has ShowData build page 1 and closes the connection again, so postbacks add no rows.
 * ShowData reads all methods in one query and walks the rows that fall on the requested page. For
 * each one it inserts a group heading row whenever the card type changes, a five-cell detail row
 * and, when present, a full-width memo row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

/// <summary>
/// 资金充值方式的列表显示。
/// </summary>
public class member_app_WebMoneyManIn : System.Web.UI.Page
{
    /// <summary>
    /// Rows per page and cells per row; their product, 50, is how many records one page covers.
    /// </summary>
    private int PageRow = 50;
    private int PageCol = 1;
    /// <summary>
    /// Set by ShowData to the 1-based page being drawn.
    /// </summary>
    private int NowPage;
    protected member_app_WebMoneyManToolMenu WebMoneyManToolMenu2;

    protected System.Web.UI.HtmlControls.HtmlTable TableShow;
    protected member_app_Web_PageFootCont WebPageFoot1;
    protected System.Web.UI.HtmlControls.HtmlForm Form1;
    private OleDbConnection myConnection;



    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            //检查用户是否已经登陆
            SystemItemClass SysItem = new SystemItemClass(Application["TimeZone"].ToString());
            SysItem.SqlConn = Application["MySqlConn"].ToString();
            // When verification fails the method stops here, so no connection is opened and no
            // rows are drawn.
            if (!SysItem.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;
            }


            // The table is filled only on the first request; a postback leaves it with just the
            // rows defined in the markup.
            if (!this.Page.IsPostBack)
            {
                myConnection.Open();
                ShowData(1);
                myConnection.Close();
            }
        }
        catch (OleDbException ex)
        {
            // Single quotes in the message become spaces so they cannot end the JavaScript string
            // literal of the alert.
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }

    protected void CmdOk_Click(object sender, System.EventArgs e)
    {
    }


    private void ShowData(int LNowPage)
    {
        try
        {
            NowPage = LNowPage;
            string SelStr = "";
            // Sorting by CardTypeID first keeps each type's methods together. The heading logic
            // below depends on this, because it only compares a row with the one before it, so an
            // unsorted result would repeat a type heading.
            SelStr = "SELECT   sysid, CardTypeID, CardTypeName, CardID, CardUrl,   CardName, CardImage, CardRemark, CardMemo, Round(CardFee,2) as CardFee, CardTimeLong, CardMonyeMin, CardMonyeMax, CardUnit FROM T_MoneyCardCo WHERE   CoNo='" + Session["CoNo"] + "'  ORDER BY CardTypeID,  CardID ";
            System.Data.DataSet Ds = new System.Data.DataSet();
            System.Data.OleDb.OleDbDataAdapter Adp = new System.Data.OleDb.OleDbDataAdapter(SelStr, myConnection);
            Adp.Fill(Ds, "ShowTable");
            decimal vpagecount = Ds.Tables["ShowTable"].Rows.Count / (PageRow * PageCol);
            HtmlTableRow Tr;
            HtmlTableCell td;
            int n = 1;
            int k = 0;
            string showcardtype = "";
            for (int j = 0; j < PageRow; j++)
            {
                for (int i = 0; i < PageCol; i++)
                {
                    // Absolute row index for this slot: with 50 rows per page, page 2 and j = 3
                    // give 50 + 3 = 53.
                    int showcount = PageRow * PageCol * (NowPage - 1) + j * PageCol + i;
                    if (showcount < Ds.Tables["ShowTable"].Rows.Count & showcount > -1)
                    {
                        DataRow dsshow = Ds.Tables["ShowTable"].Rows[showcount];
                        string hrefstr = "?CardID=" + dsshow["CardID"].ToString();
                        // showcardtype starts empty, so the first row always gets a heading, and
                        // another one is added each time the type changes.
                        if (dsshow["CardTypeID"].ToString() != showcardtype)
                        {
                            showcardtype = dsshow["CardTypeID"].ToString();
                            Tr = new HtmlTableRow();
                            td = new HtmlTableCell();
                            // Spans the five cells of a detail row.
                            td.Attributes.Add("ColSpan", "5");
                            td.InnerHtml = "<P align=\"left\">" + dsshow["CardTypeName"].ToString() + "</P>";
                            Tr.Controls.Add(td);

                            Tr.Attributes.Add("class", "list_cen");
                            // Inserting at k + n, with n fixed at 1, leaves the row at index 0 on
                            // top. Because k grows with every insertion, each new row lands after
                            // the previous one, in query order.
                            TableShow.Rows.Insert(k + n, Tr);
                            k++;
                        }
                        Tr = new HtmlTableRow();
                        td = new HtmlTableCell();
                        // Without a CardUrl the image is plain. Otherwise the image and the remark
                        // both link to CardUrl with the card's CardID appended as a query string.
                        if (dsshow["CardUrl"].ToString() == "")
                        {
                            td.InnerHtml = " <img  src=\"../Payment_method_Images/" + dsshow["CardImage"].ToString() + "\"/> ";
                        }
                        else
                        {
                            td.InnerHtml = "<A  href= \"" + dsshow["CardUrl"].ToString() + hrefstr + "\"> <img  src=\"../Payment_method_Images/" + dsshow["CardImage"].ToString() + "\"/></A>";
                        }
                        Tr.Controls.Add(td);

                        td = new HtmlTableCell();
                        if (dsshow["CardUrl"].ToString() == "")
                        {
                            td.InnerHtml = "<P align=\"center\">" + dsshow["CardRemark"].ToString() + "</P>";
                        }
                        else
                        {
                            td.InnerHtml = "<A  href= \"" + dsshow["CardUrl"].ToString() + hrefstr + "\">  <P align=\"center\">" + dsshow["CardRemark"].ToString() + "</P></A>";

                        }
                        Tr.Controls.Add(td);

                        td = new HtmlTableCell();
                        // CardFee is already rounded to two places by the query; a percent sign is
                        // appended here.
                        td.InnerHtml = "<P align=\"center\">" + dsshow["CardFee"].ToString() + "%</P>";
                        Tr.Controls.Add(td);

                        td = new HtmlTableCell();

                        td.InnerHtml = "<P align=\"center\">" + dsshow["CardTimeLong"].ToString() + "</P>";
                        Tr.Controls.Add(td);


                        td = new HtmlTableCell();
                        // Shows the minimum and maximum amounts, each prefixed with CardUnit.
                        td.InnerHtml = "<P align=\"left\">最低：" + dsshow["CardUnit"].ToString() + dsshow["CardMonyeMin"].ToString() + "<br>最高：" + dsshow["CardUnit"].ToString() + dsshow["CardMonyeMax"].ToString() + "</P>";
                        Tr.Controls.Add(td);

                        Tr.Attributes.Add("class", "list_cen");
                        TableShow.Rows.Insert(k + n, Tr);
                        k++;
                        // A non-empty memo adds a full-width row directly below its method.
                        if (dsshow["CardMemo"].ToString() != "")
                        {
                            Tr = new HtmlTableRow();
                            td = new HtmlTableCell();
                            td.Attributes.Add("ColSpan", "5");
                            td.InnerHtml = "<P align=\"left\">" + dsshow["CardMemo"].ToString() + "</P>";
                            Tr.Controls.Add(td);

                            Tr.Attributes.Add("class", "list_cen");
                            TableShow.Rows.Insert(k + n, Tr);
                            k++;
                        }

                    }

                }
            }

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


}
