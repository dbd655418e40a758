/*
 * A database-mapped entity for one file to upload for a subject: its order number, source path,
 * target path and owning subject id, plus upload state for display. When possible, the source path
 * is stored relative to the subject's default source folder in {0}\ form and is expanded back when
 * read. UploadFileAsync streams the expanded file to the service in 60000-byte chunks and updates
 * the progress values as it goes. The path members reach the owning subject through
 * Container.Container, so the entity must sit inside a subject's collection before they are used.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
    [DisplayName("上传文件")]
    [DatabaseTable()]
    class UploadingFileEntity : Entity
    {
        [PropertyField]
        int _Id;
        [PropertyField]
        short _OrderNo;
        [PropertyField]
        string _SourcePath;
        string _CompleteSourcePath;
        [PropertyField]
        string _TargetPath;
        [PropertyField]
        int _SubjectId;

        public override void Initialize(EEntityMode entityMode)
        {
            base.Initialize(entityMode);
            // Both paths are validated with length bounds of 3 and 255, and TargetPath must also
            // name a file with an extension.
            this.AddValidation(new StringLengthValidation(nameof(this.SourcePath), 3, 255));
            this.AddValidation(new StringLengthValidation(nameof(this.TargetPath), 3, 255));
            this.AddDelegateValidation<UploadingFileEntity>(this.ValidateTargetPath, nameof(this.TargetPath));
        }
        [DisplayName("ID")]
        [PrimeField]
        public int Id
        {
            get { return _Id; }
            set
            {
                this._Id = value;
                this.OnPropertyChanged(nameof(this.Id));
            }
        }
        [DisplayName("序号")]
        [PlainField]
        public override short OrderNo
        {
            get { return _OrderNo; }
            set
            {
                if (_OrderNo != value)
                {
                    this._OrderNo = value;
                    this.OnPropertyChanged(nameof(this.OrderNo));
                }
            }
        }
        [DisplayName("源路径")]
        [PlainField]
        public string SourcePath
        {
            get { return _SourcePath; }
            set
            {
                if (_SourcePath != value)
                {
                    SubjectEntity header = this.Container.Container as SubjectEntity;
                    // User edits are refused while the subject has errors, and the old value is
                    // kept. During loading the value is accepted regardless.
                    if (!this.IsLoading && header.HasError)
                    {
                        System.Windows.MessageBox.Show("请先改正主题的错误！", "修改源路径", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return;
                    }
                    else
                    {
                        // Empty values, values already in {0}\ form, and values for subjects with
                        // no default folder are stored unchanged.
                        if (string.IsNullOrEmpty(header.DefaultSourceFolderPath) || string.IsNullOrEmpty(value)
                            || value.StartsWith("{0}\\")) _SourcePath = value;
                        else
                        {
                            // A path under the default folder, compared case-insensitively, is
                            // stored in relative form: default C:\Src with value c:\src\bin\a.dll
                            // gives {0}\bin\a.dll. The backslash appended in the test keeps
                            // C:\Src2\a.dll from matching.
                            _SourcePath = value.StartsWith(header.DefaultSourceFolderPath + "\\", StringComparison.OrdinalIgnoreCase)
                                ? "{0}" + value.Substring(header.DefaultSourceFolderPath.Length) : value;
                        }
                        this.OnPropertyChanged(nameof(this.SourcePath));
                        // Clearing the cache makes the next CompleteSourcePath read expand the new
                        // value.
                        this._CompleteSourcePath = null;
                        this.OnPropertyChanged(nameof(this.CompleteSourcePath));
                    }
                }
            }
        }
        /// <summary>
        /// Expands {0}\ against the subject's current default folder on first read: {0}\bin\a.dll
        /// with D:\New gives D:\New\bin\a.dll, because Substring(3) keeps the leading backslash.
        /// Only the SourcePath setter clears the cached result, so a later change of the default
        /// folder appears here only after SourcePath is set again.
        /// </summary>
        public string CompleteSourcePath
        {
            get
            {
                if (_CompleteSourcePath == null)
                {
                    SubjectEntity header = this.Container.Container as SubjectEntity;

                    if (string.IsNullOrEmpty(header.DefaultSourceFolderPath) || string.IsNullOrEmpty(this.SourcePath)
                        || !this.SourcePath.StartsWith("{0}\\"))
                    {
                        _CompleteSourcePath = this.SourcePath;
                    }
                    else
                    {
                        _CompleteSourcePath = header.DefaultSourceFolderPath + this.SourcePath.Substring(3);
                    }
                }
                return _CompleteSourcePath;
            }
        }
        [DisplayName("目标路径")]
        [PlainField]
        public string TargetPath
        {
            get { return _TargetPath; }
            set
            {
                if (_TargetPath != value)
                {
                    this._TargetPath = value;
                    this.OnPropertyChanged(nameof(this.TargetPath));
                }
            }
        }
        [ForeignKeyField]
        public int SubjectId
        {
            get { return _SubjectId; }
            set
            {
                if (_SubjectId != value)
                {
                    this._SubjectId = value;
                    this.OnPropertyChanged(nameof(this.SubjectId));
                }
            }
        }
        string ValidateTargetPath(UploadingFileEntity entity)
        {
            // For a null target, GetFileName yields null, the comparison is false and no error is
            // reported. a.txt passes, while dir\file has no dot and fails.
            if (Path.GetFileName(entity.TargetPath)?.LastIndexOf('.') == -1) return "目标路径必须包含文件后缀名";
            return null;
        }
        EFileStatus _FileStatus;
        public EFileStatus FileStatus
        {
            get { return this._FileStatus; }
            set
            {
                if (this._FileStatus != value)
                {
                    this._FileStatus = value;
                    this.OnPropertyChanged(nameof(this.FileStatus));
                }
            }
        }

        long _UploadingProgress;
        public long UploadingProgress
        {
            get { return this._UploadingProgress; }
            set
            {
                if (this._UploadingProgress != value)
                {
                    this._UploadingProgress = value;
                    this.OnPropertyChanged(nameof(this.UploadingProgress));
                }
            }
        }

        long _UploadingMaximum;
        public long UploadingMaximum
        {
            get { return this._UploadingMaximum; }
            set
            {
                if (this._UploadingMaximum != value)
                {
                    this._UploadingMaximum = value;
                    this.OnPropertyChanged(nameof(this.UploadingMaximum));
                }
            }
        }

        /// <summary>
        /// Returns false when a read comes up short or the service rejects a chunk; opening the
        /// file can throw. For a 150000-byte file, chunks of 60000, 60000 and 30000 bytes are sent,
        /// and uploaded moves through 60000, 120000 and 180000, which ends the loop. An empty file
        /// still sends one zero-length chunk.
        /// </summary>
        public async Task<bool> UploadFileAsync(ServerServiceClient proxy)
        {
            using (FileStream fileStream = new FileStream(this.CompleteSourcePath, FileMode.Open, FileAccess.Read))
            {
                this.UploadingProgress = 0;
                this.UploadingMaximum = fileStream.Length;

                long uploaded = 0;
                while (uploaded <= fileStream.Length)
                {
                    int length;
                    // Set data length to 60000.
                    if (uploaded + 60000 <= fileStream.Length)
                        length = 60000;
                    else length = (int)(fileStream.Length - uploaded);

                    byte[] data = new byte[length];
                    if (await fileStream.ReadAsync(data, 0, length) != length) return false;

                    // Each chunk repeats the target path, and Create_Append is false only for the
                    // first chunk, before anything has been sent.
                    SSLParm t = HSSL.EncryptBM<UploadFileBM, SSLParm>(new UploadFileBM { FilePath = this.TargetPath, Create_Append = uploaded > 0 }) as SSLParm;
                    if (!await proxy.UploadFileAsync(t, data)) return false;
                    // The counter advances by the full chunk size even after the shorter last
                    // chunk, so it can pass the file length, and that ends the loop.
                    uploaded += 60000;
                    this.UploadingProgress = uploaded;
                }
            }
            return true;
        }
    }
}
