using System.ServiceProcess;

namespace C_Service_WS
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun =
            {
                new CServiceWS()
            };
            // Blocks while the Service Control Manager runs the service until it stops.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
