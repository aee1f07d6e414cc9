/*
 * Lists the closed tables of one day and opens the chosen one in ComandaWindow as a modal child,
 * reloading the list after it closes.
 */
using System;
using System.Windows;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class TavoliChiusiWindow : Window
    {
        private readonly DateTime data;

        public TavoliChiusiWindow(DateTime data)
        {
            InitializeComponent();
            // Date drops the time of day, so both the title and the query refer to the whole day.
            this.data = data.Date;
            Titolo.Text = "Tavoli chiusi - " + this.data.ToString("dd/MM/yyyy");
            Carica();
        }

        private void Carica()
        {
            Elenco.ItemsSource = new RistoranteRepository().LeggiTavoliChiusi(data);
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            var ordine = Elenco.SelectedItem as OrdineChiuso;
            if (ordine == null)
            {
                MessageBox.Show("Seleziona una comanda.");
                return;
            }

            // The detail window gets the order's id, destination and table, plus 0 as the last
            // argument.
            var dettaglio = new ComandaWindow(ordine.IdOrdine, ordine.Destinazione, ordine.IdTavolo, 0);
            dettaglio.Owner = this;
            dettaglio.ShowDialog();
            // Reloading after the modal closes shows any change made in the detail window.
            Carica();
        }
    }
}
