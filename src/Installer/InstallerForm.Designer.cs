namespace WelraRix.Installer
{
    partial class InstallerForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerForm));
            this.chkWeb = new System.Windows.Forms.CheckBox();
            this.chkNetwork = new System.Windows.Forms.CheckBox();
            this.txtWeb = new System.Windows.Forms.TextBox();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.btnTryAgain = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnSourceDir = new System.Windows.Forms.Button();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.bwExtractZipFiles = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // chkWeb
            // 
            this.chkWeb.AutoSize = true;
            this.chkWeb.Location = new System.Drawing.Point(13, 44);
            this.chkWeb.Name = "chkWeb";
            this.chkWeb.Size = new System.Drawing.Size(85, 17);
            this.chkWeb.TabIndex = 0;
            this.chkWeb.Text = "Web update";
            this.chkWeb.UseVisualStyleBackColor = true;
            this.chkWeb.CheckedChanged += new System.EventHandler(this.chkWeb_CheckedChanged);
            // 
            // chkNetwork
            // 
            this.chkNetwork.AutoSize = true;
            this.chkNetwork.Location = new System.Drawing.Point(13, 73);
            this.chkNetwork.Name = "chkNetwork";
            this.chkNetwork.Size = new System.Drawing.Size(118, 17);
            this.chkNetwork.TabIndex = 1;
            this.chkNetwork.Text = "Network file update";
            this.chkNetwork.UseVisualStyleBackColor = true;
            this.chkNetwork.CheckedChanged += new System.EventHandler(this.chkNetwork_CheckedChanged);
            // 
            // txtWeb
            // 
            this.txtWeb.Location = new System.Drawing.Point(137, 42);
            this.txtWeb.Name = "txtWeb";
            this.txtWeb.Size = new System.Drawing.Size(260, 20);
            this.txtWeb.TabIndex = 2;
            // 
            // txtFilePath
            // 
            this.txtFilePath.Location = new System.Drawing.Point(137, 71);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(222, 20);
            this.txtFilePath.TabIndex = 3;
            // 
            // btnTryAgain
            // 
            this.btnTryAgain.Location = new System.Drawing.Point(316, 97);
            this.btnTryAgain.Name = "btnTryAgain";
            this.btnTryAgain.Size = new System.Drawing.Size(81, 29);
            this.btnTryAgain.TabIndex = 4;
            this.btnTryAgain.Text = "Try again";
            this.btnTryAgain.UseVisualStyleBackColor = true;
            this.btnTryAgain.Click += new System.EventHandler(this.btnTryAgain_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(134, 23);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(168, 13);
            this.lblCaption.TabIndex = 5;
            this.lblCaption.Text = "Trying to copy and install IBIS files";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(13, 5);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(384, 15);
            this.progressBar.TabIndex = 6;
            // 
            // btnSourceDir
            // 
            this.btnSourceDir.Location = new System.Drawing.Point(365, 71);
            this.btnSourceDir.Name = "btnSourceDir";
            this.btnSourceDir.Size = new System.Drawing.Size(31, 20);
            this.btnSourceDir.TabIndex = 8;
            this.btnSourceDir.Text = "...";
            this.btnSourceDir.UseVisualStyleBackColor = true;
            this.btnSourceDir.Click += new System.EventHandler(this.btnSourceDir_Click);
            // 
            // bwExtractZipFiles
            // 
            this.bwExtractZipFiles.WorkerReportsProgress = true;
            this.bwExtractZipFiles.WorkerSupportsCancellation = true;
            // 
            // InstallerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(408, 134);
            this.Controls.Add(this.btnSourceDir);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.btnTryAgain);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.txtWeb);
            this.Controls.Add(this.chkNetwork);
            this.Controls.Add(this.chkWeb);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InstallerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WelraRix installer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstallerForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkWeb;
        private System.Windows.Forms.CheckBox chkNetwork;
        private System.Windows.Forms.TextBox txtWeb;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.Button btnTryAgain;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnSourceDir;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.ComponentModel.BackgroundWorker bwExtractZipFiles;
    }
}
