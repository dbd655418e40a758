/*
 * Declares the WCF contracts for the Windows service manager: an action request for one service by
 * name, a start-mode change for several services, and ListServiceDTO, which carries a total count
 * alongside an array of ServiceDTO entries. ServiceDTO reuses the System.ServiceProcess enums
 * ServiceType, ServiceStartMode and ServiceControllerStatus, so their values travel to the client
 * unchanged.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceProcess;

namespace C_Service_WCF
{
    #region 数据契约定义表
    /// <summary>
    /// 采取 启动/终止 行为的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class TakeAction4WSBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string Name;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public EAction Action;

        public override string ToString()
        {
            return $"Name={this.Name}; Action={this.Action}";
        }
    }

    /// <summary>
    /// 设置 Windows 服务启动类型 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SetWSStartModeBM
    {
        /// <summary>
        /// 限制：最少指定一个编号
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string[] ServiceNames;

        /// <summary>
        /// A single StartMode goes with the whole ServiceNames array; the enum's members are Boot,
        /// System, Automatic, Manual and Disabled.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public ServiceStartMode StartMode;

        public override string ToString()
        {
            // A null ServiceNames prints as empty; for example, names SvcA and SvcB with Manual
            // give "ServiceNames=SvcA,SvcB; StartMode=Manual".
            string names = this.ServiceNames == null ? string.Empty : string.Join(",", this.ServiceNames);
            return $"ServiceNames={names}; StartMode={this.StartMode}";
        }
    }

    /// <summary>
    /// 列出 Windows 服务 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ListServiceDTO
    {
        /// <summary>
        /// 总条数
        /// </summary>
        [DataMember(Order = 1)]
        public int TotalCount;

        /// <summary>
        /// 数据集
        /// </summary>
        [DataMember(Order = 2)]
        public ServiceDTO[] Services;
    }

    /// <summary>
    /// Describes one listed service; Status uses ServiceControllerStatus, so values such as
    /// Running, Stopped and StartPending pass through as they are.
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ServiceDTO
    {
        /// <summary>
        /// 获取或设置服务实例的名称
        /// </summary>
        /// <value>服务实例的名称</value>
        [DataMember(Order = 1)]
        public string ServiceName;

        /// <summary>
        /// 获取或设置一个将在图形用户界面（GUI) 程序中用来标识服务的友好名称
        /// </summary> 
        [DataMember(Order = 2)]
        public string DisplayName;

        /// <summary>
        /// 获取一个值，该值指示服务是否可以停止且是否可以在停止后重新启动
        /// </summary>
        [DataMember(Order = 3)]
        public bool CanShutdown;

        /// <summary>
        /// 获取一个值，该值指示运行该服务的进程类型
        /// </summary>
        [DataMember(Order = 4)]
        public ServiceType ServiceType;

        /// <summary>
        /// 获取一个值，该值指示如何启动该服务
        /// </summary>
        [DataMember(Order = 5)]
        public ServiceStartMode StartMode;

        /// <summary>
        /// 获取一个值，该值指示该服务的运行状态
        /// </summary>
        [DataMember(Order = 6)]
        public ServiceControllerStatus Status;
    }
    #endregion
}
