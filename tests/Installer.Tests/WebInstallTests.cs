/*
 * Checks web updates against a local UpdateSite serving release zips built by
 * ProgramFolder.MakeRelease. Each test writes an Updater section into the ini that points at the
 * site. It then either runs InstallerForm through FormDriver or calls GetUpdateFileList directly.
 * The checks cover the installed exe, the Updates folder, the ini and the returned messages.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace WelraRix.Installer.Tests
{
    [Collection("Program folder")]
    public class WebInstallTests
    {
        private readonly ProgramFolder _program;

        public WebInstallTests(ProgramFolder program)
        {
            _program = program;
        }

        private void WriteWebIni(string url)
        {
            // Turns on web updates, turns off path updates and sets ShowConfirmSuccessMessage to
            // False.
            _program.WriteIbisIni("[Updater]", "UpdatesFromWeb=True", "UpdatesFromPath=False", "UpdateWebUrl=" + url, "ShowConfirmSuccessMessage=False");
        }

        [Fact]
        public void DownloadsAndInstallsTheNewestMajorReleaseFromTheSite()
        {
            string site = _program.NewFolder("site");
            ProgramFolder.MakeRelease(site, "WelraRix.01.00.00.zip", "WelraRix.App.exe");
            ProgramFolder.MakeRelease(site, "WelraRix.01.01.00.zip", "WelraRix.App.exe");

            using (var updateSite = new UpdateSite(site))
            {
                WriteWebIni(updateSite.Url);

                // An empty result from FormDriver.Run is expected here. The unreachable-site test
                // expects exactly "Could Not Connect".
                Assert.Empty(FormDriver.Run(() => new InstallerForm()));
            }

            // With 01.00.00 and 01.01.00 both on the site, the exe content, the Updates folder and
            // AppVersion all show 01.00.00 as installed. The zip is kept under a lower-case name.
            Assert.Equal("WelraRix.App.exe of WelraRix.01.00.00.zip", File.ReadAllText(Path.Combine(_program.Path, "WelraRix.App.exe")));
            Assert.Equal(new[] { "welrarix.01.00.00.zip" }, Directory.GetFiles(_program.Updates).Select(Path.GetFileName));
            Assert.Contains("AppVersion=1.0.0", File.ReadAllLines(_program.IbisIni));
        }

        [Fact]
        public void OnlyTheListingsReleaseFilesAreReadWithTheirSizeInBytes()
        {
            string site = _program.NewFolder("site");
            // The extra entry makes the zip larger, so the size check compares real bytes.
            // readme.txt checks that files which are not releases are left out.
            string release = ProgramFolder.MakeRelease(site, "WelraRix.02.00.00.zip", "WelraRix.App.exe", "Data/" + new string('x', 2000));
            File.WriteAllText(Path.Combine(site, "readme.txt"), "not a release");

            using (var updateSite = new UpdateSite(site))
            {
                WriteWebIni(updateSite.Url);
                var releases = new Helpers.Installer(_program.IbisIni).GetUpdateFileList(true);

                Assert.Equal(new[] { "welrarix.02.00.00.zip" }, releases.Select(r => r.FileName));
                Assert.Equal(new FileInfo(release).Length, releases[0].Size);
                Assert.Equal(UpdaterFileSource.Web, releases[0].FileSource);
            }
        }

        [Fact]
        public void ASiteThatDoesNotAnswerIsReported()
        {
            // Nothing listens on a fresh FreePort, so the connection fails.
            WriteWebIni("http://127.0.0.1:" + UpdateSite.FreePort() + "/");

            Assert.Equal(new[] { "Could Not Connect" }, FormDriver.Run(() => new InstallerForm()));
        }
    }
}
