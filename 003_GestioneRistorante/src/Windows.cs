/*
 * Three WPF dialog windows share one pattern: each creates its own RistoranteRepository, reads
 * data through it, binds the resulting lists to controls, and writes back, prints or exports from
 * button handlers. UnisciTavoliWindow loads the tables that can be linked to an order and saves
 * the ticked ones. It leaves their ids in TavoliSelezionati for the caller. StatisticheWindow and
 * MagazzinoWindow keep what their Carica method last read in fields, so printing and export reuse
 * that data without querying again. Most of their handlers catch exceptions and show them as
 * warning message boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class UnisciTavoliWindow : Window
    {
        /// <summary>
        /// Order whose tables are being joined; fixed at construction and passed again to the save.
        /// </summary>
        private readonly int idOrdine;
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        /// <summary>
        /// Salva_Click reads Selezionato from this same list instance that the grid displays.
        /// </summary>
        private List<Tavolo> tavoli;

        /// <summary>
        /// Stays null until Salva_Click runs, so the caller should read it only after ShowDialog
        /// returns true.
        /// </summary>
        public List<int> TavoliSelezionati { get; private set; }

        public UnisciTavoliWindow(int ordine)
        {
            InitializeComponent();
            idOrdine = ordine;
            // The linkable tables are read once here; changes made elsewhere are not seen until
            // the window is reopened.
            tavoli = archivio.LeggiTavoliCollegabili(ordine);
            Elenco.ItemsSource = tavoli;
        }

        private void Salva_Click(object sender, RoutedEventArgs e)
        {
            // Collects the ids of the ticked tables in list order; if none are ticked, an empty
            // list is still passed to SalvaTavoliUniti.
            TavoliSelezionati = tavoli.Where(t => t.Selezionato).Select(t => t.IdTavolo).ToList();
            archivio.SalvaTavoliUniti(idOrdine, TavoliSelezionati);
            // Setting DialogResult closes the modal window and makes ShowDialog return true to the
            // caller.
            DialogResult = true;
        }
    }

    public partial class StatisticheWindow : Window
    {
        /// <summary>
        /// A fixed it-IT culture makes "C2" render euro amounts with two decimals whatever the
        /// machine's regional settings, e.g. 1234.5 becomes "1.234,50 €".
        /// </summary>
        private static readonly System.Globalization.CultureInfo CulturaItaliana = System.Globalization.CultureInfo.GetCultureInfo("it-IT");
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        /// <summary>
        /// This field and the lists below hold the last loaded data; they start empty, so printing
        /// before a successful load still gets non-null arguments.
        /// </summary>
        private RiepilogoStatistiche riepilogoCorrente = new RiepilogoStatistiche();
        private List<StatisticaArticolo> prodottiCorrenti = new List<StatisticaArticolo>();
        private List<StatisticaCategoria> categorieCorrenti = new List<StatisticaCategoria>();
        private List<StatisticaMenuCombo> menuComboCorrenti = new List<StatisticaMenuCombo>();
        private List<StatisticaCliente> clientiCorrenti = new List<StatisticaCliente>();
        private List<StatisticaCameriere> camerieriCorrenti = new List<StatisticaCameriere>();
        private List<StatisticaGiornoSettimana> giorniCorrenti = new List<StatisticaGiornoSettimana>();
        private List<StatisticaMese> mesiCorrenti = new List<StatisticaMese>();

        public StatisticheWindow()
        {
            InitializeComponent();
            // The default range runs from the first day of the current month to today, e.g. on the
            // 17th it covers days 1 to 17.
            DataDa.SelectedDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DataA.SelectedDate = DateTime.Today;
            Carica();
        }

        private void Aggiorna_Click(object sender, RoutedEventArgs e) { Carica(); }

        private void SoloOggi_Click(object sender, RoutedEventArgs e)
        {
            // When ticked, both pickers are forced to today and disabled; when unticked, they are
            // re-enabled but keep today's dates until the user changes them.
            bool checkedOggi = SoloOggi.IsChecked == true;
            if (checkedOggi)
            {
                DataDa.SelectedDate = DateTime.Today;
                DataA.SelectedDate = DateTime.Today;
            }
            DataDa.IsEnabled = !checkedOggi;
            DataA.IsEnabled = !checkedOggi;
            Carica();
        }

        private void Stampa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dialog = new System.Windows.Forms.PrintDialog { UseEXDialog = true };
                // Cancelling the printer choice returns without printing.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                // The data comes from the last Carica, while the two dates are read from the
                // pickers at print time.
                StampaStatistiche.Stampa(riepilogoCorrente, prodottiCorrenti, categorieCorrenti, menuComboCorrenti,
                                         clientiCorrenti, camerieriCorrenti, giorniCorrenti, mesiCorrenti,
                                         (DataDa.SelectedDate ?? DateTime.Today).Date, (DataA.SelectedDate ?? DateTime.Today).Date,
                                         dialog.PrinterSettings.PrinterName);
            }
            catch (Exception ex) { MessageBox.Show("Impossibile stampare le statistiche.\n\n" + ex.Message, "Statistiche", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void Carica()
        {
            // A missing date falls back to today, and .Date drops any time part so both bounds are
            // whole days.
            DateTime dataDa = (DataDa.SelectedDate ?? DateTime.Today).Date;
            DateTime dataA = (DataA.SelectedDate ?? DateTime.Today).Date;
            // With a reversed range the method returns before touching any control or cached
            // field, so the previous figures stay shown and printable.
            if (dataA < dataDa)
            {
                MessageBox.Show("La data finale non può precedere la data iniziale.", "Statistiche", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            try
            {
                var riepilogo = archivio.LeggiRiepilogoStatistiche(dataDa, dataA);
                // The summary is stored and displayed before the lists are read; if a later read
                // throws, the summary is already updated while the lists keep their previous
                // values.
                riepilogoCorrente = riepilogo;
                NumeroDocumenti.Text = riepilogo.NumeroDocumenti.ToString();
                Incasso.Text = riepilogo.Incasso.ToString("C2", CulturaItaliana);
                IncassoContanti.Text = "Contanti: " + riepilogo.IncassoContanti.ToString("C2", CulturaItaliana);
                IncassoElettronico.Text = "Elettronico: " + riepilogo.IncassoElettronico.ToString("C2", CulturaItaliana);
                Imponibile.Text = riepilogo.Imponibile.ToString("C2", CulturaItaliana);
                Costi.Text = riepilogo.Costi.ToString("C2", CulturaItaliana);
                Margine.Text = riepilogo.Margine.ToString("C2", CulturaItaliana);

                // Each list is stored in its field before being bound, so Stampa_Click prints
                // exactly what the grids show.
                prodottiCorrenti = archivio.LeggiStatisticheArticoli(dataDa, dataA);
                categorieCorrenti = archivio.LeggiStatisticheCategorie(dataDa, dataA);
                menuComboCorrenti = archivio.LeggiStatisticheMenuCombo(dataDa, dataA);
                clientiCorrenti = archivio.LeggiStatisticheClienti(dataDa, dataA);
                camerieriCorrenti = archivio.LeggiStatisticheCamerieri(dataDa, dataA);
                giorniCorrenti = archivio.LeggiStatisticheGiorniSettimana(dataDa, dataA);
                mesiCorrenti = archivio.LeggiStatisticheMensili(dataDa, dataA);
                Prodotti.ItemsSource = prodottiCorrenti;
                CategorieStatistiche.ItemsSource = categorieCorrenti;
                MenuComboStatistiche.ItemsSource = menuComboCorrenti;
                ClientiStatistiche.ItemsSource = clientiCorrenti;
                Camerieri.ItemsSource = camerieriCorrenti;
                GiorniSettimana.ItemsSource = giorniCorrenti;
                Mesi.ItemsSource = mesiCorrenti;
            }
            catch (Exception ex) { MessageBox.Show("Impossibile caricare le statistiche.\n\n" + ex.Message, "Statistiche", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }
    }


    public partial class MagazzinoWindow : System.Windows.Window
    {
        /// <summary>
        /// Item type for the category combo box; a null IdCategoria marks the "all categories"
        /// entry.
        /// </summary>
        private sealed class CategoriaFiltro
        {
            public int? IdCategoria { get; set; }
            public string Descrizione { get; set; }
        }
        private static readonly System.Globalization.CultureInfo CulturaItaliana = System.Globalization.CultureInfo.GetCultureInfo("it-IT");
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        private List<RigaMagazzino> elencoCorrente = new List<RigaMagazzino>();

        public MagazzinoWindow()
        {
            InitializeComponent();
            DataSituazione.SelectedDate = DateTime.Today;
            var categorie = new List<CategoriaFiltro>();
            // The sentinel entry comes first so index 0 means no category filter; its null id
            // reaches LeggiSituazioneMagazzino unchanged.
            categorie.Add(new CategoriaFiltro { IdCategoria = null, Descrizione = "Tutte le categorie" });
            categorie.AddRange(archivio.LeggiCategorie().Select(c => new CategoriaFiltro { IdCategoria = c.IdCategoria, Descrizione = c.Descrizione }));
            Categoria.ItemsSource = categorie;
            // Setting SelectedIndex raises SelectionChanged during construction; the IsLoaded
            // guard in Categoria_SelectionChanged skips that load, and the explicit Carica below
            // does it once.
            Categoria.SelectedIndex = 0;
            Carica();
        }

        private void Aggiorna_Click(object sender, RoutedEventArgs e) { Carica(); }
        /// <summary>
        /// The checkbox only triggers a reload, because Carica applies the "to order" filter
        /// itself.
        /// </summary>
        private void DaOrdinare_Click(object sender, RoutedEventArgs e) { Carica(); }
        private void Categoria_SelectionChanged(object sender, SelectionChangedEventArgs e) { if (this.IsLoaded) Carica(); }

        /// <summary>
        /// A click in the column currently displayed first toggles the row's Selezionato flag. The
        /// loop walks up the visual tree from the clicked element to the enclosing DataGridCell.
        /// Since DisplayIndex is used, reordering the columns changes which column toggles.
        /// </summary>
        private void Elenco_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject depObj = e.OriginalSource as DependencyObject;
            DataGridCell cell = null;
            while (depObj != null && cell == null)
            {
                cell = depObj as DataGridCell;
                depObj = VisualTreeHelper.GetParent(depObj);
            }
            if (cell == null || cell.Column == null || cell.Column.DisplayIndex != 0) return;
            RigaMagazzino riga = cell.DataContext as RigaMagazzino;
            if (riga == null) return;
            riga.Selezionato = !riga.Selezionato;
            // Refresh redraws the rows so the changed flag becomes visible.
            Elenco.Items.Refresh();
            // Marking the event handled stops the grid from processing this click any further.
            e.Handled = true;
        }

        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RigaMagazzino riga = Elenco.SelectedItem as RigaMagazzino;
            if (riga == null) return;
            try
            {
                // The full article list is read and searched by id; if the article is no longer
                // found, the method returns silently.
                Articolo articolo = archivio.LeggiArticoliGestione().FirstOrDefault(a => a.IdArticolo == riga.IdArticolo);
                if (articolo == null) return;
                ArticoloEditWindow finestra = new ArticoloEditWindow(articolo) { Owner = this };
                // The grid is reloaded only when the edit dialog is confirmed.
                if (finestra.ShowDialog() == true) Carica();
            }
            catch (Exception ex) { MessageBox.Show("Impossibile aprire la scheda articolo.\n\n" + ex.Message, "Magazzino", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void Stampa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The rows are chosen before the printer dialog opens, from the current selection
                // or the whole list.
                var righe = RigheSelezionateOComplete();
                var dialog = new System.Windows.Forms.PrintDialog { UseEXDialog = true };
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                StampaMagazzino.Stampa(righe, (DataSituazione.SelectedDate ?? DateTime.Today).Date,
                                       DaOrdinare.IsChecked == true, dialog.PrinterSettings.PrinterName);
            }
            catch (Exception ex) { MessageBox.Show("Impossibile stampare la situazione di magazzino.\n\n" + ex.Message, "Magazzino", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void EsportaExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The suggested file name embeds the situation date as eight digits, year then
                // month then day.
                var dialog = new System.Windows.Forms.SaveFileDialog
                {
                    Filter = "File Excel (*.xls)|*.xls",
                    FileName = "Magazzino_" + (DataSituazione.SelectedDate ?? DateTime.Today).ToString("yyyyMMdd") + ".xls"
                };
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                EsportaMagazzinoExcel.Esporta(dialog.FileName, RigheSelezionateOComplete(), (DataSituazione.SelectedDate ?? DateTime.Today).Date);
                MessageBox.Show("Esportazione completata.", "Magazzino", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex) { MessageBox.Show("Impossibile esportare il magazzino.\n\n" + ex.Message, "Magazzino", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void CreaOrdine_Click(object sender, RoutedEventArgs e)
        {
            // elencoCorrente already excludes rows hidden by the "to order" filter, so only
            // visible ticked rows are ordered.
            var selezionate = elencoCorrente.Where(r => r.Selezionato).ToList();
            if (selezionate.Count == 0)
            {
                MessageBox.Show("Seleziona almeno un articolo da ordinare.", "Ordine fornitore", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // A single ticked row with a zero or negative proposed quantity blocks the whole
            // order.
            if (selezionate.Any(r => r.QuantitaProposta <= 0))
            {
                MessageBox.Show("Uno o più articoli selezionati non hanno una proposta d'ordine. Imposta la scorta ideale maggiore della giacenza.", "Ordine fornitore", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (MessageBox.Show("Creare un ordine fornitore con " + selezionate.Count + " articoli?",
                                "Ordine fornitore", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            try
            {
                // User id 0 is passed when no session is active.
                int id = archivio.CreaOrdineFornitore(selezionate, SessioneUtente.Corrente == null ? 0 : SessioneUtente.Corrente.IdUtente);
                MessageBox.Show("Ordine fornitore n. " + id + " creato. Completare l'ordine da SyviVel.",
                    "Ordine fornitore", MessageBoxButton.OK, MessageBoxImage.Information);
                Carica();
            }
            catch (Exception ex) { MessageBox.Show("Impossibile creare l'ordine.\n\n" + ex.Message, "Ordine fornitore", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        /// <summary>
        /// Returns the ticked rows if there are any, otherwise every loaded row, e.g. 3 of 40
        /// ticked gives 3 rows, none ticked gives all 40.
        /// </summary>
        private List<RigaMagazzino> RigheSelezionateOComplete()
        {
            var selezionate = elencoCorrente.Where(r => r.Selezionato).ToList();
            return selezionate.Count > 0 ? selezionate : elencoCorrente;
        }

        private void Carica()
        {
            try
            {
                var categoria = Categoria.SelectedItem as CategoriaFiltro;
                // A null category, from the sentinel entry or no selection, asks for all
                // categories; the search text is passed as typed.
                var righe = archivio.LeggiSituazioneMagazzino((DataSituazione.SelectedDate ?? DateTime.Today).Date,
                    Ricerca.Text, categoria == null ? (int?)null : categoria.IdCategoria);
                // The "to order" filter is applied in memory after the read, so the count and
                // value below cover only the filtered rows.
                if (DaOrdinare.IsChecked == true) righe = righe.Where(r => r.DaOrdinare).ToList();
                elencoCorrente = righe;
                Elenco.ItemsSource = righe;
                decimal valore = righe.Sum(r => r.Valore);
                // The summary pairs the row count with the sum of Valore, formatted in euro
                // through the fixed culture.
                Riepilogo.Text = righe.Count + " articoli  •  Valore giacenza: " + valore.ToString("C2", CulturaItaliana);
            }
            catch (Exception ex) { MessageBox.Show("Impossibile caricare la situazione di magazzino.\n\n" + ex.Message, "Magazzino", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }
    }
}
