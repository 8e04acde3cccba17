using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The tests share Windows Forms, the desktop stand-in and the program's data folder: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TVWallpaper.Tests
{
    /// <summary>
    /// Starts the stand-ins of stubs/ for the tests that reach the remote sites: stubs/server.py as
    /// the HTTP proxy of every WebRequest, and Debian's pyftpdlib on 127.0.0.1:21 over stubs/ftp
    /// (ftp.tvwallpaper.example must point at 127.0.0.1, as .ci/run and stubs/start arrange).
    /// </summary>
    public class StandIns : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly int Port;
        private readonly Process server, ftp;

        public StandIns()
        {
            Port = FreePort();
            server = Start("python3", "stubs/server.py " + Port);
            WaitFor(Port);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port);
            if (!Listening(21))
            {
                ftp = Start("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -d stubs/ftp -u FTP_USER_PLACEHOLDER -P FTP_PASS_PLACEHOLDER");
                WaitFor(21);
            }
        }

        public void Dispose()
        {
            foreach (Process p in new[] { server, ftp })
                if (p != null && !p.HasExited) p.Kill();
        }

        private static Process Start(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args);
            info.WorkingDirectory = Root;
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs/server.py")))
                dir = dir.Parent;
            return dir.FullName;
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static bool Listening(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        private static void WaitFor(int port)
        {
            for (int i = 0; i < 100 && !Listening(port); i++)
                Thread.Sleep(100);
        }
    }

    [CollectionDefinition("StandIns")]
    public class StandInsCollection : ICollectionFixture<StandIns> { }
}
