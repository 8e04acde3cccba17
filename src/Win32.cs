using System;
using System.Net.NetworkInformation;

namespace TVWallpaper
{
    public class Win32
    {
        /// <summary>
        /// Checks whether the machine has a network connection
        /// </summary>
        /// <returns>true if a network connection is available</returns>
        public static bool IsConnectedToInternet()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
