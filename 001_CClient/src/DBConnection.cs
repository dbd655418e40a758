/*
 * Opens the client's local SQL Server Compact settings database and brings its schema up to the
 * current version. ConnectDB builds the connection string from the file path and password and
 * installs it, together with CreateDataProvider, on CommonDataProviderFactory. It then loads the
 * program settings and calls TryUpgradeDatabase, which creates tables step by step and saves the
 * new version. Each failure is reported in a message box and ConnectDB returns false. For a
 * rejected password, database error or too-old version, TryResetDBFilePath also clears the
 * matching path stored in the app config.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Linq;
using System.Windows;
using Lorrenia.Data;
using Lorrenia.Data.Common;
using Lorrenia.Data.DB;
using Lorrenia.Helpers;

namespace C_Client
{
    /// <summary>
    /// 客户端数据库连接
    /// </summary>
    public class DBConnection
    {
        /// <summary>
        /// 连接客户端数据库
        /// </summary>
        /// <param name="vDBFilePath">（全路径的）本地（或网络）的客户端数据库文件名</param>
        /// <param name="vPassword">登录用户口令</param>
        /// <returns>返回值，是否连接成功</returns>
        public static bool ConnectDB(string vDBFilePath, string vPassword)
        {
            var caption = "连接客户端设置库";
            // The password is placed directly inside the connection string, so a quote or
            // semicolon would change how the string is parsed; such input is refused up front.
            if (vPassword.Contains('\'') || vPassword.Contains(';'))
            {
                MessageBox.Show("密码错误！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                TryResetDBFilePath(vDBFilePath);
                return false;
            }
            try
            {
                // Both the default settings and the provider delegate must be in place before the
                // next two calls, because the upgrade runs its SQL through
                // CommonDataProviderFactory.
                CommonDataProviderFactory.DefaultSettings = new ConnectionStringSettings("Client", $"Data Source={vDBFilePath};Password={vPassword}", "System.Data.SqlServerCe.4.0");
                CommonDataProviderFactory.CreateDataProvider = CreateDataProvider;
                ProgramSettings.AddOrLoadParameters();
                TryUpgradeDatabase();
                return true;
            }
            catch (ArgumentException ex) { ex.ShowAllExceptions(caption, MessageBoxImage.Error); }
            catch (SqlCeException ex)
            {
                MessageBox.Show(ex.Message.Replace("数据库", "客户端设置库"), caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                TryResetDBFilePath(vDBFilePath);
            }
            catch (SystemException ex) when (ex.GetType() == typeof(SystemException))
            {
                MessageBox.Show(string.Format("您的{0}（{1}）版本为[{2}]，低于程序要求的版本[{3}]，无法使用！", "客户端设置库", vDBFilePath, ProgramSettings.DBVersion, ex.Message),
                                "客户端设置库版本检查", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                TryResetDBFilePath(vDBFilePath);
            }
            catch (Exception ex) { ex.ShowInnestException(caption, MessageBoxImage.Error); }
            return false;
        }

        /// <summary>
        /// Settings named "Client" get a direct SQL Server Compact provider on their connection
        /// string; any other name is served through App.Proxy.
        /// </summary>
        private static IDataProvider CreateDataProvider(ConnectionStringSettings settings)
        {
            IDataProvider provider;
            if (settings.Name == "Client")
            {
                provider = new DbDataProvider(SqlCeProviderFactory.Instance, settings.ConnectionString);
            }
            else
            {
                provider = new WCFDataProvider(App.Proxy);
            }
            return provider;
        }

        /// <summary>
        /// 尝试升级数据库
        /// </summary>
        private static void TryUpgradeDatabase()
        {
            // Versions below 5 cannot be upgraded; the bare SystemException carrying the minimum
            // version is turned into a version warning by ConnectDB.
            if (ProgramSettings.DBVersion < 5)
                throw new SystemException("5");
            const string caption = "升级客户端设置库";

            var oldVersion = ProgramSettings.DBVersion;
            // The steps run in sequence within one call: from version 5 both tables are created
            // and the version ends at 7; from 6 only CreateOperation is added; at 7 or above
            // nothing runs.
            if (ProgramSettings.DBVersion == 5)
            {
                CommonDataProviderFactory.ExecuteNonQuery(
@"CREATE TABLE MoveOperation
(
Id INT IDENTITY PRIMARY KEY,
Directory_File BIT NOT NULL,
OldPath NVARCHAR(512) NOT NULL,
NewPart NVARCHAR(512) NOT NULL,
OperationTime DATETIME NOT NULL
)");
                ProgramSettings.DBVersion = 6;
            }
            if (ProgramSettings.DBVersion == 6)
            {
                CommonDataProviderFactory.ExecuteNonQuery(
@"CREATE TABLE CreateOperation
(
Id INT IDENTITY PRIMARY KEY,
Directory_File BIT NOT NULL,
FullPath NVARCHAR(512) NOT NULL,
OperationTime DATETIME NOT NULL
)");
                ProgramSettings.DBVersion = 7;
            }
            // DBVersion is only changed in memory by the steps above; SaveVersion persists it, and
            // a failed save throws so that ConnectDB reports it and returns false.
            if (oldVersion != ProgramSettings.DBVersion)
            {
                if (ProgramSettings.SaveVersion())
                    MessageBox.Show(string.Format("您的{0}版本已从[{1}]升级到[{2}]！", "客户端设置库", oldVersion, ProgramSettings.DBVersion),
                                    caption, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    throw new Exception("更新客户端设置库失败！");
            }
        }

        /// <summary>
        /// 尝试重新设置客户端数据库文件名（目前如果文件不能使用时清空数据库文件名，下次登录时，仍使用此文件名）
        /// </summary>
        /// <param name="vDBFilePath">当前使用的客户端数据库（文件名）路径</param>
        private static void TryResetDBFilePath(string vDBFilePath)
        {
            // The stored path is cleared only when it equals the path that failed, and only the
            // modified section is saved.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings["DBFilePath"] != null && config.AppSettings.Settings["DBFilePath"].Value == vDBFilePath)
            {
                config.AppSettings.Settings["DBFilePath"].Value = string.Empty;
                config.Save(ConfigurationSaveMode.Modified);
            }
        }
    }
}
