using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public delegate IntPtr GetHandleDelegate();
public delegate void SetControlBounds(Control control, int x, int y, int width, int height);
public delegate void StartNTimer(Timer t, bool flag);

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// Declares only what Link.Update uses; its cast requires the shortcut object to expose this
    /// interface. Calls go through IDispatch by DispId, so the members left out don't shift them.
    /// </summary>
    [ComImport]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMember("FullName")]
    public interface IWshShortcut
    {

        string TargetPath
        {
            // Dispatch IDs must match the COM object's; strings travel as BSTR.
            [DispId(1005)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1005)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }

        [DispId(2001)]
        void Save();
    }
}

namespace TVWallpaper
{
    public delegate void NotifierAppear();
}
