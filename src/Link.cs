using System;
using System.Runtime.InteropServices;
using System.Security;
using System.IO;

namespace TVWallpaper
{
    public class Link
    {
        public static bool Exists(string DirectoryPath, string LinkPathName)
        {
            // No folder (GetFolderPath gives "" when it doesn't exist), no link
            if (DirectoryPath == "")
                return false;
            // Concat the directory and link path and name
            DirectoryInfo Folder = new DirectoryInfo(DirectoryPath);
            FileInfo LinkPath = new FileInfo(LinkPathName);
            // Only the file name of LinkPathName is used. E.g. the Startup folder with
            // "C:\Apps\TVWallpaper" gives "<Startup>\TVWallpaper.lnk".
            string LinkFullName = Folder.FullName + @"\" + LinkPath.Name + ".lnk";
            FileInfo Link = new FileInfo(LinkFullName);
            return (Link.Exists);
        }
        public static bool Exists(Environment.SpecialFolder folder, string LinkPathName)
        {
            return (Exists(System.Environment.GetFolderPath(folder), (LinkPathName)));
        }
        public static void Update(Environment.SpecialFolder folder, string TargetPathName, string LinkPathName, bool install)
        {
            Update(System.Environment.GetFolderPath(folder), TargetPathName, LinkPathName, install);
        }
        public static void Update(string DirectoryPath, string TargetPathName, string LinkPathName, bool Create)
        {
            if (DirectoryPath == "")
                return;
            // Concat the directory and link path and name
            DirectoryInfo Folder = new DirectoryInfo(DirectoryPath);
            FileInfo LinkPath = new FileInfo(LinkPathName);
            // Must build the same path as Exists so both agree on which file is the link.
            string LinkFullName = Folder.FullName + @"\" + LinkPath.Name + ".lnk";
            FileInfo Link = new FileInfo(LinkFullName);

            // When Create is false the link is removed; a missing link or a failed delete is
            // ignored.
            if (Create)
            {
                // Only create the link if it doesn't already exist
                if (Link.Exists)
                    return;

                // An existing link is left as is, even if it points elsewhere. Failures in shell
                // creation, the cast or the save are swallowed, so no link may result and callers
                // get no signal.
                try
                {
                    // Create a new Shell Object
                    object Shell = Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                    // Create a new Shortcut using the shell object
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)Shell.GetType().InvokeMember("CreateShortcut", System.Reflection.BindingFlags.InvokeMethod, null, Shell, new object[] { Link.FullName });

                    // Set the Shortcuts Target Path with the incoming parameter information
                    shortcut.TargetPath = TargetPathName;
                    // Save the Shorcut Information to the File System
                    shortcut.Save();
                }
                catch { }
            }
            else
            {
                // If the link file doesn't exist, just exit
                if (!Link.Exists)
                    return;
                else
                {
                    // delete the link
                    try { Link.Delete(); }
                    catch { }
                }
            }

        }
    }
}
