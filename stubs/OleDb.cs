// Stand-in for the OLE DB provider (Mono's System.Data.OleDb throws "OleDb is not implemented"):
// only the members the site calls, each handed on to Mono.Data.Sqlite.
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// The real OleDbException is sealed and has no public constructor, while this stub lets code
    /// build one from a SQLite error message.
    /// </summary>
    public class OleDbException : Exception
    {
        public OleDbException(string message) : base(message) { }
    }

    // format(date, 'yyyy-MM-dd') as the Access SQL function of that name.
    [SqliteFunction(Name = "format", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class OleDbFormatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            return DateTime.Parse(args[0].ToString()).ToString(args[1].ToString());
        }
    }

    public class OleDbConnection
    {
        internal SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(OleDbFormatFunction));
        }

        public OleDbConnection(string connectionString)
        {
            Sqlite = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            try { Sqlite.Open(); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class OleDbCommand
    {
        internal SqliteCommand Sqlite;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            // Access's "SELECT top N ..." is SQLite's "SELECT ... LIMIT N".
            Match top = Regex.Match(commandText, @"^\s*select\s+top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // The real OleDbCommand passes its text to the provider unchanged, but this stub moves
            // a leading top N to a trailing LIMIT N, so "SELECT top 1 a FROM t ORDER BY a DESC"
            // becomes "SELECT a FROM t ORDER BY a DESC LIMIT 1".
            if (top.Success)
            {
                commandText = "SELECT " + top.Groups[2].Value + " LIMIT " + top.Groups[1].Value;
            }
            Sqlite = new SqliteCommand(commandText, connection.Sqlite);
        }

        // "?" marks bind in order to the parameters, whatever their names.
        public SqliteParameterCollection Parameters
        {
            get { return Sqlite.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            try { return Sqlite.ExecuteNonQuery(); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }

        public object ExecuteScalar()
        {
            try { return Sqlite.ExecuteScalar(); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }

        public OleDbDataReader ExecuteReader()
        {
            try { return new OleDbDataReader(Sqlite.ExecuteReader()); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader Sqlite;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            Sqlite = reader;
        }

        public object this[string name]
        {
            get { return Sqlite[name]; }
        }

        public bool Read()
        {
            try { return Sqlite.Read(); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, connection);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Fill(dataSet, 0, 0, srcTable);
        }

        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            try { return new SqliteDataAdapter(SelectCommand.Sqlite).Fill(dataSet, startRecord, maxRecords, srcTable); }
            catch (SqliteException ex) { throw new OleDbException(ex.Message); }
        }
    }
}
