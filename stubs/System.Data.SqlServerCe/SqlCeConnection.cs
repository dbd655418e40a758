// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. The connection opens the SQLite file named by "Data Source".
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>A connection to a database file, given as "Data Source=&lt;path&gt;;Password=&lt;pwd&gt;".</summary>
    public sealed class SqlCeConnection : DbConnection
    {
        private string _connectionString = "";
        private string _dataSource = "";

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>The open SQLite connection (null while closed).</summary>
        internal SqliteConnection Inner { get; private set; }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                if (Inner != null)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                _connectionString = value ?? "";
                var builder = new DbConnectionStringBuilder { ConnectionString = _connectionString };
                _dataSource = builder.TryGetValue("Data Source", out var path) ? Convert.ToString(path) : "";
                // "Password" is accepted but not used: the SQLite build here has no encryption,
                // so the file is opened without it (SQL CE would decrypt the file with it).
            }
        }

        public override string Database => "";

        public override string DataSource => _dataSource;

        public override string ServerVersion => "4.0 (SQLite " + SqliteConnection.SQLiteVersion + ")";

        public override ConnectionState State => Inner == null ? ConnectionState.Closed : ConnectionState.Open;

        public override void Open()
        {
            if (Inner != null)
                throw new InvalidOperationException("The connection is already open.");
            // SQL CE does not create a database on Open: a missing file is an error.
            if (string.IsNullOrEmpty(_dataSource) || !File.Exists(_dataSource))
                throw new SqlCeException($"The database file cannot be found. Check the path to the database. [ Data Source = {_dataSource} ]", SqlCeException.FileNotFound);

            var builder = new DbConnectionStringBuilder { ["Data Source"] = _dataSource, ["Version"] = 3, ["FailIfMissing"] = true };
            var inner = new SqliteConnection(builder.ConnectionString);
            try
            {
                inner.Open();
            }
            catch (SqliteException ex)
            {
                inner.Dispose();
                throw SqlCeException.From(ex, null);
            }
            Inner = inner;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Inner == null)
                return;
            Inner.Dispose();
            Inner = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public new SqlCeTransaction BeginTransaction() => (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            var inner = OpenInner();
            try
            {
                // SQLite's transactions are serializable whatever level is asked for.
                return new SqlCeTransaction(this, inner.BeginTransaction());
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex, inner);
            }
        }

        public new SqlCeCommand CreateCommand() => new SqlCeCommand { Connection = this };

        protected override DbCommand CreateDbCommand() => CreateCommand();

        /// <summary>The open SQLite connection; a command on a closed connection fails as in ADO.NET.</summary>
        internal SqliteConnection OpenInner()
        {
            if (Inner == null)
                throw new InvalidOperationException("The connection is not open.");
            return Inner;
        }
    }
}
