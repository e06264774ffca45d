/*
 * Runs InstallerForm against a network folder of release zips and checks what lands in the program
 * folder, the Updates folder, ibis.ini and the shortcuts. Each test writes an ibis.ini that turns
 * off web updates and points UpdateFilePath at a scratch folder of zips built by MakeRelease. Each
 * entry's text names both the entry and its zip, so a test can tell which release was unpacked.
 * Two tests call Helpers.Installer and UpdaterFileInfo directly to check the release list and the
 * copy error.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using WelraRix.Installer.Helpers.Shortcuts;
using Xunit;

namespace WelraRix.Installer.Tests
{
    [Collection("Program folder")]
    public class NetworkInstallTests
    {
        private readonly ProgramFolder _program;

        public NetworkInstallTests(ProgramFolder program)
        {
            _program = program;
        }

        /// <summary>
        /// NewFolder empties "releases" on each call, so a second call within one test replaces the
        /// first set of zips. Each release holds a vshost exe and Ionic.Zip.dll, which the install
        /// is expected to leave out.
        /// </summary>
        private string ReleasesFolder(params string[] releases)
        {
            string folder = _program.NewFolder("releases");
            foreach (string release in releases)
                ProgramFolder.MakeRelease(folder, release, "WelraRix.App.exe", "Data/settings.txt", "WelraRix.App.vshost.exe", "Ionic.Zip.dll");
            return folder;
        }

        private void WriteNetworkIni(string folder, bool showConfirmSuccessMessage = false)
        {
            // The bool is written as True or False.
            _program.WriteIbisIni("[Updater]", "UpdatesFromWeb=False", "UpdatesFromPath=True", "UpdateFilePath=" + folder, "ShowConfirmSuccessMessage=" + showConfirmSuccessMessage);
        }

        [Fact]
        public void InstallsTheNewestMajorReleaseFromTheNetworkFolder()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.00.00.zip", "WelraRix.01.01.00.zip", "WelraRix.02.00.03.zip"));

            // An empty list means that no message box came up and the window closed itself before
            // FormDriver's time limit, which would otherwise add "(timed out)".
            var boxes = FormDriver.Run(() => new InstallerForm());

            Assert.Empty(boxes);
            // The expected pick is 01.00.00, even though 01.01.00 and 02.00.03 are higher. As in
            // the type checks further down, a release like 01.02.00 counts as a Hotfix and
            // 02.00.03 as a Test.
            Assert.Equal("WelraRix.App.exe of WelraRix.01.00.00.zip", File.ReadAllText(Path.Combine(_program.Path, "WelraRix.App.exe")));
            Assert.True(File.Exists(Path.Combine(_program.Path, "Data", "settings.txt")));
            Assert.False(File.Exists(Path.Combine(_program.Path, "WelraRix.App.vshost.exe")));
            Assert.False(File.Exists(Path.Combine(_program.Path, "Ionic.Zip.dll")));
            // The chosen zip is expected to be kept in Updates, and AppVersion written without
            // leading zeros.
            Assert.True(File.Exists(Path.Combine(_program.Updates, "WelraRix.01.00.00.zip")));
            Assert.Contains("AppVersion=1.0.0", File.ReadAllLines(_program.IbisIni));

            // The shortcuts name the program's folder as it is, not lowercased.
            string target = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "WelraRix.App.exe");
            // The three shortcut folders are one in the scratch folder (the current folder), the
            // desktop, and the all-users Start Menu that ProgramFolder set up. Each target is read
            // back through ShellShortcut.
            foreach (string folder in new[] { Path.Combine(_program.Scratch, "Northwind Systems"), _program.Desktop, _program.StartMenu })
                Assert.Equal(target, new ShellShortcut(Path.Combine(folder, "WelraRix.lnk")).Path);
        }

        [Fact]
        public void TheWindowStaysOpenWhileTheReleaseIsUnpackedAndReportsSuccessOverIt()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.00.00.zip"), true);
            bool closedWhileUnpacking = false;

            var boxes = FormDriver.Run(() =>
            {
                var form = new InstallerForm();
                // The worker field is private, so it is reached by reflection. The handler is
                // added before the form is shown, so it sees every progress report.
                var worker = (BackgroundWorker)typeof(InstallerForm).GetField("bwExtractZipFiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                worker.ProgressChanged += (sender, e) =>
                {
                    // The close is expected to be refused while unpacking. The |= keeps a true
                    // result if any report finds the form disposed.
                    form.Close();
                    closedWhileUnpacking |= form.IsDisposed;
                };
                return form;
            });

            Assert.False(closedWhileUnpacking);
            Assert.Equal(new[] { "Install Succeeded" }, boxes);
            Assert.Contains("AppVersion=1.0.0", File.ReadAllLines(_program.IbisIni));
        }

        [Fact]
        public void TakesTheNewestHotfixWhereThereIsNoMajorAndNeverATest()
        {
            // 01.03.01 is higher but is a test release, so the expected pick is 01.02.00.
            WriteNetworkIni(ReleasesFolder("WelraRix.01.01.00.zip", "WelraRix.01.02.00.zip", "WelraRix.01.03.01.zip"));

            Assert.Empty(FormDriver.Run(() => new InstallerForm()));
            Assert.Equal("WelraRix.App.exe of WelraRix.01.02.00.zip", File.ReadAllText(Path.Combine(_program.Path, "WelraRix.App.exe")));

            WriteNetworkIni(ReleasesFolder("WelraRix.01.03.01.zip"));
            // With only a test release present, nothing is offered.
            Assert.Equal(new[] { "No Updates Found" }, FormDriver.Run(() => new InstallerForm()));
        }

        [Fact]
        public void AMissingNetworkFolderIsReported()
        {
            WriteNetworkIni(Path.Combine(_program.Scratch, "no such folder"));

            Assert.Equal(new[] { "Could Not Find Path" }, FormDriver.Run(() => new InstallerForm()));
        }

        [Fact]
        public void OnlyReleaseZipsAreListedWithTheirFiveParts()
        {
            // Only the two names of the form WelraRix.NN.NN.NN.zip, whatever their case, are
            // expected. The others differ in extension, prefix or part count, or contain
            // non-digits.
            string folder = ReleasesFolder("WelraRix.01.02.00.zip", "WELRARIX.02.00.00.ZIP", "WelraRix.03.00.00.zip.bak", "Other.03.00.00.zip", "WelraRix.04.00.zip", "WelraRix.05.xx.00.zip", "WelraRix.06.00.00.txt");
            WriteNetworkIni(folder);

            var releases = new Helpers.Installer(_program.IbisIni).GetUpdateFileList(true);

            Assert.Equal(new[] { "WelraRix.01.02.00.zip", "WELRARIX.02.00.00.ZIP" }, releases.Select(r => r.FileName));
            // Size is expected to be the zip's byte length on disk.
            Assert.Equal(new FileInfo(Path.Combine(folder, "WelraRix.01.02.00.zip")).Length, releases[0].Size);
            Assert.Equal(UpdaterFileType.Hotfix, releases[0].UpdaterFileType);
            Assert.Equal("1.2.0", releases[0].VersionString);
            Assert.Equal(UpdaterFileType.Test, new UpdaterFileInfo("WelraRix.02.00.03.zip", UpdaterFileSource.File).UpdaterFileType);
            // A name with four parts instead of five makes the constructor throw.
            Assert.Throws<Exception>(() => new UpdaterFileInfo("WelraRix.04.00.zip", UpdaterFileSource.File));
        }

        [Fact]
        public void AFailedCopyHandsBackItsErrorText()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.00.00.zip"));
            var installer = new Helpers.Installer(_program.IbisIni);
            UpdaterFileInfo release = installer.GetUpdateFileList(true).Single();
            // The zip is deleted after it was listed, so the copy meets a missing source.
            File.Delete(Path.Combine(_program.Scratch, "releases", "WelraRix.01.00.00.zip"));
            string errorMessage = "";

            Assert.False(installer.GetInstallFile(release, true, ref errorMessage));
            // Only the start of the message is checked: it quotes the full source path.
            Assert.StartsWith("Error copying '" + Path.Combine(_program.Scratch, "releases", "WelraRix.01.00.00.zip") + "'", errorMessage);
        }
    }
}
