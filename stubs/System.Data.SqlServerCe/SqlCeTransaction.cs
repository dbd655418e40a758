// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. A transaction wraps a SQLite transaction.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection _connection;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; }

        protected override DbConnection DbConnection => _connection;

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        public override void Commit()
        {
            try { Inner.Commit(); }
            catch (SqliteException ex) { throw SqlCeException.From(ex, _connection.Inner); }
        }

        public override void Rollback()
        {
            try { Inner.Rollback(); }
            catch (SqliteException ex) { throw SqlCeException.From(ex, _connection.Inner); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
