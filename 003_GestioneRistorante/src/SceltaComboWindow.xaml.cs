/*
 * Lets the user pick one article for a single slot of a combo menu. The constructor shows the
 * rule's category, slot number and price cap, and fills the list from LeggiArticoliCombo using the
 * rule's category and maximum price. Confirming, by button or double-click, stores the selection
 * in ArticoloSelezionato and closes the dialog with DialogResult true.
 */
using System.Windows;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class SceltaComboWindow : Window
    {
        /// <summary>
        /// Set by Conferma_Click; it is null if no article was confirmed.
        /// </summary>
        public Articolo ArticoloSelezionato { get; private set; }

        public SceltaComboWindow(RigaComboCategoria regola, int numeroScelta)
        {
            InitializeComponent();
            Elenco.MouseDoubleClick += Elenco_MouseDoubleClick;
            Titolo.Text = regola.Descrizione;
            // numeroScelta is the 1-based slot shown to the user, for example "Scelta 2 di 3"; the
            // price cap uses the current culture.
            Istruzioni.Text = "Scelta " + numeroScelta + " di " + regola.Quantita + " - massimo € " + regola.PrezzoMassimo.ToString("0.00");
            Elenco.ItemsSource = new RistoranteRepository().LeggiArticoliCombo(regola.IdCategoria, regola.PrezzoMassimo);
        }

        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            ArticoloSelezionato = Elenco.SelectedItem as Articolo;
            if (ArticoloSelezionato == null)
            {
                MessageBox.Show("Seleziona un articolo.");
                return;
            }
            DialogResult = true;
        }

        /// <summary>
        /// Only a double-click with a selection confirms, so the "select an article" message never
        /// appears from a double-click.
        /// </summary>
        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Elenco.SelectedItem != null)
                Conferma_Click(sender, e);
        }
    }
}
