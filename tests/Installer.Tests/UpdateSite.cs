/*
 * Runs a python3 script that serves a folder over HTTP on a loopback port, and blocks until it
 * answers. Dispose kills the process, so tests keep it in a using block. FreePort is also used
 * alone to get a port with no server behind it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace WelraRix.Installer.Tests
{
    /// <summary>
    /// The stand-in update web site (stubs/update_server.py) serving a folder on a free loopback port.
    /// </summary>
    internal sealed class UpdateSite : IDisposable
    {
        private readonly Process _server;

        public UpdateSite(string folder)
        {
            Url = "http://127.0.0.1:" + FreePort() + "/";
            string script = Path.Combine(Path.GetDirectoryName(typeof(UpdateSite).Assembly.Location), "update_server.py");
            // The script is found beside the test assembly and gets the quoted folder and the
            // port, parsed back out of Url.
            _server = Process.Start(new ProcessStartInfo("python3", "\"" + script + "\" \"" + folder + "\" " + new Uri(Url).Port) { UseShellExecute = false });

            // The filter absorbs the first 50 WebExceptions with 100 ms pauses, about five
            // seconds, so the 51st failure leaves the constructor.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (var client = new WebClient())
                        client.DownloadString(Url);
                    return;
                }
                catch (WebException) when (tries < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string Url { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the OS choose a free port, and the listener is stopped at once so the
            // server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            _server.Dispose();
        }
    }
}
