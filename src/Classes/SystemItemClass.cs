/*
 * Checks that the Session's UserId and CoNo match a row in SystemUsers, using a connection of its
 * own built from SqlConn for the one count query. SqlConn must be set before the check runs.
 */
using System;
using System.Web.UI;
using System.Data.OleDb;

/// <summary>
/// 会员登录状态的检查。
/// </summary>
public class SystemItemClass
{
    public string SqlConn;

    public SystemItemClass(string LTimeZone)
    {
    }

    //Session 中的 UserId 与 CoNo 是 SystemUsers 中的会员时返回 true，否则转到 LogoutUrl 并返回 false
    public bool User_Login_Verification(Page LPage, string LogoutUrl)
    {
        long CountRow = 0;
        if (LPage.Session["UserId"] != null && LPage.Session["CoNo"] != null)
        {
            OleDbConnection myConnection = new OleDbConnection(SqlConn);
            OleDbCommand MyCommand = new OleDbCommand("select Count(userid) as RecordCount from SystemUsers where userid = ? and cono = ?", myConnection);
            MyCommand.Parameters.AddWithValue("@userid", LPage.Session["UserId"].ToString());
            MyCommand.Parameters.AddWithValue("@cono", LPage.Session["CoNo"].ToString());
            myConnection.Open();
            CountRow = long.Parse(MyCommand.ExecuteScalar().ToString());
            myConnection.Close();
        }
        // A missing Session value leaves CountRow at 0, so it takes the same redirect as an
        // unknown user.
        if (CountRow == 0)
        {
            // Passing false keeps the response from ending here, so the caller must act on the
            // false return itself.
            LPage.Response.Redirect(LogoutUrl, false);
            return false;
        }
        return true;
    }
}
