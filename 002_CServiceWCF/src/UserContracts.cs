using System.Runtime.Serialization;

namespace C_Service_WCF
{
    #region 数据契约定义表
    #region 业务模型
    /// <summary>
    /// 登录 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class LoginBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string Email;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string Password;

        /// <summary>
        /// 客户端机器码
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public string MachineCode;
    }

    /// <summary>
    /// 注册 的业务模型
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class RegisterBM
    {
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 1)]
        public string Email;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 2)]
        public string Password;

        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 3)]
        public string Nickname;

        /// <summary>
        /// 只允许本机登录时的机器码，否则为null
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false, Order = 4)]
        public string MachineCode;
    }
    #endregion

    #region 数据传输对象
    /// <summary>
    /// 保存结果 的数据传输对象基类
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class SaveResultBase
    {
        [DataMember(Order = 1)]
        public bool Success;

        [DataMember(Order = 2)]
        public string ExceptionMessage;
    }

    /// <summary>
    /// 注册 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class RegisterDTO : SaveResultBase
    {
        [DataMember(Order = 3)]
        public string AdminNickname;

        [DataMember(Order = 4)]
        public string AdminEmail;
    }

    /// <summary>
    /// 登录 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class LoginDTO
    {
        /// <summary>
        /// true-密码正确；false-密码错误；null-邮箱未注册或新用户未获授权
        /// </summary>
        [DataMember(Order = 1)]
        public bool? PasswordCorrect;

        [DataMember(Order = 2)]
        public bool MachineDenied;

        [DataMember(Order = 3)]
        public int UserId;
    }

    /// <summary>
    /// 服务端信息 的数据传输对象
    /// </summary>
    [DataContract(Namespace = "http://lorrenia.com/2024")]
    public class ServiceInfoDTO
    {
        [DataMember(Order = 1)]
        public string ServiceVersion;

        [DataMember(Order = 2)]
        public string ServiceBitBase;

        [DataMember(Order = 3)]
        public string DBFilePath;

        [DataMember(Order = 4)]
        public byte DBVersion;

        [DataMember(Order = 5)]
        public long DBFileSize;
    }
    #endregion
    #endregion
}
