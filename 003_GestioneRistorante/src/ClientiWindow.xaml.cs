/*
 * Maintains the customer register through a list filtered by the search box and a form that is
 * filled and read by hand. Picking a list item or pressing New goes through MostraCliente, which
 * copies a customer into the controls and makes it clienteCorrente. Saving rebuilds a Cliente from
 * the controls with LeggiScheda, keeping only the current IdCliente, stores it, reloads the list
 * and shows the saved object. Deleting uses clienteCorrente's IdCliente, then reloads and starts a
 * blank customer. Exceptions raised while saving or deleting, including the missing-name check,
 * are shown in a message box and not propagated.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ClientiWindow : Window
    {
        private readonly RistoranteRepository archivio = new RistoranteRepository();
        /// <summary>
        /// The customer shown in the form; only its IdCliente is read back when saving or deleting,
        /// since the other fields come from the controls.
        /// </summary>
        private Cliente clienteCorrente;

        public ClientiWindow()
        {
            InitializeComponent();
            // Loads the list before any text is typed, so an empty search filter is passed to
            // LeggiClientiGestione.
            CaricaElenco();
            // Starts with a blank, active customer, so the form is never tied to a null
            // clienteCorrente.
            NuovoCliente();
            Loaded += (a, c) => { Ricerca.Focus(); };
        }

        private void CaricaElenco()
        {
            Elenco.ItemsSource = archivio.LeggiClientiGestione(Ricerca.Text);
        }
        private void Ricerca_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Skips reloads until the window has loaded; the constructor has already filled the
            // list once.
            if (IsLoaded) CaricaElenco();
        }
        private void Elenco_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cliente cliente = Elenco.SelectedItem as Cliente;
            // Clearing the selection in NuovoCliente or Salva_Click raises this event with a null
            // item, which the check ignores so the form is not overwritten.
            if (cliente != null) MostraCliente(cliente);
        }
        private void Nuovo_Click(object sender, RoutedEventArgs e)
        {
            NuovoCliente();
        }
        private void NuovoCliente()
        {
            clienteCorrente = new Cliente { ClienteAttivo = true };
            Elenco.SelectedItem = null;
            MostraCliente(clienteCorrente);
            Ragione.Focus();
        }
        private void MostraCliente(Cliente cliente)
        {
            clienteCorrente = cliente;
            // An IdCliente of 0 marks a customer not yet stored, so it gets a label instead of a
            // code.
            IdCliente.Text = cliente.IdCliente == 0 ? "Nuovo cliente" : "Cod. " + cliente.IdCliente;
            Ragione.Text = cliente.Ragione ?? string.Empty;
            Indirizzo.Text = cliente.Indirizzo ?? string.Empty;
            Cap.Text = cliente.Cap ?? string.Empty;
            Localita.Text = cliente.Localita ?? string.Empty;
            Provincia.Text = cliente.Provincia ?? string.Empty;
            PartitaIva.Text = cliente.PartitaIva ?? string.Empty;
            CodiceFiscale.Text = cliente.CodiceFiscale ?? string.Empty;
            CodiceDestinatario.Text = cliente.CodiceDestinatario ?? string.Empty;
            Telefono.Text = cliente.Telefono ?? string.Empty;
            Cellulare.Text = cliente.Cellulare ?? string.Empty;
            Mail.Text = cliente.Mail ?? string.Empty;
            MailPec.Text = cliente.MailPec ?? string.Empty;
            Commento.Text = cliente.Commento ?? string.Empty;
            // A true value stays checked; LeggiScheda reads the checkboxes back with == true, so
            // an unset state counts as false.
            ClienteAttivo.IsChecked = cliente.ClienteAttivo;
            PubblicaAmministrazione.IsChecked = cliente.PubblicaAmministrazione;
        }
        private Cliente LeggiScheda()
        {
            // The exception is caught in Salva_Click and its text shown, so nothing is saved
            // without a company name.
            if (string.IsNullOrWhiteSpace(Ragione.Text)) throw new InvalidOperationException("Inserisci la ragione sociale del cliente.");
            // The fresh object carries the current IdCliente, so 0 stays a new customer and any
            // other value refers to the one already loaded.
            return new Cliente
            {
                IdCliente = clienteCorrente.IdCliente,
                ClienteAttivo = ClienteAttivo.IsChecked == true,
                Ragione = Ragione.Text,
                Indirizzo = Indirizzo.Text,
                Cap = Cap.Text,
                Localita = Localita.Text,
                Provincia = Provincia.Text,
                PartitaIva = PartitaIva.Text,
                CodiceFiscale = CodiceFiscale.Text,
                CodiceDestinatario = CodiceDestinatario.Text,
                Telefono = Telefono.Text,
                Cellulare = Cellulare.Text,
                Mail = Mail.Text,
                MailPec = MailPec.Text,
                Commento = Commento.Text,
                PubblicaAmministrazione = PubblicaAmministrazione.IsChecked == true
            };
        }
        private void Salva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Cliente cliente = LeggiScheda();
                archivio.SalvaCliente(cliente);
                CaricaElenco();
                // The reloaded list holds new objects, so the selection is cleared and the form
                // shows the saved instance instead.
                Elenco.SelectedItem = null;
                // SalvaCliente wrote a new customer's IdCliente into the saved object, so it shows
                // its code here and a second save updates the same row.
                MostraCliente(cliente);
                MessageBox.Show("Cliente salvato.", "Clienti", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Clienti", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        private void Elimina_Click(object sender, RoutedEventArgs e)
        {
            // A customer with IdCliente 0 has never been stored, so there is nothing to delete and
            // no prompt is shown.
            if (clienteCorrente == null || clienteCorrente.IdCliente == 0) return;
            if (MessageBox.Show("Eliminare il cliente selezionato?", "Clienti", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
            try
            {
                // A false result is treated as the customer being referenced elsewhere, and the
                // form keeps showing it.
                if (!archivio.EliminaCliente(clienteCorrente.IdCliente))
                {
                    MessageBox.Show("Il cliente è già utilizzato in documenti o comande e non può essere eliminato.", "Clienti", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                CaricaElenco();
                NuovoCliente();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Clienti", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
