namespace C_Client
{
    /// <summary>
    /// 文件（文件对）的操作状态：上传、下载、远程删除、移动、设置属性的结果。
    /// Failed is what the file-pair jobs set when the service answers false; Nonexistent is the
    /// same answer in the older upload list (UploadingFileCollection).
    /// </summary>
    public enum EFileStatus
    {
        /// <summary>未开始</summary>
        NotBegin,
        /// <summary>进行中</summary>
        InProgress,
        /// <summary>成功</summary>
        Success,
        /// <summary>失败：源文件不存在或无权操作</summary>
        Failed,
        /// <summary>目标不存在</summary>
        Nonexistent,
        /// <summary>服务操作异常</summary>
        Exception,
    }
}
