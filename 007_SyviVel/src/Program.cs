using System;
using System.Net;
using System.Windows.Forms;

namespace SyviVel
{
    static class Program
    {
        public static bool isMinimize = false;
        /// <summary>
        /// Il punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Each Run blocks until its form closes, so loading, login and the main window run one
            // after another.
            Application.Run(new LoadingForm());
            // TLS 1.2 is forced only after the loading form closes, so any connection made during
            // loading uses the default protocols.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // frmMain opens only after a successful login; closing the login form ends the program.
            Application.Run(new frmLogin());
            if (Utility.idUtenteConnesso > 0)
                Application.Run(new frmMain());
        }
    }
}
