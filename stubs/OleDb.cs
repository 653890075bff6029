// Stand-in for System.Data.OleDb and the Access (Jet) engine, which Mono does not have: only the
// members the program calls, handing on to SQLite through Mono.Data.Sqlite. The database is the file
// named by the connection string's Data Source; where it is missing, Open makes it from Schema.sql
// beside it. Jet's "TOP n" is run as SQLite's "LIMIT n".
namespace System.Data.OleDb
{
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;
    using Mono.Data.Sqlite;

    internal class OleDbConnection
    {
        internal SqliteConnection sqlite;
        private string file;

        public OleDbConnection(string connectionString)
        {
            this.file = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            this.sqlite = new SqliteConnection("Data Source=" + this.file);
        }

        public void Open()
        {
            bool missing = !File.Exists(this.file);
            this.sqlite.Open();
            if (missing)
            {
                string script = Path.Combine(Path.GetDirectoryName(this.file), "Schema.sql");
                new SqliteCommand(File.ReadAllText(script), this.sqlite).ExecuteNonQuery();
            }
        }

        public void Close()
        {
            this.sqlite.Close();
        }
    }

    internal class OleDbCommand : IDisposable
    {
        private SqliteCommand sqlite;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            Match top = Regex.Match(commandText, @"\bTOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                commandText = commandText.Remove(top.Index, top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            this.sqlite = new SqliteCommand(commandText, connection.sqlite);
        }

        // SQLite binds parameters that its SQL does not name to the "?" marks in order, as OLE DB does.
        public SqliteParameterCollection Parameters
        {
            get { return this.sqlite.Parameters; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(this.sqlite.ExecuteReader());
        }

        public int ExecuteNonQuery()
        {
            return this.sqlite.ExecuteNonQuery();
        }

        public void Dispose()
        {
            this.sqlite.Dispose();
        }
    }

    internal class OleDbDataReader
    {
        private SqliteDataReader sqlite;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.sqlite = reader;
        }

        public object this[string name]
        {
            get { return this.sqlite[name]; }
        }

        public bool Read()
        {
            return this.sqlite.Read();
        }

        public void Close()
        {
            this.sqlite.Close();
        }
    }

    internal class OleDbDataAdapter
    {
        private string selectCommandText;
        private OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            this.selectCommandText = selectCommandText;
            this.connection = connection;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            this.connection.Open();
            int rows = new SqliteDataAdapter(this.selectCommandText, this.connection.sqlite).Fill(dataSet, srcTable);
            this.connection.Close();
            return rows;
        }
    }
}
