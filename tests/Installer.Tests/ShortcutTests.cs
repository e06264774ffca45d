using System.IO;
using WelraRix.Installer.Helpers;
using WelraRix.Installer.Helpers.Shortcuts;
using Xunit;

namespace WelraRix.Installer.Tests
{
    [Collection("Program folder")]
    public class ShortcutTests
    {
        private readonly ProgramFolder _program;

        public ShortcutTests(ProgramFolder program)
        {
            _program = program;
        }

        [Fact]
        public void ARequiredLinkReadBackFromDiskHasThePathItWasSavedWith()
        {
            ShellShortcut desktopLink = new IbisShortcuts().RequiredLinks(_program.Path)[1];
            desktopLink.Save();

            ShellShortcut readBack = new ShellShortcut(Path.Combine(_program.Desktop, "WelraRix.lnk"));

            Assert.Equal(Path.Combine(_program.Path, "WelraRix.App.exe"), desktopLink.Path);
            Assert.Equal(desktopLink.Path, readBack.Path);
        }

        [Fact]
        public void AFileThatIsNoShellLinkIsRefused()
        {
            string notALink = Path.Combine(_program.NewFolder("links"), "notes.lnk");
            File.WriteAllText(notALink, "[InternetShortcut]\r\nURL=http://127.0.0.1/\r\n" + new string(' ', 80));

            var error = Assert.Throws<InvalidDataException>(() => new ShellShortcut(notALink));
            Assert.Contains("is not a shell link", error.Message);
        }
    }
}
