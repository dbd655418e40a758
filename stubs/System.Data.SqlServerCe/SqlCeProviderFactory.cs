// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. Only the members the product calls are here.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>The provider factory handed to Lorrenia.Data.DB.DbDataProvider.</summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        /// <summary>The one instance; it holds no state, so it is shared by every thread.</summary>
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        private SqlCeProviderFactory() { }

        public override DbConnection CreateConnection() => new SqlCeConnection();

        public override DbCommand CreateCommand() => new SqlCeCommand();

        public override DbParameter CreateParameter() => new SqlCeParameter();
    }
}
