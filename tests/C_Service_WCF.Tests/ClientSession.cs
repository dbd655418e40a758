extern alias client;
using System;
using System.IO;
using Lorrenia.Helpers;
using Microsoft.Win32;
using HSSL = client::Lorrenia.BizComponents.HSSL;

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// A session of ServerService driven as the client drives it: GetServiceInfo with the
    /// client's key number first, then payloads encrypted and replies decrypted by the client
    /// side of the cipher library.
    /// </summary>
    internal sealed class ClientSession
    {
        static ClientSession()
        {
            HSSL.InitializeAsymPublicEncoder();
        }

        public ClientSession()
        {
            this.Info = this.Decrypt<ServiceInfoDTO>(this.Service.GetServiceInfo(HSSL.CryptKeyNo));
        }

        public ServerService Service { get; } = new ServerService();
        public ServiceInfoDTO Info { get; }

        public SSLParm Encrypt<TBM>(TBM bm) => HSSL.EncryptBM<TBM, SSLParm>(bm);
        public SSLParm Encrypt(string text) => HSSL.EncryptString<SSLParm>(text);
        public T Decrypt<T>(SSLParm sslParm) => HSSL.DecryptDTO<T>(sslParm);
        public string DecryptString(SSLParm sslParm) => HSSL.DecryptString(sslParm);

        public RegisterDTO Register(string email, string password, string machineCode = null)
        {
            RegisterBM tBM = new RegisterBM { Email = email, Password = password, Nickname = email.Split('@')[0], MachineCode = machineCode };
            return this.Decrypt<RegisterDTO>(this.Service.Register(this.Encrypt(tBM)).GetAwaiter().GetResult());
        }

        public LoginDTO Login(string email, string password, string machineCode = "M1")
        {
            LoginBM tBM = new LoginBM { Email = email, Password = password, MachineCode = machineCode };
            return this.Decrypt<LoginDTO>(this.Service.Login(this.Encrypt(tBM)).GetAwaiter().GetResult());
        }

        public int ExecuteNonQuery(string sql, params DataParameterBM[] parameters)
        {
            return this.Service.ExecuteNonQuery(this.Encrypt(new CommandBM { CommandText = sql, Parameters = parameters })).GetAwaiter().GetResult();
        }

        public static string ServiceKey => @"HKEY_LOCAL_MACHINE\SOFTWARE\Lorrenia\" + HAssembly.Product + @"\Service";

        /// <summary>
        /// Starts every test on a new database at the default path.
        /// </summary>
        public static void ResetDatabase()
        {
            new ServerService();
            using (RegistryKey tKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lorrenia\" + HAssembly.Product + @"\Service", true))
            {
                tKey?.DeleteValue("DBFilePath", false);
            }
            File.Delete(Path.Combine(HAssembly.FolderPath, "C_Service.cdf2"));
        }

        /// <summary>
        /// The first user (the super admin) logged in, and a second user, approved by moving it
        /// into group 2 as the authority page does.
        /// </summary>
        public static ClientSession AdminWithSecondUser(out ClientSession second, bool blacklist = false)
        {
            ClientSession tAdmin = new ClientSession();
            tAdmin.Register("admin@a.com", "secret1", "M1");
            tAdmin.Login("admin@a.com", "secret1");
            tAdmin.Register("user@a.com", "secret2");
            tAdmin.ExecuteNonQuery("INSERT INTO [UserGroup] ([OrderNo], [Name], [Whitelist_Blacklist]) VALUES (2, @Name, @Blacklist)",
                new DataParameterBM("@Name", "Users", System.Data.ParameterDirection.Input), new DataParameterBM("@Blacklist", blacklist, System.Data.ParameterDirection.Input));
            tAdmin.ExecuteNonQuery("UPDATE [User] SET [GroupId] = 2 WHERE [Email] = @Email", new DataParameterBM("@Email", "user@a.com", System.Data.ParameterDirection.Input));
            second = new ClientSession();
            return tAdmin;
        }

        /// <summary>
        /// Adds an entry authority row of group 2 (as the authority page saves it) and returns its id.
        /// </summary>
        public int AddEntryAuthority(string pathPart, EAccessAuthority authority, int? parentId)
        {
            this.ExecuteNonQuery("INSERT INTO [EntryAuthority] ([PathPart], [AccessAuthority], [ParentId], [UserGroupId]) VALUES (@PathPart, @AccessAuthority, @ParentId, 2)",
                new DataParameterBM("@PathPart", pathPart, System.Data.ParameterDirection.Input),
                new DataParameterBM("@AccessAuthority", (byte)authority, System.Data.ParameterDirection.Input),
                new DataParameterBM("@ParentId", parentId, System.Data.ParameterDirection.Input));
            SSLParm tId = this.Service.ExecuteScalar(this.Encrypt(new CommandBM { CommandText = "SELECT MAX([Id]) FROM [EntryAuthority]" })).GetAwaiter().GetResult();
            return int.Parse(this.DecryptString(tId));
        }
    }
}
