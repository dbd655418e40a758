/*
 * Declares the session-bound WCF contract the host exposes, grouped into site, service and
 * file-system regions, and inherits the operations of IAccessAuthority and IUserAuthorization.
 * SessionMode is Required and every operation declared here is IsInitiating = false, so none of
 * them can open a session. A client must first call an initiating inherited operation, such as
 * Hello or GetServiceInfo, on the same channel. Most calls carry their request in one SSLParm
 * argument, and many also return one. Task-returning operations are asynchronous only on the
 * server, and clients see ordinary request-reply operations.
 */
using Microsoft.Web.Administration;
using Lorrenia.CRUD;
using System.IO.Compression;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace C_Service_WCF
{
    /// <summary>
    /// ServerService表示Host自己需要的ServiceContract。
    /// </summary>
    [ServiceContract(Namespace = "http://lorrenia.com/2024", SessionMode = SessionMode.Required)]
    public interface IServerService : IAccessAuthority, IUserAuthorization
    {
        #region 站点管理 
        /// <summary>
        /// Naming these types as parameters makes WCF export each of them into the service
        /// metadata. Clients generated from that metadata then receive all of these classes, even
        /// though no other operation here declares them. The operation takes no payload of its own
        /// and returns nothing.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void ServiceBMs(ListByIdsBM bm1, ListByNamesBM bm2, ListByPagesBM bm3, TakeAction4IISBM bm4, TakeAction4WSBM bm5, UploadFileBM bm6, DownloadFileBM bm7, Move_CopyBM bm8, ListDirectoryBM bm9, FindEntryBM bm10, DeleteFileEntryBM bm11, SetIISAutoStartBM bm12, SetWSStartModeBM bm13, SetFileEntryAttributesBM bm14, CountDirectoryEntriesBM bm15, RenameDriveBM bm16, RenameDirectoryBM bm17);

        /// <summary>
        /// Does the same for the result types that ServiceBMs does for its list. A new type that
        /// clients must deserialize needs a parameter here, and changing this signature changes the
        /// published contract.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void ServiceDTOs(SiteDTO dto1, ServiceDTO dto2, ListServiceDTO dto3, DriveDTO dto4, FileEntryDTO dto5, FindEntryResult dto6);

        /// <summary>
        /// 通过id列表获取网站列表。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm ListSitesByIds(SSLParm sslParm);

        /// <summary>
        /// 网站启动/停止。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        Task<bool?> TakeAction4IIS(SSLParm sslParm);

        /// <summary>
        /// 设置网站自启动。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        int SetIISAutoStart(SSLParm sslParm);
        #endregion
        #region 服务管理
        /// <summary>
        /// 通过名称列表获取服务列表。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm ListServicesByNames(SSLParm sslParm);

        /// <summary>
        /// 通过页码获取所有服务名称。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm ListServicesByPages(SSLParm sslParm);

        /// <summary>
        /// 服务控制。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        Task<bool?> TakeAction4WS(SSLParm sslParm);

        /// <summary>
        /// 设置服务启动模式。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm SetWSStartMode(SSLParm sslParm);
        #endregion
        #region 文件系统管理
        /// <summary>
        /// 上传文件。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        Task UploadFile(SSLParm sslParm, byte[] data);

        /// <summary>
        /// 设置文件/目录属性。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void SetFileEntryAttributes(SSLParm sslParm);

        /// <summary>
        /// 删除文件/目录。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool? DeleteFile(SSLParm sslParm);

        /// <summary>
        /// 获取文件大小（字节）。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        long? GetFileSize(SSLParm sslParm);

        /// <summary>
        /// 获取目录大小（字节）。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        long? GetDirectorySize(SSLParm sslParm);

        /// <summary>
        /// 下载文件。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        Task<byte[]> DownloadFile(SSLParm sslParm);

        /// <summary>
        /// 修改卷标。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void RenameDrive(SSLParm sslParm);

        /// <summary>
        /// 更改文件夹名字
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool RenameDirectory(SSLParm sslParm);

        /// <summary>
        /// 移动/复制文件。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool? Move_CopyFile(SSLParm sslParm);

        /// <summary>
        /// 移动/复制目录。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool? Move_CopyDirectory(SSLParm sslParm);


        /// <summary>
        /// 获取磁盘分区列表。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm ListDrives(string log);

        /// <summary>
        /// 获取目录中的条目数量。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        int CountDirectoryEntries(SSLParm sslParm);

        /// <summary>
        /// 列出目录中的文件和/或子目录。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm ListDirectory(SSLParm sslParm);

        /// <summary>
        /// 创建目录。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool CreateDirectory(SSLParm sslParm);

        /// <summary>
        /// 根据条件删除目录。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void DeleteDirectory(SSLParm sslParm);

        /// <summary>
        /// 寻找文件/目录
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm FindFileEntry(SSLParm sslParm);

        /// <summary>
        /// 停止磁盘操作。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void StopFSOperation();

        #region 额外实现功能

        /// <summary>
        /// 获取文件属性。
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm GetFileAttributes(SSLParm sslParm);

        /// <summary>
        /// Same shape as GetFileAttributes, taking one SSLParm and returning one SSLParm, here
        /// applied to a directory.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        SSLParm GetDirectoryAttributes(SSLParm sslParm);

        /// <summary>
        /// Runs asynchronously on the server, but the client still gets a single reply. The digest
        /// comes back as a string whose text format is set by the implementation.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        Task<string> CalculateFileMD5(SSLParm sslParm);

        /// <summary>
        /// Returns a plain bool rather than bool?, so the reply has no separate null state to mark
        /// a failed check.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool CheckDirectoryExisted(SSLParm sslParm);

        /// <summary>
        /// File counterpart of CheckDirectoryExisted, with the same non-nullable bool result.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool CheckFileExisted(SSLParm sslParm);

        /// <summary>
        /// Reports the outcome only as a bool, like CreateDirectory. The operation name is part of
        /// the wire contract, so renaming it breaks existing clients.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        bool CreateFile(SSLParm sslParm);
        #endregion
        #endregion
    }
}
