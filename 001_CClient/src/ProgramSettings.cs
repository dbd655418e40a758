namespace C_Client {
    public static partial class ProgramSettings {
        /// <summary>
        /// 本地文件系统上隐藏文件或文件夹是否显示；True：显示，False：不显示。
        /// </summary>
        public static bool LocalShowHiddenEntries = false;

        /// <summary>
        /// 远程文件系统上隐藏文件或文件夹是否显示；True：显示，False：不显示。
        /// </summary>
        public static bool RemoteShowHiddenEntries = false;

        /// <summary>
        /// 查找本地文件系统上文件或文件夹时是否区分大小写；True：区分大小写；False：不区分大小写。
        /// </summary>
        public static bool LocalFindCaseSensitive = false;

        /// <summary>
        /// 查找本地文件系统上的文件时是否检查；True：检查；False：不检查。
        /// </summary>
        public static bool LocalFindFile;

        /// <summary>
        /// 查找本地文件系统上文件夹时是否检查；True：检查；False：不检查。
        /// </summary>
        public static bool LocalFindDirectory;

        /// <summary>
        /// 查找远程文件系统上文件或文件夹时是否区分大小写；True：区分大小写；False：不区分大小写。
        /// </summary>
        public static bool RemoteFindCaseSensitive = false;

        /// <summary>
        /// 查找远程文件系统上文件时是否检查；True：检查；False：不检查。
        /// </summary>
        public static bool RemoteFindFile;

        /// <summary>
        /// 查找远程文件系统上文件夹时是否检查；True：检查；False：不检查。
        /// </summary>
        public static bool RemoteFindDirectory;

        /// <summary>
        /// 是否自动计算本地文件系统上文件夹尺寸；True：是；False：否。
        /// </summary>
        public static bool LocalAutoCalculateSizes;

        /// <summary>
        /// 是否自动计算远程文件系统上文件夹尺寸；True：是；False：否。
        /// </summary>
        public static bool RemoteAutoCalculateSizes;

        /// <summary>
        /// 是否展示隐藏文件夹；True：是；False：否。
        /// </summary>
        public static bool ShowHiddenDirectories = false;

        /// <summary>
        /// 是否智能并发；True：是；False：否。
        /// </summary>
        public static bool ParallelIntelligently = false;

        /// <summary>
        /// 文件名称是否包含时间戳；True：是；False：否。
        /// </summary>
        public static bool FilenameContainsTimestamp = false;

        /// <summary>
        /// 上次关闭程序前最后显示的页面序号。
        /// </summary>
        public static byte LastTabIndex = 0;

        /// <summary>
        /// 服务管理页面大小。
        /// </summary>
        public static byte ServicesPageSize;

        /// <summary>
        /// 发送或响应文件的最大块大小的单位；
        /// 阅：HUnconstrainedMarks.FileBlockSizeUnit；
        /// C#：Program.C_Common.FileBlockSizeUnit；
        /// Java：cn.ralbetec.common.FileBlockSizeUnit；
        /// Python：common.FileBlockSizeUnit。
        /// 枚举量：0：字节；1：KB；2：MB；3：GB；4：TB；5：PB。
        /// </summary>
        public static byte MaxFileBlockSizeUnit = 0;

        /// <summary>
        /// 文件同步跳跃来源；枚举量：0：非跳跃；1：向左跳跃；2：向右跳跃。
        /// </summary>
        public static byte SynchronizeJumping = 0;

        /// <summary>
        /// 查找本地文件系统上文件或文件夹结果的定位；枚举量：1：置顶；2：置底。
        /// </summary>
        public static byte LocalFindingPosition;

        /// <summary>
        /// 查找远程文件系统上文件或文件夹结果的定位；枚举量：1：置顶；2：置底。
        /// </summary>
        public static byte RemoteFindingPosition;

        /// <summary>
        /// 文件及文件夹替换提示比较模式。
        /// 枚举量：0：不比较；1：比较文件大小；2：比较文件最近修改时间；
        /// 3：比较文件大小与文件最近修改时间。
        /// </summary>
        public static byte FileOverwriteComparison = 0;

        /// <summary>
        /// 最近映射用户列表显示天数。
        /// </summary>
        public static byte RecentMappingDays;

        /// <summary>
        /// 发送或响应文件的最大块大小。
        /// </summary>
        public static int MaxFileBlockSize;

        /// <summary>
        /// 服务端口号默认值。
        /// </summary>
        public const ushort cServicePort = 10102;

        /// <summary>
        /// 服务端口号。
        /// </summary>
        public static int ServicePort;

        /// <summary>
        /// 主窗口的宽度。
        /// </summary>
        public static float WindowWidth = 0f;

        /// <summary>
        /// 主窗口的高度。
        /// </summary>
        public static float WindowHeight = 0f;

        /// <summary>
        /// 文件传输页面上文件和文件夹列表中第一列的宽度。
        /// </summary>
        public static float FS1NameColumnWidth = 0f;

        /// <summary>
        /// 本地文件系统上文件和文件夹列表中名字列的宽度。
        /// </summary>
        public static float FS2LocalNameColWidth = 0f;

        /// <summary>
        /// 本地文件系统上文件和文件夹列表中尺寸列的宽度。
        /// </summary>
        public static float FS2LocalSizeColWidth = 0f;

        /// <summary>
        /// 本地文件系统上文件和文件夹列表中扩展类型列的宽度。
        /// </summary>
        public static float FS2LocalExtNameColWidth = 0f;

        /// <summary>
        /// 本地文件系统上文件和文件夹列表中属性列的宽度。
        /// </summary>
        public static float FS2LocalAttrColWidth = 0f;

        /// <summary>
        /// 远程文件系统上文件和文件夹列表中名字列的宽度。
        /// </summary>
        public static float FS2RemoteNameColWidth = 0f;

        /// <summary>
        /// 远程文件系统上文件和文件夹列表中尺寸列的宽度。
        /// </summary>
        public static float FS2RemoteSizeColWidth = 0f;

        /// <summary>
        /// 远程文件系统上文件和文件夹列表中扩展类型列的宽度。
        /// </summary>
        public static float FS2RemoteExtNameColWidth = 0f;

        /// <summary>
        /// 远程文件系统上文件和文件夹列表中属性列的宽度。
        /// </summary>
        public static float FS2RemoteAttrColWidth = 0f;

        /// <summary>
        /// 应用程序主题名。
        /// </summary>
        public static string AppTheme;

        /// <summary>
        /// 登录口令的提示。
        /// </summary>
        public static string PasswordTip = null;

        /// <summary>
        /// IIS 服务声明编号筛选条件的值列表（中间用“,”分隔）。
        /// </summary>
        public static string IISFilterIds;

        /// <summary>
        /// IIS 服务隐藏声明编号筛选条件的值列表（中间用“,”分隔）。
        /// </summary>
        public static string IISHiddenFilterIds;

        /// <summary>
        /// IIS 服务列表的排序信息（中间用“,”分隔）。
        /// 内容格式：“排序列键值，升序或降序，是否启用；排序列键值，升序或降序，是否启用 ……”。
        /// </summary>
        public static string IISSortingColumns = null;

        /// <summary>
        /// Windows 服务声明名筛选条件的值列表（中间用“,”分隔）。
        /// </summary>
        public static string WSFilterNames;

        /// <summary>
        /// Windows 服务隐藏声明名筛选条件的值列表（中间用“,”分隔）。
        /// </summary>
        public static string WSHiddenFilterNames;

        /// <summary>
        /// Windows 服务列表的排序信息（中间用“,”分隔）。
        /// 内容格式：“排序列键值，升序或降序，是否启用；排序列键值，升序或降序，是否启用 ……”。
        /// </summary>
        public static string WSSortingColumns = null;

        /// <summary>
        /// 文件传输时本地文件系统当前工作目录。
        /// </summary>
        public static string LocalDirectoryPath;

        /// <summary>
        /// 文件传输时远程文件系统当前工作目录。
        /// </summary>
        public static string RemoteDirectoryPath;

        /// <summary>
        /// 服务地址。
        /// </summary>
        public static string ServiceAddress = null;

        /// <summary>
        /// 登录混沌信息。
        /// </summary>
        public static string CipherLoginInfo = null;

        /// <summary>
        /// 查找远程文件系统上的文件或文件夹时所用的查找内容。
        /// </summary>
        public static string RemoteFindingContent;

        /// <summary>
        /// 文件传输页面上，本地文件系统上，文件和文件夹列表排序列列表，列键值以“,”分割。
        /// </summary>
        public static string FS2LocalSortingColumns;

        /// <summary>
        /// 文件传输页面上，远程文件系统上，文件和文件夹列表排序列列表，列键值以“,”分割。
        /// </summary>
        public static string FS2RemoteSortingColumns;

        /// <summary>
        /// 上次传输目录项；在执行压缩或解压缩是软件挂起时使用。
        /// </summary>
        public static string LastTransferringEntry;

        /// <summary>
        /// 查找本地文件系统上的文件或文件夹时所用的查找内容。
        /// </summary>
        public static string LocalFindingContent;

        /// <summary>
        /// 最近映射用户可访问的主目录。
        /// </summary>
        public static string RecentDirectoryPath = null;
    }
}
