/*
 * Provides a WPF window for creating, editing and cancelling table bookings on a chosen date, and
 * a static helper that queues order and notification emails in the database and sends a few
 * pending ones over SMTP. In the window, the constructor fills the time slots and tables and then
 * loads the day's bookings. Changing the date or the table reloads the list, filtered by table.
 * Salva_Click inserts a new booking, or updates the one chosen through Modifica_Click. On the
 * email side, Accoda and AccodaNotificaAmministrativa only build a subject and body and store them
 * through AccodaEmail; InviaPendenti later takes queued items one at a time, sends each with
 * Invia, and marks it sent or reschedules it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
public partial class PrenotazioneWindow : Window
{
    /// <summary>
    /// One repository per window, used for every load, insert, update and cancel it performs.
    /// </summary>
    private readonly RistoranteRepository archivio = new RistoranteRepository();
    /// <summary>
    /// Null means Salva_Click inserts a new booking; otherwise it updates the booking with this id.
    /// </summary>
    private Prenotazione prenotazioneInModifica;

    public PrenotazioneWindow(DateTime dataRiferimento)
    {
        InitializeComponent();
        // Only the date part is kept, so bookings are looked up by calendar day.
        DataPrenotazione.SelectedDate = dataRiferimento.Date;

        // The slots are strings: Salva_Click parses the chosen one with TimeSpan.Parse, and
        // Modifica_Click selects a slot by formatting the booking start as "HH:mm".
        OraPrenotazione.ItemsSource = new[]
        {
            "12:00", "12:30", "13:00", "13:30",
            "19:00", "19:30", "20:00", "20:30", "21:00", "21:30", "22:00"
        };
        // Index 6 is "20:00" (12:00, 12:30, 13:00, 13:30, 19:00, 19:30, 20:00).
        OraPrenotazione.SelectedIndex = 6;
        TavoloPrenotazione.ItemsSource = archivio.LeggiTavoliPerPrenotazioni();
        CaricaPrenotazioni();
    }

    private void CaricaPrenotazioni()
    {
        // With no date selected the current list is left as it is.
        if (!DataPrenotazione.SelectedDate.HasValue) return;
        var prenotazioni = archivio.LeggiPrenotazioni(DataPrenotazione.SelectedDate.Value);
        var tavolo = TavoloPrenotazione.SelectedItem as Tavolo;
        // The list is filtered only when a table is selected; otherwise it shows every booking of
        // the day.
        if (tavolo != null) prenotazioni = prenotazioni.Where(p => p.IdTav == tavolo.IdTavolo).ToList();
        ElencoPrenotazioni.ItemsSource = prenotazioni;
    }

    private void DataPrenotazione_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        CaricaPrenotazioni();
    }

    private void TavoloPrenotazione_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        CaricaPrenotazioni();
    }

    private void Salva_Click(object sender, RoutedEventArgs e)
    {
        int persone;
        // Telefono and Note are optional; the party size must parse as an int of at least 1, so
        // "0", "abc" or an empty field all show the warning.
        if (!DataPrenotazione.SelectedDate.HasValue || OraPrenotazione.SelectedItem == null ||
            TavoloPrenotazione.SelectedValue == null || string.IsNullOrWhiteSpace(Nominativo.Text) ||
            !int.TryParse(NumeroPersone.Text, out persone) || persone < 1)
        {
            MessageBox.Show("Inserisci data, ora, tavolo, nominativo e numero di persone.", "Prenotazione", MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }

        var ora = TimeSpan.Parse(OraPrenotazione.SelectedItem.ToString());
        // For example, slot "20:30" on a selected date gives that date at 20:30.
        var inizio = DataPrenotazione.SelectedDate.Value.Date.Add(ora);
        var record = new Prenotazione
        {
            IdTav = (int)TavoloPrenotazione.SelectedValue,
            DataOraInizio = inizio,
            DataOraFine = inizio.AddHours(2),
            NumeroPersone = persone,
            Nominativo = Nominativo.Text.Trim(),
            Telefono = Telefono.Text.Trim(),
            Note = Note.Text.Trim()
        };

        try
        {
            // When editing, the new record takes the edited booking's id so the update targets
            // that row.
            if (prenotazioneInModifica == null) archivio.CreaPrenotazione(record);
            else { record.IdPrenotazione = prenotazioneInModifica.IdPrenotazione; archivio.AggiornaPrenotazione(record); }
            // Setting DialogResult closes the window and reports success to the caller.
            DialogResult = true;
        }
        catch (InvalidOperationException ex)
        {
            // An InvalidOperationException from the repository is shown as table unavailable; the
            // window stays open with the inputs intact.
            MessageBox.Show(ex.Message, "Tavolo non disponibile", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void Modifica_Click(object sender, RoutedEventArgs e)
    {
        var selezionata = ElencoPrenotazioni.SelectedItem as Prenotazione;
        if (selezionata == null) { MessageBox.Show("Seleziona una prenotazione dall'elenco.", "Prenotazioni", MessageBoxButton.OK, MessageBoxImage.Information); return; }
        // Edit mode lasts until the edited booking is cancelled or until the window closes.
        prenotazioneInModifica = selezionata;
        DataPrenotazione.SelectedDate = selezionata.DataOraInizio.Date;
        OraPrenotazione.SelectedItem = selezionata.DataOraInizio.ToString("HH:mm");
        TavoloPrenotazione.SelectedValue = selezionata.IdTav;
        Nominativo.Text = selezionata.Nominativo;
        Telefono.Text = selezionata.Telefono;
        NumeroPersone.Text = selezionata.NumeroPersone.ToString();
        Note.Text = selezionata.Note;
        Title = "Modifica prenotazione";
        SalvaPrenotazione.Content = "Salva modifiche";
    }

    private void AnnullaPrenotazione_Click(object sender, RoutedEventArgs e)
    {
        var selezionata = ElencoPrenotazioni.SelectedItem as Prenotazione;
        if (selezionata == null) { MessageBox.Show("Seleziona una prenotazione dall'elenco.", "Prenotazioni", MessageBoxButton.OK, MessageBoxImage.Information); return; }
        if (MessageBox.Show("Annullare la prenotazione di " + selezionata.Nominativo + " delle " + selezionata.DataOraInizio.ToString("HH:mm") + "?", "Prenotazioni", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) return;
        archivio.AnnullaPrenotazione(selezionata.IdPrenotazione);
        // If the cancelled booking was the one being edited, edit mode ends so the next save
        // inserts instead of updating a cancelled booking.
        if (prenotazioneInModifica != null && prenotazioneInModifica.IdPrenotazione == selezionata.IdPrenotazione) prenotazioneInModifica = null;
        CaricaPrenotazioni();
    }
}

/// <summary>
/// Queues and sends text emails for order tickets and admin notices, keeping SMTP work out of the
/// queuing calls.
/// </summary>
public static class InvioEmailComanda
{
    // Non attende SMTP: prepara un singolo corpo mail e lo accoda nel DB.
    public static void AccodaNotificaAmministrativa(string titolo, string testo)
    {
        // With no notification address configured, nothing is queued and no error is raised.
        if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.EmailNotifiche)) return;
        string oggetto = "RISTORANTE - " + (titolo ?? "Notifica");
        // A null title becomes "Notifica", so the body starts with "NOTIFICA", then a 36-dash
        // line, the text, and another dash line.
        string corpo = (titolo ?? "Notifica").ToUpperInvariant() + Environment.NewLine +
                       new string('-', 36) + Environment.NewLine + (testo ?? string.Empty) +
                       Environment.NewLine + new string('-', 36);
        new RistoranteRepository().AccodaEmail(ImpostazioniProgramma.EmailNotifiche.Trim(), oggetto, corpo);
    }

    public static void Accoda(string destinatario, string reparto, string intestazione, IEnumerable<RigaStampaComanda> righe, bool annullamento, string promemoriaAltriReparti = null)
    {
        // A blank recipient throws, and the message names the department that lacks an address.
        if (string.IsNullOrWhiteSpace(destinatario)) throw new InvalidOperationException("Manca l'indirizzo email del reparto " + reparto + ".");
        // The subject reads, for example, "COMANDA - Bar", or "ANNULLAMENTO - Bar" for a
        // cancellation.
        string oggetto = (annullamento ? "ANNULLAMENTO" : "COMANDA") + " - " + reparto;
        new RistoranteRepository().AccodaEmail(destinatario.Trim(), oggetto, CreaCorpo(reparto, intestazione, righe, annullamento, promemoriaAltriReparti));
    }

    public static void InviaPendenti()
    {
        var repository = new RistoranteRepository();
        // At most three emails are handled per call; the rest stay queued for later calls.
        for (int lavorati = 0; lavorati < 3; lavorati++)
        {
            EmailInCoda elemento = repository.PrelevaEmailDaInviare();
            // A null item means nothing is due, so the loop stops early.
            if (elemento == null) return;
            // An item is confirmed only after Send returns; any exception, including one from the
            // confirmation itself, reschedules it with the error text.
            try { Invia(elemento.Destinatario, elemento.Oggetto, elemento.Corpo); repository.ConfermaEmailInviata(elemento.IdEmail); }
            catch (Exception ex) { repository.RiprogrammaEmail(elemento.IdEmail, ex.Message); }
        }
    }

    private static string CreaCorpo(string reparto, string intestazione, IEnumerable<RigaStampaComanda> righe, bool annullamento, string promemoriaAltriReparti)
    {
        // The lines are copied into a list because they are walked twice, once for the total and
        // once for the body.
        var elenco = new System.Collections.Generic.List<RigaStampaComanda>(righe);
        var sb = new System.Text.StringBuilder();
        float totaleReparto = 0;
        // The header total counts only main lines: 2 pasta, 1 steak and one addition give 3.
        foreach (var r in elenco) if (!r.Aggiunta && !r.MenuCombo) totaleReparto += r.Quantita;
        // "0.##" drops trailing zeros, so 3 prints as "3" and 1.5 as "1.5".
        sb.AppendLine("---- " + reparto.ToUpperInvariant() + "  -  " + totaleReparto.ToString("0.##") + "  ----");
        if (annullamento) sb.AppendLine("ANNULLAMENTO");
        sb.AppendLine();
        sb.AppendLine(intestazione ?? string.Empty);
        sb.AppendLine(new string('-', 36));
        foreach (var r in elenco)
        {
            // Additions show "- " when their quantity is 0 and "+ " otherwise; other lines show
            // the quantity, such as "2 x ".
            string prefissoQuantita = r.Aggiunta ? (r.Quantita == 0 ? "- " : "+ ") : r.Quantita.ToString("0.##") + " x ";
            // Priority 0 is tagged "**P**" and priority 2 "**D**"; additions are never tagged.
            string segnaleUrgenza = !r.Aggiunta && r.Priorita == 0 ? "**P** " : !r.Aggiunta && r.Priorita == 2 ? "**D** " : string.Empty;
            bool componenteCombo = r.ComponenteCombo || string.Equals(r.Nota, "Componente menu combo", StringComparison.OrdinalIgnoreCase);
            bool senza = string.Equals(r.Nota, "Senza", StringComparison.OrdinalIgnoreCase);
            // A combo component or a "Senza" note becomes a suffix on the description instead of a
            // separate note line.
            string descrizione = r.Descrizione + (componenteCombo ? " (MC)" : string.Empty) + (senza ? " (SENZA)" : string.Empty);
            sb.AppendLine((r.Aggiunta ? "  " : string.Empty) + segnaleUrgenza + prefissoQuantita + descrizione);
            if (!string.IsNullOrWhiteSpace(r.Nota) && !componenteCombo && !senza) sb.AppendLine("    Nota: " + r.Nota);
        }
        if (!string.IsNullOrWhiteSpace(promemoriaAltriReparti))
        {
            sb.AppendLine(new string('-', 36));
            sb.AppendLine("ALTRI REPARTI");
            // Both CRLF and LF separators are accepted, and empty lines are dropped.
            foreach (string riga in promemoriaAltriReparti.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                sb.AppendLine("  " + riga);
        }
        sb.AppendLine(new string('-', 36));
        return sb.ToString();
    }

    private static void Invia(string destinatario, string oggetto, string corpo)
    {
        // Company settings are read again for each email sent.
        DatiAzienda azienda = new RistoranteRepository().LeggiDatiAzienda();
        // This exception reaches the catch in InviaPendenti, so the email is rescheduled rather
        // than lost.
        if (string.IsNullOrWhiteSpace(azienda.Email) || string.IsNullOrWhiteSpace(azienda.Smtp) || azienda.PortaSmtp <= 0)
            throw new InvalidOperationException("Configura Mail, SMTP e PortaSMTP nella tabella Azienda prima di inviare le comande via email.");
        using (var message = new System.Net.Mail.MailMessage())
        using (var client = new System.Net.Mail.SmtpClient(azienda.Smtp.Trim(), azienda.PortaSmtp))
        {
            // Ragione is used as the sender display name, with "Gestione Ristorante" as the
            // fallback when it is blank.
            message.From = new System.Net.Mail.MailAddress(azienda.Email, string.IsNullOrWhiteSpace(azienda.Ragione) ? "Gestione Ristorante" : azienda.Ragione);
            message.To.Add(destinatario.Trim()); message.Subject = oggetto; message.Body = corpo;
            message.BodyEncoding = System.Text.Encoding.UTF8; message.SubjectEncoding = System.Text.Encoding.UTF8;
            client.EnableSsl = azienda.UsaSslEmail; client.UseDefaultCredentials = false;
            // The company address also acts as the SMTP user name; a null password is sent as an
            // empty string.
            client.Credentials = new System.Net.NetworkCredential(azienda.Email, azienda.PasswordEmail ?? string.Empty);
            client.Send(message);
        }
    }
}
}
