/*
 * Saves one of the required links for the shared program folder, then reopens the .lnk on disk to
 * check its target path survives the round trip.
 */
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

            // The test relies on element 1 of RequiredLinks being saved to the fixture's desktop
            // as WelraRix.lnk, so reading that path checks the file.
            ShellShortcut readBack = new ShellShortcut(Path.Combine(_program.Desktop, "WelraRix.lnk"));

            Assert.Equal(Path.Combine(_program.Path, "WelraRix.App.exe"), desktopLink.Path);
            Assert.Equal(desktopLink.Path, readBack.Path);
        }
    }
}
