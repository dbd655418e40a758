// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): hands every command on to SQLite
// through Mono.Data.Sqlite. The parameters of a command, a plain list.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> _items = new List<SqlCeParameter>();

        internal SqlCeParameterCollection() { }

        internal IEnumerable<SqlCeParameter> Items => _items;

        private static SqlCeParameter Cast(object value) =>
            value as SqlCeParameter ?? throw new InvalidCastException("Only SqlCeParameter objects can be added.");

        public SqlCeParameter Add(SqlCeParameter value) { _items.Add(value); return value; }

        public SqlCeParameter AddWithValue(string parameterName, object value) => Add(new SqlCeParameter(parameterName, value));

        public override int Add(object value) { _items.Add(Cast(value)); return _items.Count - 1; }

        public override void AddRange(Array values) { foreach (var v in values) Add(v); }

        public override void Clear() => _items.Clear();

        public override bool Contains(object value) => value is SqlCeParameter p && _items.Contains(p);

        public override bool Contains(string value) => IndexOf(value) >= 0;

        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);

        public override int Count => _items.Count;

        public override IEnumerator GetEnumerator() => _items.GetEnumerator();

        protected override DbParameter GetParameter(int index) => _items[index];

        protected override DbParameter GetParameter(string parameterName)
        {
            var index = IndexOf(parameterName);
            if (index < 0)
                throw new IndexOutOfRangeException($"The parameter {parameterName} is not in the collection.");
            return _items[index];
        }

        public override int IndexOf(object value) => value is SqlCeParameter p ? _items.IndexOf(p) : -1;

        public override int IndexOf(string parameterName) =>
            _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));

        public override void Insert(int index, object value) => _items.Insert(index, Cast(value));

        public override bool IsFixedSize => false;

        public override bool IsReadOnly => false;

        public override bool IsSynchronized => false;

        public override void Remove(object value) => _items.Remove(Cast(value));

        public override void RemoveAt(int index) => _items.RemoveAt(index);

        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));

        protected override void SetParameter(int index, DbParameter value) => _items[index] = Cast(value);

        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = Cast(value);

        public override object SyncRoot => ((ICollection)_items).SyncRoot;
    }
}
