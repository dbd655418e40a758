using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Lorrenia.Helpers;
using Microsoft.Win32;
using Xunit;

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// The user jobs of the service: service info, register, log in, move the database and the
    /// SQL the client's entities run on the service.
    /// </summary>
    public class UserTests
    {
        public UserTests()
        {
            ClientSession.ResetDatabase();
        }

        [Fact]
        public void HelloAndGetServiceInfo_CreateTheDatabaseAndReportIt()
        {
            ClientSession tSession = new ClientSession();

            Assert.Equal("Hello!", tSession.Service.Hello());
            Assert.Equal("4.0.0.830", tSession.Info.ServiceVersion);
            Assert.Equal(3, tSession.Info.DBVersion);
            Assert.Equal(Path.Combine(HAssembly.FolderPath, "C_Service.cdf2"), tSession.Info.DBFilePath);
            Assert.Equal(new FileInfo(tSession.Info.DBFilePath).Length, tSession.Info.DBFileSize);
        }

        [Fact]
        public void Register_MakesTheFirstUserTheAdminAndQueuesTheOthers()
        {
            ClientSession tSession = new ClientSession();

            RegisterDTO tFirst = tSession.Register("admin@a.com", "secret1");
            RegisterDTO tSecond = tSession.Register("user@a.com", "secret2");
            FaultException tRepeat = Assert.Throws<FaultException>(() => tSession.Register("user@a.com", "secret3"));

            Assert.True(tFirst.Success);
            Assert.True(tSecond.Success);
            Assert.Equal("admin@a.com", tSecond.AdminEmail);
            Assert.Equal("注册用户", tRepeat.Code.Name);
            tSession.Login("admin@a.com", "secret1");
            DataTableDTO tUsers = tSession.Decrypt<DataTableDTO>(tSession.Service.ExecuteReader(tSession.Encrypt(new CommandBM
            {
                CommandText = "SELECT [u].[Id], [u].[GroupId], [u].[IsAdmin], [g].[Name] FROM [User] [u] JOIN [UserGroup] [g] ON [g].[Id] = [u].[GroupId] ORDER BY [u].[Id]"
            })).GetAwaiter().GetResult());
            Assert.Equal(new object[] { 1, 1, true, "管理员组" }, tUsers.Records[0]);
            Assert.Equal(new object[] { 2, 1, false, "管理员组" }, tUsers.Records[1]);
        }

        [Fact]
        public void Login_TellsEachKindOfRefusal()
        {
            ClientSession tSession = new ClientSession();
            tSession.Register("admin@a.com", "secret1", "M1");
            tSession.Register("user@a.com", "secret2");

            LoginDTO tWrongPassword = tSession.Login("admin@a.com", "wrong1");
            LoginDTO tUnknown = tSession.Login("nobody@a.com", "secret1");
            LoginDTO tUnapproved = tSession.Login("user@a.com", "secret2");
            LoginDTO tOtherMachine = tSession.Login("admin@a.com", "secret1", "M2");
            LoginDTO tNoMachine = tSession.Login("admin@a.com", "secret1", "");
            LoginDTO tPartOfMachine = tSession.Login("admin@a.com", "secret1", "M");
            Assert.Throws<FaultException>(() => tSession.Service.ListDrives(null));
            LoginDTO tRight = tSession.Login("admin@a.com", "secret1", "M1");

            Assert.False(tWrongPassword.PasswordCorrect);
            Assert.Null(tUnknown.PasswordCorrect);
            Assert.False(tUnknown.MachineDenied);
            Assert.Null(tUnapproved.PasswordCorrect);
            Assert.True(tUnapproved.MachineDenied);
            Assert.True(tOtherMachine.PasswordCorrect);
            Assert.True(tOtherMachine.MachineDenied);
            Assert.True(tNoMachine.MachineDenied);
            Assert.True(tPartOfMachine.MachineDenied);
            Assert.True(tRight.PasswordCorrect);
            Assert.False(tRight.MachineDenied);
            Assert.Equal(1, tRight.UserId);
            Assert.NotNull(tSession.Service.ListDrives(null));
        }

        [Fact]
        public void MoveDBFile_IsForTheSuperAdminOnly()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out ClientSession tSecond);
            tSecond.Login("user@a.com", "secret2");
            string tOldPath = tAdmin.Info.DBFilePath;
            string tNewPath = Path.Combine(Path.GetTempPath(), "C_Service_" + Guid.NewGuid().ToString("N") + ".cdf2");
            try
            {
                FaultException tRefused = Assert.Throws<FaultException>(() => tSecond.Service.MoveDBFile(tSecond.Encrypt(tNewPath)));
                tAdmin.Service.MoveDBFile(tAdmin.Encrypt(tNewPath));

                Assert.Equal("移动配置库", tRefused.Code.Name);
                Assert.False(File.Exists(tOldPath));
                Assert.Equal(tNewPath, new ClientSession().Info.DBFilePath);
            }
            finally
            {
                ClientSession.ResetDatabase();
                File.Delete(tNewPath);
            }
        }

        [Fact]
        public void ExecuteSql_NeedsALoginAndTakesParameters()
        {
            ClientSession tSession = new ClientSession();
            tSession.Register("admin@a.com", "secret1");
            CommandBM tInsert = new CommandBM
            {
                CommandText = "INSERT INTO [UserGroup] ([OrderNo], [Name], [Whitelist_Blacklist]) VALUES (@OrderNo, @Name, @Whitelist_Blacklist);" + Environment.NewLine + "SELECT @@IDENTITY",
                Parameters = new[]
                {
                    new DataParameterBM("@OrderNo", 2, ParameterDirection.Input),
                    new DataParameterBM("@Name", "O'Brien's group", ParameterDirection.Input),
                    new DataParameterBM("@Whitelist_Blacklist", true, ParameterDirection.Input)
                }
            };

            FaultException tRefused = Assert.Throws<FaultException>(() => tSession.Service.ExecuteScalar(tSession.Encrypt(tInsert)).GetAwaiter().GetResult());
            tSession.Login("admin@a.com", "secret1");
            string tNewId = tSession.DecryptString(tSession.Service.ExecuteScalar(tSession.Encrypt(tInsert)).GetAwaiter().GetResult());
            int tUpdated = tSession.ExecuteNonQuery("UPDATE [UserGroup] SET [OrderNo] = 5 WHERE [Name] = @Name", new DataParameterBM("@Name", "O'Brien's group", ParameterDirection.Input));
            DataTableDTO tRows = tSession.Decrypt<DataTableDTO>(tSession.Service.ExecuteReader(tSession.Encrypt(new CommandBM
            {
                CommandText = "SELECT [Id], [OrderNo], [Name], [Whitelist_Blacklist] FROM [UserGroup] WHERE [Id] = @Id",
                Parameters = new[] { new DataParameterBM("@Id", int.Parse(tNewId), ParameterDirection.Input) }
            })).GetAwaiter().GetResult());

            Assert.Equal("检查授权", tRefused.Code.Name);
            Assert.Equal("2", tNewId);
            Assert.Equal(1, tUpdated);
            Assert.Equal(new[] { "Id", "OrderNo", "Name", "Whitelist_Blacklist" }, tRows.FieldNames);
            Assert.Equal(new object[] { 2, 5, "O'Brien's group", true }, tRows.Records.Single());
        }
    }
}
