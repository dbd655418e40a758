using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace C_Service_WCF
{
    #region 数据契约定义表
    #region 数据传输对象
    /// <summary>
    /// 磁盘条目 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class DiskEntryDTO
    {
        /// <summary>
        /// 绝对路径的目录名 C:\
        /// </summary>
        [DataMember(Order = 1)]
        public string Name;
    }
    #endregion
    #endregion
}
