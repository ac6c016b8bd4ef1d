/*
 * Handles the login button. The user id and password are turned into digits by ClsEncrypt and
 * matched, together with the company number and user id, against SystemUsers joined to
 * SystemCompany. On a match, the Session gets the user, the company and its name. ClsPlayStop then
 * fills each game's period state through the same open connection, and the browser goes to
 * WebMoneyManIn.aspx. Otherwise, or on any exception, an alert script is written instead.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

/// <summary>
/// 会员登录：公司编号、会员帐号与密码。
/// </summary>
public class member_app_Login : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox TxtCoNo;
    protected System.Web.UI.WebControls.TextBox TxtUserId;
    protected System.Web.UI.WebControls.TextBox TxtPassword;

    protected void CmdOk_Click(object sender, System.EventArgs e)
    {
        try
        {
            OleDbConnection myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            ClsEncrypt EncryObj = new ClsEncrypt();
            // The user id is put in front of the password, so the same password gives different
            // digits for different users.
            string unpass = EncryObj.EncryptToNum(TxtUserId.Text + TxtPassword.Text, "01234567", "1");
            OleDbCommand MyCommand = new OleDbCommand("select c.coName from SystemUsers u, SystemCompany c " +
                " where c.CoNo = u.CoNo and u.CoNo = ? and u.UserId = ? and u.unpass = ?", myConnection);
            MyCommand.Parameters.AddWithValue("@CoNo", TxtCoNo.Text);
            MyCommand.Parameters.AddWithValue("@UserId", TxtUserId.Text);
            MyCommand.Parameters.AddWithValue("@unpass", unpass);
            myConnection.Open();
            // ExecuteScalar gives null when no row matches, and that is how a wrong login is told
            // apart.
            object coName = MyCommand.ExecuteScalar();
            if (coName == null)
            {
                myConnection.Close();
                Response.Write("<script>alert('公司编号、帐号或密码错误！')</script>");
                return;
            }
            Session["UserId"] = TxtUserId.Text;
            Session["CoNo"] = TxtCoNo.Text;
            Session["coName"] = coName.ToString();

            //记录各玩法的当前期数与开盘状态
            ClsPlayStop LPlayStop = new ClsPlayStop();
            foreach (string LGameType in new string[] { "TM", "D3", "P3" })
            {
                LPlayStop.RefreshSessionStop(this.Page, TxtCoNo.Text, Application["TimeZone"].ToString(), myConnection, "tmwinend", LGameType);
            }
            myConnection.Close();
            Response.Redirect("WebMoneyManIn.aspx", false);
        }
        catch (OleDbException ex)
        {
            // Single quotes are replaced so that the message cannot end the alert's JavaScript
            // string early.
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ") + " ')</script>");
        }
        catch (Exception ex)
        {
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ") + "')</script>");
        }
    }
}
