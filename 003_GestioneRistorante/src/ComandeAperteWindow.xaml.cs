/*
 * Lists open orders filtered by the take-away, delivery and table checkboxes, optionally narrowed
 * to the shift and pickup date given at construction. Each filter change reloads the list through
 * a new repository. Double-click or the open button returns the selected order through
 * OrdineSelezionato and sets DialogResult to true, so the window must be shown with ShowDialog.
 * Printing resets the order's print state, sends its pending items to the departments, then
 * reloads the list.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ComandeAperteWindow : Window
    {
        /// <summary>
        /// Null means no shift filter; fixed for the life of the window and passed to every reload
        /// together with dataRitiro.
        /// </summary>
        private readonly int? idTurno;
        private readonly DateTime? dataRitiro;

        public OrdineAperto OrdineSelezionato { get; private set; }

        public ComandeAperteWindow(int? idTurno = null, DateTime? dataRitiro = null)
        {
            InitializeComponent();
            this.idTurno = idTurno;
            this.dataRitiro = dataRitiro;
            // Take-away and delivery start ticked; the table filter keeps its initial state from
            // the markup.
            FiltroAsporto.IsChecked = true;
            FiltroDelivery.IsChecked = true;
            if (idTurno.HasValue) Title = "Comande turno";
            Carica();
        }

        private void Filtro_Changed(object sender, RoutedEventArgs e)
        {
            Carica();
        }

        private void Carica()
        {
            // Unchecked and indeterminate boxes both count as false because of the == true
            // comparison.
            Elenco.ItemsSource = new RistoranteRepository()
                .LeggiComandeAperte(FiltroAsporto.IsChecked == true,
                    FiltroDelivery.IsChecked == true, FiltroTavoli.IsChecked == true,
                    idTurno, dataRitiro);
        }

        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ApriSelezionata();
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            ApriSelezionata();
        }

        private void StampaComanda_Click(object sender, RoutedEventArgs e)
        {
            var ordine = Elenco.SelectedItem as OrdineAperto;
            if (ordine == null)
            {
                MessageBox.Show("Seleziona una comanda da stampare.", "Stampa comanda",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            try
            {
                var repository = new RistoranteRepository();
                // The reset runs before the send so that InviaPendenti works on the order after
                // its print state has been reset.
                repository.ReimpostaStampaComanda(ordine.IdOrdine);
                var errori = InvioComandeReparti.InviaPendenti(repository, ordine.IdOrdine);
                // The list is reloaded whether or not some departments failed, so it reflects the
                // new state before any warning appears.
                Carica();
                if (errori.Count > 0)
                    MessageBox.Show(string.Join(Environment.NewLine, errori),
                        "Stampa comanda", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    NotificaDissolvenza.Mostra("Comanda inviata subito ai reparti.");
            }
            catch(Exception ex) { MessageBox.Show(ex.Message, "Stampa comanda", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        private void ApriSelezionata()
        {
            var ordine=Elenco.SelectedItem as OrdineAperto;
            if(ordine==null){MessageBox.Show("Seleziona una comanda.");return;}
            OrdineSelezionato=ordine;
            DialogResult=true;
        }
    }
}
