namespace C_Client
{
    /// <summary>
    /// 最后传输目录项
    /// </summary>
    public class LastTransferringEntry
    {
        /// <summary>
        /// 本地目录路径
        /// </summary>
        public string LocalDirectoryPath;
        /// <summary>
        /// 远程目录路径
        /// </summary>
        public string RemoteDirectoryPath;
        /// <summary>
        /// 当前传输目录项名称
        /// </summary>
        public string CurrentTransferingEntry;
        /// <summary>
        /// 上传or下载
        /// </summary>
        public bool Upload_Download;
        /// <summary>
        /// 本地显示隐藏的目录项
        /// </summary>
        public bool LocalShowHiddenEntries;
        /// <summary>
        /// 远程显示隐藏的目录项
        /// </summary>
        public bool RemoteShowHiddenEntries;

        /// <summary>
        /// The empty constructor leaves all paths null and all flags false.
        /// </summary>
        public LastTransferringEntry()
        { }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="localDirectoryPath">本地目录路径</param>
        /// <param name="remoteDirectoryPath">远程目录路径</param>
        /// <param name="currentTransferingEntry">当前传输目录项名称 </param>
        /// <param name="upload_Download">上传or下载</param>
        /// <param name="localShowHiddenEntries">本地显示隐藏的目录项</param>
        /// <param name="remoteShowHiddenEntries">远程显示隐藏的目录项</param>
        public LastTransferringEntry(string localDirectoryPath, string remoteDirectoryPath, string currentTransferingEntry, bool upload_Download, bool localShowHiddenEntries, bool remoteShowHiddenEntries)
        {
            // Values are stored exactly as given, with no null or empty check, so a caller that
            // resumes a transfer must handle a null path or a null entry name itself.
            this.LocalDirectoryPath = localDirectoryPath;
            this.RemoteDirectoryPath = remoteDirectoryPath;
            this.CurrentTransferingEntry = currentTransferingEntry;
            // As the field name says (A_B: false is A), false means upload and true download;
            // nothing in this class enforces that meaning.
            this.Upload_Download = upload_Download;
            this.LocalShowHiddenEntries = localShowHiddenEntries;
            this.RemoteShowHiddenEntries = remoteShowHiddenEntries;
        }
    }
}
