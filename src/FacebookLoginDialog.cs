using System;
using System.Windows.Forms;
using Facebook;

namespace TVWallpaper
{
    public class FacebookLoginDialog : Form
    {
        private const string RedirectUri = "https://www.facebook.com/connect/login_success.html";

        private System.Windows.Forms.WebBrowser webBrowser1;

        public FacebookOAuthResult FacebookOAuthResult { get; private set; }

        #region init component
        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(640, 400);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated);
            // 
            // FacebookLoginDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FacebookLoginDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Facebook Login";
            this.ResumeLayout(false);

        }

        #endregion

        public FacebookLoginDialog(string appId, string extendedPermissions)
        {
            InitializeComponent();

            this.webBrowser1.Navigate("https://www.facebook.com/dialog/oauth?client_id=" + appId + "&redirect_uri=" + RedirectUri + "&response_type=token&scope=" + extendedPermissions);
        }

        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (e.Url.GetLeftPart(UriPartial.Path) == RedirectUri)
            {
                this.FacebookOAuthResult = FacebookOAuthResult.Parse(e.Url);
                this.Close();
            }
        }
    }
}
