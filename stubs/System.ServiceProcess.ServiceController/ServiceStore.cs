// Plain stand-in for the Windows service control manager: the data file WindowsServices.xml
// beside this assembly (name, display name, type, start mode, accepted controls, and the status a
// service has when the process first reads the file) and the services' state in process memory,
// shared by every ServiceController and guarded by one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace System.ServiceProcess
{
    internal sealed class ServiceRecord
    {
        public string Name;
        public string DisplayName;
        public ServiceType Type;
        public ServiceStartMode StartMode;
        public ServiceControllerStatus Status;
        public bool CanStop;
        public bool CanShutdown;

        public ServiceRecord Copy() => (ServiceRecord)MemberwiseClone();
    }

    internal static class ServiceStore
    {
        internal const int ErrorServiceDoesNotExist = 1060;
        private const int ErrorInvalidServiceControl = 1052;
        private const int ErrorServiceAlreadyRunning = 1056;
        private const int ErrorServiceDisabled = 1058;
        private const int ErrorServiceCannotAcceptControl = 1061;
        private const int ErrorServiceNotActive = 1062;

        /// <summary>How long a service stays StartPending/StopPending.</summary>
        private const int TransitionMilliseconds = 300;

        private const string FileName = "WindowsServices.xml";
        private static readonly object Sync = new object();
        private static List<ServiceRecord> services;

        /// <summary>WindowsServices.xml in the folder this assembly was loaded from (its original
        /// folder when the loader shadow-copies it).</summary>
        private static string DataFilePath
        {
            get
            {
                Assembly assembly = typeof(ServiceStore).Assembly;
                string location = assembly.Location;
                try
                {
                    Uri codeBase = new Uri(assembly.CodeBase);
                    if (codeBase.IsFile)
                        location = codeBase.LocalPath;
                }
                catch (Exception) { }
                return Path.Combine(Path.GetDirectoryName(location), FileName);
            }
        }

        /// <summary>Copies of all services, in the order of the data file.</summary>
        internal static ServiceRecord[] GetAll()
        {
            lock (Sync)
                return Services.Select(s => s.Copy()).ToArray();
        }

        /// <summary>A copy of the service with this name or display name (case-insensitive), or null.</summary>
        internal static ServiceRecord Find(string name)
        {
            lock (Sync)
                return Lookup(name)?.Copy();
        }

        /// <summary>Starts a stopped service; returns 0 or the Win32 error StartService gives.</summary>
        internal static int Start(string name)
        {
            lock (Sync)
            {
                ServiceRecord s = Lookup(name);
                if (s == null)
                    return ErrorServiceDoesNotExist;
                if (s.StartMode == ServiceStartMode.Disabled)
                    return ErrorServiceDisabled;
                if (s.Status != ServiceControllerStatus.Stopped)
                    return ErrorServiceAlreadyRunning;
                s.Status = ServiceControllerStatus.StartPending;
                Settle(s, ServiceControllerStatus.StartPending, ServiceControllerStatus.Running);
                return 0;
            }
        }

        /// <summary>Stops a running service; returns 0 or the Win32 error ControlService gives.</summary>
        internal static int Stop(string name)
        {
            lock (Sync)
            {
                ServiceRecord s = Lookup(name);
                if (s == null)
                    return ErrorServiceDoesNotExist;
                if (s.Status == ServiceControllerStatus.Stopped)
                    return ErrorServiceNotActive;
                if (s.Status != ServiceControllerStatus.Running && s.Status != ServiceControllerStatus.Paused)
                    return ErrorServiceCannotAcceptControl;
                if (!s.CanStop)
                    return ErrorInvalidServiceControl;
                s.Status = ServiceControllerStatus.StopPending;
                Settle(s, ServiceControllerStatus.StopPending, ServiceControllerStatus.Stopped);
                return 0;
            }
        }

        internal static uint ChangeStartMode(string name, ServiceStartMode startMode)
        {
            if (string.IsNullOrEmpty(name) || !Enum.IsDefined(typeof(ServiceStartMode), startMode))
                return 21;
            lock (Sync)
            {
                ServiceRecord s = Lookup(name);
                if (s == null)
                    return 20;
                if (startMode == ServiceStartMode.Boot || startMode == ServiceStartMode.System)
                    return 21;
                try
                {
                    XDocument doc = XDocument.Load(DataFilePath, LoadOptions.PreserveWhitespace);
                    XElement e = doc.Root.Elements("service")
                        .FirstOrDefault(x => string.Equals((string)x.Attribute("name"), s.Name, StringComparison.OrdinalIgnoreCase));
                    if (e != null)
                    {
                        e.SetAttributeValue("startMode", startMode.ToString());
                        var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false) };
                        using (XmlWriter writer = XmlWriter.Create(DataFilePath, settings))
                            doc.Save(writer);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    return 2;
                }
                catch (IOException)
                {
                    return 8;
                }
                s.StartMode = startMode;
                return 0;
            }
        }

        /// <summary>Moves the service from a pending status to its final one after a moment.</summary>
        private static void Settle(ServiceRecord s, ServiceControllerStatus pending, ServiceControllerStatus final)
        {
            Task.Delay(TransitionMilliseconds).ContinueWith(_ =>
            {
                lock (Sync)
                {
                    if (s.Status == pending)
                        s.Status = final;
                }
            });
        }

        private static ServiceRecord Lookup(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return Services.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Services.FirstOrDefault(s => string.Equals(s.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The services, read from the data file on first use (call under the lock).</summary>
        private static List<ServiceRecord> Services
        {
            get
            {
                if (services == null)
                {
                    services = XDocument.Load(DataFilePath).Root.Elements("service").Select(e => new ServiceRecord
                    {
                        Name = (string)e.Attribute("name"),
                        DisplayName = (string)e.Attribute("displayName") ?? (string)e.Attribute("name"),
                        Type = Parse<ServiceType>(e, "type", ServiceType.Win32OwnProcess),
                        StartMode = Parse<ServiceStartMode>(e, "startMode", ServiceStartMode.Manual),
                        Status = Parse<ServiceControllerStatus>(e, "status", ServiceControllerStatus.Stopped),
                        CanStop = (bool?)e.Attribute("canStop") ?? true,
                        CanShutdown = (bool?)e.Attribute("canShutdown") ?? false,
                    }).ToList();
                }
                return services;
            }
        }

        private static T Parse<T>(XElement e, string attribute, T defaultValue) where T : struct
        {
            string text = (string)e.Attribute(attribute);
            return text == null ? defaultValue : (T)Enum.Parse(typeof(T), text, true);
        }
    }
}
