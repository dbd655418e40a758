namespace C_Client.ServerServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://lorrenia.com/2024", ConfigurationName="ServerServiceReference.IServerService", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IServerService {
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/UserBMs", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/UserBMsResponse")]
        void UserBMs(C_Client.ServerServiceReference.LoginBM bm1, C_Client.ServerServiceReference.RegisterBM bm2);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/UserBMs", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/UserBMsResponse")]
        System.Threading.Tasks.Task UserBMsAsync(C_Client.ServerServiceReference.LoginBM bm1, C_Client.ServerServiceReference.RegisterBM bm2);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/UserDTOs", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/UserDTOsResponse")]
        void UserDTOs(C_Client.ServerServiceReference.RegisterDTO dto1, C_Client.ServerServiceReference.LoginDTO dto2, C_Client.ServerServiceReference.ServiceInfoDTO dto3);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/UserDTOs", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/UserDTOsResponse")]
        System.Threading.Tasks.Task UserDTOsAsync(C_Client.ServerServiceReference.RegisterDTO dto1, C_Client.ServerServiceReference.LoginDTO dto2, C_Client.ServerServiceReference.ServiceInfoDTO dto3);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://lorrenia.com/2024/IUserAuthorization/Hello", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/HelloResponse")]
        string Hello();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://lorrenia.com/2024/IUserAuthorization/Hello", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/HelloResponse")]
        System.Threading.Tasks.Task<string> HelloAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://lorrenia.com/2024/IUserAuthorization/GetServiceInfo", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/GetServiceInfoResponse")]
        C_Client.ServerServiceReference.SSLParm GetServiceInfo(byte no);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://lorrenia.com/2024/IUserAuthorization/GetServiceInfo", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/GetServiceInfoResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetServiceInfoAsync(byte no);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/Register", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/RegisterResponse")]
        C_Client.ServerServiceReference.SSLParm Register(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/Register", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/RegisterResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> RegisterAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/Login", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/LoginResponse")]
        C_Client.ServerServiceReference.SSLParm Login(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/Login", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/LoginResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> LoginAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/MoveDBFile", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/MoveDBFileResponse")]
        void MoveDBFile(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IUserAuthorization/MoveDBFile", ReplyAction="http://lorrenia.com/2024/IUserAuthorization/MoveDBFileResponse")]
        System.Threading.Tasks.Task MoveDBFileAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/AuthorityBMs", ReplyAction="http://service.example/2024/IAccessAuthority/AuthorityBMsResponse")]
        C_Client.ServerServiceReference.AuthorityBMsResponse AuthorityBMs(C_Client.ServerServiceReference.AuthorityBMsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/AuthorityBMs", ReplyAction="http://service.example/2024/IAccessAuthority/AuthorityBMsResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.AuthorityBMsResponse> AuthorityBMsAsync(C_Client.ServerServiceReference.AuthorityBMsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/AuthorityDTOs", ReplyAction="http://service.example/2024/IAccessAuthority/AuthorityDTOsResponse")]
        C_Client.ServerServiceReference.AuthorityDTOsResponse AuthorityDTOs(C_Client.ServerServiceReference.AuthorityDTOsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/AuthorityDTOs", ReplyAction="http://service.example/2024/IAccessAuthority/AuthorityDTOsResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.AuthorityDTOsResponse> AuthorityDTOsAsync(C_Client.ServerServiceReference.AuthorityDTOsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteNonQuery", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteNonQueryResponse")]
        C_Client.ServerServiceReference.ExecuteNonQueryResponse ExecuteNonQuery(C_Client.ServerServiceReference.ExecuteNonQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteNonQuery", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteNonQueryResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteNonQueryResponse> ExecuteNonQueryAsync(C_Client.ServerServiceReference.ExecuteNonQueryRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteScalar", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteScalarResponse")]
        C_Client.ServerServiceReference.ExecuteScalarResponse ExecuteScalar(C_Client.ServerServiceReference.ExecuteScalarRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteScalar", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteScalarResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteScalarResponse> ExecuteScalarAsync(C_Client.ServerServiceReference.ExecuteScalarRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteReader", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteReaderResponse")]
        C_Client.ServerServiceReference.ExecuteReaderResponse ExecuteReader(C_Client.ServerServiceReference.ExecuteReaderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://service.example/2024/IAccessAuthority/ExecuteReader", ReplyAction="http://service.example/2024/IAccessAuthority/ExecuteReaderResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteReaderResponse> ExecuteReaderAsync(C_Client.ServerServiceReference.ExecuteReaderRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ServiceBMs", ReplyAction="http://lorrenia.com/2024/IServerService/ServiceBMsResponse")]
        void ServiceBMs(C_Client.ServerServiceReference.ListByIdsBM bm1, C_Client.ServerServiceReference.ListByNamesBM bm2, C_Client.ServerServiceReference.ListByPagesBM bm3, C_Client.ServerServiceReference.TakeAction4IISBM bm4, C_Client.ServerServiceReference.TakeAction4WSBM bm5, C_Client.ServerServiceReference.UploadFileBM bm6, C_Client.ServerServiceReference.DownloadFileBM bm7, C_Client.ServerServiceReference.Move_CopyBM bm8, C_Client.ServerServiceReference.ListDirectoryBM bm9, C_Client.ServerServiceReference.FindEntryBM bm10, C_Client.ServerServiceReference.DeleteFileEntryBM bm11, C_Client.ServerServiceReference.SetIISAutoStartBM bm12, C_Client.ServerServiceReference.SetWSStartModeBM bm13, C_Client.ServerServiceReference.SetFileEntryAttributesBM bm14, C_Client.ServerServiceReference.CountDirectoryEntriesBM bm15, C_Client.ServerServiceReference.RenameDriveBM bm16, C_Client.ServerServiceReference.RenameDirectoryBM bm17);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ServiceBMs", ReplyAction="http://lorrenia.com/2024/IServerService/ServiceBMsResponse")]
        System.Threading.Tasks.Task ServiceBMsAsync(C_Client.ServerServiceReference.ListByIdsBM bm1, C_Client.ServerServiceReference.ListByNamesBM bm2, C_Client.ServerServiceReference.ListByPagesBM bm3, C_Client.ServerServiceReference.TakeAction4IISBM bm4, C_Client.ServerServiceReference.TakeAction4WSBM bm5, C_Client.ServerServiceReference.UploadFileBM bm6, C_Client.ServerServiceReference.DownloadFileBM bm7, C_Client.ServerServiceReference.Move_CopyBM bm8, C_Client.ServerServiceReference.ListDirectoryBM bm9, C_Client.ServerServiceReference.FindEntryBM bm10, C_Client.ServerServiceReference.DeleteFileEntryBM bm11, C_Client.ServerServiceReference.SetIISAutoStartBM bm12, C_Client.ServerServiceReference.SetWSStartModeBM bm13, C_Client.ServerServiceReference.SetFileEntryAttributesBM bm14, C_Client.ServerServiceReference.CountDirectoryEntriesBM bm15, C_Client.ServerServiceReference.RenameDriveBM bm16, C_Client.ServerServiceReference.RenameDirectoryBM bm17);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ServiceDTOs", ReplyAction="http://lorrenia.com/2024/IServerService/ServiceDTOsResponse")]
        void ServiceDTOs(C_Client.ServerServiceReference.SiteDTO dto1, C_Client.ServerServiceReference.ServiceDTO dto2, C_Client.ServerServiceReference.ListServiceDTO dto3, C_Client.ServerServiceReference.DriveDTO dto4, C_Client.ServerServiceReference.FileEntryDTO dto5, C_Client.ServerServiceReference.FindEntryResult dto6);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ServiceDTOs", ReplyAction="http://lorrenia.com/2024/IServerService/ServiceDTOsResponse")]
        System.Threading.Tasks.Task ServiceDTOsAsync(C_Client.ServerServiceReference.SiteDTO dto1, C_Client.ServerServiceReference.ServiceDTO dto2, C_Client.ServerServiceReference.ListServiceDTO dto3, C_Client.ServerServiceReference.DriveDTO dto4, C_Client.ServerServiceReference.FileEntryDTO dto5, C_Client.ServerServiceReference.FindEntryResult dto6);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListSitesByIds", ReplyAction="http://lorrenia.com/2024/IServerService/ListSitesByIdsResponse")]
        C_Client.ServerServiceReference.SSLParm ListSitesByIds(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListSitesByIds", ReplyAction="http://lorrenia.com/2024/IServerService/ListSitesByIdsResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListSitesByIdsAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/TakeAction4IIS", ReplyAction="http://lorrenia.com/2024/IServerService/TakeAction4IISResponse")]
        System.Nullable<bool> TakeAction4IIS(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/TakeAction4IIS", ReplyAction="http://lorrenia.com/2024/IServerService/TakeAction4IISResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> TakeAction4IISAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetIISAutoStart", ReplyAction="http://lorrenia.com/2024/IServerService/SetIISAutoStartResponse")]
        int SetIISAutoStart(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetIISAutoStart", ReplyAction="http://lorrenia.com/2024/IServerService/SetIISAutoStartResponse")]
        System.Threading.Tasks.Task<int> SetIISAutoStartAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListServicesByNames", ReplyAction="http://lorrenia.com/2024/IServerService/ListServicesByNamesResponse")]
        C_Client.ServerServiceReference.SSLParm ListServicesByNames(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListServicesByNames", ReplyAction="http://lorrenia.com/2024/IServerService/ListServicesByNamesResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListServicesByNamesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListServicesByPages", ReplyAction="http://lorrenia.com/2024/IServerService/ListServicesByPagesResponse")]
        C_Client.ServerServiceReference.SSLParm ListServicesByPages(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListServicesByPages", ReplyAction="http://lorrenia.com/2024/IServerService/ListServicesByPagesResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListServicesByPagesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/TakeAction4WS", ReplyAction="http://lorrenia.com/2024/IServerService/TakeAction4WSResponse")]
        System.Nullable<bool> TakeAction4WS(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/TakeAction4WS", ReplyAction="http://lorrenia.com/2024/IServerService/TakeAction4WSResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> TakeAction4WSAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetWSStartMode", ReplyAction="http://lorrenia.com/2024/IServerService/SetWSStartModeResponse")]
        C_Client.ServerServiceReference.SSLParm SetWSStartMode(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetWSStartMode", ReplyAction="http://lorrenia.com/2024/IServerService/SetWSStartModeResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> SetWSStartModeAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/UploadFile", ReplyAction="http://lorrenia.com/2024/IServerService/UploadFileResponse")]
        void UploadFile(C_Client.ServerServiceReference.SSLParm sslParm, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/UploadFile", ReplyAction="http://lorrenia.com/2024/IServerService/UploadFileResponse")]
        System.Threading.Tasks.Task UploadFileAsync(C_Client.ServerServiceReference.SSLParm sslParm, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetFileEntryAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/SetFileEntryAttributesResponse")]
        void SetFileEntryAttributes(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/SetFileEntryAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/SetFileEntryAttributesResponse")]
        System.Threading.Tasks.Task SetFileEntryAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DeleteFile", ReplyAction="http://lorrenia.com/2024/IServerService/DeleteFileResponse")]
        System.Nullable<bool> DeleteFile(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DeleteFile", ReplyAction="http://lorrenia.com/2024/IServerService/DeleteFileResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> DeleteFileAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetFileSize", ReplyAction="http://lorrenia.com/2024/IServerService/GetFileSizeResponse")]
        System.Nullable<long> GetFileSize(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetFileSize", ReplyAction="http://lorrenia.com/2024/IServerService/GetFileSizeResponse")]
        System.Threading.Tasks.Task<System.Nullable<long>> GetFileSizeAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetDirectorySize", ReplyAction="http://lorrenia.com/2024/IServerService/GetDirectorySizeResponse")]
        System.Nullable<long> GetDirectorySize(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetDirectorySize", ReplyAction="http://lorrenia.com/2024/IServerService/GetDirectorySizeResponse")]
        System.Threading.Tasks.Task<System.Nullable<long>> GetDirectorySizeAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DownloadFile", ReplyAction="http://lorrenia.com/2024/IServerService/DownloadFileResponse")]
        byte[] DownloadFile(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DownloadFile", ReplyAction="http://lorrenia.com/2024/IServerService/DownloadFileResponse")]
        System.Threading.Tasks.Task<byte[]> DownloadFileAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/RenameDrive", ReplyAction="http://lorrenia.com/2024/IServerService/RenameDriveResponse")]
        void RenameDrive(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/RenameDrive", ReplyAction="http://lorrenia.com/2024/IServerService/RenameDriveResponse")]
        System.Threading.Tasks.Task RenameDriveAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/RenameDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/RenameDirectoryResponse")]
        bool RenameDirectory(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/RenameDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/RenameDirectoryResponse")]
        System.Threading.Tasks.Task<bool> RenameDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/Move_CopyFile", ReplyAction="http://lorrenia.com/2024/IServerService/Move_CopyFileResponse")]
        System.Nullable<bool> Move_CopyFile(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/Move_CopyFile", ReplyAction="http://lorrenia.com/2024/IServerService/Move_CopyFileResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> Move_CopyFileAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/Move_CopyDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/Move_CopyDirectoryResponse")]
        System.Nullable<bool> Move_CopyDirectory(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/Move_CopyDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/Move_CopyDirectoryResponse")]
        System.Threading.Tasks.Task<System.Nullable<bool>> Move_CopyDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListDrives", ReplyAction="http://lorrenia.com/2024/IServerService/ListDrivesResponse")]
        C_Client.ServerServiceReference.SSLParm ListDrives(string log);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListDrives", ReplyAction="http://lorrenia.com/2024/IServerService/ListDrivesResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListDrivesAsync(string log);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CountDirectoryEntries", ReplyAction="http://lorrenia.com/2024/IServerService/CountDirectoryEntriesResponse")]
        int CountDirectoryEntries(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CountDirectoryEntries", ReplyAction="http://lorrenia.com/2024/IServerService/CountDirectoryEntriesResponse")]
        System.Threading.Tasks.Task<int> CountDirectoryEntriesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/ListDirectoryResponse")]
        C_Client.ServerServiceReference.SSLParm ListDirectory(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/ListDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/ListDirectoryResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CreateDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/CreateDirectoryResponse")]
        bool CreateDirectory(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CreateDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/CreateDirectoryResponse")]
        System.Threading.Tasks.Task<bool> CreateDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DeleteDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/DeleteDirectoryResponse")]
        void DeleteDirectory(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/DeleteDirectory", ReplyAction="http://lorrenia.com/2024/IServerService/DeleteDirectoryResponse")]
        System.Threading.Tasks.Task DeleteDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/FindFileEntry", ReplyAction="http://lorrenia.com/2024/IServerService/FindFileEntryResponse")]
        C_Client.ServerServiceReference.SSLParm FindFileEntry(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/FindFileEntry", ReplyAction="http://lorrenia.com/2024/IServerService/FindFileEntryResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> FindFileEntryAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/StopFSOperation", ReplyAction="http://lorrenia.com/2024/IServerService/StopFSOperationResponse")]
        void StopFSOperation();
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/StopFSOperation", ReplyAction="http://lorrenia.com/2024/IServerService/StopFSOperationResponse")]
        System.Threading.Tasks.Task StopFSOperationAsync();
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetFileAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/GetFileAttributesResponse")]
        C_Client.ServerServiceReference.SSLParm GetFileAttributes(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetFileAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/GetFileAttributesResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetFileAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetDirectoryAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/GetDirectoryAttributesResponse")]
        C_Client.ServerServiceReference.SSLParm GetDirectoryAttributes(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/GetDirectoryAttributes", ReplyAction="http://lorrenia.com/2024/IServerService/GetDirectoryAttributesResponse")]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetDirectoryAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CalculateFileMD5", ReplyAction="http://lorrenia.com/2024/IServerService/CalculateFileMD5Response")]
        string CalculateFileMD5(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CalculateFileMD5", ReplyAction="http://lorrenia.com/2024/IServerService/CalculateFileMD5Response")]
        System.Threading.Tasks.Task<string> CalculateFileMD5Async(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CheckDirectoryExisted", ReplyAction="http://lorrenia.com/2024/IServerService/CheckDirectoryExistedResponse")]
        bool CheckDirectoryExisted(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CheckDirectoryExisted", ReplyAction="http://lorrenia.com/2024/IServerService/CheckDirectoryExistedResponse")]
        System.Threading.Tasks.Task<bool> CheckDirectoryExistedAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CheckFileExisted", ReplyAction="http://lorrenia.com/2024/IServerService/CheckFileExistedResponse")]
        bool CheckFileExisted(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CheckFileExisted", ReplyAction="http://lorrenia.com/2024/IServerService/CheckFileExistedResponse")]
        System.Threading.Tasks.Task<bool> CheckFileExistedAsync(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CreateFile", ReplyAction="http://lorrenia.com/2024/IServerService/CreateFileResponse")]
        bool CreateFile(C_Client.ServerServiceReference.SSLParm sslParm);
        
        [System.ServiceModel.OperationContractAttribute(IsInitiating=false, Action="http://lorrenia.com/2024/IServerService/CreateFile", ReplyAction="http://lorrenia.com/2024/IServerService/CreateFileResponse")]
        System.Threading.Tasks.Task<bool> CreateFileAsync(C_Client.ServerServiceReference.SSLParm sslParm);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthorityBMs", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class AuthorityBMsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.CommandBM bm1;
        
        public AuthorityBMsRequest() {
        }
        
        public AuthorityBMsRequest(C_Client.ServerServiceReference.CommandBM bm1) {
            this.bm1 = bm1;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthorityBMsResponse", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class AuthorityBMsResponse {
        
        public AuthorityBMsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthorityDTOs", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class AuthorityDTOsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.DataTableDTO dto1;
        
        public AuthorityDTOsRequest() {
        }
        
        public AuthorityDTOsRequest(C_Client.ServerServiceReference.DataTableDTO dto1) {
            this.dto1 = dto1;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AuthorityDTOsResponse", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class AuthorityDTOsResponse {
        
        public AuthorityDTOsResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteNonQuery", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteNonQueryRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.SSLParm sslParm;
        
        public ExecuteNonQueryRequest() {
        }
        
        public ExecuteNonQueryRequest(C_Client.ServerServiceReference.SSLParm sslParm) {
            this.sslParm = sslParm;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteNonQueryResponse", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteNonQueryResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public int ExecuteNonQueryResult;
        
        public ExecuteNonQueryResponse() {
        }
        
        public ExecuteNonQueryResponse(int ExecuteNonQueryResult) {
            this.ExecuteNonQueryResult = ExecuteNonQueryResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteScalar", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteScalarRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.SSLParm sslParm;
        
        public ExecuteScalarRequest() {
        }
        
        public ExecuteScalarRequest(C_Client.ServerServiceReference.SSLParm sslParm) {
            this.sslParm = sslParm;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteScalarResponse", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteScalarResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.SSLParm ExecuteScalarResult;
        
        public ExecuteScalarResponse() {
        }
        
        public ExecuteScalarResponse(C_Client.ServerServiceReference.SSLParm ExecuteScalarResult) {
            this.ExecuteScalarResult = ExecuteScalarResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteReader", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteReaderRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.SSLParm sslParm;
        
        public ExecuteReaderRequest() {
        }
        
        public ExecuteReaderRequest(C_Client.ServerServiceReference.SSLParm sslParm) {
            this.sslParm = sslParm;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExecuteReaderResponse", WrapperNamespace="http://service.example/2024", IsWrapped=true)]
    public partial class ExecuteReaderResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://service.example/2024", Order=0)]
        public C_Client.ServerServiceReference.SSLParm ExecuteReaderResult;
        
        public ExecuteReaderResponse() {
        }
        
        public ExecuteReaderResponse(C_Client.ServerServiceReference.SSLParm ExecuteReaderResult) {
            this.ExecuteReaderResult = ExecuteReaderResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IServerServiceChannel : C_Client.ServerServiceReference.IServerService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ServerServiceClient : System.ServiceModel.ClientBase<C_Client.ServerServiceReference.IServerService>, C_Client.ServerServiceReference.IServerService {
        
        public ServerServiceClient() {
        }
        
        public ServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void UserBMs(C_Client.ServerServiceReference.LoginBM bm1, C_Client.ServerServiceReference.RegisterBM bm2) {
            base.Channel.UserBMs(bm1, bm2);
        }
        
        public System.Threading.Tasks.Task UserBMsAsync(C_Client.ServerServiceReference.LoginBM bm1, C_Client.ServerServiceReference.RegisterBM bm2) {
            return base.Channel.UserBMsAsync(bm1, bm2);
        }
        
        public void UserDTOs(C_Client.ServerServiceReference.RegisterDTO dto1, C_Client.ServerServiceReference.LoginDTO dto2, C_Client.ServerServiceReference.ServiceInfoDTO dto3) {
            base.Channel.UserDTOs(dto1, dto2, dto3);
        }
        
        public System.Threading.Tasks.Task UserDTOsAsync(C_Client.ServerServiceReference.RegisterDTO dto1, C_Client.ServerServiceReference.LoginDTO dto2, C_Client.ServerServiceReference.ServiceInfoDTO dto3) {
            return base.Channel.UserDTOsAsync(dto1, dto2, dto3);
        }
        
        public string Hello() {
            return base.Channel.Hello();
        }
        
        public System.Threading.Tasks.Task<string> HelloAsync() {
            return base.Channel.HelloAsync();
        }
        
        public C_Client.ServerServiceReference.SSLParm GetServiceInfo(byte no) {
            return base.Channel.GetServiceInfo(no);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetServiceInfoAsync(byte no) {
            return base.Channel.GetServiceInfoAsync(no);
        }
        
        public C_Client.ServerServiceReference.SSLParm Register(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Register(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> RegisterAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.RegisterAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm Login(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Login(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> LoginAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.LoginAsync(sslParm);
        }
        
        public void MoveDBFile(C_Client.ServerServiceReference.SSLParm sslParm) {
            base.Channel.MoveDBFile(sslParm);
        }
        
        public System.Threading.Tasks.Task MoveDBFileAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.MoveDBFileAsync(sslParm);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C_Client.ServerServiceReference.AuthorityBMsResponse C_Client.ServerServiceReference.IServerService.AuthorityBMs(C_Client.ServerServiceReference.AuthorityBMsRequest request) {
            return base.Channel.AuthorityBMs(request);
        }
        
        public void AuthorityBMs(C_Client.ServerServiceReference.CommandBM bm1) {
            C_Client.ServerServiceReference.AuthorityBMsRequest inValue = new C_Client.ServerServiceReference.AuthorityBMsRequest();
            inValue.bm1 = bm1;
            C_Client.ServerServiceReference.AuthorityBMsResponse retVal = ((C_Client.ServerServiceReference.IServerService)(this)).AuthorityBMs(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.AuthorityBMsResponse> C_Client.ServerServiceReference.IServerService.AuthorityBMsAsync(C_Client.ServerServiceReference.AuthorityBMsRequest request) {
            return base.Channel.AuthorityBMsAsync(request);
        }
        
        public System.Threading.Tasks.Task AuthorityBMsAsync(C_Client.ServerServiceReference.CommandBM bm1) {
            C_Client.ServerServiceReference.AuthorityBMsRequest inValue = new C_Client.ServerServiceReference.AuthorityBMsRequest();
            inValue.bm1 = bm1;
            return ((C_Client.ServerServiceReference.IServerService)(this)).AuthorityBMsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C_Client.ServerServiceReference.AuthorityDTOsResponse C_Client.ServerServiceReference.IServerService.AuthorityDTOs(C_Client.ServerServiceReference.AuthorityDTOsRequest request) {
            return base.Channel.AuthorityDTOs(request);
        }
        
        public void AuthorityDTOs(C_Client.ServerServiceReference.DataTableDTO dto1) {
            C_Client.ServerServiceReference.AuthorityDTOsRequest inValue = new C_Client.ServerServiceReference.AuthorityDTOsRequest();
            inValue.dto1 = dto1;
            C_Client.ServerServiceReference.AuthorityDTOsResponse retVal = ((C_Client.ServerServiceReference.IServerService)(this)).AuthorityDTOs(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.AuthorityDTOsResponse> C_Client.ServerServiceReference.IServerService.AuthorityDTOsAsync(C_Client.ServerServiceReference.AuthorityDTOsRequest request) {
            return base.Channel.AuthorityDTOsAsync(request);
        }
        
        public System.Threading.Tasks.Task AuthorityDTOsAsync(C_Client.ServerServiceReference.DataTableDTO dto1) {
            C_Client.ServerServiceReference.AuthorityDTOsRequest inValue = new C_Client.ServerServiceReference.AuthorityDTOsRequest();
            inValue.dto1 = dto1;
            return ((C_Client.ServerServiceReference.IServerService)(this)).AuthorityDTOsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C_Client.ServerServiceReference.ExecuteNonQueryResponse C_Client.ServerServiceReference.IServerService.ExecuteNonQuery(C_Client.ServerServiceReference.ExecuteNonQueryRequest request) {
            return base.Channel.ExecuteNonQuery(request);
        }
        
        public int ExecuteNonQuery(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteNonQueryRequest inValue = new C_Client.ServerServiceReference.ExecuteNonQueryRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteNonQueryResponse retVal = ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteNonQuery(inValue);
            return retVal.ExecuteNonQueryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteNonQueryResponse> C_Client.ServerServiceReference.IServerService.ExecuteNonQueryAsync(C_Client.ServerServiceReference.ExecuteNonQueryRequest request) {
            return base.Channel.ExecuteNonQueryAsync(request);
        }
        
        public async System.Threading.Tasks.Task<int> ExecuteNonQueryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteNonQueryRequest inValue = new C_Client.ServerServiceReference.ExecuteNonQueryRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteNonQueryResponse retVal = await ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteNonQueryAsync(inValue).ConfigureAwait(false);
            return retVal.ExecuteNonQueryResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C_Client.ServerServiceReference.ExecuteScalarResponse C_Client.ServerServiceReference.IServerService.ExecuteScalar(C_Client.ServerServiceReference.ExecuteScalarRequest request) {
            return base.Channel.ExecuteScalar(request);
        }
        
        public C_Client.ServerServiceReference.SSLParm ExecuteScalar(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteScalarRequest inValue = new C_Client.ServerServiceReference.ExecuteScalarRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteScalarResponse retVal = ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteScalar(inValue);
            return retVal.ExecuteScalarResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteScalarResponse> C_Client.ServerServiceReference.IServerService.ExecuteScalarAsync(C_Client.ServerServiceReference.ExecuteScalarRequest request) {
            return base.Channel.ExecuteScalarAsync(request);
        }
        
        public async System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ExecuteScalarAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteScalarRequest inValue = new C_Client.ServerServiceReference.ExecuteScalarRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteScalarResponse retVal = await ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteScalarAsync(inValue).ConfigureAwait(false);
            return retVal.ExecuteScalarResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C_Client.ServerServiceReference.ExecuteReaderResponse C_Client.ServerServiceReference.IServerService.ExecuteReader(C_Client.ServerServiceReference.ExecuteReaderRequest request) {
            return base.Channel.ExecuteReader(request);
        }
        
        public C_Client.ServerServiceReference.SSLParm ExecuteReader(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteReaderRequest inValue = new C_Client.ServerServiceReference.ExecuteReaderRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteReaderResponse retVal = ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteReader(inValue);
            return retVal.ExecuteReaderResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C_Client.ServerServiceReference.ExecuteReaderResponse> C_Client.ServerServiceReference.IServerService.ExecuteReaderAsync(C_Client.ServerServiceReference.ExecuteReaderRequest request) {
            return base.Channel.ExecuteReaderAsync(request);
        }
        
        public async System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ExecuteReaderAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            C_Client.ServerServiceReference.ExecuteReaderRequest inValue = new C_Client.ServerServiceReference.ExecuteReaderRequest();
            inValue.sslParm = sslParm;
            C_Client.ServerServiceReference.ExecuteReaderResponse retVal = await ((C_Client.ServerServiceReference.IServerService)(this)).ExecuteReaderAsync(inValue).ConfigureAwait(false);
            return retVal.ExecuteReaderResult;
        }
        
        public void ServiceBMs(C_Client.ServerServiceReference.ListByIdsBM bm1, C_Client.ServerServiceReference.ListByNamesBM bm2, C_Client.ServerServiceReference.ListByPagesBM bm3, C_Client.ServerServiceReference.TakeAction4IISBM bm4, C_Client.ServerServiceReference.TakeAction4WSBM bm5, C_Client.ServerServiceReference.UploadFileBM bm6, C_Client.ServerServiceReference.DownloadFileBM bm7, C_Client.ServerServiceReference.Move_CopyBM bm8, C_Client.ServerServiceReference.ListDirectoryBM bm9, C_Client.ServerServiceReference.FindEntryBM bm10, C_Client.ServerServiceReference.DeleteFileEntryBM bm11, C_Client.ServerServiceReference.SetIISAutoStartBM bm12, C_Client.ServerServiceReference.SetWSStartModeBM bm13, C_Client.ServerServiceReference.SetFileEntryAttributesBM bm14, C_Client.ServerServiceReference.CountDirectoryEntriesBM bm15, C_Client.ServerServiceReference.RenameDriveBM bm16, C_Client.ServerServiceReference.RenameDirectoryBM bm17) {
            base.Channel.ServiceBMs(bm1, bm2, bm3, bm4, bm5, bm6, bm7, bm8, bm9, bm10, bm11, bm12, bm13, bm14, bm15, bm16, bm17);
        }
        
        public System.Threading.Tasks.Task ServiceBMsAsync(C_Client.ServerServiceReference.ListByIdsBM bm1, C_Client.ServerServiceReference.ListByNamesBM bm2, C_Client.ServerServiceReference.ListByPagesBM bm3, C_Client.ServerServiceReference.TakeAction4IISBM bm4, C_Client.ServerServiceReference.TakeAction4WSBM bm5, C_Client.ServerServiceReference.UploadFileBM bm6, C_Client.ServerServiceReference.DownloadFileBM bm7, C_Client.ServerServiceReference.Move_CopyBM bm8, C_Client.ServerServiceReference.ListDirectoryBM bm9, C_Client.ServerServiceReference.FindEntryBM bm10, C_Client.ServerServiceReference.DeleteFileEntryBM bm11, C_Client.ServerServiceReference.SetIISAutoStartBM bm12, C_Client.ServerServiceReference.SetWSStartModeBM bm13, C_Client.ServerServiceReference.SetFileEntryAttributesBM bm14, C_Client.ServerServiceReference.CountDirectoryEntriesBM bm15, C_Client.ServerServiceReference.RenameDriveBM bm16, C_Client.ServerServiceReference.RenameDirectoryBM bm17) {
            return base.Channel.ServiceBMsAsync(bm1, bm2, bm3, bm4, bm5, bm6, bm7, bm8, bm9, bm10, bm11, bm12, bm13, bm14, bm15, bm16, bm17);
        }
        
        public void ServiceDTOs(C_Client.ServerServiceReference.SiteDTO dto1, C_Client.ServerServiceReference.ServiceDTO dto2, C_Client.ServerServiceReference.ListServiceDTO dto3, C_Client.ServerServiceReference.DriveDTO dto4, C_Client.ServerServiceReference.FileEntryDTO dto5, C_Client.ServerServiceReference.FindEntryResult dto6) {
            base.Channel.ServiceDTOs(dto1, dto2, dto3, dto4, dto5, dto6);
        }
        
        public System.Threading.Tasks.Task ServiceDTOsAsync(C_Client.ServerServiceReference.SiteDTO dto1, C_Client.ServerServiceReference.ServiceDTO dto2, C_Client.ServerServiceReference.ListServiceDTO dto3, C_Client.ServerServiceReference.DriveDTO dto4, C_Client.ServerServiceReference.FileEntryDTO dto5, C_Client.ServerServiceReference.FindEntryResult dto6) {
            return base.Channel.ServiceDTOsAsync(dto1, dto2, dto3, dto4, dto5, dto6);
        }
        
        public C_Client.ServerServiceReference.SSLParm ListSitesByIds(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListSitesByIds(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListSitesByIdsAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListSitesByIdsAsync(sslParm);
        }
        
        public System.Nullable<bool> TakeAction4IIS(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.TakeAction4IIS(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> TakeAction4IISAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.TakeAction4IISAsync(sslParm);
        }
        
        public int SetIISAutoStart(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.SetIISAutoStart(sslParm);
        }
        
        public System.Threading.Tasks.Task<int> SetIISAutoStartAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.SetIISAutoStartAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm ListServicesByNames(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListServicesByNames(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListServicesByNamesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListServicesByNamesAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm ListServicesByPages(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListServicesByPages(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListServicesByPagesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListServicesByPagesAsync(sslParm);
        }
        
        public System.Nullable<bool> TakeAction4WS(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.TakeAction4WS(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> TakeAction4WSAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.TakeAction4WSAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm SetWSStartMode(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.SetWSStartMode(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> SetWSStartModeAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.SetWSStartModeAsync(sslParm);
        }
        
        public void UploadFile(C_Client.ServerServiceReference.SSLParm sslParm, byte[] data) {
            base.Channel.UploadFile(sslParm, data);
        }
        
        public System.Threading.Tasks.Task UploadFileAsync(C_Client.ServerServiceReference.SSLParm sslParm, byte[] data) {
            return base.Channel.UploadFileAsync(sslParm, data);
        }
        
        public void SetFileEntryAttributes(C_Client.ServerServiceReference.SSLParm sslParm) {
            base.Channel.SetFileEntryAttributes(sslParm);
        }
        
        public System.Threading.Tasks.Task SetFileEntryAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.SetFileEntryAttributesAsync(sslParm);
        }
        
        public System.Nullable<bool> DeleteFile(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.DeleteFile(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> DeleteFileAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.DeleteFileAsync(sslParm);
        }
        
        public System.Nullable<long> GetFileSize(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetFileSize(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<long>> GetFileSizeAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetFileSizeAsync(sslParm);
        }
        
        public System.Nullable<long> GetDirectorySize(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetDirectorySize(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<long>> GetDirectorySizeAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetDirectorySizeAsync(sslParm);
        }
        
        public byte[] DownloadFile(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.DownloadFile(sslParm);
        }
        
        public System.Threading.Tasks.Task<byte[]> DownloadFileAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.DownloadFileAsync(sslParm);
        }
        
        public void RenameDrive(C_Client.ServerServiceReference.SSLParm sslParm) {
            base.Channel.RenameDrive(sslParm);
        }
        
        public System.Threading.Tasks.Task RenameDriveAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.RenameDriveAsync(sslParm);
        }
        
        public bool RenameDirectory(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.RenameDirectory(sslParm);
        }
        
        public System.Threading.Tasks.Task<bool> RenameDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.RenameDirectoryAsync(sslParm);
        }
        
        public System.Nullable<bool> Move_CopyFile(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Move_CopyFile(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> Move_CopyFileAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Move_CopyFileAsync(sslParm);
        }
        
        public System.Nullable<bool> Move_CopyDirectory(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Move_CopyDirectory(sslParm);
        }
        
        public System.Threading.Tasks.Task<System.Nullable<bool>> Move_CopyDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.Move_CopyDirectoryAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm ListDrives(string log) {
            return base.Channel.ListDrives(log);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListDrivesAsync(string log) {
            return base.Channel.ListDrivesAsync(log);
        }
        
        public int CountDirectoryEntries(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CountDirectoryEntries(sslParm);
        }
        
        public System.Threading.Tasks.Task<int> CountDirectoryEntriesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CountDirectoryEntriesAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm ListDirectory(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListDirectory(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> ListDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.ListDirectoryAsync(sslParm);
        }
        
        public bool CreateDirectory(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CreateDirectory(sslParm);
        }
        
        public System.Threading.Tasks.Task<bool> CreateDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CreateDirectoryAsync(sslParm);
        }
        
        public void DeleteDirectory(C_Client.ServerServiceReference.SSLParm sslParm) {
            base.Channel.DeleteDirectory(sslParm);
        }
        
        public System.Threading.Tasks.Task DeleteDirectoryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.DeleteDirectoryAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm FindFileEntry(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.FindFileEntry(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> FindFileEntryAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.FindFileEntryAsync(sslParm);
        }
        
        public void StopFSOperation() {
            base.Channel.StopFSOperation();
        }
        
        public System.Threading.Tasks.Task StopFSOperationAsync() {
            return base.Channel.StopFSOperationAsync();
        }
        
        public C_Client.ServerServiceReference.SSLParm GetFileAttributes(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetFileAttributes(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetFileAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetFileAttributesAsync(sslParm);
        }
        
        public C_Client.ServerServiceReference.SSLParm GetDirectoryAttributes(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetDirectoryAttributes(sslParm);
        }
        
        public System.Threading.Tasks.Task<C_Client.ServerServiceReference.SSLParm> GetDirectoryAttributesAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.GetDirectoryAttributesAsync(sslParm);
        }
        
        public string CalculateFileMD5(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CalculateFileMD5(sslParm);
        }
        
        public System.Threading.Tasks.Task<string> CalculateFileMD5Async(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CalculateFileMD5Async(sslParm);
        }
        
        public bool CheckDirectoryExisted(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CheckDirectoryExisted(sslParm);
        }
        
        public System.Threading.Tasks.Task<bool> CheckDirectoryExistedAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CheckDirectoryExistedAsync(sslParm);
        }
        
        public bool CheckFileExisted(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CheckFileExisted(sslParm);
        }
        
        public System.Threading.Tasks.Task<bool> CheckFileExistedAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CheckFileExistedAsync(sslParm);
        }
        
        public bool CreateFile(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CreateFile(sslParm);
        }
        
        public System.Threading.Tasks.Task<bool> CreateFileAsync(C_Client.ServerServiceReference.SSLParm sslParm) {
            return base.Channel.CreateFileAsync(sslParm);
        }
    }
}
