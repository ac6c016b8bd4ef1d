/*
 * Finds the newest period row of one game for a company and copies its number, state and open flag
 * into Session keys prefixed by the game type. The caller passes an already open connection. The
 * reader is closed before returning, which frees that connection for the next game.
 */
using System;
using System.Web.UI;
using System.Data.OleDb;

/// <summary>
/// 玩法的当前期数与开盘状态，记录到 Session。
/// </summary>
public class ClsPlayStop
{
    //GameType 为 TM、D3 或 P3，对应 ChipType 0、1、2
    //设置 Session[GameType + "winno"]、[GameType + "WinState"]、[GameType + "Stop"]；开盘下注中返回 "play"，否则返回 "stop"
    public string RefreshSessionStop(Page LPage, string CoNo, string TimeZone, OleDbConnection myConnection, string TableName, string GameType)
    {
        string winno = "0", WinState = "0", PlayStop = "stop";
        OleDbCommand MyCommand = new OleDbCommand("SELECT top 1 tmDateNo, WinState, EndDate FROM " + TableName +
            " WHERE CoNo = ? and ChipType = ? ORDER BY tmDateNo DESC", myConnection);
        MyCommand.Parameters.AddWithValue("@CoNo", CoNo);
        // Array.IndexOf maps TM, D3 and P3 to 0, 1 and 2, and any other text to -1.
        MyCommand.Parameters.AddWithValue("@ChipType", Array.IndexOf(new string[] { "TM", "D3", "P3" }, GameType));
        OleDbDataReader MyReader = MyCommand.ExecuteReader();
        // When no row is found, "0", "0" and "stop" are stored.
        if (MyReader.Read())
        {
            winno = MyReader["tmDateNo"].ToString();
            WinState = MyReader["WinState"].ToString();
            if (WinState == "1" && ClsGetNow.GetNowTimeZone(TimeZone) < DateTime.Parse(MyReader["EndDate"].ToString()))
            {
                PlayStop = "play";
            }
        }
        MyReader.Close();
        LPage.Session[GameType + "winno"] = winno;
        LPage.Session[GameType + "WinState"] = WinState;
        LPage.Session[GameType + "Stop"] = PlayStop;
        return PlayStop;
    }
}
