/*
 * Builds a release zip from a build output folder without blocking the window. The form restores
 * its folders from an ini file beside the executable. It proposes a major/minor/revision number,
 * either from the version passed to the constructor or by bumping the highest-named zip already in
 * the output folder. Make Zip saves the settings, forms the name "WelraRix.MM.mm.rr.zip", filters
 * the source files and hands them to a BackgroundWorker. The worker reads further control values
 * through Invoke, validates the folder layout, writes the archive and reports progress per entry.
 * Failures collect in a shared error string that the completion handler shows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelraRix.Base.Classes;
using System.Linq;
using System.Diagnostics;
using System.Net;

namespace WelraRix.Installer
{
    public partial class MakeZipForm : Form
    {
        /// <summary>
        /// Its path is only set in the Load handler, so reads or writes before Load have no file to
        /// use.
        /// </summary>
        private SimpleIniFile _iniFile = new SimpleIniFile();
        /// <summary>
        /// Holds the archive file name the worker writes. CreateZipArchiveWorker sets it from the
        /// boxes just before the worker starts, while FindVersionParts may leave it holding the raw
        /// passed-in version or a derived zip name.
        /// </summary>
        private string _nextVersion = string.Empty;
        private const string _exePrefix = "WelraRix";
        private const string _fileType = "zip";
        /// <summary>
        /// Written by the worker's validation and exception paths and read on completion, so the
        /// Make Zip click clears it before each run.
        /// </summary>
        private string _zipCreationError = "";
        private const string _CE32BitFolderName = "x86";
        private const string _CE64BitFolderName = "AMD64";
        private const string _GateControllerDir = "WelraRix.GateController";
        /// <summary>
        /// Exact number of top-level files each SQL CE folder must contain.
        /// </summary>
        private const int _numCEFiles = 7;

        /// <summary>
        /// Kept so the closing handler can dispose an archive that is still being written.
        /// </summary>
        private Ionic.Zip.ZipFile _zip;
        /// <summary>
        /// Result of the worker, read by the completion handler to choose between the success and
        /// failure messages.
        /// </summary>
        private bool _zipCreated;
        /// <summary>
        /// Number of entries written so far; set to zero before each Save and advanced by the save
        /// progress handler.
        /// </summary>
        private int _progressStep;
        /// <summary>
        /// Version string from the command line; it may be empty.
        /// </summary>
        private string VersionNumberToBuild { get; set; }
        public MakeZipForm(string versionNumberToBuild)
        {
            InitializeComponent();

            VersionNumberToBuild = versionNumberToBuild;
            // The percent label stays hidden until a zip run starts.
            lblProgress.Visible = false;
            bwZipFiles.WorkerReportsProgress = true;
            bwZipFiles.WorkerSupportsCancellation = true;

            // The worker's handlers are attached here, not in the designer code, so each form
            // instance wires them once.
            bwZipFiles.ProgressChanged += new ProgressChangedEventHandler(bwZipFiles_ProgressChanged);
            bwZipFiles.DoWork += new DoWorkEventHandler(bwZipFiles_DoWork);
            bwZipFiles.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwZipFiles_RunWorkerCompleted);
        }

        private void bwZipFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // _zipCreated is false both when validation failed and when CreateZipArchive caught an
            // exception; in both cases _zipCreationError already holds the reasons.
            if(_zipCreated)
            {
                MessageBox.Show(this, "Creation of zip file completed", "Finished",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                // e.Error is only set when DoWork itself throws, for example while reading the
                // output folder; exceptions inside CreateZipArchive are caught there and never
                // reach this point.
                if (e.Error != null)
                    _zipCreationError += e.Error.Message;
                _zipCreationError = "The Zip could not be created for the following reason(s):" + Environment.NewLine + _zipCreationError;

                MessageBox.Show(this, _zipCreationError,
                                                     "Could Not Create Zip", MessageBoxButtons.OK,
                                                     MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs before the form is shown; loading the ini here also triggers the first version scan
        /// of the saved output folder.
        /// </summary>
        private void MakeZipForm_Load(object sender, EventArgs e)
        {
            string location = Path.GetDirectoryName(Application.ExecutablePath);
            _iniFile.IniFilePath = Path.Combine(location, "WelraRixInstaller.ini");
            LoadUiFromIni();
        }

        // ***********************************************
        // **** Browse Directories for zip information ***
        // ***********************************************
        #region Event Handlers
        private void btnSourceBrowseDir_Click(object sender, EventArgs e)
        {
            // The same dialog serves both browse buttons, so the path chosen for one carries over
            // as the start for the other.
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txtSourceDir.Text = folderDialog.SelectedPath;
            }
        }

        private void btnOutputBrowseDir_Click(object sender, EventArgs e)
        {
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                txtOutputDir.Text = folderDialog.SelectedPath;
                // Choosing an output folder derives the proposed version again from the zips
                // already in it.
                FindVersionParts(txtOutputDir.Text);
            }
        }
        #endregion

        // ********************
        // *** Initialisation *
        // ********************
        #region Initialisation
        private void LoadUiFromIni()
        {
            // Only the two folders and the XML checkbox are restored; the pdb and Gate Controller
            // boxes keep their designer defaults.
            txtSourceDir.Text = _iniFile.GetValue("MakeZip", "SourceDir");
            txtOutputDir.Text = _iniFile.GetValue("MakeZip", "OutputDir");
            chkIncludeXmlFiles.Checked = _iniFile.GetValueAsBoolean("MakeZip", "chkIncludeXmlFiles", false);

            FindVersionParts(txtOutputDir.Text);
        }

        private void SaveUiToIni()
        {
            // Called on every Make Zip click before any check, so the folders are stored even when
            // the run then stops.
            _iniFile.SetValue("MakeZip", "SourceDir", txtSourceDir.Text);
            _iniFile.SetValue("MakeZip", "OutputDir", txtOutputDir.Text);

            _iniFile.SetValue("MakeZip", "chkIncludeXmlFiles", chkIncludeXmlFiles.Checked);
        }

        private bool ParseVersionNumber()
        {
            bool gotVersion = false;

            if (!string.IsNullOrWhiteSpace(VersionNumberToBuild))
            {
                string[] versionNum = VersionNumberToBuild.Split('.');
                if (versionNum.Count() >= 3)
                {
                    txtMajor.Text = AddLeadingZero(versionNum[0]);
                    txtMinor.Text = AddLeadingZero(versionNum[1]);
                    txtRevision.Text = AddLeadingZero(versionNum[2]);
                    gotVersion = true;
                }
            }

            return gotVersion;
        }

        /// <summary>
        /// Pads an integer to two digits by prefixing "00" and keeping the last two characters. "7"
        /// becomes "007" and then "07", while "123" becomes "00123" and then "23". Text that is not
        /// an integer comes back unchanged.
        /// </summary>
        private string AddLeadingZero(string number)
        {
            int num = 0;
            if (int.TryParse(number, out num))
            {
                string numToProcess = "00" + num.ToString();
                return numToProcess.Substring(numToProcess.Length - 2);
            }

            return number;
        }
        #endregion

        // ***********************************************
        // ***** Finds the version parts of the zip name *
        // ***********************************************
        private void FindVersionParts(string targetDirectory)
        {
            // GetVersion runs first, while the boxes still hold their earlier values, so it only
            // scans the folder when at least one box is empty.
            string nextCurrentVersion = "";
            if (targetDirectory != null && targetDirectory != string.Empty)
            {
                nextCurrentVersion = GetVersion(targetDirectory);
            }

            // A usable version from the command line wins over anything found on disk; the name
            // found on disk then only appears in the label.
            if (ParseVersionNumber())
            {
                // Here _nextVersion is the bare version, not a file name; CreateZipArchiveWorker
                // replaces it with a full zip name before the worker reads it.
                _nextVersion = VersionNumberToBuild;
                lblVersionNumberFound.Text = "Next version number found from directory: " + nextCurrentVersion;
            }
            else   // Default to using the last directory found
            {
                // This only reports that the constructor got no usable version, meaning an empty
                // one or one with fewer than three parts, even when the folder gives a name.
                lblVersionNumberFound.Text = "No version number passed in.";

                if (targetDirectory != null && targetDirectory != string.Empty)
                {
                    _nextVersion = nextCurrentVersion;
                    string[] sequence = _nextVersion.Split('.');
                    // Derived names look like "WelraRix.01.02.10.zip", which splits into five parts;
                    // parts 1 to 3 are major, minor and revision.
                    if (sequence.Count() == 5)  // because add zip
                    {
                        txtMajor.Text = sequence[1];
                        txtMinor.Text = sequence[2];
                        txtRevision.Text = sequence[3];
                    }
                }
            }
        }

        // ****************************************
        // ******** Create Zip file ***************
        // ****************************************
        #region Make Zip
        private void btnMakeZip_Click(object sender, EventArgs e)
        {
            SaveUiToIni();

            _zipCreationError = "";
            _zipCreated = false;

            // The name is built from the boxes as they are at the moment of the click, so edits
            // made after the folder scan are used.
            string zipFilePath = Path.Combine(txtOutputDir.Text, CreateNextVersionZipName());

            bool proceed = true;
            // Only an existing file with the same name prompts; answering Yes goes ahead with that
            // same name.
            if (File.Exists(zipFilePath))
            {
                string msg = string.Format("The zip file '{0}' already exists.{1}Are you sure you want to re-create it ?", zipFilePath, Environment.NewLine);
                DialogResult result = MessageBox.Show(this, msg, "Already Exists",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    proceed = false;
                }
            }

            if(proceed)
            {
                CreateZipArchiveWorker();
            }
        }

        private int StartCmdWithBatch(string sourceDir, string nameOfBatchFile, string args)
        {
            int iExitCode = -1;
            string fullBatchFileName = Path.Combine(sourceDir, nameOfBatchFile);
            if (!File.Exists(fullBatchFileName))
            {
                MessageBox.Show(this, "The batch file '" + fullBatchFileName + "' could not be found.", "File Not Found",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return iExitCode;
            }

            try
            {
                var myProcess = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = sourceDir,
                        FileName = nameOfBatchFile,
                        Arguments = args,
                        CreateNoWindow = false
                    }
                };
                myProcess.Start();
                myProcess.WaitForExit();

                iExitCode = myProcess.ExitCode;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("An error occurred running the batch file {0}{1}{2}{1}{3}", fullBatchFileName, Environment.NewLine, ex.Message, ex.StackTrace), "Error Running Batch File",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }

            return iExitCode;
        }

        /// <summary>
        /// Empty boxes count as "00", e.g. major "01", minor empty, revision "05" gives
        /// "WelraRix.01.00.05.zip".
        /// </summary>
        private string CreateNextVersionZipName()
        {
            // Build up the next version number based on existing fields.
            string nextVersion = txtMajor.Text != string.Empty ? txtMajor.Text : "00";
            nextVersion += txtMinor.Text != string.Empty ? "." + txtMinor.Text : ".00";
            nextVersion += txtRevision.Text != string.Empty ? "." + txtRevision.Text : ".00";
            nextVersion = _exePrefix + "." + nextVersion + "." + _fileType;
            return nextVersion;
        }

        private void CreateZipArchiveWorker()
        {
            // Checks run in this order: both folders set, worker idle, then at least one file left
            // after filtering. Each failure shows its own message and nothing starts.
            if(txtSourceDir.Text != string.Empty && txtOutputDir.Text != string.Empty)
            {
                if(!bwZipFiles.IsBusy)
                {
                    // The list is built here on the UI thread because GetFilesToZip reads the
                    // checkboxes; the worker receives it as its argument.
                    string[] filenames = GetFilesToZip(txtSourceDir.Text);
                    if(filenames.Count() > 0)
                    {
                        // Refreshed from the boxes so the worker and OKToCreateZip see a full
                        // "....zip" name.
                        _nextVersion = CreateNextVersionZipName();

                        SetProgressBar(filenames.Count());
                        bwZipFiles.RunWorkerAsync(filenames);
                    }
                    else
                    {
                        string msg = string.Format("No files found in '{0}' !", txtSourceDir.Text);
                        MessageBox.Show(this, msg, "No Files Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    string msg = "Zip file creation is busy.";
                    MessageBox.Show(this, msg, "Busy", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                string msg = "Either 'Source Dir' or 'Output Dir' have not been specified.";
                MessageBox.Show(this, msg, "Not Specified", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void bwZipFiles_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the UI thread, so the labels are set directly.
            // UserState is the text built by zip_SaveProgress, or "" for the final 100% report.
            this.lblCurrentlyZipping.Text = e.UserState.ToString();
            this.lblProgress.Text = e.ProgressPercentage.ToString() + "%";
        }

        private void bwZipFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            // The output folder is read through Invoke because DoWork runs on a pool thread. An
            // exception escaping here arrives as e.Error in the completion handler.
            _zipCreated = CreateZipArchive((string[])e.Argument, (string)Invoke(new Func<string>(() => txtOutputDir.Text)));
        }

        #endregion

        // ****************************************
        // **** Get version of existing zip file **
        // **** in the directory ******************
        // ****************************************
        #region get current version
        private string GetVersion(string targetDirectory)
        {
            // Returns a full zip file name, not a bare version. When all three boxes are filled,
            // it uses them without touching the disk, e.g. "01", "02" and "03" give
            // "WelraRix.01.02.03.zip".
            string sDefaultVersion = "00.00.00";
            string targetName = string.Empty;

            try
            {
                targetName = txtMajor.Text != string.Empty ? txtMajor.Text : "XX";
                targetName += txtMinor.Text != string.Empty ? "." + txtMinor.Text : ".XX";
                targetName += txtRevision.Text != string.Empty ? "." + txtRevision.Text : ".XX";

                // "XX" marks an empty box, so any single empty box triggers the folder scan.
                if (targetName.Contains("XX"))
                {
                    var directory = new DirectoryInfo(targetDirectory);
                    // Sorted by name, so the last entry is the highest version only while every
                    // part stays two digits wide; "WelraRix.01.02.100.zip" sorts before
                    // "WelraRix.01.02.99.zip".
                    var zipFiles = (from f in directory.GetFiles("*." + _fileType)
                                  orderby f.Name
                                  select f).ToArray();

                    if (zipFiles.Count() > 0)
                    {
                        string fileName = zipFiles.Last().Name;
                        // If the highest-sorted zip lacks the WelraRix prefix, control falls
                        // through to the default name at the end of the method.
                        if (fileName.StartsWith(_exePrefix) && fileName.EndsWith(_fileType))
                        {
                            string[] sequencedFileName = zipFiles.Last().Name.Split('.');
                            int fileVersion;
                            // Bumps the part before the extension, e.g. "WelraRix.01.02.09.zip"
                            // becomes "WelraRix.01.02.10.zip"; a non-numeric part restarts at "01".
                            int nextVersion = Int32.TryParse(sequencedFileName[sequencedFileName.Length - 2], out fileVersion) ? ++fileVersion : 1;

                            // Values below 10 get their leading zero back, e.g. 4 becomes "04".
                            sequencedFileName[sequencedFileName.Length - 2] = nextVersion < 10 ? "0" + nextVersion : nextVersion.ToString();
                            targetName = string.Join(".", sequencedFileName);
                            return targetName;
                        }
                    }
                    else
                    {
                        // An output folder with no zip files yields "WelraRix.00.00.00.zip".
                        return _exePrefix + "." + sDefaultVersion + "." + _fileType;
                    }
                }
                else
                {
                    return _exePrefix + "." + targetName + "." + _fileType;
                }
            }
            catch
            {
                // Any failure in the scan, such as a folder that does not exist, is shown here,
                // and then the default name is returned.
                MessageBox.Show(this, string.Format("The correct file version could not be determined using '{0}'", targetName), "File Version Not Determined",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return _exePrefix + "." + sDefaultVersion + "." + _fileType;
        }
        #endregion

        // ****************************************
        // ******* Create zip archive *************
        // ****************************************
        #region create zip

        private bool OKToCreateZip(string[] filenames, string targetDirectory, string sourceDir)
        {
            // Runs on the worker thread and reads no controls. It collects every problem rather
            // than stopping at the first, so the user sees all reasons at once. The combined text
            // goes into _zipCreationError only on failure.
            string zipError = "";
            string path = "";

            if (!Directory.Exists(targetDirectory))
            {
                zipError = string.Format("The target directory '{0}' could not be found to create the zip", targetDirectory) + Environment.NewLine;
            }

            // Catches _nextVersion still holding a bare version instead of a zip file name.
            if (!_nextVersion.EndsWith(_fileType))
            {
                zipError += string.Format("Target file name {0} is not valid", _nextVersion) + Environment.NewLine;
            }

            if (filenames.Count() < 1)
            {
                zipError += "There are no files to add to the archive" + Environment.NewLine;
            }

            // Both the x86 and AMD64 subfolders of the source must exist and each hold exactly
            // _numCEFiles files, because they are later added to the archive as whole folders.
            path = Path.Combine(sourceDir, _CE32BitFolderName);
            zipError += CheckCEDirectoryFiles(path, 32);

            path = Path.Combine(sourceDir,  _CE64BitFolderName);
            zipError += CheckCEDirectoryFiles(path, 64);

            if (zipError == "")
            {
                return true;
            }

            _zipCreationError = zipError;
            return false;
        }

        /// <summary>
        /// Counts only top-level files; each engine folder must hold exactly _numCEFiles of them.
        /// bitness only goes into the message.
        /// </summary>
        private string CheckCEDirectoryFiles(string path, int bitness)
        {
            string directoryError = "";
            if(!Directory.Exists(path))
            {
                directoryError = "The SQL CE " + bitness + " Bit directory '" + path + "' does not exist." + Environment.NewLine;
            }
            else
            {
                // Subfolders are not counted, so 7 files plus one subfolder still pass.
                if(Directory.GetFiles(path, "*.*").Length != _numCEFiles)
                {
                    directoryError = "The SQL CE " + bitness + " Bit directory '" + path + "' should have " + _numCEFiles + " in it." + Environment.NewLine;
                }
            }

            return directoryError;
        }

        private bool CreateZipArchive(string[] filenames, string targetDirectory)
        {
            // The worker reads the window's controls on the UI thread.
            string sourceDir = (string)Invoke(new Func<string>(() => txtSourceDir.Text));
            bool includeGateController = (bool)Invoke(new Func<bool>(() => chkBoxIncludeGateController.Checked));

            if(!OKToCreateZip(filenames, targetDirectory, sourceDir))
            {
                return false;
            }

            // AddFile below receives bare file names, which resolve against the current directory.
            // The process-wide current directory is therefore switched to the source folder and
            // restored in finally, even on failure.
            string currentDir = Directory.GetCurrentDirectory();
            try
            {
                Directory.SetCurrentDirectory(sourceDir);

                // Also stored in _zip so closing the form can dispose it in the middle of a save;
                // the using block disposes it in the normal case.
                using (Ionic.Zip.ZipFile zip = _zip = new Ionic.Zip.ZipFile())
                {
                    // -1 turns off DotNetZip's parallel deflate, so entries are compressed one at
                    // a time.
                    zip.ParallelDeflateThreshold = -1;

                    // Each save event becomes a BackgroundWorker progress report.
                    zip.SaveProgress += zip_SaveProgress;

                    foreach (String filename in filenames)
                    {
                        string name = Path.GetFileName(filename);

                        // Add the file to the root of the zip
                        zip.AddFile(name);
                    }

                    // Both SQL CE folders are stored inside the archive under their own names;
                    // OKToCreateZip has already checked that they exist.
                    zip.AddDirectory(Path.Combine(sourceDir, _CE32BitFolderName), _CE32BitFolderName);
                    zip.AddDirectory(Path.Combine(sourceDir, _CE64BitFolderName), _CE64BitFolderName);

                    var gcDirFullPath = Path.Combine(sourceDir, _GateControllerDir);
                    // Four cases arise. If the folder exists and the box is checked, it is added;
                    // if it exists and the box is unchecked, it is skipped. A missing folder with
                    // the box unchecked is fine; a missing folder with the box checked throws, and
                    // the catch below turns that into the error message.
                    if (Directory.Exists(gcDirFullPath))
                    {
                        if (includeGateController)
                            zip.AddDirectory(gcDirFullPath, _GateControllerDir);
                    }
                    else
                    {
                        if (includeGateController)
                            throw new Exception(string.Format("Gate controller dir '{0}' not found.{1}" +
                            "Uncheck 'Include Gate Controller' or create the directory and copy Gate controller code to it", _GateControllerDir, Environment.NewLine));
                    }

                    // The archive comment records the host name and the local time of creation.
                    zip.Comment = string.Format("This zip archive was created by the WelraRix Installer on machine '{0}' at '{1}'", Dns.GetHostName(), DateTime.Now);

                    // Set to zero just before Save so the percentages start from zero on each run.
                    _progressStep = 0;
                    string archiveName = Path.Combine(targetDirectory, _nextVersion);
                    zip.Save(archiveName);
                }

                // A final 100% report with empty text clears the current-entry label.
                bwZipFiles.ReportProgress(100, "");

                return true;
            }
            catch (Exception ex)
            {
                // Keeps the message and the stack trace; the completion handler adds its own
                // header in front.
                _zipCreationError = string.Format("Exception Occurred :{0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
                return false;
            }
            finally
            {
                Directory.SetCurrentDirectory(currentDir);
            }
        }

    /// <summary>
    /// DotNetZip calls this during Save on the worker thread. Each entry is worth 100 divided by
    /// the entry count percent, rounded to two places, and only Saving_AfterWriteEntry advances the
    /// step. With 8 entries, each is worth 12.50, so after the third entry 37.50 is reported as 37.
    /// Other event types repeat the current figure, with their type named in the message.
    /// </summary>
    void zip_SaveProgress(object sender, Ionic.Zip.SaveProgressEventArgs e)
    {
        string currentFile = "";
        if (e.CurrentEntry != null)
        {
            currentFile = e.CurrentEntry.FileName;
        }

        Ionic.Zip.ZipFile zip = (Ionic.Zip.ZipFile)sender;
        // The count includes the entries added by AddDirectory, not just the root files.
        int entriesInZip = zip.Count;

        decimal percent = Math.Round(100 / (decimal)entriesInZip, 2);
        decimal state = 0;

        if(e.EventType == Ionic.Zip.ZipProgressEventType.Saving_AfterWriteEntry)
        {
            state = ++_progressStep * percent;
        }
        else
        {
            state = _progressStep * percent;
        }

        string userMessage = string.Format("{0} of {1} {2} ({3})", _progressStep, entriesInZip, currentFile, e.EventType);
            bwZipFiles.ReportProgress((int)state, userMessage);
        }


        private void SetProgressBar(int entriesInZip)
        {
            lblProgress.Visible = true;
        }

        #endregion

        /// <summary>
        /// Lists only the top-level files of the source folder; subfolders reach the archive
        /// through AddDirectory. A file is kept when its full path matches none of the patterns.
        /// The XML and pdb patterns are added only when their boxes are unchecked. A missing folder
        /// gives an empty array, which the caller reports as no files found.
        /// </summary>
        private string[] GetFilesToZip(string DirectoryToZip)
        {
            List<string> regexStrings = new List<string> { "^*.log$", "^*.ini$", "^*.vshost.*$", "^*.bat$" };
            if (!chkIncludeXmlFiles.Checked)
            {
                regexStrings.Add("^*.xml$");
            }

            if (!chkIncludePDBFiles.Checked)
            {
                regexStrings.Add("^*.pdb$");
            }

            if (!Directory.Exists(DirectoryToZip))
            {
                return new string[0];
            }

            string[] filesFound = Directory.GetFiles(DirectoryToZip).Where(d => regexStrings.All(s => !Regex.IsMatch(d, s))).ToArray();
            return filesFound;
        }

        private void MakeZipForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // tidy up any tmp files
            try
            {
                // Disposes the archive and asks the worker to cancel before the tmp cleanup. Every
                // error in this block is swallowed, so closing the form is never blocked.
                if (_zip != null)
                {
                    _zip.Dispose();
                }
                if(bwZipFiles != null && bwZipFiles.WorkerSupportsCancellation)
                {
                    bwZipFiles.CancelAsync();
                }
                var regexStrings = new List<string> { "^*.tmp$" };
                // Deletes the files in the output folder whose full path matches the tmp pattern.
                // An empty output folder path makes GetFiles throw, and the catch below absorbs
                // it.
                string[] filesFound = Directory.GetFiles(txtOutputDir.Text).Where(d => regexStrings.All(s => Regex.IsMatch(d, s))).ToArray();
                foreach (string filename in filesFound)
                {
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
