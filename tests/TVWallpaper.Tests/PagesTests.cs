/*
 * Drives the program's pages through reflection, the way a user would. Each test starts a whole
 * MainForm with Run.Start and opens a page by invoking a private click handler. It then finds that
 * page's controls by name and clicks buttons by calling Control.OnClick while a timer closes any
 * message box. Saving runs in the background, so tests pump the message loop until the form and
 * its worker are idle before decrypting Settings.db. Tests in the "StandIns" collection share its
 * fixture and never run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace TVWallpaper.Tests
{
    /// <summary>
    /// The window's pages, opened by its buttons and used through their controls, and the
    /// registration web service's proxy.
    /// </summary>
    [Collection("StandIns")]
    public class PagesTests : IDisposable
    {
        /// <summary>
        /// Every MainForm made by Start, so Dispose can release it.
        /// </summary>
        private readonly List<Form> forms = new List<Form>();
        private static readonly string DataPath = Run.DataPath;

        public PagesTests()
        {
            // xUnit builds a new instance for each test, so every test begins without a
            // Settings.db left by an earlier one.
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            // Each test gets its own new, empty temporary file under USER32_WALLPAPER_FILE.
            Environment.SetEnvironmentVariable("USER32_WALLPAPER_FILE", Path.GetTempFileName());
        }

        public void Dispose()
        {
            // OpenForms is copied with ToList before disposing, because closing a form changes
            // that collection while it is being walked.
            forms.Concat(Application.OpenForms.Cast<Form>().ToList()).ToList().ForEach(f => f.Dispose());
        }

        [Fact]
        public void WebService_AnswersOverSoap()
        {
            TVWWebService.Service1 service = new TVWWebService.Service1();

            Assert.False(service.IsRegistered("PC", "me@example.com", "CODE"));
            Assert.True(service.TVWUserActivity("PC"));
        }

        [Fact]
        public void ShowsPage_FindsByName_AddsRemovesAndSaves()
        {
            MainForm form = Start();
            Control page = Open(form, "pictureBox2_Click");
            ListBox results = Find<ListBox>(page, "lstResults"), myShows = Find<ListBox>(page, "lstMyShows");

            // A blank search only shows a message, which Press closes, and fills no results.
            Find<TextBox>(page, "txtSearch").Text = " ";
            Press(page, "btnSearch"); // a message only
            Assert.Empty(results.Items);

            // Mixed case and a partial name each find exactly one show, so the search ignores case
            // and matches part of a name. Adding the same selection twice must still leave one
            // entry.
            foreach (string name in new[] { "KITCHEN", "ridge" })
            {
                Find<TextBox>(page, "txtSearch").Text = name;
                Press(page, "btnSearch");
                Assert.Single(results.Items);
                results.SelectedIndex = 0;
                Press(page, "btnAdd");
                Press(page, "btnAdd"); // no duplicate
            }
            Assert.Equal(new[] { "Midnight Kitchen", "Copper Ridge" }, myShows.Items.Cast<string>());

            // Index 0 is Midnight Kitchen, so after the removal only Copper Ridge is left to save.
            myShows.SelectedIndex = 0;
            Press(page, "btnRemove");
            Press(page, "btnSave");
            Run.Pump(() => !Run.Busy(form));

            // Only the remaining show is written, with its ID, as a name followed by an ID
            // element.
            Assert.Contains("<Name>Copper Ridge</Name><ID>80002</ID>", Encryption.DecryptXML(Path.Combine(DataPath, "Settings.db")));
        }

        [Fact]
        public void SettingsAndAboutPages_SaveSettings_AndTheServiceRefusesRegistration()
        {
            MainForm form = Start();
            Control page = Open(form, "pictureBox4_Click");
            ComboBox style = Find<ComboBox>(page, "cmbStyle");
            // Fill is offered only when the major version is 6 and the minor version is not 0.
            Assert.Equal(OSInfo.MajorVersion == 6 && OSInfo.MinorVersion != 0, style.Items.Contains("Fill"));

            ((SettingsPage)page).UpdateSettings(new Settings { FavoritesOnly = false, Style = Wallpaper.Style.Centered, Interval = 15, DefaultWallapaper = "/tmp/default.jpg" });
            Press(page, "btnSave");
            Run.Pump(() => !Run.Busy(form));

            Assert.Contains("<FavoritesOnly>False</FavoritesOnly><WallpaperStyle>Centered</WallpaperStyle>"
                + "<WallapaperInterval>15</WallapaperInterval><DefaultWallapaper>/tmp/default.jpg</DefaultWallapaper>",
                Encryption.DecryptXML(Path.Combine(DataPath, "Settings.db")));
            // kept, not undone by a missing Startup folder, and read back by a next start
            System.Windows.Forms.Timer rotation = Run.Field<System.Windows.Forms.Timer>(form, "WallpaperTimer");
            // The timer counts milliseconds from an interval in minutes: 15 gives 15 * 60000 =
            // 900000.
            Assert.True(!form.settings.FavoritesOnly && form.settings.Interval == 15 && rotation.Enabled && rotation.Interval == 15 * 60000);
            // A second start reads the same data folder, so it must load the values just saved.
            MainForm next = Start();
            Assert.True(!next.settings.FavoritesOnly && next.settings.Interval == 15);

            Find<CheckBox>(page, "chkStartWithWindows").Checked = true;
            Press(page, "btnSave"); // raises nothing
            Run.Pump(() => !Run.Busy(form));

            page = Open(form, "pictureBox3_Click");
            Find<TextBox>(page, "txtEmail").Text = "me@example.com";
            Find<TextBox>(page, "txtCode").Text = "CODE";
            // The web service refuses this email and code, so the form stays unregistered and the
            // label says so.
            Press(page, "btnRegister");

            Assert.False(form.Registered);
            Assert.Contains("not registered", Find<Label>(page, "lblRegistered").Text);
        }

        [Fact]
        public void SettingsFile_AFailedWriteReachesTheSave()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Settings />");
            // The folder does not exist, so the write throws a subclass of IOException, which
            // ThrowsAny accepts.
            Assert.ThrowsAny<IOException>(() => Encryption.EncryptXML(Path.Combine(DataPath, "no such folder/Settings.db"), doc));
        }

        [Fact]
        public void ClearControlsInControl_DisposesEveryChild()
        {
            Panel parent = new Panel();
            Control[] children = { new Label(), new Label(), new Label() };
            parent.Controls.AddRange(children);

            InvokeResources.ClearControlsInControl(parent);

            Assert.Empty(parent.Controls);
            Assert.All(children, c => Assert.True(c.IsDisposed));
        }

        private MainForm Start()
        {
            MainForm form = Run.Start();
            forms.Add(form);
            return form;
        }

        // A window button; the page it shows.
        private static Control Open(MainForm form, string handler)
        {
            Run.Handler(form, handler);
            // A page is the first child of panel2, which is searched only among the form's direct
            // children.
            return form.Controls.Find("panel2", false)[0].Controls[0];
        }

        private static T Find<T>(Control page, string name) where T : Control
        {
            // Searches nested controls too; a missing name throws instead of returning null.
            return (T)page.Controls.Find(name, true)[0];
        }

        // Clicks a button (hidden), dismissing any message box.
        private static void Press(Control page, string button)
        {
            // OnClick is protected, so it is called through reflection. It raises Click directly,
            // whereas Button.PerformClick does nothing on a button that cannot be selected.
            Run.Dismissing(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<Button>(page, button), new object[] { EventArgs.Empty }));
        }
    }
}
