/*
 * A dialog for choosing one waiter and typing a message to them. Both properties read the controls
 * live, so the caller reads them after the dialog returns true. Invia_Click closes the dialog only
 * when the text is not blank and a recipient is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class MessaggioTabletWindow : Window
    {
        public string TestoMessaggio { get { return Testo.Text.Trim(); } }

        public int? IdDestinatario
        {
            get { return (Destinatario.SelectedValue != null) ? (int?)Destinatario.SelectedValue : null; }
        }

        public MessaggioTabletWindow(IEnumerable<Utente> camerieri, int? idPredefinito)
        {
            InitializeComponent();

            List<Utente> elenco = camerieri == null ? new List<Utente>() : camerieri.ToList();
            Destinatario.ItemsSource = elenco;
            // If idPredefinito is null or matches no waiter, nothing is selected and the fallback
            // below picks the first entry. An empty list leaves no selection, which Invia_Click
            // then rejects.
            Destinatario.SelectedValue = idPredefinito;

            if(Destinatario.SelectedItem == null && elenco.Count > 0)
                Destinatario.SelectedIndex = 0;

            Loaded += (s, e) => { Testo.Focus(); TastieraTouch.Apri(Testo, false); };
        }

        private void Invia_Click(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrWhiteSpace(TestoMessaggio))
            {
                MessageBox.Show("Scrivi il messaggio da inviare.", "Messaggio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if(!IdDestinatario.HasValue)
            {
                MessageBox.Show("Seleziona il cameriere destinatario.", "Messaggio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            DialogResult = true;
        }
    }
}
