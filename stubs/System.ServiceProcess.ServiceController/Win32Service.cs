// Plain stand-in for the Windows service control manager: the framework has no managed way to
// change a service's start mode (Windows code calls WMI Win32_Service.ChangeStartMode or
// advapi32 ChangeServiceConfig); this method plays that part and answers with WMI's return codes.
namespace System.ServiceProcess
{
    public static class Win32Service
    {
        /// <summary>
        /// Changes the start mode of a service and writes it to the data file, as WMI's
        /// Win32_Service.ChangeStartMode does. Returns WMI's codes: 0 success; 2 access denied
        /// (the data file cannot be written); 8 unknown failure (other I/O error); 20 invalid name
        /// (no such service); 21 invalid parameter (no name, an undefined mode, or Boot/System,
        /// which only drivers take).
        /// </summary>
        public static uint ChangeStartMode(string serviceName, ServiceStartMode startMode)
        {
            return ServiceStore.ChangeStartMode(serviceName, startMode);
        }
    }
}
