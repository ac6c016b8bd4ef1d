/*
 * Serves a withdrawal page: on first load it checks the login, then fills the bank drop-down, the
 * balance and phone fields, and any saved bank account details over one shared OleDb connection.
 * On submit, CmdOk_Click checks the withdrawal password through UserPwOk, reads the balance again,
 * checks the amount against it and inserts a withdrawal row into T_MoneyOutInSq. ShowBank,
 * ShowInfo and DataShow expect Page_Load to have opened the connection, while CmdOk_Click and
 * UserPwOk open and close it themselves. Errors reach the browser as JavaScript alerts, with
 * single quotes replaced so the message stays inside the alert string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class member_app_WebMoneyManOut : System.Web.UI.Page
{
    /// <summary>
    /// Built anew on every request in Page_Load and shared by every method, so only one of them may
    /// hold it open at a time.
    /// </summary>
    OleDbConnection myConnection;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // Only builds the connection; it is not opened until data is needed.
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());

            SystemItemClass SysItem = new SystemItemClass(Application["TimeZone"].ToString());
            SysItem.SqlConn = Application["MySqlConn"].ToString();
            // When verification fails the method returns before any data is loaded.
            if (!SysItem.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;
            }
            // Fields are filled only on first load, so a postback does not overwrite what the user
            // typed.
            if (!IsPostBack)
            {
                myConnection.Open();
                // ShowBank runs before DataShow because DataShow picks the saved bank by setting
                // LstBank.Value, which needs the items already listed.
                ShowBank();
                ShowInfo();
                // Runs after ShowInfo, so a saved BankUserTel replaces the UserTel that ShowInfo
                // put in the same field.
                DataShow();
                myConnection.Close();
            }

        }

        catch (OleDbException ex)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }
    private void DataShow()
    {

        string MySql = "";

        // Single quotes in the session values are doubled so they stay inside the quoted literals.
        MySql = "SELECT SysId, BankUserId, BankUserCaption,  BankUserTel, IpAddress,ManageId, ManageName, ManageDate, BankID, BankName   " +
                 " FROM t_money_user_info  where CoNo = '" + Session["CoNo"].ToString().Replace("'", "''") +
                 "' and Userid = '" + Session["UserId"].ToString().Replace("'", "''") + "' ";

        DataSet LobjDataSet;
        LobjDataSet = new DataSet();
        ClsDataManage cls = new ClsDataManage(Application["TimeZone"].ToString());
        cls.SetMyConnection = myConnection;
        cls.GetDataSet(this.Page, ref LobjDataSet, MySql, "v_Table");

        int i;

        // If several rows match, each one overwrites the fields and the last row wins; with no
        // rows the fields keep their earlier values.
        for (i = 0; i < LobjDataSet.Tables["v_Table"].Rows.Count; i++)
        {
            DataRow Datach = LobjDataSet.Tables["v_Table"].Rows[i];
            
                LstBank.Value = Datach["BankID"].ToString();
                TxtBankUserId.Value = Datach["BankUserId"].ToString();
                TxtBankUserCaption.Value = Datach["BankUserCaption"].ToString();
                TxtBankUserTel.Value = Datach["BankUserTel"].ToString();

        }

        LobjDataSet.Clear();
        LobjDataSet.Dispose();
    }
    private void ShowBank()
    {
        try
        {
            // OleDb binds the ? placeholders by position, not by the @ names given below.
            OleDbCommand MyCommand = new OleDbCommand("SELECT   BankID, BankName " +
                               " FROM T_MoneyBankCo where CONO = ?   ORDER BY BankID ", myConnection);
            MyCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            OleDbDataReader MyReader = MyCommand.ExecuteReader();
            while (MyReader.Read())
            {
                ListItem Lst = new ListItem();
                Lst.Value = MyReader["BankID"].ToString();
                Lst.Text = MyReader["BankName"].ToString();
                LstBank.Items.Add(Lst);
            }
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
    private void ShowInfo()
    {

        // xynd is returned as xynd minus xyndyy, the same amount CmdOk_Click compares against the
        // withdrawal.
        OleDbCommand MyCommand = new OleDbCommand("SELECT top 1  SysId,UserId,username,CoNo,IpAddress,homeaddress,Province,unpass,  class_id,AdminId, loginDate, xyndDate, endDate,xynd-xyndyy as xynd, UserLevel,D3xynd ,D3UserLevel,P3xynd, P3UserLevel, TmsysUser,D3sysUser,P3sysUser,UserTel  " +
                " From SystemUsers  where UserId= ? and  CoNo = ? ", myConnection);
        MyCommand.Parameters.AddWithValue("@UserId", Session["UserId"].ToString());
        MyCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
        OleDbDataReader MyReader = MyCommand.ExecuteReader();
        while (MyReader.Read())
        {
            TxtMoney.Value = MyReader["xynd"].ToString();
            TxtBankUserTel.Value = MyReader["UserTel"].ToString();
        }
        MyReader.Close();
    }
    protected void CmdOk_Click(object sender, EventArgs e)
    {

        try
        {
            if (!UserPwOk())
            {
                Response.Write("<script>alert('提款密码错误，不能完成提款！')</script>");
                return;
            }
            //提款金额须大于 0 且不超过余额
            decimal ActionMoney = decimal.Parse(TxtMoneyOut.Value);
            // A non-numeric amount makes the parse above throw, and the general catch shows it
            // before any database work.
            myConnection.Open();
            OleDbCommand MoneyCommand = new OleDbCommand("select xynd-xyndyy from SystemUsers where userid = ? and cono = ?", myConnection);
            MoneyCommand.Parameters.AddWithValue("@userid", Session["UserId"].ToString());
            MoneyCommand.Parameters.AddWithValue("@cono", Session["CoNo"].ToString());
            // If no user row matches, ExecuteScalar returns null, Convert gives 0 and every amount
            // fails the check below.
            decimal UserMoney = Convert.ToDecimal(MoneyCommand.ExecuteScalar());
            myConnection.Close();
            // With a balance of 100, an amount of 100 passes, while 0 or 100.01 is rejected.
            if (ActionMoney <= 0 || ActionMoney > UserMoney)
            {
                Response.Write("<script>alert('提款金额错误，不能完成提款！')</script>");
                return;
            }
            string BankId = LstBank.Value;
            // With an empty bank list SelectedIndex is -1 and the indexer throws, which the
            // general catch reports.
            string BankName = LstBank.Items[LstBank.SelectedIndex].Text;
            ClsEncrypt Clsen = new ClsEncrypt();
            string ActionId, MySql;
            string IpAddr;
            IpAddr = Request.UserHostAddress;
            ActionId = Clsen.ActionId();
            // The amount placeholder is written as -?, so the positive amount entered is stored
            // negated, and OutIn is fixed at 1; the parameters below must follow the order of the
            // placeholders.
            MySql = "INSERT INTO T_MoneyOutInSq " +
                        " (ActionId,BankID, BankName, BankUserCaption, BankUserId,CoNo, IpAddress,  ActionMoney,   OutIn, Userid,  ActionDate, BankUserTel  ) " +
                        " VALUES (?, ?, ?, ?, ?, ?, ?, -?, 1, ?, ?, ?) ";
            OleDbCommand MyCommand = new OleDbCommand(MySql, myConnection);
            MyCommand.Parameters.AddWithValue("@ActionId", ActionId);
            MyCommand.Parameters.AddWithValue("@BankID", BankId);
            MyCommand.Parameters.AddWithValue("@BankName", BankName);
            MyCommand.Parameters.AddWithValue("@BankUserCaption", TxtBankUserCaption.Value);
            MyCommand.Parameters.AddWithValue("@BankUserId", TxtBankUserId.Value);
            MyCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            MyCommand.Parameters.AddWithValue("@IpAddress", IpAddr);
            MyCommand.Parameters.AddWithValue("@ActionMoney", ActionMoney);
            MyCommand.Parameters.AddWithValue("@Userid", Session["UserId"].ToString());
            // The date is sent as text in the application's time zone, not as a DateTime.
            MyCommand.Parameters.AddWithValue("@ActionDate", ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
            MyCommand.Parameters.AddWithValue("@BankUserTel", TxtBankUserTel.Value);
            myConnection.Open();
            // The success alert shows only when exactly one row was inserted; otherwise no message
            // appears.
            if (MyCommand.ExecuteNonQuery() == 1)
            {
                Response.Write("<script>alert('提交完成！')</script>");
            }
            myConnection.Close();
        }

        catch (OleDbException ex)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }
    //用户密码验证
    protected bool UserPwOk()
    {
        ClsEncrypt Clsen = new ClsEncrypt();
        string UserId = Session["UserId"].ToString();
        // The user id and the typed password are joined and passed through EncryptToNum, and the
        // result is compared with the stored MoneyPwd.
        string Str = Clsen.EncryptToNum(UserId + TxtPassword.Text, "01234567", "1");

        // Opens the shared connection itself, so callers must call it while the connection is
        // closed, as CmdOk_Click does before its own Open.
        myConnection.Open();
        OleDbCommand MyCommand;
        long CountRow;
        MyCommand = new OleDbCommand("select    Count(userid)  as RecordCount " +
                    "  from SystemUsers where userid = ? and cono = ? and MoneyPwd = ?", myConnection);
        MyCommand.Parameters.AddWithValue("@userid", Session["UserId"].ToString());
        MyCommand.Parameters.AddWithValue("@cono", Session["CoNo"].ToString());
        MyCommand.Parameters.AddWithValue("@MoneyPwd", Str);
        // Any count above zero counts as a match; zero means the id, company and password did not
        // match together.
        CountRow = long.Parse(MyCommand.ExecuteScalar().ToString());
        myConnection.Close();
        if (CountRow == 0)
        {
            return false;
        }
        return true;
    }
}
