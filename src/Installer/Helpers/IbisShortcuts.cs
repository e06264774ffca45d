/*
 * Finds the application's existing shortcuts and works out which ones to remove and which to
 * create. IbisLinks scans the per-user programs folder, three vendor-named subfolders, the desktop
 * and the start menu, plus an all-users counterpart of each, and keeps .lnk files whose target
 * starts with c:\ibis. RequiredLinks builds three shortcuts to the application executable.
 * RedundantLinks and LinksToBeAdded compare the two sets by lowercased Path in opposite
 * directions. Calling either one also calls RequiredLinks, which can create a start-menu folder.
 */
using WelraRix.Definitions.Constants;
using WelraRix.Installer.Helpers.Shortcuts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace WelraRix.Installer.Helpers
{
    class IbisShortcuts
    {
        /// <summary>
        /// The shell folder id for the all-users start menu, passed to SHGetSpecialFolderPath.
        /// </summary>
        private const int CSIDL_COMMON_STARTMENU = 0x16;

        [DllImport("shell32.dll")]
        static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        private string StartMenuPathAllUsers()
        {
            // 260 is MAX_PATH, the buffer size that SHGetSpecialFolderPath expects; its bool
            // result is not checked here.
            StringBuilder path = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, path, CSIDL_COMMON_STARTMENU, false);
            return path.ToString();
        }

        internal List<ShellShortcut> IbisLinks()
        {
            List<string> specialFolders = new List<string>();
            // Per-user folders come first; their all-users counterparts are appended after them.
            specialFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Programs));
            specialFolders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Northwind Systems ltd"));
            specialFolders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Northwind Systems"));
            specialFolders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Northwind"));
            specialFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            specialFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu));
            List<string> allUsersFolders = new List<string>();
            string startMenuPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
            string allUsersStartMenuPath = StartMenuPathAllUsers();

            // The all-users twin of each folder: the same place under the all-users start menu,
            // else (the desktop) the all-users desktop.
            foreach (string folder in specialFolders)
            {
                // Example: "<start menu>\Programs\Sub" becomes "<all-users start
                // menu>\Programs\Sub", and the start menu itself maps to the all-users root.
                // Anything outside the start menu, in practice the desktop, maps to the common
                // desktop.
                if (folder.StartsWith(startMenuPath))
                    allUsersFolders.Add(allUsersStartMenuPath + folder.Substring(startMenuPath.Length));
                else
                    allUsersFolders.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
            }

            specialFolders.AddRange(allUsersFolders);
            List<ShellShortcut> allLinks = new List<ShellShortcut>();

            foreach (var folder in specialFolders)
            {
                // Vendor subfolders may not exist, so missing folders are skipped rather than
                // enumerated.
                if (Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder, "*.lnk");                   
                    //Just doing the ones pointing at the program's folder
                    foreach (string file in files)
                    {
                        ShellShortcut link = new ShellShortcut(file);
                        // The target prefix is compared in lower case, so "C:\IBIS\..." also
                        // matches.
                        if (link.Path.ToLower().StartsWith(@"c:\ibis"))
                        {
                            allLinks.Add(link);
                        }
                    }
                }
            }

            return allLinks;
        }

        /// <summary>
        /// Returns each found link whose Path matches the Path of no required link, regardless of
        /// where the link file sits.
        /// </summary>
        internal List<ShellShortcut> RedundantLinks(List<ShellShortcut> allLinks, string welraRixDir)
        {
            List<ShellShortcut> redundantLinks = new List<ShellShortcut>();
            List<ShellShortcut> requiredLinks = RequiredLinks(welraRixDir);

            foreach (ShellShortcut link in allLinks)
            {
                // A non-null result means a required link has the same Path, so this link is kept.
                var unRequiredLink = requiredLinks.Where(p => p.Path.ToLower() == link.Path.ToLower()).FirstOrDefault();
                if (unRequiredLink == null)
                    redundantLinks.Add(link);
            }

            return redundantLinks;
        }

        /// <summary>
        /// Returns each required link with no existing link of the same lowercased Path; callers
        /// pass the result of IbisLinks as allLinks.
        /// </summary>
        internal List<ShellShortcut> LinksToBeAdded(List<ShellShortcut> allLinks, string welraRixDir)
        {
            List<ShellShortcut> requiredLinks = RequiredLinks(welraRixDir);
            List<ShellShortcut> linksToAdd = new List<ShellShortcut>();

            foreach (ShellShortcut link in requiredLinks)
            {
                var existingLink = allLinks.Where(p => p.Path.ToLower() == link.Path.ToLower()).FirstOrDefault();
                if (existingLink == null)
                    linksToAdd.Add(link);
            }

            return linksToAdd;

        }

        /// <summary>
        /// Builds per-user programs-subfolder, desktop-directory and all-users start-menu
        /// shortcuts. All three share the same file name, directory, executable, icon and
        /// description. The subfolder is created on every call if it is missing.
        /// </summary>
        internal List<ShellShortcut> RequiredLinks(string welraRixDir)
        {
            List<ShellShortcut> required = new List<ShellShortcut>();
            string welraRixStartMenu = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "Northwind Systems");
            if (!Directory.Exists(welraRixStartMenu))
                Directory.CreateDirectory(welraRixStartMenu);

            var programsShortcut = new ShellShortcut(Path.Combine(welraRixStartMenu, Constants.FileName_WelraRixShortCut),
                welraRixDir,
                Constants.WelraRixAppExe,
                Constants.FileName_WelraRixIcon,
                "WelraRix reservation and ticketing system");
            required.Add(programsShortcut);

            var desktopShortcut = new ShellShortcut(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), Constants.FileName_WelraRixShortCut),
                welraRixDir,
                Constants.WelraRixAppExe,
                Constants.FileName_WelraRixIcon,
                "WelraRix reservation and ticketing system");
            required.Add(desktopShortcut);

            var startMenuShortcut = new ShellShortcut(Path.Combine(StartMenuPathAllUsers(), Constants.FileName_WelraRixShortCut),
                welraRixDir,
                Constants.WelraRixAppExe,
                Constants.FileName_WelraRixIcon,
                "WelraRix reservation and ticketing system");

            required.Add(startMenuShortcut);

            return required;
        }
    }
}
