/*
 * A form whose button runs one setup pass per click. It reads the connection string, fills
 * Utility.Piva and Utility.CF, and gets an ADE session from saved cookies or a browser login on a
 * thread-pool thread. The result goes into SessioneValida, CookieJar and Errore. Log appends
 * timestamped lines to a daily file in the Logs folder beside the executable.
 */
using LormeVan.Classi;
using LormeVan.DC;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime;
using System.Net;
using System.Net.Http;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LormeVan
{
    public partial class frmMain : Form
    {
        private NotifyIcon _notifyIcon;
        private System.Windows.Forms.Timer _timer;
        private bool _isRunning = false;
        public bool SessioneValida { get; private set; }
        public Exception Errore { get; private set; }
        public CookieContainer CookieJar { get; private set; }
        public frmMain()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each call tests the saved cookies and may log in, with no waiting between attempts.
        /// </summary>
        private CookieContainer EseguiAccessoADECompleto(SqlConnection ConnSQLUser)
        {
            var regSettings = new RegSettings();

            if (!regSettings.EnableDC)
                return null;

            string codFiscale = "";
            string pin = "";
            string password = "";
            string vat = "";
            bool societaADE = false;

            // If several rows come back, the last row's credentials are used.
            foreach (var a in new AziendaRepository(ConnSQLUser).LeggiAziende())
            {
                codFiscale = a.CodFiscale;
                pin = a.PinAgenzia;
                password = a.PwdAgenzia;
                vat = a.PIva;
                societaADE = a.SocietaADE;
            }

            string cookiePath = "cookie_ade.json";

            if (string.IsNullOrWhiteSpace(codFiscale)
                || string.IsNullOrWhiteSpace(password)
                || string.IsNullOrWhiteSpace(pin))
            {
                throw new Exception("Compila codice fiscale, password e PIN.");
            }

            // A saved session that passes the test is returned without logging in or saving again.
            var cookie = CookieHelper.CaricaCookie(cookiePath);

            if (cookie != null && SessioneHelper.TestInfoMe(cookie))
            {
                return cookie;
            }

            var sel = new SendSelenium();
            sel.DebugMode = true;

            cookie = sel.LoginSeleniumSoloCookie(
                codFiscale,
                password,
                pin,
                vat,
                societaADE);

            if (cookie == null)
                throw new Exception("Login non riuscito: cookie non ottenuti. Controlla password.");

            // A new login is tested again, so only a verified session is saved to the file.
            bool valida = SessioneHelper.TestInfoMe(cookie);

            if (!valida)
                throw new Exception("Login eseguito ma sessione non valida. Controlla password.");

            CookieHelper.SalvaCookie(cookie, cookiePath);
            Log("Percorso cookie: " + cookiePath);

            return cookie;
        }
        private string GetCookiePath()
        {
            // A folder under the user's local application data, created when missing.
            string folder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "AziendaEsempio",
                "LormeVan");

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            return Path.Combine(folder, "cookie_ade.json");
        }
        private void ApriLog_Click(object sender, EventArgs e)
        {
            string folder = GetLogFolder();

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            Process.Start(folder);
        }
        private void Log(string message)
        {
            // Any failure while writing is swallowed so logging never interrupts the caller.
            try
            {
                string folder = GetLogFolder();

                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                // One file per day, named from the date as yyyyMMdd.
                string file = Path.Combine(
                    folder,
                    "log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");

                File.AppendAllText(
                    file,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " + message + Environment.NewLine);
            }
            catch
            {
            }
        }
        private string GetLogFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
        }
        private void frmMain_Load(object sender, EventArgs e)
        {

        }
        private async void button1_Click(object sender, EventArgs e)
        {
            Log("Inizio elaborazione");

            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var css = (ConnectionStringsSection)config.GetSection("connectionStrings");
            // If the entry is missing, the indexer returns null and reading ConnectionString
            // throws before any connection opens.
            string connectionString = css.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString;

            using (SqlConnection ConnSQLUser = new SqlConnection(connectionString))
            {
                ConnSQLUser.Open();
                // Same split as in the tray: first token Piva, second CF, and fewer than two
                // tokens throws.
                string[] sSplit = LormeVan.Classi.RegSettings.RicavaCFPIVA(ConnSQLUser).ToString().Split(' ');
                Utility.Piva = sSplit[0];
                Utility.CF = sSplit[1];
                Utility.CreateDocumenti(ConnSQLUser);
                try
                {
                    // The await sits inside the using block, so the connection stays open while
                    // the background login uses it.
                    CookieJar = await Task.Run(() => EseguiAccessoADECompleto(ConnSQLUser));
                    // The returned session is tested once more before being counted as valid.
                    SessioneValida = CookieJar != null && SessioneHelper.TestInfoMe(CookieJar);
                }
                catch (Exception ex)
                {
                    // The exception is only stored here, not logged or shown.
                    Errore = ex;
                    SessioneValida = false;
                }
                Log("Inizio elaborazione");
            }
        }
    }
}
