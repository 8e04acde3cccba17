/*
 * Runs the main form unless another instance already owns the named mutex, in which case it shows
 * a message and exits.
 */
using System;
using System.Windows.Forms;

namespace TVWallpaper
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool mutexCreated;
            System.Threading.Mutex appMutex = new System.Threading.Mutex(true, "UniqueAppId", out mutexCreated);

            if (!mutexCreated)
            {
                MessageBox.Show("Another instance is already running.", "Exception", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
            // Keeps the mutex from being collected, and so released, while the form runs.
            GC.KeepAlive(appMutex);
        }
    }
}
