/*
 * Loads the rooms into the Sale list, then reloads the selected room's tables, the takeaway slot
 * plan and the QR request count whenever the room changes, a window closes or the 10-second timer
 * ticks. Four DispatcherTimers drive the periodic work. Department tickets and queued mail run on
 * a worker thread behind busy flags. Web messages and pre-bill requests are handled on the UI
 * thread. Every comanda is opened modally through ApriComanda, which afterwards restores the
 * serial barcode reader and refreshes the room. The reader is held only while no ComandaWindow is
 * open, and the working day Giornata scopes tables, bookings and the cash close.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    /// <summary>
    /// Rooms and tables screen: every other window of the program is opened from here, and its
    /// timers send the department tickets, the queued mails, the web messages and the pre-bills.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Used only on the UI thread; the department run on the worker thread builds its own
        /// RistoranteRepository instead of sharing this one.
        /// </summary>
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        /// <summary>
        /// Ticks arrive on the UI thread, so handlers can touch controls directly. They also fire
        /// while a modal window opened from here is showing, because ShowDialog keeps the
        /// dispatcher pumping.
        /// </summary>
        private readonly DispatcherTimer timerSale = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
        /// <summary>
        /// InviaComandeReparti and InviaEmail are async and return at their first await, so the
        /// busy flags, not the timers, keep two runs from overlapping.
        /// </summary>
        private readonly DispatcherTimer timerReparti = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
        private readonly DispatcherTimer timerEmail = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
        private readonly DispatcherTimer timerMessaggi = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
        // Messages already shown and waiting for confirmation, so a poll does not queue them twice.
        private readonly HashSet<int> messaggiWebMostrati = new HashSet<int>();
        /// <summary>
        /// Keyed by IdMessaggio. Its confirm callback does not remove the id, so a department
        /// message shown once is not queued again while this window lives.
        /// </summary>
        private readonly HashSet<int> messaggiRepartiMostrati = new HashSet<int>();
        /// <summary>
        /// Set and cleared only on the UI thread: before the await, and in the finally that resumes
        /// on the dispatcher after it.
        /// </summary>
        private bool invioRepartiInCorso;
        private bool invioEmailInCorso;
        /// <summary>
        /// Null while released, which is what RiprendiLettoreBarcode checks before starting a new
        /// reader.
        /// </summary>
        private LettoreBarcodeSeriale lettoreBarcode;
        private List<GruppoPianificazioneAsporto> pianificazione = new List<GruppoPianificazioneAsporto>();

        /// <summary>
        /// The timers are wired here but started only in Window_Loaded, after the rooms have been
        /// read.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            StatoLicenza.Verifica();
            // Stored as a double so XAML can use it for the table buttons' widths, which are
            // double properties.
            Resources["LarghezzaPulsantiTavoli"] = (double)ImpostazioniProgramma.LarghezzaPulsantiTavoli;
            // With no logged-in session the name shows empty instead of failing.
            UtenteCollegato.Text = SessioneUtente.Corrente?.NomeCompleto ?? string.Empty;
            ApplicaImpostazioni();
            timerSale.Tick += (s, e) => AggiornaSale();
            timerReparti.Tick += (s, e) => InviaComandeReparti();
            timerEmail.Tick += (s, e) => InviaEmail();
            timerMessaggi.Tick += (s, e) => LeggiRichiesteWeb();
        }

        /// <summary>
        /// The working day changes at OraCambioGiornata, so after midnight and before that hour
        /// the tables, bookings and cash totals still belong to the previous day.
        /// </summary>
        private static DateTime Giornata => DateTime.Now.AddHours(-ImpostazioniProgramma.OraCambioGiornata).Date;

        /// <summary>
        /// A failure to read the rooms is shown but does not stop the reader or the timers from
        /// starting, so a later tick can still refresh the screen.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Sale.ItemsSource = archivio.LeggiSale();
                // Setting SelectedIndex raises Sale_SelectionChanged, which loads the first room's
                // tables.
                if (Sale.Items.Count > 0) Sale.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossibile leggere le sale.\n\n" + ex.Message, "Sale", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            RiprendiLettoreBarcode();
            timerSale.Start();
            timerReparti.Start();
            timerEmail.Start();
            timerMessaggi.Start();
        }

        /// <summary>
        /// Coming back to this window restarts the reader only when it is released and no comanda
        /// is still open.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            RiprendiLettoreBarcode();
        }

        /// <summary>
        /// Stopping the timers and freeing the serial port keeps ticks and scans from reaching a
        /// closed window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            timerSale.Stop();
            timerReparti.Stop();
            timerEmail.Stop();
            timerMessaggi.Stop();
            RilasciaLettoreBarcodePerComanda();
        }

        /// <summary>
        /// Called at construction and again after the settings dialog is confirmed, so toggled bars
        /// and the QR button follow the new values.
        /// </summary>
        private void ApplicaImpostazioni()
        {
            BarraRapida.Visibility = ImpostazioniProgramma.MostraBarraRapida ? Visibility.Visible : Visibility.Collapsed;
            BarraRapidaEstesa.Visibility = ImpostazioniProgramma.BarraRapidaEstesa ? Visibility.Visible : Visibility.Collapsed;
            RichiesteQr.Visibility = ImpostazioniProgramma.DisabilitaGestioneOrdiniQr ? Visibility.Collapsed : Visibility.Visible;
        }

        #region Sale e tavoli

        private void Sale_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AggiornaSale();
        }

        /// <summary>
        /// Errors go to the status bar, not a dialog, because this runs every 10 seconds and after
        /// every window closes.
        /// </summary>
        private void AggiornaSale()
        {
            try
            {
                // With no room selected the tables are left as they are, while the plan and the QR
                // count still refresh.
                if (Sale.SelectedItem is Sala sala)
                {
                    List<Tavolo> tavoli = archivio.LeggiTavoli(sala.IdSala, Giornata);
                    // Tables with no position set are laid out in rows instead of all at the
                    // top-left corner of the map.
                    Tavoli.ItemsPanel = (ItemsPanelTemplate)Resources[tavoli.Any(t => t.DaAlto != 0 || t.DaSinistra != 0) ? "PiantaTavoli" : "ElencoTavoli"];
                    Tavoli.ItemsSource = tavoli;
                }
                AggiornaPianificazione();
                if (!ImpostazioniProgramma.DisabilitaGestioneOrdiniQr)
                {
                    int richieste = archivio.LeggiComandeSospese().Count;
                    // The count is shown only when above zero, e.g. 3 pending gives "RICHIESTE QR
                    // (3)".
                    RichiesteQr.Content = richieste > 0 ? "RICHIESTE QR (" + richieste + ")" : "RICHIESTE QR";
                }
            }
            catch (Exception ex) { StatoInvio.Text = ex.Message; }
        }

        /// <summary>
        /// Groups the takeaway quantities by pickup slot; a department reaching LimiteQuantitaFascia
        /// marks the slot, one going past it marks it as over the limit.
        /// </summary>
        private void AggiornaPianificazione()
        {
            // Example with LimiteQuantitaFascia 10: a slot with kitchen 10 and bar 4 reaches the
            // limit but does not exceed it. With kitchen at 11 both flags are set. Fascia is taken
            // from the slot's first row, so all rows of one IdTurno are expected to carry the same
            // one.
            pianificazione = archivio.LeggiPianificazioneAsporto(Giornata)
                .GroupBy(r => r.IdTurno)
                .Select(g =>
                {
                    // Quantities are summed per department within the slot, and only these
                    // per-department sums are compared with the limit, not the slot total.
                    var perReparto = g.GroupBy(r => r.Reparto).Select(r => r.Sum(x => x.Quantita)).ToList();
                    return new GruppoPianificazioneAsporto
                    {
                        IdTurno = g.Key,
                        Fascia = g.First().Fascia,
                        Righe = g.ToList(),
                        RaggiungeLimiteReparto = perReparto.Any(q => q >= ImpostazioniProgramma.LimiteQuantitaFascia),
                        SuperaLimite = perReparto.Any(q => q > ImpostazioniProgramma.LimiteQuantitaFascia)
                    };
                }).ToList();
            Pianificazione.ItemsSource = pianificazione;
            // The panel stays hidden on days with no takeaway slots unless the setting forces it
            // visible.
            PannelloPianificazione.Visibility = ImpostazioniProgramma.MostraSemprePianificazioneAsporto || pianificazione.Count > 0
                ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Buttons in the table template carry their Tavolo as DataContext. Any other sender gives
        /// null, which every caller checks.
        /// </summary>
        private static Tavolo TavoloDa(object sender) => (sender as FrameworkElement)?.DataContext as Tavolo;

        /// <summary>
        /// A table with no open order asks for covers and starts one. A single open order opens
        /// directly. More than one asks which order to open, and cancelling that choice opens
        /// nothing.
        /// </summary>
        private void Tavolo_Click(object sender, RoutedEventArgs e)
        {
            Tavolo tavolo = TavoloDa(sender);
            if (tavolo == null) return;
            if (!tavolo.IdOrdineAperto.HasValue) { NuovaComanda(tavolo, null); return; }
            int idOrdine = tavolo.IdOrdineAperto.Value;
            if (tavolo.NumeroComandeAperte > 1)
            {
                var scelta = new ComandeTavoloWindow(tavolo) { Owner = this };
                if (scelta.ShowDialog() != true || scelta.OrdineSelezionato == null) return;
                idOrdine = scelta.OrdineSelezionato.IdOrdine;
            }
            // Covers are passed as 0 for an existing order, since only a new comanda asks for
            // them.
            ApriComanda(new ComandaWindow(idOrdine, tavolo.Descrizione, tavolo.IdTavolo, 0));
        }

        private void NuovaComandaTavolo_Click(object sender, RoutedEventArgs e)
        {
            Tavolo tavolo = TavoloDa(sender);
            if (tavolo != null) NuovaComanda(tavolo, null);
        }

        /// <summary>
        /// uidQr is the scanned menu QR to pair with the new comanda, or null from a table click.
        /// Cancelling the covers dialog creates nothing.
        /// </summary>
        private void NuovaComanda(Tavolo tavolo, Guid? uidQr)
        {
            var coperti = new CopertiWindow(tavolo.Descrizione) { Owner = this };
            if (coperti.ShowDialog() != true) return;
            ApriComanda(new ComandaWindow(null, tavolo.Descrizione, tavolo.IdTavolo, coperti.NumeroCoperti, null, false, false, uidQr));
        }

        private void ComandeTavolo_Click(object sender, RoutedEventArgs e)
        {
            Tavolo tavolo = TavoloDa(sender);
            if (tavolo == null) return;
            var scelta = new ComandeTavoloWindow(tavolo) { Owner = this };
            if (scelta.ShowDialog() == true && scelta.OrdineSelezionato != null)
                ApriComanda(new ComandaWindow(scelta.OrdineSelezionato.IdOrdine, tavolo.Descrizione, tavolo.IdTavolo, 0));
        }

        /// <summary>
        /// The selected printers' tickets are flagged for printing again, then a send is started at
        /// once instead of waiting up to 5 seconds. If a run is already going, the flagged rows are
        /// left for a later tick.
        /// </summary>
        private void RistampaReparti_Click(object sender, RoutedEventArgs e)
        {
            Tavolo tavolo = TavoloDa(sender);
            if (tavolo == null || !tavolo.IdOrdineAperto.HasValue) return;
            try
            {
                var ristampa = new RistampaRepartiWindow(tavolo.Descrizione, archivio.LeggiStampantiComanda()) { Owner = this };
                if (ristampa.ShowDialog() != true) return;
                archivio.ReimpostaStampaComandaPerReparti(tavolo.IdOrdineAperto.Value, ristampa.IdMarcheSelezionate);
                InviaComandeReparti();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Ristampa reparti", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void QrConto_Click(object sender, RoutedEventArgs e) { CreaQr(TavoloDa(sender), false); }

        private void QrMenu_Click(object sender, RoutedEventArgs e) { CreaQr(TavoloDa(sender), true); }

        /// <summary>
        /// soloConsultazione true makes a menu QR labelled with the table only. False makes a bill
        /// QR labelled with the progressive number returned by the repository, e.g. "T4 - CONTO 2".
        /// </summary>
        private void CreaQr(Tavolo tavolo, bool soloConsultazione)
        {
            if (tavolo == null) return;
            try
            {
                Guid uid = archivio.CreaQrConto(tavolo.IdTavolo, out int progressivo, soloConsultazione);
                // QrLetto parses this same form back by looking for "q=".
                string url = ImpostazioniProgramma.IndirizzoBaseQr() + "/guest.php?q=" + uid;
                string sala = (Sale.SelectedItem as Sala)?.Descrizione ?? string.Empty;
                StampaQrTavolo.Stampa(sala, soloConsultazione ? tavolo.Descrizione : tavolo.Descrizione + " - CONTO " + progressivo, url, soloConsultazione);
                AggiornaSale();
            }
            catch (Exception ex) { MessageBox.Show("Impossibile creare il QR.\n\n" + ex.Message, "QR tavolo", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void MessaggioOspiti_Click(object sender, RoutedEventArgs e)
        {
            Tavolo tavolo = TavoloDa(sender);
            if (tavolo == null) return;
            var testo = new ModificaDescrizioneWindow(string.Empty, "Messaggio agli ospiti - " + tavolo.Descrizione, "Messaggio") { Owner = this };
            if (testo.ShowDialog() != true) return;
            try
            {
                // A return of 0 means no guest received the message, which is reported as the
                // table having no active bill QR.
                if (archivio.InviaMessaggioOspitiTavolo(tavolo.IdTavolo, testo.TestoModificato) == 0)
                    MessageBox.Show("Il tavolo non ha un QR conto attivo: nessun ospite riceverà il messaggio.", "Messaggio agli ospiti", MessageBoxButton.OK, MessageBoxImage.Information);
                else NotificaDissolvenza.Mostra("Messaggio inviato agli ospiti.");
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Messaggio agli ospiti", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        /// <summary>
        /// Takeaway and delivery comande have no table and carry the working day. Delivery differs
        /// only by the extra true argument.
        /// </summary>
        private void Asporto_Click(object sender, RoutedEventArgs e) { ApriComanda(new ComandaWindow(null, "ASPORTO", null, 0, Giornata)); }

        private void Delivery_Click(object sender, RoutedEventArgs e) { ApriComanda(new ComandaWindow(null, "DELIVERY", null, 0, Giornata, true)); }

        /// <summary>
        /// Modal, so this returns only after the comanda closes. The reader is restored and the
        /// room refreshed to show what the comanda changed.
        /// </summary>
        private void ApriComanda(ComandaWindow comanda)
        {
            comanda.Owner = this;
            comanda.ShowDialog();
            RiprendiLettoreBarcode();
            AggiornaSale();
        }

        #endregion

        #region Lettore barcode

        /// <summary>
        /// Frees the serial port for a comanda that opens its own reader.
        /// </summary>
        public void RilasciaLettoreBarcodePerComanda()
        {
            // Disposing frees the serial port so a comanda can open it. The null lets
            // RiprendiLettoreBarcode start a new reader later.
            lettoreBarcode?.Dispose();
            lettoreBarcode = null;
        }

        /// <summary>
        /// A comanda releases the reader while it is open; it comes back once no comanda is left
        /// open, also after a counter-sale comanda opened at start.
        /// </summary>
        private void RiprendiLettoreBarcode()
        {
            // Looks at every window of the application, not only those owned here, so any open
            // comanda keeps the reader released.
            if (lettoreBarcode == null && !Application.Current.Windows.OfType<ComandaWindow>().Any()) AvviaLettoreBarcode();
        }

        /// <summary>
        /// The current reader is released first so a port or speed changed in the settings takes
        /// effect. An empty port setting leaves the reader off.
        /// </summary>
        private void AvviaLettoreBarcode()
        {
            RilasciaLettoreBarcodePerComanda();
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.PortaBarcode)) return;
            try
            {
                lettoreBarcode = new LettoreBarcodeSeriale();
                // BeginInvoke runs QrLetto on the UI thread, whatever thread raises CodiceLetto.
                lettoreBarcode.CodiceLetto += codice => Dispatcher.BeginInvoke(new Action(() => QrLetto(codice)));
                lettoreBarcode.Avvia(ImpostazioniProgramma.PortaBarcode, ImpostazioniProgramma.VelocitaBarcode);
            }
            catch (Exception ex)
            {
                // After a failure the field is null again, so each later activation of the window
                // retries the port.
                RilasciaLettoreBarcodePerComanda();
                StatoInvio.Text = "Lettore barcode non disponibile sulla porta " + ImpostazioniProgramma.PortaBarcode + ": " + ex.Message;
            }
        }

        /// <summary>
        /// A guest QR (its guest.php link or the bare code) opens the comanda it belongs to; a QR of
        /// a table not yet used is paired with an open comanda of that table, or starts a new one.
        /// </summary>
        private void QrLetto(string codice)
        {
            // Scans are ignored while another window has focus or QR ordering is turned off.
            if (!IsActive || ImpostazioniProgramma.DisabilitaGestioneOrdiniQr) return;
            // A link "…/guest.php?q=GUID" is parsed from after "q=", and a bare GUID is parsed
            // whole. Anything after the GUID makes TryParse fail.
            int posizione = codice.IndexOf("q=", StringComparison.OrdinalIgnoreCase);
            if (!Guid.TryParse(posizione >= 0 ? codice.Substring(posizione + 2) : codice, out Guid uid))
            {
                NotificaDissolvenza.Mostra("Codice non riconosciuto: " + codice);
                return;
            }
            try
            {
                // A bill QR already bound to an order opens that order directly.
                OrdineAperto ordine = archivio.LeggiComandaDaQrConto(uid);
                if (ordine != null) { ApriComanda(new ComandaWindow(ordine.IdOrdine, ordine.Destinazione, ordine.IdTavolo, 0)); return; }
                Tavolo tavolo = archivio.LeggiTavoloQrMenuDaAbbinare(uid);
                if (tavolo == null) { NotificaDissolvenza.Mostra("QR già usato o non più attivo."); return; }
                // Only open orders with no bill QR (NumeroContoQr 0) can take the menu QR. With
                // none, a new comanda is started carrying the uid.
                if (archivio.LeggiComandeAperteDelTavolo(tavolo.IdTavolo).Any(c => c.NumeroContoQr == 0))
                {
                    var scelta = new ComandeTavoloWindow(tavolo, true) { Owner = this };
                    if (scelta.ShowDialog() != true || scelta.OrdineSelezionato == null) return;
                    archivio.AbbinaQrMenuAComanda(uid, scelta.OrdineSelezionato.IdOrdine);
                    ApriComanda(new ComandaWindow(scelta.OrdineSelezionato.IdOrdine, tavolo.Descrizione, tavolo.IdTavolo, 0));
                }
                else NuovaComanda(tavolo, uid);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "QR", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        #endregion

        #region Invii periodici

        /// <summary>
        /// Full department run (tickets, cancellations, department messages) off the UI thread;
        /// a run still going skips the tick.
        /// </summary>
        private async void InviaComandeReparti()
        {
            // A second call while a run is going returns at once, and the next tick tries again.
            if (invioRepartiInCorso) return;
            invioRepartiInCorso = true;
            try
            {
                // A fresh repository is used because this runs off the UI thread.
                List<string> errori = await Task.Run(() => InvioComandeReparti.InviaPendenti(new RistoranteRepository()));
                // StatoInvio is shared with other senders, so a clean run also clears a message
                // another one left there.
                StatoInvio.Text = errori.Count > 0 ? string.Join(" | ", errori) : string.Empty;
            }
            catch (Exception ex) { StatoInvio.Text = ex.Message; }
            finally { invioRepartiInCorso = false; }
        }

        /// <summary>
        /// Only failures reach the status bar; a successful run leaves it unchanged.
        /// </summary>
        private async void InviaEmail()
        {
            if (invioEmailInCorso) return;
            invioEmailInCorso = true;
            try { await Task.Run(() => InvioEmailComanda.InviaPendenti()); }
            catch (Exception ex) { StatoInvio.Text = ex.Message; }
            finally { invioEmailInCorso = false; }
        }

        /// <summary>
        /// Web and department-screen messages stay on screen until tapped, which marks them read;
        /// pre-bills asked from the web are printed and confirmed.
        /// </summary>
        private void LeggiRichiesteWeb()
        {
            // Runs synchronously on the UI thread every 5 seconds. Any exception ends the whole
            // pass, and whatever remains is retried on the next tick.
            try
            {
                // HashSet.Add returns false for ids already on screen, so Where lets through only
                // new ones and records them as it goes. With the key being IdOrdine, a second
                // message for the same order waits until the first is confirmed.
                foreach (MessaggioWeb messaggio in archivio.LeggiMessaggiWeb().Where(m => messaggiWebMostrati.Add(m.IdOrdine)))
                {
                    int idOrdine = messaggio.IdOrdine;
                    NotificaDissolvenza.MostraFincheConfermato(messaggio.Tavolo + ": " + messaggio.Testo, () =>
                    {
                        archivio.ConfermaMessaggioWeb(idOrdine);
                        // Forgetting the id after marking the message read lets a newer message of
                        // the same order show on a later poll.
                        messaggiWebMostrati.Remove(idOrdine);
                    });
                }
                if (ImpostazioniProgramma.RiceviMessaggiSchermoReparti)
                    foreach (MessaggioWeb messaggio in archivio.LeggiMessaggiReparti().Where(m => messaggiRepartiMostrati.Add(m.IdMessaggio)))
                    {
                        int idMessaggio = messaggio.IdMessaggio;
                        NotificaDissolvenza.MostraFincheConfermato(messaggio.Tavolo + ": " + messaggio.Testo, () => archivio.ConfermaMessaggioReparto(idMessaggio));
                    }
                // Each request is confirmed only after its print returns. If printing throws, the
                // request stays pending and is printed again on a later tick.
                foreach (int idOrdine in archivio.LeggiRichiestePreconto())
                {
                    // Same lines and amount the bill window starts from: what is not yet documented.
                    List<RigaContoParziale> righe = archivio.LeggiRigheContoParziale(idOrdine);
                    foreach (RigaContoParziale riga in righe)
                    {
                        // All remaining quantity is billed, and lines already documented are left
                        // unselected, matching the bill window's starting state.
                        riga.QuantitaDaDocumentare = riga.QuantitaResidua;
                        riga.Selezionata = !riga.Documentata;
                    }
                    // Example: a line with Totale 30.00 and Quantita 3, with 2 left to document,
                    // adds 30 × 2 / 3 = 20.00. Rounding is per line before summing. Lines with
                    // zero quantity are skipped to avoid dividing by zero.
                    decimal totale = righe.Where(r => r.Quantita > 0)
                        .Sum(r => decimal.Round(r.Totale * (decimal)r.QuantitaDaDocumentare / (decimal)r.Quantita, 2));
                    StampaPreconto.Stampa(righe, totale, archivio.LeggiIntestazionePreconto(idOrdine));
                    archivio.ConfermaPrecontoStampato(idOrdine);
                }
            }
            catch (Exception ex) { StatoInvio.Text = ex.Message; }
        }

        #endregion

        #region Barra strumenti

        private void Articoli_Click(object sender, RoutedEventArgs e) { new ArticoliWindow { Owner = this }.ShowDialog(); }

        private void Magazzino_Click(object sender, RoutedEventArgs e) { new MagazzinoWindow { Owner = this }.ShowDialog(); }

        private void Statistiche_Click(object sender, RoutedEventArgs e) { new StatisticheWindow { Owner = this }.ShowDialog(); }

        /// <summary>
        /// Rooms are reloaded because the configuration may have changed them, and the first one is
        /// selected again.
        /// </summary>
        private void Configurazioni_Click(object sender, RoutedEventArgs e)
        {
            new ConfigurazioniWindow { Owner = this }.ShowDialog();
            Sale.ItemsSource = archivio.LeggiSale();
            if (Sale.Items.Count > 0) Sale.SelectedIndex = 0;
        }

        private void Impostazioni_Click(object sender, RoutedEventArgs e)
        {
            // A cancelled settings dialog changes nothing. A confirmed one reapplies the bars,
            // reopens the reader with the new port and refreshes the room.
            if (new ImpostazioniWindow { Owner = this }.ShowDialog() != true) return;
            ApplicaImpostazioni();
            AvviaLettoreBarcode();
            AggiornaSale();
        }

        private void Prenotazioni_Click(object sender, RoutedEventArgs e)
        {
            new PrenotazioneWindow(Giornata) { Owner = this }.ShowDialog();
            AggiornaSale();
        }

        private void TavoliChiusi_Click(object sender, RoutedEventArgs e)
        {
            new TavoliChiusiWindow(Giornata) { Owner = this }.ShowDialog();
            AggiornaSale();
        }

        private void ComandeAperte_Click(object sender, RoutedEventArgs e)
        {
            var elenco = new ComandeAperteWindow { Owner = this };
            if (elenco.ShowDialog() == true && elenco.OrdineSelezionato != null)
                ApriComanda(new ComandaWindow(elenco.OrdineSelezionato.IdOrdine, elenco.OrdineSelezionato.Destinazione, elenco.OrdineSelezionato.IdTavolo, 0));
        }

        /// <summary>
        /// Double-clicking a slot lists the open orders of that pickup slot for the working day.
        /// </summary>
        private void Pianificazione_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!(Pianificazione.SelectedItem is GruppoPianificazioneAsporto fascia)) return;
            var elenco = new ComandeAperteWindow(fascia.IdTurno, Giornata) { Owner = this };
            if (elenco.ShowDialog() == true && elenco.OrdineSelezionato != null)
                ApriComanda(new ComandaWindow(elenco.OrdineSelezionato.IdOrdine, elenco.OrdineSelezionato.Destinazione, elenco.OrdineSelezionato.IdTavolo, 0));
        }

        /// <summary>
        /// The list is non-modal and stays open. After each opened comanda closes, the list is
        /// reloaded so handled requests drop off.
        /// </summary>
        private void RichiesteQr_Click(object sender, RoutedEventArgs e)
        {
            var richieste = new ComandeSospeseWindow { Owner = this };
            richieste.RichiestaDaAprire += richiesta =>
            {
                ApriComanda(new ComandaWindow(richiesta.IdOrdine, richiesta.Tavolo, richiesta.IdTavolo, 0));
                richieste.AggiornaElenco();
            };
            richieste.Show();
        }

        /// <summary>
        /// Tables are read for every room, not only the selected one, together with the day's
        /// bookings.
        /// </summary>
        private void StampaSale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<Sala> sale = archivio.LeggiSale();
                StampaSale.Stampa(sale, sale.ToDictionary(s => s.IdSala, s => archivio.LeggiTavoli(s.IdSala, Giornata)),
                    archivio.LeggiPrenotazioni(Giornata), Giornata);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Stampa sale", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        /// <summary>
        /// Shows the day's receipts, sends the daily close to the register and, when the setting
        /// asks for it, deletes the receipts never printed.
        /// </summary>
        private void ChiusuraCassa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Example with OraCambioGiornata 4: at 02:30 on the 11th Giornata is the 10th, so
                // receipts from 04:00 on the 10th to 04:00 on the 11th are counted.
                DateTime inizio = Giornata.AddHours(ImpostazioniProgramma.OraCambioGiornata);
                DateTime fine = inizio.AddDays(1);
                // Italian formatting uses a comma decimal separator, e.g. 12.5 prints as "€
                // 12,50".
                CultureInfo it = CultureInfo.GetCultureInfo("it-IT");
                decimal totale = archivio.LeggiTotaleDocumentiCommerciali(inizio, fine, out int documenti);
                decimal stampati = archivio.LeggiTotaleDocumentiCommercialiStampati(inizio, fine);
                string riepilogo = "Documenti commerciali: " + documenti + "\nTotale: " + totale.ToString("€ 0.00", it)
                    + "\nStampati: " + stampati.ToString("€ 0.00", it) + "\n\n"
                    + string.Join("\n", archivio.LeggiDocumentiCommercialiPerCameriere(inizio, fine).Select(c => c.Cameriere + ": " + c.Documenti + " - " + c.Incasso.ToString("€ 0.00", it)))
                    + "\n\nEseguire la chiusura giornaliera del registratore?";
                // Answering No leaves the register and the stored receipts untouched.
                if (MessageBox.Show(riepilogo, "Chiusura cassa", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
                // The register close comes first, so if it throws, no unprinted receipt is
                // deleted.
                RegistratoreCassaFactory.Crea().ChiusuraSerale();
                if (ImpostazioniProgramma.EliminaDocumentiNonStampatiChiusura)
                    NotificaDissolvenza.Mostra("Documenti non stampati eliminati: " + archivio.EliminaDocumentiCommercialiNonStampati());
                AggiornaSale();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Chiusura cassa", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        #endregion
    }
}
