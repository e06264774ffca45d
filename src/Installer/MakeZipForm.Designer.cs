namespace WelraRix.Installer
{
    partial class MakeZipForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakeZipForm));
            this.txtMajor = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMinor = new System.Windows.Forms.TextBox();
            this.txtRevision = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSourceDir = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtOutputDir = new System.Windows.Forms.TextBox();
            this.btnMakeZip = new System.Windows.Forms.Button();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.btnSourceBrowseDir = new System.Windows.Forms.Button();
            this.btnOutputBrowseDir = new System.Windows.Forms.Button();
            this.chkIncludeXmlFiles = new System.Windows.Forms.CheckBox();
            this.bwZipFiles = new System.ComponentModel.BackgroundWorker();
            this.lblProgress = new System.Windows.Forms.Label();
            this.chkIncludePDBFiles = new System.Windows.Forms.CheckBox();
            this.lblCurrentlyZipping = new System.Windows.Forms.Label();
            this.chkBoxIncludeGateController = new System.Windows.Forms.CheckBox();
            this.lblVersionNumberFound = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtMajor
            // 
            this.txtMajor.Location = new System.Drawing.Point(97, 160);
            this.txtMajor.Name = "txtMajor";
            this.txtMajor.Size = new System.Drawing.Size(50, 20);
            this.txtMajor.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-1, 163);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Version number";
            // 
            // txtMinor
            // 
            this.txtMinor.Location = new System.Drawing.Point(153, 160);
            this.txtMinor.Name = "txtMinor";
            this.txtMinor.Size = new System.Drawing.Size(50, 20);
            this.txtMinor.TabIndex = 4;
            // 
            // txtRevision
            // 
            this.txtRevision.Location = new System.Drawing.Point(209, 160);
            this.txtRevision.Name = "txtRevision";
            this.txtRevision.Size = new System.Drawing.Size(50, 20);
            this.txtRevision.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Source dir";
            // 
            // txtSourceDir
            // 
            this.txtSourceDir.Location = new System.Drawing.Point(98, 12);
            this.txtSourceDir.Name = "txtSourceDir";
            this.txtSourceDir.Size = new System.Drawing.Size(270, 20);
            this.txtSourceDir.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Output dir";
            // 
            // txtOutputDir
            // 
            this.txtOutputDir.Location = new System.Drawing.Point(98, 38);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.Size = new System.Drawing.Size(270, 20);
            this.txtOutputDir.TabIndex = 8;
            // 
            // btnMakeZip
            // 
            this.btnMakeZip.Location = new System.Drawing.Point(315, 160);
            this.btnMakeZip.Name = "btnMakeZip";
            this.btnMakeZip.Size = new System.Drawing.Size(83, 29);
            this.btnMakeZip.TabIndex = 10;
            this.btnMakeZip.Text = "Make Zip file";
            this.btnMakeZip.UseVisualStyleBackColor = true;
            this.btnMakeZip.Click += new System.EventHandler(this.btnMakeZip_Click);
            // 
            // btnSourceBrowseDir
            // 
            this.btnSourceBrowseDir.Location = new System.Drawing.Point(374, 13);
            this.btnSourceBrowseDir.Name = "btnSourceBrowseDir";
            this.btnSourceBrowseDir.Size = new System.Drawing.Size(25, 19);
            this.btnSourceBrowseDir.TabIndex = 11;
            this.btnSourceBrowseDir.Text = "...";
            this.btnSourceBrowseDir.UseVisualStyleBackColor = true;
            this.btnSourceBrowseDir.Click += new System.EventHandler(this.btnSourceBrowseDir_Click);
            // 
            // btnOutputBrowseDir
            // 
            this.btnOutputBrowseDir.Location = new System.Drawing.Point(374, 38);
            this.btnOutputBrowseDir.Name = "btnOutputBrowseDir";
            this.btnOutputBrowseDir.Size = new System.Drawing.Size(25, 19);
            this.btnOutputBrowseDir.TabIndex = 12;
            this.btnOutputBrowseDir.Text = "...";
            this.btnOutputBrowseDir.UseVisualStyleBackColor = true;
            this.btnOutputBrowseDir.Click += new System.EventHandler(this.btnOutputBrowseDir_Click);
            // 
            // chkIncludeXmlFiles
            // 
            this.chkIncludeXmlFiles.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeXmlFiles.Location = new System.Drawing.Point(12, 64);
            this.chkIncludeXmlFiles.Name = "chkIncludeXmlFiles";
            this.chkIncludeXmlFiles.Size = new System.Drawing.Size(108, 25);
            this.chkIncludeXmlFiles.TabIndex = 13;
            this.chkIncludeXmlFiles.Text = "Include XML files";
            this.chkIncludeXmlFiles.UseVisualStyleBackColor = true;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new System.Drawing.Point(181, 92);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(34, 20);
            this.lblProgress.TabIndex = 15;
            this.lblProgress.Text = "0%";
            // 
            // chkIncludePDBFiles
            // 
            this.chkIncludePDBFiles.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludePDBFiles.Location = new System.Drawing.Point(136, 64);
            this.chkIncludePDBFiles.Name = "chkIncludePDBFiles";
            this.chkIncludePDBFiles.Size = new System.Drawing.Size(103, 25);
            this.chkIncludePDBFiles.TabIndex = 16;
            this.chkIncludePDBFiles.Text = "Include pdb files";
            this.chkIncludePDBFiles.UseVisualStyleBackColor = true;
            // 
            // lblCurrentlyZipping
            // 
            this.lblCurrentlyZipping.Location = new System.Drawing.Point(9, 121);
            this.lblCurrentlyZipping.Name = "lblCurrentlyZipping";
            this.lblCurrentlyZipping.Size = new System.Drawing.Size(387, 24);
            this.lblCurrentlyZipping.TabIndex = 18;
            // 
            // chkBoxIncludeGateController
            // 
            this.chkBoxIncludeGateController.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBoxIncludeGateController.Checked = true;
            this.chkBoxIncludeGateController.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBoxIncludeGateController.Location = new System.Drawing.Point(245, 63);
            this.chkBoxIncludeGateController.Name = "chkBoxIncludeGateController";
            this.chkBoxIncludeGateController.Size = new System.Drawing.Size(134, 25);
            this.chkBoxIncludeGateController.TabIndex = 19;
            this.chkBoxIncludeGateController.Text = "Include Gate Controller";
            this.chkBoxIncludeGateController.UseVisualStyleBackColor = true;
            // 
            // lblVersionNumberFound
            // 
            this.lblVersionNumberFound.AutoSize = true;
            this.lblVersionNumberFound.Location = new System.Drawing.Point(9, 194);
            this.lblVersionNumberFound.Name = "lblVersionNumberFound";
            this.lblVersionNumberFound.Size = new System.Drawing.Size(119, 13);
            this.lblVersionNumberFound.TabIndex = 20;
            this.lblVersionNumberFound.Text = "lblVersionNumberFound";
            // 
            // MakeZipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 216);
            this.Controls.Add(this.lblVersionNumberFound);
            this.Controls.Add(this.chkBoxIncludeGateController);
            this.Controls.Add(this.lblCurrentlyZipping);
            this.Controls.Add(this.chkIncludePDBFiles);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.chkIncludeXmlFiles);
            this.Controls.Add(this.btnOutputBrowseDir);
            this.Controls.Add(this.btnSourceBrowseDir);
            this.Controls.Add(this.btnMakeZip);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtOutputDir);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSourceDir);
            this.Controls.Add(this.txtRevision);
            this.Controls.Add(this.txtMinor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtMajor);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MakeZipForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Make a new zip release file";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MakeZipForm_FormClosing);
            this.Load += new System.EventHandler(this.MakeZipForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox txtMajor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMinor;
        private System.Windows.Forms.TextBox txtRevision;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSourceDir;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtOutputDir;
        private System.Windows.Forms.Button btnMakeZip;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Button btnSourceBrowseDir;
        private System.Windows.Forms.Button btnOutputBrowseDir;
        private System.Windows.Forms.CheckBox chkIncludeXmlFiles;
        private System.ComponentModel.BackgroundWorker bwZipFiles;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.CheckBox chkIncludePDBFiles;
        private System.Windows.Forms.Label lblCurrentlyZipping;
        private System.Windows.Forms.CheckBox chkBoxIncludeGateController;
        private System.Windows.Forms.Label lblVersionNumberFound;
    }
}
