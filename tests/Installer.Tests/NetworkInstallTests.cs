using System;
using System.IO;
using System.Linq;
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

        private string ReleasesFolder(params string[] releases)
        {
            string folder = _program.NewFolder("releases");
            foreach (string release in releases)
                ProgramFolder.MakeRelease(folder, release, "WelraRix.App.exe", "Data/settings.txt", "WelraRix.App.vshost.exe", "Ionic.Zip.dll");
            return folder;
        }

        private void WriteNetworkIni(string folder)
        {
            _program.WriteIbisIni("[Updater]", "UpdatesFromWeb=False", "UpdatesFromPath=True", "UpdateFilePath=" + folder, "ShowConfirmSuccessMessage=False");
        }

        [Fact]
        public void InstallsTheNewestMajorReleaseFromTheNetworkFolder()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.00.00.zip", "WelraRix.01.01.00.zip", "WelraRix.02.00.03.zip"));

            var boxes = FormDriver.Run(() => new InstallerForm());

            Assert.Empty(boxes);
            Assert.Equal("WelraRix.App.exe of WelraRix.01.00.00.zip", File.ReadAllText(Path.Combine(_program.Path, "WelraRix.App.exe")));
            Assert.True(File.Exists(Path.Combine(_program.Path, "Data", "settings.txt")));
            Assert.False(File.Exists(Path.Combine(_program.Path, "WelraRix.App.vshost.exe")));
            Assert.False(File.Exists(Path.Combine(_program.Path, "Ionic.Zip.dll")));
            Assert.True(File.Exists(Path.Combine(_program.Updates, "WelraRix.01.00.00.zip")));
            Assert.Contains("AppVersion=1.0.0", File.ReadAllLines(_program.IbisIni));

            // The shortcuts name the program's folder as it is, not lowercased.
            string target = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "WelraRix.App.exe");
            foreach (string folder in new[] { Path.Combine(_program.Scratch, "Northwind Systems"), _program.Desktop, _program.StartMenu })
                Assert.Equal(target, new ShellShortcut(Path.Combine(folder, "WelraRix.lnk")).Path);
        }

        [Fact]
        public void TakesTheNewestHotfixWhereThereIsNoMajorAndNeverATest()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.01.00.zip", "WelraRix.01.02.00.zip", "WelraRix.01.03.01.zip"));

            Assert.Empty(FormDriver.Run(() => new InstallerForm()));
            Assert.Equal("WelraRix.App.exe of WelraRix.01.02.00.zip", File.ReadAllText(Path.Combine(_program.Path, "WelraRix.App.exe")));

            WriteNetworkIni(ReleasesFolder("WelraRix.01.03.01.zip"));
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
            string folder = ReleasesFolder("WelraRix.01.02.00.zip", "WELRARIX.02.00.00.ZIP", "Other.03.00.00.zip", "WelraRix.04.00.zip", "WelraRix.05.xx.00.zip", "WelraRix.06.00.00.txt");
            WriteNetworkIni(folder);

            var releases = new Helpers.Installer(_program.IbisIni).GetUpdateFileList(true);

            Assert.Equal(new[] { "WelraRix.01.02.00.zip", "WELRARIX.02.00.00.ZIP" }, releases.Select(r => r.FileName));
            Assert.Equal(new FileInfo(Path.Combine(folder, "WelraRix.01.02.00.zip")).Length, releases[0].Size);
            Assert.Equal(UpdaterFileType.Hotfix, releases[0].UpdaterFileType);
            Assert.Equal("1.2.0", releases[0].VersionString);
            Assert.Equal(UpdaterFileType.Test, new UpdaterFileInfo("WelraRix.02.00.03.zip", UpdaterFileSource.File).UpdaterFileType);
            Assert.Throws<Exception>(() => new UpdaterFileInfo("WelraRix.04.00.zip", UpdaterFileSource.File));
        }

        [Fact]
        public void AFailedCopyHandsBackItsErrorText()
        {
            WriteNetworkIni(ReleasesFolder("WelraRix.01.00.00.zip"));
            Directory.CreateDirectory(_program.Updates);
            File.WriteAllText(Path.Combine(_program.Updates, "WelraRix.01.00.00.zip"), "partial");
            var installer = new Helpers.Installer(_program.IbisIni);
            string errorMessage = "";

            Assert.False(installer.GetInstallFile(installer.GetUpdateFileList(true).Single(), true, ref errorMessage));
            Assert.StartsWith("Error copying '" + Path.Combine(_program.Scratch, "releases", "WelraRix.01.00.00.zip") + "'", errorMessage);
        }
    }
}
