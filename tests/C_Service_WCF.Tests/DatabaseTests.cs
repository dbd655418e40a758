using System;
using System.IO;
using System.ServiceModel;
using C_Service_WCF;
using Lorrenia.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// DBConnection and ProgramSettings: the database is made from the template only when absent,
    /// and a version below 3 is refused.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "C_Service_Tests_" + Guid.NewGuid().ToString("N"));
        private readonly NLog.ILogger _Logger = NLog.LogManager.GetLogger("C_Service_Logs");

        public DatabaseTests()
        {
            Directory.CreateDirectory(this._Folder);
            HAssembly.InitAttributes();
        }

        public void Dispose()
        {
            Directory.Delete(this._Folder, true);
        }

        [Fact]
        public void ConnectDB_CreatesTheDatabaseFromTheTemplateOnlyWhenAbsent()
        {
            string path = Path.Combine(this._Folder, DBConnection.cDB_File_Name);
            DBConnection.ConnectDB(path, "pwd", this._Logger);

            Assert.True(File.Exists(path));
            Assert.Equal(3, ProgramSettings.DBVersion);

            // An existing database is opened as it is, with the version it holds.
            ProgramSettings.DBVersion = 4;
            Assert.True(ProgramSettings.SaveVersion());
            ProgramSettings.DBVersion = 0;
            DBConnection.ConnectDB(path, "pwd", this._Logger);
            Assert.Equal(4, ProgramSettings.DBVersion);
        }

        [Fact]
        public void ConnectDB_RefusesAVersionBelow3AndABadPassword()
        {
            string path = Path.Combine(this._Folder, DBConnection.cDB_File_Name);
            DBConnection.ConnectDB(path, "pwd", this._Logger);
            ProgramSettings.DBVersion = 2;
            Assert.True(ProgramSettings.SaveVersion());

            FaultException ex = Assert.Throws<FaultException>(() => DBConnection.ConnectDB(path, "pwd", this._Logger));
            Assert.Equal("配置库版本检查", ex.Code.Name);
            Assert.Contains("[2]", ex.Message);

            ex = Assert.Throws<FaultException>(() => DBConnection.ConnectDB(path, "p;wd", this._Logger));
            Assert.Equal("连接配置库", ex.Code.Name);
        }
    }
}
