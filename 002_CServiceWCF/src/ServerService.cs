using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Web.Administration;

namespace C_Service_WCF
{
    /// <summary>
    /// The service the host creates: one instance per session, holding the key number, the user,
    /// the user group and the entry authorities of its login. Calls of one session may run at the
    /// same time (parallel transfers, and StopFSOperation while another call runs).
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ServerService : AccessAuthority, IServerService
    {
        #region Common Constants
        /// <summary>
        /// 本服务的服务名，不能从客户端操作。
        /// </summary>
        private const string cSelfServiceName = "C_Service";

        /// <summary>
        /// 等待Windows服务或网站到达目标状态的时限。
        /// </summary>
        private static readonly TimeSpan cActionTimeout = TimeSpan.FromSeconds(15);
        #endregion

        #region Private Fields
        /// <summary>
        /// Cancelled by StopFSOperation (or when the session closes), then replaced, so the next
        /// operation is not stopped in advance.
        /// </summary>
        private CancellationTokenSource _FSOperationStop = new CancellationTokenSource();
        #endregion

        #region Common Interface
        public void ServiceBMs(ListByIdsBM bm1, ListByNamesBM bm2, ListByPagesBM bm3, TakeAction4IISBM bm4, TakeAction4WSBM bm5, UploadFileBM bm6, DownloadFileBM bm7, Move_CopyBM bm8, ListDirectoryBM bm9, FindEntryBM bm10, DeleteFileEntryBM bm11, SetIISAutoStartBM bm12, SetWSStartModeBM bm13, SetFileEntryAttributesBM bm14, CountDirectoryEntriesBM bm15, RenameDriveBM bm16, RenameDirectoryBM bm17)
        { }

        public void ServiceDTOs(SiteDTO dto1, ServiceDTO dto2, ListServiceDTO dto3, DriveDTO dto4, FileEntryDTO dto5, FindEntryResult dto6)
        { }
        #endregion

        #region Common Kit
        /// <summary>
        /// Any exception other than a FaultException is logged and becomes the common fault.
        /// </summary>
        private FaultException<ExceptionDetail> CommonFault(Exception ex)
        {
            this.ServiceLogger.Error(ex.ToString());
            return new FaultException<ExceptionDetail>(new ExceptionDetail(ex), cCommonExceptionReason); //FaultException > CommunicationException
        }

        protected override void InstanceContext_Closed(object sender, EventArgs e)
        {
            this._FSOperationStop.Cancel();
        }

        /// <summary>
        /// Orders items by the sorting columns: the first key is the primary order, true means
        /// descending. Columns the item type does not have are skipped.
        /// </summary>
        private static IEnumerable<T> Sort<T>(IEnumerable<T> items, OrderedDictionary sortingColumns)
        {
            IOrderedEnumerable<T> ordered = null;
            if (sortingColumns != null)
            {
                foreach (DictionaryEntry column in sortingColumns)
                {
                    System.Reflection.FieldInfo field = typeof(T).GetField((string)column.Key);
                    if (field == null)
                    {
                        continue;
                    }
                    Func<T, object> key = x => field.GetValue(x);
                    bool descending = (bool)column.Value;
                    if (ordered == null)
                    {
                        ordered = descending ? items.OrderByDescending(key) : items.OrderBy(key);
                    }
                    else
                    {
                        ordered = descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key);
                    }
                }
            }
            return ordered ?? items;
        }
        #endregion

        #region 站点管理
        /// <summary>
        /// IIS is for the super admin and for admins allowed to manage it.
        /// </summary>
        private void CheckIISAuthority()
        {
            if (this.User.Id == 1)
            {
                return;
            }
            if (!this.User.IsAdmin)
            {
                throw new FaultException("您不是管理员，不能管理IIS网站。", new FaultCode("IIS网站"));
            }
            if (!this.User.CanManageIIS)
            {
                throw new FaultException("您没有权限管理IIS网站。", new FaultCode("IIS网站"));
            }
        }

        private static ObjectState GetSiteState(Site site)
        {
            try
            {
                return site.State;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                return ObjectState.Unknown; //例如非HTTP网站或W3SVC已停止。
            }
        }

        /// <summary>
        /// The sites with the given ids; with no ids, every site.
        /// </summary>
        public SSLParm ListSitesByIds(SSLParm sslParm)
        {
            try
            {
                ListByIdsBM tBM = this.DecryptBM<ListByIdsBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckIISAuthority();
                using (ServerManager tServerManager = new ServerManager())
                {
                    IEnumerable<SiteDTO> tSites = tServerManager.Sites
                        .Where(x => tBM.Ids == null || tBM.Ids.Length == 0 || tBM.Ids.Contains(x.Id))
                        .Select(x => new SiteDTO { Id = x.Id, Name = x.Name, ServerAutoStart = x.ServerAutoStart, State = GetSiteState(x) });
                    return this.EncryptDTO(Sort(tSites, tBM.SortingColumns).ToArray());
                }
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// true-reached Started/Stopped; false-failed; null-still starting or stopping.
        /// </summary>
        public async Task<bool?> TakeAction4IIS(SSLParm sslParm)
        {
            try
            {
                TakeAction4IISBM tBM = this.DecryptBM<TakeAction4IISBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckIISAuthority();
                return await Task.Run(() =>
                {
                    using (ServerManager tServerManager = new ServerManager())
                    {
                        Site tSite = tServerManager.Sites.FirstOrDefault(x => x.Id == tBM.Id);
                        if (tSite == null)
                        {
                            return (bool?)false;
                        }
                        try
                        {
                            ObjectState tTarget = tBM.Action == EAction.Stop ? ObjectState.Stopped : ObjectState.Started;
                            if (tBM.Action != EAction.Start && GetSiteState(tSite) != ObjectState.Stopped)
                            {
                                tSite.Stop();
                            }
                            if (tBM.Action != EAction.Stop)
                            {
                                tSite.Start();
                            }
                            DateTime tDeadline = DateTime.Now + cActionTimeout;
                            while (GetSiteState(tSite) != tTarget)
                            {
                                if (DateTime.Now > tDeadline)
                                {
                                    return null;
                                }
                                Thread.Sleep(250);
                            }
                            return true;
                        }
                        catch (Exception ex) when (ex is InvalidOperationException || ex is System.Runtime.InteropServices.COMException)
                        {
                            this.ServiceLogger.Warn(ex.ToString());
                            return false;
                        }
                    }
                });
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// Returns the number of sites whose auto start was set.
        /// </summary>
        public int SetIISAutoStart(SSLParm sslParm)
        {
            try
            {
                SetIISAutoStartBM tBM = this.DecryptBM<SetIISAutoStartBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckIISAuthority();
                using (ServerManager tServerManager = new ServerManager())
                {
                    Site[] tSites = tServerManager.Sites.Where(x => tBM.SiteIds != null && tBM.SiteIds.Contains(x.Id)).ToArray();
                    foreach (Site tSite in tSites)
                    {
                        tSite.ServerAutoStart = tBM.AutoStart;
                    }
                    tServerManager.CommitChanges();
                    return tSites.Length;
                }
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }
        #endregion

        #region 服务管理
        /// <summary>
        /// Windows services are for the super admin and for admins allowed to manage them.
        /// </summary>
        private void CheckWSAuthority()
        {
            if (this.User.Id == 1)
            {
                return;
            }
            if (!this.User.IsAdmin)
            {
                throw new FaultException("您不是管理员，不能管理Windows服务。", new FaultCode("Windows服务"));
            }
            if (!this.User.CanManageWS)
            {
                throw new FaultException("您没有权限管理Windows服务。", new FaultCode("Windows服务"));
            }
        }

        private static ServiceDTO ToServiceDTO(ServiceController sc)
        {
            return new ServiceDTO
            {
                ServiceName = sc.ServiceName,
                DisplayName = sc.DisplayName,
                CanShutdown = sc.CanShutdown,
                ServiceType = sc.ServiceType,
                StartMode = sc.StartType,
                Status = sc.Status
            };
        }

        private static ServiceDTO[] ListServices(Func<ServiceController, bool> predicate)
        {
            ServiceController[] tServices = ServiceController.GetServices();
            try
            {
                return tServices.Where(predicate).Select(ToServiceDTO).ToArray();
            }
            finally
            {
                Array.ForEach(tServices, x => x.Dispose());
            }
        }

        /// <summary>
        /// The services among the names that exist; no names give none.
        /// </summary>
        public SSLParm ListServicesByNames(SSLParm sslParm)
        {
            try
            {
                ListByNamesBM tBM = this.DecryptBM<ListByNamesBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckWSAuthority();
                string[] tNames = tBM.Names ?? new string[0];
                ServiceDTO[] tServices = ListServices(x => tNames.Contains(x.ServiceName, StringComparer.OrdinalIgnoreCase));
                return this.EncryptDTO(Sort(tServices, tBM.SortingColumns).ToArray());
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// One page of all services (PageIndex from 0; PageSize 0 gives all) and their total count.
        /// </summary>
        public SSLParm ListServicesByPages(SSLParm sslParm)
        {
            try
            {
                ListByPagesBM tBM = this.DecryptBM<ListByPagesBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckWSAuthority();
                ServiceDTO[] tServices = Sort(ListServices(x => true), tBM.SortingColumns).ToArray();
                ListServiceDTO tDTO = new ListServiceDTO
                {
                    TotalCount = tServices.Length,
                    Services = tBM.PageSize <= 0 ? tServices : tServices.Skip(tBM.PageIndex * tBM.PageSize).Take(tBM.PageSize).ToArray()
                };
                return this.EncryptDTO(tDTO);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// true-reached Running (start, restart) or Stopped (stop); false-failed; null-not there
        /// yet when the wait ran out.
        /// </summary>
        public async Task<bool?> TakeAction4WS(SSLParm sslParm)
        {
            try
            {
                TakeAction4WSBM tBM = this.DecryptBM<TakeAction4WSBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckWSAuthority();
                if (string.Equals(tBM.Name, cSelfServiceName, StringComparison.OrdinalIgnoreCase))
                {
                    throw new FaultException("无法从此处对本服务操作！应到服务端机器上进行。", new FaultCode("Windows服务"));
                }
                return await Task.Run(() =>
                {
                    using (ServiceController tService = new ServiceController(tBM.Name))
                    {
                        try
                        {
                            if (tBM.Action != EAction.Start && tService.Status != ServiceControllerStatus.Stopped)
                            {
                                tService.Stop();
                                tService.WaitForStatus(ServiceControllerStatus.Stopped, cActionTimeout);
                            }
                            if (tBM.Action != EAction.Stop)
                            {
                                tService.Start();
                                tService.WaitForStatus(ServiceControllerStatus.Running, cActionTimeout);
                            }
                            return (bool?)true;
                        }
                        catch (System.ServiceProcess.TimeoutException)
                        {
                            return null;
                        }
                        catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception)
                        {
                            this.ServiceLogger.Warn(ex.ToString());
                            return false;
                        }
                    }
                });
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// null when every service got the start mode, else the text of what failed.
        /// </summary>
        public SSLParm SetWSStartMode(SSLParm sslParm)
        {
            try
            {
                SetWSStartModeBM tBM = this.DecryptBM<SetWSStartModeBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckWSAuthority();
                List<string> tErrors = new List<string>();
                foreach (string tName in tBM.ServiceNames ?? new string[0])
                {
                    if (tBM.StartMode == ServiceStartMode.Disabled && string.Equals(tName, cSelfServiceName, StringComparison.OrdinalIgnoreCase))
                    {
                        tErrors.Add($"无法从此处禁用本服务“{tName}”！");
                        continue;
                    }
                    uint tResult = Win32Service.ChangeStartMode(tName, tBM.StartMode);
                    if (tResult != 0)
                    {
                        tErrors.Add($"服务“{tName}”的启动类型设置失败（{tResult}）！");
                    }
                }
                return tErrors.Count == 0 ? null : this.EncryptString(string.Join(Environment.NewLine, tErrors));
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }
        #endregion

        #region 文件系统管理
        #region 条目权限
        private static bool PathPartEquals(string a, string b)
        {
            return string.Equals(a, b, Path.DirectorySeparatorChar == '\\' ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// Whether the session may use the right (SingleEnter, SingleRead or SingleWrite) on the
        /// directory. User 1 may do everything. The rights of the directory are its own Single
        /// flags and the Cascade flags of its ancestors in the user's (group 1) or the group's
        /// entry authorities; a whitelist grants those rights, a blacklist denies them.
        /// </summary>
        private bool HasEntryAuthority(string directoryPath, EAccessAuthority right)
        {
            if (this.User.Id == 1)
            {
                return true;
            }
            string tFullPath = Path.GetFullPath(directoryPath);
            EntryAuthorityEntity tNode = null;
            string tRest = null;
            foreach (EntryAuthorityEntity tRoot in this.EntryAuthorities.Where(x => x.ParentId == null))
            {
                string tRootPath = tRoot.PathPart.TrimEnd('\\', '/');
                bool tIsRootOf = PathPartEquals(tFullPath.TrimEnd('\\', '/'), tRootPath)
                    || (tFullPath.Length > tRootPath.Length && PathPartEquals(tFullPath.Substring(0, tRootPath.Length), tRootPath)
                        && (tFullPath[tRootPath.Length] == Path.DirectorySeparatorChar || tFullPath[tRootPath.Length] == Path.AltDirectorySeparatorChar));
                if (tIsRootOf && (tNode == null || tRoot.PathPart.Length > tNode.PathPart.Length))
                {
                    tNode = tRoot;
                    tRest = tFullPath.Length > tRootPath.Length ? tFullPath.Substring(tRootPath.Length) : string.Empty;
                }
            }
            EAccessAuthority tCascade = EAccessAuthority.None;
            if (tNode != null)
            {
                foreach (string tPart in tRest.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
                {
                    tCascade |= (EAccessAuthority)(((byte)tNode.AccessAuthority >> 3) & 7);
                    int tParentId = tNode.Id;
                    tNode = this.EntryAuthorities.FirstOrDefault(x => x.ParentId == tParentId && PathPartEquals(x.PathPart, tPart));
                    if (tNode == null)
                    {
                        break;
                    }
                }
            }
            EAccessAuthority tSingle = tNode == null ? EAccessAuthority.None
                : tNode.AccessAuthority & (EAccessAuthority.SingleEnter | EAccessAuthority.SingleRead | EAccessAuthority.SingleWrite);
            bool tHasRight = ((tSingle | tCascade) & right) != 0;
            bool tBlacklist = this.UserGroup.Id == 1 ? this.User.Whitelist_Blacklist : this.UserGroup.Whitelist_Blacklist;
            return tBlacklist ? !tHasRight : tHasRight;
        }

        /// <summary>
        /// The directory that holds an entry; a root stands for itself.
        /// </summary>
        private static string ParentOf(string path)
        {
            string tFullPath = Path.GetFullPath(path);
            string tRoot = Path.GetPathRoot(tFullPath);
            return PathPartEquals(tFullPath, tRoot) ? tRoot : Path.GetDirectoryName(tFullPath.TrimEnd('\\', '/'));
        }

        private void CheckEntryAuthority(string directoryPath, EAccessAuthority right, string caption)
        {
            if (!this.HasEntryAuthority(directoryPath, right))
            {
                string tRight = right == EAccessAuthority.SingleWrite ? "写入" : right == EAccessAuthority.SingleRead ? "读取" : "进入";
                throw new FaultException($"没有{tRight}目录“{directoryPath}”的权限！", new FaultCode(caption));
            }
        }
        #endregion

        #region 目录列表
        /// <summary>
        /// Like the client's local listing: directories first, then files, each by name; hidden
        /// entries only when asked, entries both hidden and system never.
        /// </summary>
        private static IEnumerable<FileSystemInfo> ListEntries(DirectoryInfo directory, CountDirectoryEntriesBM bm)
        {
            IEnumerable<FileSystemInfo> tDirectories = bm.ListType.HasFlag(EDirectoryListType.Directory)
                ? directory.GetDirectories().OrderBy(x => x.Name) : Enumerable.Empty<FileSystemInfo>();
            IEnumerable<FileSystemInfo> tFiles = bm.ListType.HasFlag(EDirectoryListType.File)
                ? directory.GetFiles().OrderBy(x => x.Name) : Enumerable.Empty<FileSystemInfo>();
            return tDirectories.Concat(tFiles).Where(x => (bm.ShowHiddenEntries || !x.Attributes.HasFlag(FileAttributes.Hidden))
                && !(x.Attributes.HasFlag(FileAttributes.Hidden) && x.Attributes.HasFlag(FileAttributes.System)));
        }

        private static FileEntryDTO ToFileEntryDTO(FileSystemInfo info)
        {
            return new FileEntryDTO
            {
                Name = info.Name,
                Attributes = info.Attributes,
                Size = (info as FileInfo)?.Length,
                CreationTime = info.CreationTime,
                LastWriteTime = info.LastWriteTime,
                LastAccessTime = info.LastAccessTime
            };
        }

        public SSLParm ListDrives(string log)
        {
            try
            {
                this.CheckAuthorization(log);
                DriveDTO[] tDrives = DriveInfo.GetDrives().Where(x => x.IsReady).Select(x => new DriveDTO
                {
                    Name = x.Name,
                    VolumeLabel = x.VolumeLabel,
                    TotalSize = x.TotalSize,
                    TotalFreeSpace = x.TotalFreeSpace
                }).ToArray();
                return this.EncryptDTO(tDrives);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// -1: the directory does not exist; -2: no access.
        /// </summary>
        public int CountDirectoryEntries(SSLParm sslParm)
        {
            try
            {
                CountDirectoryEntriesBM tBM = this.DecryptBM<CountDirectoryEntriesBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!Directory.Exists(tBM.DirectoryPath))
                {
                    return -1;
                }
                if (!this.HasEntryAuthority(tBM.DirectoryPath, EAccessAuthority.SingleEnter))
                {
                    return -2;
                }
                return ListEntries(new DirectoryInfo(tBM.DirectoryPath), tBM).Count();
            }
            catch (UnauthorizedAccessException) { return -2; }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// null: the directory does not exist; no access gives no entries.
        /// </summary>
        public SSLParm ListDirectory(SSLParm sslParm)
        {
            try
            {
                ListDirectoryBM tBM = this.DecryptBM<ListDirectoryBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!Directory.Exists(tBM.DirectoryPath))
                {
                    return null;
                }
                FileEntryDTO[] tEntries;
                try
                {
                    tEntries = this.HasEntryAuthority(tBM.DirectoryPath, EAccessAuthority.SingleEnter)
                        ? ListEntries(new DirectoryInfo(tBM.DirectoryPath), tBM).Skip(tBM.StartIndex).Take(tBM.ListingNumber).Select(ToFileEntryDTO).ToArray()
                        : new FileEntryDTO[0];
                }
                catch (UnauthorizedAccessException)
                {
                    tEntries = new FileEntryDTO[0];
                }
                return this.EncryptDTO(tEntries);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }
        #endregion

        #region 条目信息
        public SSLParm GetFileAttributes(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                if (!File.Exists(tPath))
                {
                    return null;
                }
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleEnter, "获取文件属性");
                return this.EncryptDTO(ToFileEntryDTO(new FileInfo(tPath)));
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        public SSLParm GetDirectoryAttributes(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                if (!Directory.Exists(tPath))
                {
                    return null;
                }
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleEnter, "获取目录属性");
                return this.EncryptDTO(ToFileEntryDTO(new DirectoryInfo(tPath)));
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// null: the file does not exist or may not be seen.
        /// </summary>
        public long? GetFileSize(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                if (!File.Exists(tPath) || !this.HasEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleEnter))
                {
                    return null;
                }
                return new FileInfo(tPath).Length;
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// Like the client's local twin: null when the directory does not exist, on stop or on an
        /// unexpected IO error; -1 when access is denied; -2 on the device data error.
        /// </summary>
        public long? GetDirectorySize(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                if (!Directory.Exists(tPath))
                {
                    return null;
                }
                if (!this.HasEntryAuthority(tPath, EAccessAuthority.SingleEnter))
                {
                    return -1;
                }
                return CalculateDirectorySize(new DirectoryInfo(tPath), this._FSOperationStop.Token);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        private static long? CalculateDirectorySize(DirectoryInfo directory, CancellationToken stop)
        {
            long tSize = 0;
            try
            {
                foreach (FileSystemInfo tInfo in directory.GetFileSystemInfos())
                {
                    if (stop.IsCancellationRequested)
                    {
                        return null;
                    }
                    if (tInfo is FileInfo tFile)
                    {
                        tSize += tFile.Length;
                    }
                    else
                    {
                        long? tSubSize = CalculateDirectorySize((DirectoryInfo)tInfo, stop);
                        if (tSubSize == null || tSubSize < 0)
                        {
                            return tSubSize;
                        }
                        tSize += tSubSize.Value;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
            catch (IOException ex)
            {
                return ex.HResult == -2147024864 ? -2 : (long?)null;
            }
            return tSize;
        }

        public bool CheckFileExisted(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleEnter, "检查文件");
                return File.Exists(tPath);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        public bool CheckDirectoryExisted(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleEnter, "检查目录");
                return Directory.Exists(tPath);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// The MD5 of the file as lower-case hex, as the client computes it; "" when the file cannot
        /// be read, may not be read or the operation was stopped.
        /// </summary>
        public async Task<string> CalculateFileMD5(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                if (!File.Exists(tPath) || !this.HasEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleRead))
                {
                    return string.Empty;
                }
                CancellationToken tStop = this._FSOperationStop.Token;
                return await Task.Run(() =>
                {
                    try
                    {
                        using (MD5 tMD5 = MD5.Create())
                        using (FileStream tStream = new FileStream(tPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            byte[] tBuffer = new byte[1 << 20];
                            int tRead;
                            while ((tRead = tStream.Read(tBuffer, 0, tBuffer.Length)) > 0)
                            {
                                if (tStop.IsCancellationRequested)
                                {
                                    return string.Empty;
                                }
                                tMD5.TransformBlock(tBuffer, 0, tRead, null, 0);
                            }
                            tMD5.TransformFinalBlock(tBuffer, 0, 0);
                            return string.Concat(tMD5.Hash.Select(x => x.ToString("x2")));
                        }
                    }
                    catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                    {
                        return string.Empty;
                    }
                });
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }
        #endregion

        #region 文件传输
        /// <summary>
        /// Writes the block: a new file (or one overwritten) when Create_Append is false, appended
        /// otherwise.
        /// </summary>
        public async Task UploadFile(SSLParm sslParm, byte[] data)
        {
            try
            {
                UploadFileBM tBM = this.DecryptBM<UploadFileBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckEntryAuthority(ParentOf(tBM.FullPath), EAccessAuthority.SingleWrite, "上传文件");
                if (!tBM.Create_Append && File.Exists(tBM.FullPath))
                {
                    File.SetAttributes(tBM.FullPath, File.GetAttributes(tBM.FullPath) & ~FileAttributes.ReadOnly);
                }
                using (FileStream tStream = new FileStream(tBM.FullPath, tBM.Create_Append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    await tStream.WriteAsync(data ?? new byte[0], 0, data?.Length ?? 0);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FaultException(ex.Message, new FaultCode("上传文件"));
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// The bytes from Offset, at most Count; null when the file is gone, none when it may not
        /// be read.
        /// </summary>
        public async Task<byte[]> DownloadFile(SSLParm sslParm)
        {
            try
            {
                DownloadFileBM tBM = this.DecryptBM<DownloadFileBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!File.Exists(tBM.FilePath))
                {
                    return null;
                }
                if (!this.HasEntryAuthority(ParentOf(tBM.FilePath), EAccessAuthority.SingleRead))
                {
                    return new byte[0];
                }
                try
                {
                    using (FileStream tStream = new FileStream(tBM.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        tStream.Seek(tBM.Offset, SeekOrigin.Begin);
                        byte[] tBuffer = new byte[Math.Max(0, Math.Min((long)tBM.Count, tStream.Length - tBM.Offset))];
                        int tTotal = 0;
                        int tRead;
                        while (tTotal < tBuffer.Length && (tRead = await tStream.ReadAsync(tBuffer, tTotal, tBuffer.Length - tTotal)) > 0)
                        {
                            tTotal += tRead;
                        }
                        return tBuffer;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return new byte[0];
                }
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }
        #endregion

        #region 条目编辑
        public void SetFileEntryAttributes(SSLParm sslParm)
        {
            try
            {
                SetFileEntryAttributesBM tBM = this.DecryptBM<SetFileEntryAttributesBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckEntryAuthority(ParentOf(tBM.FullPath), EAccessAuthority.SingleWrite, "设置属性");
                const FileAttributes cNotSettable = FileAttributes.Directory | FileAttributes.Device | FileAttributes.Compressed
                    | FileAttributes.Encrypted | FileAttributes.ReparsePoint | FileAttributes.SparseFile;
                File.SetAttributes(tBM.FullPath, tBM.Attributes & ~cNotSettable);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// true-deleted; false-did not exist; null-may not or could not be deleted. Remove_Delete
        /// false sends the file to the recycle bin.
        /// </summary>
        public bool? DeleteFile(SSLParm sslParm)
        {
            try
            {
                DeleteFileEntryBM tBM = this.DecryptBM<DeleteFileEntryBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!File.Exists(tBM.FullPath))
                {
                    return false;
                }
                if (!this.HasEntryAuthority(ParentOf(tBM.FullPath), EAccessAuthority.SingleWrite))
                {
                    return null;
                }
                try
                {
                    if (tBM.Remove_Delete)
                    {
                        File.SetAttributes(tBM.FullPath, File.GetAttributes(tBM.FullPath) & ~FileAttributes.ReadOnly);
                        File.Delete(tBM.FullPath);
                    }
                    else
                    {
                        FileSystem.DeleteFile(tBM.FullPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                    }
                    return true;
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
                {
                    this.ServiceLogger.Warn(ex.ToString());
                    return null;
                }
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// Deletes the directory with all it holds (or sends it to the recycle bin); a missing one
        /// is left as it is.
        /// </summary>
        public void DeleteDirectory(SSLParm sslParm)
        {
            try
            {
                DeleteFileEntryBM tBM = this.DecryptBM<DeleteFileEntryBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!Directory.Exists(tBM.FullPath))
                {
                    return;
                }
                this.CheckEntryAuthority(ParentOf(tBM.FullPath), EAccessAuthority.SingleWrite, "删除目录");
                if (tBM.Remove_Delete)
                {
                    DeleteDirectoryTree(new DirectoryInfo(tBM.FullPath), this._FSOperationStop.Token);
                }
                else
                {
                    FileSystem.DeleteDirectory(tBM.FullPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FaultException(ex.Message, new FaultCode("删除目录"));
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        private static void DeleteDirectoryTree(DirectoryInfo directory, CancellationToken stop)
        {
            foreach (FileSystemInfo tInfo in directory.GetFileSystemInfos())
            {
                if (stop.IsCancellationRequested)
                {
                    return;
                }
                if (tInfo is DirectoryInfo tSubDirectory)
                {
                    DeleteDirectoryTree(tSubDirectory, stop);
                }
                else
                {
                    tInfo.Attributes &= ~FileAttributes.ReadOnly;
                    tInfo.Delete();
                }
            }
            directory.Attributes &= ~FileAttributes.ReadOnly;
            directory.Delete();
        }

        /// <summary>
        /// true: a directory of that name existed already; false: it was created.
        /// </summary>
        public bool CreateDirectory(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleWrite, "创建目录");
                if (Directory.Exists(tPath))
                {
                    return true;
                }
                Directory.CreateDirectory(tPath);
                return false;
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// true: a file of that name existed already; false: an empty file was created.
        /// </summary>
        public bool CreateFile(SSLParm sslParm)
        {
            try
            {
                string tPath = this.DecryptString(sslParm);
                this.CheckAuthorization(tPath);
                this.CheckEntryAuthority(ParentOf(tPath), EAccessAuthority.SingleWrite, "创建文件");
                if (File.Exists(tPath))
                {
                    return true;
                }
                File.Create(tPath).Dispose();
                File.SetAttributes(tPath, FileAttributes.Archive);
                return false;
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        public void RenameDrive(SSLParm sslParm)
        {
            try
            {
                RenameDriveBM tBM = this.DecryptBM<RenameDriveBM>(sslParm);
                this.CheckAuthorization(tBM);
                this.CheckEntryAuthority(tBM.Name, EAccessAuthority.SingleWrite, "修改卷标");
                new DriveInfo(tBM.Name).VolumeLabel = tBM.NewLabel;
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// true-renamed; false-missing or may not be renamed.
        /// </summary>
        public bool RenameDirectory(SSLParm sslParm)
        {
            try
            {
                RenameDirectoryBM tBM = this.DecryptBM<RenameDirectoryBM>(sslParm);
                this.CheckAuthorization(tBM);
                string tParent = ParentOf(tBM.FullPath);
                if (!Directory.Exists(tBM.FullPath) || !this.HasEntryAuthority(tParent, EAccessAuthority.SingleWrite))
                {
                    return false;
                }
                Directory.Move(tBM.FullPath, Path.Combine(tParent, tBM.NewName));
                return true;
            }
            catch (UnauthorizedAccessException) { return false; }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// A move needs Write on the source's directory, a copy Read; the target's directory needs
        /// Write.
        /// </summary>
        private bool MayMove_Copy(Move_CopyBM bm)
        {
            return this.HasEntryAuthority(ParentOf(bm.OldPath), bm.Move_Copy ? EAccessAuthority.SingleRead : EAccessAuthority.SingleWrite)
                && this.HasEntryAuthority(ParentOf(bm.NewPath), EAccessAuthority.SingleWrite);
        }

        /// <summary>
        /// true-done; false-may not (no right, read-only, denied); null-the source file does not
        /// exist. An existing target raises an error.
        /// </summary>
        public bool? Move_CopyFile(SSLParm sslParm)
        {
            try
            {
                Move_CopyBM tBM = this.DecryptBM<Move_CopyBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!File.Exists(tBM.OldPath))
                {
                    return null;
                }
                if (!this.MayMove_Copy(tBM))
                {
                    return false;
                }
                if (tBM.Move_Copy)
                {
                    File.Copy(tBM.OldPath, tBM.NewPath, false);
                }
                else
                {
                    File.Move(tBM.OldPath, tBM.NewPath);
                }
                return true;
            }
            catch (UnauthorizedAccessException) { return false; }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        /// <summary>
        /// Same answers as Move_CopyFile. A copy recreates the tree file by file like the client's
        /// local twin (system files skipped, differing targets overwritten); a move across volumes
        /// copies, then deletes the source.
        /// </summary>
        public bool? Move_CopyDirectory(SSLParm sslParm)
        {
            try
            {
                Move_CopyBM tBM = this.DecryptBM<Move_CopyBM>(sslParm);
                this.CheckAuthorization(tBM);
                if (!Directory.Exists(tBM.OldPath))
                {
                    return null;
                }
                if (!this.MayMove_Copy(tBM))
                {
                    return false;
                }
                CancellationToken tStop = this._FSOperationStop.Token;
                if (!tBM.Move_Copy && PathPartEquals(Path.GetPathRoot(Path.GetFullPath(tBM.OldPath)), Path.GetPathRoot(Path.GetFullPath(tBM.NewPath))))
                {
                    Directory.Move(tBM.OldPath, tBM.NewPath);
                }
                else
                {
                    CopyDirectoryTree(new DirectoryInfo(tBM.OldPath), tBM.NewPath, tStop);
                    if (!tBM.Move_Copy && !tStop.IsCancellationRequested)
                    {
                        DeleteDirectoryTree(new DirectoryInfo(tBM.OldPath), tStop);
                    }
                }
                return true;
            }
            catch (UnauthorizedAccessException) { return false; }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        private static void CopyDirectoryTree(DirectoryInfo source, string targetPath, CancellationToken stop)
        {
            Directory.CreateDirectory(targetPath);
            foreach (FileSystemInfo tInfo in source.GetFileSystemInfos())
            {
                if (stop.IsCancellationRequested)
                {
                    return;
                }
                string tTargetSubPath = Path.Combine(targetPath, tInfo.Name);
                if (tInfo is FileInfo tFile)
                {
                    if (tFile.Attributes.HasFlag(FileAttributes.System)) // 跳过系统文件
                    {
                        continue;
                    }
                    FileInfo tTarget = new FileInfo(tTargetSubPath);
                    if (!tTarget.Exists || tTarget.Length != tFile.Length || tTarget.LastWriteTime != tFile.LastWriteTime)
                    {
                        tFile.CopyTo(tTargetSubPath, true);
                    }
                }
                else
                {
                    CopyDirectoryTree((DirectoryInfo)tInfo, tTargetSubPath, stop);
                }
            }
        }
        #endregion

        #region 查找条目
        /// <summary>
        /// The next hit after LastSubDirPath/LastEntryName, like the client's local search: null
        /// when the directory does not exist; Path null when there is no (further) hit, "" when
        /// stopped. Directories the session may not enter are not searched.
        /// </summary>
        public SSLParm FindFileEntry(SSLParm sslParm)
        {
            try
            {
                FindEntryBM tBM = this.DecryptBM<FindEntryBM>(sslParm);
                this.CheckAuthorization(tBM);
                string tDirectoryPath = tBM.LastSubDirPath ?? tBM.FindedDirectory;
                if (!Directory.Exists(tDirectoryPath))
                {
                    return null;
                }
                if (!tBM.CaseSensitive)
                {
                    tBM.FindingContent = tBM.FindingContent.ToLower();
                }
                FindEntryResult tResult = this.FindFileOrDirectory(new DirectoryInfo(tDirectoryPath), tBM, tBM.LastEntryName, null, this._FSOperationStop.Token);
                return this.EncryptDTO(tResult);
            }
            catch (FaultException) { throw; }
            catch (Exception ex) { throw this.CommonFault(ex); }
        }

        private static bool IsTargetHit(FileSystemInfo info, FindEntryBM bm)
        {
            string tName = bm.CaseSensitive ? info.Name : info.Name.ToLower();
            switch (bm.FindingPosition)
            {
                case EFindingPosition.Start:
                    return tName.StartsWith(bm.FindingContent);
                case EFindingPosition.End:
                    return tName.EndsWith(bm.FindingContent);
                default:
                    return tName.Contains(bm.FindingContent);
            }
        }

        /// <summary>
        /// Depth first: the entries of a directory before its subdirectories. lastEntryName null
        /// starts at the top and may climb to the parent; string.Empty searches the subtree without
        /// climbing; a name resumes after that entry. prevSubDirName resumes a parent after that
        /// subdirectory. The climb never leaves FindedDirectory.
        /// </summary>
        private FindEntryResult FindFileOrDirectory(DirectoryInfo currentDirectory, FindEntryBM bm, string lastEntryName, string prevSubDirName, CancellationToken stop)
        {
            FindEntryResult tResult = new FindEntryResult();
            bool tMayClimb = currentDirectory.Parent != null && currentDirectory.Parent.FullName.Length >= bm.FindedDirectory.Length;
            if (!this.HasEntryAuthority(currentDirectory.FullName, EAccessAuthority.SingleEnter))
            {
                return tResult;
            }
            if (prevSubDirName != null)
            {
                try
                {
                    bool tFound = false;
                    foreach (DirectoryInfo tSubDirectory in currentDirectory.GetDirectories())
                    {
                        if (!tFound)
                        {
                            tFound = tSubDirectory.Name == prevSubDirName;
                            continue;
                        }
                        tResult = this.FindFileOrDirectory(tSubDirectory, bm, string.Empty, null, stop);
                        if (tResult.Path != null)
                        {
                            break;
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return tResult;
                }
                if (tResult.Path == null && tMayClimb)
                {
                    tResult = this.FindFileOrDirectory(currentDirectory.Parent, bm, null, currentDirectory.Name, stop);
                }
                return tResult;
            }

            FileSystemInfo[] tInfos;
            try
            {
                tInfos = currentDirectory.GetFileSystemInfos();
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException)
            {
                return tResult;
            }
            bool tResumed = string.IsNullOrEmpty(lastEntryName);
            List<DirectoryInfo> tSubDirectories = new List<DirectoryInfo>();
            foreach (FileSystemInfo tInfo in tInfos)
            {
                bool tHidden = tInfo.Attributes.HasFlag(FileAttributes.Hidden);
                if (tHidden && tInfo.Attributes.HasFlag(FileAttributes.System))
                {
                    continue;
                }
                bool tIsFile = tInfo is FileInfo;
                if (!tIsFile)
                {
                    tSubDirectories.Add((DirectoryInfo)tInfo);
                }
                if ((tIsFile ? bm.FindFile : bm.FindDirectory) && (bm.FindHiddenItems || !tHidden))
                {
                    if (!tResumed)
                    {
                        tResumed = tInfo.Name == lastEntryName;
                        continue;
                    }
                    if (IsTargetHit(tInfo, bm))
                    {
                        tResult.Path = tInfo.FullName;
                        tResult.Directory_File = tIsFile;
                        break;
                    }
                }
                if (stop.IsCancellationRequested)
                {
                    tResult.Path = string.Empty;
                    break;
                }
            }
            if (tResult.Path == null)
            {
                foreach (DirectoryInfo tSubDirectory in tSubDirectories)
                {
                    tResult = this.FindFileOrDirectory(tSubDirectory, bm, string.Empty, null, stop);
                    if (tResult.Path != null)
                    {
                        break;
                    }
                }
            }
            if (lastEntryName != string.Empty && tResult.Path == null && tMayClimb)
            {
                tResult = this.FindFileOrDirectory(currentDirectory.Parent, bm, null, currentDirectory.Name, stop);
            }
            return tResult;
        }
        #endregion

        /// <summary>
        /// Stops the running file-system operations of this session.
        /// </summary>
        public void StopFSOperation()
        {
            this.CheckAuthorization<string>(null);
            Interlocked.Exchange(ref this._FSOperationStop, new CancellationTokenSource()).Cancel();
        }
        #endregion
    }
}
