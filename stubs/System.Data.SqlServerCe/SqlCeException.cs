// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. This is the error every SQLite failure surfaces as.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// The error of the SQL CE stand-in. Its full name is checked by the client
    /// (fault detail type "System.Data.SqlServerCe.SqlCeException").
    /// </summary>
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        /// <summary>SQL CE: "The database file cannot be found."</summary>
        internal const int FileNotFound = 25046;
        /// <summary>SQL CE: "A duplicate value cannot be inserted into a unique index."</summary>
        internal const int DuplicateValue = 25016;
        /// <summary>SQL CE's HRESULT for its errors (E_FAIL), given out as ErrorCode.</summary>
        private const int SqlCeHResult = -2147467259;

        internal SqlCeException(string message, int nativeError, Exception innerException = null)
            : base(message, innerException)
        {
            NativeError = nativeError;
            HResult = SqlCeHResult;
        }

        /// <summary>SQL CE's error number (25016 for a unique index violation); for other SQLite
        /// errors the SQLite primary result code.</summary>
        public int NativeError { get; }

        private static readonly Regex UniqueFailed = new Regex(@"UNIQUE constraint failed: (.+)$", RegexOptions.Multiline);

        /// <summary>Turns a SQLite error into SQL CE's form; <paramref name="connection"/> (open) is
        /// used to look up the name of a violated unique index.</summary>
        internal static SqlCeException From(SqliteException ex, SqliteConnection connection)
        {
            // Mono's message is "<general text>\r\n<SQLite's own message>": keep SQLite's message.
            var lines = ex.Message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var sqliteMessage = lines.Length > 0 ? lines[lines.Length - 1] : ex.Message;

            var unique = UniqueFailed.Match(sqliteMessage);
            if (ex.ErrorCode == SQLiteErrorCode.Constraint && unique.Success)
            {
                string table, constraint;
                FindUniqueIndex(unique.Groups[1].Value.Trim(), connection, out table, out constraint);
                var message = $"A duplicate value cannot be inserted into a unique index. [ Table name = {table},Constraint name = {constraint} ]";
                return new SqlCeException(message, DuplicateValue, ex);
            }
            return new SqlCeException(sqliteMessage, (int)ex.ErrorCode, ex);
        }

        /// <summary>
        /// SQLite names the columns ("T.a, T.b") or an index ("index 'name'"), not the constraint:
        /// find the unique index over exactly those columns. An index SQLite made itself for a
        /// "CONSTRAINT name UNIQUE (…)" clause is named from the table's CREATE text; a violation
        /// with no index at all is of an INTEGER PRIMARY KEY.
        /// </summary>
        private static void FindUniqueIndex(string failed, SqliteConnection connection, out string table, out string constraint)
        {
            table = "";
            var indexMatch = Regex.Match(failed, @"^index '(.+)'$");
            if (indexMatch.Success)
            {
                constraint = indexMatch.Groups[1].Value;
                return;
            }

            var columns = new System.Collections.Generic.List<string>();
            foreach (var part in failed.Split(','))
            {
                var item = part.Trim();
                var dot = item.IndexOf('.');
                table = item.Substring(0, dot);
                columns.Add(item.Substring(dot + 1));
            }
            constraint = "PK_" + table;
            if (connection == null || connection.State != ConnectionState.Open)
                return;
            try
            {
                // index_list: seq, name, unique, origin ("pk" for a PRIMARY KEY), partial.
                foreach (var index in Query(connection, $"PRAGMA index_list([{table}])", 1, 2, 3))
                {
                    if (index[1] != "1")
                        continue; // not unique
                    var indexColumns = new System.Collections.Generic.List<string>();
                    foreach (var col in Query(connection, $"PRAGMA index_info([{index[0]}])", 2))
                        indexColumns.Add(col[0]);
                    if (!SameColumns(indexColumns, columns))
                        continue;
                    constraint = index[0];
                    if (constraint.StartsWith("sqlite_autoindex_", StringComparison.Ordinal))
                        constraint = NamedConstraint(connection, table, columns) ?? (index[2] == "pk" ? "PK_" + table : constraint);
                    return;
                }
            }
            catch (SqliteException)
            {
                // The name is only for the message: keep the fallback.
            }
        }

        private static string NamedConstraint(SqliteConnection connection, string table, System.Collections.Generic.List<string> columns)
        {
            string sql = null;
            foreach (var row in Query(connection, $"SELECT sql FROM sqlite_master WHERE type = 'table' AND name = '{table.Replace("'", "''")}'", 0))
                sql = row[0];
            if (sql == null)
                return null;
            foreach (Match m in Regex.Matches(sql, @"CONSTRAINT\s+\[?(\w+)\]?\s+(?:UNIQUE|PRIMARY\s+KEY)\s*\(([^)]*)\)", RegexOptions.IgnoreCase))
            {
                var named = new System.Collections.Generic.List<string>();
                foreach (var c in m.Groups[2].Value.Split(','))
                    named.Add(Regex.Replace(c, @"\s+(ASC|DESC)\s*$", "", RegexOptions.IgnoreCase).Trim().Trim('[', ']', '"'));
                if (SameColumns(named, columns))
                    return m.Groups[1].Value;
            }
            return null;
        }

        private static bool SameColumns(System.Collections.Generic.List<string> a, System.Collections.Generic.List<string> b)
        {
            if (a.Count != b.Count)
                return false;
            foreach (var x in a)
                if (!b.Exists(y => string.Equals(x, y, StringComparison.OrdinalIgnoreCase)))
                    return false;
            return true;
        }

        private static System.Collections.Generic.List<string[]> Query(SqliteConnection connection, string sql, params int[] columns)
        {
            var rows = new System.Collections.Generic.List<string[]>();
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new string[columns.Length];
                        for (var i = 0; i < columns.Length; i++)
                            row[i] = Convert.ToString(reader.GetValue(columns[i]));
                        rows.Add(row);
                    }
            }
            return rows;
        }
    }
}
