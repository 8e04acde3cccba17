/*
 * Runs as a tray application that sets the desktop wallpaper to fanart of TV series airing today.
 * At startup it loads the saved shows and settings, checks registration and ads, and starts
 * backgroundWorker2 to load the day listings. When that worker completes it starts
 * backgroundWorker1, which finds today's entry, picks the matching series, downloads one banner
 * per series and sets the first as wallpaper. Three timers then take over: a one-minute check for
 * a new day or pending change, a user-set rotation through today's banners, and a three-hour ad
 * popup for unregistered users. Edited shows wait in the tmp lists until no refresh is running,
 * and the form stays hidden until a tray action allows it to show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Net;
using TvdbLib.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Threading;
using System.Xml.Linq;
using System.Reflection.Emit;

// Facebook
using System.Net.Mail;
using Facebook;

namespace TVWallpaper
{
    /// <summary>
    /// Main window and tray controller: it owns the shared show lists, listings, banners and timers
    /// that the tray menu, the pages and both background workers read and write.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Passed, together with ExtendedPermissions, to FacebookLoginDialog in PostOnFacebook;
        /// nothing else in this class reads either constant.
        /// </summary>
        private const string AppId = "YOUR_FACEBOOK_APP_ID";
        private const string ExtendedPermissions = "user_about_me,publish_stream";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem showToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolStripMenuItem nextBannerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousWallpaperToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Timer ListingsTimer;
        private System.Windows.Forms.Timer WallpaperTimer;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem currentWallpaperToolStripMenuItem;
        private System.Windows.Forms.Timer AdsTimer;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkNewVersion;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem donateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Date the listings and banners were picked for; timer1_Tick replaces it when the calendar
        /// date changes, and that triggers a new refresh.
        /// </summary>
        private DateTime Today;
        /// <summary>
        /// One of "Shows", "Settings" or "About"; the MouseLeave handlers read it to keep the
        /// current page's icon highlighted.
        /// </summary>
        private string currPage;
        public Settings settings;
        public ListingsDay TodaysListings;
        /// <summary>
        /// Show IDs and names that refreshes use; they are paired by index, so entry i of each list
        /// describes the same show.
        /// </summary>
        public List<string> MyShowsIDs;
        public List<string> MyShowsNames;
        /// <summary>
        /// Pending edits from the pages; SaveXML writes these lists, and they are copied into the
        /// MyShows fields only when backgroundWorker1 is idle.
        /// </summary>
        public List<string> tmpShowsIDs;
        public List<string> tmpShowsNames;
        /// <summary>
        /// Holds today's listing IDs as returned by SetTodaysListings, including entries that were
        /// never resolved to a series ID.
        /// </summary>
        public List<string> AiringTonightShows;
        public List<string> AiringTonightShowsIDs;
        /// <summary>
        /// One fanart banner per series chosen for today; each is saved on disk as &lt;Id&gt;.jpg
        /// under BannersPath, and currentBannerIndex points into this list.
        /// </summary>
        public List<TvdbBanner> TodaysBanners;
        /// <summary>
        /// Series loaded from TVDB; GetSeriesTitle searches their banners to turn a banner Id into
        /// a title.
        /// </summary>
        public List<TvdbLib.Data.TvdbSeries> TodaysShows;
        public List<Ad> Ads;
        public TVDBController TVDBEng;
        public ListingsRSS rssFeed;
        private string BannersPath;
        private string DataPath;
        /// <summary>
        /// Position in TodaysBanners of the wallpaper on screen; -1 means no banner has been set
        /// yet.
        /// </summary>
        private int currentBannerIndex;
        public bool Registered;
        public bool IsTVDBInitialized;
        /// <summary>
        /// While false, SetVisibleCore forces the form to stay hidden; the tray Settings item, a
        /// double click and the About item set it.
        /// </summary>
        private bool mAllowVisible;
        /// <summary>
        /// While false, closing the window only hides it; only the Exit item sets it, so the
        /// application keeps running in the tray.
        /// </summary>
        private bool mAllowClose;
        /// <summary>
        /// Records whether the form has ever been shown, which the Exit handler uses to decide
        /// whether to show it once before closing.
        /// </summary>
        private bool mLoadFired;
        /// <summary>
        /// Set by backgroundWorker1 for the length of a refresh; public so other classes can read
        /// it.
        /// </summary>
        public bool IsBusy;
        /// <summary>
        /// Asks for a refresh that could not start because backgroundWorker1 was busy; the next
        /// ListingsTimer tick runs it.
        /// </summary>
        public bool PendingUpdate;
        private SeriesPage seriesPage;
        private SettingsPage settingsPage;
        private AboutPage aboutPage;
        private string SeriesName;
        /// <summary>
        /// Wallpaper label and series title produced on the worker thread and copied to the tray
        /// menu and icon in backgroundWorker1_RunWorkerCompleted.
        /// </summary>
        private string CurrentWallpaper;
        public List<ListingsDay> listingsDays;
        /// <summary>
        /// Index of the last ad shown; -1 before the first, and GetAdIndex advances it in a loop.
        /// </summary>
        private int LastAdIndex;
        /// <summary>
        /// Guards the Share button so only one login thread runs at a time; PostOnFacebook clears
        /// it on every exit path.
        /// </summary>
        private bool shareClicked;
        /// <summary>
        /// Set when backgroundWorker2 finishes while backgroundWorker1 is still running, so the
        /// refresh runs again on the freshly loaded listings.
        /// </summary>
        private bool reRunBackgroundWorker1;

        /// <summary>
        /// Releases the designer components container, which owns the tray icon, context menu and
        /// all three timers, then lets Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region init component
        /// <summary>
        /// Builds the header bar with its Shows, Settings, About and Share icons, the content
        /// panel, the tray icon and its menu, and the timers. ListingsTimer ticks every 60000 ms
        /// (one minute). AdsTimer ticks every 10800000 ms (3 × 60 × 60 × 1000, three hours).
        /// WallpaperTimer gets its interval only from the settings. The rotation menu items and
        /// separator start hidden until a refresh finds banners. The window has a fixed size of 570
        /// × 450.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.currentWallpaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextBannerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousWallpaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.donateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkNewVersion = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ListingsTimer = new System.Windows.Forms.Timer(this.components);
            this.WallpaperTimer = new System.Windows.Forms.Timer(this.components);
            this.AdsTimer = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "TV Wallpaper";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.currentWallpaperToolStripMenuItem,
            this.nextBannerToolStripMenuItem,
            this.previousWallpaperToolStripMenuItem,
            this.toolStripSeparator1,
            this.showToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.donateToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(176, 186);
            // 
            // currentWallpaperToolStripMenuItem
            // 
            this.currentWallpaperToolStripMenuItem.Enabled = false;
            this.currentWallpaperToolStripMenuItem.Name = "currentWallpaperToolStripMenuItem";
            this.currentWallpaperToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.currentWallpaperToolStripMenuItem.Text = "Current Wallpaper";
            this.currentWallpaperToolStripMenuItem.Visible = false;
            // 
            // nextBannerToolStripMenuItem
            // 
            this.nextBannerToolStripMenuItem.Name = "nextBannerToolStripMenuItem";
            this.nextBannerToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.nextBannerToolStripMenuItem.Text = "Next Wallpaper";
            this.nextBannerToolStripMenuItem.Visible = false;
            this.nextBannerToolStripMenuItem.Click += new System.EventHandler(this.nextBannerToolStripMenuItem_Click);
            // 
            // previousWallpaperToolStripMenuItem
            // 
            this.previousWallpaperToolStripMenuItem.Name = "previousWallpaperToolStripMenuItem";
            this.previousWallpaperToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.previousWallpaperToolStripMenuItem.Text = "Previous Wallpaper";
            this.previousWallpaperToolStripMenuItem.Visible = false;
            this.previousWallpaperToolStripMenuItem.Click += new System.EventHandler(this.previousWallpaperToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(172, 6);
            this.toolStripSeparator1.Visible = false;
            // 
            // showToolStripMenuItem
            // 
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            this.showToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.showToolStripMenuItem.Text = "Settings";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // donateToolStripMenuItem
            // 
            this.donateToolStripMenuItem.Name = "donateToolStripMenuItem";
            this.donateToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.donateToolStripMenuItem.Text = "Donate";
            this.donateToolStripMenuItem.Click += new System.EventHandler(this.donateToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.panel1.BackgroundImage = global::TVWallpaper.Properties.Resources.BG;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.Controls.Add(this.pictureBox5);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.linkNewVersion);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(564, 65);
            this.panel1.TabIndex = 1;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(517, 9);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(27, 30);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 14;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Click += new System.EventHandler(this.btnPostToWall_Click);
            this.pictureBox5.MouseEnter += new System.EventHandler(this.pictureBox5_MouseEnter);
            this.pictureBox5.MouseLeave += new System.EventHandler(this.pictureBox5_MouseLeave);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label1.Location = new System.Drawing.Point(507, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 18);
            this.label1.TabIndex = 13;
            this.label1.Text = "Share";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::TVWallpaper.Properties.Resources.Logo;
            this.pictureBox1.Location = new System.Drawing.Point(12, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(73, 53);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label4.Location = new System.Drawing.Point(379, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 18);
            this.label4.TabIndex = 10;
            this.label4.Text = "Settings";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Image = global::TVWallpaper.Properties.Resources.Settings;
            this.pictureBox4.Location = new System.Drawing.Point(397, 9);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(30, 30);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 9;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            this.pictureBox4.MouseEnter += new System.EventHandler(this.pictureBox4_MouseEnter);
            this.pictureBox4.MouseLeave += new System.EventHandler(this.pictureBox4_MouseLeave);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutIcon;
            this.pictureBox3.Location = new System.Drawing.Point(457, 9);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(30, 30);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 8;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
            this.pictureBox3.MouseEnter += new System.EventHandler(this.pictureBox3_MouseEnter);
            this.pictureBox3.MouseLeave += new System.EventHandler(this.pictureBox3_MouseLeave);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Image = global::TVWallpaper.Properties.Resources.HomeOver;
            this.pictureBox2.Location = new System.Drawing.Point(337, 9);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(30, 30);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 7;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.pictureBox2.MouseEnter += new System.EventHandler(this.pictureBox2_MouseEnter);
            this.pictureBox2.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label3.Location = new System.Drawing.Point(446, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 18);
            this.label3.TabIndex = 5;
            this.label3.Text = "About";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label2.Location = new System.Drawing.Point(327, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Shows";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkNewVersion
            // 
            this.linkNewVersion.ActiveLinkColor = System.Drawing.Color.White;
            this.linkNewVersion.AutoSize = true;
            this.linkNewVersion.BackColor = System.Drawing.Color.Transparent;
            this.linkNewVersion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkNewVersion.LinkColor = System.Drawing.Color.MidnightBlue;
            this.linkNewVersion.Location = new System.Drawing.Point(93, 40);
            this.linkNewVersion.Name = "linkNewVersion";
            this.linkNewVersion.Size = new System.Drawing.Size(162, 13);
            this.linkNewVersion.TabIndex = 15;
            this.linkNewVersion.TabStop = true;
            this.linkNewVersion.Text = "Download the New Version now!";
            this.linkNewVersion.Visible = false;
            this.linkNewVersion.VisitedLinkColor = System.Drawing.Color.White;
            this.linkNewVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkNewVersion_LinkClicked);
            this.linkNewVersion.MouseEnter += new System.EventHandler(this.linkNewVersion_MouseEnter);
            this.linkNewVersion.MouseLeave += new System.EventHandler(this.linkNewVersion_MouseLeave);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Calibri", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label5.Location = new System.Drawing.Point(91, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(184, 32);
            this.label5.TabIndex = 11;
            this.label5.Text = "TV Wallpaper";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 65);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(564, 357);
            this.panel2.TabIndex = 2;
            // 
            // ListingsTimer
            // 
            this.ListingsTimer.Interval = 60000;
            this.ListingsTimer.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // WallpaperTimer
            // 
            this.WallpaperTimer.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // AdsTimer
            // 
            this.AdsTimer.Interval = 10800000;
            this.AdsTimer.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(564, 422);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(570, 450);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(570, 450);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TV Wallaper";
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The order of these steps matters: the controls must exist before anything touches the
        /// tray icon, Registered must be known before LoadAds decides whether to start the ad
        /// timer, and the saved shows must be loaded before they are copied into the tmp lists.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Data lives in the all-users application data folder under company and product name,
            // for example ProgramData\<Company>\<Product>; listings, settings, ads and banners all
            // sit below it.
            DataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            DataPath = Path.Combine(DataPath, Application.CompanyName);
            DataPath = Path.Combine(DataPath, Application.ProductName);

            Security.GrantAllFullAccessOnDir(DataPath);

            BannersPath = Path.Combine(DataPath, "Today's Banners");
            // -1 marks that no banner is on screen; the rotation handlers and timer2_Tick rely on
            // this starting value.
            currentBannerIndex = -1;
            notifyIcon1.ContextMenuStrip = contextMenuStrip1;

            // These two handlers are attached here rather than in InitializeComponent, so Settings
            // and Exit work only after this line has run.
            this.showToolStripMenuItem.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);

            settings = new Settings();

            this.MyShowsIDs = new List<string>();
            this.MyShowsNames = new List<string>();

            this.tmpShowsIDs = new List<string>();
            this.tmpShowsNames = new List<string>();

            this.AiringTonightShows = new List<string>();
            this.AiringTonightShowsIDs = new List<string>();

            this.TodaysBanners = new List<TvdbBanner>();

            this.TVDBEng = new TVDBController();
            this.rssFeed = new ListingsRSS();

            this.TodaysShows = new List<TvdbLib.Data.TvdbSeries>();
            this.Today = DateTime.Now;

            this.TodaysListings = new ListingsDay();
            this.listingsDays = new List<ListingsDay>();

            this.Ads = new List<Ad>();
            this.LastAdIndex = -1;

            shareClicked = false;
            this.SeriesName = "";

            // The TVDB API is initialised once here; if that fails, GetTodaysBannersWeb retries
            // before each series lookup.
            IsTVDBInitialized = TVDBEng.TryInitializeAPI(TVWallpaper.Properties.Resources.API_KEY);
            reRunBackgroundWorker1 = false;

            UpdateWebService();

            Registered = IsRegistered();

            LoadAds();

            GetUserWallpaper();

            LoadSettingsXML();
            // Starts the pending lists as copies of the loaded shows, so a SaveXML call before any
            // edit writes the same shows back.
            tmpShowsIDs.AddRange(MyShowsIDs);
            tmpShowsNames.AddRange(MyShowsNames);

            // Loads listings on a worker thread. The chain then continues in
            // backgroundWorker2_RunWorkerCompleted, which starts the actual refresh.
            backgroundWorker2.RunWorkerAsync();

            seriesPage = new SeriesPage();
            seriesPage.SetForm(this);
            seriesPage.Dock = DockStyle.Fill;

            settingsPage = new SettingsPage();
            settingsPage.SetForm(this, settings);
            settingsPage.Dock = DockStyle.Fill;

            aboutPage = new AboutPage();
            aboutPage.Dock = DockStyle.Fill;
            aboutPage.SetForm(this);
            aboutPage.SetRegisteration(Registered);

            currPage = "Shows";

            this.panel2.Controls.Add(seriesPage);

            // checkForUpdate also makes linkNewVersion visible, so the header shows the link and a
            // separate NewUpdate window opens as well.
            if (checkForUpdate())
            {
                NewUpdate frmNewUpdate = new NewUpdate();
                frmNewUpdate.Show();
            }
        }

        /// <summary>
        /// Keeps a copy of the user's own desktop wallpaper as Default.bmp so Exit, and days
        /// without banners, can put it back. An existing Default.bmp is never overwritten, so the
        /// first wallpaper captured stays the one that is restored.
        /// </summary>
        public void GetUserWallpaper()
        {
            if (!Directory.Exists(BannersPath))
                Directory.CreateDirectory(BannersPath);

            string path = Wallpaper.Get();

            // An empty path from Wallpaper.Get, or a file that no longer exists, skips the copy
            // entirely.
            if (path != "" && File.Exists(path))
                if (!File.Exists(Path.Combine(BannersPath, "Default.bmp")))
                {
                    using (Image img = Image.FromFile(Wallpaper.Get()))
                        img.Save(Path.Combine(BannersPath, "Default.bmp"));
                }
        }

        /// <summary>
        /// Shows a five-second balloon on the tray icon; the background workers call it to report
        /// progress.
        /// </summary>
        public void SetTooltip(string msg)
        {
            this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipTitle = "TV Wallpaper";
            this.notifyIcon1.BalloonTipText = msg;
            this.notifyIcon1.ShowBalloonTip(5000);
        }

        /// <summary>
        /// Returns true only when a stored email and code exist, the machine is online and the web
        /// service confirms them for this computer name. An empty value, no connection or any
        /// exception from the service all return false.
        /// </summary>
        private bool IsRegistered()
        {
            bool result = false;

            RegistryKey wallpaperKey = Registry.CurrentUser;
            // CreateSubKey opens the key, or creates it empty on first run, so GetValue falls back
            // to the "" defaults instead of failing.
            wallpaperKey = wallpaperKey.CreateSubKey(@"Software\TVWallpaper");
            string computer = SystemInformation.ComputerName;
            string email = wallpaperKey.GetValue("email", "").ToString();
            string code = wallpaperKey.GetValue("code", "").ToString();

            if (!email.Equals("") && !code.Equals(""))
            {
                if (Win32.IsConnectedToInternet())
                {
                    try
                    {
                        TVWallpaper.TVWWebService.Service1 service = new TVWallpaper.TVWWebService.Service1();
                        result = service.IsRegistered(computer, email, code);
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        private bool checkForUpdate()
        {
            bool result = false;

            if (Win32.IsConnectedToInternet())
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(TVWallpaper.Properties.Resources.FTP_Version);
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    using (WebResponse webResponse = request.GetResponse())
                    using (Stream stream = response.GetResponseStream())
                    using (TextReader tr = new StreamReader(stream))
                    {
                        while (tr.Peek() >= 0)
                        {
                            string str = tr.ReadLine();

                            if (str != System.Windows.Forms.Application.ProductVersion)
                            {
                                result = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            // The header link is shown here as a side effect, in addition to the return value the
            // constructor uses.
            if (result)
                linkNewVersion.Visible = true;

            return result;
        }

        /// <summary>
        /// Opens the download link from resources with the shell's default handler, normally the
        /// browser.
        /// </summary>
        private void linkNewVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo(TVWallpaper.Properties.Resources.Download_Link);
            Process.Start(sInfo);
        }
        
        /// <summary>
        /// Hover colours for the update link: maroon while the pointer is over it, white after it
        /// leaves.
        /// </summary>
        private void linkNewVersion_MouseEnter(object sender, EventArgs e)
        {
            LinkLabel label = (LinkLabel)sender;
            label.ForeColor = Color.Maroon;
        }

        private void linkNewVersion_MouseLeave(object sender, EventArgs e)
        {
            LinkLabel label = (LinkLabel)sender;
            label.ForeColor = Color.White;
        }

        /// <summary>
        /// Called by the shows page with the edited lists. The edits are saved at once. They reach
        /// MyShows only when no refresh is running; otherwise PendingUpdate makes the next minute
        /// tick copy them and refresh.
        /// </summary>
        public void ShowsChanged(List<string> SeriesIDs, List<string> SeriesNames)
        {
            tmpShowsIDs = SeriesIDs;
            tmpShowsNames = SeriesNames;
            SaveXML();

            MessageBox.Show("Changes Saved", "Notification", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // updating not (unless being updated now)
            if (!backgroundWorker1.IsBusy)
            {
                // List assignment copies references, so MyShows and tmpShows now refer to the same
                // list objects until a page hands in new lists.
                MyShowsNames = tmpShowsNames;
                MyShowsIDs = tmpShowsIDs;
                backgroundWorker1.RunWorkerAsync();
            }
            else // later
                PendingUpdate = true;
        }

        /// <summary>
        /// Applies settings from the settings page. FavoritesOnly is compared before settings is
        /// replaced, because only that flag changes which banners a refresh picks.
        /// </summary>
        public void SettingsChanged(Settings s)
        {
            if (settings.FavoritesOnly != s.FavoritesOnly)
            {
                // updating not (unless being updated now)
                if (!backgroundWorker1.IsBusy)
                    backgroundWorker1.RunWorkerAsync();
                else // later
                    PendingUpdate = true;
            }

            // A fresh Settings object gets the five values copied in, so later edits to the page's
            // object do not leak into the active settings.
            settings = new Settings();

            settings.DefaultWallapaper = s.DefaultWallapaper;
            settings.FavoritesOnly = s.FavoritesOnly;
            settings.Interval = s.Interval;
            settings.StartWithWindows = s.StartWithWindows;
            settings.Style = s.Style;

            SaveXML();
            // Reloading after saving makes the stored values authoritative: StartWithWindows is
            // re-read from the startup link, and Fit or Fill fall back to Stretched on systems
            // that fail the OSInfo check.
            LoadSettingsXML();

            // Interval is in minutes; 15, for example, gives 15 × 60000 = 900000 ms. Stopping
            // before setting the interval restarts the countdown from now. An interval of 0 turns
            // rotation off.
            if (settings.Interval != 0)
            {
                WallpaperTimer.Stop();
                WallpaperTimer.Interval = settings.Interval * 60000;
                WallpaperTimer.Start();
            }
            else if (settings.Interval == 0)
                WallpaperTimer.Stop();
        }

        /// <summary>
        /// Fetches the day listings from the web and resolves each show link to a TVDB series ID.
        /// It can take many minutes, which is why the tooltip warns first. If parsing fails or
        /// returns no days, an empty list comes back and nothing is saved.
        /// </summary>
        public List<ListingsDay> LoadListingsWeb()
        {
            this.SetTooltip("Getting Shows Listings.. This might take from 5 to 20 minutes depending on your connection speed.");

            List<ListingsDay> l = new List<ListingsDay>();
            
            // Get new listings
            ShareTVListingsParser p = new ShareTVListingsParser();
            p.Parse();

            if (p.Worked && p.days.Count > 0)
            {
                l = p.days;

                // Now we have the links, we need to get the TVDB ids
                for (int i = 0; i < l.Count; i++)
                {
                    System.Console.WriteLine("Getting day " + i + " out of " + l.Count + "..");
                    // Each show link needs its own page request, so the total time grows with days
                    // × shows per day.
                    for (int j = 0; j < l[i].listingShows.Count; j++)
                    {
                        // now, get the TVDB id
                        ShareTVParser q = new ShareTVParser();
                        System.Console.WriteLine("Getting " + j + ") " + l[i].listingShows[j] + " out of " + l[i].listingShows.Count + "..");
                        q.Parse(l[i].listingShows[j]);

                        // got a tvdb id
                        if (q.TvdbURL != "-")
                        {
                            string id = GetSeriesID(q.TvdbURL);
                            if (id != "-1")
                            {
                                // Writing by index requires listingShowsIDs to already hold one
                                // slot per entry in listingShows.
                                l[i].listingShowsIDs[j] = id;
                            }
                        }
                    }
                }
                // Resolved listings are written encrypted to Listings.db, so later starts read
                // them through LoadListingsXML without going to the web.
                this.SaveListings(p.days);
            }
            return l;
        }

        /// <summary>
        /// Linear search that matches on calendar date only, ignoring the time of day; returns -1
        /// when no day matches or the list is empty.
        /// </summary>
        public int GetDayIndex(List<ListingsDay> list, DateTime date)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Date.Date == date.Date)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Returns the listing IDs for Today, working on the listingsDays field. Listings are
        /// fetched from the web when none are cached, and fetched again when the cached set has no
        /// entry for today. With no connection and no matching day, the result is empty.
        /// </summary>
        public List<string> SetTodaysListings(List<ListingsDay> list, DateTime day)
        {
            List<string> airingShows = new List<string>();

            if (listingsDays.Count == 0) //load listings from web for first time
            {
                if (Win32.IsConnectedToInternet())
                {
                    listingsDays = LoadListingsWeb();
                }
            }

            int dayIndex = GetDayIndex(listingsDays, Today);
            if (dayIndex == -1)// no listings for today
            {
                // Delete banners (Default.bmp, the user's own wallpaper, stays for Exit)
                if (Directory.Exists(Path.Combine(DataPath, BannersPath)))
                {
                    try
                    {
                        foreach (string banner in Directory.GetFiles(Path.Combine(DataPath, BannersPath), "*.jpg"))
                            File.Delete(banner);
                    }
                    catch { }
                }

                // load listings again
                if (Win32.IsConnectedToInternet())
                {
                    listingsDays = LoadListingsWeb();
                    dayIndex = GetDayIndex(listingsDays, Today);
                }
            }

            // update airing tonight list
            if (dayIndex != -1)
            {
                TodaysListings = listingsDays[dayIndex];

                // Copies the day's IDs, including any that were never resolved, so the banner
                // lookup must cope with empty or non-numeric entries.
                airingShows.AddRange(TodaysListings.listingShowsIDs);
            }
            return airingShows;
        }
        

        /// <summary>
        /// Extracts the value of the id query parameter. For example, "...&amp;id=80379&amp;lid=7"
        /// gives "80379", and "...&amp;id=80379" at the end of the link also gives "80379". A link
        /// without "&amp;id=" returns "-1", which LoadListingsWeb treats as not found.
        /// </summary>
        public string GetSeriesID(string src)
        {
            string id = "-1";
            if (src.Contains("&id="))
            {
                id = src.Substring(src.IndexOf("&id=") + 4);
                int end = id.IndexOf("&");
                if (end != -1)
                    id = id.Remove(end);
            }
            return id;
        }

        /// <summary>
        /// Writes &lt;Listings&gt;&lt;Day&gt;&lt;Date/&gt;&lt;Shows&gt;&lt;URL
        /// TVDBid=".."/&gt;...&lt;/Shows&gt;&lt;/Day&gt;...&lt;/Listings&gt; and hands the document
        /// to Encryption.EncryptXML as Listings.db. LoadListingsXML reads this layout by position,
        /// so the element order and the single attribute on URL must stay as they are. Any error
        /// shows a message box instead of being thrown.
        /// </summary>
        public void SaveListings(List<ListingsDay> list)
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDoc.AppendChild(xmlNode);
            XmlText xmlText;

            XmlElement root = xmlDoc.CreateElement("", "Listings", "");
            xmlDoc.AppendChild(root);
            try
            {
                XmlElement newDay, daysShows, showURL, date;
                for (int i = 0; i < list.Count; i++)
                {
                    newDay = xmlDoc.CreateElement("", "Day", "");

                    date = xmlDoc.CreateElement("", "Date", "");
                    // The date is stored as a long date string in the current culture, and
                    // LoadListingsXML parses it back with Convert.ToDateTime, which also uses the
                    // current culture.
                    xmlText = xmlDoc.CreateTextNode(list[i].Date.ToLongDateString());
                    date.AppendChild(xmlText);
                    newDay.AppendChild(date);

                    daysShows = xmlDoc.CreateElement("", "Shows", "");

                    for (int j = 0; j < list[i].listingShows.Count; j++)
                    {
                        showURL = xmlDoc.CreateElement("", "URL", "");
                        xmlText = xmlDoc.CreateTextNode(list[i].listingShows[j]);
                        showURL.AppendChild(xmlText);
                        showURL.SetAttribute("TVDBid", list[i].listingShowsIDs[j]);
                        daysShows.AppendChild(showURL);
                    }

                    newDay.AppendChild(daysShows);
                    root.AppendChild(newDay);
                }

                Encryption.EncryptXML(Path.Combine(DataPath, "Listings.db"), xmlDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads listings from the encrypted Listings.db, or from the web when the file is missing.
        /// A document that fails to parse shows a message box and returns whatever days were read
        /// before the failure.
        /// </summary>
        public List<ListingsDay> LoadListingsXML()
        {
            List<ListingsDay> list = new List<ListingsDay>();

            if (File.Exists(Path.Combine(DataPath, "Listings.db"))) //xml exists
            {
                string xmlText = Encryption.DecryptXML(Path.Combine(DataPath, "Listings.db"));

                XmlTextReader xmlReader = new XmlTextReader(new StringReader(xmlText));
                // With no resolver, the reader does not fetch any external resource the decrypted
                // XML might refer to.
                xmlReader.XmlResolver = null;

                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(xmlReader);
                    xmlReader.Close();

                    string link, id;
                    ListingsDay newDay;

                    for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
                    {
                        newDay = new ListingsDay();
                        // Positional access: child 0 of each Day is Date and child 1 is Shows,
                        // matching the order SaveListings writes.
                        newDay.SetDate(Convert.ToDateTime(doc.DocumentElement.ChildNodes[i].ChildNodes[0].InnerText));
                        for (int j = 0; j < doc.DocumentElement.ChildNodes[i].ChildNodes[1].ChildNodes.Count; j++)
                        {
                            link = doc.DocumentElement.ChildNodes[i].ChildNodes[1].ChildNodes[j].ChildNodes[0].InnerText;
                            id = doc.DocumentElement.ChildNodes[i].ChildNodes[1].ChildNodes[j].Attributes[0].Value;
                            // Duplicate links within a day are dropped together with their IDs, so
                            // the two lists keep the same length and order.
                            if (!newDay.listingShows.Contains(link))
                            {
                                newDay.listingShows.Add(link);
                                newDay.listingShowsIDs.Add(id);
                            }

                        }
                        list.Add(newDay);

                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                list = this.LoadListingsWeb();
            }
            return list;
        }

        /// <summary>
        /// Reads Settings.db: the first child of the root holds Show entries with Name then ID, and
        /// a nested Settings element holds the options. A missing file leaves the current values
        /// untouched. Shows are deduplicated by name, so repeated calls add only names not already
        /// present.
        /// </summary>
        public void LoadSettingsXML()
        {
            // load settings, shows they subscribed to, defualt wallpaper, .. etc
            if (File.Exists(Path.Combine(DataPath, "Settings.db"))) //xml exists
            {
                string decryptedXml = Encryption.DecryptXML(Path.Combine(DataPath, "Settings.db"));
                XmlTextReader xmlReader = new XmlTextReader(new StringReader(decryptedXml));
                xmlReader.XmlResolver = null;

                try
                {
                    string name, id;

                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlReader);

                    for (int i = 0; i < doc.DocumentElement.FirstChild.ChildNodes.Count; i++)
                    {
                        name = doc.DocumentElement.FirstChild.ChildNodes[i].ChildNodes[0].InnerText;
                        id = doc.DocumentElement.FirstChild.ChildNodes[i].ChildNodes[1].InnerText;

                        if (!this.MyShowsNames.Contains(name))
                        {
                            this.MyShowsNames.Add(name);
                            this.MyShowsIDs.Add(id);
                        }
                    }

                    // read settings
                    XmlElement xElement = doc.DocumentElement;
                    // The absolute path picks the inner Settings element under the root Settings
                    // element; the loop body runs once for a file written by SaveXML.
                    XmlNodeList xNodes = xElement.SelectNodes("/Settings/Settings");
                    foreach (XmlNode xNode in xNodes)
                    {
                        // StartWithWindows is never taken from the file; it reflects whether the
                        // startup shortcut exists right now.
                        this.settings.StartWithWindows = Link.Exists(System.Environment.SpecialFolder.Startup, "TVWallpaper");

                        switch (xNode["FavoritesOnly"].InnerText)
                        {
                            case "True": this.settings.FavoritesOnly = true; break;
                            case "False": this.settings.FavoritesOnly = false; break;
                            default: break;
                        }
                        switch (xNode["WallpaperStyle"].InnerText)
                        {
                            case "Stretched": this.settings.Style = Wallpaper.Style.Stretched; break;
                            case "Centered": this.settings.Style = Wallpaper.Style.Centered; break;
                            case "Tiled": this.settings.Style = Wallpaper.Style.Tiled; break;
                            case "Fit":
                                // Fit and Fill are kept only when the OS major version is 6 and
                                // the minor version is not 0; on any other version both become
                                // Stretched.
                                if (OSInfo.MajorVersion == 6 && OSInfo.MinorVersion != 0)
                                    this.settings.Style = Wallpaper.Style.Fit;
                                else
                                    this.settings.Style = Wallpaper.Style.Stretched;
                                break;
                            case "Fill":
                                if (OSInfo.MajorVersion == 6 && OSInfo.MinorVersion != 0)
                                    this.settings.Style = Wallpaper.Style.Fill;
                                else
                                    this.settings.Style = Wallpaper.Style.Stretched;
                                break;
                            default: break;
                        }
                        // The element names spelled WallapaperInterval and DefaultWallapaper must
                        // match what SaveXML writes, or this lookup fails and the catch block
                        // resets the options.
                        this.settings.Interval = Convert.ToInt32(xNode["WallapaperInterval"].InnerText);
                        this.settings.DefaultWallapaper = xNode["DefaultWallapaper"].InnerText;
                    }
                }
                catch
                {
                    // Any parse or lookup failure resets only the options to defaults. Shows
                    // already added to MyShows in this call stay in place.
                    this.settings.StartWithWindows = false;
                    this.settings.FavoritesOnly = true;
                    this.settings.Style = Wallpaper.Style.Stretched;
                    this.settings.Interval = 0;
                    this.settings.DefaultWallapaper = "";
                }
            }
        }

        //LINQ
        public void AddToXml(string name, string id)
        {            
            // Reads Shows.xml relative to the current working directory, appends a Show entry with
            // Name and ID, and saves to Settings.xml under DataPath before reloading from
            // Settings.db.
            XDocument doc = XDocument.Load("Shows.xml");
            doc.Element("Shows").Add(new XElement("Show", new XElement("Name", name), new XElement("ID", id)));            
            doc.Save(Path.Combine(DataPath, @"Settings.xml"));

            LoadSettingsXML();
        }
              

        /// <summary>
        /// Builds
        /// &lt;Settings&gt;&lt;Shows&gt;...&lt;/Shows&gt;&lt;Settings&gt;...&lt;/Settings&gt;&lt;/Settings&gt;
        /// in the layout LoadSettingsXML expects and writes it encrypted as Settings.db. Shows come
        /// from the tmp lists, so pending edits are saved even before a refresh applies them.
        /// Errors show a message box.
        /// </summary>
        public void SaveXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDoc.AppendChild(xmlNode);
            XmlText xmlText;

            XmlElement root = xmlDoc.CreateElement("", "Settings", "");
            xmlDoc.AppendChild(root);
            try
            {
                XmlElement element, newShow;

                XmlElement shows = xmlDoc.CreateElement("", "Shows", "");

                // Saving shows
                for (int i = 0; i < tmpShowsNames.Count; i++)
                {
                    newShow = xmlDoc.CreateElement("", "Show", "");
                    element = xmlDoc.CreateElement("", "Name", "");
                    xmlText = xmlDoc.CreateTextNode(tmpShowsNames[i]);
                    element.AppendChild(xmlText);
                    newShow.AppendChild(element);

                    element = xmlDoc.CreateElement("", "ID", "");
                    xmlText = xmlDoc.CreateTextNode(tmpShowsIDs[i]);
                    element.AppendChild(xmlText);
                    newShow.AppendChild(element);
                    shows.AppendChild(newShow);
                }

                root.AppendChild(shows);

                // saving settings
                XmlElement appSettings = xmlDoc.CreateElement("", "Settings", "");
                //StartWithWindows
                element = xmlDoc.CreateElement("", "StartWithWindows", "");
                xmlText = xmlDoc.CreateTextNode(settings.StartWithWindows.ToString());
                element.AppendChild(xmlText);
                appSettings.AppendChild(element);

                //FavoritesOnly
                element = xmlDoc.CreateElement("", "FavoritesOnly", "");
                xmlText = xmlDoc.CreateTextNode(settings.FavoritesOnly.ToString());
                element.AppendChild(xmlText);
                appSettings.AppendChild(element);

                //Wallpaper Style
                element = xmlDoc.CreateElement("", "WallpaperStyle", "");
                // Style is written by its enum name, for example "Fill", which is the exact text
                // the switch in LoadSettingsXML matches.
                xmlText = xmlDoc.CreateTextNode(settings.Style.ToString());
                element.AppendChild(xmlText);
                appSettings.AppendChild(element);

                //Interval
                element = xmlDoc.CreateElement("", "WallapaperInterval", "");
                xmlText = xmlDoc.CreateTextNode(settings.Interval.ToString());
                element.AppendChild(xmlText);
                appSettings.AppendChild(element);

                //Default Wallpaper
                element = xmlDoc.CreateElement("", "DefaultWallapaper", "");
                xmlText = xmlDoc.CreateTextNode(settings.DefaultWallapaper);
                element.AppendChild(xmlText);
                appSettings.AppendChild(element);

                root.AppendChild(appSettings);

                Encryption.EncryptXML(Path.Combine(DataPath, "Settings.db"), xmlDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads ads from Ads/Advertisements.xml when its root ExpiryDate has not passed. An
        /// expired or missing file triggers a download of the XML and the images instead, and no
        /// ads are loaded in that run, so they first appear after the next start. The ad timer
        /// starts only when ads were loaded and the user is not registered.
        /// </summary>
        public void LoadAds()
        {

            if (File.Exists(Path.Combine(DataPath, @"Ads/Advertisements.xml")))
            {
                // Check for expiry
                try
                {
                    XDocument doc = XDocument.Load(Path.Combine(DataPath, @"Ads/Advertisements.xml"));

                    // The explicit DateTime cast throws when the attribute is missing or
                    // malformed, and the empty catch then leaves Ads empty.
                    DateTime dt = (DateTime)doc.Root.Attribute("ExpiryDate");

                    // Only the date part is compared, so ads stay valid through the whole expiry
                    // day and are replaced from the next day.
                    if (DateTime.Now.Date > dt.Date)
                    {
                        // Download new Ads
                        DownloadAdsXML("Advertisements.xml");
                        // Download anything in the Ads dir
                        DownloadFiles("Ads/Images/");
                    }
                    else
                    {
                        // Each Ad element needs Title, Description, Image and Link children; a
                        // missing one throws and stops loading, leaving only the ads added before
                        // it.
                        var ads = from myAd in doc.Descendants("Ad")
                                  select new
                                  {
                                      Title = myAd.Element("Title").Value,
                                      Description = myAd.Element("Description").Value,
                                      ImageLocation = myAd.Element("Image").Value,
                                      AdLink = myAd.Element("Link").Value
                                  };

                        foreach (var item in ads)
                        {
                            Ad ad = new Ad(item.Title, item.Description, item.AdLink, item.ImageLocation);
                            this.Ads.Add(ad);
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                // no ads this time when the ads site can't be reached
                try
                {
                    DownloadAdsXML("Advertisements.xml");
                    DownloadFiles("Ads/Images/");
                }
                catch
                {
                }
            }

            System.Console.WriteLine("Checking Ads Count..");
            if (Ads.Count > 0 && !Registered)
            {
                System.Console.WriteLine("Starting Ads Count..");
                AdsTimer.Start();
            }
        }

        /// <summary>
        /// Lists the remote folder named by WildCard and downloads each entry through
        /// DownloadAdsImages into Ads/Images; any network error propagates to the caller.
        /// </summary>
        public void DownloadFiles(string WildCard)
        {
            string[] imageFiles = GetFiles(WildCard);

            foreach (string s in imageFiles)
            {
                DownloadAdsImages(s);
            }
        }

        /// <summary>
        /// Asks the FTP server for a name listing and splits the reply on CRLF. For example,
        /// "a.png\r\nb.png\r\n" gives ["a.png", "b.png"], because RemoveEmptyEntries drops the
        /// empty piece after the final break.
        /// </summary>
        private string[] GetFiles(string WildCard)
        {
            string content = "";
            FtpWebRequest request = WebRequest.Create("ftp://ftp.tvwallpaper.example/TVWallpaper/" + WildCard) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.ListDirectory;
            request.Credentials = new NetworkCredential(TVWallpaper.Properties.Resources.FTP_User, TVWallpaper.Properties.Resources.FTP_Pass);
            StringWriter sw = new StringWriter();
            FtpWebResponse response = request.GetResponse() as FtpWebResponse;
            Stream responseStream = response.GetResponseStream();
            int read;
            // Each byte is turned into one char, so a listing is read correctly only when the
            // names are single-byte characters.
            while ((read = responseStream.ReadByte()) != -1)
            {
                content += Convert.ToChar(read);
            }
            responseStream.Close();
            response.Close();
            string[] separator = { "\r\n" };
            string[] s = content.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            return s;
        }

        /// <summary>
        /// Downloads one file from the ads FTP folder into DataPath\Ads, creating the folder first
        /// and replacing any existing copy.
        /// </summary>
        private void DownloadAdsXML(string FileName)
        {
            FtpWebRequest request = WebRequest.Create(Properties.Resources.AdsFTP_Path + @FileName) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(TVWallpaper.Properties.Resources.FTP_User, TVWallpaper.Properties.Resources.FTP_Pass);

            if (!Directory.Exists(Path.Combine(DataPath, @"Ads")))
                Directory.CreateDirectory(Path.Combine(DataPath, @"Ads"));

            // the file is made once the site answers, and closed whatever the read does
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            FileStream fs = new FileStream(Path.Combine(DataPath, @"Ads/") + @FileName, FileMode.Create, FileAccess.Write);

            Stream responseStream = response.GetResponseStream();
            byte[] buffer = new byte[1024];

            try
            {
                // Copies in 1024-byte chunks until Read returns 0, which marks the end of the
                // stream; a shorter read only writes the bytes actually received.
                int bytesRead = responseStream.Read(buffer, 0, 1024);
                while (bytesRead != 0)
                {
                    fs.Write(buffer, 0, bytesRead);
                    bytesRead = responseStream.Read(buffer, 0, 1024);
                }
            }
            finally
            {
                fs.Close();
                response.Close();
                responseStream.Close();
            }
        }

        /// <summary>
        /// Same download flow as DownloadAdsXML, but reads from the Images subfolder on the server
        /// and writes to DataPath\Ads\Images.
        /// </summary>
        private void DownloadAdsImages(string FileName)
        {
            FtpWebRequest request = WebRequest.Create(Properties.Resources.AdsFTP_Path + @"Images/" + @FileName) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(TVWallpaper.Properties.Resources.FTP_User, TVWallpaper.Properties.Resources.FTP_Pass);

            if (!Directory.Exists(Path.Combine(DataPath, @"Ads/Images")))
                Directory.CreateDirectory(Path.Combine(DataPath, @"Ads/Images"));

            // the file is made once the site answers, and closed whatever the read does
            FtpWebResponse response = (FtpWebResponse)request.GetResponse();
            FileStream fs = new FileStream(Path.Combine(DataPath, @"Ads/Images/") + @FileName, FileMode.Create, FileAccess.Write);

            Stream responseStream = response.GetResponseStream();
            byte[] buffer = new byte[1024];

            try
            {
                int bytesRead = responseStream.Read(buffer, 0, 1024);
                while (bytesRead != 0)
                {
                    fs.Write(buffer, 0, bytesRead);
                    bytesRead = responseStream.Read(buffer, 0, 1024);
                }
            }
            finally
            {
                fs.Close();
                response.Close();
                responseStream.Close();
            }
        }

        /// <summary>
        /// Saves each of today's banners as BannersPath\&lt;Id&gt;.jpg. Files already on disk are
        /// skipped, so restarts on the same day reuse them. Each failed download is ignored and the
        /// loop moves on, which is why callers check File.Exists before setting a wallpaper.
        /// </summary>
        public void DownloadTodaysBanners()
        {
            if (!Directory.Exists(BannersPath))
                Directory.CreateDirectory(BannersPath);

            WebClient client = new WebClient();
            string URL, local;

            foreach (TvdbBanner b in TodaysBanners)
            {
                // BannerPath is relative, so it is appended to the TVDB banners base address.
                URL = "http://www.thetvdb.com/banners/" + b.BannerPath;
                local = Path.Combine(BannersPath, b.Id + ".jpg");

                if (!File.Exists(local)) // not download yet
                    if (Win32.IsConnectedToInternet())
                    {
                        System.Console.WriteLine("Downloading " + URL + "..");
                        try
                        {
                            client.DownloadFile(URL, local);
                        }
                        catch { }
                    }
            }
        }

        /// <summary>
        /// Used when FavoritesOnly is off: looks up every ID airing today. For each series with
        /// fanart it records the series in TodaysShows, which is appended to rather than cleared,
        /// and adds one banner. That banner is the one matching the screen width, or the first.
        /// Empty or non-numeric IDs make Convert.ToInt32 throw, and the catch skips them.
        /// </summary>
        public List<TvdbBanner> GetTodaysBannersWeb(List<string> todayShows)
        {
            List<TvdbBanner> list = new List<TvdbBanner>();

            // loop over the todaysSeries, get their banners, save them to today's banners
            // should also add their names to today's series names :)
            foreach (string s in todayShows)
            {
                if (Win32.IsConnectedToInternet())
                {
                    // A failed initialisation is retried for each series until one attempt
                    // succeeds, after which the flag stays true.
                    if (!IsTVDBInitialized)
                        IsTVDBInitialized = TVDBEng.TryInitializeAPI(Properties.Resources.API_KEY);

                    if (IsTVDBInitialized)
                    {
                        try
                        {
                            TvdbSeries series = TVDBEng.LoadSeries(Convert.ToInt32(s));

                            if (series != null && series.FanartBanners.Count > 0)
                            {
                                this.TodaysShows.Add(series);

                                int index = GetBannerIndex(series.FanartBanners);

                                if (index == -1)
                                    list.Add(series.FanartBanners[0]);
                                else
                                    list.Add(series.FanartBanners[index]);
                            }
                        }
                        catch { }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Picks the first fanart whose width matches the screen class: a primary screen 1280
        /// pixels wide or less looks for width 1280, and anything wider looks for 1920. For
        /// example, 1024 gives 1280 and 1366 gives 1920. Returns -1 when no banner has that width.
        /// </summary>
        public int GetBannerIndex(List<TvdbLib.Data.Banner.TvdbFanartBanner> banners)
        {
            int index = -1;

            int width = Screen.PrimaryScreen.Bounds.Width;

            int w = 1920;
            if (width <= 1280)
                w = 1280;

            for (int i = 0; i < banners.Count; i++)
            {
                Point p = banners[i].Resolution;
                if (p.X == w)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Used when FavoritesOnly is on: the same lookup as the other overload, limited to IDs
        /// that are non-empty and appear in myShows.
        /// </summary>
        public List<TvdbBanner> GetTodaysBannersWeb(List<string> myShows, List<string> todayShows)
        {
            List<TvdbBanner> list = new List<TvdbBanner>();

            // loop over the todaysSeries, get their banners, save them to today's banners
            // should also add their names to today's series names :)
            foreach (string s in todayShows)
            {
                if (s != "" && myShows.Contains(s))
                    if (Win32.IsConnectedToInternet())
                    {
                        if (!IsTVDBInitialized)
                            IsTVDBInitialized = TVDBEng.TryInitializeAPI(Properties.Resources.API_KEY);

                        if (IsTVDBInitialized)
                        {
                            try
                            {
                                TvdbSeries series = TVDBEng.LoadSeries(Convert.ToInt32(s));

                                if (series != null && series.FanartBanners.Count > 0)
                                {
                                    this.TodaysShows.Add(series);

                                    int index = GetBannerIndex(series.FanartBanners);

                                    if (index == -1)
                                        list.Add(series.FanartBanners[0]);
                                    else
                                        list.Add(series.FanartBanners[index]);
                                }
                            }
                            catch { }
                        }
                    }
            }

            return list;
        }

        /// <summary>
        /// Keeps the form hidden, including at Application.Run start-up, until a tray action sets
        /// mAllowVisible.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!mAllowVisible) value = false;
            base.SetVisibleCore(value);
        }
        /// <summary>
        /// The window close button only hides the form and keeps the tray app running; Exit sets
        /// mAllowClose so the close goes through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!mAllowClose)
            {
                this.Hide();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mAllowVisible = true;
            mLoadFired = true;
            this.Show();
        }
        /// <summary>
        /// Puts back the captured Default.bmp with Fill style, or failing that the configured
        /// default wallpaper, saves settings and really closes. When DefaultWallapaper is an
        /// absolute path, Path.Combine returns it unchanged.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (File.Exists(Path.Combine(BannersPath, "Default.bmp")))
                Wallpaper.Set(Path.Combine(BannersPath, "Default.bmp"), Wallpaper.Style.Fill, Registered);
            else if (settings.DefaultWallapaper != "")
                Wallpaper.Set(Path.Combine(BannersPath, settings.DefaultWallapaper), Wallpaper.Style.Fill, Registered);

            SaveXML();

            mAllowClose = mAllowVisible = true;

            // A form that has never been shown has no window handle yet; showing it once lets
            // Close go through the normal closing path, with mAllowClose already set.
            if (!mLoadFired)
                this.Show();

            Close();

        }
        /// <summary>
        /// Moves to the next banner if there is one and sets it as wallpaper. For example, with 3
        /// banners and index 1, it moves to 2 and then disables Next. The index advances even when
        /// the file is missing, so that banner is skipped on screen.
        /// </summary>
        private void nextBannerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentBannerIndex < TodaysBanners.Count - 1) //todaysSeries.Count-1
            {
                currentBannerIndex++;

                if (TodaysBanners.Count > 0) // if todaysSeries
                    if (File.Exists(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg")))
                    {
                        string name = GetSeriesTitle(TodaysBanners[currentBannerIndex].Id);
                        currentWallpaperToolStripMenuItem.Text = "Wallpaper: " + name;
                        notifyIcon1.Text = name;
                        Wallpaper.Set(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg"), settings.Style, Registered);

                        previousWallpaperToolStripMenuItem.Enabled = true;
                    }
            }

            if (currentBannerIndex == TodaysBanners.Count - 1)
                nextBannerToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Mirror of Next: steps back while the index is above 0 and disables Previous when it
        /// reaches 0.
        /// </summary>
        private void previousWallpaperToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (currentBannerIndex > 0)
            {
                currentBannerIndex--;

                if (TodaysBanners.Count > 0) // if todaysSeries
                    if (File.Exists(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg")))
                    {
                        string name = GetSeriesTitle(TodaysBanners[currentBannerIndex].Id);
                        currentWallpaperToolStripMenuItem.Text = "Wallpaper: " + name;
                        notifyIcon1.Text = name;
                        Wallpaper.Set(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg"), settings.Style, Registered);

                        nextBannerToolStripMenuItem.Enabled = true;
                    }
            }

            if (currentBannerIndex == 0)
                previousWallpaperToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Finds the series whose Banners list contains bannerID. The scan continues after a hit,
        /// so the last match wins; no match returns "".
        /// </summary>
        public string GetSeriesTitle(int bannerID)
        {
            string title = "";

            for (int i = 0; i < TodaysShows.Count; i++)
            {
                for (int j = 0; j < TodaysShows[i].Banners.Count; j++)
                {
                    if (TodaysShows[i].Banners[j].Id == bannerID)
                    {
                        title = TodaysShows[i].SeriesName;
                    }
                }
            }

            return title;
        }

        /// <summary>
        /// Runs the refresh on a worker thread: work out today's IDs, pick banners from favourites
        /// or from all shows, download them and set the first as wallpaper. When there are none, it
        /// sets the default wallpaper or Default.bmp instead. Labels are left in fields for the
        /// completed handler to apply on the UI thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            IsBusy = true;

            SetTooltip("Checking Airing Tonight Shows..");

            // Set list of series to class variable for easy access
            // function also sees if the listings are current..
            System.Console.WriteLine("Settings AiringTonightShows..");
            AiringTonightShows = SetTodaysListings(listingsDays, Today);

            // now we have the banners :) .. download banners that need to be downloaded..
            SetTooltip("Getting Todays Banners..");
            System.Console.WriteLine("Getting Todays Banners..");
            if (settings.FavoritesOnly)
                TodaysBanners = GetTodaysBannersWeb(MyShowsIDs, AiringTonightShows);
            else
                TodaysBanners = GetTodaysBannersWeb(AiringTonightShows);

            // see if we have any
            if (TodaysBanners.Count > 0)
            {
                // Download Todays Banners
                SetTooltip("Downloading Todays Banners..");
                System.Console.WriteLine("Downloading Todays Banners..");
                DownloadTodaysBanners();

                // Rotation restarts at the first banner on every refresh, even if the user had
                // moved through yesterday's list.
                currentBannerIndex = 0;

                if (TodaysBanners.Count > 0) // if todaysSeries
                {
                    // The first banner becomes the wallpaper only if its download succeeded;
                    // otherwise the desktop stays as it was until the user or the timer moves on.
                    if (File.Exists(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg")))
                    {
                        SeriesName = GetSeriesTitle(TodaysBanners[currentBannerIndex].Id);
                        CurrentWallpaper = "Wallpaper: " + SeriesName;
                        Wallpaper.Set(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg"), settings.Style, Registered);
                    }
                }
            }
            else
            {
                if (settings.DefaultWallapaper != "" && File.Exists(settings.DefaultWallapaper))
                {
                    SetTooltip("Setting default Wallpaper..");
                    System.Console.WriteLine("Setting default Wallpaper..");

                    CurrentWallpaper = "Wallpaper: Default";
                    notifyIcon1.Text = "TV Wallpaper";
                    // The default wallpaper and Default.bmp are passed true for the registration
                    // argument, whatever Registered holds.
                    Wallpaper.Set(settings.DefaultWallapaper, settings.Style, true);
                }
                else if (File.Exists(Path.Combine(BannersPath, "Default.bmp")))
                {
                    Wallpaper.Set(Path.Combine(BannersPath, "Default.bmp"), settings.Style, true);
                }
            }
        }
        /// <summary>
        /// Back on the UI thread: applies the labels, shows the rotation items only when banners
        /// exist, starts rotation if an interval is set, and starts the minute timer. The minute
        /// timer therefore begins only after the first refresh has finished.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            currentWallpaperToolStripMenuItem.Text = CurrentWallpaper;
            notifyIcon1.Text = SeriesName;

            if (TodaysBanners.Count > 0)
            {
                toolStripSeparator1.Visible = true;
                currentWallpaperToolStripMenuItem.Visible = true;
                nextBannerToolStripMenuItem.Visible = true;
                previousWallpaperToolStripMenuItem.Visible = true;
                if (settings.Interval != 0)
                {
                    WallpaperTimer.Interval = settings.Interval * 60000;
                    WallpaperTimer.Start();
                }
            }
            else
            {
                toolStripSeparator1.Visible = true;
                currentWallpaperToolStripMenuItem.Visible = true;
                nextBannerToolStripMenuItem.Visible = false;
                previousWallpaperToolStripMenuItem.Visible = false;
            }

            ListingsTimer.Start();

            IsBusy = false;

            // Runs a second refresh when backgroundWorker2 delivered new listings while this one
            // was running.
            if (reRunBackgroundWorker1)
            {
                reRunBackgroundWorker1 = false;
                backgroundWorker1.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Loads listingsDays from disk, or from the web on first run, off the UI thread.
        /// </summary>
        private void backgroundWorker2_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            listingsDays = LoadListingsXML();
        }

        /// <summary>
        /// Starts the first refresh. If one is already running, it queues a rerun through
        /// reRunBackgroundWorker1 rather than calling RunWorkerAsync, which would throw on a busy
        /// worker.
        /// </summary>
        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (backgroundWorker1.IsBusy)//background worker is busy, tell him to run again!
                reRunBackgroundWorker1 = true;
            else
                backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// The three page handlers clear panel2, record currPage, reset the other two icons to
        /// normal, and add the reused page control; the clicked icon keeps its hover image.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            panel2.Controls.Clear();
            currPage = "Shows";

            pictureBox4.Image = global::TVWallpaper.Properties.Resources.Settings;
            pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutIcon;

            panel2.Controls.Add(seriesPage);
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            panel2.Controls.Clear();
            currPage = "About";

            pictureBox2.Image = global::TVWallpaper.Properties.Resources.Home;
            pictureBox4.Image = global::TVWallpaper.Properties.Resources.Settings;

            panel2.Controls.Add(aboutPage);
        }

        private void pictureBox4_Click(object sender, EventArgs e)
        {
            panel2.Controls.Clear();
            // The settings page is refreshed with the active settings before it is shown, so it
            // reflects values reloaded by LoadSettingsXML.
            settingsPage.UpdateSettings(settings);
            currPage = "Settings";

            pictureBox2.Image = global::TVWallpaper.Properties.Resources.Home;
            pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutIcon;

            panel2.Controls.Add(settingsPage);
        }

        /// <summary>
        /// Runs each minute. A change of calendar date, for example from 23:59 to 00:00, updates
        /// Today and requests a refresh. A requested refresh that finds the worker busy is kept in
        /// PendingUpdate and retried on the next tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // this is called every minute
            bool update = false;
            if (System.DateTime.Now.Date != this.Today.Date)
            {
                this.Today = System.DateTime.Now;
                update = true;
            }

            if (update || PendingUpdate)
            {
                if (this.backgroundWorker1.IsBusy)
                {
                    PendingUpdate = true;
                    return;
                }

                update = false;
                PendingUpdate = false;
                // Pending show edits are applied only at this point, just before a refresh starts,
                // so the running worker never sees its lists change.
                this.MyShowsNames = tmpShowsNames;
                this.MyShowsIDs = tmpShowsIDs;
                this.backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Advances the wallpaper to the next banner every Interval minutes and wraps from the last
        /// back to 0. For example, with 3 banners the order is 0, 1, 2, 0. The timer stops itself
        /// when rotation is off or there are no banners.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            // this is called every custom interval
            if (settings.Interval == 0 || this.TodaysBanners.Count == 0) // nothing to do
            {
                WallpaperTimer.Stop();
                return;
            }
            else
            {
                // From the starting value -1 this branch moves to index 0, so the first tick can
                // show the first banner.
                if (currentBannerIndex < TodaysBanners.Count - 1) //todaysSeries.Count-1
                {
                    currentBannerIndex++;

                    if (TodaysBanners.Count > 0) // if todaysSeries
                        if (File.Exists(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg")))
                        {
                            string name = GetSeriesTitle(TodaysBanners[currentBannerIndex].Id);
                            currentWallpaperToolStripMenuItem.Text = "Wallpaper: " + name;
                            notifyIcon1.Text = name;
                            Wallpaper.Set(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg"), settings.Style, Registered);
                        }
                }
                else if (currentBannerIndex != -1 && currentBannerIndex == TodaysBanners.Count - 1)
                {
                    currentBannerIndex = 0;

                    if (TodaysBanners.Count > 0) // if todaysSeries
                        if (File.Exists(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg")))
                        {
                            string name = GetSeriesTitle(TodaysBanners[currentBannerIndex].Id);
                            currentWallpaperToolStripMenuItem.Text = "Wallpaper: " + name;
                            notifyIcon1.Text = name;
                            Wallpaper.Set(Path.Combine(BannersPath, TodaysBanners[currentBannerIndex].Id + ".jpg"), settings.Style, Registered);
                        }
                }
            }
        }

        /// <summary>
        /// Called just before the tray menu opens, to match Next and Previous to the position. For
        /// example, with 3 banners index 0 enables only Next, 1 enables both, and 2 enables only
        /// Previous. One banner or none disables both.
        /// </summary>
        public void UpdateContextMenu()
        {
            if (TodaysBanners.Count > 1)
            {
                if (currentBannerIndex < TodaysBanners.Count - 1)
                {
                    nextBannerToolStripMenuItem.Enabled = true;
                    if (currentBannerIndex == 0)
                        previousWallpaperToolStripMenuItem.Enabled = false;
                    else
                        previousWallpaperToolStripMenuItem.Enabled = true;
                }

                if (currentBannerIndex == TodaysBanners.Count - 1)
                {
                    nextBannerToolStripMenuItem.Enabled = false;
                    previousWallpaperToolStripMenuItem.Enabled = true;
                }
            }
            else
            {
                nextBannerToolStripMenuItem.Enabled = false;
                previousWallpaperToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Hover icons: MouseEnter always shows the highlighted image, and MouseLeave restores the
        /// normal one only when that icon's page is not current.
        /// </summary>
        private void pictureBox2_MouseEnter(object sender, EventArgs e)
        {
            pictureBox2.Image = global::TVWallpaper.Properties.Resources.HomeOver;
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            if (currPage != "Shows")
                pictureBox2.Image = global::TVWallpaper.Properties.Resources.Home;
        }

        private void pictureBox4_MouseEnter(object sender, EventArgs e)
        {
            pictureBox4.Image = global::TVWallpaper.Properties.Resources.SettingsOver;
        }

        private void pictureBox4_MouseLeave(object sender, EventArgs e)
        {
            if (currPage != "Settings")
                pictureBox4.Image = global::TVWallpaper.Properties.Resources.Settings;
        }

        private void pictureBox3_MouseEnter(object sender, EventArgs e)
        {
            pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutOver;
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            if (currPage != "About")
                pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutIcon;
        }

        private void pictureBox5_MouseEnter(object sender, EventArgs e)
        {
            pictureBox5.Image = global::TVWallpaper.Properties.Resources.FBOver;
        }

        private void pictureBox5_MouseLeave(object sender, EventArgs e)
        {
            pictureBox5.Image = global::TVWallpaper.Properties.Resources.FB;
        }

        /// <summary>
        /// Applies a new registration state. Unregistering restarts the ad timer and blanks the
        /// stored email and code, so IsRegistered returns false on the next start without calling
        /// the service. Registering stops the ad timer.
        /// </summary>
        public void UpdateRegisteration(bool b)
        {
            Registered = b;
            aboutPage.SetRegisteration(Registered);

            if (!Registered)
            {
                if (!AdsTimer.Enabled)
                    AdsTimer.Start();

                RegistryKey wallpaperKey = Registry.CurrentUser;
                wallpaperKey = wallpaperKey.CreateSubKey(@"Software\TVWallpaper");

                wallpaperKey.SetValue("email", "");
                wallpaperKey.SetValue("code", "");

                System.Console.WriteLine("Settings saved in registry");
            }
            else
            {
                if (AdsTimer.Enabled)
                    AdsTimer.Stop();
            }
        }

        void notifier_ContentClick(object sender, EventArgs e)
        {
            TaskbarNotifier notifier = (TaskbarNotifier)sender;

            OpenAdLink(notifier.AdLink);
        }

        /// <summary>
        /// Opens the ad link only when it parses as an absolute http or https URI; anything else is
        /// ignored without a message.
        /// </summary>
        private void OpenAdLink(string link)
        {
            Uri uri;
            if (Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                ProcessStartInfo sInfo = new ProcessStartInfo(uri.AbsoluteUri);
                Process.Start(sInfo);
            }
        }

        void notifier_TitleClick(object sender, EventArgs e)
        {
            TaskbarNotifier notifier = (TaskbarNotifier)sender;

            OpenAdLink(notifier.AdLink);
        }

        /// <summary>
        /// Cycles through the ads. For example, with 3 ads the returned indexes are 0, 1, 2, 0, and
        /// so on. With no ads it returns the current LastAdIndex, which stays -1 when none were
        /// ever loaded.
        /// </summary>
        public int GetAdIndex()
        {
            if (Ads.Count > 0)
            {
                this.LastAdIndex++;
                if (LastAdIndex == this.Ads.Count)
                    this.LastAdIndex = 0;
            }

            return this.LastAdIndex;
        }

        /// <summary>
        /// Every three hours creates a notifier for the next ad, wires its title and content clicks
        /// to open the ad link, and runs Appear through the notifier's Invoke.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            System.Console.WriteLine("Getting Ad Index..");
            int index = this.GetAdIndex();
            if (index != -1)
            {
                TaskbarNotifier tn = new TaskbarNotifier(Ads[index]);
                tn.ContentClick += new EventHandler(notifier_ContentClick);
                tn.TitleClick += new EventHandler(notifier_TitleClick);

                System.Console.WriteLine("Showing Ad...");
                tn.Invoke(new NotifierAppear(tn.Appear));
            }
        }

        /// <summary>
        /// Starts the share flow on its own thread in a single-threaded apartment, which the login
        /// and message forms need; shareClicked blocks a second click until that thread finishes.
        /// </summary>
        private void btnPostToWall_Click(object sender, EventArgs args)
        {
            if (!this.shareClicked)
            {
                this.shareClicked = true;
                Thread thr = new Thread(PostOnFacebook);
                thr.SetApartmentState(ApartmentState.STA);
                thr.Start();
            }
        }

        /// <summary>
        /// Shows the login dialog modally on the share thread. A null result means the dialog was
        /// closed without logging in. On success the access token goes to the custom message
        /// dialog; on failure the error description is shown. Every path clears shareClicked.
        /// </summary>
        public void PostOnFacebook()
        {
            FacebookLoginDialog fb = new FacebookLoginDialog(AppId, ExtendedPermissions);
            fb.ShowDialog();

            FacebookOAuthResult result = fb.FacebookOAuthResult;
            if (result == null)
            {
                MessageBox.Show("Login request Cancelled!", "Post Share", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.shareClicked = false;
                return;
            }

            if (result.IsSuccess)
            {
                CustomFBMessage cfbm = new CustomFBMessage(result.AccessToken);
                cfbm.ShowDialog();
            }
            else
            {
                MessageBox.Show(result.ErrorDescription);
            }

            this.shareClicked = false;
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            mAllowVisible = true;
            mLoadFired = true;
            this.Show();
        }

        /// <summary>
        /// Only right clicks update the menu, because the ContextMenuStrip opens on a right click.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.UpdateContextMenu();
            }
        }

        /// <summary>
        /// Switches to the About page and shows the window from the tray; mAllowVisible must be set
        /// before Show, or SetVisibleCore keeps the form hidden.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            panel2.Controls.Clear();
            currPage = "About";

            pictureBox2.Image = global::TVWallpaper.Properties.Resources.Home;
            pictureBox4.Image = global::TVWallpaper.Properties.Resources.Settings;

            panel2.Controls.Add(aboutPage);
            mAllowVisible = true;
            mLoadFired = true;
            this.Show();

            pictureBox3.Image = global::TVWallpaper.Properties.Resources.AboutIcon;
        }

        private void donateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProcessStartInfo sInfo = new ProcessStartInfo("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID");
            Process.Start(sInfo);
        }

        /// <summary>
        /// Reports this machine's name to the web service once per start when online; any service
        /// error is ignored so start-up continues.
        /// </summary>
        private void UpdateWebService()
        {
            if (Win32.IsConnectedToInternet())
            {
                try
                {
                    TVWallpaper.TVWWebService.Service1 service = new TVWallpaper.TVWWebService.Service1();
                    service.TVWUserActivity(Environment.MachineName);
                }
                catch
                {
                }
            }
        }
    }
}
