/*
 * Changes the logged-in user's money password. Page_Load only checks the login. CmdOk_Click
 * encrypts the old and new entries, then a single UPDATE both checks the old password and stores
 * the new one, and the affected-row count decides which message the user sees.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

/// <summary>
/// 资金密码的修改。
/// </summary>
public class member_app_WebMoneyManPW : System.Web.UI.Page
{
    private OleDbConnection myConnection;
    protected member_app_WebMoneyManToolMenu WebMoneyManToolMenu2;

    protected System.Web.UI.WebControls.TextBox TxtPassword;
    protected System.Web.UI.WebControls.TextBox TxtPasswordNew;
    protected System.Web.UI.WebControls.TextBox TxtPasswordNewly;
    protected System.Web.UI.WebControls.Button CmdOk;

    protected System.Web.UI.HtmlControls.HtmlTable TableA;
    protected System.Web.UI.HtmlControls.HtmlForm Form1;
    protected member_app_Web_PageFootCont WebPageFoot1;


    protected void Page_Load(object sender, System.EventArgs e)
    {
        try
        {

            //检查用户是否已经登陆
            SystemItemClass SysItem = new SystemItemClass(Application["TimeZone"].ToString());
            SysItem.SqlConn = Application["MySqlConn"].ToString();
            if (!SysItem.User_Login_Verification(this.Page, Application["UserLogoutUrl"].ToString()))
            {
                return;
            }
        }

        catch (System.Data.OleDb.OleDbException ex)
        {
            if (myConnection != null) myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {

            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }

    /// <summary>
    /// Creates and opens its own connection for this click, and closes it on both the success and
    /// the error paths.
    /// </summary>
    protected void CmdOk_Click(object sender, System.EventArgs e)
    {
        try
        {
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            string usid = Session["UserId"].ToString();
            ClsEncrypt EncryObj = new ClsEncrypt();
            // The old and new entries are encrypted the same way, each prefixed with the user id,
            // so the old one can be compared with the stored value inside the WHERE clause.
            string NewPassword = EncryObj.EncryptToNum(usid + TxtPasswordNew.Text, "01234567", "1");
            string password = EncryObj.EncryptToNum(usid + TxtPassword.Text, "01234567", "1");
            myConnection.Open();
            ClsDataManage MycomClass = new ClsDataManage(Application["TimeZone"].ToString());
            MycomClass.SetMyConnection = myConnection;
            string MySql;
            int MyResult;
            // The row changes only when user and company match and the stored value is either the
            // encrypted old password or empty. A user with no money password yet can therefore set
            // one whatever they type as the old password.
            MySql = "update SystemUsers  set MoneyPwd ='" + NewPassword + "'  where userid = '" + Session["UserId"].ToString() + "' and cono = '" + Session["CoNo"].ToString() + "' and (MoneyPwd = '" + password + "' or MoneyPwd = '')";
            MyResult = MycomClass.ExecuteDataUpdate(this.Page, MySql);
            // Zero affected rows means nothing matched, which is reported as a wrong old password;
            // one or more counts as success.
            if (MyResult >= 1)
            {
                Response.Write("<script>alert('密码修改完成！')</script>");
            }
            else
            {
                Response.Write("<script>alert('原密码错误，不能修改！')</script>");
            }

            myConnection.Close();
        }

        catch (System.Data.OleDb.OleDbException ex)
        {
            myConnection.Close();
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {
            if (myConnection != null) myConnection.Close();

            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }
}
