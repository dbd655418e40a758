using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
    /// <summary>
    /// 文件对：主题下的一个本地文件和它对应的远端文件。
    /// LocalPath and RemotePath may start with "{0}\", which stands for the subject's default local
    /// or remote folder. Only the paths are stored; the sizes, attributes and times of the two files
    /// are read from the disk and from the service.
    /// </summary>
    [DisplayName("文件对")]
    [DatabaseTable(null, null, null, null)]
    public class FilePairEntity : Entity
    {
        #region 属性成员

        #region 主键属性

        [PropertyField]
        protected int _Id;

        #endregion

        #region 排序号属性

        [PropertyField]
        protected short _OrderNo;

        #endregion

        #region 本地路径属性

        [PropertyField]
        protected string _LocalPath;

        #endregion

        #region 远端路径属性

        [PropertyField]
        protected string _RemotePath;

        #endregion

        #region 主题ID属性

        [PropertyField]
        protected int _SubjectId;

        #endregion

        #region 文件信息属性

        protected long? _LocalFileSize, _RemoteFileSize;
        protected FileAttributes? _LocalAttributes, _RemoteAttributes;
        protected DateTime? _LocalCreationTime, _LocalLastAccessTime, _LocalLastWriteTime;
        protected DateTime? _RemoteCreationTime, _RemoteLastAccessTime, _RemoteLastWriteTime;
        protected EFileStatus _FileStatus;
        protected ushort _Schedule;

        #endregion

        #endregion

        #region 属性

        /// <summary>
        /// ID(PK)
        /// </summary>
        [DisplayName("ID")]
        [PrimeField]
        public int Id
        {
            get { return _Id; }
            set { if (_Id != value) { _Id = value; OnPropertyChanged(nameof(Id)); } }
        }

        /// <summary>
        /// 序号
        /// </summary>
        [DisplayName("序号")]
        [PlainField]
        public override short OrderNo
        {
            get { return _OrderNo; }
            set { if (_OrderNo != value) { _OrderNo = value; OnPropertyChanged(nameof(OrderNo)); } }
        }

        /// <summary>
        /// 本地路径：a path in the subject's default local folder is kept as "{0}\..."; setting it
        /// also reads the local file's size, attributes and times.
        /// </summary>
        [DisplayName("本地路径")]
        [PlainField]
        public string LocalPath
        {
            get { return _LocalPath; }
            set
            {
                string folder = Subject?.DefaultLocalFolderPath;
                if (!string.IsNullOrEmpty(folder) && value != null && value.StartsWith(folder + "\\", StringComparison.OrdinalIgnoreCase))
                    value = "{0}" + value.Substring(folder.Length);
                if (_LocalPath != value)
                {
                    _LocalPath = value;
                    OnPropertyChanged(nameof(LocalPath));
                    SetLocalFileInfo(CompleteLocalPath);
                }
            }
        }

        /// <summary>
        /// 远端路径
        /// </summary>
        [DisplayName("远端路径")]
        [PlainField]
        public string RemotePath
        {
            get { return _RemotePath; }
            set { if (_RemotePath != value) { _RemotePath = value; OnPropertyChanged(nameof(RemotePath)); } }
        }

        /// <summary>
        /// 主题ID(FK)
        /// </summary>
        [ForeignKeyField]
        public int SubjectId
        {
            get { return _SubjectId; }
            set { if (_SubjectId != value) { _SubjectId = value; OnPropertyChanged(nameof(SubjectId)); } }
        }

        /// <summary>
        /// 所属主题：the pair sits in the subject's FilePairs, whose container is the subject.
        /// </summary>
        private SubjectEntity Subject => Container?.Container as SubjectEntity;

        /// <summary>
        /// 主界面视图模型
        /// </summary>
        private MainViewModel MainViewModel => (Container as FilePairCollection)?.MainViewModel;

        /// <summary>
        /// 本地完整路径（"{0}"换为主题的默认本地文件夹）
        /// </summary>
        public string CompleteLocalPath => CompletePath(LocalPath, Subject?.DefaultLocalFolderPath);

        /// <summary>
        /// 本地文件大小；null为文件不存在
        /// </summary>
        public long? LocalFileSize
        {
            get { return _LocalFileSize; }
            set { if (_LocalFileSize != value) { _LocalFileSize = value; OnPropertyChanged(nameof(LocalFileSize)); } }
        }

        /// <summary>
        /// 本地文件属性
        /// </summary>
        public FileAttributes? LocalAttributes
        {
            get { return _LocalAttributes; }
            set { if (_LocalAttributes != value) { _LocalAttributes = value; OnPropertyChanged(nameof(LocalAttributes)); } }
        }

        /// <summary>
        /// 本地文件创建时间
        /// </summary>
        public DateTime? LocalCreationTime
        {
            get { return _LocalCreationTime; }
            set { if (_LocalCreationTime != value) { _LocalCreationTime = value; OnPropertyChanged(nameof(LocalCreationTime)); } }
        }

        /// <summary>
        /// 本地文件访问时间
        /// </summary>
        public DateTime? LocalLastAccessTime
        {
            get { return _LocalLastAccessTime; }
            set { if (_LocalLastAccessTime != value) { _LocalLastAccessTime = value; OnPropertyChanged(nameof(LocalLastAccessTime)); } }
        }

        /// <summary>
        /// 本地文件修改时间
        /// </summary>
        public DateTime? LocalLastWriteTime
        {
            get { return _LocalLastWriteTime; }
            set { if (_LocalLastWriteTime != value) { _LocalLastWriteTime = value; OnPropertyChanged(nameof(LocalLastWriteTime)); } }
        }

        /// <summary>
        /// 远端文件大小；null为文件不存在（或未知）
        /// </summary>
        public long? RemoteFileSize
        {
            get { return _RemoteFileSize; }
            set { if (_RemoteFileSize != value) { _RemoteFileSize = value; OnPropertyChanged(nameof(RemoteFileSize)); } }
        }

        /// <summary>
        /// 远端文件属性
        /// </summary>
        public FileAttributes? RemoteAttributes
        {
            get { return _RemoteAttributes; }
            set { if (_RemoteAttributes != value) { _RemoteAttributes = value; OnPropertyChanged(nameof(RemoteAttributes)); } }
        }

        /// <summary>
        /// 远端文件创建时间
        /// </summary>
        public DateTime? RemoteCreationTime
        {
            get { return _RemoteCreationTime; }
            set { if (_RemoteCreationTime != value) { _RemoteCreationTime = value; OnPropertyChanged(nameof(RemoteCreationTime)); } }
        }

        /// <summary>
        /// 远端文件访问时间
        /// </summary>
        public DateTime? RemoteLastAccessTime
        {
            get { return _RemoteLastAccessTime; }
            set { if (_RemoteLastAccessTime != value) { _RemoteLastAccessTime = value; OnPropertyChanged(nameof(RemoteLastAccessTime)); } }
        }

        /// <summary>
        /// 远端文件修改时间
        /// </summary>
        public DateTime? RemoteLastWriteTime
        {
            get { return _RemoteLastWriteTime; }
            set { if (_RemoteLastWriteTime != value) { _RemoteLastWriteTime = value; OnPropertyChanged(nameof(RemoteLastWriteTime)); } }
        }

        /// <summary>
        /// 操作状态
        /// </summary>
        public EFileStatus FileStatus
        {
            get { return _FileStatus; }
            set { if (_FileStatus != value) { _FileStatus = value; OnPropertyChanged(nameof(FileStatus)); } }
        }

        /// <summary>
        /// 上传或下载的进度（千分比）
        /// </summary>
        public ushort Schedule
        {
            get { return _Schedule; }
            set { if (_Schedule != value) { _Schedule = value; OnPropertyChanged(nameof(Schedule)); } }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 实体初始化，必须调用
        /// </summary>
        /// <param name="entityMode">实体对象状态</param>
        /// <param name="bottomPKValue">（底层）父主键参考值</param>
        public override void Initialize(EEntityMode entityMode, object bottomPKValue = null)
        {
            base.Initialize(entityMode);

            // 255 is the most the move dialogs accept.
            AddValidation(new StringLengthValidation(nameof(LocalPath), 3, 255));
            AddValidation(new StringLengthValidation(nameof(RemotePath), 3, 255));
        }

        /// <summary>
        /// 远端完整路径（"{0}"换为主题的默认远端文件夹）
        /// </summary>
        public string GetCompleteRemotePath()
        {
            return CompletePath(RemotePath, Subject?.DefaultRemoteFolderPath);
        }

        /// <summary>
        /// "{0}\a.txt" with folder "D:\Pub" gives "D:\Pub\a.txt"; other paths are kept as they are.
        /// </summary>
        private static string CompletePath(string path, string folder)
        {
            if (path != null && path.StartsWith("{0}\\") && !string.IsNullOrEmpty(folder))
                return folder + path.Substring(3);
            return path;
        }

        /// <summary>
        /// 读取本地文件的大小、属性和时间；文件不存在时都为null
        /// </summary>
        private void SetLocalFileInfo(string path)
        {
            bool exists = File.Exists(path);
            var info = exists ? new FileInfo(path) : null;
            LocalFileSize = exists ? info.Length : (long?)null;
            LocalAttributes = exists ? info.Attributes : (FileAttributes?)null;
            LocalCreationTime = exists ? info.CreationTime : (DateTime?)null;
            LocalLastAccessTime = exists ? info.LastAccessTime : (DateTime?)null;
            LocalLastWriteTime = exists ? info.LastWriteTime : (DateTime?)null;
        }

        /// <summary>
        /// 设置远端文件的大小、属性和时间（服务端发来的时间为UTC）；null为文件不存在
        /// </summary>
        private void SetRemoteFileInfo(FileEntryDTO remoteFile)
        {
            RemoteFileSize = remoteFile?.Size;
            RemoteAttributes = remoteFile?.Attributes;
            RemoteCreationTime = remoteFile?.CreationTime.ToLocalTime();
            RemoteLastAccessTime = remoteFile?.LastAccessTime.ToLocalTime();
            RemoteLastWriteTime = remoteFile?.LastWriteTime.ToLocalTime();
        }

        /// <summary>
        /// 远端文件的信息：GetFileAttributes answers null when the file does not exist.
        /// </summary>
        private async Task<FileEntryDTO> GetRemoteFileAsync(ServerServiceClient proxy)
        {
            var sslParm = await proxy.GetFileAttributesAsync(HSSL.EncryptString<SSLParm>(GetCompleteRemotePath()));
            return sslParm == null ? null : HSSL.DecryptDTO<FileEntryDTO>(sslParm, false);
        }

        /// <summary>
        /// 刷新本地和远端文件的信息（大小、属性和时间）
        /// </summary>
        public async Task RefreshFileInfoAsync(ServerServiceClient proxy)
        {
            SetLocalFileInfo(CompleteLocalPath);
            SetRemoteFileInfo(await GetRemoteFileAsync(proxy));
        }

        /// <summary>
        /// 上传文件：the local file goes in blocks of MaxBlockSize bytes, the first one creating
        /// (or overwriting) the remote file and the others appending; then the remote file gets the
        /// local attributes.
        /// true：成功；false：本地文件不存在或无权操作（服务端拒绝）；null：异常，整批停止。
        /// </summary>
        public async Task<bool?> UploadFileAsync(ServerServiceClient proxy)
        {
            const string caption = "上传文件";
            var bm = new UploadFileBM { FullPath = GetCompleteRemotePath() };
            try
            {
                Schedule = 0;
                FileAttributes localAttributes;
                using (var fileStream = new FileStream(CompleteLocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    localAttributes = File.GetAttributes(CompleteLocalPath);
                    long length = fileStream.Length;
                    long uploaded = 0;
                    // An empty file is still sent once, so the remote file is created.
                    do
                    {
                        byte[] data = new byte[Math.Min(MainViewModel.MaxBlockSize, length - uploaded)];
                        int readCount = await fileStream.ReadAsync(data, 0, data.Length);
                        if (readCount != data.Length)
                            throw new EndOfStreamException(CompleteLocalPath);
                        bm.Create_Append = uploaded > 0;
                        await proxy.UploadFileAsync(HSSL.EncryptBM<UploadFileBM, SSLParm>(bm), data);
                        uploaded += readCount;
                        Schedule = (ushort)(length == 0 ? 1000 : uploaded * 1000 / length);
                    } while (uploaded < length);
                }

                await proxy.SetFileEntryAttributesAsync(HSSL.EncryptBM<SetFileEntryAttributesBM, SSLParm>(new SetFileEntryAttributesBM
                {
                    FullPath = bm.FullPath,
                    Attributes = localAttributes
                }));
                SetLocalFileInfo(CompleteLocalPath);
                SetRemoteFileInfo(await GetRemoteFileAsync(proxy));
                return true;
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException || ex is UnauthorizedAccessException)
            {
                SetLocalFileInfo(CompleteLocalPath);
                return false;
            }
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, caption))       // 如果用户要求重连
                    await MainViewModel.ReconnectAsync();
                // A plain fault is the service refusing (no right to write there); a detailed one
                // is an error in the service.
                return ex is FaultException<ExceptionDetail> ? (bool?)null : false;
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, caption);
                return null;
            }
        }

        /// <summary>
        /// 下载文件：the remote file's current size is asked first, then the file comes in blocks
        /// of MaxBlockSize bytes (DownloadFile answers null when the file is gone and no bytes when
        /// it may not be read); then the local file gets the remote attributes.
        /// true：成功；false：远端文件不存在或无权操作；null：异常，整批停止。
        /// </summary>
        public async Task<bool?> DownloadFileAsync(ServerServiceClient proxy)
        {
            const string caption = "下载文件";
            string localPath = CompleteLocalPath;
            var bm = new DownloadFileBM { FilePath = GetCompleteRemotePath() };
            bool success = true;
            try
            {
                Schedule = 0;
                var remoteFile = await GetRemoteFileAsync(proxy);
                SetRemoteFileInfo(remoteFile);
                if (remoteFile == null)
                    return false;

                Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                // 只读文件不能覆盖
                if (File.Exists(localPath))
                    File.SetAttributes(localPath, File.GetAttributes(localPath) & ~FileAttributes.ReadOnly);
                using (var fileStream = new FileStream(localPath, FileMode.Create))
                {
                    while (bm.Offset < remoteFile.Size.Value)
                    {
                        bm.Count = (int)Math.Min(MainViewModel.MaxBlockSize, remoteFile.Size.Value - bm.Offset);
                        byte[] data = await proxy.DownloadFileAsync(HSSL.EncryptBM<DownloadFileBM, SSLParm>(bm));
                        if (data == null || data.Length == 0)
                        {
                            if (data == null)
                                SetRemoteFileInfo(null);
                            success = false;
                            break;
                        }
                        await fileStream.WriteAsync(data, 0, data.Length);
                        bm.Offset += data.Length;
                        Schedule = (ushort)(bm.Offset * 1000 / remoteFile.Size.Value);
                    }
                }
                if (success)
                {
                    Schedule = 1000;
                    File.SetAttributes(localPath, remoteFile.Attributes);
                }
                // Like the file transfer tab, a failed download keeps what was written, except an
                // empty leftover.
                else if (new FileInfo(localPath).Length == 0)
                    File.Delete(localPath);
                return success;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, caption))       // 如果用户要求重连
                    await MainViewModel.ReconnectAsync();
                return ex is FaultException<ExceptionDetail> ? (bool?)null : false;
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, caption);
                return null;
            }
            finally
            {
                SetLocalFileInfo(localPath);
            }
        }

        #endregion
    }
}
