using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace TVWallpaper
{
    public class Security
    {
        public static void GrantAllFullAccessOnDir(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            // Everyone gets full control of the folder, inherited by its files and subfolders.
            // Where the grant is refused (no ACLs, as under Mono) the folder is left as it is.
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(path);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                dSecurity.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                dInfo.SetAccessControl(dSecurity);
            }
            catch { }
        }
    }
}
