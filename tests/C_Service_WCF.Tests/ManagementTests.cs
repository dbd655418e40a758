using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using Microsoft.Web.Administration;
using Xunit;

namespace C_Service_WCF.Tests
{
    /// <summary>
    /// IIS sites and Windows services, on the stand-ins of IIS and the service control manager.
    /// </summary>
    public class ManagementTests
    {
        public ManagementTests()
        {
            ClientSession.ResetDatabase();
        }

        private static OrderedDictionary SortBy(string column, bool descending)
        {
            OrderedDictionary tColumns = new OrderedDictionary();
            tColumns.Add(column, descending);
            return tColumns;
        }

        [Fact]
        public void IISSites_AreListedStartedStoppedAndSetToAutoStart()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out _);

            SiteDTO[] tAll = tAdmin.Decrypt<SiteDTO[]>(tAdmin.Service.ListSitesByIds(tAdmin.Encrypt(new ListByIdsBM { SortingColumns = SortBy("Name", true) })));
            SiteDTO[] tSome = tAdmin.Decrypt<SiteDTO[]>(tAdmin.Service.ListSitesByIds(tAdmin.Encrypt(new ListByIdsBM { Ids = new long[] { 1, 3, 99 } })));
            bool? tStopped = tAdmin.Service.TakeAction4IIS(tAdmin.Encrypt(new TakeAction4IISBM { Id = 1, Action = EAction.Stop })).GetAwaiter().GetResult();
            ObjectState tState = tAdmin.Decrypt<SiteDTO[]>(tAdmin.Service.ListSitesByIds(tAdmin.Encrypt(new ListByIdsBM { Ids = new long[] { 1 } }))).Single().State;
            bool? tStarted = tAdmin.Service.TakeAction4IIS(tAdmin.Encrypt(new TakeAction4IISBM { Id = 1, Action = EAction.Start })).GetAwaiter().GetResult();
            bool? tMissing = tAdmin.Service.TakeAction4IIS(tAdmin.Encrypt(new TakeAction4IISBM { Id = 99, Action = EAction.Start })).GetAwaiter().GetResult();
            bool tAutoStart = tAll.Single(x => x.Id == 3).ServerAutoStart;
            int tSet = tAdmin.Service.SetIISAutoStart(tAdmin.Encrypt(new SetIISAutoStartBM { SiteIds = new long[] { 3 }, AutoStart = !tAutoStart }));
            bool tAfter = tAdmin.Decrypt<SiteDTO[]>(tAdmin.Service.ListSitesByIds(tAdmin.Encrypt(new ListByIdsBM { Ids = new long[] { 3 } }))).Single().ServerAutoStart;
            tAdmin.Service.SetIISAutoStart(tAdmin.Encrypt(new SetIISAutoStartBM { SiteIds = new long[] { 3 }, AutoStart = tAutoStart }));

            Assert.Equal(tAll.Select(x => x.Name).OrderByDescending(x => x), tAll.Select(x => x.Name));
            Assert.Equal(new long[] { 1, 3 }, tSome.Select(x => x.Id));
            Assert.True(tStopped);
            Assert.Equal(ObjectState.Stopped, tState);
            Assert.True(tStarted);
            Assert.False(tMissing);
            Assert.Equal(1, tSet);
            Assert.Equal(!tAutoStart, tAfter);
        }

        [Fact]
        public void WindowsServices_AreListedByPageAndNameControlledAndSetToAStartMode()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out _);

            ListServiceDTO tPage = tAdmin.Decrypt<ListServiceDTO>(tAdmin.Service.ListServicesByPages(tAdmin.Encrypt(new ListByPagesBM { PageSize = 3, PageIndex = 1, SortingColumns = SortBy("ServiceName", false) })));
            ServiceDTO[] tAll = tAdmin.Decrypt<ListServiceDTO>(tAdmin.Service.ListServicesByPages(tAdmin.Encrypt(new ListByPagesBM { SortingColumns = SortBy("ServiceName", false) }))).Services;
            ServiceDTO[] tNamed = tAdmin.Decrypt<ServiceDTO[]>(tAdmin.Service.ListServicesByNames(tAdmin.Encrypt(new ListByNamesBM { Names = new[] { "Spooler", "NoSuchService" } })));
            ServiceDTO[] tNone = tAdmin.Decrypt<ServiceDTO[]>(tAdmin.Service.ListServicesByNames(tAdmin.Encrypt(new ListByNamesBM())));
            bool? tStopped = tAdmin.Service.TakeAction4WS(tAdmin.Encrypt(new TakeAction4WSBM { Name = "Spooler", Action = EAction.Stop })).GetAwaiter().GetResult();
            bool? tRestarted = tAdmin.Service.TakeAction4WS(tAdmin.Encrypt(new TakeAction4WSBM { Name = "Spooler", Action = EAction.Restart })).GetAwaiter().GetResult();
            bool? tDisabled = tAdmin.Service.TakeAction4WS(tAdmin.Encrypt(new TakeAction4WSBM { Name = "RemoteRegistry", Action = EAction.Start })).GetAwaiter().GetResult();
            FaultException tSelf = Assert.Throws<FaultException>(() => tAdmin.Service.TakeAction4WS(tAdmin.Encrypt(new TakeAction4WSBM { Name = "C_Service", Action = EAction.Stop })).GetAwaiter().GetResult());
            SSLParm tAllSet = tAdmin.Service.SetWSStartMode(tAdmin.Encrypt(new SetWSStartModeBM { ServiceNames = new[] { "wuauserv" }, StartMode = ServiceStartMode.Manual }));
            string tSelfDisabled = tAdmin.DecryptString(tAdmin.Service.SetWSStartMode(tAdmin.Encrypt(new SetWSStartModeBM { ServiceNames = new[] { "C_Service" }, StartMode = ServiceStartMode.Disabled })));

            Assert.Equal(tAll.Length, tPage.TotalCount);
            Assert.Equal(tAll.Skip(3).Take(3).Select(x => x.ServiceName), tPage.Services.Select(x => x.ServiceName));
            Assert.Equal(tAll.Select(x => x.ServiceName).OrderBy(x => x), tAll.Select(x => x.ServiceName));
            Assert.Equal("Spooler", tNamed.Single().ServiceName);
            Assert.Empty(tNone);
            Assert.True(tStopped);
            Assert.True(tRestarted);
            Assert.False(tDisabled);
            Assert.Equal("Windows服务", tSelf.Code.Name);
            Assert.Null(tAllSet);
            Assert.Contains("C_Service", tSelfDisabled);
        }

        [Fact]
        public void IISAndWindowsServices_AreRefusedToUsersWithoutTheRight()
        {
            ClientSession tAdmin = ClientSession.AdminWithSecondUser(out ClientSession tUser);
            tUser.Login("user@a.com", "secret2");
            FaultException tNotAdmin = Assert.Throws<FaultException>(() => tUser.Service.ListSitesByIds(tUser.Encrypt(new ListByIdsBM())));
            tAdmin.ExecuteNonQuery("UPDATE [User] SET [IsAdmin] = 1, [CanManageIIS] = 1 WHERE [Id] = 2");
            ClientSession tRelogged = new ClientSession();
            tRelogged.Login("user@a.com", "secret2");

            FaultException tNoWSRight = Assert.Throws<FaultException>(() => tRelogged.Service.ListServicesByPages(tRelogged.Encrypt(new ListByPagesBM())));

            Assert.Equal("您不是管理员，不能管理IIS网站。", tNotAdmin.Message);
            Assert.Equal("您没有权限管理Windows服务。", tNoWSRight.Message);
            Assert.NotNull(tRelogged.Service.ListSitesByIds(tRelogged.Encrypt(new ListByIdsBM())));
        }
    }
}
