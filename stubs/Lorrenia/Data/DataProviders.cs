// Stand-in for the maker's data libraries (Lorrenia.Data, .Data.Common, .Data.DB): the data
// provider the ORM runs its SQL through, the factory that picks one for a connection setting, and
// the ADO.NET provider over a DbProviderFactory.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;

namespace Lorrenia.Data
{
    public interface IDataProvider
    {
        void BeginTransaction(IsolationLevel vIsolationLevel);
        void Commit();
        void Rollback();
        void OpenConnection();
        Task OpenConnectionAsync();
        int ExecuteNonQuery(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
        Task<int> ExecuteNonQueryAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
        T ExecuteScalar<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
        Task<T> ExecuteScalarAsync<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
        IDataReader ExecuteReader(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
        Task<IDataReader> ExecuteReaderAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text);
    }

    /// <summary>
    /// A parameter as the ORM hands it to a provider.
    /// </summary>
    public class DataParameter : IDataParameter
    {
        public DataParameter(string parameterName, object value)
        {
            this.ParameterName = parameterName;
            this.Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public DbType DbType { get; set; }
        public bool IsNullable => true;
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; }
    }
}

namespace Lorrenia.Data.Common
{
    public static class CommonDataProviderFactory
    {
        /// <summary>
        /// The connection used by entities whose table names no settings of its own.
        /// </summary>
        public static ConnectionStringSettings DefaultSettings { get; set; }

        /// <summary>
        /// Makes the provider for a connection setting.
        /// </summary>
        public static Func<ConnectionStringSettings, IDataProvider> CreateDataProvider { get; set; }

        /// <summary>
        /// Runs a command (e.g. DDL) on the default connection.
        /// </summary>
        public static int ExecuteNonQuery(string sql)
        {
            IDataProvider provider = CreateDataProvider(DefaultSettings);
            try
            {
                provider.OpenConnection();
                return provider.ExecuteNonQuery(sql);
            }
            finally
            {
                (provider as IDisposable)?.Dispose();
            }
        }
    }
}

namespace Lorrenia.Data.DB
{
    /// <summary>
    /// Runs commands on one connection of an ADO.NET provider. ExecuteScalar also runs a batch
    /// whose statements end in ";" and a line break, one by one on that connection, and returns
    /// the last result (e.g. an INSERT followed by SELECT @@IDENTITY).
    /// </summary>
    public class DbDataProvider : IDataProvider, IDisposable
    {
        private readonly DbProviderFactory _Factory;
        private readonly DbConnection _Connection;
        private DbTransaction _Transaction;

        public DbDataProvider(DbProviderFactory factory, string connectionString)
        {
            this._Factory = factory;
            this._Connection = factory.CreateConnection();
            this._Connection.ConnectionString = connectionString;
        }

        public void BeginTransaction(IsolationLevel vIsolationLevel)
        {
            this.OpenConnection();
            this._Transaction = this._Connection.BeginTransaction(vIsolationLevel);
        }

        public void Commit()
        {
            this._Transaction.Commit();
            this._Transaction = null;
        }

        public void Rollback()
        {
            this._Transaction.Rollback();
            this._Transaction = null;
        }

        public void OpenConnection()
        {
            if (this._Connection.State != ConnectionState.Open)
                this._Connection.Open();
        }

        public async Task OpenConnectionAsync()
        {
            if (this._Connection.State != ConnectionState.Open)
                await this._Connection.OpenAsync();
        }

        private DbCommand CreateCommand(string commandText, IDataParameter[] parameters, CommandType commandType)
        {
            this.OpenConnection();
            DbCommand command = this._Connection.CreateCommand();
            command.CommandText = commandText;
            command.CommandType = commandType;
            command.Transaction = this._Transaction;
            foreach (IDataParameter parameter in parameters ?? new IDataParameter[0])
            {
                DbParameter dbParameter = this._Factory.CreateParameter();
                dbParameter.ParameterName = parameter.ParameterName;
                dbParameter.Direction = parameter.Direction;
                dbParameter.Value = parameter.Value ?? DBNull.Value;
                command.Parameters.Add(dbParameter);
            }
            return command;
        }

        private static string[] SplitBatch(string commandText)
        {
            return commandText.Split(new[] { ";" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static T ToResult<T>(object result)
        {
            if (result == null || result is DBNull)
                return default(T);
            if (result is T)
                return (T)result;
            return (T)Convert.ChangeType(result, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public int ExecuteNonQuery(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            using (DbCommand command = this.CreateCommand(commandText, parameters, commandType))
                return command.ExecuteNonQuery();
        }

        public async Task<int> ExecuteNonQueryAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            using (DbCommand command = this.CreateCommand(commandText, parameters, commandType))
                return await command.ExecuteNonQueryAsync();
        }

        public T ExecuteScalar<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            object result = null;
            foreach (string text in SplitBatch(commandText))
            {
                using (DbCommand command = this.CreateCommand(text, parameters, commandType))
                    result = command.ExecuteScalar();
            }
            return ToResult<T>(result);
        }

        public async Task<T> ExecuteScalarAsync<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            object result = null;
            foreach (string text in SplitBatch(commandText))
            {
                using (DbCommand command = this.CreateCommand(text, parameters, commandType))
                    result = await command.ExecuteScalarAsync();
            }
            return ToResult<T>(result);
        }

        public IDataReader ExecuteReader(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            return this.CreateCommand(commandText, parameters, commandType).ExecuteReader();
        }

        public async Task<IDataReader> ExecuteReaderAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            return await this.CreateCommand(commandText, parameters, commandType).ExecuteReaderAsync();
        }

        public void Dispose()
        {
            this._Transaction?.Dispose();
            this._Connection.Dispose();
        }
    }
}
