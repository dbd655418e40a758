using System;
using System.IO;

namespace C_Client.ServerServiceReference
{
    /// <summary>
    /// 文件条目的客户端成员：服务端不发送，由客户端列表、排序和最近文件项映射使用。
    /// </summary>
    public partial class FileEntryDTO
    {
        #region 字段
        private int OrderNoField;

        private string FullPathField;

        private string TargetPathField;

        private EFileAction? FileActionField;
        #endregion

        #region 构造
        public FileEntryDTO()
        {
            // 由Name、Attributes算出的属性随之通知更改（重命名、设置属性后列表即时更新）
            this.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Attributes")
                    this.RaisePropertyChanged(nameof(Directory_File));
                if (e.PropertyName == "Name" || e.PropertyName == "Attributes")
                    this.RaisePropertyChanged(nameof(ExtensionName));
            };
        }
        #endregion

        #region 属性
        /// <summary>
        /// 序号
        /// </summary>
        public int OrderNo
        {
            get { return this.OrderNoField; }
            set { if (this.OrderNoField != value) { this.OrderNoField = value; this.RaisePropertyChanged(nameof(OrderNo)); } }
        }

        /// <summary>
        /// True for a file, false for a directory, read from Attributes.
        /// </summary>
        public bool Directory_File
        {
            get { return !this.Attributes.HasFlag(FileAttributes.Directory); }
        }

        /// <summary>
        /// 扩展名：a file's extension (".txt"); a directory has none.
        /// </summary>
        public string ExtensionName
        {
            get { return this.Directory_File ? Path.GetExtension(this.Name) : string.Empty; }
        }

        /// <summary>
        /// 全路径
        /// </summary>
        public string FullPath
        {
            get { return this.FullPathField; }
            set { if (this.FullPathField != value) { this.FullPathField = value; this.RaisePropertyChanged(nameof(FullPath)); } }
        }

        /// <summary>
        /// 目标路径：the new path or name of a move or rename, or where a mapped entry goes.
        /// </summary>
        public string TargetPath
        {
            get { return this.TargetPathField; }
            set { if (this.TargetPathField != value) { this.TargetPathField = value; this.RaisePropertyChanged(nameof(TargetPath)); } }
        }

        /// <summary>
        /// 文件操作
        /// </summary>
        public EFileAction? FileAction
        {
            get { return this.FileActionField; }
            set { if (this.FileActionField != value) { this.FileActionField = value; this.RaisePropertyChanged(nameof(FileAction)); } }
        }

        /// <summary>
        /// 操作时间：creation for Create, last write for Modify (or no action); a removal, rename
        /// or move keeps its time in LastAccessTime.
        /// </summary>
        public DateTime ActionTime
        {
            get
            {
                switch (this.FileAction)
                {
                    case EFileAction.Create:
                        return this.CreationTime;
                    case EFileAction.Remove:
                    case EFileAction.Rename:
                    case EFileAction.Move:
                        return this.LastAccessTime;
                    default:
                        return this.LastWriteTime;
                }
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// Sets FileAction for an entry found on disk: Modify if it was written after it was
        /// created, otherwise Create (a new or copied-in entry).
        /// </summary>
        public void InitFileAction()
        {
            this.FileAction = this.LastWriteTime > this.CreationTime ? EFileAction.Modify : EFileAction.Create;
        }
        #endregion
    }
}
