/*
 * Searches articles to insert into an order. Each change to the search text queries the repository
 * again, and the chosen article is returned through ArticoloSelezionato with DialogResult set to
 * true.
 */
using System.Windows;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class RicercaArticoloComandaWindow : Window
    {
        private readonly RistoranteRepository archivio = new RistoranteRepository();

        public Articolo ArticoloSelezionato { get; private set; }

        public RicercaArticoloComandaWindow()
        {
            InitializeComponent();
            // Focus and the touch keyboard are set up on Loaded, when the search box is already
            // part of a displayed window.
            Loaded += (s, e) => { Ricerca.Focus(); TastieraTouch.Apri(Ricerca, false); };
        }

        private void Ricerca_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Every change, including clearing the box, runs a new query and replaces the list.
            Elenco.ItemsSource = archivio.CercaArticoliPerComanda(Ricerca.Text);
        }

        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e) { Inserisci(); }

        private void Inserisci_Click(object sender, RoutedEventArgs e) { Inserisci(); }

        private void Inserisci()
        {
            // Assigned before the check, so after a failed attempt the property is null.
            ArticoloSelezionato = Elenco.SelectedItem as Articolo;
            if (ArticoloSelezionato == null)
            {
                MessageBox.Show("Seleziona un articolo.", "Ricerca articolo",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            DialogResult = true;
        }
    }
}
