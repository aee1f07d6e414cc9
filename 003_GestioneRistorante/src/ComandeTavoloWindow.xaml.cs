/*
 * Lists the open orders of one table, loaded once in the constructor. With soloSenzaQr set, only
 * orders whose NumeroContoQr is 0 are shown and the title asks which order to associate with the
 * QR. The chosen order is returned through OrdineSelezionato with DialogResult set to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ComandeTavoloWindow : Window
    {
        public OrdineAperto OrdineSelezionato { get; private set; }

        public ComandeTavoloWindow(Tavolo tavolo, bool soloSenzaQr = false)
        {
            InitializeComponent();
            Titolo.Text = (soloSenzaQr ? "Scegli la comanda da associare al QR - " : "Comande - ") + tavolo.Descrizione;
            var comande = new RistoranteRepository().LeggiComandeAperteDelTavolo(tavolo.IdTavolo);
            // FindAll builds a new list of the orders without a QR bill number; an empty result
            // just shows an empty list.
            Elenco.ItemsSource = soloSenzaQr
                ? comande.FindAll(c => c.NumeroContoQr == 0)
                : comande;
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            ApriSelezionata();
        }

        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking with no selection does nothing, whereas the open button shows a
            // message.
            if (Elenco.SelectedItem != null) ApriSelezionata();
        }

        private void ApriSelezionata()
        {
            var ordine = Elenco.SelectedItem as OrdineAperto;
            if (ordine == null)
            {
                MessageBox.Show("Seleziona una comanda.");
                return;
            }
            OrdineSelezionato = ordine;
            DialogResult = true;
        }
    }
}
