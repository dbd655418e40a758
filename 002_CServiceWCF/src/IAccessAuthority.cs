/*
 * Declares a WCF contract that requires sessions and extends user authorization with three
 * asynchronous database operations. Each operation takes an encrypted SSLParm, and two of them
 * return one. ExecuteNonQuery returns a plain count.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Service_WCF
{
    [ServiceContract(SessionMode = SessionMode.Required, Namespace = "http://service.example/2024")]
    public interface IAccessAuthority : IUserAuthorization
    {
        #region Common Interface
        /// <summary>
        /// IsInitiating = false on every operation here means each call needs a session that is
        /// already open. These parameter types make CommandBM and DataTableDTO part of the
        /// contract.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        void AuthorityBMs(CommandBM bm1);

        [OperationContract(IsInitiating = false)]
        void AuthorityDTOs(DataTableDTO dto1);
        #endregion

        #region AccessAuthority-Common
        [OperationContract(IsInitiating = false)]
        Task<int> ExecuteNonQuery(SSLParm sslParm);

        [OperationContract(IsInitiating = false)]
        Task<SSLParm> ExecuteScalar(SSLParm sslParm);

        [OperationContract(IsInitiating = false)]
        Task<SSLParm> ExecuteReader(SSLParm sslParm);
        #endregion
    }
}
