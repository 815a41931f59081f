namespace MP3Downloader
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (downloadDict != null)
            {
                foreach (int rowid in downloadDict.Keys)
                {
                    try
                    {
                        downloadDict[rowid].CancelDownload();
                    }
                    catch
                    {

                    }
                }
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grdTracks = new System.Windows.Forms.DataGridView();
            this.select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.mnuAction = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.skipDownloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrackName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mnuCopyFileURL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyFileURLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mp3Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.targetPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mnuFindNReplace = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReplaceAll = new System.Windows.Forms.ToolStripMenuItem();
            this.copyFileURLToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdScan = new System.Windows.Forms.Button();
            this.cmdDownload = new System.Windows.Forms.Button();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.txtTarget = new System.Windows.Forms.TextBox();
            this.chkAsync = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.chkMaintainFolderStructure = new System.Windows.Forms.CheckBox();
            this.cmbURL = new System.Windows.Forms.ComboBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.chkQueueAdd = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdTracks)).BeginInit();
            this.mnuAction.SuspendLayout();
            this.mnuCopyFileURL.SuspendLayout();
            this.mnuFindNReplace.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdTracks
            // 
            this.grdTracks.AllowUserToAddRows = false;
            this.grdTracks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTracks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdTracks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.select,
            this.TrackName,
            this.Status,
            this.mp3Path,
            this.targetPath});
            this.grdTracks.Location = new System.Drawing.Point(12, 88);
            this.grdTracks.Name = "grdTracks";
            this.grdTracks.Size = new System.Drawing.Size(720, 615);
            this.grdTracks.TabIndex = 0;
            this.grdTracks.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.grdTracks_RowPostPaint);
            this.grdTracks.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdTracks_CellFormatting);
            this.grdTracks.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdTracks_CellMouseEnter);
            // 
            // select
            // 
            this.select.ContextMenuStrip = this.mnuAction;
            this.select.HeaderText = "select";
            this.select.Name = "select";
            this.select.Width = 20;
            // 
            // mnuAction
            // 
            this.mnuAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.skipDownloadToolStripMenuItem});
            this.mnuAction.Name = "mnuAction";
            this.mnuAction.Size = new System.Drawing.Size(154, 26);
            // 
            // skipDownloadToolStripMenuItem
            // 
            this.skipDownloadToolStripMenuItem.Name = "skipDownloadToolStripMenuItem";
            this.skipDownloadToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
            this.skipDownloadToolStripMenuItem.Text = "Skip Download";
            this.skipDownloadToolStripMenuItem.Click += new System.EventHandler(this.skipDownloadToolStripMenuItem_Click);
            // 
            // TrackName
            // 
            this.TrackName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.TrackName.ContextMenuStrip = this.mnuCopyFileURL;
            this.TrackName.FillWeight = 300F;
            this.TrackName.HeaderText = "Track Name";
            this.TrackName.MinimumWidth = 100;
            this.TrackName.Name = "TrackName";
            this.TrackName.ReadOnly = true;
            // 
            // mnuCopyFileURL
            // 
            this.mnuCopyFileURL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyFileURLToolStripMenuItem});
            this.mnuCopyFileURL.Name = "mnuCopyFileURL";
            this.mnuCopyFileURL.Size = new System.Drawing.Size(148, 26);
            // 
            // copyFileURLToolStripMenuItem
            // 
            this.copyFileURLToolStripMenuItem.Name = "copyFileURLToolStripMenuItem";
            this.copyFileURLToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.copyFileURLToolStripMenuItem.Text = "Copy File URL";
            this.copyFileURLToolStripMenuItem.Click += new System.EventHandler(this.copyFileURLToolStripMenuItem_Click);
            // 
            // Status
            // 
            this.Status.ContextMenuStrip = this.mnuAction;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // mp3Path
            // 
            this.mp3Path.HeaderText = "mp3Path";
            this.mp3Path.Name = "mp3Path";
            this.mp3Path.Visible = false;
            // 
            // targetPath
            // 
            this.targetPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.targetPath.ContextMenuStrip = this.mnuFindNReplace;
            this.targetPath.FillWeight = 200F;
            this.targetPath.HeaderText = "Target Path";
            this.targetPath.Name = "targetPath";
            this.targetPath.Width = 88;
            // 
            // mnuFindNReplace
            // 
            this.mnuFindNReplace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuReplace,
            this.mnuReplaceAll,
            this.copyFileURLToolStripMenuItem1});
            this.mnuFindNReplace.Name = "mnuFindNReplace";
            this.mnuFindNReplace.Size = new System.Drawing.Size(208, 70);
            this.mnuFindNReplace.Text = "Find N Replace";
            // 
            // mnuReplace
            // 
            this.mnuReplace.Name = "mnuReplace";
            this.mnuReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.mnuReplace.Size = new System.Drawing.Size(207, 22);
            this.mnuReplace.Text = "Replace";
            this.mnuReplace.Click += new System.EventHandler(this.mnuReplace_Click);
            // 
            // mnuReplaceAll
            // 
            this.mnuReplaceAll.Name = "mnuReplaceAll";
            this.mnuReplaceAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.H)));
            this.mnuReplaceAll.Size = new System.Drawing.Size(207, 22);
            this.mnuReplaceAll.Text = "Replace All";
            this.mnuReplaceAll.Click += new System.EventHandler(this.mnuReplaceAll_Click);
            // 
            // copyFileURLToolStripMenuItem1
            // 
            this.copyFileURLToolStripMenuItem1.Name = "copyFileURLToolStripMenuItem1";
            this.copyFileURLToolStripMenuItem1.Size = new System.Drawing.Size(207, 22);
            this.copyFileURLToolStripMenuItem1.Text = "Copy File URL";
            this.copyFileURLToolStripMenuItem1.Click += new System.EventHandler(this.copyFileURLToolStripMenuItem_Click);
            // 
            // cmdScan
            // 
            this.cmdScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdScan.Location = new System.Drawing.Point(654, 8);
            this.cmdScan.Name = "cmdScan";
            this.cmdScan.Size = new System.Drawing.Size(88, 23);
            this.cmdScan.TabIndex = 7;
            this.cmdScan.Text = "&Queue";
            this.cmdScan.UseVisualStyleBackColor = true;
            this.cmdScan.Click += new System.EventHandler(this.cmdScan_Click);
            // 
            // cmdDownload
            // 
            this.cmdDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDownload.Location = new System.Drawing.Point(654, 33);
            this.cmdDownload.Name = "cmdDownload";
            this.cmdDownload.Size = new System.Drawing.Size(88, 23);
            this.cmdDownload.TabIndex = 8;
            this.cmdDownload.Text = "D&ownload";
            this.cmdDownload.UseVisualStyleBackColor = true;
            this.cmdDownload.Click += new System.EventHandler(this.cmdDownload_Click);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelectAll.Location = new System.Drawing.Point(654, 59);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Size = new System.Drawing.Size(88, 23);
            this.cmdSelectAll.TabIndex = 9;
            this.cmdSelectAll.Text = "&Select All";
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // txtTarget
            // 
            this.txtTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTarget.Location = new System.Drawing.Point(91, 35);
            this.txtTarget.Name = "txtTarget";
            this.txtTarget.Size = new System.Drawing.Size(474, 20);
            this.txtTarget.TabIndex = 4;
            this.txtTarget.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTarget_KeyDown);
            // 
            // chkAsync
            // 
            this.chkAsync.AutoSize = true;
            this.chkAsync.Checked = true;
            this.chkAsync.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAsync.Location = new System.Drawing.Point(300, 65);
            this.chkAsync.Name = "chkAsync";
            this.chkAsync.Size = new System.Drawing.Size(115, 17);
            this.chkAsync.TabIndex = 8;
            this.chkAsync.Text = "Download Async...";
            this.chkAsync.UseVisualStyleBackColor = true;
            this.chkAsync.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "URL";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Destination";
            // 
            // chkMaintainFolderStructure
            // 
            this.chkMaintainFolderStructure.AutoSize = true;
            this.chkMaintainFolderStructure.Location = new System.Drawing.Point(91, 65);
            this.chkMaintainFolderStructure.Name = "chkMaintainFolderStructure";
            this.chkMaintainFolderStructure.Size = new System.Drawing.Size(144, 17);
            this.chkMaintainFolderStructure.TabIndex = 6;
            this.chkMaintainFolderStructure.Text = "Maintain Folder Structure";
            this.chkMaintainFolderStructure.UseVisualStyleBackColor = true;
            this.chkMaintainFolderStructure.CheckedChanged += new System.EventHandler(this.chkMaintainFolderStructure_CheckedChanged);
            // 
            // cmbURL
            // 
            this.cmbURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbURL.FormattingEnabled = true;
            this.cmbURL.Location = new System.Drawing.Point(91, 8);
            this.cmbURL.Name = "cmbURL";
            this.cmbURL.Size = new System.Drawing.Size(557, 21);
            this.cmbURL.TabIndex = 2;
            this.cmbURL.LostFocus += new System.EventHandler(this.cmbURL_SelectedIndexChanged);
            this.cmbURL.SelectedIndexChanged += new System.EventHandler(this.cmbURL_SelectedIndexChanged);
            this.cmbURL.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtURL_KeyDown);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowse.Location = new System.Drawing.Point(571, 35);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(75, 23);
            this.cmdBrowse.TabIndex = 5;
            this.cmdBrowse.Text = "Browse";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // chkQueueAdd
            // 
            this.chkQueueAdd.AutoSize = true;
            this.chkQueueAdd.Checked = true;
            this.chkQueueAdd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkQueueAdd.Location = new System.Drawing.Point(449, 64);
            this.chkQueueAdd.Name = "chkQueueAdd";
            this.chkQueueAdd.Size = new System.Drawing.Size(200, 17);
            this.chkQueueAdd.TabIndex = 11;
            this.chkQueueAdd.Text = "Queue without clearing existing items";
            this.chkQueueAdd.UseVisualStyleBackColor = true;
            this.chkQueueAdd.CheckedChanged += new System.EventHandler(this.chkQueueAdd_CheckedChanged);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 726);
            this.Controls.Add(this.chkQueueAdd);
            this.Controls.Add(this.cmbURL);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdSelectAll);
            this.Controls.Add(this.chkMaintainFolderStructure);
            this.Controls.Add(this.grdTracks);
            this.Controls.Add(this.chkAsync);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdDownload);
            this.Controls.Add(this.txtTarget);
            this.Controls.Add(this.cmdScan);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Text = "MP3Downloader";
            this.Load += new System.EventHandler(this.frmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdTracks)).EndInit();
            this.mnuAction.ResumeLayout(false);
            this.mnuCopyFileURL.ResumeLayout(false);
            this.mnuFindNReplace.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView grdTracks;
        private System.Windows.Forms.Button cmdScan;
        private System.Windows.Forms.Button cmdDownload;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.TextBox txtTarget;
        private System.Windows.Forms.CheckBox chkAsync;
        private System.Windows.Forms.ContextMenuStrip mnuFindNReplace;
        private System.Windows.Forms.ToolStripMenuItem mnuReplace;
        private System.Windows.Forms.ToolStripMenuItem mnuReplaceAll;
        private System.Windows.Forms.ContextMenuStrip mnuAction;
        private System.Windows.Forms.ToolStripMenuItem skipDownloadToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkMaintainFolderStructure;
        private System.Windows.Forms.ComboBox cmbURL;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.ContextMenuStrip mnuCopyFileURL;
        private System.Windows.Forms.ToolStripMenuItem copyFileURLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyFileURLToolStripMenuItem1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn select;
        private System.Windows.Forms.DataGridViewTextBoxColumn TrackName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn mp3Path;
        private System.Windows.Forms.DataGridViewTextBoxColumn targetPath;
        private System.Windows.Forms.CheckBox chkQueueAdd;
    }
}
