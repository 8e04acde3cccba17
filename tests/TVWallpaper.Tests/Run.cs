using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TVWallpaper.Tests
{
    /// <summary>
    /// Drives a started MainForm as its user would, for the tests that start the whole program.
    /// </summary>
    public static class Run
    {
        // The program's data folder (Application.CompanyName and ProductName here name this assembly).
        public static readonly string DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TVWallpaper/TVWallpaper");

        // A start as Program.Main makes it, once its first wallpaper run has ended.
        public static MainForm Start()
        {
            MainForm form = new MainForm();
            Pump(() => !Busy(form) && Field<System.Windows.Forms.Timer>(form, "ListingsTimer").Enabled);
            return form;
        }

        public static bool Busy(MainForm form)
        {
            return form.IsBusy || Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker1").IsBusy;
        }

        public static T Field<T>(MainForm form, string name)
        {
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        // A click on a menu item, a picture button or a timer's tick.
        public static void Handler(MainForm form, string handler)
        {
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        // Does what would show message boxes, closing each of them.
        public static void Dismissing(Action action)
        {
            System.Windows.Forms.Timer dismiss = new System.Windows.Forms.Timer { Interval = 200 };
            dismiss.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
            dismiss.Start();
            action();
            dismiss.Stop();
        }

        public static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            do { Application.DoEvents(); Thread.Sleep(50); } while (!done() && DateTime.Now < end);
            Application.DoEvents();
        }
    }
}
