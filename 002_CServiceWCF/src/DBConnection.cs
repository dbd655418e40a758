/*
 * Opens the service's SQL Server Compact configuration database. ConnectDB checks the password,
 * creates the database file from a template when it is missing, points the static default
 * connection settings and provider factory at that file, loads program parameters, and then checks
 * the stored version. Because these settings are static, one call configures data access for the
 * whole process, and a later call replaces them. Failures are raised as FaultException with a
 * FaultCode naming the step.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Lorrenia.Helpers;

namespace C_Service_WCF
{
    class DBConnection
    {
        /// <summary>
        /// 原始配置库文件名。
        /// </summary>
        internal const String cDB_Raw_Name = "C_Service.sdf";
        /// <summary>
        /// 配置库文件名。
        /// </summary>
        internal const String cDB_File_Name = "C_Service.cdf2";

        /// <summary>
        /// 服务端配置库标题。
        /// </summary>
        public const string cDB_Caption = "服务端配置库";
        
        /// <summary>
        /// 服务端配置库短标题。
        /// </summary>
        public const string cDB_Short_Caption = "配置库";

        /// <summary>
        /// 连接配置库。
        /// </summary>
        /// <param name="vDBFilePath">数据库文件路径。</param>
        /// <param name="vPassword">数据库文件密码。</param>
        /// <param name="logger">日志器。</param>
        static internal void ConnectDB(String vDBFilePath, String vPassword, NLog.ILogger logger)
        {
            // 守护
            String operateCaption = "连接配置库";
            // The password is joined into the connection string, where ';' separates settings and
            // a quote can start a quoted value, so either character would change how the string is
            // read.
            if (vPassword.Contains('\'') || vPassword.Contains(';'))
            {
                throw new FaultException($"服务端配置库密码不能包含“'”和“;”！",
                    new FaultCode(operateCaption));
            }

            // 如果文件不存在则复制原始配置库以建立文件。
            if (!File.Exists(vDBFilePath))
            {
                String rawFileName = Path.Combine(HAssembly.FolderPath, cDB_Raw_Name);
                if (!File.Exists(rawFileName))
                {
                    throw new FaultException($"原始服务端配置库模板丢失，无法创建新配置库。请修复或重装服务端。",
                        new FaultCode(operateCaption));
                }
                File.Copy(rawFileName, vDBFilePath);
                // File.Copy keeps the template's attributes; setting only Archive clears flags
                // such as read-only on the new file.
                File.SetAttributes(vDBFilePath, FileAttributes.Archive);
            }

            // 设置系统默认连接设置和数据提供程序工厂方法。
            Lorrenia.Data.Common.CommonDataProviderFactory.DefaultSettings = new System.Configuration.ConnectionStringSettings("Local",
                "Data Source=" + vDBFilePath + ";Password=" + vPassword, "System.Data.SqlServerCe.4.0");
            // Both are set before AddOrLoadParameters runs, so the file chosen here is already
            // configured when it runs.
            Lorrenia.Data.Common.CommonDataProviderFactory.CreateDataProvider = CreateDataProvider;

            // 从配置库中加载配置参数。
            ProgramSettings.AddOrLoadParameters();

            // 尝试升级配置库。
            TryUpgradeDatabase(logger, vDBFilePath);
        }

        private static Lorrenia.Data.IDataProvider CreateDataProvider(System.Configuration.ConnectionStringSettings settings)
        {
            // Builds the provider from the connection string of the settings passed in, not from
            // DefaultSettings.
            return new Lorrenia.Data.DB.DbDataProvider(System.Data.SqlServerCe.SqlCeProviderFactory.Instance, settings.ConnectionString);
        }

        // 尝试升级配置库。
        private static void TryUpgradeDatabase(NLog.ILogger logger, String vDBFilePath)
        {
            // 升级配置库。
            Byte oldVersion = ProgramSettings.DBVersion;
            String str;
            // A stored version below 3 is refused: for example, version 2 yields a fault saying
            // that [2] is lower than the required [3].
            if (ProgramSettings.DBVersion < 3)
            {
                str = String.Format("您的{0}（{1}）版本为[{2}]，低于程序要求的版本[3]，无法使用！",
                    cDB_Caption, vDBFilePath, ProgramSettings.DBVersion);
                throw new FaultException(str, new FaultCode("配置库版本检查"));
            }
            // If the version now differs from oldVersion, it is saved; a true result from
            // SaveVersion is logged as an upgrade, and a false one is logged and thrown as a
            // fault.
            if (oldVersion != ProgramSettings.DBVersion)
            {
                if (ProgramSettings.SaveVersion())
                {
                    logger.Info(String.Format("{0}版本已从[{1}]升级到[{2}]！",
                        cDB_Caption, oldVersion, ProgramSettings.DBVersion));
                }
                else
                {
                    str = String.Format("{0}版本从[{1}]升级到[{2}]失败！",
                        cDB_Caption, oldVersion, ProgramSettings.DBVersion);
                    logger.Error(str);
                    throw new FaultException(str, new FaultCode("升级配置库"));
                }
            }
        }
    }
}
