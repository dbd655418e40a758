namespace C_Client
{
    /// <summary>
    /// 文件操作类型：最近文件项映射中每个条目的操作。
    /// Create and Modify come first, because the mapping code tests "&lt;= Modify" for the actions
    /// that transfer content.
    /// </summary>
    public enum EFileAction : byte
    {
        /// <summary>创建</summary>
        Create = 0,
        /// <summary>修改</summary>
        Modify = 1,
        /// <summary>移除</summary>
        Remove = 2,
        /// <summary>重命名</summary>
        Rename = 3,
        /// <summary>移动</summary>
        Move = 4,
    }
}
