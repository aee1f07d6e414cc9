/*
 * Builds and edits one order ticket in a WPF window. It opens an existing order or starts a new
 * one, then lets the user add article rows from category buttons, a search dialog or a serial
 * barcode reader, attach additions, combo components and covers, and change quantities, prices,
 * descriptions and course priority. The list `righe` is the shared working state: each edit flags
 * rows as Nuova, Modificata or Eliminata, and AggiornaRighe then rebuilds the grouped,
 * parent-then-children view and the total. Salva creates the order on its first save, writes the
 * flagged rows and the header, and replaces `righe` with what the archive returns. In counter-sale
 * mode, saving or finishing a document clears the window for the next sale instead of closing it.
 * At construction the main window is asked to release its barcode reader; this window starts its
 * own on Loaded and disposes it on Closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ComandaWindow : Window
    {
        /// <summary>
        /// Null until the order exists in the archive. Salva and UnisciTavoli_Click set it when
        /// they create the order. A fully documented takeaway order or a counter-sale reset sets it
        /// back to null.
        /// </summary>
        private int? idOrdine;
        /// <summary>
        /// Null means no table (takeaway, delivery or counter). Salva derives it again from the
        /// table combo, where the pseudo-item with id 0 stands for no table.
        /// </summary>
        private int? idTavolo;
        private readonly int numeroCoperti;
        /// <summary>
        /// True only when the window opened with no table, for takeaway, delivery or counter sale.
        /// Salva uses it to decide whether the pickup date and shift are written.
        /// </summary>
        private readonly bool aperturaAsporto;
        private readonly bool delivery;
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        /// <summary>
        /// Always kept as a date with no time part. It comes from the constructor argument or from
        /// the date saved on the order.
        /// </summary>
        private DateTime dataRitiro;
        /// <summary>
        /// Working rows, including those flagged Eliminata. Those rows stay in the list so Salva
        /// can pass the deletions on, and AggiornaRighe only hides them from the view.
        /// </summary>
        private List<DettaglioComanda> righe;
        private Cliente cliente;
        private string numeroComanda;
        private string cameriereComanda;
        /// <summary>
        /// Amount of the last fully documented takeaway order. It is shown instead of € 0,00 while
        /// the list is empty, and AggiornaRighe clears it as soon as any visible row exists.
        /// </summary>
        private decimal? totaleUltimoDocumento;
        public bool ModalitaVenditaBanco { get; set; }
        /// <summary>
        /// Set only by TornaAlleSale_Click. Comanda_Closing resets it to false when the user
        /// cancels the close.
        /// </summary>
        public bool RitornaAlleSale { get; private set; }
        /// <summary>
        /// While true, Salva never sends rows to the departments, and the QR confirmation menu is
        /// shown.
        /// </summary>
        private bool ordineSospeso;
        /// <summary>
        /// Passed to CreaOrdine whenever this window creates the order.
        /// </summary>
        private readonly Guid? uidQrNuovaComanda;
        /// <summary>
        /// Stays null when no port is configured or when opening the port failed.
        /// </summary>
        private LettoreBarcodeSeriale lettoreBarcode;

        /// <summary>
        /// `ordine` is an existing order id, or null for a new one. `tavolo` is a destination text,
        /// checked against ASPORTO and DELIVERY only when no table id results. `coperti` sets the
        /// quantity of the automatic cover row on new orders.
        /// </summary>
        public ComandaWindow(int? ordine, string tavolo, int? tavoloId, int coperti,
            DateTime? dataAsporto = null, bool delivery = false, bool venditaBanco = false, Guid? uidQrNuovaComanda = null)
        {
            InitializeComponent();
            ModalitaVenditaBanco = venditaBanco;
            TornaAlleSaleMenu.Visibility = ModalitaVenditaBanco ? Visibility.Visible : Visibility.Collapsed;
            ComandeAperteMenu.Visibility = ModalitaVenditaBanco ? Visibility.Visible : Visibility.Collapsed;

            // Clamped to 10–28. A setting of 40 gives 28 for rows, 25 for additions and 26 for
            // combo components. A setting of 5 gives 10, and both derived sizes fall to their
            // floor of 8.
            int dimensioneFontRighe = Math.Max(10, Math.Min(28, ImpostazioniProgramma.DimensioneFontRigheComanda));
            Resources["DimensioneFontRigheComanda"] = (double)dimensioneFontRighe;
            Resources["DimensioneFontAggiunteComanda"] = (double)Math.Max(8, dimensioneFontRighe - 3);
            Resources["DimensioneFontComponentiComboComanda"] = (double)Math.Max(8, dimensioneFontRighe - 2);
            // Article button width is clamped to 90–300 whatever the setting holds.
            Resources["LarghezzaPulsantiArticoli"] = (double)Math.Max(90, Math.Min(300, ImpostazioniProgramma.LarghezzaPulsantiArticoli));

            (System.Windows.Application.Current.MainWindow as MainWindow)?.RilasciaLettoreBarcodePerComanda();
            PulsanteLiberaTavolo.IsEnabled = ImpostazioniProgramma.AbilitaLiberaTavolo;
            NotificaDissolvenza.NascondiDuranteComanda();
            // Disposes whichever reader is current at close time, including one started again
            // after a nested window.
            Closed += (s, a) =>
            {
                lettoreBarcode?.Dispose();
                NotificaDissolvenza.RiattivaDopoComanda();
            };
            this.uidQrNuovaComanda = uidQrNuovaComanda;
            idOrdine = ordine;
            // Only existing orders can be suspended, so the archive is not asked for a new one.
            ordineSospeso = ordine.HasValue && archivio.OrdineESospeso(ordine.Value);
            // For an existing order the table is read from the archive and the tavoloId argument
            // is ignored.
            idTavolo = ordine.HasValue ? archivio.LeggiTavoloPrincipaleOrdine(ordine.Value) : tavoloId;
            numeroCoperti = coperti;
            // Delivery is either requested explicitly or inferred from the destination text
            // "DELIVERY" (any case) when no table is set.
            this.delivery = delivery || (!idTavolo.HasValue && string.Equals(tavolo, "DELIVERY", StringComparison.OrdinalIgnoreCase));
            // For example, tavolo "asporto" with no table gives true. Any table id gives false,
            // even in counter-sale mode.
            aperturaAsporto = !idTavolo.HasValue && ((string.Equals(tavolo, "ASPORTO", StringComparison.OrdinalIgnoreCase) || this.delivery) || ModalitaVenditaBanco);
            dataRitiro = (dataAsporto ?? DateTime.Today).Date;
            ConfermaRichiestaQrMenu.Visibility = ordineSospeso ? Visibility.Visible : Visibility.Collapsed;
            SeparatoreConfermaQr.Visibility = ordineSospeso ? Visibility.Visible : Visibility.Collapsed;
            // The reprint item is shown only when the archive has a QR for this order. Its click
            // handler checks this again and hides the item if the QR has gone.
            RistampaTalloncinoQrMenu.Visibility = ordine.HasValue && archivio.LeggiQrContoOrdine(ordine.Value) != null
                ? Visibility.Visible
                : Visibility.Collapsed;
            // The waiter stored on the order wins. A new order takes the current user's full name,
            // or an empty string when there is no session.
            cameriereComanda = ordine.HasValue ? archivio.LeggiCameriereOrdine(ordine.Value) : SessioneUtente.Corrente?.NomeCompleto ?? string.Empty;
            numeroComanda = ordine.HasValue ? archivio.LeggiNumeroOrdine(ordine.Value).ToString() : "Nuova comanda";
            var tavoli = archivio.LeggiTavoliPerPrenotazioni();
            // The pseudo-table with id 0 lets SelectedValue 0 show ASPORTO when idTavolo is null.
            // Salva, InviaAiReparti, UnisciTavoli_Click and the title code all treat id 0 as no
            // table.
            tavoli.Insert(0, new Tavolo { IdTavolo = 0, Descrizione = "ASPORTO" });
            TavoloSelezionato.ItemsSource = tavoli;
            TavoloSelezionato.SelectedValue = idTavolo ?? 0;
            AggiornaTitoloFinestra();
            // aperturaAsporto already covers counter sale without a table. The extra OR also shows
            // the panel in counter mode when a table is set.
            var mostraSelezioneRitiroAsporto = aperturaAsporto || ModalitaVenditaBanco;
            PannelloRitiroAsporto.Visibility = mostraSelezioneRitiroAsporto ? Visibility.Visible : Visibility.Collapsed;
            EtichettaTurno.Text = ModalitaVenditaBanco ? "Ora:" : this.delivery ? "Consegna:" : "Ritiro:";
            if (mostraSelezioneRitiroAsporto)
            {
                var turni = archivio.LeggiTurni();
                OraRitiroAsporto.ItemsSource = turni;
                DateTime? dataSalvata = ordine.HasValue ? archivio.LeggiDataRitiroOrdine(ordine.Value) : null;
                if (dataSalvata.HasValue) dataRitiro = dataSalvata.Value.Date;
                int? turnoSalvato = ordine.HasValue ? archivio.LeggiIdTurnoOrdine(ordine.Value) : null;
                // Picks the saved shift first, then the first shift not yet past, then the first
                // shift. For example, with shifts 12:00, 12:30 and 13:00 and no saved shift,
                // opening at 12:10 selects 12:30, and opening at 14:00 falls back to 12:00.
                OraRitiroAsporto.SelectedItem = turni.FirstOrDefault(t => turnoSalvato.HasValue && t.IdTurno == turnoSalvato.Value)
                    ?? turni.FirstOrDefault(t => t.Ora >= DateTime.Now.TimeOfDay)
                    ?? turni.FirstOrDefault();
            }
            if (ordine.HasValue)
            {
                Riferimento.Text = archivio.LeggiDescrizioneOrdine(ordine.Value);
                cliente = archivio.LeggiClienteOrdine(ordine.Value);
            }

            AggiornaClienteComanda();
            var categorie = archivio.LeggiCategorie();
            Categorie.ItemsSource = categorie;
            // Selecting the first category raises Categorie_SelectionChanged, which fills the
            // article buttons.
            if (categorie.Count > 0) Categorie.SelectedIndex = 0;

            righe = idOrdine.HasValue ? archivio.LeggiDettagli(idOrdine.Value) : new List<DettaglioComanda>();
            // The cover row is added automatically only to new orders, with the setting enabled,
            // at least one cover and a configured cover article id.
            if (!idOrdine.HasValue && ImpostazioniProgramma.AbilitaCoperto && coperti > 0 && Database.IdArticoloCoperto > 0)
            {
                var articoloCoperto = archivio.LeggiArticolo(Database.IdArticoloCoperto);
                if (articoloCoperto != null)
                {
                    DettaglioComanda coperto = CreaRiga(articoloCoperto, coperti);
                    coperto.Categoria = "COPERTI";
                    // Priority -1 is the value used here for rows that are not courses (covers,
                    // additions, combo components). Uscita_Click sets real priorities only on
                    // parent rows.
                    coperto.Priorita = -1;
                    righe.Add(coperto);
                }
            }
            // The first refresh also sets the category headers and the total for the loaded rows.
            AggiornaRighe();
            // Starting the reader is deferred to Loaded so that barcodes read before the window
            // exists cannot reach it.
            Loaded += (s, a) => AvviaLettoreBarcode();
        }


        /// <summary>
        /// Returns null unless the window opened as takeaway and a shift is selected.
        /// </summary>
        private int? IdTurnoRitiroSelezionato()
        {
            return aperturaAsporto && OraRitiroAsporto.SelectedItem is Turno turno ? turno.IdTurno : (int?)null;
        }
        /// <summary>
        /// The touch keyboard opens both on focus and on mouse press, so a second tap on an already
        /// focused box still opens it.
        /// </summary>
        private void Riferimento_GotFocus(object sender, RoutedEventArgs e) => TastieraTouch.Apri(Riferimento);
        private void Riferimento_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            => TastieraTouch.Apri(Riferimento);

        /// <summary>
        /// Overwrites the reference text with the client's non-blank fields joined by " - ". For
        /// example, a blank address gives "Ragione - Cellulare". Cancelling the dialog changes
        /// nothing.
        /// </summary>
        private void ClienteComanda_Click(object sender, RoutedEventArgs e)
        {
            var selettore = new SelezionaClienteWindow { Owner = this };
            if (selettore.ShowDialog() != true) return;
            cliente = selettore.ClienteSelezionato;
            Riferimento.Text = string.Join(" - ", new[] { cliente.Ragione, cliente.Indirizzo, cliente.Cellulare }
                .Where(valore => !string.IsNullOrWhiteSpace(valore)));
            AggiornaClienteComanda();
        }

        /// <summary>
        /// The button label, tooltip and background are the only signal in the window that a client
        /// is attached.
        /// </summary>
        private void AggiornaClienteComanda()
        {
            ClienteComanda.Content = cliente == null ? "Cliente" : "✓ Cliente";
            ClienteComanda.ToolTip = cliente == null ? "Seleziona cliente" : cliente.Etichetta;
            ClienteComanda.Background = cliente == null ? System.Windows.Media.Brushes.White : System.Windows.Media.Brushes.LightGoldenrodYellow;
        }

        private void Categorie_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Article buttons are reloaded from the archive on each category change.
            if (Categorie.SelectedItem is CategoriaArticolo categoria)
                Articoli.ItemsSource = archivio.LeggiArticoli(categoria.IdCategoria);
        }

        private void Articolo_Click(object sender, RoutedEventArgs e)
        {
            var articolo = ((Button)sender).DataContext as Articolo;
            var categoria = Categorie.SelectedItem as CategoriaArticolo;
            // A combo adds one priced parent row followed by zero-priced component rows that carry
            // their share of the price in ImportoStatistico.
            if (articolo.Combo)
            {
                var configurazione = archivio.LeggiComboCategorie(articolo.IdArticolo);
                if (configurazione.Count == 0)
                {
                    MessageBox.Show("Questo Menu Combo non ha categorie configurate.");
                    return;
                }
                var componenti = new List<Articolo>();
                // Opens one choice dialog per copy in each slot: slots with Quantita 2 and 1 open
                // three dialogs. Cancelling any of them returns before a single row is added.
                foreach (var riga in configurazione) for (int copia = 1; copia <= riga.Quantita; copia++)
                {
                    var sceltaWindow = new SceltaComboWindow(riga, copia) { Owner = this };
                    if (sceltaWindow.ShowDialog() != true) return;
                    componenti.Add(sceltaWindow.ArticoloSelezionato);
                }
                var padre = CreaRiga(articolo, 1);
                // Rows take the selected category's description, or ALTRO when none is selected.
                padre.Categoria = categoria == null ? "ALTRO" : categoria.Descrizione;
                righe.Add(padre);
                var totale = componenti.Sum(x => x.PrezzoLordo);
                // When the components' gross prices add up to zero or less, each component counts
                // as 1, so the price is split evenly by count.
                if (totale <= 0) totale = componenti.Count;
                decimal assegnato = 0;
                for (int i = 0; i < componenti.Count; i++)
                {
                    var componente = componenti[i];
                    var riga = CreaRiga(componente, 1);
                    decimal prezzoAttuale = componenti.Sum(x => x.PrezzoLordo) <= 0 ? 1 : componente.PrezzoLordo;
                    // Shares are proportional and rounded, and the last component takes the
                    // remainder so the shares add up to the parent total. For example, a parent of
                    // 12.00 with components priced 5.00, 3.00 and 2.00 gives 6.00, 3.60 and then
                    // 12.00 - 9.60 = 2.40.
                    decimal prezzoConIva = i == componenti.Count - 1 ? padre.Totale - assegnato : decimal.Round(padre.Totale * prezzoAttuale / totale, 2);
                    // Components carry no price, total or VAT, so only the parent counts in the
                    // total. The share lives in ImportoStatistico, and RigaPadre links the
                    // component to its parent for ordering, deletion and later resync.
                    assegnato += prezzoConIva; riga.PrezzoUnitario = 0; riga.Totale = 0; riga.ImportoIva = 0; riga.ImportoStatistico = prezzoConIva; riga.ComponenteCombo = true; riga.Motivazione = "Componente menu combo"; riga.RigaPadre = padre; riga.Categoria = padre.Categoria; riga.Priorita = -1;
                    righe.Add(riga);
                }
                // Selects and scrolls to the parent row, not to its components.
                AggiornaRighe(padre);
            }
            else { var riga = CreaRiga(articolo, 1); riga.Categoria = categoria == null ? "ALTRO" : categoria.Descrizione; righe.Add(riga); AggiornaRighe(riga); }
        }
        private void RicercaArticolo_Click(object sender, RoutedEventArgs e)
        {
            var ricerca = new RicercaArticoloComandaWindow { Owner = this };
            // Nothing is added when the dialog is cancelled or returns no article.
            if (ricerca.ShowDialog() != true || ricerca.ArticoloSelezionato == null) return;
            var articolo = ricerca.ArticoloSelezionato; var riga = CreaRiga(articolo, 1);
            riga.Categoria = string.IsNullOrWhiteSpace(articolo.Categoria) ? "ALTRO" : articolo.Categoria; righe.Add(riga); AggiornaRighe(riga);
        }
        private void AvviaLettoreBarcode()
        {
            // With no port configured, lettoreBarcode stays null and barcodes are simply not read.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.PortaBarcode)) return;
            try
            {
                lettoreBarcode = new LettoreBarcodeSeriale();
                lettoreBarcode.CodiceLetto += CodiceBarcodeLetto;
                lettoreBarcode.Avvia(ImpostazioniProgramma.PortaBarcode, ImpostazioniProgramma.VelocitaBarcode);
            }
            catch (Exception ex)
            {
                // A failed start leaves the field null, so Closed and ComandeAperteBanco_Click
                // find no reader to dispose.
                lettoreBarcode?.Dispose();
                lettoreBarcode = null;
                MessageBox.Show($"Impossibile aprire il lettore barcode sulla porta {ImpostazioniProgramma.PortaBarcode}.\n\n{ex.Message}",
                    "Lettore barcode", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void CodiceBarcodeLetto(string codice)
        {
            // Marshals each code onto the window's dispatcher, so the archive lookup and the
            // change to `righe` and the list run on the UI thread.
            Dispatcher.BeginInvoke(new Action(() => InserisciArticoloDaBarcode(codice)));
        }

        private void InserisciArticoloDaBarcode(string codice)
        {
            Articolo articolo;
            // Lookup errors and unknown codes appear only as a fading notification, so scanning is
            // never blocked by a modal dialog.
            try { articolo = archivio.LeggiArticoloDaBarcode(codice); }
            catch (Exception ex)
            {
                NotificaDissolvenza.Mostra($"Errore lettura barcode: {ex.Message}");
                return;
            }
            if (articolo == null) { NotificaDissolvenza.Mostra($"Barcode non trovato: {codice}"); return; }
            var riga = CreaRiga(articolo, 1);
            riga.Categoria = string.IsNullOrWhiteSpace(articolo.Categoria) ? "ALTRO" : articolo.Categoria;
            righe.Add(riga);
            AggiornaRighe(riga);
        }

        /// <summary>
        /// Computes totals from the net price and the VAT rate. For example, net 8.18 at 10% with
        /// quantity 2 gives net 16.36, unit gross 8.998 rounded to 9.00, total 18.00 and VAT 18.00
        /// - 16.36 = 1.64. A quantity of 0 (a "Senza" addition) gives zero for every amount.
        /// </summary>
        private DettaglioComanda CreaRiga(Articolo articolo, float quantita)
        {
            decimal importoNetto = decimal.Round(articolo.PrezzoNetto * (decimal)quantita, 2, MidpointRounding.AwayFromZero);
            decimal prezzoLordo = decimal.Round(articolo.PrezzoNetto * (1 + (decimal)articolo.Aliquota / 100), 2, MidpointRounding.AwayFromZero);
            decimal totaleRiga = decimal.Round(prezzoLordo * (decimal)quantita, 2, MidpointRounding.AwayFromZero);

            // EvidenziaNuova is true only for rows added to an order that is already saved. Every
            // created row starts as Nuova, so Salva will write it.
            return new DettaglioComanda
            {
                IdArticolo = articolo.IdArticolo,
                Descrizione = articolo.Descrizione,
                Quantita = quantita,
                PrezzoUnitario = articolo.PrezzoNetto,
                Totale = totaleRiga,
                ImportoIva = totaleRiga - importoNetto,
                Costo = articolo.Costo,
                Iva = articolo.Iva,
                Codice = articolo.Codice,
                Aggiunta = articolo.Aggiunta,
                MenuCombo = articolo.Combo,
                Aliquota = articolo.Aliquota,
                Priorita = 1,
                Nuova = true,
                EvidenziaNuova = idOrdine.HasValue
            };
        }

        private void AggiornaRighe(DettaglioComanda daSelezionare = null)
        {
            // With no row passed in, it tries to keep the current selection.
            var selezionata = daSelezionare ?? Righe.SelectedItem as DettaglioComanda;
            // Deleted rows are hidden here, but they stay in `righe` until Salva.
            var righeVisibili = OrdinaRigheConFigli(righe.Where(r => !r.Eliminata));
            // Any non-addition row described as COPERTO is regrouped under " COPERTO", with a
            // leading space. This replaces the "COPERTI" category set in the constructor.
            foreach (var coperto in righeVisibili.Where(r => !r.Aggiunta && string.Equals((r.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase)))
                coperto.Categoria = " COPERTO";
            foreach (var gruppo in righeVisibili.GroupBy(r => string.IsNullOrWhiteSpace(r.Categoria) ? "ALTRO" : r.Categoria))
            {
                // The header count leaves out additions and combo components. For example, two
                // pasta rows plus a "Senza" addition give "PRIMI  ·  2". The it-IT "0.##" format
                // shows 1.5 as "1,5".
                float quantita = gruppo.Where(r => !r.Aggiunta && !r.ComponenteCombo).Sum(r => r.Quantita);
                string intestazione = gruppo.Key + "  ·  " + quantita.ToString("0.##", CultureInfo.GetCultureInfo("it-IT"));
                foreach (var riga in gruppo) riga.CategoriaVisuale = intestazione;
            }
            Righe.ItemsSource = null;
            // A new list is built on every refresh, so each call gets a fresh default view.
            // Grouping is added only when the setting asks for it.
            var vista = System.Windows.Data.CollectionViewSource.GetDefaultView(righeVisibili);
            vista.GroupDescriptions.Clear();
            if (ImpostazioniProgramma.RaggruppaPerCategoria)
            {
                vista.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("CategoriaVisuale"));
            }
            Righe.ItemsSource = vista;
            // A selected row that has been deleted is not reselected. Scrolling waits for Loaded
            // priority so the new items have been laid out first.
            if (selezionata != null && !selezionata.Eliminata)
            {
                Righe.SelectedItem = selezionata;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Righe.UpdateLayout();
                    Righe.ScrollIntoView(selezionata);
                }), System.Windows.Threading.DispatcherPriority.Loaded);
            }

            // Components and "Senza" rows add zero, so the total equals the sum of the priced
            // rows.
            decimal totale = righeVisibili.Sum(r => r.Totale);
            // Shows the last document's amount only while the list is empty. Adding any visible
            // row clears it for good.
            if (righeVisibili.Count == 0 && totaleUltimoDocumento.HasValue)
                Totale.Text = string.Format(CultureInfo.GetCultureInfo("it-IT"), "€ {0:N2}", totaleUltimoDocumento.Value);
            else
            {
                totaleUltimoDocumento = null;
                Totale.Text = string.Format(CultureInfo.GetCultureInfo("it-IT"), "€ {0:N2}", totale);
            }
        }

        private static List<DettaglioComanda> OrdinaRigheConFigli(IEnumerable<DettaglioComanda> origine)
        {
            var tutte = origine.ToList();
            var righe = new List<DettaglioComanda>();
            // Roots are rows with neither an in-memory parent nor a stored parent id. OrderBy is
            // stable and sorts false before true, so COPERTO roots come first and the other roots
            // keep their list order.
            foreach (var padre in tutte.Where(r => r.RigaPadre == null && !r.IdRigaPadre.HasValue)
                .OrderBy(r => !string.Equals((r.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase)))
            {
                righe.Add(padre);
                // Each root is followed by its descendants, depth first, in list order.
                AggiungiFigliOrdinati(padre, tutte, righe);
            }
            // Rows whose parent is not in the input (for example, when the parent is deleted and
            // filtered out) are appended at the end rather than dropped.
            righe.AddRange(tutte.Where(r => !righe.Contains(r)));
            return righe;
        }

        private static void AggiungiFigliOrdinati(DettaglioComanda padre, List<DettaglioComanda> tutte, List<DettaglioComanda> risultato)
        {
            // A child matches its parent either by reference or, once the parent is saved, by
            // stored id. An IdMovimento of 0 marks an unsaved row, so no id match is tried for it.
            foreach (var figlio in tutte.Where(r => r.RigaPadre == padre || (padre.IdMovimento != 0 && r.IdRigaPadre == padre.IdMovimento)))
            {
                risultato.Add(figlio);
                AggiungiFigliOrdinati(figlio, tutte, risultato);
            }
        }

        private void Invia_Click(object sender, RoutedEventArgs e)
        {
            // Without a valid licence, the click does nothing and gives no message.
            if (!StatoLicenza.Valida) return;
            // Always sends to the departments, unless the order is suspended.
            Salva(true);
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TornaAlleSale_Click(object sender, RoutedEventArgs e)
        {
            if (!ModalitaVenditaBanco) return;
            // Turns off counter-sale start-up and saves it, so the next start goes to the rooms.
            ImpostazioniProgramma.AvviaVenditaBanco = false;
            ImpostazioniProgramma.Salva();
            // Set before Close because Comanda_Closing may still cancel the close and reset the
            // flag.
            RitornaAlleSale = true;
            Close();
        }


        private void ComandeAperteBanco_Click(object sender, RoutedEventArgs e)
        {
            if (!ModalitaVenditaBanco) return;
            // Order selection runs with both filters null.
            var selezione = new ComandeAperteWindow(null, null) { Owner = this };
            if (selezione.ShowDialog() != true || selezione.OrdineSelezionato == null) return;
            // This window's reader is released so the nested window, which is not in counter-sale
            // mode and opens with 0 covers, can open the port on its own Loaded.
            if (lettoreBarcode != null)
            {
                lettoreBarcode.Dispose();
                lettoreBarcode = null;
            }
            try
            {
                var ordine = selezione.OrdineSelezionato;
                var comanda = new ComandaWindow(ordine.IdOrdine, ordine.Destinazione, ordine.IdTavolo, 0) { Owner = this };
                comanda.ShowDialog();
            }
            finally { AvviaLettoreBarcode(); }
        }

        private void MessaggioTablet_Click(object sender, RoutedEventArgs e)
        {
            // Messages need a stored order id, so an unsaved comanda is refused.
            if (!idOrdine.HasValue)
            {
                MessageBox.Show("Salva prima la comanda, poi potrai inviare un messaggio al tablet.", "Messaggio", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            var finestra = new MessaggioTabletWindow(archivio.LeggiCamerieriRistorante(), archivio.LeggiIdUtenteOrdine(idOrdine.Value)) { Owner = this };
            if (finestra.ShowDialog() != true) return;
            // The recipient is whoever the dialog returns. The dialog is seeded with the
            // restaurant's waiters and the order's user.
            archivio.InviaMessaggioAlWeb(idOrdine.Value, finestra.TestoMessaggio, finestra.IdDestinatario);
            NotificaDissolvenza.Mostra("Messaggio inviato al tablet.");
        }

        private void MessaggioReparti_Click(object sender, RoutedEventArgs e)
        {
            if (!idOrdine.HasValue)
            {
                MessageBox.Show("Salva prima la comanda, poi potrai inviare un messaggio ai reparti.", "Messaggio ai reparti", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            var finestra = new MessaggioRepartiWindow(archivio.LeggiMarche()) { Owner = this };
            if (finestra.ShowDialog() != true) return;
            // The messages are queued for the departments chosen in the dialog, which lists the
            // brands returned by LeggiMarche.
            archivio.AccodaMessaggiReparti(idOrdine.Value, finestra.IdMarcheSelezionate, finestra.TestoMessaggio);
            NotificaDissolvenza.Mostra("Messaggio accodato per i reparti.");
        }

        /// <summary>
        /// Returns false only when nothing is flagged and no order exists yet. Otherwise the header
        /// at least is written.
        /// </summary>
        private bool Salva(bool chiudi, bool inviaAiReparti = true)
        {
            if (ordineSospeso)
                inviaAiReparti = false;

            var tavolo = TavoloSelezionato.SelectedItem as Tavolo;
            // The table is re-read from the combo, so choosing ASPORTO (id 0) clears a table set
            // earlier.
            idTavolo = tavolo != null && tavolo.IdTavolo != 0 ? tavolo.IdTavolo : (int?)null;
            bool aperturaAsportoSenzaTavolo = aperturaAsporto && !idTavolo.HasValue;
            bool asporto = aperturaAsportoSenzaTavolo && !this.delivery;
            // For example, a window opened for delivery where the user then picks a table gives
            // asporto = false, delivery = false and no shift.
            bool delivery = aperturaAsportoSenzaTavolo && this.delivery;
            int? turnoRitiro = aperturaAsportoSenzaTavolo ? IdTurnoRitiroSelezionato() : null;

            // With no flagged rows, only the header is written: table, reference, pickup data and
            // client.
            if (!righe.Any(r => r.Nuova || r.Modificata || r.Eliminata))
            {
                if (idOrdine.HasValue)
                {
                    archivio.AggiornaTestataOrdine(idOrdine.Value, idTavolo, Riferimento.Text,
                        asporto, aperturaAsportoSenzaTavolo ? dataRitiro : (DateTime?)null, turnoRitiro, delivery, cliente?.IdCliente);
                    if (chiudi)
                    {
                        if (ModalitaVenditaBanco) PreparaNuovaVenditaBanco();
                        else Close();
                    }
                    return true;
                }
                return false;
            }
            // The order has to exist before its rows can be saved against its id. The number and
            // title are refreshed at this point.
            if (!idOrdine.HasValue)
            {
                idOrdine = archivio.CreaOrdine(idTavolo, numeroCoperti, SessioneUtente.Corrente.IdUtente,
                    Riferimento.Text, asporto,
                    aperturaAsportoSenzaTavolo ? dataRitiro : (DateTime?)null, turnoRitiro, delivery, cliente?.IdCliente, uidQrNuovaComanda);
                numeroComanda = archivio.LeggiNumeroOrdine(idOrdine.Value).ToString();
                AggiornaTitoloFinestra();
            }

            // Gets the whole list, including rows flagged Eliminata, and whether to send to the
            // departments.
            archivio.SalvaModificheRighe(idOrdine.Value, righe, inviaAiReparti);
            // When the comanda holds rows with the configured cover item, the cover count is
            // rebuilt from the quantities of the live ones, so covers added or removed here replace
            // the count given at opening. The float sum is truncated to int.
            int totalePersone = (int)righe.Where(r => !r.Eliminata && r.IdArticolo == Database.IdArticoloCoperto).Sum(r => r.Quantita);
            // The Any test also counts deleted cover rows, so deleting every cover row writes 0
            // people.
            if (Database.IdArticoloCoperto > 0 && righe.Any(r => r.IdArticolo == Database.IdArticoloCoperto))
                archivio.AggiornaCopertiOrdine(idOrdine.Value, totalePersone);
            // The header is written after the rows, and written again even when it has not
            // changed.
            archivio.AggiornaTestataOrdine(idOrdine.Value, idTavolo, Riferimento.Text,
                asporto, aperturaAsportoSenzaTavolo ? dataRitiro : (DateTime?)null, turnoRitiro, delivery, cliente?.IdCliente);
            // The working list is replaced by the archive's rows, so later edits are made against
            // the stored state.
            righe = archivio.LeggiDettagli(idOrdine.Value);
            AggiornaRighe();
            if (chiudi)
            {
                // Counter sale clears the window for the next sale. Any other mode closes it.
                if (ModalitaVenditaBanco) PreparaNuovaVenditaBanco();
                else Close();
            }
            return true;
        }

        /// <summary>Invia alle stampanti i soli movimenti ancora mai inviati.</summary>
        private void InviaAiReparti()
        {
            // Needs a saved order, because idOrdine.Value throws while it is null. Nothing is
            // printed when the archive returns no rows to print.
            var daStampare = archivio.LeggiRigheDaStampare(idOrdine.Value);
            if (daStampare.Count == 0) return;
            var stampanti = archivio.LeggiStampantiComanda();
            var errori = new List<string>();
            var inviate = new List<int>();
            Tavolo tavolo = TavoloSelezionato.SelectedItem as Tavolo;
            // The header reads "Comanda n. N - " followed by the table description, or DELIVERY or
            // ASPORTO, then the trimmed reference on its own line if present.
            string intestazione = $"Comanda n. {archivio.LeggiNumeroOrdine(idOrdine.Value)} - {(tavolo != null && tavolo.IdTavolo != 0 ? tavolo.Descrizione : delivery ? "DELIVERY" : "ASPORTO")}" + (string.IsNullOrWhiteSpace(Riferimento.Text) ? string.Empty : "\n" + Riferimento.Text.Trim());
            string orarioRitiro = archivio.LeggiOrarioRitiroOrdine(idOrdine.Value);
            if (!string.IsNullOrWhiteSpace(orarioRitiro)) intestazione += "\n" + orarioRitiro;

            // Rows are printed in one batch per IdMarca, and each batch goes to every printer
            // configured for that brand.
            foreach (var reparto in daStampare.GroupBy(r => r.IdMarca))
            {
                var righeReparto = reparto.ToList();
                string nomeMarca = righeReparto[0].NomeMarca;
                // Una riga senza marca non ha destinazione: non viene stampata
                // e non viene marcata come inviata.
                if (reparto.Key == 0)
                {
                    errori.Add("Le righe senza reparto non sono state stampate: " + string.Join(", ", righeReparto.Select(r => r.Descrizione)) + ".");
                    continue;
                }

                var stampantiReparto = stampanti.Where(s => s.IdMarca == reparto.Key).ToList();
                if (stampantiReparto.Count == 0)
                {
                    errori.Add("Nessuna stampante configurata per il reparto " + nomeMarca + ".");
                    continue;
                }

                // A brand counts as sent only if every one of its printers succeeded. After a
                // single failure none of its rows are marked, so they all print again next time,
                // on the printers that succeeded as well.
                bool stampato = true;
                foreach (var stampante in stampantiReparto)
                {
                    try { StampaComanda.Stampa(stampante.NomeStampante, nomeMarca, intestazione, righeReparto); }
                    catch (Exception ex) { stampato = false; errori.Add(ex.Message); }
                }
                if (stampato) inviate.AddRange(righeReparto.Select(r => r.IdMovimento));
            }

            // Called even when the list is empty. Error messages are de-duplicated before they are
            // shown.
            archivio.SegnaRigheInviate(inviate);
            if (errori.Count > 0) MessageBox.Show(string.Join("\n", errori.Distinct()), "Invio comanda", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void Documento_Click(object sender, RoutedEventArgs e)
        {
            if (!StatoLicenza.Valida) return;
            // For a new comanda, the unsaved rows are copied first so they can be restored if the
            // document dialog is cancelled.
            bool nuovaComanda = !idOrdine.HasValue;
            var righeIniziali = nuovaComanda ? new List<DettaglioComanda>(righe) : null;
            // Saves without sending to the departments. Salva fails only when there are no rows
            // and no order.
            if (!Salva(false, false))
            {
                MessageBox.Show("Inserisci e salva almeno una riga prima di registrare il documento.", "Documento", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            var righeDocumenti = archivio.LeggiRigheContoParziale(idOrdine.Value);
            foreach (var riga in righeDocumenti)
            {
                riga.QuantitaDaDocumentare = riga.QuantitaResidua;
                // Each row starts at its full residual quantity and is ticked only if not yet
                // documented.
                riga.Selezionata = !riga.Documentata;
            }
            // Amount for the quantities chosen, pro rata. For example, a row with total 9.00,
            // quantity 3 and residual 2 gives 6.00. Rows with quantity 0 are skipped, which avoids
            // dividing by zero.
            decimal importoIniziale = righeDocumenti.Where(r => r.Quantita > 0)
                .Sum(r => decimal.Round(r.Totale * (decimal)r.QuantitaDaDocumentare / (decimal)r.Quantita, 2));
            var documento = new DocumentoWindow(idOrdine.Value, Riferimento.Text, importoIniziale, righeDocumenti) { Owner = this };
            if (documento.ShowDialog() == true)
            {
                // A table order closes the window. An order without a table stays open: it is
                // cleared for a new one when fully documented, otherwise its rows are reloaded.
                if (!idTavolo.HasValue)
                {
                    var rimanenti = archivio.LeggiRigheContoParziale(idOrdine.Value);
                    if (!rimanenti.Any(r => !r.Documentata))
                    {
                        // The amount is kept so the empty window still shows what was just
                        // documented.
                        totaleUltimoDocumento = importoIniziale;
                        idOrdine = null;
                        ordineSospeso = false;
                        righe = new List<DettaglioComanda>();
                        Riferimento.Text = string.Empty;
                        cliente = null;
                        AggiornaClienteComanda();
                        TavoloSelezionato.SelectedValue = 0;
                        numeroComanda = "Nuova comanda";
                        AggiornaTitoloFinestra();
                        AggiornaRighe();
                    }
                    else { righe = archivio.LeggiDettagli(idOrdine.Value); AggiornaRighe(); }
                }
                else Close();
            }
            else if (nuovaComanda && idOrdine.HasValue)
            {
                // A cancelled document on a comanda created just now deletes the order again, so
                // no empty order is left in the archive.
                archivio.EliminaOrdine(idOrdine.Value);
                idOrdine = null;
                righe = righeIniziali;
                // The restored rows lose their stored ids and parent ids and are flagged as new
                // again, so the next save recreates all of them.
                foreach (var riga in righe) { riga.IdMovimento = 0; riga.IdRigaPadre = null; riga.Nuova = true; riga.Modificata = false; riga.Eliminata = false; }
                numeroComanda = "Nuova comanda";
                AggiornaTitoloFinestra();
                AggiornaRighe();
            }
        }

        private void TavoloSelezionato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AggiornaTitoloFinestra();
        }

        private void UnisciTavoli_Click(object sender, RoutedEventArgs e)
        {
            // Merging needs an order id. A new comanda gets one here, but only when a real table
            // is selected.
            if (!idOrdine.HasValue)
            {
                var tavoloSelezionato = TavoloSelezionato.SelectedItem as Tavolo;
                if (tavoloSelezionato == null || tavoloSelezionato.IdTavolo == 0)
                {
                    MessageBox.Show("L'unione tavoli è disponibile solo per una comanda associata a un tavolo.",
                        "Unisci tavoli", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                idTavolo = tavoloSelezionato.IdTavolo;
                // The order is created as a table order, with no pickup data and no client. Its
                // rows stay flagged and are written by a later Salva.
                idOrdine = archivio.CreaOrdine(idTavolo, numeroCoperti, SessioneUtente.Corrente.IdUtente, Riferimento.Text, false, null, null, false, null, uidQrNuovaComanda);
                numeroComanda = archivio.LeggiNumeroOrdine(idOrdine.Value).ToString();
                AggiornaTitoloFinestra();
            }

            var finestra = new UnisciTavoliWindow(idOrdine.Value) { Owner = this };
            if (finestra.ShowDialog() == true) AggiornaTitoloFinestra();
        }

        private void AggiornaTitoloFinestra()
        {
            var tavolo = TavoloSelezionato == null ? null : TavoloSelezionato.SelectedItem as Tavolo;
            // Saved orders take their table text from the archive, which can list merged tables.
            // New ones use the selected table. During construction the combo can still be null.
            string tavoliUnificati = tavolo == null ? string.Empty : idOrdine.HasValue ? archivio.LeggiDescrizioneTavoliOrdine(idOrdine.Value) : tavolo.Descrizione;
            // The title has the form "number · tables · Cameriere: name", and blank parts are left
            // out.
            Title = (string.IsNullOrWhiteSpace(numeroComanda) ? "Nuova comanda" : numeroComanda)
                + (string.IsNullOrWhiteSpace(tavoliUnificati) ? string.Empty : " · " + tavoliUnificati)
                + (string.IsNullOrWhiteSpace(cameriereComanda) ? string.Empty : " · Cameriere: " + cameriereComanda);
        }

        private void PreparaNuovaVenditaBanco()
        {
            // Unlike the document reset, this also clears the last document amount, the table and
            // the waiter, who becomes the current user.
            totaleUltimoDocumento = null;
            idOrdine = null;
            idTavolo = null;
            ordineSospeso = false;
            righe = new List<DettaglioComanda>();
            Riferimento.Text = string.Empty;
            cliente = null;
            AggiornaClienteComanda();
            TavoloSelezionato.SelectedValue = 0;
            numeroComanda = "Nuova comanda";
            cameriereComanda = SessioneUtente.Corrente?.NomeCompleto ?? string.Empty;
            AggiornaTitoloFinestra();
            // `righe` is emptied before the refresh, so the view and the total show an empty
            // order.
            AggiornaRighe();
        }

        private void Comanda_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Asks only when some row is still flagged. SvuotaTavolo_Click empties `righe` first,
            // so deleting the order closes without the question.
            if (righe != null && righe.Any(r => r.Nuova || r.Modificata || r.Eliminata)
                && MessageBox.Show("Ci sono modifiche non salvate. Vuoi chiudere senza salvarle?", "Comanda", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                RitornaAlleSale = false;
                e.Cancel = true;
            }
        }

        private DettaglioComanda RigaSelezionata()
        {
            // Shows a message and returns null when nothing is selected. Every caller stops on
            // null.
            var riga = Righe.SelectedItem as DettaglioComanda;
            if (riga == null) MessageBox.Show("Seleziona prima una riga della comanda.", "Comanda", MessageBoxButton.OK, MessageBoxImage.Information);
            return riga;
        }

        private void Aumenta_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;
            // The old quantity is kept so combo components can be scaled by the ratio.
            float quantitaPrecedente = riga.Quantita;
            riga.Quantita++;
            RicalcolaRiga(riga);
            riga.Modificata = true;
            if (riga.MenuCombo) SincronizzaComponentiMenuCombo(riga, quantitaPrecedente);
            AggiornaRighe(riga);
        }

        private void Diminuisci_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;
            // At quantity 1 or less, decreasing becomes a deletion, with confirmation.
            if (riga.Quantita <= 1) EliminaRiga(riga);
            else { float quantitaPrecedente = riga.Quantita; riga.Quantita--; RicalcolaRiga(riga); riga.Modificata = true; if (riga.MenuCombo) SincronizzaComponentiMenuCombo(riga, quantitaPrecedente); AggiornaRighe(riga); }
        }

        private void AggiungiCoperto_Click(object sender, RoutedEventArgs e)
        {
            // A cover already present is detected by the configured id or by the description
            // COPERTO, ignoring deleted rows and additions.
            bool giaPresente = righe.Any(r => !r.Eliminata && !r.Aggiunta
                && (r.IdArticolo == Database.IdArticoloCoperto
                    || string.Equals((r.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase)));
            if (giaPresente)
            {
                MessageBox.Show("Il coperto è già presente nella comanda.", "Coperto", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (Database.IdArticoloCoperto <= 0)
            {
                MessageBox.Show("Configura prima l'articolo COPERTO (IdArticoloCoperto nel file di configurazione del programma).", "Coperto", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var articoloCoperto = archivio.LeggiArticolo(Database.IdArticoloCoperto);
            if (articoloCoperto == null)
            {
                MessageBox.Show("L'articolo COPERTO configurato non è stato trovato.", "Coperto", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // Uses the cover count given at opening, or 1 when that is 0.
            var coperto = CreaRiga(articoloCoperto, numeroCoperti > 0 ? numeroCoperti : 1);
            coperto.Categoria = " COPERTO";
            coperto.Priorita = -1;
            // Inserted at the head of the list, although the view order comes from
            // OrdinaRigheConFigli.
            righe.Insert(0, coperto);
            AggiornaRighe(coperto);
        }

        private void SincronizzaComponentiMenuCombo(DettaglioComanda menu, float quantitaPrecedente)
        {
            // The scale factor is the new quantity over the old one. For example, going from 2 to
            // 3 gives 1.5, so a component share of 4.00 becomes 6.00. An old quantity of 0 or less
            // leaves the shares unchanged.
            decimal fattore = quantitaPrecedente <= 0 ? 1 : (decimal)menu.Quantita / (decimal)quantitaPrecedente;
            // Only direct children carrying a combo-component marker are synced; additions on the
            // menu are left alone.
            foreach (var componente in righe.Where(r => (r.RigaPadre == menu || (menu.IdMovimento != 0 && r.IdRigaPadre == menu.IdMovimento)) && (r.ComponenteCombo || string.Equals(r.Motivazione, "Componente menu combo", StringComparison.OrdinalIgnoreCase))))
            {
                // Components always take the menu's quantity.
                componente.Quantita = menu.Quantita;
                componente.ImportoStatistico = decimal.Round(componente.ImportoStatistico * fattore, 2, MidpointRounding.AwayFromZero);
                componente.Modificata = true;
            }
        }

        private void Elimina_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga != null) EliminaRiga(riga);
        }

        private void Righe_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var riga = Righe.SelectedItem as DettaglioComanda;
            if (riga == null) return;
            if (riga.MenuCombo) { ModificaMenuCombo(riga); return; }
            var finestra = new ModificaDescrizioneWindow(riga.Descrizione) { Owner = this };
            if (finestra.ShowDialog() != true) return;
            riga.Descrizione = finestra.TestoModificato.Trim();
            riga.Modificata = true;
            AggiornaRighe();
        }

        private void EliminaRiga(DettaglioComanda riga)
        {
            // Deletion only flags rows. Declining the confirmation leaves everything untouched.
            if (MessageBox.Show($"Eliminare '{riga.Descrizione}'?", "Comanda", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            riga.Eliminata = true;
            // All descendants are flagged too, so additions and components go with their parent.
            foreach (var f in FigliRicorsivi(riga)) f.Eliminata = true;
            AggiornaRighe();
        }

        private List<DettaglioComanda> FigliRicorsivi(DettaglioComanda padre)
        {
            var risultato = new List<DettaglioComanda>();
            // Depth first, by reference or by stored parent id. Rows already flagged Eliminata are
            // returned as well.
            foreach (var figlio in righe.Where(x => x.RigaPadre == padre || (padre.IdMovimento != 0 && x.IdRigaPadre == padre.IdMovimento)))
            {
                risultato.Add(figlio);
                risultato.AddRange(FigliRicorsivi(figlio));
            }
            return risultato;
        }

        private void Aggiunte_Click(object sender, RoutedEventArgs e)
        {
            ApriAggiunte(false);
        }

        private void ModificaRiga_Click(object sender, RoutedEventArgs e)
        {
            // Opens the button's own context menu, anchored to the button, on a normal click.
            if (!(sender is Button pulsante) || pulsante.ContextMenu == null) return;
            pulsante.ContextMenu.PlacementTarget = pulsante;
            pulsante.ContextMenu.IsOpen = true;
        }

        private void ModificaMenuCombo_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;
            if (!riga.MenuCombo) MessageBox.Show("Seleziona la riga principale del Menu Combo da modificare.", "Menu Combo", MessageBoxButton.OK, MessageBoxImage.Information);
            else ModificaMenuCombo(riga);
        }

        private void ModificaMenuCombo(DettaglioComanda menu)
        {
            // Cancelling any choice returns before the old components are touched.
            var slot = archivio.LeggiComboCategorie(menu.IdArticolo);
            if (slot.Count == 0) { MessageBox.Show("Questo Menu Combo non ha categorie configurate."); return; }
            var componenti = new List<Articolo>();
            foreach (var riga in slot) for (int copia = 1; copia <= riga.Quantita; copia++)
            {
                var sceltaWindow = new SceltaComboWindow(riga, copia) { Owner = this };
                if (sceltaWindow.ShowDialog() != true) return;
                componenti.Add(sceltaWindow.ArticoloSelezionato);
            }
            // Every descendant is flagged as deleted, additions on the menu included, not just the
            // old components.
            foreach (var figlio in FigliRicorsivi(menu).ToList()) figlio.Eliminata = true;
            var totale = componenti.Sum(x => x.PrezzoLordo);
            if (totale <= 0) totale = componenti.Count;
            decimal assegnato = 0;
            for (int i = 0; i < componenti.Count; i++)
            {
                var componente = componenti[i];
                // New components take the menu's current quantity, whereas Articolo_Click creates
                // them with quantity 1 under a parent of 1.
                var riga = CreaRiga(componente, menu.Quantita);
                decimal prezzoAttuale = componenti.Sum(x => x.PrezzoLordo) <= 0 ? 1 : componente.PrezzoLordo;
                // Same split as in Articolo_Click, using the menu's current total. The last
                // component takes the rounding remainder.
                decimal prezzoConIva = i == componenti.Count - 1 ? menu.Totale - assegnato : decimal.Round(menu.Totale * prezzoAttuale / totale, 2);
                assegnato += prezzoConIva;
                riga.PrezzoUnitario = 0; riga.Totale = 0; riga.ImportoIva = 0;
                riga.ImportoStatistico = prezzoConIva;
                riga.ComponenteCombo = true; riga.Motivazione = "Componente menu combo";
                riga.RigaPadre = menu; riga.Categoria = menu.Categoria; riga.Priorita = -1;
                righe.Add(riga);
            }
            menu.Modificata = true;
            AggiornaRighe();
        }

        private void Senza_Click(object sender, RoutedEventArgs e)
        {
            ApriAggiunte(true);
        }

        private void ApriAggiunte(bool senza)
        {
            var padre = RigaSelezionata();
            if (padre == null) return;
            // Additions cannot carry additions of their own.
            if (padre.Aggiunta)
            {
                MessageBox.Show("Seleziona la portata principale a cui applicare l'aggiunta.");
                return;
            }

            var finestra = new AggiunteWindow(padre.Descrizione, senza);
            finestra.Owner = this;
            // Each article chosen while the dialog is open adds one row, so a single dialog
            // session can add several.
            finestra.ArticoloScelto += (articolo, isSenza) => AggiungiAggiunta(padre, articolo, isSenza);
            finestra.ShowDialog();
        }

        private void AggiungiAggiunta(DettaglioComanda padre, Articolo articolo, bool senza)
        {
            // "Senza" rows have quantity 0, so CreaRiga already gives zero amounts. The lines
            // below also zero the unit price and set the reason.
            var riga = CreaRiga(articolo, senza ? 0f : 1f);
            riga.Aggiunta = true;
            riga.RigaPadre = padre;
            // The stored parent id is set only when the parent is saved. An unsaved parent is
            // linked by reference alone.
            riga.IdRigaPadre = padre.IdMovimento == 0 ? (int?)null : padre.IdMovimento;
            riga.Categoria = padre.Categoria;
            riga.Priorita = -1;
            if (senza)
            {
                riga.PrezzoUnitario = 0;
                riga.Totale = 0;
                riga.ImportoIva = 0;
                riga.Motivazione = "Senza";
            }

            // The new row goes after the parent and its run of direct children. For example,
            // adding to A in [A, A+x, B] inserts at index 2. OrdinaRigheConFigli lists children in
            // list order, so this keeps additions in the order they were added.
            int posizione = righe.IndexOf(padre) + 1;
            while (posizione < righe.Count && (righe[posizione].RigaPadre == padre || (padre.IdMovimento != 0 && righe[posizione].IdRigaPadre == padre.IdMovimento)))
                posizione++;

            righe.Insert(posizione, riga);
            AggiornaRighe();
        }

        private void ModificaPrezzo_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;

            // When the event comes from the list, it is marked handled and the dialog opens only
            // once the dispatcher is idle.
            if (ReferenceEquals(sender, Righe))
            {
                e.Handled = true;
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(() => ApriModificaPrezzo(riga)));
                return;
            }

            ApriModificaPrezzo(riga);
        }

        private void PrezzoRiga_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ignores clicks outside a row and on "Senza" rows, and selects the clicked row first.
            if (!(sender is FrameworkElement elemento) || !(elemento.DataContext is DettaglioComanda riga) || riga.Quantita == 0) return;
            Righe.SelectedItem = riga;
            ApriModificaPrezzo(riga);
            e.Handled = true;
        }

        private void ApriModificaPrezzo(DettaglioComanda riga)
        {
            if (riga == null) return;
            if (riga.Quantita == 0)
            {
                MessageBox.Show("Non è possibile modificare il prezzo di una riga 'Senza'.", "Comanda", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // The dialog is seeded with the gross unit price, for example 18.00 / 2 = 9.00. The
            // quantity-0 guard above avoids dividing by zero.
            var finestra = new PrezzoWindow(riga.Totale / (decimal)riga.Quantita) { Owner = this };
            if (finestra.ShowDialog() != true) return;
            // The entered gross price is turned back into net and kept to 4 decimals. For example,
            // 11.00 at 10% gives 10.0000, and RicalcolaRiga then gives gross 11.00 and a total of
            // 22.00 for quantity 2.
            riga.PrezzoUnitario = decimal.Round(finestra.Prezzo / (1 + (decimal)riga.Aliquota / 100), 4, MidpointRounding.AwayFromZero);
            riga.Motivazione = "Prezzo manuale: " + finestra.Prezzo.ToString("0.00", CultureInfo.GetCultureInfo("it-IT"));
            riga.Modificata = true;
            RicalcolaRiga(riga);
            AggiornaRighe();
        }

        private void ModificaDescr_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;
            // The double-click handler reads only the list's selection, so null sender and
            // arguments are fine.
            Righe_MouseDoubleClick(null, null);
        }

        private void Uscita_Click(object sender, RoutedEventArgs e)
        {
            var riga = RigaSelezionata();
            if (riga == null) return;
            if (!(sender is FrameworkElement elemento) || elemento.Tag == null) return;
            // The button's Tag holds the course priority, converted with Convert.ToInt32.
            int priorita = Convert.ToInt32(elemento.Tag);
            var padre = riga;
            // On an addition the priority goes to its parent, found by reference or by stored id.
            // Nothing happens if no parent is found.
            if (riga.Aggiunta) padre = riga.RigaPadre ?? righe.FirstOrDefault(x => riga.IdRigaPadre.HasValue && x.IdMovimento == riga.IdRigaPadre.Value);
            if (padre == null) return;
            padre.Priorita = priorita;
            padre.Modificata = true;
            // The parent's direct children are reset to -1 and flagged, so they are saved with it.
            foreach (var aggiunta in righe.Where(x => x.RigaPadre == padre || (padre.IdMovimento != 0 && x.IdRigaPadre == padre.IdMovimento)))
            {
                aggiunta.Priorita = -1;
                aggiunta.Modificata = true;
            }
            AggiornaRighe();
        }

        private static void RicalcolaRiga(DettaglioComanda riga)
        {
            // Same formula as CreaRiga, but starting from the row's stored unit price and
            // quantity.
            decimal importoNetto = decimal.Round(riga.PrezzoUnitario * (decimal)riga.Quantita, 2, MidpointRounding.AwayFromZero);
            decimal prezzoLordo = decimal.Round(riga.PrezzoUnitario * (1 + (decimal)riga.Aliquota / 100), 2, MidpointRounding.AwayFromZero);
            riga.Totale = decimal.Round(prezzoLordo * (decimal)riga.Quantita, 2, MidpointRounding.AwayFromZero);
            riga.ImportoIva = riga.Totale - importoNetto;
        }


        private void ConfermaRichiestaQr_Click(object sender, RoutedEventArgs e)
        {
            // Only a suspended, saved order can be confirmed.
            if (!ordineSospeso || !idOrdine.HasValue) return;
            // Saves without sending first. The save has already happened when the Yes/No question
            // is asked, so answering No keeps the saved changes.
            if (!Salva(false, false))
            {
                MessageBox.Show("La richiesta non contiene righe da confermare.", "Richiesta QR", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (MessageBox.Show("Confermare la richiesta QR? Da questo momento la comanda occuperà il tavolo e verrà inviata ai reparti.",
                    "Conferma richiesta QR", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            try
            {
                // The current user's id is passed, or 0 when there is no session. The window
                // closes only if confirmation succeeds.
                archivio.ConfermaComandaSospesa(idOrdine.Value, SessioneUtente.Corrente?.IdUtente ?? 0, false);
                ordineSospeso = false;
                NotificaDissolvenza.Mostra("Richiesta QR confermata.");
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Impossibile confermare la richiesta.\n\n{ex.Message}", "Richiesta QR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ResetStampa_Click(object sender, RoutedEventArgs e)
        {
            if (!idOrdine.HasValue)
            {
                MessageBox.Show("Salva prima la comanda, poi potrai richiederne la ristampa.", "Reset stampa", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (MessageBox.Show("Rimandare in stampa l'intera comanda nei rispettivi reparti?", "Reset stampa", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            try
            {
                // Close runs Comanda_Closing, which still asks about rows that are flagged but
                // unsaved.
                archivio.ReimpostaStampaComanda(idOrdine.Value);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Impossibile reimpostare la stampa.\n\n{ex.Message}", "Reset stampa", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void RistampaTalloncinoQr_Click(object sender, RoutedEventArgs e)
        {
            if (!idOrdine.HasValue) return;
            try
            {
                var qr = archivio.LeggiQrContoOrdine(idOrdine.Value);
                if (qr == null)
                {
                    RistampaTalloncinoQrMenu.Visibility = Visibility.Collapsed;
                    MessageBox.Show("Questa comanda non ha un QR associato.", "Ristampa QR", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The guest link is the configured QR base, "/guest.php?q=" and the QR's Uid.
                string url = ImpostazioniProgramma.IndirizzoBaseQr() + "/guest.php?q=" + qr.Uid;
                // A view-only QR prints the table alone, while a bill QR adds " - CONTO" and its
                // number.
                string titolo = qr.SoloConsultazione ? qr.Tavolo : qr.Tavolo + " - CONTO " + qr.NumeroConto;
                StampaQrTavolo.Stampa(qr.Sala, titolo, url, qr.SoloConsultazione);
                NotificaDissolvenza.Mostra("Talloncino QR ristampato.");
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Impossibile ristampare il talloncino QR.\n\n{ex.Message}", "Ristampa QR",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void SvuotaTavolo_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless freeing tables is enabled, matching the button's IsEnabled set
            // in the constructor.
            if (!ImpostazioniProgramma.AbilitaLiberaTavolo) return;
            if (MessageBox.Show("Vuoi eliminare completamente questa comanda? L'operazione non può essere annullata.",
                    "Svuota tavolo", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            try
            {
                if (idOrdine.HasValue)
                {
                    // Header, number and total are read before deletion because they depend on the
                    // order. The total sums the non-deleted rows in memory, unsaved ones included.
                    string intestazione = archivio.LeggiIntestazionePreconto(idOrdine.Value);
                    int numero = archivio.LeggiNumeroOrdine(idOrdine.Value);
                    decimal totale = righe.Where(r => !r.Eliminata).Sum(r => r.Totale);
                    archivio.EliminaOrdine(idOrdine.Value);
                    InvioEmailComanda.AccodaNotificaAmministrativa("Tavolo liberato", "Comanda n. " + numero + "\n" + intestazione + "\nTotale: " + totale.ToString("€ 0.00", CultureInfo.GetCultureInfo("it-IT")));
                }
                // The list is emptied so Comanda_Closing finds nothing flagged. A window with no
                // saved order is simply cleared or closed.
                righe.Clear();
                if (ModalitaVenditaBanco) PreparaNuovaVenditaBanco();
                else Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Impossibile eliminare la comanda.\n\n{ex.Message}", "Svuota tavolo",
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Cassetto_Click(object sender, RoutedEventArgs e)
        {
            // Any error from creating the register or opening the drawer is shown as a warning.
            try { RegistratoreCassaFactory.Crea().ApriCassetto(); }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cassetto cassa", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
