using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyviVel.Analytics.Data;
using SyviVel.Classi;
using SyviVel.Utili;

namespace SyviVel
{
    /// <summary>
    /// Main window: the MDI container of every screen (children set MdiParent = ActiveForm), with
    /// the menu that opens them, the start-up settings, and the start of the restaurant (003) and
    /// beauty-salon (008) programs for the logged-in user.
    /// </summary>
    public class frmMain : Form
    {
        private readonly MenuStrip menu = new MenuStrip { Name = "menu" };

        public frmMain()
        {
            RegSettings rs = new RegSettings();
            IsMdiContainer = true;
            // The whole screen also where no window manager maximizes the window.
            Bounds = Screen.PrimaryScreen.WorkingArea;
            WindowState = FormWindowState.Maximized;
            Text = "SyviVel" + Utility.ArrayAziendaInUso.Select(a => " - " + a.Ragione).FirstOrDefault();

            Voce("File", Voce("mnuImpostazioni", "Impostazioni", () => Apri(new frmSettings())),
                         Voce("mnuAziende", "Gestione aziende", () => { using (var f = new GestioneAziendeSqlForm()) f.ShowDialog(this); }),
                         Voce("mnuStatoRT", "Stato RT", () => Apri(new Form1())),
                         Voce("mnuEsci", "Esci", Close));
            Voce("Documenti", Voce("mnuNuovoDocumento", "Nuovo documento", () => Apri(new frmDocumento())),
                              Voce("mnuDocumenti", "Lista documenti", () => Apri(new frmListaDocumenti())),
                              Voce("mnuScadenze", "Scadenziario", () => Apri(new frmScadenze())),
                              Voce("mnuRiepilogo", "Riepilogo documenti", () => Apri(new frmRiepilogo())),
                              Voce("mnuBanco", "Vendita banco", () => Apri(new Banco())),
                              Voce("mnuLavorazioni", "Lavorazioni in scadenza", () => Apri(new frmLavorazioni())));
            Voce("Anagrafiche", Voce("mnuClienti", "Clienti e fornitori", () => Apri(new frmListaClienti())),
                                Voce("mnuNuovoCliente", "Nuovo cliente", () => Apri(new frmClienti())),
                                Voce("mnuArticoli", "Articoli", () => Apri(new frmListaArticoli())),
                                Voce("mnuNuovoArticolo", "Nuovo articolo", () => Apri(new frmArticolo())));
            Voce("Tabelle", Voce("mnuIva", "Aliquote IVA", () => Apri(new frm_Iva())),
                            Voce("mnuPagamenti", "Tipi di pagamento", () => Apri(new frm_TPagamenti())),
                            Voce("mnuPnota", "Prima nota", () => Apri(new Tabelle.frmPnota())));
            Voce("Appuntamenti", Voce("mnuPlanner", "Planner", () => Apri(new frmPlanner())),
                                 Voce("mnuPlanning", "Agenda del giorno", () => Apri(new frmPlanning())));
            // PEC download only with IMAP enabled in the settings; supplier invoices only with their download enabled.
            ToolStripMenuItem pecTutto = Voce("mnuPecTutto", "Scarica esiti e fatture passive da PEC", async () => await SDI.SDIADE.ProcessaPecCompleteAsync(SDI.SDIADE.FiltroPec.Tutto)),
                              pecEsiti = Voce("mnuPecEsiti", "Scarica esiti da PEC", async () => await SDI.SDIADE.ProcessaPecCompleteAsync(SDI.SDIADE.FiltroPec.SoloEsiti)),
                              pecPassive = Voce("mnuPecPassive", "Scarica fatture passive da PEC", async () => await SDI.SDIADE.ProcessaPecCompleteAsync(SDI.SDIADE.FiltroPec.SoloPassive));
            pecTutto.Enabled = pecEsiti.Enabled = rs.AbilitaIMAP;
            pecPassive.Enabled = rs.AbilitaIMAP && rs.DownloadFattXML;
            Voce("Fatture elettroniche", pecTutto, pecEsiti, pecPassive,
                                         Voce("mnuXmlFile", "Importa file da PC", async () => await SDI.SDIADE.ImportaFileDaPcAsync(SDI.SDIADE.FiltroPec.Tutto)),
                                         Voce("mnuXmlCartella", "Importa cartella da PC", async () => await SDI.SDIADE.ImportaCartellaDaPcAsync(SDI.SDIADE.FiltroPec.Tutto)),
                                         Voce("mnuErroriPassive", "Errori fatture passive", () => Apri(new SDI.frmErroriPassive())),
                                         Voce("mnuLogPec", "Log PEC", SDI.SDIADE.ApriUltimoLOG));
            Voce("Documento commerciale", Voce("mnuAccessoAde", "Accesso ADE", () => AccessoADE(true)),
                                          Voce("mnuCredenzialiAde", "Credenziali ADE", () => { using (var f = new DC.frmCredenzialiADE()) f.ShowDialog(this); }));
            Voce("Statistiche", Voce("mnuAnalisi", "Analisi salvate", () => Apri(new AnalyzerForm())));
            Voce("Ristorante", Voce("mnuRistorante", "Gestione ristorante", () => Avvia("GestioneRistorante.exe")),
                               Voce("mnuStatRistorante", "Statistiche ristorante", () => Apri(new StatisticheRistoranteForm(Utility.ConString))))
                .Visible = rs.ViewRistoMAIN;
            Voce("Centro estetico", Voce("mnuBeauty", "Gestione centro estetico", () => Avvia("BeautySalon.exe")));
            menu.MdiWindowListItem = Voce("Finestre");

            MainMenuStrip = menu;
            Controls.Add(menu);
            Shown += frmMain_Shown;
        }

        /// <summary>
        /// Opens at start the screens the settings ask for.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            RegSettings rs = new RegSettings();
            if (rs.AvvioAppunta) Apri(new frmPlanner());
            if (rs.AvvioBanco) Apri(new Banco());
            // "Se ricorda Password connetti automaticamente": the ADE login with the saved credentials.
            if (rs.ConnettiAuto) AccessoADE(false);

            // Invoices rejected by SDI (NS) ten or more days ago and not sent again.
            var scartate = new NotifyFatturaNonInviata().GetFattureNonInviateSDI(Utility.ConString);
            if (scartate.Count > 0)
                MessageBox.Show("Fatture scartate dallo SDI e non ancora reinviate:\r\n\r\n" + string.Join("\r\n", scartate.Select(f => "n° " + f.NFattura + " del " + f.DataFattura.ToString("dd/MM/yyyy"))),
                    "Fatture non inviate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The ADE login splash (saved cookies or browser login); an error is shown, and the outcome
        /// too when asked from the menu.
        /// </summary>
        private void AccessoADE(bool mostraEsito)
        {
            using (var ade = new DC.LoadADE())
            {
                ade.ShowDialog(this);
                if (ade.Errore != null)
                    MessageBox.Show(ade.Errore.Message, "Accesso ADE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (mostraEsito)
                    MessageBox.Show(ade.SessioneValida ? "Sessione ADE attiva." : "Sessione ADE non attiva (documento commerciale disabilitato?).", "Accesso ADE");
            }
        }

        private ToolStripMenuItem Voce(string testo, params ToolStripItem[] voci)
        {
            var voce = new ToolStripMenuItem(testo);
            voce.DropDownItems.AddRange(voci);
            menu.Items.Add(voce);
            return voce;
        }

        private static ToolStripMenuItem Voce(string nome, string testo, Action azione)
        {
            return new ToolStripMenuItem(testo, null, (s, e) => azione()) { Name = nome };
        }

        private void Apri(Form finestra)
        {
            finestra.MdiParent = this;
            // Mono draws a child's title bar itself and redraws it only when the child is activated, not when its title
            // changes (the licence refusal of Impostazioni, the stock in Articoli): it is redrawn at each change (nothing on .NET).
            MethodInfo ridisegna = Type.GetType("System.Windows.Forms.XplatUI, System.Windows.Forms")?.GetMethod("InvalidateNC", BindingFlags.Static | BindingFlags.NonPublic);
            if (ridisegna != null) finestra.TextChanged += (s, e) => ridisegna.Invoke(null, new object[] { finestra.Handle });
            finestra.Show();
        }

        /// <summary>
        /// Starts a program of the suite beside this one with the shared configuration and the
        /// logged-in user: --syvivel-config=&lt;SyviVel.exe.config&gt; --utente=&lt;idUtente&gt;.
        /// </summary>
        private void Avvia(string programma)
        {
            try
            {
                Process.Start(Path.Combine(Application.StartupPath, programma),
                    "--syvivel-config=\"" + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile + "\" --utente=" + Utility.idUtenteConnesso);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossibile avviare " + programma + ":\r\n\r\n" + ex.Message, "SyviVel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
