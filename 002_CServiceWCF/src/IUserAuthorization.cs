/*
 * Declares the registration, login, service-information and data-move operations that
 * IServerService inherits, using the same namespace and required-session mode.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace C_Service_WCF
{
    [ServiceContract(Namespace = "http://lorrenia.com/2024", SessionMode = SessionMode.Required)]
    public interface IUserAuthorization
    {
        #region ServiceBMs and ServiceDTOs
        [OperationContract(IsInitiating = false)]
        void UserBMs(LoginBM bm1, RegisterBM bm2);

        [OperationContract(IsInitiating = false)]
        void UserDTOs(RegisterDTO dto1, LoginDTO dto2, ServiceInfoDTO dto3);
        #endregion

        /// <summary>
        /// Hello and GetServiceInfo keep the default IsInitiating = true, so one of them must be
        /// the first call on a new session.
        /// </summary>
        [OperationContract]
        string Hello();
        [OperationContract]
        SSLParm GetServiceInfo(byte no);

        #region 注册登录功能
        [OperationContract(IsInitiating = false)]
        Task<SSLParm> Register(SSLParm sslParm);

        [OperationContract(IsInitiating = false)]
        Task<SSLParm> Login(SSLParm sslParm);
        #endregion

        #region 数据迁移
        [OperationContract(IsInitiating = false)]
        void MoveDBFile(SSLParm sslParm);
        #endregion
    }
}
