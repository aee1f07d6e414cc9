/*
 * Runs the checkout dialog for one order. It shows the order's partial-bill rows as a parent/child
 * tree and lets the operator choose rows and quantities, a document type, a payment method, a
 * gross discount and a split count. Every change to selection, quantity or discount goes through
 * AggiornaTotaleConSconto, which recomputes totaleDocumento and then the share and change, so the
 * figures on screen and those saved come from the same fields. RegistraDocumento checks the
 * choices, may build a cash-register request, saves the rows through the repository, then prints,
 * notifies and closes with DialogResult true. Holding the CASSA button for six seconds replaces
 * the normal click with a receipt save and an exit printout, with no register request.
 */
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GestioneRistorante
{
    public partial class DocumentoWindow : Window
    {
        /// <summary>
        /// Order key used for every repository read and for the final save.
        /// </summary>
        private readonly int idOrdine;
        /// <summary>
        /// Selected gross total minus scontoLordo. The constructor's value is replaced before the
        /// window shows, because the constructor ends with AggiornaTotaleConSconto.
        /// </summary>
        private decimal totaleDocumento;
        /// <summary>
        /// Gross discount in euro, where 0 means none. It is subtracted from the selected total and
        /// passed both to the register request and to the repository.
        /// </summary>
        private decimal scontoLordo;
        /// <summary>
        /// The caller's own list instance, so selection and quantity edits made here change the
        /// caller's row objects.
        /// </summary>
        private readonly List<RigaContoParziale> righe;

        /// <summary>
        /// May stay null for receipts and quotes. RegistraDocumento refuses types F, B and D
        /// without it.
        /// </summary>
        private Cliente cliente;
        /// <summary>
        /// Document type: R is the receipt sent through CASSA, F is an invoice, and P, B and D are
        /// the alternative types chosen from the arrow menu.
        /// </summary>
        private char tipo = 'R';
        /// <summary>
        /// Payment code as mapped by DescrizionePagamento: 1 cash, 2 electronic, 3 not collected, 4
        /// meal vouchers, 5 cheque.
        /// </summary>
        private int pagamento = 1;
        /// <summary>
        /// Set by a completed long press so that the Click raised on the same release is swallowed
        /// once.
        /// </summary>
        private bool ignoraClickCassa;
        private bool pressioneCassaAttiva;
        private bool uscitaProntaDaPressione;
        /// <summary>
        /// One-shot six-second timer that detects a long press on the CASSA button.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer pressioneProlungataCassa = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// The type applied by the alternative button. It changes only through the arrow menu.
        /// </summary>
        private char tipoAlternativo = 'P';

        /// <summary>
        /// InitializeComponent must run first because every later step writes to named controls.
        /// The totals are computed last, once the rows are bound and the customer is loaded.
        /// </summary>
        public DocumentoWindow(int ordine, string note, decimal totale, List<RigaContoParziale> righeSelezionate)
        {
            InitializeComponent();
            PulsanteUscita.Visibility = ImpostazioniProgramma.AbilitaUscita ? Visibility.Visible : Visibility.Collapsed;
            idOrdine = ordine;
            totaleDocumento = totale;
            righe = righeSelezionate;
            RistoranteRepository archivio = new RistoranteRepository();
            cliente = archivio.LeggiClienteOrdine(ordine);
            PreparaElencoContoParziale();
            DocumentiCollegati.ItemsSource = archivio.LeggiDocumentiCollegati(ordine);
            Note.Text = note;
            if (cliente != null) Cliente.Content = cliente.Ragione;
            AggiornaScelte();
            AggiornaTotaleConSconto();
        }

        /// <summary>
        /// Rebuilds each row's Figli from IdRigaPadre and binds only the root rows. Figli is
        /// cleared first, so calling this again does not add children twice. A child whose parent
        /// is not in righe appears nowhere in the list.
        /// </summary>
        private void PreparaElencoContoParziale()
        {
            foreach (RigaContoParziale riga in righe) riga.Figli.Clear();
            foreach (RigaContoParziale figlia in righe.Where(r => r.IdRigaPadre.HasValue))
            {
                RigaContoParziale padre = righe.FirstOrDefault(r => r.IdMovimento == figlia.IdRigaPadre.Value);
                if (padre != null) padre.Figli.Add(figlia);
            }
            ElencoRighe.ItemsSource = righe.Where(r => !r.IdRigaPadre.HasValue).ToList();
        }

        /// <summary>
        /// Only the receipt type shows the CASSA caption. Every other type turns the button into a
        /// plain save.
        /// </summary>
        private void Documento_Click(object sender, RoutedEventArgs e) { tipo = 'R'; AggiornaScelte(); Cassa.Content = "CASSA"; }
        private void Fattura_Click(object sender, RoutedEventArgs e) { tipo = 'F'; AggiornaScelte(); Cassa.Content = "REGISTRA DOCUMENTO"; }
        private void Preventivo_Click(object sender, RoutedEventArgs e) { tipo = tipoAlternativo; AggiornaScelte(); Cassa.Content = "REGISTRA DOCUMENTO"; }
        /// <summary>
        /// Opens the arrow's context menu anchored under the arrow itself, as a drop-down.
        /// </summary>
        private void ApriMenuTipoAlternativo_Click(object sender, RoutedEventArgs e)
        {
            FrecciaTipoAlternativo.ContextMenu.PlacementTarget = FrecciaTipoAlternativo;
            FrecciaTipoAlternativo.ContextMenu.IsOpen = true;
        }
        private void TipoAlternativo_Selezionato(object sender, RoutedEventArgs e)
        {
            // Only the first character of the menu item's Tag is kept. A missing or blank Tag
            // leaves the type and the label unchanged.
            MenuItem voce = sender as MenuItem;
            if (voce == null || voce.Tag == null) return;
            string codice = voce.Tag.ToString();
            if (string.IsNullOrWhiteSpace(codice)) return;
            tipoAlternativo = codice[0];
            Preventivo.Content = tipoAlternativo == 'B' ? "BUONO DI CONSEGNA" : tipoAlternativo == 'D' ? "DOCUMENTO DI TRASPORTO" : "PREVENTIVO";
            tipo = tipoAlternativo;
            AggiornaScelte();
            Cassa.Content = "REGISTRA DOCUMENTO";
        }
        /// <summary>
        /// Each payment button only stores its code and repaints. Nothing is saved until
        /// RegistraDocumento.
        /// </summary>
        private void Contanti_Click(object sender, RoutedEventArgs e) { pagamento = 1; AggiornaScelte(); }
        private void Elettronico_Click(object sender, RoutedEventArgs e) { pagamento = 2; AggiornaScelte(); }
        private void Assegno_Click(object sender, RoutedEventArgs e) { pagamento = 5; AggiornaScelte(); }
        private void NonRiscosso_Click(object sender, RoutedEventArgs e) { pagamento = 3; AggiornaScelte(); }
        private void BuoniPasto_Click(object sender, RoutedEventArgs e) { pagamento = 4; AggiornaScelte(); }

        private void Cliente_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling the dialog keeps the previously chosen customer.
            SelezionaClienteWindow finestra = new SelezionaClienteWindow { Owner = this };
            if (finestra.ShowDialog() == true)
            {
                cliente = finestra.ClienteSelezionato;
                Cliente.Content = cliente.Ragione;
            }
        }

        /// <summary>
        /// Repaints every choice button from tipo and pagamento. The cash-received panel shows only
        /// for cash payment on a receipt or an invoice.
        /// </summary>
        private void AggiornaScelte()
        {
            DocumentoCommerciale.Background = tipo == 'R' ? Brushes.LightGreen : Brushes.White;
            Fattura.Background = tipo == 'F' ? Brushes.LightSkyBlue : Brushes.White;
            Brush sfondoPreventivo = tipo == 'P' || tipo == 'B' || tipo == 'D' ? Brushes.LightGoldenrodYellow : Brushes.White;
            Preventivo.Background = sfondoPreventivo;
            FrecciaTipoAlternativo.Background = sfondoPreventivo;
            Contanti.Background = pagamento == 1 ? Brushes.LightGreen : Brushes.White;
            Elettronico.Background = pagamento == 2 ? Brushes.LightSkyBlue : Brushes.White;
            Assegno.Background = pagamento == 5 ? Brushes.LightSkyBlue : new SolidColorBrush(Color.FromRgb(221, 235, 255));
            NonRiscosso.Background = pagamento == 3 ? Brushes.Orange : new SolidColorBrush(Color.FromRgb(255, 217, 168));
            BuoniPasto.Background = pagamento == 4 ? Brushes.Gold : new SolidColorBrush(Color.FromRgb(255, 242, 168));
            PannelloContanti.Visibility = pagamento == 1 && (tipo == 'R' || tipo == 'F') ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The IsLoaded guard ignores text events raised while the window is still being built. The
        /// constructor's own recomputation covers the first figures.
        /// </summary>
        private void Dividi_TextChanged(object sender, TextChangedEventArgs e) { if (IsLoaded) AggiornaCalcoli(); }
        private void ContantiRicevuti_TextChanged(object sender, TextChangedEventArgs e) { if (IsLoaded) AggiornaCalcoli(); }
        private void AumentaDivisione_Click(object sender, RoutedEventArgs e)
        {
            // An empty, non-numeric or zero value counts as 1, so the step always yields at least
            // 2.
            int valore; if (!int.TryParse(Dividi.Text, out valore) || valore < 1) valore = 1;
            Dividi.Text = (valore + 1).ToString();
        }
        private void DiminuisciDivisione_Click(object sender, RoutedEventArgs e)
        {
            // Any value below 2 or unparsable counts as 2, so the result never drops below 1. For
            // example, 1 stays 1.
            int valore; if (!int.TryParse(Dividi.Text, out valore) || valore < 2) valore = 2;
            Dividi.Text = (valore - 1).ToString();
        }

        /// <summary>
        /// Depth-first walk over all descendants found by rescanning righe on IdRigaPadre, not
        /// through Figli. For example, parent, child, grandchild yields the child and then the
        /// grandchild.
        /// </summary>
        private IEnumerable<RigaContoParziale> FigliRicorsivi(RigaContoParziale padre)
        {
            foreach (RigaContoParziale figlia in righe.Where(r => r.IdRigaPadre == padre.IdMovimento))
            {
                yield return figlia;
                foreach (RigaContoParziale nipote in FigliRicorsivi(figlia)) yield return nipote;
            }
        }

        private void SelezioneRiga_Click(object sender, RoutedEventArgs e)
        {
            RigaContoParziale riga = ((FrameworkElement)sender).DataContext as RigaContoParziale;
            if (riga != null)
            {
                // Copies the clicked row's Selezionata onto every descendant that is not already
                // documented. Documented descendants keep their state.
                foreach (RigaContoParziale figlia in FigliRicorsivi(riga).Where(x => !x.Documentata)) figlia.Selezionata = riga.Selezionata;
            }
            // Redraws the list so the descendants show their new check state, then recomputes the
            // total.
            ElencoRighe.Items.Refresh();
            AggiornaTotaleConSconto();
        }

        private void DeselezionaTutto_Click(object sender, RoutedEventArgs e)
        {
            // Only rows that are not yet documented are cleared. Documented rows keep their flag.
            foreach (RigaContoParziale riga in righe.Where(r => !r.Documentata)) riga.Selezionata = false;
            ElencoRighe.Items.Refresh();
            AggiornaTotaleConSconto();
        }

        /// <summary>
        /// Active only with the touch keyboard setting and on selectable rows. Marking the event
        /// handled stops the text box from taking the click.
        /// </summary>
        private void QuantitaRiga_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!ImpostazioniProgramma.AbilitaTastieraTouch) return;
            RigaContoParziale riga = (sender as TextBox)?.DataContext as RigaContoParziale;
            if (riga == null || !riga.Selezionabile) return;
            e.Handled = true;
            // ContextIdle defers the dialog until the current mouse input has finished processing.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
            {
                PrezzoWindow tastiera = new PrezzoWindow((decimal)riga.QuantitaDaDocumentare, "Quantità da documentare") { Owner = this };
                if (tastiera.ShowDialog() != true) return;
                riga.QuantitaDaDocumentare = (float)tastiera.Prezzo;
                // Descendants follow the parent proportionally. For example, a parent with
                // Quantita 4 set to 2 turns a child of 4 into 2 and a child of 8 into 4. A parent
                // with Quantita 0 leaves its descendants untouched.
                if (riga.Quantita > 0f)
                    foreach (RigaContoParziale figlia in FigliRicorsivi(riga).Where(r => r.Quantita > 0f && !r.Documentata))
                        figlia.QuantitaDaDocumentare = (float)(figlia.Quantita * riga.QuantitaDaDocumentare / riga.Quantita);
                ElencoRighe.Items.Refresh();
                AggiornaTotaleConSconto();
            }));
        }

        private void QuantitaRiga_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox casella = sender as TextBox;
            // Reacts only while the user is typing in this box. Changes pushed in by bindings,
            // refreshes or the proportional updates are ignored.
            if (!IsLoaded || casella == null || !casella.IsKeyboardFocusWithin) return;
            RigaContoParziale riga = ((FrameworkElement)sender).DataContext as RigaContoParziale;
            if (riga != null && riga.Quantita > 0f)
            {
                // Applies the same proportional rule as the touch path, child Quantita times the
                // parent's ratio of quantity to document over quantity.
                foreach (RigaContoParziale figlia in FigliRicorsivi(riga).Where(r => r.Quantita > 0f && !r.Documentata))
                    figlia.QuantitaDaDocumentare = (float)(figlia.Quantita * riga.QuantitaDaDocumentare / riga.Quantita);
            }
            // Removing before adding keeps exactly one handler attached, however many keystrokes
            // arrive. The list is redrawn once when focus leaves, not on every character.
            casella.LostKeyboardFocus -= QuantitaRiga_LostKeyboardFocus;
            casella.LostKeyboardFocus += QuantitaRiga_LostKeyboardFocus;
            AggiornaTotaleConSconto();
        }

        private void QuantitaRiga_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((TextBox)sender).LostKeyboardFocus -= QuantitaRiga_LostKeyboardFocus;
            ElencoRighe.Items.Refresh();
        }

        /// <summary>
        /// Sums the same per-row amounts as AggiornaTotaleConSconto but without subtracting
        /// scontoLordo.
        /// </summary>
        private void AggiornaTotaleSelezionato()
        {
            totaleDocumento = righe
                .Where(r => r.Selezionata && !r.Documentata && r.Quantita > 0f)
                .Sum(r => decimal.Round(r.Totale * (decimal)r.QuantitaDaDocumentare / (decimal)r.Quantita, 2));
            Totale.Text = totaleDocumento.ToString("€ 0.00", CultureInfo.GetCultureInfo("it-IT"));
            AggiornaCalcoli();
        }

        private void AggiornaTotaleConSconto()
        {
            // Each selected, undocumented row with a positive quantity contributes its total
            // scaled by the share being documented, rounded to cents. For example, Totale 30.00
            // with Quantita 3 and 2 to document gives 20.00. A discount of 5.00 then leaves 15.00.
            decimal lordo = righe
                .Where(r => r.Selezionata && !r.Documentata && r.Quantita > 0f)
                .Sum(r => decimal.Round(r.Totale * (decimal)r.QuantitaDaDocumentare / (decimal)r.Quantita, 2));
            totaleDocumento = lordo - scontoLordo;
            Totale.Text = string.Format(CultureInfo.GetCultureInfo("it-IT"), "€ {0:0.00}", totaleDocumento);
            AggiornaCalcoli();
        }

        private void Sconto_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling keeps the current discount. Entering 0 removes it and restores the button
            // caption.
            PrezzoWindow tastiera = new PrezzoWindow(scontoLordo, "Sconto conto (lordo)") { Owner = this };
            if (tastiera.ShowDialog() != true) return;
            scontoLordo = tastiera.Prezzo;
            Sconto.Content = scontoLordo == 0 ? "Applica sconto" : "Sconto € " + scontoLordo.ToString("0.00", CultureInfo.GetCultureInfo("it-IT"));
            AggiornaTotaleConSconto();
        }

        private void TastierinoContanti_Click(object sender, RoutedEventArgs e)
        {
            decimal valorePartenza;
            // Starts the keypad from the amount already typed. Otherwise it starts from one
            // person's share, so 100.00 split 3 ways starts at 33.33.
            if (!decimal.TryParse(ContantiRicevuti.Text, NumberStyles.Number, CultureInfo.GetCultureInfo("it-IT"), out valorePartenza))
            {
                int divisione;
                if (!int.TryParse(Dividi.Text, out divisione) || divisione < 1) divisione = 1;
                valorePartenza = decimal.Round(totaleDocumento / divisione, 2, MidpointRounding.AwayFromZero);
            }
            PrezzoWindow tastiera = new PrezzoWindow(valorePartenza, "Contanti ricevuti") { Owner = this };
            if (tastiera.ShowDialog() == true) ContantiRicevuti.Text = tastiera.Prezzo.ToString("0.00", CultureInfo.GetCultureInfo("it-IT"));
        }

        private void AggiornaCalcoli()
        {
            // The share is the total divided by the split count, rounded to cents away from zero.
            // With a total of 100.00 split 3 ways, the share is 33.33. Receiving 50.00 gives 16.67
            // change. Unparsable cash counts as 0, and change never goes negative.
            int divisione; if (!int.TryParse(Dividi.Text, out divisione) || divisione < 1) divisione = 1;
            decimal quota = decimal.Round(totaleDocumento / divisione, 2, MidpointRounding.AwayFromZero);
            decimal ricevuto; if (!decimal.TryParse(ContantiRicevuti.Text, NumberStyles.Number, CultureInfo.GetCultureInfo("it-IT"), out ricevuto)) ricevuto = 0;
            decimal resto = ricevuto > quota ? ricevuto - quota : 0;
            Quota.Text = quota.ToString("€ 0.00", CultureInfo.GetCultureInfo("it-IT"));
            Resto.Text = resto.ToString("€ 0.00", CultureInfo.GetCultureInfo("it-IT"));
        }

        private void Preconto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RistoranteRepository archivio = new RistoranteRepository();
                // The order is marked with SegnaPrecontoRichiesto only after printing returns. A
                // printing exception skips the marking and shows a warning.
                StampaPreconto.Stampa(righe, totaleDocumento, archivio.LeggiIntestazionePreconto(idOrdine));
                archivio.SegnaPrecontoRichiesto(idOrdine);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Preconto", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void Cassetto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the drawer through the configured register and shows a warning on failure
                // instead of closing.
                RegistratoreCassaFactory.Crea().ApriCassetto();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Cassetto cassa", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Builds the register request from the selected, undocumented rows that have a quantity to
        /// document, plus rows whose Quantita is 0, which are sent with quantity and price 0.
        /// Throwing here aborts RegistraDocumento before anything is saved, because it is called
        /// before ConvertiRigheInDocumento.
        /// </summary>
        private RichiestaRegistratoreCassa CreaRichiestaRegistratore(RistoranteRepository archivio)
        {
            RichiestaRegistratoreCassa richiesta = new RichiestaRegistratoreCassa
            {
                Pagamento = pagamento,
                Resto = CalcolaResto()
            };
            List<Iva> aliquote = archivio.LeggiIva();

            foreach (RigaContoParziale riga in righe.Where(r => r.Selezionata && !r.Documentata && (r.QuantitaDaDocumentare > 0f || r.Quantita == 0f)))
            {
                // Each row's VAT code is matched case-insensitively, and a code with no PLU stops
                // the whole request.
                Iva aliquota = aliquote.FirstOrDefault(i => string.Equals(i.Codice, riga.Iva, StringComparison.OrdinalIgnoreCase));
                if (aliquota == null || !aliquota.Plu.HasValue) throw new InvalidOperationException("Manca il PLU per l'IVA '" + riga.Iva + "'. Configuralo prima nella sezione IVA.");
                // Unit price including VAT is the net unit price plus the row's VAT spread over
                // its quantity. For example, 10.00 with 6.60 VAT over 3 gives 12.20.
                decimal prezzo = riga.Quantita == 0f ? 0 : decimal.Round(riga.PrezzoUnitario + (riga.ImportoIva / (decimal)riga.Quantita), 2);
                richiesta.Righe.Add(new RigaRegistratoreCassa
                {
                    Descrizione = riga.Descrizione,
                    Quantita = riga.Quantita == 0f ? 0 : (decimal)riga.QuantitaDaDocumentare,
                    PrezzoUnitarioIvato = prezzo,
                    Plu = aliquota.Plu.Value
                });
            }

            if (scontoLordo > 0)
            {
                // The discount goes on the highest-rate VAT whose selected subtotal strictly
                // exceeds it. For example, a 15.00 discount with 10.00 at 22% and 40.00 at 10%
                // lands on 10%. If no rate's subtotal is larger, the request is refused.
                Iva aliquotaSconto = aliquote
                    .OrderByDescending(i => i.Aliquota)
                    .FirstOrDefault(i => righe
                        .Where(r => r.Selezionata && !r.Documentata && r.Quantita > 0f && string.Equals(r.Iva, i.Codice, StringComparison.OrdinalIgnoreCase))
                        .Sum(r => decimal.Round(r.Totale * (decimal)r.QuantitaDaDocumentare / (decimal)r.Quantita, 2)) > scontoLordo);
                if (aliquotaSconto == null) throw new InvalidOperationException("Lo sconto non può essere applicato: nessuna aliquota del conto ha un totale sufficiente.");
                richiesta.ScontoLordo = scontoLordo;
                richiesta.PluSconto = aliquotaSconto.Plu ?? 3;
            }

            return richiesta;
        }

        /// <summary>
        /// Mirrors the change shown by AggiornaCalcoli but returns 0 for any non-cash payment or
        /// unparsable cash amount.
        /// </summary>
        private decimal CalcolaResto()
        {
            if (pagamento != 1) return 0;
            int divisione; if (!int.TryParse(Dividi.Text, out divisione) || divisione < 1) divisione = 1;
            decimal ricevuto; if (!decimal.TryParse(ContantiRicevuti.Text, NumberStyles.Number, CultureInfo.GetCultureInfo("it-IT"), out ricevuto)) return 0;
            decimal quota = decimal.Round(totaleDocumento / divisione, 2, MidpointRounding.AwayFromZero);
            return ricevuto > quota ? ricevuto - quota : 0;
        }

        private void Cassa_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each press resets the flags and restarts the six-second countdown. The Tick handler
            // is removed before being added, so one handler stays attached.
            ignoraClickCassa = false;
            pressioneCassaAttiva = true;
            uscitaProntaDaPressione = false;
            pressioneProlungataCassa.Stop();
            pressioneProlungataCassa.Interval = TimeSpan.FromSeconds(6);
            pressioneProlungataCassa.Tick -= PressioneProlungataCassa_Tick;
            pressioneProlungataCassa.Tick += PressioneProlungataCassa_Tick;
            pressioneProlungataCassa.Start();
        }

        private void Cassa_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pressioneCassaAttiva = false;
            pressioneProlungataCassa.Stop();
            // When the long press has matured, the exit save is queued at ApplicationIdle. This
            // lets the release's Click finish first, and that Click is then swallowed by
            // ignoraClickCassa.
            if (!uscitaProntaDaPressione) return;
            uscitaProntaDaPressione = false;
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(EseguiUscitaDaPressione));
        }

        private void PressioneProlungataCassa_Tick(object sender, EventArgs e)
        {
            pressioneProlungataCassa.Stop();
            // A press released before the timer fires has already cleared pressioneCassaAttiva, so
            // nothing happens.
            if (!pressioneCassaAttiva) return;
            ignoraClickCassa = true;
            uscitaProntaDaPressione = true;
            Cassa.Content = "RILASCIA PER USCITA";
        }

        private void EseguiUscitaDaPressione()
        {
            // Forces the receipt type and saves with the exit printout but without a register
            // request.
            tipo = 'R';
            AggiornaScelte();
            Cassa.Content = "CASSA";
            RegistraDocumento(false, true);
        }

        private void Registra_Click(object sender, RoutedEventArgs e)
        {
            // Consumes the single Click that follows a long-press release.
            if (ignoraClickCassa)
            {
                ignoraClickCassa = false;
                return;
            }
            RegistraDocumento(true, false);
        }

        private void Uscita_Click(object sender, RoutedEventArgs e)
        {
            // Same path as the long press, available only when exiting is enabled in the settings.
            if (!ImpostazioniProgramma.AbilitaUscita) return;
            tipo = 'R';
            AggiornaScelte();
            Cassa.Content = "CASSA";
            RegistraDocumento(false, true);
        }

        private void RegistraDocumento(bool inviaRegistratore, bool stampaUscita)
        {
            // Payment is checked for every type except P. The F, B and D types also need a
            // customer.
            if (tipo != 'P' && pagamento == 0) { MessageBox.Show("Seleziona un pagamento."); return; }
            if ((tipo == 'F' || tipo == 'B' || tipo == 'D') && cliente == null)
            {
                string etichetta = tipo == 'F' ? "fattura" : tipo == 'B' ? "buono di consegna" : "documento di trasporto";
                MessageBox.Show("Per il " + etichetta + " seleziona un cliente."); return;
            }
            try
            {
                RistoranteRepository archivio = new RistoranteRepository();
                RichiestaRegistratoreCassa richiestaRegistratore = null;
                // Il click sulla CASSA è la conferma dell'operatore: se il registratore
                // è configurato, il file standard viene inviato a ogni chiusura del conto.
                if (inviaRegistratore && tipo == 'R' && !string.Equals(ImpostazioniProgramma.ProduttoreRegistratore, "Nessuno", StringComparison.OrdinalIgnoreCase))
                    richiestaRegistratore = CreaRichiestaRegistratore(archivio);
                // The order's own user is used when stored, otherwise the logged-in user. The
                // logged-in user is also passed separately.
                int idUtenteOrdine = archivio.LeggiIdUtenteOrdine(idOrdine) ?? SessioneUtente.Corrente.IdUtente;
                // Quotes save no payment code. A missing customer is saved as null. The returned
                // number appears in every later message.
                int numero = archivio.ConvertiRigheInDocumento(idOrdine, righe, tipo, tipo == 'P' ? (int?)null : pagamento, cliente == null ? (int?)null : cliente.IdCliente, Note.Text, idUtenteOrdine, scontoLordo, SessioneUtente.Corrente.IdUtente);
                if (richiestaRegistratore != null)
                {
                    try { RegistratoreCassaFactory.Crea().EmettiDocumentoCommerciale(richiestaRegistratore); }
                    catch (Exception exRegistratore)
                    {
                        // The document is already saved at this point, so each later failure shows
                        // the number and still closes with DialogResult true.
                        MessageBox.Show("Documento registrato n. " + numero + ".\n\nIl file per il registratore non è stato creato:\n" + exRegistratore.Message, "Registratore di cassa", MessageBoxButton.OK, MessageBoxImage.Warning);
                        DialogResult = true;
                        return;
                    }
                }
                // Every non-receipt type is printed with a label that matches its code.
                if (tipo == 'F' || tipo == 'P' || tipo == 'B' || tipo == 'D')
                {
                    string etichettaStampa = tipo == 'F' ? "FATTURA" : tipo == 'B' ? "BUONO DI CONSEGNA" : tipo == 'D' ? "DOCUMENTO DI TRASPORTO" : "PREVENTIVO";
                    try { StampaFattura.Stampa(numero, cliente, righe, totaleDocumento, Note.Text, etichettaStampa, archivio.LeggiDatiAzienda(), DescrizionePagamento()); }
                    catch (Exception exStampa)
                    {
                        MessageBox.Show(etichettaStampa + " registrato n. " + numero + ".\n\nLa stampa non è stata eseguita:\n" + exStampa.Message, "Stampa", MessageBoxButton.OK, MessageBoxImage.Warning);
                        DialogResult = true;
                        return;
                    }

                }
                if (stampaUscita)
                {
                    try
                    {
                        // Covers are the quantities of selected, undocumented cover rows, found by
                        // article id or by the description COPERTO, rounded away from zero. For
                        // example, 2.5 becomes 3.
                        int coperti = (int)Math.Round(righe.Where(r => r.Selezionata && !r.Documentata && (r.IdArticolo == Database.IdArticoloCoperto || string.Equals(r.Descrizione, "COPERTO", StringComparison.OrdinalIgnoreCase))).Sum(r => r.QuantitaDaDocumentare), 0, MidpointRounding.AwayFromZero);
                        StampaUscita.Stampa(archivio.LeggiDatiAzienda(), righe, totaleDocumento, archivio.LeggiDestinazioneOrdine(idOrdine), coperti, numero);
                    }
                    catch (Exception exUscita)
                    {
                        MessageBox.Show("Documento registrato n. " + numero + ".\n\nLa stampa di uscita non è stata eseguita:\n" + exUscita.Message, "Stampa uscita", MessageBoxButton.OK, MessageBoxImage.Warning);
                        DialogResult = true;
                        return;
                    }
                }
                // Marked as printed only when the receipt came from a CASSA click. The two exit
                // paths record false.
                bool documentoStampato = tipo == 'R' && inviaRegistratore;
                if (tipo == 'R') archivio.ImpostaDocumentoStampato(numero, tipo, documentoStampato);
                // Only receipts and invoices queue an administrative notification, carrying the
                // number, header, total and printed flag.
                if (tipo == 'R' || tipo == 'F') InvioEmailComanda.AccodaNotificaAmministrativa(tipo == 'F' ? "Fattura emessa" : "Documento commerciale emesso", (tipo == 'F' ? "Fattura" : "Documento commerciale") + " n. " + numero + "\n" + archivio.LeggiIntestazionePreconto(idOrdine) + "\nTotale: " + totaleDocumento.ToString("€ 0.00") + "\nStampato: " + (documentoStampato ? "true" : "false"));
                NotificaDissolvenza.Mostra((tipo == 'F' ? "Fattura" : tipo == 'P' ? "Preventivo" : tipo == 'B' ? "Buono di consegna" : tipo == 'D' ? "Documento di trasporto" : "Documento") + " registrato n. " + numero + ".");
                DialogResult = true;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Documento", MessageBoxButton.OK, MessageBoxImage.Error); }
        }

        /// <summary>
        /// Quotes carry no payment text, as does any code outside 1 to 5.
        /// </summary>
        private string DescrizionePagamento()
        {
            if (tipo == 'P') return string.Empty;
            if (pagamento == 1) return "Contanti";
            if (pagamento == 2) return "Elettronico";
            if (pagamento == 3) return "Non riscosso";
            if (pagamento == 4) return "Buoni pasto";
            if (pagamento == 5) return "Assegno";
            return string.Empty;
        }
    }
}
