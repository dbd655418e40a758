/*
 * Implements the user side of a WCF service. A client first calls GetServiceInfo with a key
 * number, which fixes CryptKeyNo for the instance; then it calls Register or Login. Their requests
 * are decrypted with the private-key crypto for that number and their replies are encrypted with
 * the public-key crypto for it. A successful Login fills User, UserGroup and EntryAuthorities,
 * which CheckAuthorization requires before derived operations proceed. Loggers, crypto objects,
 * the database path and the password are created lazily and cached per instance, and non-fault
 * exceptions are logged and rethrown as FaultException<ExceptionDetail>.
 */
using CommonLibrary;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Lorrenia.CipherLibrary.CryptoApiWrapper;
using Lorrenia.CRUD;
using Lorrenia.Helpers;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    /// <summary>
    /// Abstract base: derived service classes reuse its crypto helpers and CheckAuthorization, and
    /// may override InstanceContext_Closed.
    /// </summary>
    public abstract class UserAuthorization : IUserAuthorization
    {
        #region Common Constants
        /// <summary>
        /// Reason text of every FaultException&lt;ExceptionDetail&gt; thrown by this class.
        /// </summary>
        public const string cCommonExceptionReason = "Catched Exception"; //For FaultException.
        #endregion
        #region Private

        #region Common Fields
        /// <summary>
        /// Backing fields for the lazy properties below; each stays null until its getter first
        /// builds it, then is reused for the instance.
        /// </summary>
        private ILogger _ServiceLogger;
        private ILogger _UserLogger;
        private MixedCrypto _PublicMixedCrypto;
        private MixedCrypto _PrivateMixedCrypto;
        private HashCrypto _SHAHasher;
        private string _DBFilePath;
        private string _DBPassword;
        #endregion
        #endregion

        #region Protected

        #region Common Fields
        //Serializer
        private JavaScriptSerializer Serializer { get; } = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
        //Authorities
        protected EditableCollection<EntryAuthorityEntity> EntryAuthorities { get; } = new EditableCollection<EntryAuthorityEntity>();
        #endregion

        #region Constructors & Destructors
        /// <summary>
        /// The Closed hook is attached only when an operation context exists, so an instance built
        /// outside a running WCF call never receives InstanceContext_Closed.
        /// </summary>
        public UserAuthorization() : base()
        {
            HAssembly.InitAttributes();
            this.EntryAuthorities.Initialize(EEntityMode.EditMany);
            if (OperationContext.Current != null)
            {
                OperationContext.Current.InstanceContext.Closed += this.InstanceContext_Closed;
            }
        }
        #endregion

        #region LoggerKit
        /// <summary>
        /// Created on first use; Login later replaces the cached logger with one tagged with the
        /// user Id, so every later line from this instance carries it.
        /// </summary>
        protected ILogger ServiceLogger
        {
            get
            {
                if (this._ServiceLogger == null)
                {
                    this._ServiceLogger = LogManager.GetLogger("C_Service_Logs");
                }
                //
                return this._ServiceLogger;
            }
        }

        /// <summary>
        /// Same lazy pattern as ServiceLogger; CheckAuthorization writes its audit records through
        /// this logger.
        /// </summary>
        protected ILogger UserLogger
        {
            get
            {
                if (this._UserLogger == null)
                {
                    this._UserLogger = LogManager.GetLogger("C_User_Logs");
                }
                //
                return this._UserLogger;
            }
        }
        #endregion

        #region CipherKit
        /// <summary>
        /// Set only by GetServiceInfo and zero until then; both crypto getters throw a
        /// FaultException while it is zero.
        /// </summary>
        private byte CryptKeyNo { get; set; }

        /// <summary>
        /// Built once from the public key for CryptKeyNo and cached; EncryptString uses it for
        /// every reply. Because it is cached, a later change of CryptKeyNo does not rebuild it.
        /// Failures throw numbered faults: (1) zero key number, (2) key not found, (3)
        /// initialization failed.
        /// </summary>
        private MixedCrypto PublicMixedCrypto
        {
            get
            {
                if (this._PublicMixedCrypto == null)
                {
                    //
                    string reasonParentText = "初始化公钥加密器失败";
                    if (CryptKeyNo == 0)
                    {
                        ServiceLogger.Warn("CryptKeyNo == 0 in PublicMixedCrypto.");
                        throw new FaultException($"{reasonParentText}(1)！", new FaultCode("初始化通信会话"));
                    }
                    string tPublicKey;
                    if (!CommonCipher.GetPublicKey(CryptKeyNo, out tPublicKey))
                    {
                        ServiceLogger.Warn($"Fail to GetPublicKey for PublicMixedCrypto, {nameof(CryptKeyNo)}: {CryptKeyNo}.");
                        throw new FaultException($"{reasonParentText}(2)！", new FaultCode("初始化通信会话"));
                    }
                    //
                    this._PublicMixedCrypto = new MixedCrypto();
                    if (!(this._PublicMixedCrypto.Initialize(tPublicKey,
                        ESymmetricAlgorithm.Rijndael_256, EHashAlgorithm.Sha_512, ECryptStringFormat.CipherText_Xml_IV_Key_Data, EBase64Format.FormattingWithLineBreaks)))
                    {
                        ServiceLogger.Warn("Fail to initialize PublicMixedCrypto!");
                        throw new FaultException($"{reasonParentText}(3)！", new FaultCode("初始化通信会话"));
                    }
                }
                //
                return this._PublicMixedCrypto;
            }
        }

        /// <summary>
        /// Mirror of PublicMixedCrypto using the private key for CryptKeyNo; DecryptString opens
        /// every request with it, and the same three numbered failure cases apply.
        /// </summary>
        private MixedCrypto PrivateMixedCrypto
        {
            get
            {
                if (this._PrivateMixedCrypto == null)
                {
                    //
                    if (CryptKeyNo == 0)
                    {
                        ServiceLogger.Warn("CryptKeyNo == 0 in PrivateMixedCrypto.");
                        throw new FaultException("初始化私钥加密器失败(1)！", new FaultCode("初始化通信会话"));
                    }
                    string tPrivateKey;
                    if (!CommonCipher.GetPrivateKey(CryptKeyNo, out tPrivateKey))
                    {
                        ServiceLogger.Warn($"Fail to GetPrivateKey for PrivateMixedCrypto, {nameof(CryptKeyNo)}: {CryptKeyNo}.");
                        throw new FaultException("初始化私钥加密器失败(2)！", new FaultCode("初始化通信会话"));
                    }
                    //
                    this._PrivateMixedCrypto = new MixedCrypto();
                    if (!(this._PrivateMixedCrypto.Initialize(tPrivateKey,
                        ESymmetricAlgorithm.Rijndael_256, EHashAlgorithm.Sha_512, ECryptStringFormat.CipherText_Xml_IV_Key_Data, EBase64Format.FormattingWithLineBreaks)))
                    {
                        ServiceLogger.Warn("Fail to initialize PrivateMixedCrypto!");
                        throw new FaultException("初始化私钥加密器失败(3)！", new FaultCode("初始化通信会话"));
                    }
                }
                //
                return this._PrivateMixedCrypto;
            }
        }

        /// <summary>
        /// SHA-512 hasher shared by Register and VerifyAccount; both hash with the same string and
        /// Base64 formats, or stored and computed hashes would never compare equal.
        /// </summary>
        public HashCrypto SHAHasher
        {
            get
            {
                if (this._SHAHasher == null)
                {
                    this._SHAHasher = new HashCrypto();
                    this._SHAHasher.Initialize(EHashAlgorithm.Sha_512);
                }
                //
                return this._SHAHasher;
            }
        }
        #endregion

        #region Database
        /// <summary>
        /// A value under the product's Service registry key wins; a missing or empty value falls
        /// back to the database file name in the assembly folder. The result is cached, so a
        /// registry change made elsewhere is not seen by this instance.
        /// </summary>
        protected string DBFilePath
        {
            get
            {
                if (this._DBFilePath == null)
                {
                    //
                    string tDBFilePath = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Lorrenia\\" + HAssembly.Product + @"\Service", "DBFilePath", null);
                    if (String.IsNullOrEmpty(tDBFilePath))
                    {
                        tDBFilePath = System.IO.Path.Combine(HAssembly.FolderPath, DBConnection.cDB_File_Name);
                    }
                    //
                    this._DBFilePath = tDBFilePath;
                }
                //
                return this._DBFilePath;
            }
            // Writes the registry before the cache; if writing under HKEY_LOCAL_MACHINE throws,
            // the cached path stays unchanged.
            private set
            {
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Lorrenia\\" + HAssembly.Product + @"\Service", "DBFilePath", value);
                //
                this._DBFilePath = value;
            }
        }

        /// <summary>
        /// Requests symmetric key number 3 from CommonCipher and ignores the returned IV. The
        /// Base64-decoded key string becomes the database password and is cached once read; a null
        /// key string throws a fault instead.
        /// </summary>
        protected string DBPassword
        {
            get
            {
                if (this._DBPassword == null)
                {
                    //
                    byte tSymmetricKeyByte = 3;
                    string tSymmetricKeyString;
                    byte[] tInitializerVectorBytes;
                    CommonCipher.GetSymmetricKey(tSymmetricKeyByte, out tSymmetricKeyString, out tInitializerVectorBytes);
                    if (tSymmetricKeyString == null)
                    {
                        throw new FaultException("获取对称密钥失败！", new FaultCode("数据库密码"));
                    }
                    //
                    this._DBPassword = HBase64.DecodeBase64(tSymmetricKeyString);
                }
                //
                return this._DBPassword;
            }
        }
        #endregion

        #region CredentialKit
        /// <summary>
        /// Both stay null until a successful Login; CheckAuthorization rejects every call while
        /// either is null.
        /// </summary>
        protected UserEntity User { get; private set; } //取消初始化值，便于isnull操作。
        protected UserGroupEntity UserGroup { get; private set; } //取消初始化值，便于isnull操作。
        #endregion
        #endregion

        #region Public

        #region Common Interface
        public void UserBMs(LoginBM bm1, RegisterBM bm2)
        { }

        public void UserDTOs(RegisterDTO dto1, LoginDTO dto2, ServiceInfoDTO dto3)
        { }
        #endregion

        #region UserService
        /// <summary>
        /// Hook attached in the constructor; it is empty here, and derived classes override it to
        /// act when the instance context closes.
        /// </summary>
        protected virtual void InstanceContext_Closed(object sender, EventArgs e)
        { }

        /// <summary>
        /// Session entry point: it verifies that the cipher library reports the server side and
        /// connects to the database. It returns version, bitness, database path, database version
        /// and file size, encrypted for the given key number.
        /// </summary>
        public SSLParm GetServiceInfo(byte no)
        {
            try
            {
                string tSide = CommonCipher.WhatsMySide();
                if (tSide != "Server")
                {
                    throw new FaultException($"Erroneous side of server: {tSide}", new FaultCode("检查加密库"));
                }
                // Register, Login and every later DecryptString call also depend on this value,
                // since nothing else sets it.
                this.CryptKeyNo = no; //This must be before EncryptDTO().
                //
                ServiceInfoDTO tServiceInfoDTO = new ServiceInfoDTO();
                tServiceInfoDTO.ServiceVersion = HAssembly.Version;
                tServiceInfoDTO.ServiceBitBase = HAssembly.BitBase;
                // Reading DBPassword here may throw its own FaultException, which the first catch
                // passes on unchanged.
                DBConnection.ConnectDB(this.DBFilePath, this.DBPassword, ServiceLogger);
                tServiceInfoDTO.DBFilePath = this.DBFilePath;
                tServiceInfoDTO.DBVersion = ProgramSettings.DBVersion;
                // FileInfo.Length throws FileNotFoundException when the file is absent, which ends
                // in the generic fault below.
                System.IO.FileInfo tDBFileInfo = new System.IO.FileInfo(this.DBFilePath);
                tServiceInfoDTO.DBFileSize = tDBFileInfo.Length;
                return this.EncryptDTO(tServiceInfoDTO);
            }
            catch (FaultException) { throw; }
            catch (Exception ex)
            {
                // Wraps any non-fault exception: database errors are logged as warnings with their
                // ErrorCode sent to the client in HelpLink, others are logged as errors.
                ExceptionDetail tExceptionDetail = new ExceptionDetail(ex);
                if (ex is DbException)
                {
                    DbException tDBException = ex as DbException;
                    ServiceLogger.Warn(tDBException.ToString());
                    tExceptionDetail.HelpLink = tDBException.ErrorCode.ToString();
                }
                else
                {
                    ServiceLogger.Error(ex.ToString());
                }
                throw new FaultException<ExceptionDetail>(tExceptionDetail, cCommonExceptionReason); //FaultException > CommunicationException
            }
        }

        /// <summary>
        /// Decrypts a RegisterBM and saves a new user. The reply carries the save outcome plus the
        /// nickname and email of user Id 1.
        /// </summary>
        public async Task<SSLParm> Register(SSLParm sslParm)
        {
            try
            {
                //
                DBConnection.ConnectDB(this.DBFilePath, this.DBPassword, ServiceLogger);
                RegisterBM tRegisterBM = this.DecryptBM<RegisterBM>(sslParm);
                //
                EditableCollection<UserGroupEntity> tUserGroups = new EditableCollection<UserGroupEntity>();
                tUserGroups.Initialize(EEntityMode.EditMany);
                UserGroupEntity tUserGroup;
                Tuple<ESaveResult, Exception, IDeletableEntity> tSaveResult;
                bool tIsAdmin;
                // An empty group table marks the first registration: on a fresh database the count
                // is 0, a first group is created, and this caller becomes admin.
                if (await tUserGroups.CountAsync() == 0)
                {
                    //
                    tUserGroup = new UserGroupEntity { Name = "管理员组", OrderNo = 1 };
                    tUserGroups.Add(tUserGroup);
                    tSaveResult = await tUserGroups.SaveAsync();
                    // A failed group save returns a reply holding only the exception message, so
                    // Success keeps its default value.
                    if (!HSaveResult.Check(tSaveResult))
                    {
                        RegisterDTO tFailDTO = new RegisterDTO();
                        tFailDTO.ExceptionMessage = tSaveResult.Item2?.Message;
                        return this.EncryptDTO(tFailDTO);
                    }
                    tIsAdmin = true;
                }
                else
                {
                    // Every later registrant joins group Id 1 with IsAdmin false; VerifyAccount
                    // answers such a user with a null password result and a machine denial.
                    tUserGroup = new UserGroupEntity();
                    tUserGroup.Initialize(EEntityMode.EditSingle, 1);
                    await tUserGroup.LoadAsync(false);
                    tIsAdmin = false;
                }
                //
                EditableCollection<UserEntity> tUsers = new EditableCollection<UserEntity>();
                tUsers.Initialize(EEntityMode.EditMany);
                // The email uniqueness check is skipped for the first registrant.
                if (!tIsAdmin)
                {
                    tUsers.LoadParameters.Add(nameof(UserEntity.Email), tRegisterBM.Email);
                    await tUsers.LoadAsync();
                    if (tUsers.Any())
                    {
                        throw new FaultException("已有相同邮箱的用户！", new FaultCode("注册用户"));
                    }
                    // The Email parameter and WhereSql are both reset before GroupId is added, so
                    // the count below does not also filter by email.
                    tUsers.LoadParameters.Remove(nameof(UserEntity.Email));
                    tUsers.WhereSql = null;
                }
                tUsers.LoadParameters.Add(nameof(UserEntity.GroupId), tUserGroup.Id);
                // OrderNo continues the group's numbering: with 3 users already in the group, the
                // new user gets OrderNo 4, cast to short.
                int tUsersCount = await tUsers.CountAsync();
                UserEntity tUser = new UserEntity
                {
                    Nickname = tRegisterBM.Nickname,
                    Email = tRegisterBM.Email,
                    MachineCodes = tRegisterBM.MachineCode,
                    IsAdmin = tIsAdmin,
                    OrderNo = (short)(tUsersCount + 1),
                    GroupId = tUserGroup.Id
                };
                // Only the hash is stored; VerifyAccount recomputes it with the same formats at
                // login.
                if (!SHAHasher.HashString(tRegisterBM.Password, ECryptStringFormat.PlainText, EBase64Format.FormattingWithLineBreaks, out string tPasswordHash))
                {
                    throw new FaultException("计算散列密码失败！", new FaultCode("注册用户"));
                }
                tUser.PasswordHash = tPasswordHash;
                tUsers.Add(tUser);
                // This save result is not checked here; it reaches the client through Success and
                // ExceptionMessage in the reply.
                tSaveResult = await tUsers.SaveAsync();
                // Loads user Id 1 so its nickname and email go into the reply.
                UserEntity tAdmin = new UserEntity();
                tAdmin.Initialize(EEntityMode.EditSingle, 1);
                await tAdmin.LoadAsync(false);
                //
                string tExceptionMessage = tSaveResult.Item2?.Message;
                RegisterDTO tNormalDTO = new RegisterDTO
                {
                    Success = HSaveResult.Check(tSaveResult),
                    ExceptionMessage = tExceptionMessage,
                    AdminNickname = tAdmin.Nickname,
                    AdminEmail = tAdmin.Email
                };
                return this.EncryptDTO(tNormalDTO);
            }
            catch (FaultException) { throw; }
            catch (Exception ex)
            {
                // Same wrapping and logging as in GetServiceInfo.
                ExceptionDetail tExceptionDetail = new ExceptionDetail(ex);
                if (ex is DbException)
                {
                    DbException tDBException = ex as DbException;
                    ServiceLogger.Warn(tDBException.ToString());
                    tExceptionDetail.HelpLink = tDBException.ErrorCode.ToString();
                }
                else
                {
                    ServiceLogger.Error(ex.ToString());
                }
                throw new FaultException<ExceptionDetail>(tExceptionDetail, cCommonExceptionReason); //FaultException > CommunicationException
            }
        }

        /// <summary>
        /// 3 states: true-Verified; false-Denied; null-Unknown (Email-Mismatch/MachineCode-NotRecorded) 
        /// </summary>
        /// <returns></returns>
        public async Task<SSLParm> Login(SSLParm sslParm)
        {
            try
            {
                // Only a correct password with no machine denial changes instance state; every
                // other outcome just returns the verification flags.
                DBConnection.ConnectDB(this.DBFilePath, this.DBPassword, ServiceLogger);
                LoginBM tLoginBM = this.DecryptBM<LoginBM>(sslParm);
                LoginDTO tLoginDTO = new LoginDTO();
                (bool? passwordCorrect, bool machineMismatch, UserEntity tUser) = await this.VerifyAccount(tLoginBM);
                tLoginDTO.PasswordCorrect = passwordCorrect;
                tLoginDTO.MachineDenied = machineMismatch;
                // Example: (true, false, user) from VerifyAccount passes. (null, true, user) for a
                // group-1 non-admin and (true, true, user) for an unlisted machine code do not,
                // and those replies carry no UserId.
                if (tLoginDTO.PasswordCorrect != null && tLoginDTO.PasswordCorrect.Value && !tLoginDTO.MachineDenied)
                {
                    tLoginDTO.UserId = tUser.Id;
                    // Authorities for group 1 are loaded per user, those of other groups per
                    // group.
                    if (tUser.GroupId == 1)
                    {
                        this.EntryAuthorities.LoadParameters[nameof(EntryAuthorityEntity.UserId)] = tUser.Id;
                    }
                    else
                    {
                        this.EntryAuthorities.LoadParameters[nameof(EntryAuthorityEntity.UserGroupId)] = tUser.GroupId;
                    }
                    await this.EntryAuthorities.LoadAsync();
                    // UserGroup and User are set only after authorities load; CheckAuthorization
                    // needs both to be non-null.
                    this.UserGroup = new UserGroupEntity();
                    this.UserGroup.Initialize(EEntityMode.EditSingle, tUser.GroupId);
                    await this.UserGroup.LoadAsync(false);
                    //
                    this.User = tUser;
                    // VerifyAccount loaded this entity by Email, so the query parameters are reset
                    // to select by Id from now on.
                    this.User.QueryParameters.Clear();
                    this.User.QueryParameters.Add(nameof(UserEntity.Id), tUser.Id);
                    //
                    this._ServiceLogger = LogManager.GetLogger("C_Service_Logs").WithProperty("UserId_From_DB", tUser.Id.ToString()); //To record into this session's ILoggers.
                    this._UserLogger = LogManager.GetLogger("C_User_Logs").WithProperty("UserId_From_DB", tUser.Id.ToString());
                }
                return this.EncryptDTO(tLoginDTO);
            }
            catch (FaultException) { throw; }
            catch (Exception ex)
            {
                // Same wrapping and logging as in GetServiceInfo.
                ExceptionDetail tExceptionDetail = new ExceptionDetail(ex);
                if (ex is DbException)
                {
                    DbException tDBException = ex as DbException;
                    ServiceLogger.Warn(tDBException.ToString());
                    tExceptionDetail.HelpLink = tDBException.ErrorCode.ToString();
                }
                else
                {
                    ServiceLogger.Error(ex.ToString());
                }
                throw new FaultException<ExceptionDetail>(tExceptionDetail, cCommonExceptionReason); //FaultException > CommunicationException
            }
        }

        /// <summary>
        /// Returns (passwordCorrect, machineMismatch, user): (null, false, null) for an unknown
        /// email, (false, false, user) for a wrong password, and (null, true, user) for a group-1
        /// user without IsAdmin. Otherwise it returns (true, mismatch, user).
        /// </summary>
        private async Task<Tuple<bool?, bool, UserEntity>> VerifyAccount(LoginBM bm)
        {
            //
            bool machineMismatch = false;
            UserEntity tUser = new UserEntity();
            tUser.Initialize(EEntityMode.EditSingle);
            tUser.QueryParameters.Add(nameof(UserEntity.Email), bm.Email);
            try
            {
                await tUser.LoadAsync(false);
            }
            catch (InvalidOperationException ex)
            {
                if (ex.HResult == -2146233079) //Sequence contains no elements.
                {
                    return new Tuple<bool?, bool, UserEntity>(null, machineMismatch, null); //Email not registered exception.
                }
                else
                {
                    // Any other InvalidOperationException reaches Login's generic handler.
                    throw;
                }
            }
            //
            bool tIsSuccess;
            string tPasswordHash;
            tIsSuccess = this.SHAHasher.HashString(bm.Password, ECryptStringFormat.PlainText, EBase64Format.FormattingWithLineBreaks, out tPasswordHash);
            if (!tIsSuccess)
            {
                throw new FaultException("计算散列密码失败！", new FaultCode("验证用户"));
            }
            // Plain string equality of two Base64 hashes produced with identical formatting.
            tIsSuccess = tPasswordHash == tUser.PasswordHash;
            if (!tIsSuccess)
            {
                return new Tuple<bool?, bool, UserEntity>(false, machineMismatch, tUser); //Password failure exception.
            }
            //
            if (tUser.GroupId == 1 && tUser.IsAdmin == false)
            {
                return new Tuple<bool?, bool, UserEntity>(null, true, tUser); //Unregistered admin exception.
            }
            // An empty MachineCodes value accepts any machine; otherwise the client's code must
            // equal one entry exactly. Example: stored "A1, B2;C3" splits into A1, B2 and C3, so
            // B2 matches and b2 does not.
            if (!String.IsNullOrEmpty(tUser.MachineCodes))
            {
                machineMismatch = !tUser.MachineCodes.Split(new[] { ',', ';', '，', '；', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Contains(bm.MachineCode);
            }
            return new Tuple<bool?, bool, UserEntity>(tIsSuccess, machineMismatch, tUser);
        }

        /// <summary>
        /// Fixed reply that needs neither a key number nor a login.
        /// </summary>
        public string Hello()
        {
            return "Hello!";
        }

        /// <summary>
        /// Only user Id 1 may move the database file; the new path arrives encrypted.
        /// </summary>
        public void MoveDBFile(SSLParm sslParm)
        {
            //
            String reasonText = "移动配置库";
            if (this.User == null || this.User.Id != 1)
            {
                throw new FaultException($"只有超级管理员才能移动服务端配置库！", new FaultCode(reasonText));
            }
            //
            string tFilePath = this.DecryptString(sslParm);
            // 259 keeps the path within the Windows 260-character MAX_PATH, which counts the
            // terminating null.
            if (tFilePath.Length > 259)
            {
                throw new FaultException($"新{DBConnection.cDB_Short_Caption}路径长度不能超过259个字符！", new FaultCode(reasonText));
            }
            try
            {
                // The move runs before the setter, so the registry and cache change only when
                // File.Move succeeds; on failure the exception is logged and returned as a generic
                // fault.
                System.IO.File.Move(this.DBFilePath, tFilePath);
                this.DBFilePath = tFilePath;
            }
            catch (Exception ex)
            {
                this.ServiceLogger.Error(ex.ToString());
                throw new FaultException<ExceptionDetail>(new ExceptionDetail(ex), UserAuthorization.cCommonExceptionReason); //FaultException > CommunicationException
            }
        }
        #endregion

        #region AccessAuthority-Common
        /// <summary>
        /// Pass bm = null when ExecuteReader.
        /// Function will audit the actions/reads/writes of users. However, it will skip
        /// Admin(Id == 1) and the frequent queries GetFileSize and CountDirectoryEntries. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="bm">Should pass bm other than null if used.</param>
        /// <param name="action">No need to pass.</param>
        /// <exception cref="FaultException"></exception>
        protected void CheckAuthorization<T>(T bm, [System.Runtime.CompilerServices.CallerMemberName] string action = null) where T : class
        {
            //
            if (this.UserGroup == null || this.User == null)
            {
                throw new FaultException("未验证授权！", new FaultCode("检查授权")); //防止未Login直接运行其他接口，例如：Login()没有授权。
            }
            //
            bool isAdmin = this.User.Id == 1;
            if (bm != null && action != "GetFileSize" && action != "CountDirectoryEntries" && !isAdmin)
            {
                // With User.Id 5 in group 2 the record reads "UserId=5,UserGroupId=2: " followed
                // by bm.ToString(), so each request type's ToString decides what is audited.
                string tRecord = $"UserId={this.User.Id},UserGroupId={this.UserGroup.Id}: {bm.ToString()}";
                this.UserLogger.Info(tRecord);
            }
        }

        /// <summary>
        /// Rejects a zero key number or any empty cipher part before decrypting; the parts are read
        /// through Length, so they must not be null. Decryption uses the instance's
        /// PrivateMixedCrypto, built from the CryptKeyNo set in GetServiceInfo, not from
        /// sslParm.CryptKeyNo.
        /// </summary>
        protected string DecryptString(SSLParm sslParm)
        {
            if (sslParm.CryptKeyNo == 0 || sslParm.CipherIV.Length == 0 || sslParm.CipherKey.Length == 0 || sslParm.CipherData.Length == 0)
            {
                string tLog = $"Empty input parameters in {nameof(DecryptString)}()!";
                ServiceLogger.Warn(tLog);
                throw new FaultException(tLog, new FaultCode("解密字符串"));
            }
            string tPlainText;
            int tStatus = PrivateMixedCrypto.Decrypt(sslParm.CipherIV, sslParm.CipherKey, sslParm.CipherData, out tPlainText);
            // A negative status means failure; the returned plain text is included in the logged
            // and thrown message.
            if (tStatus < 0)
            {
                string tLog = $"Fail to decrypt string! [{tStatus}]({tPlainText})";
                ServiceLogger.Warn(tLog);
                throw new FaultException(tLog, new FaultCode("解密字符串"));
            }
            //
            return tPlainText;
        }

        /// <summary>
        /// The decrypted JSON from the client is mapped onto T by the shared serializer.
        /// </summary>
        protected T DecryptBM<T>(SSLParm sslParm) where T : new()
        {
            string tBMString = this.DecryptString(sslParm);
            T tBM = Serializer.Deserialize<T>(tBMString);
            return tBM;
        }

        /// <summary>
        /// Builds an SSLParm tagged with this instance's CryptKeyNo and fills its IV, key and data
        /// by encrypting with PublicMixedCrypto. Empty input or a negative status throws a fault.
        /// </summary>
        protected SSLParm EncryptString(string plainText)
        {
            if (String.IsNullOrEmpty(plainText))
            {
                string tLog = $"plainText is null or empty in {nameof(EncryptString)}()!";
                ServiceLogger.Warn(tLog);
                throw new FaultException(tLog, new FaultCode("加密字符串"));
            }
            SSLParm tSSLParm = new SSLParm(this.CryptKeyNo);
            int tStatus = PublicMixedCrypto.Encrypt(plainText, out tSSLParm.CipherIV, out tSSLParm.CipherKey, out tSSLParm.CipherData);
            if (tStatus < 0)
            {
                string tLog = $"Fail to encrypt in {nameof(EncryptString)}()! [{tStatus}]";
                ServiceLogger.Warn(tLog);
                throw new FaultException(tLog, new FaultCode("加密字符串"));
            }
            return tSSLParm;
        }

        /// <summary>
        /// Every reply passes through here: the DTO is serialized to JSON, then encrypted for the
        /// client's key number.
        /// </summary>
        protected SSLParm EncryptDTO<T>(T dto)
        {
            string tDTOString = this.Serializer.Serialize(dto);
            return this.EncryptString(tDTOString);
        }
        #endregion
        #endregion
    }
}
