/*
 * Starts the Windows Forms app and picks its window from the command line. A first argument of
 * "makezip", in any letter case, opens the zip builder, with an optional second argument passed on
 * as the version; otherwise the installer form runs.
 */
using System;
using System.Windows.Forms;

namespace WelraRix.Installer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var arguments = Environment.GetCommandLineArgs();
            bool bMakeZip = false;
            string versionNumToBuild = "";
            // Index 0 of GetCommandLineArgs is the program itself, so user arguments start at 1.
            if(arguments.Length > 1)
            {
                bMakeZip = (arguments[1].ToLower() == "makezip");
            }
            if(arguments.Length > 2)
            {
                // Version number of application that will be compiled
                versionNumToBuild = arguments[2];
            }

            if(bMakeZip)
            {
                Application.Run(new MakeZipForm(versionNumToBuild));
            }
            else
            {
                Application.Run(new InstallerForm());
            }
        }
    }
}
