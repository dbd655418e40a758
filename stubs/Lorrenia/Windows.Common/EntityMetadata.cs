// Stand-in for the maker's ORM (Lorrenia.Windows.Common): what the ORM knows of an entity class,
// read once from its attributes, and the SQL it runs for that class.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Lorrenia.Data;
using Lorrenia.Data.Common;

namespace Lorrenia.Windows.Common
{
    /// <summary>
    /// One mapped column of an entity class.
    /// </summary>
    public class ColumnInfo
    {
        public string Name { get; internal set; }
        public PropertyInfo Property { get; internal set; }
        /// <summary>The backing field "_Name", set while loading so no change is raised.</summary>
        public FieldInfo Field { get; internal set; }
        public bool IsPrime { get; internal set; }
        public bool IsRowVersion { get; internal set; }

        internal object GetValue(object entity) => this.Field != null ? this.Field.GetValue(entity) : this.Property.GetValue(entity);

        internal void SetValue(object entity, object value)
        {
            object converted = HValue.ConvertTo(value, this.Property.PropertyType);
            if (this.Field != null)
                this.Field.SetValue(entity, converted);
            else
                this.Property.SetValue(entity, converted);
        }
    }

    public class EntityMetadata
    {
        /// <summary>
        /// Filled the first time an entity of a type is constructed.
        /// </summary>
        public static IDictionary<Type, EntityMetadata> Metadatas { get; } = new ConcurrentDictionary<Type, EntityMetadata>();

        internal static EntityMetadata Of(Type type)
        {
            EntityMetadata metadata;
            if (!Metadatas.TryGetValue(type, out metadata))
            {
                metadata = new EntityMetadata(type);
                ((ConcurrentDictionary<Type, EntityMetadata>)Metadatas).TryAdd(type, metadata);
                metadata = Metadatas[type];
            }
            return metadata;
        }

        private EntityMetadata(Type type)
        {
            this.EntityType = type;
            this.Table = type.GetCustomAttribute<DatabaseTableAttribute>(true) ?? new DatabaseTableAttribute();
            this.TableName = this.Table.TableName
                ?? (type.Name.EndsWith("Entity") && type.Name.Length > 6 ? type.Name.Substring(0, type.Name.Length - 6) : type.Name);
            this.Constraints = type.GetCustomAttributes<DBConstraintAttribute>(true).ToList();

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.DeclaringType != type && type.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null)
                    continue;
                PrimeFieldAttribute prime = property.GetCustomAttribute<PrimeFieldAttribute>();
                bool rowVersion = property.IsDefined(typeof(RowVersionFieldAttribute));
                if (prime != null || rowVersion || property.IsDefined(typeof(PlainFieldAttribute))
                    || property.IsDefined(typeof(PlainEnumFieldAttribute)) || property.IsDefined(typeof(ForeignKeyFieldAttribute)))
                {
                    ColumnInfo column = new ColumnInfo
                    {
                        Name = property.Name,
                        Property = property,
                        Field = FindBackingField(type, property.Name),
                        IsPrime = prime != null,
                        IsRowVersion = rowVersion,
                    };
                    this.Columns.Add(column);
                    if (prime != null)
                    {
                        this.Prime = column;
                        this.PrimeIsIdentity = prime.PrimeFieldMode == EPrimeFieldMode.Identity;
                    }
                }
                AggregatedCollectionAttribute aggregated = property.GetCustomAttribute<AggregatedCollectionAttribute>();
                if (aggregated != null)
                    this.AggregatedCollectionInfos.Add(new Tuple<AggregatedCollectionAttribute, PropertyInfo>(aggregated, property));
                AssociatedEntityAttribute associated = property.GetCustomAttribute<AssociatedEntityAttribute>();
                if (associated != null)
                    this.AssociatedEntityInfos.Add(new Tuple<AssociatedEntityAttribute, PropertyInfo>(associated, property));
            }
        }

        private static FieldInfo FindBackingField(Type type, string propertyName)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo field = t.GetField("_" + propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null && field.IsDefined(typeof(PropertyFieldAttribute)))
                    return field;
            }
            return null;
        }

        public Type EntityType { get; }
        public DatabaseTableAttribute Table { get; }
        public string TableName { get; }
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();
        public ColumnInfo Prime { get; private set; }
        public bool PrimeIsIdentity { get; private set; }
        public List<Tuple<AggregatedCollectionAttribute, PropertyInfo>> AggregatedCollectionInfos { get; } = new List<Tuple<AggregatedCollectionAttribute, PropertyInfo>>();
        public List<Tuple<AssociatedEntityAttribute, PropertyInfo>> AssociatedEntityInfos { get; } = new List<Tuple<AssociatedEntityAttribute, PropertyInfo>>();
        public List<DBConstraintAttribute> Constraints { get; }

        internal ColumnInfo Column(string name) => this.Columns.FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// The display name of a property, for messages.
        /// </summary>
        internal string DisplayNameOf(string propertyName)
        {
            PropertyInfo property = this.EntityType.GetProperty(propertyName);
            return property?.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? propertyName;
        }

        #region SQL
        internal IDataProvider CreateProvider()
        {
            ConnectionStringSettings settings;
            if (this.Table.ConnectionSettingsName == null)
            {
                settings = CommonDataProviderFactory.DefaultSettings;
            }
            else
            {
                settings = ConfigurationManager.ConnectionStrings[this.Table.ConnectionSettingsName]
                    ?? new ConnectionStringSettings(this.Table.ConnectionSettingsName, this.Table.ConnectionString ?? string.Empty, this.Table.ProviderName ?? string.Empty);
            }
            return CommonDataProviderFactory.CreateDataProvider(settings);
        }

        internal string SelectList => string.Join(", ", this.Columns.Select(c => "[" + c.Name + "]"));

        internal static string BuildWhere(IDictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return null;
            return string.Join(" AND ", parameters.Select(p => p.Value == null ? $"[{p.Key}] IS NULL" : $"[{p.Key}] = @{p.Key}"));
        }

        internal static IDataParameter[] BuildParameters(IDictionary<string, object> parameters)
        {
            return (parameters ?? new Dictionary<string, object>()).Where(p => p.Value != null)
                .Select(p => (IDataParameter)new DataParameter("@" + p.Key, HValue.ToDbValue(p.Value))).ToArray();
        }

        internal string BuildSelect(string where, IDictionary<string, bool> sortConditions)
        {
            string sql = $"SELECT {this.SelectList} FROM [{this.TableName}]";
            if (!string.IsNullOrEmpty(where))
                sql += " WHERE " + where;
            IEnumerable<string> order = (sortConditions ?? new Dictionary<string, bool>()).Select(s => $"[{s.Key}] {(s.Value ? "DESC" : "ASC")}");
            if (!order.Any())
            {
                ColumnInfo orderNo = this.Column("OrderNo");
                order = new[] { orderNo, this.Prime }.Where(c => c != null).Select(c => $"[{c.Name}] ASC");
            }
            if (order.Any())
                sql += " ORDER BY " + string.Join(", ", order);
            return sql;
        }

        /// <summary>
        /// Runs a query and reads every row into column-name/value pairs, then lets the connection go.
        /// Sync callers get a finished task.
        /// </summary>
        internal async Task<List<Dictionary<string, object>>> QueryAsync(string sql, IDataParameter[] parameters, bool sync)
        {
            IDataProvider provider = this.CreateProvider();
            try
            {
                IDataReader reader;
                if (sync)
                {
                    provider.OpenConnection();
                    reader = provider.ExecuteReader(sql, parameters);
                }
                else
                {
                    await provider.OpenConnectionAsync();
                    reader = await provider.ExecuteReaderAsync(sql, parameters);
                }
                List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
                using (reader)
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.GetValue(i);
                        rows.Add(row);
                    }
                }
                return rows;
            }
            finally
            {
                (provider as IDisposable)?.Dispose();
            }
        }

        internal async Task<object> ScalarAsync(string sql, IDataParameter[] parameters, bool sync)
        {
            IDataProvider provider = this.CreateProvider();
            try
            {
                if (sync)
                {
                    provider.OpenConnection();
                    return provider.ExecuteScalar<object>(sql, parameters);
                }
                await provider.OpenConnectionAsync();
                return await provider.ExecuteScalarAsync<object>(sql, parameters);
            }
            finally
            {
                (provider as IDisposable)?.Dispose();
            }
        }

        internal async Task<int> NonQueryAsync(string sql, IDataParameter[] parameters, bool sync)
        {
            IDataProvider provider = this.CreateProvider();
            try
            {
                if (sync)
                {
                    provider.OpenConnection();
                    return provider.ExecuteNonQuery(sql, parameters);
                }
                await provider.OpenConnectionAsync();
                return await provider.ExecuteNonQueryAsync(sql, parameters);
            }
            finally
            {
                (provider as IDisposable)?.Dispose();
            }
        }
        #endregion
    }

    /// <summary>
    /// Converts values between the database (or their JSON form from the service) and properties.
    /// </summary>
    internal static class HValue
    {
        internal static object ConvertTo(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
            if (target == typeof(byte[]) && value is IEnumerable items && !(value is string))
                return items.Cast<object>().Select(b => Convert.ToByte(b, CultureInfo.InvariantCulture)).ToArray();
            if (target == typeof(DateTime) && value is string text)
                return DateTime.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Enums are stored as their numbers.
        /// </summary>
        internal static object ToDbValue(object value)
        {
            if (value != null && value.GetType().IsEnum)
                return Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            return value;
        }
    }
}
