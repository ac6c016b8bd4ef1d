/*
 * Lets a logged-in user view and save wallet bank details for the session's company and user. On
 * the first load it fills the bank list from T_MoneyBankCo and then prefills the form from
 * t_money_user_info. ShowBank must run before DataShow, because DataShow selects the bank by
 * setting LstBank.Value, and that needs the options to be present. Saving first tries an UPDATE of
 * the user's row and falls back to an INSERT when no row changed. A first save therefore creates
 * the row, and later saves overwrite it. Page_Load opens the connection field only around the two
 * reads, while the click handler creates and opens its own.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Data.OleDb;

public partial class member_app_WebMoneyManage : System.Web.UI.Page
{
    /// <summary>
    /// Assigned in Page_Load only after login verification succeeds, so it can still be null in the
    /// catch blocks. CmdOk_Click replaces it with a new connection.
    /// </summary>
    OleDbConnection myConnection; 


    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            SystemItemClass m_SystemItemClass = new SystemItemClass(Application["TimeZone"].ToString());
            m_SystemItemClass.SqlConn = Application["MySqlConn"].ToString();

            if (!m_SystemItemClass.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;

            }
            // On a postback this connection is created but never opened here, which is why
            // CmdOk_Click opens its own.
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            if (!Page.IsPostBack)
            {
                myConnection.Open();
                ShowBank();
                DataShow();
                myConnection.Close();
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

    private void DataShow()
    {
        string mymysql = "";

        // Selects the wallet row for the session's company and user, matching the pair that
        // CmdOk_Click updates or inserts.
        mymysql = "SELECT SysId, BankUserId, BankUserCaption,  BankUserTel, IpAddress,ManageId, ManageName, ManageDate, BankID, BankName " +
          "  FROM t_money_user_info  where CoNo = '" + Session["CoNo"].ToString() + "' and Userid = '" + Session["UserId"].ToString() + "' ";


        DataSet ds = new DataSet();

        ClsDataManage m_ClsDataManage = new ClsDataManage(Application["TimeZone"].ToString());
        m_ClsDataManage.SetMyConnection = myConnection;
        // Fills the table "v_Table" in ds through the page connection, which must already be open.
        m_ClsDataManage.GetDataSet(this.Page, ref ds, mymysql, "v_Table");


        // Each row overwrites the form fields, so if several rows match, the last one is
        // displayed; with no rows the fields are left as they were.
        for (int i = 0; i < ds.Tables["v_Table"].Rows.Count; i++)
        {
            DataRow row1 = ds.Tables["v_Table"].Rows[i];
            // Picks the option whose value equals the stored BankID among those ShowBank has just
            // added.
            LstBank.Value  = row1["BankID"].ToString();

            TxtBankUserId.Value = row1["BankUserId"].ToString();
            TxtBankUserCaption.Value = row1["BankUserCaption"].ToString();
            TxtBankUserTel.Value = row1["BankUserTel"].ToString();
        }
        ds.Clear();
        ds.Dispose();

    }

    private void ShowBank()
    {
        try
        {
            // Lists every bank for the session's company, ordered by BankID.
            OleDbCommand myReadCommand = new OleDbCommand("SELECT   BankID, BankName  " +
           "FROM T_MoneyBankCo where CONO ='" + Session["CoNo"].ToString() + "'   ORDER BY BankID ", myConnection);
            OleDbDataReader myReadDataReader = myReadCommand.ExecuteReader();
            while (myReadDataReader.Read())
            {

                // The value holds BankID and the text holds BankName, so the save handler can read
                // both from the selected option.
                ListItem mCurItem = new ListItem();
                mCurItem.Value = myReadDataReader["BankID"].ToString();
                mCurItem.Text = myReadDataReader["BankName"].ToString();
                // Items are appended rather than replaced, which is why this runs only on the
                // first load.
                LstBank.Items.Add(mCurItem);
            }
            myReadDataReader.Close();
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


    
    protected void CmdOk_Click(object sender, EventArgs e)
    {

        try
        {
            // A new connection is needed because on a postback Page_Load never opens the field.
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            String vUser = Session["UserId"].ToString();
            myConnection.Open();
            ClsDataManage m_ClsDataManage = new ClsDataManage(Application["TimeZone"].ToString());
            m_ClsDataManage.SetMyConnection = myConnection;
            string mymysql;

            string vBank = LstBank.Value;
            // The displayed text of the selected option is saved as BankName next to its value.
            string vBankName = LstBank.Items[ LstBank.SelectedIndex].Text;
            string  vBankUserId =TxtBankUserId.Value;
            string vBankUserCaption=TxtBankUserCaption.Value;
            string vBankUserTel = TxtBankUserTel.Value;
          
            string IPaddress = Request.UserHostAddress;
            int Impact;
            // Placeholders are positional: the values must be added as BankID, BankName,
            // BankUserId, BankUserCaption, BankUserTel, userid, cono, matching the order of the ?
            // marks.
            mymysql = "update t_money_user_info  set BankID = ? , BankName= ?" +
           ", BankUserId= ?, BankUserCaption= ?" +
           ", BankUserTel  = ?" +
                "  where userid = ? and cono = ? ";
            OleDbCommand updateCommand = new OleDbCommand(mymysql, myConnection);
            updateCommand.Parameters.AddWithValue("@BankID", vBank);
            updateCommand.Parameters.AddWithValue("@BankName", vBankName);
            updateCommand.Parameters.AddWithValue("@BankUserId", vBankUserId);
            updateCommand.Parameters.AddWithValue("@BankUserCaption", vBankUserCaption);
            updateCommand.Parameters.AddWithValue("@BankUserTel", vBankUserTel);
            updateCommand.Parameters.AddWithValue("@Userid", Session["UserId"].ToString());
            updateCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            Impact = updateCommand.ExecuteNonQuery();

            // Zero affected rows means this user and company had no row yet, so a new one is
            // inserted. For example, the first save updates 0 rows and then inserts.
            if (Impact < 1)
            {

                // Unlike the update, the insert also records IpAddress and ManageDate; nine values
                // bind positionally in the listed column order.
                mymysql = @"INSERT INTO t_money_user_info " +
                " ( BankID, BankName, BankUserId, BankUserCaption,BankUserTel, " +
                " CoNo, IpAddress, Userid, ManageDate " +
                " ) VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ? ) ";
                OleDbCommand insertCommand = new OleDbCommand(mymysql, myConnection);
                insertCommand.Parameters.AddWithValue("@BankID", vBank);
                insertCommand.Parameters.AddWithValue("@BankName", vBankName);
                insertCommand.Parameters.AddWithValue("@BankUserId", vBankUserId);
                insertCommand.Parameters.AddWithValue("@BankUserCaption", vBankUserCaption);
                insertCommand.Parameters.AddWithValue("@BankUserTel", vBankUserTel);
                insertCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
                insertCommand.Parameters.AddWithValue("@IpAddress", IPaddress);
                insertCommand.Parameters.AddWithValue("@Userid", Session["UserId"].ToString());
                // ManageDate uses DateTime.ToString() without a format, so its text follows the
                // server's current culture.
                insertCommand.Parameters.AddWithValue("@ManageDate", ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString()).ToString());
                Impact = insertCommand.ExecuteNonQuery();
            }

           myConnection.Close();
            // The same confirmation is shown whether the update or the insert ran; the insert's
            // row count is not checked.
            Response.Write("<script>alert('钱包资料修改完成！')</script>");
        }
        catch (OleDbException E1)
        {
            myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ") + " ')</script>");
        }

        catch (Exception E2)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ") + "')</script>");
        }

    }
}
