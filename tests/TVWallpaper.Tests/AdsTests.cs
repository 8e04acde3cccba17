/*
 * Checks the taskbar ad window, TaskbarNotifier. Appear must show it topmost in the bottom-right
 * corner of the primary screen's working area, with the ad's title, text and picture. A click on
 * the title, the text or the picture must raise the matching event carrying the ad's link without
 * closing the window. Each test builds a fresh notifier from one ad whose picture is written into
 * the data folder first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TVWallpaper.Tests
{
    public class AdsTests
    {
        // An ad whose 5x3 picture sits where DownloadAdsImages puts it (the program's company
        // and product names are both TVWallpaper).
        private static TaskbarNotifier Notifier()
        {
            string dir = Path.Combine(Run.DataPath, "Ads/Images");
            Directory.CreateDirectory(dir);
            using (Bitmap b = new Bitmap(5, 3))
                b.Save(Path.Combine(dir, "adstest.png"), System.Drawing.Imaging.ImageFormat.Png);
            return new TaskbarNotifier(new Ad("Ad title", "Ad text", "http://www.tvwallpaper.example/ad", "adstest.png"));
        }

        private static T Find<T>(Form f, Func<T, bool> match) where T : Control
        {
            // Single throws unless exactly one control of type T matches, so each lookup also
            // asserts that the label or picture exists exactly once.
            return f.Controls.OfType<T>().Single(match);
        }

        [Fact]
        public void Appear_ShowsTheAdAtTheBottomRight()
        {
            TaskbarNotifier tn = Notifier();
            PictureBox pic = Find<PictureBox>(tn, p => true);
            bool loaded = false;
            // loaded turns true only when the PictureBox's LoadCompleted event reports no error;
            // the loop below waits for that.
            pic.LoadCompleted += (s, e) => loaded = e.Error == null;
            // timer3_Tick invokes Appear right after the constructor
            tn.Invoke(new NotifierAppear(tn.Appear));
            // At most 100 rounds of 20 ms, about two seconds, pumping messages so the load can
            // finish.
            for (int i = 0; i < 100 && !loaded; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            Assert.True(tn.Visible);
            Assert.True(tn.TopMost);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // The window's bottom-right corner must meet the working area's corner, which leaves
            // the taskbar out.
            Assert.Equal(new Point(area.Right - tn.Width, area.Bottom - tn.Height), tn.Location);
            Find<Label>(tn, l => l.Text == "Ad title");
            Find<Label>(tn, l => l.Text == "Ad text");
            Assert.Equal(new Size(5, 3), pic.Image.Size);
            tn.Close();
        }

        /// <summary>
        /// A null label means the picture is clicked; the label reading x is the close box, which
        /// raises neither event and disposes the window.
        /// </summary>
        [Theory]
        [InlineData("Ad title", "TitleClick")]
        [InlineData("Ad text", "ContentClick")]
        [InlineData(null, "ContentClick")]
        [InlineData("x", null)]
        public void Click_RaisesItsEventWithTheAdLink(string label, string expected)
        {
            TaskbarNotifier tn = Notifier();
            tn.Appear();
            string raised = null;
            tn.TitleClick += (s, e) => raised = "TitleClick " + ((TaskbarNotifier)s).AdLink;
            tn.ContentClick += (s, e) => raised = "ContentClick " + ((TaskbarNotifier)s).AdLink;
            Control c = label == null ? (Control)Find<PictureBox>(tn, p => true) : Find<Label>(tn, l => l.Text == label);

            // OnClick is protected, so it is called through reflection to raise Click as a real
            // click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

            // Each handler records which event fired together with the sender's AdLink, so a match
            // also shows that the sender was the notifier.
            Assert.Equal(expected == null ? null : expected + " http://www.tvwallpaper.example/ad", raised);
            // only the close box closes it
            Assert.Equal(expected == null, tn.IsDisposed);
            tn.Dispose();
        }
    }
}
