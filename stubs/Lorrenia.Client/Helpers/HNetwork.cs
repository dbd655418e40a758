// Stand-in for the maker's helper library (Lorrenia.Helpers), client only: HNetwork tells whether
// any network connection is up.
using System.Net.NetworkInformation;

namespace Lorrenia.Helpers
{
    public static class HNetwork
    {
        /// <summary>
        /// True when any network interface other than loopback and tunnels is up.
        /// </summary>
        public static bool IsNICAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
