/*
 * A borderless, topmost popup that shows an ad's title, text and picture. The constructor fills it
 * from the Ad and creates its window handle. Appear puts it in the bottom-right corner of the
 * primary screen's working area, shows it, and starts a 10-second timer that closes it. Clicking
 * the title raises TitleClick, and clicking the text or picture raises ContentClick. The x closes
 * it early.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TVWallpaper
{
    public class TaskbarNotifier : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelContent;
        private System.Windows.Forms.Label labelClose;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// The ad's link, kept here for handlers of the click events to read.
        /// </summary>
        public string AdLink;

        public event EventHandler TitleClick;
        public event EventHandler ContentClick;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region init component
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelContent = new System.Windows.Forms.Label();
            this.labelClose = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelTitle.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.labelTitle.Location = new System.Drawing.Point(8, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(264, 18);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Click += new System.EventHandler(this.labelTitle_Click);
            // 
            // labelClose
            // 
            this.labelClose.BackColor = System.Drawing.Color.Transparent;
            this.labelClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelClose.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClose.Location = new System.Drawing.Point(276, 4);
            this.labelClose.Name = "labelClose";
            this.labelClose.Size = new System.Drawing.Size(18, 18);
            this.labelClose.TabIndex = 1;
            this.labelClose.Text = "x";
            this.labelClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelClose.Click += new System.EventHandler(this.labelClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Location = new System.Drawing.Point(8, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.labelContent_Click);
            // 
            // labelContent
            // 
            this.labelContent.BackColor = System.Drawing.Color.Transparent;
            this.labelContent.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelContent.Location = new System.Drawing.Point(80, 30);
            this.labelContent.Name = "labelContent";
            this.labelContent.Size = new System.Drawing.Size(212, 64);
            this.labelContent.TabIndex = 3;
            this.labelContent.Click += new System.EventHandler(this.labelContent_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TaskbarNotifier
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 102);
            this.Controls.Add(this.labelContent);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelClose);
            this.Controls.Add(this.labelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskbarNotifier";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TV Wallpaper";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public TaskbarNotifier(Ad ad)
        {
            InitializeComponent();

            labelTitle.Text = ad.Title;
            labelContent.Text = ad.Description;
            AdLink = ad.Link;

            // the picture is where DownloadAdsImages put it: <data folder>/Ads/Images
            string DataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            DataPath = Path.Combine(DataPath, Application.CompanyName);
            DataPath = Path.Combine(DataPath, Application.ProductName);
            // For example, ImageLocation "a.png" resolves to
            // <CommonApplicationData>/<CompanyName>/<ProductName>/Ads/Images/a.png.
            pictureBox1.ImageLocation = Path.Combine(DataPath, @"Ads/Images/" + ad.ImageLocation);

            // the caller Invokes Appear right away, which needs the window handle
            this.CreateHandle();
        }

        public void Appear()
        {
            // bottom right corner, above the taskbar
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            // For example, a 1920x1040 working area at the origin with this 300x102 window gives
            // the location (1620, 938).
            this.Location = new Point(workingArea.Right - this.Width, workingArea.Bottom - this.Height);
            this.Show();
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer does not tick again for a closed form.
            timer1.Stop();
            this.Close();
        }

        private void labelClose_Click(object sender, EventArgs e)
        {
            timer1.Stop();
            this.Close();
        }

        private void labelTitle_Click(object sender, EventArgs e)
        {
            // The event is null when nothing has subscribed, so it is raised only if there is a
            // handler.
            if (TitleClick != null)
                TitleClick(this, e);
        }

        private void labelContent_Click(object sender, EventArgs e)
        {
            if (ContentClick != null)
                ContentClick(this, e);
        }
    }
}
