/*
 * Client management window that loads every client record from the repository on a background
 * thread, lists them filtered by the search box, and edits one record at a time in a form.
 * Selecting another client, starting a new one or closing the window first goes through
 * ConfermaAbbandono, which compares the form with clienteCorrente. Save and delete run the
 * repository call off the UI thread, then patch the in-memory list and refilter instead of
 * reloading. The busy flag blocks overlapping save or delete and closing while a call runs, and
 * cambiando mutes the selection handler during selection changes made by code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using BeautySalon.Data;
using BeautySalon.Models;

namespace BeautySalon.Views
{
    public partial class ClientiWindow : Window
    {
        private readonly BeautyRepository archivio;
        /// <summary>
        /// Full unfiltered list; Filtra builds the displayed subset from it.
        /// </summary>
        private List<ClienteScheda> elenco = new List<ClienteScheda>();
        /// <summary>
        /// Record being edited, with IdCliente 0 for a new one; LeggiScheda copies its Versione and
        /// IdCliente into the record it builds.
        /// </summary>
        private ClienteScheda clienteCorrente;
        private bool busy, cambiando;

        /// <summary>
        /// Set true after any successful save or delete.
        /// </summary>
        public bool Modificati { get; private set; }
        public int ClienteSelezionato { get; private set; }

        /// <summary>
        /// A matching id preselects that client; otherwise, including the default 0 when no loaded
        /// client has that id, a blank new client is shown.
        /// </summary>
        public ClientiWindow(BeautyRepository repository, int id = 0)
        {
            InitializeComponent();
            archivio = repository;
            Loaded += async (sender, e) =>
            {
                busy = true; Form.IsEnabled = false;
                try
                {
                    elenco = await Task.Run(() => archivio.LeggiClientiGestione(""));
                    // Filtra must run first so the client is in ItemsSource; setting SelectedItem
                    // then shows it through Elenco_SelectionChanged, where ConfermaAbbandono
                    // passes because clienteCorrente is still null.
                    Filtra();
                    var cliente = elenco.FirstOrDefault(c => c.IdCliente == id);
                    if (cliente != null) Elenco.SelectedItem = cliente;
                    else NuovoCliente();
                }
                catch (Exception ex) { MessageBox.Show(this, ex.Message, "Clienti", MessageBoxButton.OK, MessageBoxImage.Error); }
                finally { busy = false; Form.IsEnabled = true; }
            };
        }

        private void Filtra()
        {
            cambiando = true;
            // An empty search matches every client, since IndexOf of "" returns 0.
            string ricerca = (Ricerca.Text ?? "").Trim();
            // Case-insensitive substring match on any of six fields, e.g. "333" finds a client
            // whose Cellulare contains it.
            Elenco.ItemsSource = elenco.Where(c => new[] { c.Ragione, c.PartitaIva, c.CodiceFiscale, c.Telefono, c.Cellulare, c.Mail }
                .Any(v => (v ?? "").IndexOf(ricerca, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            cambiando = false;
        }

        private void Ricerca_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) { if (IsLoaded) Filtra(); }

        private bool ConfermaAbbandono()
        {
            if (clienteCorrente == null) return true;
            ClienteScheda scheda;
            // A blank Ragione makes LeggiScheda throw, so the form counts as modified unless
            // nuovoVuoto holds.
            try { scheda = LeggiScheda(); }
            catch { scheda = null; }
            // Reflection compares each writable property except IdAgente, which LeggiScheda never
            // fills. The string fallback makes a null field equal an empty text box, because
            // Convert.ToString of null gives "".
            bool nonModificato = scheda != null && typeof(ClienteScheda).GetProperties()
                .Where(p => p.CanWrite && p.Name != "IdAgente")
                .All(p => Equals(p.GetValue(scheda), p.GetValue(clienteCorrente)) ||
                          Convert.ToString(p.GetValue(scheda)) == Convert.ToString(p.GetValue(clienteCorrente)));
            // A new form left blank, with its default check boxes, counts as untouched even though
            // LeggiScheda failed on it.
            bool nuovoVuoto = clienteCorrente.IdCliente == 0 && string.IsNullOrWhiteSpace(Ragione.Text) &&
                              new[] { Indirizzo, Cap, Localita, Provincia, PartitaIva, CodiceFiscale, CodiceDestinatario, Telefono, Cellulare, Mail, MailPec, Commento }
                              .All(t => string.IsNullOrWhiteSpace(t.Text)) &&
                              ClienteAttivo.IsChecked == true && PubblicaAmministrazione.IsChecked != true;
            // No is the default button, so pressing Enter keeps the edits.
            return nonModificato || nuovoVuoto ||
                   MessageBox.Show(this, "Abbandonare le modifiche non salvate del cliente?", "Clienti",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
        }

        private void Elenco_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (cambiando) return;
            var cliente = Elenco.SelectedItem as ClienteScheda;
            if (cliente == null) return;
            // On refusal the list selection is put back under cambiando so this handler does not
            // run again.
            if (!ConfermaAbbandono())
            {
                cambiando = true;
                Elenco.SelectedItem = clienteCorrente;
                cambiando = false;
                return;
            }
            MostraCliente(cliente);
            ClienteSelezionato = cliente.IdCliente;
        }

        private void Nuovo_Click(object sender, RoutedEventArgs e) { if (ConfermaAbbandono()) NuovoCliente(); }
        private void NuovoCliente()
        {
            cambiando = true;
            Elenco.SelectedItem = null;
            cambiando = false;
            // ClienteAttivo starts true, matching the default that nuovoVuoto expects.
            MostraCliente(new ClienteScheda { ClienteAttivo = true });
            ClienteSelezionato = 0;
            Ragione.Focus();
        }

        private async void Salva_Click(object sender, RoutedEventArgs e)
        {
            if (busy) return;
            try
            {
                // Validation runs before busy is set; its exception reaches the catch and shows
                // the message.
                var cliente = LeggiScheda();
                busy = true; Form.IsEnabled = false;
                await Task.Run(() => archivio.SalvaCliente(cliente));
                // ClienteSelezionato takes cliente.IdCliente as it stands once SalvaCliente has
                // returned.
                Modificati = true; ClienteSelezionato = cliente.IdCliente;
                // Any entry with the same id is replaced and the list re-sorted by Ragione, so the
                // save shows without reloading.
                elenco.RemoveAll(c => c.IdCliente == cliente.IdCliente);
                elenco.Add(cliente);
                elenco = elenco.OrderBy(c => c.Ragione).ToList();
                // MostraCliente runs before the selection change, so clienteCorrente already
                // equals the saved record and no abandon prompt appears.
                MostraCliente(cliente);
                Filtra();
                cambiando = true;
                Elenco.SelectedItem = cliente;
                cambiando = false;
                MessageBox.Show(this, "Cliente salvato.", "Clienti", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, "Clienti", MessageBoxButton.OK, MessageBoxImage.Error); }
            finally { busy = false; Form.IsEnabled = true; }
        }

        private async void Elimina_Click(object sender, RoutedEventArgs e)
        {
            // An unsaved new client has nothing to delete.
            if (busy || clienteCorrente == null || clienteCorrente.IdCliente == 0) return;
            if (MessageBox.Show(this, "Eliminare definitivamente il cliente " + clienteCorrente.Ragione + "?", "Clienti",
                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) != MessageBoxResult.Yes) return;
            busy = true; Form.IsEnabled = false;
            try
            {
                // A false result means the repository refused the deletion, reported as the client
                // being in use.
                if (!await Task.Run(() => archivio.EliminaCliente(clienteCorrente)))
                {
                    MessageBox.Show(this, "Il cliente è usato in sedute, documenti o ordini e non può essere eliminato.", "Clienti");
                    return;
                }
                Modificati = true;
                elenco.RemoveAll(c => c.IdCliente == clienteCorrente.IdCliente);
                Filtra();
                // NuovoCliente is called directly, skipping ConfermaAbbandono, since the deleted
                // record no longer needs protecting.
                NuovoCliente();
            }
            catch (Exception ex) { MessageBox.Show(this, ex.Message, "Clienti", MessageBoxButton.OK, MessageBoxImage.Error); }
            finally { busy = false; Form.IsEnabled = true; }
        }

        private void Chiudi_Click(object sender, RoutedEventArgs e) => Close();
        /// <summary>
        /// Closing is cancelled while a repository call runs or if the user keeps the unsaved
        /// edits.
        /// </summary>
        private void Chiusura(object sender, CancelEventArgs e) { e.Cancel = busy || !ConfermaAbbandono(); }

        private void MostraCliente(ClienteScheda cliente)
        {
            clienteCorrente = cliente;
            IdCliente.Text = cliente.IdCliente == 0 ? "Nuovo cliente" : "Cod. " + cliente.IdCliente;
            // Null fields become empty text, which ConfermaAbbandono still treats as unchanged.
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
            ClienteAttivo.IsChecked = cliente.ClienteAttivo;
            PubblicaAmministrazione.IsChecked = cliente.PubblicaAmministrazione;
        }

        private ClienteScheda LeggiScheda()
        {
            // A blank Ragione is the only input rejected here; the throw is caught by Salva_Click
            // and ConfermaAbbandono.
            if (string.IsNullOrWhiteSpace(Ragione.Text)) throw new InvalidOperationException("Inserisci la ragione sociale del cliente.");
            return new ClienteScheda
            {
                Versione = clienteCorrente.Versione, IdCliente = clienteCorrente.IdCliente,
                ClienteAttivo = ClienteAttivo.IsChecked == true, Ragione = Ragione.Text, Indirizzo = Indirizzo.Text,
                Cap = Cap.Text, Localita = Localita.Text, Provincia = Provincia.Text, PartitaIva = PartitaIva.Text,
                CodiceFiscale = CodiceFiscale.Text, CodiceDestinatario = CodiceDestinatario.Text, Telefono = Telefono.Text,
                Cellulare = Cellulare.Text, Mail = Mail.Text, MailPec = MailPec.Text, Commento = Commento.Text,
                PubblicaAmministrazione = PubblicaAmministrazione.IsChecked == true
            };
        }
    }
}
