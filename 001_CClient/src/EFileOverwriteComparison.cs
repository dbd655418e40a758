namespace C_Client
{
    /// <summary>
    /// 文件覆盖的比较方式：传输时目标文件已存在，据此判断是否覆盖。
    /// The order matters: the transfer code compares with "&lt; MD5Code" and "&lt;= FileSizeAndModifiedTime".
    /// </summary>
    public enum EFileOverwriteComparison
    {
        /// <summary>文件大小</summary>
        FileSize,
        /// <summary>文件大小和修改时间</summary>
        FileSizeAndModifiedTime,
        /// <summary>文件MD5散列码</summary>
        MD5Code,
        /// <summary>无条件覆盖</summary>
        Unconditional,
    }
}
