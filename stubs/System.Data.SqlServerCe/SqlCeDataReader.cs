// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. The reader wraps a SQLite reader and gives values the CLR types SQL CE
// gives for the declared column types.
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader _inner;
        private readonly SqliteCommand _command;
        private readonly SqlCeConnection _closeWithReader;

        internal SqlCeDataReader(SqliteDataReader inner, SqliteCommand command, SqlCeConnection closeWithReader)
        {
            _inner = inner;
            _command = command;
            _closeWithReader = closeWithReader;
        }

        /// <summary>
        /// The CLR type SQL CE reads for a column, or null to keep what Mono.Data.Sqlite gives.
        /// Mono.Data.Sqlite already gives these for BIT, TINYINT, SMALLINT, INT, BIGINT, REAL,
        /// FLOAT, NVARCHAR, DATETIME and BLOB; it differs for INTEGER (the translated identity
        /// column: Int64, SQL CE int) and for COUNT(…) (no declared type: Int64, SQL CE int).
        /// </summary>
        private Type SqlCeType(int ordinal)
        {
            var declared = (_inner.GetDataTypeName(ordinal) ?? "").Trim();
            var paren = declared.IndexOf('(');
            if (paren >= 0)
                declared = declared.Substring(0, paren).Trim();
            switch (declared.ToUpperInvariant())
            {
                case "BIT": return typeof(bool);
                case "TINYINT": return typeof(byte);
                case "SMALLINT": return typeof(short);
                case "INT":
                case "INTEGER": return typeof(int);
                case "BIGINT": return typeof(long);
                case "REAL": return typeof(float);
                case "FLOAT": return typeof(double);
                case "NVARCHAR":
                case "NCHAR":
                case "NTEXT": return typeof(string);
                case "DATETIME": return typeof(DateTime);
                case "ROWVERSION":
                case "BLOB": return typeof(byte[]);
                case "":
                    return _inner.GetName(ordinal).StartsWith("COUNT(", StringComparison.OrdinalIgnoreCase) ? typeof(int) : null;
                default: return null;
            }
        }

        public override object GetValue(int ordinal)
        {
            var value = _inner.GetValue(ordinal);
            if (value == null || value is DBNull)
                return DBNull.Value;
            var type = SqlCeType(ordinal);
            if (type == null || type.IsInstanceOfType(value) || type == typeof(byte[]))
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public override Type GetFieldType(int ordinal) => SqlCeType(ordinal) ?? _inner.GetFieldType(ordinal);

        public override int GetValues(object[] values)
        {
            var count = Math.Min(values.Length, FieldCount);
            for (var i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override object this[int ordinal] => GetValue(ordinal);

        public override object this[string name] => GetValue(GetOrdinal(name));

        public override bool Read()
        {
            try { return _inner.Read(); }
            catch (SqliteException ex) { throw SqlCeException.From(ex, _command.Connection); }
        }

        public override bool NextResult()
        {
            try { return _inner.NextResult(); }
            catch (SqliteException ex) { throw SqlCeException.From(ex, _command.Connection); }
        }

        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override char GetChar(int ordinal) => Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override DateTime GetDateTime(int ordinal) => Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override string GetString(int ordinal) => Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture);

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])GetValue(ordinal);
            if (buffer == null)
                return data.Length;
            var count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            var data = GetString(ordinal);
            if (buffer == null)
                return data.Length;
            var count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;

        public override void Close()
        {
            if (!_inner.IsClosed)
                _inner.Close();
            _command.Dispose();
            _closeWithReader?.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
