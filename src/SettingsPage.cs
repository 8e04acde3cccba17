/*
 * Shows a Settings object in the controls and turns the controls back into a new Settings on Save.
 * SetForm must run before Save, because Save compares against the held settings and reports to the
 * form. UpdateSettings refills the style list for the running OS before selecting the stored
 * style. Save reports the new settings to the form. It touches the startup link only when the
 * start-with-Windows choice changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TVWallpaper
{
    public class SettingsPage : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkFavoritesOnly;
        private System.Windows.Forms.CheckBox chkStartWithWindows;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbStyle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numInterval;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtDefaultWallpaper;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        private MainForm form;
        /// <summary>
        /// The last settings shown or saved; Save compares against it to tell whether the startup
        /// choice changed.
        /// </summary>
        private Settings settings;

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
            this.chkFavoritesOnly = new System.Windows.Forms.CheckBox();
            this.chkStartWithWindows = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbStyle = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numInterval = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDefaultWallpaper = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // chkFavoritesOnly
            // 
            this.chkFavoritesOnly.Location = new System.Drawing.Point(20, 20);
            this.chkFavoritesOnly.Name = "chkFavoritesOnly";
            this.chkFavoritesOnly.Size = new System.Drawing.Size(400, 20);
            this.chkFavoritesOnly.TabIndex = 0;
            this.chkFavoritesOnly.Text = "Only show wallpapers of My Shows";
            this.chkFavoritesOnly.UseVisualStyleBackColor = true;
            // 
            // chkStartWithWindows
            // 
            this.chkStartWithWindows.Location = new System.Drawing.Point(20, 50);
            this.chkStartWithWindows.Name = "chkStartWithWindows";
            this.chkStartWithWindows.Size = new System.Drawing.Size(400, 20);
            this.chkStartWithWindows.TabIndex = 1;
            this.chkStartWithWindows.Text = "Start with Windows";
            this.chkStartWithWindows.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 18);
            this.label1.TabIndex = 2;
            this.label1.Text = "Wallpaper style:";
            // 
            // cmbStyle
            // 
            this.cmbStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStyle.Location = new System.Drawing.Point(160, 87);
            this.cmbStyle.Name = "cmbStyle";
            this.cmbStyle.Size = new System.Drawing.Size(120, 21);
            this.cmbStyle.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(17, 125);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Change wallpaper every:";
            // 
            // numInterval
            // 
            this.numInterval.Location = new System.Drawing.Point(160, 123);
            this.numInterval.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(60, 20);
            this.numInterval.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(226, 125);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(200, 18);
            this.label3.TabIndex = 6;
            this.label3.Text = "minutes (0 = never)";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(17, 165);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(400, 18);
            this.label4.TabIndex = 7;
            this.label4.Text = "Default wallpaper (when none of tonight\'s shows has one):";
            // 
            // txtDefaultWallpaper
            // 
            this.txtDefaultWallpaper.Location = new System.Drawing.Point(20, 188);
            this.txtDefaultWallpaper.Name = "txtDefaultWallpaper";
            this.txtDefaultWallpaper.Size = new System.Drawing.Size(430, 20);
            this.txtDefaultWallpaper.TabIndex = 8;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(456, 186);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(90, 23);
            this.btnBrowse.TabIndex = 9;
            this.btnBrowse.Text = "Browse..";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(424, 310);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(122, 25);
            this.btnSave.TabIndex = 10;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "Images (*.jpg;*.jpeg;*.bmp;*.png)|*.jpg;*.jpeg;*.bmp;*.png";
            this.openFileDialog1.Title = "Default Wallpaper";
            // 
            // SettingsPage
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.chkFavoritesOnly);
            this.Controls.Add(this.chkStartWithWindows);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbStyle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtDefaultWallpaper);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnSave);
            this.Name = "SettingsPage";
            this.Size = new System.Drawing.Size(564, 357);
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public SettingsPage()
        {
            InitializeComponent();
        }

        public void SetForm(MainForm f, Settings s)
        {
            form = f;
            UpdateSettings(s);
        }

        public void UpdateSettings(Settings s)
        {
            settings = s;

            // Fit and Fill only where Windows has them (as LoadSettingsXML decides)
            cmbStyle.Items.Clear();
            cmbStyle.Items.Add(Wallpaper.Style.Tiled.ToString());
            cmbStyle.Items.Add(Wallpaper.Style.Centered.ToString());
            cmbStyle.Items.Add(Wallpaper.Style.Stretched.ToString());
            // Only major version 6 with a nonzero minor adds Fit and Fill. For example, 6.1 lists
            // five styles, while 6.0 or 10.0 lists three.
            if (OSInfo.MajorVersion == 6 && OSInfo.MinorVersion != 0)
            {
                cmbStyle.Items.Add(Wallpaper.Style.Fit.ToString());
                cmbStyle.Items.Add(Wallpaper.Style.Fill.ToString());
            }

            chkFavoritesOnly.Checked = s.FavoritesOnly;
            chkStartWithWindows.Checked = s.StartWithWindows;
            cmbStyle.SelectedItem = s.Style.ToString();
            // NumericUpDown.Value throws if it is set outside Minimum to Maximum, here 0 to 1440,
            // so the stored interval must be in that range.
            numInterval.Value = s.Interval;
            txtDefaultWallpaper.Text = s.DefaultWallapaper;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current path unchanged.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtDefaultWallpaper.Text = openFileDialog1.FileName;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Settings s = new Settings();

            s.FavoritesOnly = chkFavoritesOnly.Checked;
            s.StartWithWindows = chkStartWithWindows.Checked;
            // The items are enum names added in UpdateSettings, so Enum.Parse maps the text back,
            // for example "Tiled" to Wallpaper.Style.Tiled. This step needs an item to be
            // selected.
            s.Style = (Wallpaper.Style)Enum.Parse(typeof(Wallpaper.Style), cmbStyle.SelectedItem.ToString());
            s.Interval = (int)numInterval.Value;
            s.DefaultWallapaper = txtDefaultWallpaper.Text;

            // Computed before settings is replaced; afterwards both sides would be the same object
            // and the comparison would always be equal.
            bool startChanged = (s.StartWithWindows != settings.StartWithWindows);
            settings = s;

            form.SettingsChanged(s);

            // the startup link LoadSettingsXML looks for
            if (startChanged)
                Link.Update(Environment.SpecialFolder.Startup, Application.ExecutablePath, "TVWallpaper", s.StartWithWindows);
        }
    }
}
