// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. This turns the SQL CE forms the product uses into SQLite's.
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Rewrites SQL CE text for SQLite. Only these forms are handled:
    /// <list type="bullet">
    /// <item>SELECT @@IDENTITY → SELECT last_insert_rowid()</item>
    /// <item>INT IDENTITY [(seed,step)] [NOT NULL] [PRIMARY KEY] → INTEGER PRIMARY KEY AUTOINCREMENT
    ///   (a separate PRIMARY KEY (col) clause of the same table is dropped; the seed is always 1)</item>
    /// <item>a ROWVERSION column type → BLOB (in CREATE/ALTER TABLE)</item>
    /// <item>SELECT TOP (n) / TOP n … → SELECT … LIMIT n</item>
    /// <item>OFFSET n ROWS FETCH NEXT m ROWS ONLY → LIMIT m OFFSET n</item>
    /// <item>GETDATE() → (datetime('now','localtime'))</item>
    /// </list>
    /// Brackets, "IS NULL", COUNT(*), ORDER BY … ASC and @name parameters are the same in both.
    /// The patterns are immutable and shared; nothing else is static.
    /// </summary>
    internal static class SqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private static readonly Regex Identity = new Regex(@"@@IDENTITY\b", Options);

        private static readonly Regex IdentityColumn = new Regex(
            @"\b(?:INT|INTEGER|BIGINT)\s+(?:NOT\s+NULL\s+)?IDENTITY(?:\s*\(\s*-?\d+\s*,\s*-?\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY)?",
            Options);

        private static readonly Regex TablePrimaryKey = new Regex(
            @",\s*(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\([^)]*\)", Options);

        // A type is the word after a column name; the column may itself be called RowVersion.
        private static readonly Regex RowVersionType = new Regex(@"(?<=[\w\]""]\s+)ROWVERSION\b", Options);

        private static readonly Regex Ddl = new Regex(@"^\s*(?:CREATE|ALTER)\s+TABLE\b", Options);

        private static readonly Regex Top = new Regex(
            @"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*([^)\s]+)\s*\)|(\d+|@\w+))", Options);

        private static readonly Regex OffsetFetch = new Regex(
            @"\bOFFSET\s+(\S+)\s+ROWS?\s+FETCH\s+(?:NEXT|FIRST)\s+(\S+)\s+ROWS?\s+ONLY\b", Options);

        private static readonly Regex GetDate = new Regex(@"\bGETDATE\s*\(\s*\)", Options);

        private static readonly Regex TrailingSemicolon = new Regex(@"\s*;?\s*$");

        internal static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;

            sql = Identity.Replace(sql, "last_insert_rowid()");
            sql = GetDate.Replace(sql, "(datetime('now','localtime'))");

            if (Ddl.IsMatch(sql))
            {
                var withIdentity = IdentityColumn.Replace(sql, "INTEGER PRIMARY KEY AUTOINCREMENT");
                if (withIdentity != sql)
                    withIdentity = TablePrimaryKey.Replace(withIdentity, "");
                sql = RowVersionType.Replace(withIdentity, "BLOB");
            }

            sql = OffsetFetch.Replace(sql, m => $"LIMIT {m.Groups[2].Value} OFFSET {m.Groups[1].Value}");

            var top = Top.Match(sql);
            if (top.Success)
            {
                var count = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                sql = sql.Substring(0, top.Index) + "SELECT" + top.Groups[1].Value + sql.Substring(top.Index + top.Length);
                sql = TrailingSemicolon.Replace(sql, "", 1) + " LIMIT " + count;
            }
            return sql;
        }
    }
}
