using System.Threading.Tasks;
using System.Windows.Input;

namespace C_Client
{
    /// <summary>
    /// 检查服务端连通性、获取服务端信息并检查其版本
    /// </summary>
    internal interface ICheckServiceInfo
    {
        void SetServiceInfo(ServerServiceReference.ServiceInfoDTO serviceInfoDTO);

        Task<bool?> CheckUpdateForService(ServerServiceReference.ServiceInfoDTO serviceInfoDTO);

        Task<ServerServiceReference.ServiceInfoDTO> GetServiceInfoAsync();

        Task cmdCheckConnectivity_Executed(object sender, ExecutedRoutedEventArgs e);

        bool CheckServiceVersion(string vCurrentServiceVersion);
    }
}
