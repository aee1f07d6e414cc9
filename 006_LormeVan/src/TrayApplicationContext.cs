/*
 * Keeps a tray icon and a status window that run one processing cycle on a separate STA thread,
 * either on demand or 4 seconds after the previous cycle ends. A cycle reads the connection string
 * and looks for the next pending document. It then checks or renews the ADE web session with
 * cached cookies or a browser login, processes the document and reports its state. The flags
 * occupato, sospeso and uscita stop cycles from overlapping and hold pause and exit requests until
 * a running cycle finishes. Session fields persist across cycles and limit real checks to one per
 * 60 seconds and logins to one per 2 minutes.
 */
using LormeVan.Classi;
using LormeVan.DC;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LormeVan
{
    public class TrayApplicationContext : ApplicationContext
    {
        /// <summary>
        /// The user closing this window only hides it, through its FormClosing handler, until
        /// Chiudi sets ConsentiChiusura.
        /// </summary>
        private readonly StatoServiceForm vista;
        private readonly NotifyIcon icona;
        private readonly System.Windows.Forms.Timer timer;
        private readonly ToolStripMenuItem esegui, pausa;
        /// <summary>
        /// These three record the outcome of the last cycle and are written both from the worker
        /// thread in EseguiCiclo and from Avvia's handlers on the UI thread.
        /// </summary>
        public bool SessioneValida { get; private set; }
        public Exception Errore { get; private set; }
        public CookieContainer CookieJar { get; private set; }
        /// <summary>
        /// occupato is true while a cycle runs, sospeso pauses automatic ticks, uscita records an
        /// exit request, chiuso makes UI drop updates once disposal starts, and erroreAccesso
        /// remembers a failed ADE access so the next success is reported as a recovery.
        /// </summary>
        private bool occupato, sospeso, uscita, chiuso, erroreAccesso;
        /// <summary>
        /// sessioneAde caches cookies across cycles. Before prossimaVerificaAdeUtc no new check is
        /// made, and before prossimoLoginAdeUtc no new login is made. Both start at
        /// DateTime.MinValue, so the first cycle checks at once.
        /// </summary>
        private CookieContainer sessioneAde; private DateTime prossimaVerificaAdeUtc, prossimoLoginAdeUtc;
        /// <summary>
        /// Outcome of the last real check, which is returned or rethrown during the 60-second wait.
        /// </summary>
        private bool ultimaVerificaAdeValida; private string ultimoErroreAde; private DateTime ultimaVerificaAdeUtc;

        public TrayApplicationContext()
        {
            vista = new StatoServiceForm();
            // Reading Handle creates the window handle now. Without it InvokeRequired would report
            // false and worker-thread updates would run on the wrong thread before the window is
            // first shown.
            var createHandle = vista.Handle;
            vista.Esegui.Click += EseguiOra_Click; vista.Pausa.Click += Pausa_Click; vista.Log.Click += ApriLog_Click;
            var menu = new ContextMenuStrip(); menu.Items.Add("Apri", null, Apri_Click);
            esegui = (ToolStripMenuItem)menu.Items.Add("Esegui ora", null, EseguiOra_Click);
            pausa = (ToolStripMenuItem)menu.Items.Add("Pausa", null, Pausa_Click); menu.Items.Add("Apri log", null, ApriLog_Click);
            menu.Items.Add(new ToolStripSeparator()); menu.Items.Add("Esci", null, Esci_Click);
            icona = new NotifyIcon { Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath), Text = "LormeVan", Visible = true, ContextMenuStrip = menu };
            icona.DoubleClick += Apri_Click;
            // Windows Forms timer, so Tick and Avvia start on the UI thread.
            timer = new System.Windows.Forms.Timer { Interval = 4000 }; timer.Tick += Timer_Tick;
            Segnala("LormeVan pronto. Primo controllo fra 4 secondi."); MostraConfigurazione(); timer.Start();
        }
        private void MostraConfigurazione()
        {
            // The connection string is parsed only to show server and catalog. Any failure,
            // including LeggiConnessione throwing on a missing entry, falls back to the generic
            // label.
            try { var costruttore = new SqlConnectionStringBuilder(LeggiConnessione()); vista.Database.Text = "Database: " + costruttore.DataSource + " / " + costruttore.InitialCatalog; vista.Config.Text = "Configurazione: " + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile; }
            catch { vista.Database.Text = "Configurazione database non disponibile"; }
        }
        private static string LeggiConnessione()
        {
            // The executable's configuration file is opened on each call, so every cycle reads the
            // entry again. A missing or blank entry throws InvalidOperationException, which ends
            // the cycle through Avvia's catch.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var impostazione = config.ConnectionStrings.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"];
            if (impostazione == null || string.IsNullOrWhiteSpace(impostazione.ConnectionString))
                throw new InvalidOperationException("Connessione SyviVel mancante nel file di configurazione LormeVan.");
            return impostazione.ConnectionString;
        }
        private void UI(Action azione)
        {
            if (chiuso || vista.IsDisposed) return;
            // Updates are queued with BeginInvoke and chiuso is checked again when they run,
            // because the window may be closed in between. BeginInvoke failing on a destroyed
            // handle is ignored.
            if (vista.InvokeRequired) { try { vista.BeginInvoke((Action)(() => { if (!chiuso && !vista.IsDisposed) azione(); })); } catch (InvalidOperationException) { } }
            else azione();
        }
        private static string Pulisci(string testo)
        {
            // The match is case-insensitive, and the value runs to the next semicolon or line
            // break. For example "User=a;Password=x1;Db=b" becomes
            // "User=a;Password=[nascosto];Db=b". The result is then cut to 1200 characters.
            testo = Regex.Replace(testo ?? "", @"(?i)(password|pwd|pin|authorization|cookie|token)\s*[:=]\s*[^;\r\n]+", "$1=[nascosto]");
            return testo.Length > 1200 ? testo.Substring(0, 1200) : testo;
        }
        private void Segnala(string testo)
        {
            var pulito = Pulisci(testo); Utility.Log("STATO LORMEVAN: " + pulito);
            UI(() => vista.Aggiungi(pulito));
        }
        private void StatoAde(string testo) { UI(() => vista.Ade.Text = "ADE: " + testo); }
        private void RegistraErrore(string testo)
        {
            var pulito = Pulisci(testo);
            UI(() => vista.Errore.Text = "Ultimo errore (" + DateTime.Now.ToString("HH:mm:ss") + "): " + pulito);
            Segnala("ERRORE: " + pulito);
        }
        private void Apri_Click(object sender, EventArgs e) { vista.Show(); vista.WindowState = FormWindowState.Normal; vista.Activate(); }
        private void Timer_Tick(object sender, EventArgs e) { Avvia(false); }
        private void EseguiOra_Click(object sender, EventArgs e) { Avvia(true); }
        private void Pausa_Click(object sender, EventArgs e)
        {
            if (uscita) return;
            // Pausing during a cycle only stops the timer, and Avvia's finally then leaves it
            // stopped. Resuming during a cycle leaves the restart to that finally.
            sospeso = !sospeso;
            pausa.Text = vista.Pausa.Text = sospeso ? "Riprendi" : "Pausa";
            if (sospeso) { timer.Stop(); Segnala(occupato ? "Pausa richiesta: termina solo il ciclo corrente." : "Controlli automatici in pausa."); }
            else if (!occupato) { timer.Start(); Segnala("Controlli automatici ripresi."); }
        }
        private static Task SuThreadSeparato(Action azione)
        {
            // A dedicated thread is used because thread-pool tasks cannot be set to STA. The
            // TaskCompletionSource carries completion or the exception back, so the await in Avvia
            // rethrows it on the UI thread, and IsBackground keeps the thread from holding the
            // process open.
            var fine = new TaskCompletionSource<bool>();
            var thread = new Thread(() => { try { azione(); fine.SetResult(true); } catch (Exception e) { fine.SetException(e); } });
            thread.IsBackground = true; thread.SetApartmentState(ApartmentState.STA); thread.Start();
            return fine.Task;
        }
        private async void Avvia(bool manuale)
        {
            // No overlapping cycles and nothing after exit. A manual run still goes ahead while
            // paused.
            if (occupato || uscita || (sospeso && !manuale)) return;
            // The timer is stopped so ticks don't pile up during a long cycle.
            occupato = true; timer.Stop(); esegui.Enabled = vista.Esegui.Enabled = false; vista.Lavoro.Text = "Elaborazione in corso";
            // The await resumes on the UI thread, so the handlers below touch controls directly.
            // SqlException is caught first to report its error number.
            try
            {
                await SuThreadSeparato(() => EseguiCiclo(manuale));
            }
            catch (SqlException ex) { Errore = ex; RegistraErrore("SQL " + ex.Number + ": " + ex.Message); }
            catch (Exception ex) { Errore = ex; RegistraErrore(ex.Message); }
            finally
            {
                occupato = false;
                // If exit was requested during the cycle, closing happens only now. Otherwise the
                // next automatic check comes 4 seconds after this one ended, unless paused.
                if (uscita) Chiudi(); else { esegui.Enabled = vista.Esegui.Enabled = true; vista.Lavoro.Text = sospeso ? "In pausa" : "In attesa · prossimo controllo fra 4 secondi"; if (!sospeso) timer.Start(); }
            }
        }
        private void EseguiCiclo(bool manuale)
        {
            var regSettings = new RegSettings(); var connessione = LeggiConnessione();
            var costruttore = new SqlConnectionStringBuilder(connessione);
            UI(() => vista.Database.Text = "Database: " + costruttore.DataSource + " / " + costruttore.InitialCatalog);
            Segnala("Connessione al database e ricerca documento in attesa.");
            var repository = new DocumentoRepository(connessione);
            // null when loading is disabled or no document is pending. The lookup happens before
            // the ADE check, which may still end the cycle.
            var id = regSettings.CaricaDC_DaWEB ? repository.TrovaProssimoDocumentoDaInviare() : null;

            using (var connSQLUser = new SqlConnection(connessione))
            {
                connSQLUser.Open();
                // Utility.Piva and Utility.CF are loaded once per process. The result is split on
                // spaces: "A B" gives Piva "A" and CF "B", and fewer than two tokens throws and
                // fails the cycle.
                if (string.IsNullOrWhiteSpace(Utility.Piva))
                {
                    string[] sSplit = RegSettings.RicavaCFPIVA(connSQLUser).ToString().Split(' ');
                    Utility.Piva = sSplit[0]; Utility.CF = sSplit[1]; Utility.CreateDocumenti(connSQLUser);
                }
                // With EnableDC off, the cycle still goes on to document processing, only without
                // a session.
                if (regSettings.EnableDC)
                {
                    // After a failed check, the cycle stops here until the retry time, so no
                    // document is processed meanwhile. After a valid check it falls through and
                    // the cached session is returned.
                    if (!ultimaVerificaAdeValida && DateTime.UtcNow < prossimaVerificaAdeUtc)
                    {
                        StatoAde("verifica in attesa fino alle " + prossimaVerificaAdeUtc.ToLocalTime().ToString("HH:mm:ss"));
                        return;
                    }
                    // Messages appear only when a real check is due, not on every 4-second tick
                    // served from cache.
                    if (DateTime.UtcNow >= prossimaVerificaAdeUtc)
                    {
                        StatoAde("verifica sessione in corso");
                        Segnala("Verifica accesso ADE.");
                    }
                    try
                    {
                        // Any failure sets erroreAccesso and is rethrown to Avvia, so the document
                        // part below is skipped. The time shown on success is that of the last
                        // real check, up to 60 seconds old.
                        CookieJar = EseguiAccessoADECompleto(connSQLUser); SessioneValida = CookieJar != null;
                        if (!SessioneValida) throw new InvalidOperationException("Sessione ADE non disponibile.");
                        StatoAde("sessione verificata alle " + ultimaVerificaAdeUtc.ToLocalTime().ToString("HH:mm:ss"));
                        if (erroreAccesso)
                        {
                            erroreAccesso = false; Errore = null;
                            UI(() => vista.Errore.Text = "Accesso ADE ripristinato. L'errore precedente resta nello storico.");
                            Segnala("Accesso ADE ripristinato: verifica sessione riuscita.");
                        }
                    }
                    catch (Exception e) { erroreAccesso = true; SessioneValida = false; Errore = e; StatoAde("accesso non riuscito"); throw; }
                }
                else { SessioneValida = false; StatoAde("invio disattivato nelle impostazioni"); }
            }

            if (id == null) { Segnala(regSettings.CaricaDC_DaWEB ? "Verifica conclusa: nessun documento in attesa." : "Verifica conclusa: caricamento documenti disattivato."); return; }
            Segnala("Documento #" + id.Value + ": elaborazione (invio, PDF e stampa secondo le impostazioni).");
            var service = new DocumentoCommercialeService(repository, new AdeSenderAdapter());
            service.ElaboraDocumento(id.Value);
            var documento = repository.CaricaDocumento(id.Value);
            if (documento == null) RegistraErrore("Documento #" + id.Value + " non trovato dopo l'elaborazione.");
            else
            {
                var testata = documento.Testata;
                // Only state "INVIATO" counts as success and clears Errore. Any other state goes
                // to the error label with its description.
                if (testata.StatoSdi == "INVIATO") { Errore = null; Segnala("Documento #" + id.Value + ": stato INVIATO. " + testata.DescrEsitoSdi); Segnala("L'esito INVIATO non certifica l'uscita su carta: verificare stampante/PDF."); }
                else RegistraErrore("Documento #" + id.Value + " · stato " + testata.StatoSdi + " · " + testata.DescrEsitoSdi);
            }
        }
        private CookieContainer EseguiAccessoADECompleto(SqlConnection ConnSQLUser)
        {
            var regSettings = new RegSettings(); if (!regSettings.EnableDC) return null;
            // Inside the 60-second window nothing is contacted. For example, after a failed check
            // at 10:00:00, every call until 10:01:00 throws the stored message.
            if (DateTime.UtcNow < prossimaVerificaAdeUtc)
            {
                if (ultimaVerificaAdeValida) return sessioneAde;
                throw new Exception(ultimoErroreAde ?? "Verifica ADE in attesa di nuovo tentativo.");
            }
            string codFiscale = ""; string pin = ""; string password = ""; string vat = ""; bool societaADE = false;
            var aziendaRepository = new AziendaRepository(ConnSQLUser);
            // If several rows come back, the last one's credentials are used. No rows leaves empty
            // strings and the next check throws.
            foreach (var a in aziendaRepository.LeggiAziende()) { codFiscale = a.CodFiscale; pin = a.PinAgenzia; password = a.PwdAgenzia; vat = a.PIva; societaADE = a.SocietaADE; }
            // A relative path, resolved against the current working directory.
            string cookiePath = "cookie_ade.json";
            if (string.IsNullOrWhiteSpace(codFiscale) || string.IsNullOrWhiteSpace(password) || string.IsNullOrWhiteSpace(pin)) throw new Exception("Compila codice fiscale, password e PIN.");
            // The file is read only while nothing is cached. Later calls reuse the in-memory
            // container.
            var cookie = sessioneAde ?? CookieHelper.CaricaCookie(cookiePath); sessioneAde = cookie;
            // Set before the attempt, so every failure below leaves valid false and a 60-second
            // wait.
            ultimaVerificaAdeValida = false; prossimaVerificaAdeUtc = DateTime.UtcNow.AddSeconds(60);
            // The catch saves each error message so the wait above can rethrow it.
            try
            {
                // Empty cookies skip the test and go straight to login.
                if (cookie.Count > 0)
                {
                    string esito; bool sessioneScaduta;
                    // A successful test saves the cookies again and keeps the 60-second wait set
                    // above.
                    if (SessioneHelper.TestInfoMe(cookie, out esito, out sessioneScaduta)) { CookieHelper.SalvaCookie(cookie, cookiePath); ultimaVerificaAdeValida = true; ultimaVerificaAdeUtc = DateTime.UtcNow; ultimoErroreAde = null; return cookie; }
                    Segnala("Esito controllo sessione ADE: " + esito);
                    // Only an expired session leads to a login. Other failed tests throw and keep
                    // the cookies for the next check.
                    if (!sessioneScaduta) throw new Exception("Verifica ADE temporaneamente non riuscita; cookie conservati. " + esito);
                }
                // For example, after a login attempt at 10:00:00, an expired session found at
                // 10:01:05 waits until 10:02:00.
                if (DateTime.UtcNow < prossimoLoginAdeUtc) { prossimaVerificaAdeUtc = prossimoLoginAdeUtc; throw new Exception("Nuovo login ADE in attesa: prossimo tentativo dalle " + prossimoLoginAdeUtc.ToLocalTime().ToString("HH:mm:ss")); }
                // Set before the attempt, so a failing login also counts toward the 2-minute
                // limit.
                prossimoLoginAdeUtc = DateTime.UtcNow.AddMinutes(2);
                var sel = new SendSelenium { DebugMode = true };
                // Progress messages from the login go through Segnala, which logs them and queues
                // them to the window.
                sel.StatoAggiornato += testo => Segnala(testo);
                cookie = sel.LoginSeleniumSoloCookie(codFiscale, password, pin, vat, societaADE);
                if (cookie == null) throw new Exception("Login ADE non riuscito: cookie non ottenuti.");
                sessioneAde = cookie; CookieHelper.SalvaCookie(cookie, cookiePath);
                ultimaVerificaAdeValida = true; ultimaVerificaAdeUtc = DateTime.UtcNow; prossimaVerificaAdeUtc = DateTime.UtcNow.AddSeconds(60); ultimoErroreAde = null;
                return cookie;
            }
            catch (Exception e) { ultimoErroreAde = e.Message; throw; }
        }
        private void ApriLog_Click(object sender, EventArgs e)
        {
            try
            {
                var cartella = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                // Process.Start on a folder opens it in the shell, and CreateDirectory first makes
                // sure it exists.
                Directory.CreateDirectory(cartella); Process.Start(cartella);
            }
            catch (Exception ex) { RegistraErrore(ex.Message); }
        }
        private void Esci_Click(object sender, EventArgs e)
        {
            if (uscita) return;
            uscita = true; timer.Stop();
            esegui.Enabled = vista.Esegui.Enabled = false;
            pausa.Enabled = vista.Pausa.Enabled = false;
            // While a cycle runs, closing is deferred to Avvia's finally, and the window is shown
            // so the wait is visible.
            if (occupato) { Segnala("Uscita richiesta: attendo il termine dell'operazione corrente."); Apri_Click(sender, e); }
            else Chiudi();
        }
        private void Chiudi()
        {
            // Set first so UI drops any update that arrives during disposal.
            chiuso = true;
            timer.Dispose(); icona.Visible = false; icona.Dispose();
            // ConsentiChiusura lets FormClosing through instead of hiding the window.
            vista.ConsentiChiusura = true; vista.Close(); vista.Dispose();
            // Ends Application.Run in Main, and with it the process.
            ExitThread();
        }
    }

    internal sealed class StatoServiceForm : Form
    {
        internal bool ConsentiChiusura;
        internal readonly Label Database = new Label();
        internal readonly Label Config = new Label();
        internal readonly Label Ade = new Label();
        internal readonly Label Lavoro = new Label();
        internal readonly Label Errore = new Label();
        internal readonly Button Esegui = new Button { Text = "Esegui ora", AutoSize = true };
        internal readonly Button Pausa = new Button { Text = "Pausa", AutoSize = true };
        internal readonly Button Log = new Button { Text = "Apri log", AutoSize = true };
        private readonly ListBox eventi = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        internal StatoServiceForm()
        {
            Text = "LormeVan · Stato"; Size = new Size(820, 530); MinimumSize = new Size(650, 420);
            StartPosition = FormStartPosition.CenterScreen; Font = new Font("Segoe UI", 10F); BackColor = Color.White;
            var tabella = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(14), ColumnCount = 1, RowCount = 7 };
            for (int i = 0; i < 5; i++) tabella.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tabella.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tabella.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            var etichette = new[] { Database, Config, Ade, Lavoro, Errore };
            // MaximumSize width 1000 with height 0 wraps long text at 1000 pixels with no height
            // limit.
            for (int i = 0; i < etichette.Length; i++) { etichette[i].AutoSize = true; etichette[i].MaximumSize = new Size(1000, 0); etichette[i].Margin = new Padding(0, 0, 0, 8); tabella.Controls.Add(etichette[i], 0, i); }
            Ade.Text = "ADE: non ancora verificata"; Lavoro.Text = "In attesa"; Errore.Text = "Nessun errore registrato in questa sessione";
            Errore.ForeColor = Color.Firebrick; Config.Font = new Font("Segoe UI", 8F);
            tabella.Controls.Add(eventi, 0, 5);
            var comandi = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            comandi.Controls.AddRange(new Control[] { Esegui, Pausa, Log }); tabella.Controls.Add(comandi, 0, 6);
            Controls.Add(tabella);
            // Only closes by the user are turned into Hide. Other reasons, such as system
            // shutdown, close normally.
            FormClosing += (s, e) => { if (!ConsentiChiusura && e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }
        internal void Aggiungi(string messaggio)
        {
            // Only the last 300 lines are kept. The list scrolls to the newest, and the message is
            // also copied into the Lavoro label.
            eventi.Items.Add(DateTime.Now.ToString("HH:mm:ss") + "  " + messaggio);
            while (eventi.Items.Count > 300) eventi.Items.RemoveAt(0);
            eventi.TopIndex = eventi.Items.Count - 1;
            Lavoro.Text = messaggio;
        }
    }
}
