/*
 * Runs one instance of the tray application: a second launch finds the named mutex already owned
 * and exits, otherwise TLS 1.2 is selected and the tray context runs the message loop.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace LormeVan
{
    internal static class Program
    {
        /// <summary>
        /// Static, so the owned mutex stays referenced for the whole run.
        /// </summary>
        private static Mutex _mutex;
        [STAThread]
        static void Main()
        {
            _mutex = new Mutex(true, "LormeVanMutex", out bool createdNew);

            if (!createdNew) return;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TrayApplicationContext());
        }
    }
}
