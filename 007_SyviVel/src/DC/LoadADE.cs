/*
 * Shows a small progress window while a background task obtains an authenticated cookie container
 * for the Agenzia Entrate portal, then closes itself. OnShown runs EseguiAccessoADECompleto on a
 * worker thread, rechecks the session, and stores the outcome in CookieJar, SessioneValida and
 * Errore for the caller to read after the form closes. The access routine first tries cookies
 * saved to disk and falls back to a Selenium login only when they fail the session test. SetStato
 * carries status text from the worker thread to the label.
 */
using SyviVel.Classi;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Windows.Forms;
namespace SyviVel.DC
{
    public partial class LoadADE : Form
    {
        /// <summary>
        /// Set only when OnShown finishes. It is true only when a jar was obtained and TestInfoMe
        /// accepted it.
        /// </summary>
        public bool SessioneValida { get; private set; }
        /// <summary>
        /// Holds whatever the access routine threw, so the caller can show why SessioneValida is
        /// false. It stays null when access is disabled.
        /// </summary>
        public Exception Errore { get; private set; }
        
        public CookieContainer CookieJar { get; private set; }
        public LoadADE()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on OnShown so the window and marquee are visible before the slow login starts. The
        /// await keeps the UI thread free and resumes on it, so Close runs on the UI thread.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            progressBarADE.Style = ProgressBarStyle.Marquee;
            progressBarADE.MarqueeAnimationSpeed = 30;

            try
            {
                CookieJar = await System.Threading.Tasks.Task.Run(() => EseguiAccessoADECompleto());

                // A null jar, which means access is disabled, yields false without calling
                // TestInfoMe.
                SessioneValida = CookieJar != null && SessioneHelper.TestInfoMe(CookieJar);
            }
            catch (Exception ex)
            {
                Errore = ex;
                SessioneValida = false;
            }

            // Reached in every outcome, so a ShowDialog caller always gets control back and can
            // read the properties.
            this.Close();
            
        }
        private CookieContainer EseguiAccessoADECompleto()
        {
            RegSettings reg = new RegSettings();
            // With online documents disabled nothing is attempted. OnShown then sees null and
            // reports an invalid session with no Errore.
            if (!reg.EnableDC) return null;
            else
            {
                string _CF = "";
                string _Pin = "";
                string _Password = "";
                string _Piva = "";
                bool societa = false;
                if (Utility.ConnSQL.State == System.Data.ConnectionState.Closed)
                    Utility.ConnSQL.Open();
                AziendaRepository azio = new AziendaRepository(Utility.ConnSQL);
                List<AziendaModel> _Azio = azio.LeggiAziende();
                // Each row overwrites the previous values, so the last company in the list wins.
                // With no rows the strings stay empty and the check below throws.
                foreach (var r in _Azio)
                {
                    _CF = r.CodFiscale;
                    _Pin = r.PinAgenzia;
                    _Password = r.PwdAgenzia;
                    _Piva = r.PIva;
                    societa = r.SocietaADE;
                }
                string cookiePath = "cookie_ade.json";
                // Partita IVA is not required here and is passed on even when empty.
                if (string.IsNullOrWhiteSpace(_CF) || string.IsNullOrWhiteSpace(_Password) || string.IsNullOrWhiteSpace(_Pin))
                {
                    throw new Exception("Compila codice fiscale, password e PIN.");
                }
                // 1) Prova a riusare cookie salvati
                CookieContainer cookieJar = CookieHelper.CaricaCookie(cookiePath);

                if (cookieJar != null && SessioneHelper.TestInfoMe(cookieJar))
                {
                    return cookieJar;
                }

                // 2) Se cookie non validi, sessione scaduta oppure non accessibile, eseguo login in background
                SendSelenium selenium = new SendSelenium
                {
                    DebugMode = true
                };
                // Status events from the login arrive on the worker thread. SetStato forwards them
                // to the UI thread.
                selenium.StatoAggiornato += SetStato;
                cookieJar = selenium.LoginSeleniumSoloCookie(
                    _CF,
                    _Password,
                    _Pin,
                    _Piva,
                    societa
                );

                if (cookieJar == null)
                    throw new Exception("Login non riuscito: cookie non ottenuti. Controlla password.");

                bool sessioneValida = SessioneHelper.TestInfoMe(cookieJar);

                if (!sessioneValida)
                    throw new Exception("Login eseguito ma sessione non valida. Controlla password.");

                // Cookies are written only after passing the session test, so the next run's first
                // step starts from a jar that worked.
                CookieHelper.SalvaCookie(cookieJar, cookiePath);
                return cookieJar;
            }
        }
        private void SetStato(string testo)
        {
                // Invoke calls this same method again on the UI thread. There InvokeRequired is
                // false, so the label is set.
                if (this.InvokeRequired)
                {
                    this.Invoke(new Action<string>(SetStato), testo);
                    return;
                }

                lblStato.Text = testo;
        }
    }
}
