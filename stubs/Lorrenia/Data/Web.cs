// Stand-in for the maker's data library (Lorrenia.Data.Web): the rows a service sends back for a
// query, read through IDataReader, and a database error rebuilt on the client.
using System;
using System.Data;

namespace Lorrenia.Data.Web
{
    public interface IDataTableDTO
    {
        string[] FieldNames { get; set; }
        object[][] Records { get; set; }
    }

    /// <summary>
    /// A forward-only reader over the rows of a data table DTO. Times arrive in UTC (JSON) and are
    /// read as local times.
    /// </summary>
    public class WebDataReader : IDataReader
    {
        private readonly IDataTableDTO _Table;
        private int _Row = -1;

        public WebDataReader(IDataTableDTO table)
        {
            this._Table = table;
        }

        private object[] Current => this._Table.Records[this._Row];

        public int FieldCount => this._Table.FieldNames?.Length ?? 0;
        public bool IsClosed { get; private set; }
        public int Depth => 0;
        public int RecordsAffected => -1;
        public object this[int i] => this.GetValue(i);
        public object this[string name] => this.GetValue(this.GetOrdinal(name));

        public bool Read()
        {
            if (this._Table.Records == null || this._Row + 1 >= this._Table.Records.Length)
                return false;
            this._Row++;
            return true;
        }

        public bool NextResult() => false;
        public void Close() => this.IsClosed = true;
        public void Dispose() => this.Close();
        public DataTable GetSchemaTable() => throw new NotSupportedException();

        public string GetName(int i) => this._Table.FieldNames[i];
        public int GetOrdinal(string name) => Array.FindIndex(this._Table.FieldNames, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));

        public object GetValue(int i)
        {
            object value = this.Current[i];
            if (value == null)
                return DBNull.Value;
            if (value is DateTime time && time.Kind == DateTimeKind.Utc)
                return time.ToLocalTime();
            return value;
        }

        public int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, this.FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = this.GetValue(i);
            return count;
        }

        public bool IsDBNull(int i) => this.GetValue(i) is DBNull;
        public Type GetFieldType(int i) => this.Current[i]?.GetType() ?? typeof(object);
        public string GetDataTypeName(int i) => this.GetFieldType(i).Name;
        public bool GetBoolean(int i) => Convert.ToBoolean(this.GetValue(i));
        public byte GetByte(int i) => Convert.ToByte(this.GetValue(i));
        public char GetChar(int i) => Convert.ToChar(this.GetValue(i));
        public DateTime GetDateTime(int i) => Convert.ToDateTime(this.GetValue(i));
        public decimal GetDecimal(int i) => Convert.ToDecimal(this.GetValue(i));
        public double GetDouble(int i) => Convert.ToDouble(this.GetValue(i));
        public float GetFloat(int i) => Convert.ToSingle(this.GetValue(i));
        public Guid GetGuid(int i) => new Guid(this.GetString(i));
        public short GetInt16(int i) => Convert.ToInt16(this.GetValue(i));
        public int GetInt32(int i) => Convert.ToInt32(this.GetValue(i));
        public long GetInt64(int i) => Convert.ToInt64(this.GetValue(i));
        public string GetString(int i) => Convert.ToString(this.GetValue(i));
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => throw new NotSupportedException();
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => throw new NotSupportedException();
        public IDataReader GetData(int i) => throw new NotSupportedException();
    }

    /// <summary>
    /// A database error that came back from the service; LastError is its error number.
    /// </summary>
    public class DBException : Exception
    {
        private readonly string _StackTrace;

        public DBException(string message, int lastError, string stackTrace) : base(message)
        {
            this.LastError = lastError;
            this._StackTrace = stackTrace;
        }

        public int LastError { get; }
        public override string StackTrace => this._StackTrace;
    }
}
