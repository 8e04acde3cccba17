/*
 * A user control for searching TheTVDB by name and keeping a list of chosen shows. SetForm must
 * run before any button is used, because search, add and save all go through the form it stores.
 * It copies the form's show IDs and names into two parallel lists whose order matches the rows of
 * lstMyShows. Search fills results in the same order as the rows of lstResults. Add copies the
 * selected result into the parallel lists unless its ID is already there, Remove deletes one index
 * from all three, and Save hands copies of both lists to the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TvdbLib.Data;

namespace TVWallpaper
{
    public class SeriesPage : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.ListBox lstResults;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListBox lstMyShows;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnSave;

        private MainForm form;
        /// <summary>
        /// Row i of lstResults is always results[i]; btnAdd_Click relies on this to map the
        /// selected row back to a search result.
        /// </summary>
        private List<TvdbSearchResult> results;
        /// <summary>
        /// Kept parallel with showsNames and the rows of lstMyShows: index i in each is the same
        /// show.
        /// </summary>
        private List<string> showsIDs;
        private List<string> showsNames;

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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lstResults = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstMyShows = new System.Windows.Forms.ListBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(266, 18);
            this.label1.TabIndex = 0;
            this.label1.Text = "Find a Show";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(12, 33);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(190, 20);
            this.txtSearch.TabIndex = 1;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(208, 31);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(70, 23);
            this.btnSearch.TabIndex = 2;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // lstResults
            // 
            this.lstResults.Location = new System.Drawing.Point(12, 60);
            this.lstResults.Name = "lstResults";
            this.lstResults.Size = new System.Drawing.Size(266, 238);
            this.lstResults.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(12, 310);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(266, 25);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add to My Shows";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(9)))), ((int)(((byte)(55)))));
            this.label2.Location = new System.Drawing.Point(290, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(262, 18);
            this.label2.TabIndex = 5;
            this.label2.Text = "My Shows";
            // 
            // lstMyShows
            // 
            this.lstMyShows.Location = new System.Drawing.Point(290, 33);
            this.lstMyShows.Name = "lstMyShows";
            this.lstMyShows.Size = new System.Drawing.Size(262, 264);
            this.lstMyShows.TabIndex = 6;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(290, 310);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(128, 25);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(424, 310);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(128, 25);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // SeriesPage
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lstResults);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lstMyShows);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnSave);
            this.Name = "SeriesPage";
            this.Size = new System.Drawing.Size(564, 357);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public SeriesPage()
        {
            InitializeComponent();

            // Empty lists until SetForm replaces them with the form's shows.
            results = new List<TvdbSearchResult>();
            showsIDs = new List<string>();
            showsNames = new List<string>();
        }

        public void SetForm(MainForm f)
        {
            form = f;

            // My Shows, as loaded from Settings.db
            showsIDs = new List<string>(form.MyShowsIDs);
            // New lists, so adding and removing here leaves the form's own lists untouched until
            // Save.
            showsNames = new List<string>(form.MyShowsNames);

            lstMyShows.Items.Clear();
            foreach (string name in showsNames)
                lstMyShows.Items.Add(name);
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so "   " is rejected before any network call.
            if (txtSearch.Text.Trim() == "")
            {
                MessageBox.Show("Please enter the name of a show.", "Find a Show", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The result is stored on the form, so after one success later searches skip
            // initialization; after a failure the next search tries again.
            if (!form.IsTVDBInitialized)
                form.IsTVDBInitialized = form.TVDBEng.TryInitializeAPI(Properties.Resources.API_KEY);

            if (!form.IsTVDBInitialized)
            {
                MessageBox.Show("Could not connect to TheTVDB, please try again later.", "Find a Show", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // If the search throws, the method returns before the list is cleared, so results
                // and lstResults still line up.
                results = form.TVDBEng.SearchSeries(txtSearch.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Refilled in the order of results to keep the row-to-index mapping.
            lstResults.Items.Clear();
            foreach (TvdbSearchResult r in results)
                lstResults.Items.Add(r.SeriesName);

            if (results.Count == 0)
                MessageBox.Show("No shows found.", "Find a Show", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // -1 means no row is selected.
            if (lstResults.SelectedIndex == -1)
                return;

            TvdbSearchResult r = results[lstResults.SelectedIndex];
            // Duplicates are found by ID rather than by name, so adding the same show twice leaves
            // one entry.
            if (!showsIDs.Contains(r.Id.ToString()))
            {
                showsIDs.Add(r.Id.ToString());
                showsNames.Add(r.SeriesName);
                lstMyShows.Items.Add(r.SeriesName);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            int index = lstMyShows.SelectedIndex;
            if (index == -1)
                return;

            // The same index is removed from all three so the lists stay aligned.
            showsIDs.RemoveAt(index);
            showsNames.RemoveAt(index);
            lstMyShows.Items.RemoveAt(index);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Copies are passed, so later edits on this page don't change what the form received.
            form.ShowsChanged(new List<string>(showsIDs), new List<string>(showsNames));
        }
    }
}
