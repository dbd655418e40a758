/*
 * Runs SQL commands that a client sends in encrypted form against a local SQL Server Compact
 * database, and returns the results encrypted. Each public entry point first calls
 * CheckAuthorization. It then decrypts the payload into a CommandBM through DeserializeCommandBM,
 * opens a fresh provider from CreateDataProvider and runs the command. Scalar and reader results
 * are encrypted with EncryptString or EncryptDTO. Failures during the database step are logged and
 * rethrown to the WCF client as a FaultException<ExceptionDetail>, with a DbException's error code
 * carried in HelpLink.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading.Tasks;
using Lorrenia.Data.DB;

namespace C_Service_WCF
{
    /// <summary>
    /// Abstract, so these database methods run only through a derived service class.
    /// </summary>
    public abstract class AccessAuthority : UserAuthorization, IAccessAuthority
    {
        #region 安全执行数据库命令
        /// <summary>
        /// 命令授权BM
        /// </summary>
        /// <param name="bm"></param>
        public void AuthorityBMs(CommandBM bm)
        {
        }

        /// <summary>
        /// 命令授权DTO
        /// </summary>
        /// <param name="dto"></param>
        public void AuthorityDTOs(DataTableDTO dto)
        {
        }

        /// <summary>
        /// Decrypts the request and shifts DateTime parameter values to this server's local time; a
        /// null Parameters array is passed through untouched.
        /// </summary>
        private CommandBM DeserializeCommandBM(SSLParm sslParm)
        {
            var cmdBM = this.DecryptBM<CommandBM>(sslParm);

            //带时区的DateTime参数设置：本服务可能和客户端分处不同时区
            if (cmdBM.Parameters != null)
            {
                foreach (var item in cmdBM.Parameters)
                {
                    // Only boxed DateTime values match, so DateTimeOffset or string dates are left
                    // as sent. ToLocalTime converts Utc and Unspecified values and leaves Local
                    // ones as they are; for example, 08:00 UTC becomes 16:00 on a server at UTC+8.
                    if (item.Value is DateTime)
                        item.Value = ((DateTime)item.Value).ToLocalTime();
                }
            }

            return cmdBM;
        }

        /// <summary>
        /// 创建数据提供程序
        /// </summary>
        /// <returns></returns>
        private DbDataProvider CreateDataProvider()
        {
            var connStrSetting = new System.Configuration.ConnectionStringSettings
            {
                Name = "Desktop",
                ConnectionString = "Data Source=" + DBFilePath + ";Password=" + DBPassword,
                ProviderName = "System.Data.SqlServerCe.4.0"
            };

            // Only the connection string reaches the provider; Name and ProviderName stay on the
            // settings object, and the factory is the SqlCeProviderFactory instance itself. A new
            // provider is returned on each call, and callers dispose it with using.
            return new DbDataProvider(System.Data.SqlServerCe.SqlCeProviderFactory.Instance, connStrSetting.ConnectionString);
        }

        /// <summary>
        /// 执行非查询命令
        /// </summary>
        /// <param name="sslParm"></param>
        /// <returns></returns>
        public async Task<int> ExecuteNonQuery(SSLParm sslParm)
        {
            // Runs before decryption and outside the try block, as does DeserializeCommandBM, so
            // anything either one throws reaches the caller without the logging and fault wrapping
            // below.
            this.CheckAuthorization<SSLParm>(null, nameof(ExecuteNonQuery));

            var cmdBM = this.DeserializeCommandBM(sslParm);

            try
            {
                //为了保证线程安全，必须为每一个服务方法请求新建提供程序实例
                using (var dp = this.CreateDataProvider())
                {
                    await dp.OpenConnectionAsync();
                    return await dp.ExecuteNonQueryAsync(cmdBM.CommandText, cmdBM.Parameters, cmdBM.CommandType);
                }
            }
            catch (Exception exp)
            {
                var detail = new ExceptionDetail(exp);
                // Database errors are logged as warnings, with their ErrorCode copied into
                // HelpLink for the client to read; any other exception is logged as an error.
                if (exp is DbException)
                {
                    var dbExp = exp as DbException;
                    ServiceLogger.Warn(dbExp.ToString());

                    detail.HelpLink = dbExp.ErrorCode.ToString();
                }
                else
                    ServiceLogger.Error(exp.ToString());

                // Sends the detail to the WCF client as a typed fault, with cCommonExceptionReason
                // as its reason text.
                throw new FaultException<ExceptionDetail>(detail, cCommonExceptionReason);
            }
        }

        /// <summary>
        /// 执行查询，并返回查询所返回的结果集中第一行的第一列。忽略额外的列或行
        /// </summary>
        /// <param name="sslParm"></param>
        /// <returns></returns>
        public async Task<SSLParm> ExecuteScalar(SSLParm sslParm)
        {
            this.CheckAuthorization<SSLParm>(null, nameof(ExecuteScalar));

            var cmdBM = this.DeserializeCommandBM(sslParm);

            try
            {
                // Stays null if CommandText splits into no statements (for example an empty
                // string), and the method then returns null.
                object result = null;

                //可能含有多条执行语句
                var commandTexts = cmdBM.CommandText.Split(new string[] { ";" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                //为了保证线程安全，必须为每一个服务方法请求新建提供程序实例
                using (var dp = this.CreateDataProvider())
                {
                    // One open connection serves every statement, and each statement receives the
                    // full Parameters array. Splitting happens only on ';' followed by the
                    // server's newline: "INSERT ...;\r\nSELECT @@IDENTITY" on Windows gives two
                    // statements, while "A; B" on one line stays a single statement.
                    await dp.OpenConnectionAsync();
                    //最后一条执行语句的返回值
                    foreach (var cmdText in commandTexts)
                    {
                        // Each pass overwrites result, so only the last statement's scalar is
                        // kept.
                        result = await dp.ExecuteScalarAsync<object>(cmdText, cmdBM.Parameters, cmdBM.CommandType);
                    }
                }

                //底层任何返回值 使用SSL DES-CBC加密传输 客户端 SSLUtil.DESCBCDecode 解密
                if (result == null || result is DBNull)
                    sslParm = null;
                else if (result is string)
                    sslParm = this.EncryptString(result as string);
                else
                    sslParm = this.EncryptDTO(result);
            }
            catch (Exception exp)
            {
                var detail = new ExceptionDetail(exp);
                if (exp is DbException)
                {
                    var dbExp = exp as DbException;
                    ServiceLogger.Warn(dbExp.ToString());

                    detail.HelpLink = dbExp.ErrorCode.ToString();
                }
                else
                    ServiceLogger.Error(exp.ToString());

                throw new FaultException<ExceptionDetail>(detail, cCommonExceptionReason);
            }

            // Null when the last scalar was null or DBNull, an encrypted string for string
            // results, and an encrypted DTO for any other value, such as an int.
            return sslParm;
        }

        /// <summary>
        /// 执行查询命令，并返回结果集
        /// </summary>
        /// <param name="sslParm"></param>
        /// <returns></returns>
        public async Task<SSLParm> ExecuteReader(SSLParm sslParm)
        {
            this.CheckAuthorization<SSLParm>(null, nameof(ExecuteReader));
            var cmdBM = this.DeserializeCommandBM(sslParm);

            try
            {
                var dataTable = new DataTableDTO();

                //为了保证线程安全，必须为每一个服务方法请求新建提供程序实例
                using (var dp = this.CreateDataProvider())
                {
                    await dp.OpenConnectionAsync();

                    // The using declaration disposes the reader at the end of the enclosing
                    // provider block, before dp itself is disposed.
                    using var reader = await dp.ExecuteReaderAsync(cmdBM.CommandText, cmdBM.Parameters, cmdBM.CommandType);
                    //1. 填充DataTableDTO字段名集
                    dataTable.FieldNames = new string[reader.FieldCount];
                    // FieldNames is sized from FieldCount, so a query that returns no rows still
                    // reports its columns, and Records then becomes an empty array.
                    for (var index = 0; index != dataTable.FieldNames.Length; index++)
                    {
                        dataTable.FieldNames[index] = reader.GetName(index);
                    }

                    //2. 填充DataTableDTO记录集
                    var records = new List<object[]>();
                    while (reader.Read())
                    {
                        var record = new object[reader.FieldCount];
                        for (var index = 0; index != dataTable.FieldNames.Length; index++)
                        {
                            // An indexer read returns DBNull.Value for SQL NULL, so NULL cells
                            // travel as DBNull rather than null.
                            record[index] = reader[index];
                        }
                        records.Add(record);
                    }

                    dataTable.Records = records.ToArray();
                }

                //底层任何返回值 使用SSL DES-CBC加密传输 客户端 SSLUtil.DESCBCDecode 解密
                sslParm = this.EncryptDTO(dataTable);
            }
            catch (Exception exp)
            {
                var detail = new ExceptionDetail(exp);
                if (exp is DbException)
                {
                    var dbExp = exp as DbException;
                    ServiceLogger.Warn(dbExp.ToString());

                    detail.HelpLink = dbExp.ErrorCode.ToString();
                }
                else
                    ServiceLogger.Error(exp.ToString());

                throw new FaultException<ExceptionDetail>(detail, cCommonExceptionReason);
            }

            return sslParm;
        }
        #endregion
    }
}
