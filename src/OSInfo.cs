using System;

namespace TVWallpaper
{
    public class OSInfo
    {
        // Version of the running system: 6.1 and up is Windows 7 or later.
        public static int MajorVersion
        {
            get { return Environment.OSVersion.Version.Major; }
        }

        public static int MinorVersion
        {
            get { return Environment.OSVersion.Version.Minor; }
        }
    }
}
