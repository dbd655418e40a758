/*
 * Implements the data-provider interface on top of a WCF service proxy, so every command from the
 * entity layer runs remotely rather than on a local connection. Each Execute method first passes
 * its SQL text, parameters and command type through PrepareCommand, which copies them into the
 * service's command type and encrypts the result with HSSL. The reply is decrypted and either
 * deserialized from JSON into a scalar or wrapped in a WebDataReader over a data-table DTO.
 * Transactions throw NotSupportedException, opening a connection and disposing do nothing, and the
 * proxy client given to the constructor is the only state.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.ServiceModel;
using System.Threading.Tasks;

using Lorrenia.BizComponents;
using Lorrenia.Data;
using Lorrenia.Data.Web;
using Lorrenia.Windows.Base;

namespace C_Client
{
    public class WCFDataProvider : IDataProvider, IDisposable
    {
		/// <summary>
		/// Belongs to the caller: Dispose below neither closes nor disposes it.
		/// </summary>
		private readonly ServerServiceReference.ServerServiceClient _proxyClient;

        /// <summary>
        /// System.Configuration.ConfigurationManager.ConnectionStrings["WCF_Service"].ConnectionString
        /// </summary>
        /// 
        /// <summary>
        /// "System.Data.SqlServerCe.4.0"
        /// </summary>
        internal const string SettingsName = "WCF_Service", ProviderName = "System.Data.SqlServerCe.4.0";

        public WCFDataProvider(ServerServiceReference.ServerServiceClient proxyClient)
		{
			_proxyClient = proxyClient;
		}

		/// <summary>
		/// Beginning a transaction always throws, and Commit and Rollback throw too, so callers
		/// must run without one.
		/// </summary>
		public void BeginTransaction(IsolationLevel vIsolationLevel)
         => throw new NotSupportedException("How to implement a requirement that a new entity is created with its increasing ID before a composite entity set its foreign key value to this ID?");

		public void Commit()
        {
            throw new NotSupportedException();
        }

        public void Rollback()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Nothing to open: each command is a separate service call.
        /// </summary>
        public void OpenConnection() { }
		
		/// <summary>
		/// Completes at once through a zero-length delay so async callers still get a Task to
		/// await.
		/// </summary>
		public async Task OpenConnectionAsync() => await Task.Delay(0);
		/// <summary>
		/// Only each parameter's name, direction and value are copied. A null array leaves
		/// Parameters unset, while an empty array yields an empty one.
		/// </summary>
		private ServerServiceReference.SSLParm PrepareCommand(string commandText, IDataParameter[] parameters, CommandType commandType)
		{
			ServerServiceReference.CommandBM commandClient = new ServerServiceReference.CommandBM() { CommandText = commandText, CommandType = commandType};
			if (parameters != null)
			{
				commandClient.Parameters = new ServerServiceReference.DataParameterBM[parameters.Length];
				for (int i = 0; i != parameters.Length; i++)
				{
					var p = parameters[i];
					var pClient = new ServerServiceReference.DataParameterBM()
					{
						ParameterName = p.ParameterName,
						Direction = p.Direction,
						Value = p.Value,
					};
					commandClient.Parameters[i] = pClient;
				}
			}
			// The whole command is encrypted into an SSLParm, and every Execute method sends only
			// this envelope.
			return HSSL.EncryptBM<ServerServiceReference.CommandBM, ServerServiceReference.SSLParm>(commandClient);
		}

        public int ExecuteNonQuery(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            ServerServiceReference.SSLParm sslParmClient = PrepareCommand(commandText, parameters, commandType);
            // Returns the count the service reports; nothing is written back into the caller's
            // parameter array.
            return _proxyClient.ExecuteNonQuery(sslParmClient);
        }

        public async Task<int> ExecuteNonQueryAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
            ServerServiceReference.SSLParm sslParmClient = PrepareCommand(commandText, parameters, commandType);
            return await _proxyClient.ExecuteNonQueryAsync(sslParmClient);
        }

        public T ExecuteScalar<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
			T returnValue;
			var sslParmClient = PrepareCommand(commandText, parameters, commandType);
			var sslParmResultClient = _proxyClient.ExecuteScalar(sslParmClient);
			// A null reply maps to default(T), 0 for int or null for a reference type; otherwise
			// the decrypted string is JSON, so a reply of 42 with T = int yields 42.
			if (sslParmResultClient == null)
				returnValue = default;
			else
			{
				string result = HSSL.DecryptString(sslParmResultClient);
				returnValue = HSSL.JSONSerializer.Deserialize<T>(result);
			}
			return returnValue;
		}

		public async Task<T> ExecuteScalarAsync<T>(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
		{
			T returnValue;
			var sslParmClient = PrepareCommand(commandText, parameters, commandType);
			var sslParmResultClient = await _proxyClient.ExecuteScalarAsync(sslParmClient);
			// Same null-to-default and decrypt-then-JSON path as ExecuteScalar.
			if (sslParmResultClient == null)
				returnValue = default;
			else
			{
				string result = HSSL.DecryptString(sslParmResultClient);
				returnValue = HSSL.JSONSerializer.Deserialize<T>(result);
			}
			return returnValue;
		}

		public IDataReader ExecuteReader(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
        {
			ServerServiceReference.SSLParm sslParmClient = PrepareCommand(commandText, parameters, commandType);
			var sslParmResultClient = _proxyClient.ExecuteReader(sslParmClient);
			// The reply decrypts into a whole data-table DTO, so the complete result set arrives
			// in one reply before the reader returns any row.
			var dataTableDTO = HSSL.DecryptDTO<ServerServiceReference.DataTableDTO>(sslParmResultClient);
			return new WebDataReader(dataTableDTO);
		}

		public async Task<IDataReader> ExecuteReaderAsync(string commandText, IDataParameter[] parameters = null, CommandType commandType = CommandType.Text)
		{
			ServerServiceReference.SSLParm sslParmClient = PrepareCommand(commandText, parameters, commandType);
			var sslParmResultClient = await _proxyClient.ExecuteReaderAsync(sslParmClient);
			var dataTableDTO = HSSL.DecryptDTO<ServerServiceReference.DataTableDTO>(sslParmResultClient);
			// Same as ExecuteReader, with the service call awaited.
			return new WebDataReader(dataTableDTO);
		}
    }
}
