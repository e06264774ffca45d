/*
 * Checks SimpleIniFile through the file it leaves on disk: each test reads or writes through the
 * class and then compares the raw lines of the file. The shared ProgramFolder fixture of the
 * collection supplies the folders, and belonging to that collection keeps these tests from running
 * in parallel with the others that touch the program folder.
 */
using System.IO;
using WelraRix.Base.Classes;
using Xunit;

namespace WelraRix.Installer.Tests
{
    [Collection("Program folder")]
    public class IniFileTests
    {
        private readonly ProgramFolder _program;
        private readonly SimpleIniFile _ini;

        public IniFileTests(ProgramFolder program)
        {
            _program = program;
            // A fresh instance is made for each test, and NewFolder deletes any earlier "ini"
            // folder, so each test starts with no settings file.
            _ini = new SimpleIniFile { IniFilePath = Path.Combine(program.NewFolder("ini"), "settings.ini") };
        }

        private string[] Lines()
        {
            return File.ReadAllLines(_ini.IniFilePath);
        }

        [Fact]
        public void TheFirstReadOfAMissingKeyWritesItsDefaultIntoTheFile()
        {
            Assert.Equal("https://updates.example/nx/", _ini.GetValue("Updater", "UpdateWebUrl", "https://updates.example/nx/"));
            Assert.Equal(new[] { "[Updater]", "UpdateWebUrl=https://updates.example/nx/" }, Lines());

            // An empty default writes nothing.
            Assert.Equal("", _ini.GetValue("Updater", "UpdateFilePath", ""));
            Assert.Equal(2, Lines().Length);
        }

        [Fact]
        public void AnIniFileCreatedInTheProgramFolderIsTheOneWritten()
        {
            // The file is deleted first so that CreateIniFileIfNotExists has to make it. The name
            // passed is relative, yet the assertion expects the values in the program folder's
            // ibis.ini.
            File.Delete(_program.IbisIni);
            var ini = new SimpleIniFile();
            string errMsg;

            Assert.True(ini.CreateIniFileIfNotExists("ibis.ini", out errMsg));
            ini.SetValue("Updater", "AppVersion", "1.2.0");

            Assert.Equal(new[] { "[Updater]", "AppVersion=1.2.0" }, File.ReadAllLines(_program.IbisIni));
        }

        [Fact]
        public void GetValueAsBooleanReadsTheFirstLetter()
        {
            // A to C are expected to read true and D to F to read false. Each default is set
            // opposite to the expected answer, so a fallback to the default would fail the
            // assertion.
            File.WriteAllLines(_ini.IniFilePath, new[] { "[Updater]", "A=True", "B=yes", "C=10", "D=False", "E=0", "F=no" });

            Assert.True(_ini.GetValueAsBoolean("Updater", "A", false));
            Assert.True(_ini.GetValueAsBoolean("Updater", "B", false));
            Assert.True(_ini.GetValueAsBoolean("Updater", "C", false));
            Assert.False(_ini.GetValueAsBoolean("Updater", "D", true));
            Assert.False(_ini.GetValueAsBoolean("Updater", "E", true));
            Assert.False(_ini.GetValueAsBoolean("Updater", "F", true));

            // A missing key gives the default, and keeps it in the file.
            Assert.True(_ini.GetValueAsBoolean("Updater", "ShowConfirmSuccessMessage", true));
            Assert.Contains("ShowConfirmSuccessMessage=True", Lines());
        }
    }
}
