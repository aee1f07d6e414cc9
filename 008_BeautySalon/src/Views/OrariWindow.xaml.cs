/*
 * A WPF window edits one operator's weekly availability slots and lists, adds and deletes dated
 * exceptions such as leave or shifts through the repository. Every async command runs through
 * Esegui, which sets busy, disables Form and shows either a completion message or the exception
 * message in Esito. The weekly grid is bound to righe and loaded together with a version string,
 * which SalvaSettimana passes back when saving before reloading. dirty tracks unsaved grid edits
 * so that closing can ask for confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BeautySalon.Data;
using BeautySalon.Models;

namespace BeautySalon.Views;

public partial class OrariWindow : Window
{
    private readonly BeautyRepository repository;
    private readonly Operatore operatore;
    private readonly ObservableCollection<FasciaRiga> righe = new();
    /// <summary>
    /// Null until LeggiSettimana succeeds; SalvaSettimana refuses to save without it.
    /// </summary>
    private string? versione;
    /// <summary>
    /// busy blocks re-entry and closing while a command runs; dirty is set by grid edits and
    /// cleared after each weekly load.
    /// </summary>
    private bool busy, dirty;

    public OrariWindow(BeautyRepository repository, Operatore operatore)
    {
        InitializeComponent();
        this.repository = repository;
        this.operatore = operatore;
        Titolo.Text = operatore.Nome + " · disponibilità";
        // Day ids run from 1 for Lunedì to 7 for Domenica, the index plus one, matching
        // FasciaRiga.Giorno.
        GiorniColumn.ItemsSource = new[] { "Lunedì", "Martedì", "Mercoledì", "Giovedì", "Venerdì", "Sabato", "Domenica" }
            .Select((x, i) => new GiornoVoce { Id = i + 1, Nome = x }).ToList();
        Fasce.ItemsSource = righe;
        Tipo.ItemsSource = new[] { "Ferie", "Permesso", "Malattia", "Pausa", "Indisponibile", "Turno" };
        Tipo.SelectedIndex = 0;
        Dal.SelectedDate = Al.SelectedDate = DateTime.Today;
        FiltroDa.SelectedDate = DateTime.Today.AddDays(-30);
        FiltroA.SelectedDate = DateTime.Today.AddYears(1);
    }

    // Ogni comando usa busy e disabilita i controlli per tutta l'operazione.
    private async Task Esegui(Func<Task> action)
    {
        // A command started while another runs is dropped, not queued.
        if (busy) return;
        busy = true;
        Form.IsEnabled = false;
        Esito.Text = "Operazione in corso…";
        try { await action(); Esito.Text = "Operazione completata."; }
        catch (Exception ex) { Esito.Text = ex.Message; }
        finally { busy = false; Form.IsEnabled = true; }
    }

    /// <summary>
    /// Loads the week first, then the exceptions; if the week load throws, the exceptions are not
    /// read.
    /// </summary>
    private async void Caricata(object s, RoutedEventArgs e) =>
        await Esegui(async () => { await LeggiSettimana(); await LeggiEccezioni(); });

    private async Task LeggiSettimana()
    {
        var result = await repository.OrariAsync(operatore.Id);
        versione = result.Versione;
        righe.Clear();
        foreach (var r in result.Fasce)
            righe.Add(new FasciaRiga { Giorno = r.Giorno, Inizio = r.Inizio.ToString(@"hh\:mm"), Fine = r.Fine.ToString(@"hh\:mm") });
        dirty = false;
    }

    private async Task LeggiEccezioni()
    {
        if (FiltroDa.SelectedDate is null || FiltroA.SelectedDate is null || FiltroA.SelectedDate < FiltroDa.SelectedDate)
            throw new InvalidOperationException("Indicare le date dell'elenco in ordine.");
        // Adding one day makes the end date inclusive: 1 to 10 March queries up to the start of 11
        // March.
        Eccezioni.ItemsSource = await repository.EccezioniAsync(operatore.Id, FiltroDa.SelectedDate!.Value, FiltroA.SelectedDate!.Value.AddDays(1));
    }

    private void AggiungiFascia(object s, RoutedEventArgs e) { righe.Add(new FasciaRiga { Giorno = 1, Inizio = "09:00", Fine = "13:00" }); dirty = true; }
    private void RimuoviFascia(object s, RoutedEventArgs e) { if (Fasce.SelectedItem is FasciaRiga r) { righe.Remove(r); dirty = true; } }
    private void ModificaFascia(object s, DataGridCellEditEndingEventArgs e) { if (e.EditAction == DataGridEditAction.Commit) dirty = true; }

    private static TimeSpan Ora(string text)
    {
        // Needs 24-hour, two-digit text: "09:00" parses, "9:00" does not; only the time of day is
        // kept.
        if (!DateTime.TryParseExact(text, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var value))
            throw new InvalidOperationException("Usare orari HH:mm, per esempio 09:00 o 18:30.");
        return value.TimeOfDay;
    }

    private async void SalvaSettimana(object s, RoutedEventArgs e)
    {
        // Commits any pending cell edit and then the row edit before righe is read; if either
        // fails, nothing is saved.
        if (!Fasce.CommitEdit(DataGridEditingUnit.Cell, true) || !Fasce.CommitEdit(DataGridEditingUnit.Row, true))
        {
            Esito.Text = "Correggere le fasce.";
            return;
        }
        await Esegui(async () =>
        {
            if (versione is null) throw new InvalidOperationException("Orari non caricati: chiudere e riaprire la finestra.");
            // One badly formatted time aborts the whole save with Ora's message before the
            // repository is called.
            var rows = righe.Select(r => new OrarioSettimanale { IdUtente = operatore.Id, Giorno = r.Giorno, Inizio = Ora(r.Inizio), Fine = Ora(r.Fine) }).ToList();
            await repository.SalvaOrariAsync(operatore.Id, rows, versione);
            // Reloading replaces versione with the new value and clears dirty.
            await LeggiSettimana();
        });
    }

    private async void AggiornaEccezioni(object s, RoutedEventArgs e) => await Esegui(LeggiEccezioni);

    private async void AggiungiEccezione(object s, RoutedEventArgs e) =>
        await Esegui(async () =>
        {
            if (Dal.SelectedDate is null || Al.SelectedDate is null) throw new InvalidOperationException("Selezionare le date dell'assenza.");
            var da = Dal.SelectedDate.Value;
            var a = Al.SelectedDate.Value;
            // Whole days: 3 to 5 March becomes 3 March 00:00 up to 6 March 00:00; otherwise Dalle
            // and Alle are added to their dates.
            if (true == Intere.IsChecked) a = a.AddDays(1); // intervallo semiaperto
            else { da = da.Add(Ora(Dalle.Text)); a = a.Add(Ora(Alle.Text)); }
            // Checks both the raw dates and the final times, so the same day with Alle not after
            // Dalle also fails.
            if (Al.SelectedDate.Value < Dal.SelectedDate.Value || a <= da) throw new InvalidOperationException("La data finale precede quella iniziale.");
            await repository.AggiungiEccezioneAsync(new TurnoUtente { IdUtente = operatore.Id, Inizio = da, Fine = a, Tipo = (string)Tipo.SelectedItem!, Note = Note.Text });
            // Aggiorna il filtro quando la nuova eccezione sarebbe altrimenti nascosta.
            if (FiltroDa.SelectedDate > da.Date) FiltroDa.SelectedDate = da.Date;
            if (FiltroA.SelectedDate < a.Date) FiltroA.SelectedDate = a.Date;
            await LeggiEccezioni();
        });

    private async void EliminaEccezione(object s, RoutedEventArgs e)
    {
        if (Eccezioni.SelectedItem is not TurnoUtente eccezione) { Esito.Text = "Selezionare un'eccezione."; return; }
        // The selected item is captured before Esegui, so later selection changes do not affect
        // what is deleted.
        await Esegui(async () => { await repository.EliminaEccezioneAsync(eccezione); await LeggiEccezioni(); });
    }

    private void GiornateCambiate(object s, RoutedEventArgs e)
    {
        // Returns early while Dalle or Alle are not yet assigned.
        if (Dalle is null || Alle is null) return;
        Alle.IsEnabled = Dalle.IsEnabled = !(true == Intere.IsChecked);
    }

    private void Chiudi(object? s, CancelEventArgs e)
    {
        // Closing is blocked while a command runs; otherwise unsaved grid changes need a Yes to
        // close.
        if (busy) e.Cancel = true;
        else if (dirty && MessageBox.Show(this, "Chiudere senza salvare le modifiche all'orario settimanale?", "Modifiche non salvate",
            MessageBoxButton.YesNo) != MessageBoxResult.Yes) e.Cancel = true;
    }

    /// <summary>
    /// Grid row holding times as text until Ora parses them.
    /// </summary>
    public class FasciaRiga { public int Giorno { get; set; } public string Inizio { get; set; } public string Fine { get; set; } }
    public class GiornoVoce { public int Id { get; set; } public string Nome { get; set; } }
}
