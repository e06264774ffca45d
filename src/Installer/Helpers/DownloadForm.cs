/*
 * Downloads a queue of files one at a time from a base URL into a destination folder and shows
 * progress in a dialog. On load it deletes leftover .tmp files that are not locked, then
 * ContinueDownload takes the head of the list and DownloadFile starts an asynchronous download to
 * a .tmp sibling. The completion handler renames that file into place or records an error, removes
 * the entry and calls ContinueDownload again, so the chain ends with DialogResult OK once the list
 * is empty. Closing the form during a download records the current URI and cancels, and the
 * completion handler then stops the chain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace WelraRix.Installer.Helpers
{
    public partial class DownloadForm : Form
    {
        private string mSourceURL = "";
        private string mDestPath = "";
        private List<string> mFileList = new List<string>();
        private List<string> mErrorList = new List<string>();
        /// <summary>
        /// Returns the live list, not a copy: failed downloads appear as "uri - message", and a
        /// download cut off by closing appears as the bare URI.
        /// </summary>
        public List<string> CopyErrors { get { return mErrorList; } }
        /// <summary>
        /// The name being fetched; the completion handler rebuilds the paths from it and removes it
        /// from the queue.
        /// </summary>
        private string mDownloading = "";
        private string mCurrentFileUri = "";
        private WebClient webClient;

        public DownloadForm(string sourceURL, string destPath, List<string> fileList)
        {
            InitializeComponent();
            mSourceURL = sourceURL;
            mDestPath = destPath;
            // The list is kept by reference, so the caller's own list loses each entry as its
            // download finishes.
            mFileList = fileList;
        }

        private void DownloadForm_Load(object sender, EventArgs e)
        {
            // Clears temporary files left by earlier runs; a file that cannot be opened
            // exclusively is skipped rather than deleted.
            foreach (string file in Directory.GetFiles(mDestPath, "*.tmp"))
                if (!FileInUse(file))
                    File.Delete(file);

            ContinueDownload();
        }

        private void ContinueDownload()
        {
            // Each completed download calls back here, so the queue is drained by events rather
            // than by a loop.
            if (mFileList.Count > 0)
                DownloadFile(mFileList[0]);
            else
                this.DialogResult = DialogResult.OK;
        }

        private void DownloadFile(string fileName)
        {
            //individual file download
            string destFilePath = Path.Combine(mDestPath, fileName);
            Uri sourceFileUri = new Uri(Path.Combine(new Uri(mSourceURL).ToString(), fileName));
            // The file is written under a .tmp name and renamed only on success; "app.exe"
            // downloads to "app.tmp".
            string destFilePathTmp = Path.ChangeExtension(destFilePath, "tmp");

            mDownloading = fileName;
            lblCaption.Text = string.Format("Downloading {0}", mDownloading);
            StatusLabel.Text = string.Format("Downloading {0}  starting...", mDownloading);
            ProgressBar.Maximum = 100;
            ProgressBar.Value = 0;
            mCurrentFileUri = sourceFileUri.ToString();
            // A new client is made for each file, and the previous one is disposed first.
            if (webClient != null)
                webClient.Dispose();
            webClient = new WebClient();
            webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
            webClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
            webClient.DownloadFileAsync(sourceFileUri, destFilePathTmp);
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cancelled by closing the form, which has already noted the file.
            if (e.Cancelled)
                return;

            // File.Move throws when the target exists, so any older copy is deleted before the
            // rename.
            if (e.Error == null)
            {
                string destFilePath = Path.Combine(mDestPath, mDownloading);
                string destFilePathTmp = Path.ChangeExtension(destFilePath, "tmp");

                if (File.Exists(destFilePath))
                    File.Delete(destFilePath);
                File.Move(destFilePathTmp, destFilePath);
            }
            else
            {
                // GetBaseException takes the innermost exception, whose message is usually the
                // most specific.
                mErrorList.Add(mCurrentFileUri + " - " + e.Error.GetBaseException().Message);
            }

            //done with this file, get rid of it from the list
            mFileList.Remove(mDownloading);
            ContinueDownload();
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            string receivedMB, totalMB;
            // Example: 5,242,880 bytes gives "5.00".
            receivedMB = (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00");
            totalMB = (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00");
            StatusLabel.Text = string.Format("{0} of {1} MBs. {2} % complete...", receivedMB, totalMB, e.ProgressPercentage);
            ProgressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// An exclusive read-write open is attempted; any exception, including a missing file or
        /// denied access, is treated as "in use".
        /// </summary>
        private bool FileInUse(string filePath)
        {
            try
            {
                using (FileStream inputStream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    inputStream.Close();
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// The URI is recorded before CancelAsync, because the cancelled completion returns early
        /// and records nothing itself.
        /// </summary>
        private void DownloadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (webClient != null)
            {
                if (webClient.IsBusy)
                {
                    mErrorList.Add(mCurrentFileUri);
                    webClient.CancelAsync();
                }
            }
        }
    }
}
