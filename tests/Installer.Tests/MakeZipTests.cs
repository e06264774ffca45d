/*
 * Drives MakeZipForm through FormDriver and checks both the message box captions it raises and the
 * entries of the zip it writes. For each test the constructor builds a source folder holding an
 * app exe, several extra files, seven sqlce dlls under each of x86 and AMD64, and a gate
 * controller folder. It then points the MakeZip ini at the source and output folders. Each test
 * presses controls from onShown and reads back the output.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace WelraRix.Installer.Tests
{
    [Collection("Program folder")]
    public class MakeZipTests
    {
        private readonly ProgramFolder _program;
        private readonly string _source;
        private readonly string _output;

        public MakeZipTests(ProgramFolder program)
        {
            _program = program;
            _source = program.NewFolder("build");
            _output = program.NewFolder("zips");
            foreach (string file in new[] { "WelraRix.App.exe", "notes.xml", "WelraRix.App.pdb", "run.log", "settings.ini", "WelraRix.App.vshost.exe", "setup.bat" })
                File.WriteAllText(Path.Combine(_source, file), file);
            foreach (string folder in new[] { "x86", "AMD64" })
            {
                Directory.CreateDirectory(Path.Combine(_source, folder));
                for (int i = 1; i <= 7; i++)
                    File.WriteAllText(Path.Combine(_source, folder, "sqlce" + i + ".dll"), folder);
            }
            Directory.CreateDirectory(Path.Combine(_source, "WelraRix.GateController"));
            File.WriteAllText(Path.Combine(_source, "WelraRix.GateController", "GateController.exe"), "gate");
            // This ini sits beside the executable, outside the scratch folder. ProgramFolder
            // deletes it at the end only if it did not exist before the tests.
            File.WriteAllLines(program.MakeZipIni, new[] { "[MakeZip]", "SourceDir=" + _source, "OutputDir=" + _output });
        }

        private static void Click(Form form, string button)
        {
            FormDriver.Control<Button>(form, button).PerformClick();
        }

        private string[] ZipEntries(string zipFile)
        {
            // Directory entries are dropped and the names sorted, so the comparison ignores the
            // order in which the zip stores them. Entry names use forward slashes.
            using (ZipFile zip = ZipFile.Read(Path.Combine(_output, zipFile)))
                return zip.Entries.Where(e => !e.IsDirectory).Select(e => e.FileName).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Fourteen names, sqlce1 to sqlce7 under each architecture folder. Callers sort them
        /// before comparing.
        /// </summary>
        private static readonly string[] SqlCeEntries = Enumerable.Range(1, 7).SelectMany(i => new[] { "AMD64/sqlce" + i + ".dll", "x86/sqlce" + i + ".dll" }).ToArray();

        [Fact]
        public void MakesTheReleaseZipOfTheSourceFolderUnderTheGivenVersion()
        {
            // The version 2.1.0 is expected to appear as two-digit parts in the file name:
            // WelraRix.02.01.00.zip.
            var boxes = FormDriver.Run(() => new MakeZipForm("2.1.0"), form => Click(form, "btnMakeZip"));

            Assert.Equal(new[] { "Finished" }, boxes);
            // With the boxes left at their defaults, the xml, pdb, log, ini, vshost and bat files
            // are all expected to be left out.
            var expected = new[] { "WelraRix.App.exe", "WelraRix.GateController/GateController.exe" }.Concat(SqlCeEntries).OrderBy(n => n);
            Assert.Equal(expected, ZipEntries("WelraRix.02.01.00.zip"));
        }

        [Fact]
        public void XmlAndPdbFilesGoInOnlyWhileTheirBoxesAreChecked()
        {
            var boxes = FormDriver.Run(() => new MakeZipForm("2.1.0"), form =>
            {
                FormDriver.Control<CheckBox>(form, "chkIncludeXmlFiles").Checked = true;
                FormDriver.Control<CheckBox>(form, "chkIncludePDBFiles").Checked = true;
                // Unchecking the gate controller box is expected to drop its folder from the zip.
                FormDriver.Control<CheckBox>(form, "chkBoxIncludeGateController").Checked = false;
                Click(form, "btnMakeZip");
            });

            Assert.Equal(new[] { "Finished" }, boxes);
            var expected = new[] { "WelraRix.App.exe", "WelraRix.App.pdb", "notes.xml" }.Concat(SqlCeEntries).OrderBy(n => n);
            Assert.Equal(expected, ZipEntries("WelraRix.02.01.00.zip"));
            // The state of the checkbox is expected to be saved back into the MakeZip ini.
            Assert.Contains("chkIncludeXmlFiles=True", File.ReadAllLines(_program.MakeZipIni));
        }

        [Fact]
        public void NoZipIsMadeWithoutSevenSqlCeFilesOrTheGateController()
        {
            // Six x86 dlls are not enough. The file is put back before the second case, so only
            // the gate controller is missing there.
            File.Delete(Path.Combine(_source, "x86", "sqlce7.dll"));
            Assert.Equal(new[] { "Could Not Create Zip" }, FormDriver.Run(() => new MakeZipForm("2.1.0"), form => Click(form, "btnMakeZip")));

            File.WriteAllText(Path.Combine(_source, "x86", "sqlce7.dll"), "x86");
            Directory.Delete(Path.Combine(_source, "WelraRix.GateController"), true);
            Assert.Equal(new[] { "Could Not Create Zip" }, FormDriver.Run(() => new MakeZipForm("2.1.0"), form => Click(form, "btnMakeZip")));

            // Neither failed attempt may leave a file in the output folder.
            Assert.Empty(Directory.GetFiles(_output));
        }

        [Fact]
        public void AMissingSourceFolderIsReported()
        {
            // SourceDir is pointed at a folder that was never made.
            File.WriteAllLines(_program.MakeZipIni, new[] { "[MakeZip]", "SourceDir=" + Path.Combine(_source, "gone"), "OutputDir=" + _output });

            Assert.Equal(new[] { "No Files Found" }, FormDriver.Run(() => new MakeZipForm("2.1.0"), form => Click(form, "btnMakeZip")));
        }

        [Fact]
        public void WithoutAVersionTheLastZipInTheOutputFolderIsRaisedByOne()
        {
            // These are empty placeholder zips. The newer one, 02.01.00, is expected to have its
            // last part raised by one.
            File.WriteAllText(Path.Combine(_output, "WelraRix.02.00.09.zip"), "");
            File.WriteAllText(Path.Combine(_output, "WelraRix.02.01.00.zip"), "");
            string version = null;

            FormDriver.Run(() => new MakeZipForm(""), form =>
            {
                version = string.Join(".", new[] { "txtMajor", "txtMinor", "txtRevision" }.Select(box => FormDriver.Control<TextBox>(form, box).Text));
                // Closing from onShown ends the run without a message box, and the three text
                // boxes have already been read by then.
                form.Close();
            });

            Assert.Equal("02.01.01", version);
        }
    }
}
