extern alias client;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using C_Service_WS;
using Xunit;
using HSSL = client::Lorrenia.BizComponents.HSSL;

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// The host as the program makes it: CServiceWS started as ServiceBase starts it (OnStart), in
    /// an application domain that reads C_Service_WS.exe.config as the service's own does, answers
    /// a client over net.tcp on 127.0.0.1.
    /// </summary>
    public class HostTests
    {
        private const string cNamespace = "http://lorrenia.com/2024";
        private const string cActions = cNamespace + "/IUserAuthorization/";

        /// <summary>
        /// The client's view of four operations of IServerService, all synchronous: Mono's WCF
        /// client mishandles the Task forms of Register and Login.
        /// </summary>
        [ServiceContract(Name = "IServerService", Namespace = cNamespace, SessionMode = SessionMode.Required)]
        public interface IUserOperations
        {
            [OperationContract(Action = cActions + "Hello", ReplyAction = cActions + "HelloResponse")]
            string Hello();

            [OperationContract(Action = cActions + "GetServiceInfo", ReplyAction = cActions + "GetServiceInfoResponse")]
            SSLParm GetServiceInfo(byte no);

            [OperationContract(IsInitiating = false, Action = cActions + "Register", ReplyAction = cActions + "RegisterResponse")]
            SSLParm Register(SSLParm sslParm);

            [OperationContract(IsInitiating = false, Action = cActions + "Login", ReplyAction = cActions + "LoginResponse")]
            SSLParm Login(SSLParm sslParm);
        }

        /// <summary>
        /// Runs the service in the domain that has the service's configuration. Only the port of
        /// the configured endpoint is changed, to one that is free.
        /// </summary>
        public class ServiceRunner : MarshalByRefObject
        {
            private const BindingFlags cMember = BindingFlags.Instance | BindingFlags.NonPublic;
            private readonly object _Service = Activator.CreateInstance(typeof(CServiceWS));

            public string Start(int port)
            {
                ServiceHost tHost = (ServiceHost)typeof(CServiceWS).GetProperty("WCFServiceHost", cMember).GetValue(this._Service);
                ServiceEndpoint tEndpoint = tHost.Description.Endpoints[0];
                tEndpoint.ListenUri = new UriBuilder(tEndpoint.Address.Uri) { Port = port }.Uri;
                tEndpoint.Address = new EndpointAddress(tEndpoint.ListenUri);
                typeof(CServiceWS).GetMethod("OnStart", cMember).Invoke(this._Service, new object[] { new string[0] });
                return tHost.State.ToString();
            }

            /// <summary>
            /// Faults the open host while another listener holds the configured port, so that the
            /// service's reopening fails; returns the state of the new host.
            /// </summary>
            public string FaultWhileThePortIsBusy()
            {
                TcpListener tBusy = new TcpListener(IPAddress.Any, 10102);
                try
                {
                    tBusy.Start(); // Throws when a running service already holds the port.
                }
                catch (SocketException) { }
                try
                {
                    // Mono's ServiceHost does not raise Faulted, so the handler is called as the event calls it.
                    ServiceHost tHost = (ServiceHost)typeof(CServiceWS).GetProperty("WCFServiceHost", cMember).GetValue(this._Service);
                    typeof(CServiceWS).GetMethod("WCFServiceHost_Faulted", cMember).Invoke(this._Service, new object[] { tHost, EventArgs.Empty });
                    return ((ServiceHost)typeof(CServiceWS).GetProperty("WCFServiceHost", cMember).GetValue(this._Service)).State.ToString();
                }
                finally
                {
                    tBusy.Stop();
                }
            }

            public void Stop()
            {
                typeof(CServiceWS).GetMethod("OnStop", cMember).Invoke(this._Service, null);
            }
        }

        [Fact]
        public void TheHostAnswersHelloServiceInfoRegisterAndLoginOverNetTcp()
        {
            ClientSession.ResetDatabase();
            HSSL.InitializeAsymPublicEncoder();
            string tFolder = AppDomain.CurrentDomain.BaseDirectory;
            AppDomain tDomain = AppDomain.CreateDomain("C_Service", null,
                new AppDomainSetup { ApplicationBase = tFolder, ConfigurationFile = Path.Combine(tFolder, "C_Service_WS.exe.config") });
            try
            {
                ServiceRunner tRunner = (ServiceRunner)tDomain.CreateInstanceAndUnwrap(typeof(ServiceRunner).Assembly.FullName, typeof(ServiceRunner).FullName);
                TcpListener tFreePort = new TcpListener(IPAddress.Loopback, 0);
                tFreePort.Start();
                int tPort = ((IPEndPoint)tFreePort.LocalEndpoint).Port;
                tFreePort.Stop();
                Assert.Equal("Opened", tRunner.Start(tPort));

                NetTcpBinding tNetTcp = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 20971520, MaxBufferSize = 20971520 };
                tNetTcp.ReaderQuotas.MaxArrayLength = tNetTcp.ReaderQuotas.MaxStringContentLength = tNetTcp.ReaderQuotas.MaxBytesPerRead = 20971520;
                // Mono's channel factory for transaction flow (unused here) leaves a completed
                // TransactionScope on the thread that opens it, which breaks the database of the
                // tests that follow on this thread: so the client goes without that element.
                CustomBinding tBinding = new CustomBinding(tNetTcp);
                tBinding.Elements.Remove<TransactionFlowBindingElement>();
                ChannelFactory<IUserOperations> tFactory = new ChannelFactory<IUserOperations>(tBinding, $"net.tcp://127.0.0.1:{tPort}/ServerService");
                IUserOperations tProxy = tFactory.CreateChannel();

                Assert.Equal("Hello!", tProxy.Hello());
                ServiceInfoDTO tInfo = HSSL.DecryptDTO<ServiceInfoDTO>(tProxy.GetServiceInfo(HSSL.CryptKeyNo));
                Assert.Equal("4.0.0.830", tInfo.ServiceVersion);
                Assert.Equal(3, tInfo.DBVersion);
                RegisterBM tRegisterBM = new RegisterBM { Email = "admin@a.com", Password = "secret1", Nickname = "admin", MachineCode = "M1" };
                RegisterDTO tRegistered = HSSL.DecryptDTO<RegisterDTO>(tProxy.Register(HSSL.EncryptBM<RegisterBM, SSLParm>(tRegisterBM)));
                Assert.True(tRegistered.Success);
                Assert.Equal("admin@a.com", tRegistered.AdminEmail);
                FaultException tRepeated = Assert.Throws<FaultException>(() => tProxy.Register(HSSL.EncryptBM<RegisterBM, SSLParm>(tRegisterBM)));
                Assert.Equal("已有相同邮箱的用户！", tRepeated.Message);
                LoginBM tLoginBM = new LoginBM { Email = "admin@a.com", Password = "secret1", MachineCode = "M1" };
                LoginDTO tLoggedIn = HSSL.DecryptDTO<LoginDTO>(tProxy.Login(HSSL.EncryptBM<LoginBM, SSLParm>(tLoginBM)));
                Assert.True(tLoggedIn.PasswordCorrect);
                Assert.Equal(1, tLoggedIn.UserId);

                ((IClientChannel)tProxy).Close();
                tFactory.Close();
                // A fault whose reopening fails is logged and stops the service, not the process.
                Assert.NotEqual("Opened", tRunner.FaultWhileThePortIsBusy());
            }
            finally
            {
                AppDomain.Unload(tDomain);
            }
        }
    }
}
