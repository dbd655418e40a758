// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. A parameter is plain data until its command runs.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter
    {
        private DbType? _dbType;

        public SqlCeParameter() { }

        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>The type given by the caller; when none is given SQLite binds by the value's type.</summary>
        public override DbType DbType
        {
            get => _dbType ?? DbType.Object;
            set => _dbType = value;
        }

        internal bool HasDbType => _dbType.HasValue;

        public override void ResetDbType() => _dbType = null;

        /// <summary>Only Input is carried out: SQLite has no output parameters.</summary>
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; } = "";

        public override int Size { get; set; }

        public override string SourceColumn { get; set; } = "";

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        /// <summary>null is sent as DBNull.</summary>
        public override object Value { get; set; }
    }
}
