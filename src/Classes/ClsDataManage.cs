/*
 * Runs SQL over one OleDb connection that the caller must hand in through SetMyConnection before
 * any other call. Query text can fill a DataSet, either whole or as one page, a count query gives
 * a record total, and other statements run as updates. No method here opens or closes the
 * connection, so its lifetime stays with the caller.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Data.OleDb;

/// <summary>
/// 数据集的读取、分页、记录数与更新，使用已打开的连接。
/// </summary>
public class ClsDataManage
{
    private OleDbConnection myConnection;

    public ClsDataManage(string LTimeZone)
    {
    }

    public OleDbConnection SetMyConnection
    {
        set { myConnection = value; }
    }

    public void GetDataSet(Page LPage, ref DataSet LDataSet, string MySql, string TableName)
    {
        new OleDbDataAdapter(MySql, myConnection).Fill(LDataSet, TableName);
    }

    public void GetDataSet(ref DataSet LDataSet, string MySql)
    {
        new OleDbDataAdapter(MySql, myConnection).Fill(LDataSet, "Table");
    }

    //只取从第 StartRecord 条起的 RecordCount 条记录（一页）
    public void GetDataSetList(ref DataSet LDataSet, string MySql, long StartRecord, long RecordCount)
    {
        // StartRecord is zero-based, so StartRecord 20 with RecordCount 10 fills rows 21 to 30
        // into table "Table".
        new OleDbDataAdapter(MySql, myConnection).Fill(LDataSet, (int)StartRecord, (int)RecordCount, "Table");
    }

    //TableName 如 "v_Table as t "，MyWhere 如 "where ..."
    public long GetRecordCount(Page LPage, string TableName, string MyWhere)
    {
        OleDbCommand MyCommand = new OleDbCommand("select count(*) from " + TableName + " " + MyWhere, myConnection);
        return long.Parse(MyCommand.ExecuteScalar().ToString());
    }

    //返回更新的记录数
    public int ExecuteDataUpdate(Page LPage, string MySql)
    {
        return new OleDbCommand(MySql, myConnection).ExecuteNonQuery();
    }
}
