/*
 * Lets a logged-in user submit a money request against the card named by the CardID query value.
 * On the first load it fills the card name from T_MoneyCardCo, and the balance and phone from
 * SystemUsers. On submit it inserts one row into T_MoneyOutInSq. The connection field is created
 * in every Page_Load and is opened only around the two read helpers, which expect it to be open
 * already; the click handler opens the same field again. Every error reaches the browser as an
 * alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Data.OleDb;
public partial class member_app_WebMoneyManInOk : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in each Page_Load and shared by ShowBank, ShowInfo and CmdOk_Click within the
    /// same request.
    /// </summary>
    OleDbConnection myConnection;  
    protected void Page_Load(object sender, EventArgs e)
    {

        try
        {
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            SystemItemClass m_SystemItemClass = new SystemItemClass(Application["TimeZone"].ToString());
            m_SystemItemClass.SqlConn = Application["MySqlConn"].ToString();

            // If verification fails, loading stops here; what else happens on failure is decided
            // inside SystemItemClass.
            if (!m_SystemItemClass.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;

            }
            // The fields are filled only on the first GET, so values posted back by the form are
            // not overwritten by database values.
            if (!Page.IsPostBack)
            {
                myConnection.Open();
                ShowBank();
                ShowInfo();
                myConnection.Close();
            }

        }
        catch (OleDbException E1)
        {
            if (myConnection != null) myConnection.Close();
            // Single quotes in the message become spaces so they cannot end the JavaScript string
            // literal early.
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception E2)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ") + "')</script>");
        }

    }

    protected void CmdOk_Click(object sender, EventArgs e)
    {

        try
        {
            ClsEncrypt Clsen = new ClsEncrypt();
            string ActionId = Clsen.ActionId();
 
            DateTime now = ClsGetNow.GetNowTimeZone(Application["TimeZone"].ToString());
            // A fixed 24-hour text form is stored, e.g. 2:05:09 PM becomes "yyyy-MM-dd 14:05:09".
            string DateNow = now.ToString("yyyy-MM-dd HH:mm:ss");
            string IPaddress = Request.UserHostAddress;

            string mymysql = "";
           // OleDb placeholders are positional, so the parameter names below are ignored and
           // values bind in the order they are added. OutIn is the literal 0, which leaves nine
           // placeholders, and the nine AddWithValue calls must keep the column order.
           mymysql = @"INSERT INTO T_MoneyOutInSq " +
              " (ActionId,BankID, BankName, CoNo, IpAddress,  ActionMoney,   OutIn, Userid,  ActionDate ,BankUserTel " +
              " ) VALUES (?, ?, ?, ?, ?, ?, 0, ?, ?, ?) ";

            myConnection.Open();
            OleDbCommand dataCommand = new OleDbCommand(mymysql, myConnection);
            dataCommand.Parameters.AddWithValue("@ActionId", ActionId);
            dataCommand.Parameters.AddWithValue("@BankID", Request.QueryString["CardID"].ToString());
            dataCommand.Parameters.AddWithValue("@BankName", TxtBankUserCaption.Value);
            dataCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            dataCommand.Parameters.AddWithValue("@IpAddress", IPaddress);
            // The amount goes in as the raw text of the input box; any numeric conversion happens
            // in the database.
            dataCommand.Parameters.AddWithValue("@ActionMoney", TxtMoneyOut.Value);
            dataCommand.Parameters.AddWithValue("@Userid", Session["UserId"].ToString());
            dataCommand.Parameters.AddWithValue("@ActionDate", DateNow);
            dataCommand.Parameters.AddWithValue("@BankUserTel", TxtBankUserTel.Value);
            int impact = dataCommand.ExecuteNonQuery();
            // The confirmation appears only when exactly one row was inserted; any other count
            // shows nothing.
            if (impact == 1)
            {
                Response.Write("<script>alert('提交完成！')</script>");
            }
            myConnection.Close();
        }
        catch (OleDbException E1)
        {
            myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + E1.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
        }
        catch (Exception E2)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('错误信息！ " + E2.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
        }
    }
    private void ShowBank()
    {
        try
        {
            // Looks up the card name for the session's company and the CardID from the query
            // string. A missing CardID makes ToString throw, and the general catch below reports
            // it.
            OleDbCommand myReadCommand = new OleDbCommand("SELECT   CardName  " +
            "FROM T_MoneyCardCo WHERE CONO = ? AND CardID = ?  ", myConnection);
            myReadCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            myReadCommand.Parameters.AddWithValue("@CardID", Request.QueryString["CardID"].ToString());
            OleDbDataReader myReadDataReader = myReadCommand.ExecuteReader();
            // If several rows match, the last one read wins; if none match, the field keeps its
            // existing value.
            while (myReadDataReader.Read())
            {
                TxtBankUserCaption .Value = myReadDataReader["CardName"].ToString();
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

    /// <summary>
    /// This method has no try/catch of its own, so its exceptions reach Page_Load's handlers, which
    /// close the connection.
    /// </summary>
    private void ShowInfo()
    {

        // TOP 1 limits the result to one user row, and xynd comes back as xynd minus xyndyy. For
        // example, 500 and 120 give 380, which is shown as the available money.
        OleDbCommand myReadCommand = new OleDbCommand("SELECT top 1  SysId,UserId,username,CoNo,IpAddress,homeaddress,Province,unpass, " +

          "  class_id,AdminId, loginDate, xyndDate, endDate,xynd-xyndyy as xynd, UserLevel,D3xynd ,D3UserLevel,P3xynd, P3UserLevel, " +
          " TmsysUser,D3sysUser,P3sysUser,UserTel  " +
          "From SystemUsers  where UserId= '" + Session["UserId"].ToString() + "' and  CoNo = '" + Session["CoNo"].ToString() + "' ", myConnection);
        OleDbDataReader myReadDataReader = myReadCommand.ExecuteReader();

        while (myReadDataReader.Read())
        {
            TxtMoney.Value = myReadDataReader["xynd"].ToString();
            TxtBankUserTel.Value = myReadDataReader["UserTel"].ToString();
           
        }
        myReadDataReader.Close();
         
    }

 

}
