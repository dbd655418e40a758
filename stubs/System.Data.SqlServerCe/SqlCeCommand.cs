// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. A command is rewritten into SQLite's SQL and run on a SQLite command
// made for that one execution.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; } = "";

        public override int CommandTimeout { get; set; } = 30;

        /// <summary>Always run as Text (the product sends no other kind).</summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection
        {
            get => _connection;
            set => _connection = value;
        }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set => _connection = (SqlCeConnection)value;
        }

        public new SqlCeParameterCollection Parameters => _parameters;

        protected override DbParameterCollection DbParameterCollection => _parameters;

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set => _transaction = (SqlCeTransaction)value;
        }

        public override void Cancel() { }

        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() => new SqlCeParameter();

        public override int ExecuteNonQuery()
        {
            using (var inner = CreateInner())
            {
                try
                {
                    return inner.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw SqlCeException.From(ex, inner.Connection);
                }
            }
        }

        /// <summary>Read through SqlCeDataReader, so the value has the same type as in a reader.</summary>
        public override object ExecuteScalar()
        {
            using (var reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var inner = CreateInner();
            try
            {
                var reader = inner.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
                return new SqlCeDataReader(reader, inner, (behavior & CommandBehavior.CloseConnection) != 0 ? _connection : null);
            }
            catch (SqliteException ex)
            {
                var error = SqlCeException.From(ex, inner.Connection);
                inner.Dispose();
                throw error;
            }
            catch
            {
                inner.Dispose();
                throw;
            }
        }

        /// <summary>
        /// A SQLite command with the translated text and only the parameters whose names occur in
        /// it (a caller may pass one parameter array to every statement of a batch).
        /// </summary>
        private SqliteCommand CreateInner()
        {
            if (_connection == null)
                throw new InvalidOperationException("The command has no connection.");
            var text = SqlTranslator.Translate(CommandText);
            var inner = _connection.OpenInner().CreateCommand();
            inner.CommandText = text;
            inner.CommandTimeout = CommandTimeout;
            if (_transaction != null)
                inner.Transaction = _transaction.Inner;
            foreach (var parameter in _parameters.Items)
            {
                var name = parameter.ParameterName ?? "";
                if (!name.StartsWith("@", StringComparison.Ordinal))
                    name = "@" + name;
                if (!Regex.IsMatch(text, Regex.Escape(name) + @"(?![\w@$#])", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                    continue;
                var bound = inner.CreateParameter();
                bound.ParameterName = name;
                bound.Value = parameter.Value ?? DBNull.Value;
                if (parameter.HasDbType)
                    bound.DbType = parameter.DbType;
                inner.Parameters.Add(bound);
            }
            return inner;
        }
    }
}
