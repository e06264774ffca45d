using System;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace WelraRix.Installer.Tests
{
    /// <summary>
    /// The installer's folder under the tests: the test host's folder, lowercased as InstallerForm
    /// and SimpleIniFile lowercase it. It is made where it is missing and removed again afterwards.
    /// Also gives the shortcut step its own ALLUSERSPROFILE (Start Menu), a Desktop folder (Mono
    /// reads HOME once, so it is the user's own, made where it is missing), and a scratch folder
    /// as the current folder.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        private readonly bool _created;
        private readonly bool _desktopCreated;
        private readonly bool _makeZipIniExisted;
        private readonly string _oldCurrentDirectory = Environment.CurrentDirectory;

        public ProgramFolder()
        {
            Path = System.IO.Path.GetDirectoryName(Application.ExecutablePath).ToLower();
            _created = !Directory.Exists(Path);
            Directory.CreateDirectory(Path);

            Scratch = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "welrarix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Scratch);
            _desktopCreated = !Directory.Exists(Desktop);
            Directory.CreateDirectory(Desktop);
            Environment.SetEnvironmentVariable("ALLUSERSPROFILE", System.IO.Path.Combine(Scratch, "allusers"));
            Directory.CreateDirectory(StartMenu);
            Environment.CurrentDirectory = Scratch;
            _makeZipIniExisted = File.Exists(MakeZipIni);
        }

        public string Path { get; private set; }

        public string Scratch { get; private set; }

        public string IbisIni { get { return System.IO.Path.Combine(Path, "ibis.ini"); } }

        /// <summary>The zip window's settings, beside the program as it is (not lowercased).</summary>
        public string MakeZipIni { get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "WelraRixInstaller.ini"); } }

        public string Updates { get { return System.IO.Path.Combine(Path, "Updates"); } }

        public string Desktop { get { return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); } }

        public string StartMenu { get { return System.IO.Path.Combine(Scratch, "allusers", "Microsoft", "Windows", "Start Menu"); } }

        /// <summary>A fresh folder in the scratch folder.</summary>
        public string NewFolder(string name)
        {
            string folder = System.IO.Path.Combine(Scratch, name);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Starts each test with a new ibis.ini of these lines, and no Updates folder.</summary>
        public void WriteIbisIni(params string[] lines)
        {
            if (Directory.Exists(Updates))
                Directory.Delete(Updates, true);
            File.WriteAllLines(IbisIni, lines);
        }

        /// <summary>A release zip holding the given entries, each with its own name as its text.</summary>
        public static string MakeRelease(string folder, string fileName, params string[] entries)
        {
            string zipFile = System.IO.Path.Combine(folder, fileName);
            using (ZipFile zip = new ZipFile())
            {
                foreach (string entry in entries)
                    zip.AddEntry(entry, entry + " of " + fileName);
                zip.Save(zipFile);
            }
            return zipFile;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldCurrentDirectory;
            if (_created)
                Directory.Delete(Path, true);
            else
            {
                File.Delete(IbisIni);
                if (Directory.Exists(Updates))
                    Directory.Delete(Updates, true);
            }
            Directory.Delete(Scratch, true);
            if (!_makeZipIniExisted)
                File.Delete(MakeZipIni);
            if (_desktopCreated)
                Directory.Delete(Desktop, true);
            else
                File.Delete(System.IO.Path.Combine(Desktop, "WelraRix.lnk"));
        }
    }

    [CollectionDefinition("Program folder")]
    public class ProgramFolderCollection : ICollectionFixture<ProgramFolder>
    {
    }
}
