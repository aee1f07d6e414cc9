/*
 * Edits one Articolo in a dialog: the constructor loads lookup lists and copies the article's
 * values into the controls, and Salva_Click validates the controls, writes them back and saves
 * through RistoranteRepository. Two editable collections, bill-of-materials rows (righeDistinta)
 * and combo category rules (righeCombo), are bound to grids and changed in memory by the add,
 * remove and selection handlers. They are saved only by Salva_Click, after the article itself. An
 * IdArticolo of 0 marks a new article, and both tabs stay disabled for it. ScorporaIva_Click
 * converts a VAT-inclusive price in one list field into a net price.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ArticoloEditWindow : Window
    {
        /// <summary>
        /// The instance passed by the caller; Salva_Click writes the edited values straight into
        /// it, so the caller sees the changes.
        /// </summary>
        private readonly Articolo articolo;

        /// <summary>
        /// Candidate components for the bill of materials, excluding the article being edited.
        /// </summary>
        public List<Articolo> ArticoliDisponibili { get; private set; }

        public List<CategoriaArticolo> CategorieDisponibili { get; private set; }

        private readonly RistoranteRepository archivio = new RistoranteRepository();
        private readonly ObservableCollection<RigaDistinta> righeDistinta = new ObservableCollection<RigaDistinta>();
        private readonly ObservableCollection<RigaComboCategoria> righeCombo = new ObservableCollection<RigaComboCategoria>();

        /// <summary>
        /// A new article (IdArticolo 0) gets the "new" title and empty distinta and combo grids.
        /// </summary>
        public ArticoloEditWindow(Articolo valore)
        {
            InitializeComponent();
            articolo = valore;
            Titolo.Text = articolo.IdArticolo == 0 ? "Nuovo articolo" : "Modifica articolo";

            CategorieDisponibili = archivio.LeggiCategorie();
            Categoria.ItemsSource = CategorieDisponibili;
            Iva.ItemsSource = archivio.LeggiIva();
            Marca.ItemsSource = archivio.LeggiMarche();
            // Filtering out the edited article's own id keeps it out of the component list, so it
            // cannot normally be chosen as its own component.
            ArticoliDisponibili = archivio.LeggiArticoliGestione()
                .Where(a => a.IdArticolo != articolo.IdArticolo)
                .ToList();

            // Prices are shown with four decimals in it-IT format, for example 12.5 becomes
            // "12,5000", and Salva_Click parses them back with the same culture.
            var italiano = CultureInfo.GetCultureInfo("it-IT");
            Descrizione.Text = articolo.Descrizione;
            Codice.Text = articolo.Codice;
            CodiceBarre.Text = articolo.CodiceBarre;
            Ingredienti.Text = articolo.Ingredienti ?? string.Empty;
            ListinoA.Text = articolo.PrezzoNetto.ToString("0.0000", italiano);
            ListinoB.Text = articolo.ListinoB.ToString("0.0000", italiano);
            ListinoC.Text = articolo.ListinoC.ToString("0.0000", italiano);
            Costo.Text = articolo.Costo.ToString("0.0000", italiano);
            QuantitaRiordino.Text = articolo.QuantitaRiordino.ToString();
            QuantitaScortaIdeale.Text = articolo.QuantitaScortaIdeale.ToString("0.##", italiano);
            Aggiunta.IsChecked = articolo.Aggiunta;
            Combo.IsChecked = articolo.Combo;
            Disabilitato.IsChecked = articolo.Disabilitato;
            Categoria.SelectedValue = articolo.IdCategoria;
            Iva.SelectedValue = articolo.Iva;
            Marca.SelectedValue = articolo.IdMarca;

            // Rows can only be loaded and saved against an existing article id, so a new article's
            // distinta tab is disabled until it has been saved once.
            if (articolo.IdArticolo == 0)
            {
                SchedaDistinta.IsEnabled = false;
            }
            else
            {
                foreach (RigaDistinta riga in archivio.LeggiDistinta(articolo.IdArticolo))
                    righeDistinta.Add(riga);
            }
            GrigliaDistinta.ItemsSource = righeDistinta;

            if (articolo.IdArticolo == 0)
            {
                SchedaCombo.IsEnabled = false;
            }
            else
            {
                foreach (RigaComboCategoria riga in archivio.LeggiComboCategorie(articolo.IdArticolo))
                    righeCombo.Add(riga);
            }
            GrigliaCombo.ItemsSource = righeCombo;
        }

        /// <summary>
        /// Returns with no message when StatoLicenza.Valida is false; otherwise every validation
        /// runs before any save, and each failure shows a message and leaves the window open.
        /// </summary>
        private void Salva_Click(object sender, RoutedEventArgs e)
        {
            if (!StatoLicenza.Valida)
                return;

            var italiano = CultureInfo.GetCultureInfo("it-IT");
            decimal listinoA, listinoB, listinoC, costo, scortaIdeale;
            int riordino;
            // All parses come before anything is written to articolo, so invalid input leaves the
            // object untouched.
            if (string.IsNullOrWhiteSpace(Descrizione.Text)
                || Iva.SelectedValue == null
                || !decimal.TryParse(ListinoA.Text, NumberStyles.Number, italiano, out listinoA)
                || !decimal.TryParse(ListinoB.Text, NumberStyles.Number, italiano, out listinoB)
                || !decimal.TryParse(ListinoC.Text, NumberStyles.Number, italiano, out listinoC)
                || !decimal.TryParse(Costo.Text, NumberStyles.Number, italiano, out costo)
                || !int.TryParse(QuantitaRiordino.Text, out riordino)
                || !decimal.TryParse(QuantitaScortaIdeale.Text, NumberStyles.Number, italiano, out scortaIdeale)
                || riordino < 0
                || scortaIdeale < 0)
            {
                MessageBox.Show("Compila descrizione, IVA, prezzi e quantità di riordino validi.");
                return;
            }

            if (righeDistinta.Any(r => r.IdArticoloDistinta == articolo.IdArticolo))
            {
                MessageBox.Show("Un articolo non può essere componente di sé stesso.", "Distinta base", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Rows whose component is still unset (IdArticoloDistinta 0) are skipped here; only
            // rows with a chosen component must have a positive quantity.
            if (righeDistinta.Any(r => r.IdArticoloDistinta > 0 && r.Quantita <= 0f))
            {
                MessageBox.Show("La quantità di ogni componente deve essere maggiore di zero.", "Distinta base", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            articolo.Descrizione = Descrizione.Text.Trim();
            articolo.Codice = Codice.Text.Trim();
            articolo.CodiceBarre = CodiceBarre.Text.Trim();
            articolo.Ingredienti = Ingredienti.Text.Trim();
            articolo.Iva = Iva.SelectedValue.ToString();
            articolo.PrezzoNetto = listinoA;
            articolo.ListinoB = listinoB;
            articolo.ListinoC = listinoC;
            articolo.Costo = costo;
            articolo.QuantitaRiordino = riordino;
            articolo.QuantitaScortaIdeale = scortaIdeale;
            articolo.Aggiunta = Aggiunta.IsChecked == true;
            articolo.Combo = Combo.IsChecked == true;
            articolo.Disabilitato = Disabilitato.IsChecked == true;
            // Unboxes SelectedValue as int, so the combo boxes' value path must yield an int; no
            // selection stores null.
            articolo.IdCategoria = Categoria.SelectedValue != null ? (int?)(int)Categoria.SelectedValue : null;
            articolo.IdMarca = Marca.SelectedValue != null ? (int?)(int)Marca.SelectedValue : null;

            // Placed after the assignments because it reads the Combo flag just copied from the
            // checkbox; new articles skip it since their combo tab is disabled.
            if (articolo.Combo && articolo.IdArticolo != 0
                && (righeCombo.Count == 0
                    || righeCombo.Any(r => r.IdCategoria == 0 || r.Quantita < 1 || r.PrezzoMassimo < 0)))
            {
                MessageBox.Show("Per il Menu Combo inserisci almeno una categoria con quantità e prezzo massimo validi.");
                return;
            }

            // The article is saved first, then its rows, all keyed by articolo.IdArticolo;
            // DialogResult becomes true only if all three calls succeed, otherwise the error
            // message is shown and the dialog stays open.
            try
            {
                archivio.SalvaArticolo(articolo);
                archivio.SalvaDistinta(articolo.IdArticolo, righeDistinta);
                archivio.SalvaComboCategorie(articolo.IdArticolo, righeCombo);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Articolo", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void AggiungiComponente_Click(object sender, RoutedEventArgs e)
        {
            // A default quantity of 1 lets the new row pass the positive-quantity check once a
            // component is picked.
            righeDistinta.Add(new RigaDistinta { Quantita = 1f });
        }

        private void AggiungiCategoriaCombo_Click(object sender, RoutedEventArgs e)
        {
            // A default quantity of 1 meets the Quantita >= 1 rule; IdCategoria stays 0 until a
            // category is chosen, which blocks saving a combo.
            righeCombo.Add(new RigaComboCategoria { Quantita = 1 });
        }

        private void RimuoviCategoriaCombo_Click(object sender, RoutedEventArgs e)
        {
            var riga = GrigliaCombo.SelectedItem as RigaComboCategoria;
            if (riga != null)
                righeCombo.Remove(riga);
        }

        /// <summary>
        /// Fired by the per-row category combo box in the grid; the row comes from the combo's
        /// DataContext, so only that row is updated.
        /// </summary>
        private void CategoriaCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            var riga = combo?.DataContext as RigaComboCategoria;
            var categoria = combo?.SelectedItem as CategoriaArticolo;
            if (riga != null && categoria != null)
            {
                riga.IdCategoria = categoria.IdCategoria;
                riga.Descrizione = categoria.Descrizione;
            }
        }

        private void RimuoviComponente_Click(object sender, RoutedEventArgs e)
        {
            var riga = GrigliaDistinta.SelectedItem as RigaDistinta;
            if (riga != null)
                righeDistinta.Remove(riga);
        }

        /// <summary>
        /// The id always follows the selection, but the description is only filled when empty, so
        /// text the user typed is kept.
        /// </summary>
        private void Componente_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combo = sender as ComboBox;
            var riga = combo?.DataContext as RigaDistinta;
            var componente = combo?.SelectedItem as Articolo;
            if (riga != null && componente != null)
            {
                riga.IdArticoloDistinta = componente.IdArticolo;
                if (string.IsNullOrWhiteSpace(riga.Descrizione))
                    riga.Descrizione = componente.Descrizione;
            }
        }

        /// <summary>
        /// Divides the gross amount by 1 + rate/100 and rounds to four decimals. With 12,20 and a
        /// rate of 22, 12.20 / 1.22 gives "10,0000", which replaces the gross value in the same
        /// field.
        /// </summary>
        private void ScorporaIva_Click(object sender, RoutedEventArgs e)
        {
            var iva = Iva.SelectedItem as Models.Iva;
            if (iva == null)
            {
                MessageBox.Show("Seleziona prima l'IVA dell'articolo.", "Articolo", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The button Tag picks the field: "A" and "B" map to their lists, and any other tag
            // falls to ListinoC.
            string listino = ((Button)sender).Tag.ToString();
            TextBox campo = listino == "A" ? ListinoA : listino == "B" ? ListinoB : ListinoC;
            var italiano = CultureInfo.GetCultureInfo("it-IT");
            decimal ivato;
            if (!decimal.TryParse(campo.Text, NumberStyles.Number, italiano, out ivato))
            {
                MessageBox.Show("Inserisci prima un importo ivato valido nel listino scelto.", "Articolo", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            decimal netto = decimal.Round(ivato / (1m + (decimal)iva.Aliquota / 100m), 4, MidpointRounding.AwayFromZero);
            campo.Text = netto.ToString("0.0000", italiano);
        }
    }
}
