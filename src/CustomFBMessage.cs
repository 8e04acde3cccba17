using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Facebook;

namespace TVWallpaper
{
    public class CustomFBMessage : Form
    {
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.Button btnPost;

        private string accessToken;

        #region init component
        private void InitializeComponent()
        {
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.btnPost = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(360, 100);
            this.txtMessage.TabIndex = 0;
            // 
            // btnPost
            // 
            this.btnPost.Location = new System.Drawing.Point(297, 118);
            this.btnPost.Name = "btnPost";
            this.btnPost.Size = new System.Drawing.Size(75, 23);
            this.btnPost.TabIndex = 1;
            this.btnPost.Text = "Post";
            this.btnPost.Click += new System.EventHandler(this.btnPost_Click);
            // 
            // CustomFBMessage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(384, 153);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.btnPost);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomFBMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Post Share";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public CustomFBMessage(string accessToken)
        {
            InitializeComponent();

            this.accessToken = accessToken;
        }

        private void btnPost_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrWhiteSpace(txtMessage.Text))
            {
                MessageBox.Show("Please write a message to post.", "Post Share", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            FacebookClient fb = new FacebookClient(accessToken);
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["message"] = txtMessage.Text;
            fb.Post("me/feed", parameters);

            MessageBox.Show("Message posted on your wall.", "Post Share", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }
}
