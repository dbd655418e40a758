using System;

namespace C_Client
{
    /// <summary>
    /// 入口对话框（登录、注册）：CheckServiceInfoImpl从中读取服务端地址和端口，并写回服务端信息
    /// </summary>
    public interface IEntryDialog : IDialog
    {
        bool IsBusy { set; }

        string ServiceAddress { get; }

        ushort ServicePort { get; }

        Tuple<string, byte, long> ServiceDBInfo { set; }

        string ServiceVersion { set; }
    }
}
