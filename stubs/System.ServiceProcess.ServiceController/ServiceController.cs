// Plain stand-in for the Windows service control manager as System.ServiceProcess's
// ServiceController reaches it (Mono's ServiceController throws NotImplementedException).
// Framework names and behaviour of the members the service uses: the status, start type and
// accepted controls are read once and kept until Refresh(); Start/Stop pass through
// StartPending/StopPending and reach Running/Stopped a moment later; an unknown service makes
// every member throw InvalidOperationException.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : IDisposable
    {
        private const string MachineName = ".";
        private readonly string name;
        private string serviceName;
        private string displayName;
        private ServiceRecord snapshot;

        public ServiceController(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException($"Invalid value '{name}' for parameter 'name'.", nameof(name));
            this.name = name;
        }

        private ServiceController(ServiceRecord record)
        {
            name = serviceName = record.Name;
            displayName = record.DisplayName;
            snapshot = record;
        }

        /// <summary>The Win32 services of this machine, each with its status as read now.</summary>
        public static ServiceController[] GetServices()
        {
            return ServiceStore.GetAll().Select(r => new ServiceController(r)).ToArray();
        }

        public string ServiceName
        {
            get { GenerateNames(); return serviceName; }
        }

        public string DisplayName
        {
            get { GenerateNames(); return displayName; }
        }

        public ServiceType ServiceType => Snapshot.Type;

        public ServiceStartMode StartType => Snapshot.StartMode;

        public ServiceControllerStatus Status => Snapshot.Status;

        /// <summary>Whether the service accepts the stop control now (a stopped or pending service does not).</summary>
        public bool CanStop => Snapshot.CanStop && IsActive(Snapshot.Status);

        /// <summary>Whether the service accepts the shutdown notification now (a stopped or pending service does not).</summary>
        public bool CanShutdown => Snapshot.CanShutdown && IsActive(Snapshot.Status);

        public void Start()
        {
            GenerateNames();
            int error = ServiceStore.Start(serviceName);
            if (error != 0)
                throw new InvalidOperationException($"Cannot start service {serviceName} on computer '{MachineName}'.", new Win32Exception(error));
        }

        public void Stop()
        {
            GenerateNames();
            int error = ServiceStore.Stop(serviceName);
            if (error != 0)
                throw new InvalidOperationException($"Cannot stop {serviceName} service on computer '{MachineName}'.", new Win32Exception(error));
        }

        /// <summary>Waits until the service has the given status (re-reading it every 250 ms);
        /// throws System.ServiceProcess.TimeoutException when the time is up.</summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            if (!Enum.IsDefined(typeof(ServiceControllerStatus), desiredStatus))
                throw new InvalidEnumArgumentException(nameof(desiredStatus), (int)desiredStatus, typeof(ServiceControllerStatus));
            DateTime start = DateTime.UtcNow;
            Refresh();
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow - start > timeout)
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(250);
                Refresh();
            }
        }

        /// <summary>Forgets the status read before, so the next member reads it anew.</summary>
        public void Refresh()
        {
            snapshot = null;
        }

        public void Dispose()
        {
            snapshot = null;
        }

        private static bool IsActive(ServiceControllerStatus status) =>
            status == ServiceControllerStatus.Running || status == ServiceControllerStatus.Paused;

        private void GenerateNames()
        {
            if (serviceName != null)
                return;
            ServiceRecord record = ServiceStore.Find(name) ?? throw NoService();
            serviceName = record.Name;
            displayName = record.DisplayName;
        }

        private ServiceRecord Snapshot
        {
            get
            {
                if (snapshot == null)
                {
                    GenerateNames();
                    snapshot = ServiceStore.Find(serviceName) ?? throw NoService();
                }
                return snapshot;
            }
        }

        private InvalidOperationException NoService() =>
            new InvalidOperationException($"Service {name} was not found on computer '{MachineName}'.",
                new Win32Exception(ServiceStore.ErrorServiceDoesNotExist));
    }
}
