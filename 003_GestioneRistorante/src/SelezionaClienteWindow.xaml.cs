/*
 * Lets the user pick a customer from a list filtered by the search box and hands it back through
 * ClienteSelezionato. The list is reloaded on every text change once the window is loaded, and
 * again after the customer form opened from here closes, so newly created customers can be chosen
 * at once. Both the button and a double click confirm through ConfermaSelezione.
 */
using System.Windows;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class SelezionaClienteWindow : Window
    {
        /// <summary>
        /// Set only when a selection is confirmed, right before DialogResult becomes true.
        /// </summary>
        public Cliente ClienteSelezionato { get; private set; }

        public SelezionaClienteWindow()
        {
            InitializeComponent();
            Carica();
            Loaded += (a, c) =>
            {
                Ricerca.Focus();
                TastieraTouch.Apri(Ricerca, false);
            };
        }
        private void Carica()
        {
            Elenco.ItemsSource = new RistoranteRepository().LeggiClienti(Ricerca.Text);
        }
        private void Ricerca_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (IsLoaded) Carica();
        }
        private void Seleziona_Click(object sender, RoutedEventArgs e)
        {
            ConfermaSelezione();
        }
        private void NuovoCliente_Click(object sender, RoutedEventArgs e)
        {
            ClientiWindow scheda = new ClientiWindow();
            scheda.Owner = this;
            scheda.ShowDialog();
            // Reloads so a customer added or changed in the form shows up in this list.
            Carica();
            Ricerca.Focus();
        }
        private void Elenco_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ConfermaSelezione();
        }
        private void ConfermaSelezione()
        {
            Cliente cliente = Elenco.SelectedItem as Cliente;
            if (cliente == null)
            {
                MessageBox.Show("Seleziona un cliente.");
                return;
            }
            ClienteSelezionato = cliente;
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            DialogResult = true;
        }
    }
}
