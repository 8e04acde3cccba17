/*
 * Drives MainForm through whole runs: a first start; a start without the ad list or the user's
 * picture file; saved favourite shows that turn tonight's listings into rotating fan-art
 * wallpaper; and a later start that must work from the data folder alone. The constructor wipes
 * the data folder and records a red user picture as the current wallpaper. After each step the
 * test reads the wallpaper record back, and the centre pixel of the picture it names shows which
 * image is on the desktop. Every form made or left open is disposed after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TVWallpaper.Tests
{
    /// <summary>
    /// Whole starts of the program (MainForm as Program.Main makes it) against the stand-ins.
    /// </summary>
    [Collection("StandIns")]
    public class MainFormTests : IDisposable
    {
        private static readonly string DataPath = Run.DataPath;
        /// <summary>
        /// The folder where the program keeps the day's banner pictures, next to its other data.
        /// </summary>
        private static readonly string BannersPath = Path.Combine(DataPath, "Today's Banners");
        /// <summary>
        /// An empty temp file that the constructor fills with the red picture's path; the recording
        /// library reads and rewrites it through USER32_WALLPAPER_FILE.
        /// </summary>
        private readonly string desktop = Path.GetTempFileName();
        private readonly string userWallpaper = Path.Combine(Path.GetTempPath(), "user-wallpaper.png");
        /// <summary>
        /// Forms started by the test, disposed afterwards along with any other open forms.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();

        public MainFormTests()
        {
            // A fresh machine: no data folder, the user's own (red) wallpaper on the desktop.
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            using (Bitmap b = new Bitmap(640, 480)) { using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Red); b.Save(userWallpaper); }
            File.WriteAllText(desktop, userWallpaper);
            Environment.SetEnvironmentVariable("USER32_WALLPAPER_FILE", desktop);
        }

        public void Dispose()
        {
            // OpenForms is copied with ToList first, because disposing a form removes it from that
            // collection during enumeration.
            foreach (Form f in forms.Concat(Application.OpenForms.Cast<Form>().ToList())) f.Dispose();
        }

        [Fact]
        public void FirstStart_HidesWindowShowsTrayReadsWeekDownloadsAdsAndOffersUpdate()
        {
            MainForm form = Start();

            // Starting hides the main window and leaves only the tray icon, whose menu has eight
            // items.
            Assert.False(form.Visible);
            NotifyIcon tray = Run.Field<NotifyIcon>(form, "notifyIcon1");
            Assert.True(tray.Visible);
            Assert.Equal(8, tray.ContextMenuStrip.Items.Count);
            Assert.False(form.Registered);
            // Default.bmp appears only when the user's picture file exists, as the second test
            // checks.
            Assert.True(File.Exists(Path.Combine(BannersPath, "Default.bmp")));
            Assert.True(File.Exists(Path.Combine(DataPath, "Ads/Advertisements.xml")));
            // Two ad pictures are downloaded next to Advertisements.xml, and an update window is
            // left open.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(DataPath, "Ads/Images")).Length);
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is NewUpdate);

            // The week is read from ShareTV and kept in Listings.db; tonight's ids are known.
            Assert.True(File.Exists(Path.Combine(DataPath, "Listings.db")));
            Assert.Equal(7, form.listingsDays.Count);
            // Sorted so that the comparison ignores the order of tonight's ids.
            Assert.Equal(new[] { "80001", "80002", "80003" }, form.AiringTonightShows.OrderBy(s => s));
            // No favourites yet: the user's own picture stays the wallpaper.
            Assert.Empty(form.TodaysBanners);
            // The desktop record still names a red picture, so no fan-art has replaced it.
            Assert.Equal(Color.Red.ToArgb(), Center(File.ReadAllText(desktop)).ToArgb());

            // A day the week doesn't hold: its banners go, the user's own picture stays for Exit.
            File.WriteAllText(Path.Combine(BannersPath, "1.jpg"), "");
            // Today is private, so reflection sets it to thirty days ahead, past the seven days
            // read.
            typeof(MainForm).GetField("Today", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, DateTime.Now.AddDays(30));
            // Asking for that day returns no shows, removes the placeholder 1.jpg and keeps
            // Default.bmp.
            Assert.Empty(form.SetTodaysListings(form.listingsDays, DateTime.Now.AddDays(30)));
            Assert.False(File.Exists(Path.Combine(BannersPath, "1.jpg")));
            Assert.True(File.Exists(Path.Combine(BannersPath, "Default.bmp")));
        }

        [Fact]
        public void FirstStart_WithoutTheAdsSiteOrTheUsersPictureFile_StartsAndTheNextStartDownloadsTheAds()
        {
            // The ad list served to the program is moved aside, so the first start's ad download
            // finds nothing.
            string adsFile = Path.Combine(StandIns.Root, "stubs/ftp/TVWallpaper/Ads/Advertisements.xml");
            // The desktop record now names a file that does not exist.
            File.WriteAllText(desktop, userWallpaper + ".gone");
            File.Move(adsFile, adsFile + ".away");
            try
            {
                MainForm form = Start();
                // The start still completes, with no ads and no Default.bmp.
                Assert.Empty(form.Ads);
                Assert.False(File.Exists(Path.Combine(BannersPath, "Default.bmp")));
            }
            finally { File.Move(adsFile + ".away", adsFile); }

            // Same data folder, with the ad list back in place: this start must fetch the ads it
            // lacks.
            Start();
            Assert.Equal(2, Directory.GetFiles(Path.Combine(DataPath, "Ads/Images")).Length);
        }

        [Fact]
        public void SavedShows_GiveTonightsFanArt_SteppedRotatedAndRestoredOnExit()
        {
            MainForm form = Start();
            // Saves Harbor Lights, Copper Ridge and Star Cadets through the names table in Save.
            Save(form, "80001", "80002", "80004");

            // Star Cadets (80004) is not on tonight: one banner each for the other two.
            int width = Screen.PrimaryScreen.Bounds.Width <= 1280 ? 2 : 1;
            // The expected ids are the show id times ten plus 2 on a primary screen up to 1280 px
            // wide, or plus 1 above that, so 80001 gives 800012 or 800011.
            Assert.Equal(new[] { 800010 + width, 800020 + width }, form.TodaysBanners.Select(b => b.Id));
            // Each chosen banner is downloaded into the banners folder as its id with .jpg.
            Assert.True(File.Exists(Path.Combine(BannersPath, (800010 + width) + ".jpg")));
            ToolStripItem current = Run.Field<ToolStripItem>(form, "currentWallpaperToolStripMenuItem");
            Assert.Equal("Wallpaper: Harbor Lights", current.Text);
            Assert.NotEqual(userWallpaper, File.ReadAllText(desktop));
            // The first banner's centre colour is kept to tell the next picture apart from it.
            Color first = Center(File.ReadAllText(desktop));

            // The handlers are private, so Run.Handler calls them; next and previous step between
            // the two banners, and the menu item names the show on the desktop.
            Run.Handler(form, "nextBannerToolStripMenuItem_Click");
            Assert.Equal("Wallpaper: Copper Ridge", current.Text);
            Assert.NotEqual(first, Center(File.ReadAllText(desktop)));
            Run.Handler(form, "previousWallpaperToolStripMenuItem_Click");
            Assert.Equal("Wallpaper: Harbor Lights", current.Text);

            // With the interval at 1, each timer2 tick moves to the next banner, wrapping from the
            // last back to the first.
            form.settings.Interval = 1;
            Run.Handler(form, "timer2_Tick");
            Assert.Equal("Wallpaper: Copper Ridge", current.Text);
            Run.Handler(form, "timer2_Tick");
            Assert.Equal("Wallpaper: Harbor Lights", current.Text);

            // Exit puts the red user picture back on the desktop and leaves the form closed or
            // hidden.
            Run.Handler(form, "exitToolStripMenuItem_Click");
            Assert.Equal(Color.Red.ToArgb(), Center(File.ReadAllText(desktop)).ToArgb());
            Assert.True(form.IsDisposed || !form.Visible);
        }

        [Fact]
        public void NextStart_ReadsWeekShowsAndAdsFromTheDataFolder_AndKeepsShowsOnExit()
        {
            // A first run saves one favourite, so the data folder holds the week, the shows and
            // the ads.
            Save(Start(), "80001");

            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // An unreachable local proxy cuts off every site, so this start must rely on the data
            // folder.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 9); // no sites from here on
            try
            {
                MainForm form = Start();
                Assert.Equal(new[] { "Harbor Lights" }, form.MyShowsNames);
                Assert.Equal(7, form.listingsDays.Count);
                // past midnight: the day's new run keeps My Shows
                typeof(MainForm).GetField("Today", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, DateTime.Now.AddDays(-1));
                // With Today set one day back, timer1's tick begins a new day's run; Pump spins
                // until Run.Busy reports that the run has finished.
                Run.Handler(form, "timer1_Tick");
                Run.Pump(() => !Run.Busy(form));
                Assert.Equal(new[] { "Harbor Lights" }, form.MyShowsNames);
                Assert.Equal(2, form.Ads.Count);
                // Ads read from the folder start AdsTimer, and timer3's tick then shows the first
                // ad.
                Assert.True(Run.Field<System.Windows.Forms.Timer>(form, "AdsTimer").Enabled);

                Run.Handler(form, "timer3_Tick");
                TaskbarNotifier ad = Application.OpenForms.OfType<TaskbarNotifier>().Single();
                Assert.Equal(form.Ads[0].Link, ad.AdLink);

                Run.Handler(form, "exitToolStripMenuItem_Click");
                // Settings.db is stored encrypted; after Exit, its decrypted XML still names the
                // saved show.
                Assert.Contains("<Name>Harbor Lights</Name>", Encryption.DecryptXML(Path.Combine(DataPath, "Settings.db")));
            }
            finally { WebRequest.DefaultWebProxy = proxy; }
        }

        private MainForm Start()
        {
            MainForm form = Run.Start();
            forms.Add(form);
            return form;
        }

        // The Shows page's Save; its "Changes Saved" box is dismissed, then the new run awaited.
        private static void Save(MainForm form, params string[] ids)
        {
            // The names follow the ids 80001 to 80004 in order, so an id minus 80001 indexes its
            // name.
            string[] names = { "Harbor Lights", "Copper Ridge", "Midnight Kitchen", "Star Cadets" };
            Run.Dismissing(() => form.ShowsChanged(ids.ToList(), ids.Select(i => names[int.Parse(i) - 80001]).ToList()));
            Run.Pump(() => !Run.Busy(form));
        }

        private static Color Center(string bmp)
        {
            // Reads the centre pixel, for example (320, 240) in a 640 by 480 picture, which is
            // enough to tell solid red from fan-art.
            using (Bitmap b = new Bitmap(bmp)) return b.GetPixel(b.Width / 2, b.Height / 2);
        }
    }
}
