/*
 * Installs the newest Major package from the update repository, falling back to the newest Hotfix,
 * by getting its zip into the updates folder and extracting it over the application folder. On
 * first activation the form loads the stored update settings and shows a wait dialog; only a No
 * result goes on to check the chosen source (web address or network folder) and start the install.
 * Preparation runs on the UI thread and the extraction runs on a BackgroundWorker, which reports
 * one progress step per extracted entry. While either stage runs, _cancelCloseEvent blocks closing
 * the form. After a successful extraction, shortcuts are saved, an optional success message is
 * shown, and the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using WelraRix.Definitions.Constants;
using WelraRix.Installer.Helpers;
using WelraRix.Linked;

namespace WelraRix.Installer
{
    public partial class InstallerForm : Form
    {
        /// <summary>
        /// Chosen in TryInstallAppAsync on the UI thread and read again by TryInstallApp on the
        /// worker thread, so it must be set before the worker starts.
        /// </summary>
        private UpdaterFileInfo _fileInfo;
        private Helpers.Installer _installerHelper = new Helpers.Installer();
        /// <summary>
        /// Limits the startup sequence in InstallerForm_Activated to the first activation; later
        /// activations do nothing.
        /// </summary>
        private bool _isFirstTime = true;
        private string _appPath = string.Empty;
        private string _updatesPath = string.Empty;
        /// <summary>
        /// Count of entries started in the current extraction; reset in ExtractZipArchive and used
        /// to compute the reported percentage.
        /// </summary>
        private int _progressStep;
        /// <summary>
        /// Read by InstallerForm_FormClosing to refuse closing while an install is being prepared
        /// or extracted.
        /// </summary>
        private bool _cancelCloseEvent;

        private bool IsNxS { get; set; }

        public InstallerForm()
        {
            InitializeComponent();
            
            IsNxS = true;
            Activated += InstallerForm_Activated;
            bwExtractZipFiles.DoWork += bwExtractZipFiles_DoWork;
            bwExtractZipFiles.RunWorkerCompleted += bwExtractZipFiles_RunWorkerCompleted;
            bwExtractZipFiles.ProgressChanged += bwExtractZipFiles_ProgressChanged;

            // Lowercased folder of the running executable; files are extracted into it, and
            // leftover temporary files are removed from it.
            _appPath = Path.GetDirectoryName(Application.ExecutablePath).ToLower();
            _updatesPath = Path.Combine(_appPath, Constants.UpdatesDir);

            TopMost = true;
        }

        private void bwExtractZipFiles_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the zip event passed by zip_ExtractProgress; this handler runs on
            // the UI thread, so it can update the controls directly.
            ExtractProgressEventArgs progressEventArgs = (ExtractProgressEventArgs)e.UserState;
            
            lblCaption.Text = progressEventArgs.CurrentEntry.FileName;
            // Advances by Step, which SetProgressBar sets to 1, once per entry reported.
            progressBar.PerformStep();
            progressBar.Text = e.ProgressPercentage.ToString() + @"%";
        }

        private void bwExtractZipFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing is allowed again whatever the outcome; on an error the form stays open so
            // the user can change settings and use Try again.
            _cancelCloseEvent = false;

            if (e.Error != null)
            {
                MessageBox.Show(this, @"An exception occurred extracting from the zip file: " + e.Error, @"Problem Unzipping",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                
                return;
            }

            // Result is set only when TryInstallApp succeeds, so a failed install leaves the form
            // open.
            if (!e.Cancelled && e.Result != null)
                Close();
        }

        private void bwExtractZipFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            if (TryInstallApp())
            {
                // Invoke waits for the UI thread, so shortcuts are saved and any success message
                // is dismissed before Result is set and the completed handler closes the form.
                Invoke(new Action(WrapUpAndClose));
                e.Result = true;
            }
        }

        private void InstallerForm_Activated(object sender, EventArgs e)
        {
            if (_isFirstTime)
            {
                _isFirstTime = false;
                _installerHelper.FindIbisIniFile();
                ReadIniFileToUi();
                WaitDialog waitDialog = new WaitDialog {TopMost = true};
                // The wait dialog's answer is stored in the form's own DialogResult; only No
                // continues to the settings check and install.
                DialogResult = waitDialog.ShowDialog();
                if (DialogResult == DialogResult.No && CheckUpdateSettings()) TryInstallAppAsync();
            }
        }

        private bool CheckUpdateSettings()
        {
            // When Web update is not checked, the network folder is checked, including when
            // neither box is checked.
            return chkWeb.Checked ? CheckInternetStatus() : CheckNetworkFileUpdate();
        }

        private bool CheckNetworkFileUpdate()
        {
            bool retVal = true;

            Cursor.Current = Cursors.WaitCursor;
            // Directory.Exists also returns false when the folder exists but cannot be accessed,
            // which is why the message mentions permissions.
            if (Directory.Exists(txtFilePath.Text) == false)
            {
                retVal = false;
                string message = string.Format("The network file path '{0}' does not exist or you do not have required permissions.{1}Please check your settings.", txtFilePath.Text, Environment.NewLine);
                MessageBox.Show(this, message, @"Could Not Find Path", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;

            return retVal;
        }

        private bool CheckInternetStatus()
        {
            Cursor.Current = Cursors.WaitCursor;
            bool retVal = true;
            string errorMessage = "";
            try
            {
                CheckInternetConnection checker = new CheckInternetConnection();
                if (checker.WebRequestCheck(txtWeb.Text, out errorMessage) == false)
                    retVal = false;
            }
            catch (Exception ex)
            {
                // The innermost exception is used so the message shows the underlying cause rather
                // than a wrapper.
                errorMessage = ex.GetBaseException().Message;
                retVal = false;
            }
            if (retVal == false)
            {
                string message = string.Format("A connection could not be made to the site '{0}'.{1}The following error was returned:{1}{2}", txtWeb.Text, Environment.NewLine, errorMessage);
                MessageBox.Show(this, message, @"Could Not Connect", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor.Current = Cursors.Default;

            return retVal;
        }

        private void TryInstallAppAsync()
        {
            // A preparation already in progress, or a running extraction, makes a second request
            // (for example from Try again) return without doing anything.
            if (_cancelCloseEvent)
                return;

            if (bwExtractZipFiles.IsBusy)
                return;

            try
            {
                // Blocks closing while the package is chosen, fetched and listed on the UI thread.
                _cancelCloseEvent = true;
                
                _fileInfo = GetLatestVersionForInstall(IsNxS);
                if (_fileInfo != null)
                {
                    string zipFilePath = Path.Combine(_updatesPath, _fileInfo.FileName);
                    string retErrorMessage = "";
                    if (_installerHelper.GetInstallFile(_fileInfo, IsNxS, ref retErrorMessage))
                    {
                        // A null list means reading the zip failed and the error has been shown;
                        // the finally block still releases the close lock.
                        List<string> filesInZip = FilesInZipArchive(zipFilePath);
                        if (filesInZip == null)
                            return;
                        // The maximum is the number of entries in the zip, including entries the
                        // selection criteria later skip.
                        SetProgressBar(filesInZip.Count);
                        // Uses only each entry's file name, so leftovers are removed from the
                        // application folder itself and not from subfolders.
                        RemoveTmpFiles(filesInZip);
                        bwExtractZipFiles.RunWorkerAsync();
                    }
                    else
                        MessageBox.Show(this, retErrorMessage, @"An Error Has Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Closing stays blocked only if the worker actually started; on any early return
                // or error it is allowed again.
                _cancelCloseEvent = bwExtractZipFiles.IsBusy;
            }
        }

        private bool TryInstallApp()
        {
            string retErrorMessage = "";
            // Runs on the worker thread and gets the install file again before unpacking; on
            // failure the message is shown through Invoke on the UI thread.
            if (_installerHelper.GetInstallFile(_fileInfo, IsNxS, ref retErrorMessage))
            {
                UnpackInstall(_fileInfo);
                // Stored so WrapUpAndClose can show the installed version.
                _installerHelper.AppVersion = _fileInfo.VersionString;
                return true;
            }

            Invoke(new Action(() => MessageBox.Show(this, retErrorMessage, @"An Error Has Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error)));
            return false;
        }


        private void ReadIniFileToUi()
        {
            chkWeb.Checked = _installerHelper.UpdatesFromWeb;
            chkNetwork.Checked = _installerHelper.UpdatesFromPath;
            // If the stored settings select neither source, network file update is the default.
            if (chkWeb.Checked == false && chkNetwork.Checked == false)
                chkNetwork.Checked = true;

            txtWeb.Text = _installerHelper.ResolveDownloadURL(IsNxS);
            txtFilePath.Text = _installerHelper.UpdateFilePath;
        }

        private void UpdateInifileFromUi()
        {
            // Copies the edited settings into the helper so the retry uses what the user typed.
            _installerHelper.UpdatesFromWeb = chkWeb.Checked;
            _installerHelper.UpdateWebUrl = txtWeb.Text;
            _installerHelper.UpdatesFromPath = chkNetwork.Checked;
            _installerHelper.UpdateFilePath = txtFilePath.Text;
        }

        private UpdaterFileInfo GetLatestVersionForInstall(bool isNxS)
        {
            UpdaterFileInfo retVal;

            List<UpdaterFileInfo> updatesInRepo = _installerHelper.GetUpdateFileList(isNxS);
            // OrderBy followed by LastOrDefault picks the entry with the highest VersionNumber, or
            // null if there are no Major entries.
            retVal = updatesInRepo.Where(p => p.UpdaterFileType == UpdaterFileType.Major)
                .OrderBy(p => p.VersionNumber)
                .LastOrDefault();

            if (retVal == null)
            {
                // Hotfix packages are considered only when the repository has no Major package.
                retVal = updatesInRepo.Where(p => p.UpdaterFileType == UpdaterFileType.Hotfix)
                    .OrderBy(p => p.VersionNumber)
                    .LastOrDefault();
            }

            if (retVal == null)
            {
                MessageBox.Show(this, @"No Major or Hotfix updates could be be found." + Environment.NewLine + 
                                      @"Please check your update settings", @"No Updates Found",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }

            return retVal;
        }

        private void UnpackInstall(UpdaterFileInfo fileInfo)
        {
            // Entries with these names are skipped during extraction and keep the copies already
            // in the application folder.
            List<string> fileExceptions = new List<string>
            {
                "WelraRix.App.vshost.exe",
                "Ionic.Zip.dll"
            };

            string zipFilePath = Path.Combine(_updatesPath, fileInfo.FileName);
            ExtractZipArchive(zipFilePath, _appPath, fileExceptions);
        }


        private void ExtractZipArchive(string zipFilename, string destPath, List<string> fileExceptions)
        {
            string fileSelectionCriteria = GetSelectionCriteria(fileExceptions);

            ReadOptions options = new ReadOptions();
            _progressStep = 0;
            using (ZipFile zip = ZipFile.Read(zipFilename, options))
            {
                zip.ExtractProgress += zip_ExtractProgress;
                // Keeps the zip's folder structure under destPath, and existing files are
                // overwritten without prompting.
                zip.FlattenFoldersOnExtract = false;
                zip.ExtractSelectedEntries(fileSelectionCriteria, null, destPath, ExtractExistingFileAction.OverwriteSilently);
                // Detached before the archive is disposed so the handler does not stay attached.
                zip.ExtractProgress -= zip_ExtractProgress;
            }
        }

        private List<string> FilesInZipArchive(string zipFilename)
        {
            List<string> retVal = null;

            try
            {
                ReadOptions options = new ReadOptions();

                using (ZipFile zip = ZipFile.Read(zipFilename, options))
                {
                    retVal = zip.EntryFileNames.ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, @"An error occurred reading the zip file: " + ex, @"Problem Reading Zip",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return retVal;
        }

        private void RemoveTmpFiles(List<string> filesToCopy)
        {
            foreach (string file in filesToCopy)
            {
                string fileName = Path.GetFileName(file);

                string tmpFileInApp = Path.Combine(_appPath, fileName + ".tmp");
                if (File.Exists(tmpFileInApp))
                    File.Delete(tmpFileInApp);

                string pendingOverwriteFileInApp = Path.Combine(_appPath, fileName + ".PendingOverwrite");
                if (File.Exists(pendingOverwriteFileInApp))
                    File.Delete(pendingOverwriteFileInApp);
            }
        }

        /// <summary>
        /// Builds a DotNetZip selection expression; for the two exceptions in UnpackInstall it
        /// gives "name != WelraRix.App.vshost.exe AND name != Ionic.Zip.dll", and a null or empty
        /// list gives null.
        /// </summary>
        private string GetSelectionCriteria(List<string> fileExceptions)
        {
            string retVal = null;

            if (fileExceptions != null && fileExceptions.Count > 0)
            {
                foreach (string s in fileExceptions)
                {
                    if (retVal != null)
                        retVal += " AND ";

                    retVal += "name != " + s;
                }
            }

            return retVal;
        }

        private void zip_ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            if (e.EventType == ZipProgressEventType.Extracting_BeforeExtractEntry)
            {
                // Percent per entry, rounded to two places; with Maximum 3 it is 33.33, so the
                // three entries report 33, 66 and 99 after the cast drops the fraction.
                decimal fraction = Math.Round(new decimal(100) / new decimal(progressBar.Maximum), 2);
                decimal percentComplete = (++_progressStep) * fraction;

                // Raised on the worker thread; ReportProgress works because the designer enables
                // WorkerReportsProgress, and the UI update happens in
                // bwExtractZipFiles_ProgressChanged.
                bwExtractZipFiles.ReportProgress((int) percentComplete, e);
            }
        }

        private void SetProgressBar(int entriesInZip)
        {
            // Value is reset before Maximum changes, so it never sits above the new maximum.
            progressBar.Value = 0;
            progressBar.Maximum = entriesInZip;
            progressBar.Minimum = 0;
            progressBar.Step = 1;
        }

        #region Button Events

        private void btnTryAgain_Click(object sender, EventArgs e)
        {
            // The edited settings are copied into the helper before they are checked, so the check
            // and install use the current UI values.
            UpdateInifileFromUi();
            if (CheckUpdateSettings())
                TryInstallAppAsync();
        }

        private void WrapUpAndClose()
        {
            AddShortcuts();

            // AppVersion was set by TryInstallApp just before this runs on the UI thread.
            if (_installerHelper.ShowConfirmSuccessMessage)
                MessageBox.Show(this, @"WelraRix was successfully installed." + Environment.NewLine +
                                      @"Version: " + _installerHelper.AppVersion, @"Install Succeeded",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
        }

        private void AddShortcuts()
        {
            IbisShortcuts shortcuts = new IbisShortcuts();

            // Unlike _appPath, this folder name is not lowercased.
            string assemblyFileLocation = Path.GetDirectoryName(Application.ExecutablePath);
            var requiredLinks = shortcuts.RequiredLinks(assemblyFileLocation);

            foreach (var link in requiredLinks)
            {
                link.Save();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            AddShortcuts();
        }

        private void btnSourceDir_Click(object sender, EventArgs e)
        {
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txtFilePath.Text = folderDialog.SelectedPath;
            }
        }

        private void chkWeb_CheckedChanged(object sender, EventArgs e)
        {
            // This handler and chkNetwork_CheckedChanged keep the two sources exclusive: checking
            // one clears the other, but both may still be left unchecked.
            if (chkWeb.Checked && chkNetwork.Checked)
                chkNetwork.Checked = false;
        }

        private void chkNetwork_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNetwork.Checked && chkWeb.Checked)
                chkWeb.Checked = false;
        }
        #endregion

        private void InstallerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels user and programmatic closes alike while an install is being prepared or
            // extracted.
            e.Cancel = _cancelCloseEvent;
        }
    }
}
