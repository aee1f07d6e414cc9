/*
 * Edits the program settings held by ImpostazioniProgramma: calendar sync, exit receipts, document
 * sending, booking emails, article limit, font size, cash-register maker and folder, and copy
 * printer. The constructor loads the current values into the controls. It also refreshes the
 * calendar status text every two seconds until the window closes. Salva validates the numeric and
 * printer fields, writes everything in a single ImpostazioniProgramma.Salva call, and closes with
 * a positive result; a validation error is shown in Esito instead.
 */
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using WinForms = System.Windows.Forms;
using BeautySalon.Payment;
using BeautySalon.Services;

namespace BeautySalon.Views
{
    public partial class ImpostazioniWindow : Window
    {
        public ImpostazioniWindow()
        {
            InitializeComponent();
            CalendarioAttivo.IsChecked = ImpostazioniProgramma.CalendarioAttivo;
            CalendarioUrl.Text = ImpostazioniProgramma.CalendarioUrl;
            CalendarioToken.Password = ImpostazioniProgramma.CalendarioToken;

            // The timer is stopped on Closed so it no longer updates the status text after the
            // window is gone.
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
            timer.Tick += (s,e) => StatoCalendario.Text = CalendarioOnline.Stato;
            StatoCalendario.Text = CalendarioOnline.Stato;
            timer.Start();
            Closed += (s,e) => timer.Stop();
            AbilitaUscita.IsChecked = ImpostazioniProgramma.AbilitaUscita;
            InviaAde.IsChecked = ImpostazioniProgramma.InviaDocumentoCommercialeAde;
            EmailCliente.IsChecked = ImpostazioniProgramma.EmailPrenotazioneCliente;
            EmailOperatore.IsChecked = ImpostazioniProgramma.EmailPrenotazioneOperatore;
            MaxArticoli.Text = ImpostazioniProgramma.MaxArticoliTutti.ToString();
            Dimensione.Text = ImpostazioniProgramma.DimensioneFontPreconto.ToString();
            Produttore.ItemsSource = new[] { "Nessuno", "XON/XOFF" };
            // The saved maker must equal "Nessuno" or "XON/XOFF" exactly to appear selected.
            Produttore.SelectedItem = ImpostazioniProgramma.ProduttoreRegistratore;
            Percorso.Text = ImpostazioniProgramma.PercorsoXonXoff;
            CaricaStampanti(ImpostazioniProgramma.StampantePreconto);
        }

        private void CaricaStampanti(string selezionata)
        {
            try
            {
                // Installed printers are sorted by name. The saved printer is kept even when it is
                // no longer installed, and an empty first entry stands for no printer.
                var nomi = PrinterSettings.InstalledPrinters.Cast<string>().OrderBy(x => x).ToList();
                if (!string.IsNullOrWhiteSpace(selezionata) && !nomi.Contains(selezionata)) nomi.Add(selezionata);
                nomi.Insert(0, "");
                Stampante.ItemsSource = nomi;
                Stampante.SelectedItem = selezionata ?? "";
            }
            catch (Exception ex)
            {
                // If printers cannot be listed, only the current choice is offered so that it is
                // not lost on save.
                Stampante.ItemsSource = new[] { selezionata ?? "" };
                Stampante.SelectedIndex = 0;
                Esito.Text = "Impossibile leggere le stampanti: " + ex.Message;
            }
        }

        /// <summary>
        /// Reloads the list and keeps the current selection.
        /// </summary>
        private void AggiornaStampanti(object sender, RoutedEventArgs e) => CaricaStampanti(Stampante.SelectedItem as string);

        private void Sfoglia(object sender, RoutedEventArgs e)
        {
            using (var dialog = new WinForms.FolderBrowserDialog
            {
                Description = "Seleziona la cartella del file XON/XOFF",
                SelectedPath = Percorso.Text,
                ShowNewFolderButton = false
            })
                if (dialog.ShowDialog() == WinForms.DialogResult.OK) Percorso.Text = dialog.SelectedPath;
        }

        private void Salva(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-integer font size aborts the save with this message.
                if (!int.TryParse(Dimensione.Text, out var dimensione)) throw new InvalidOperationException("Inserisci una dimensione carattere da 5 a 16.");
                if (!int.TryParse(MaxArticoli.Text, out var massimoArticoli) || massimoArticoli < 1) throw new InvalidOperationException("Inserisci un massimo articoli intero maggiore di zero.");
                var stampante = Stampante.SelectedItem as string ?? "";
                // An empty printer is accepted. A named one must be reported valid by the system.
                if (!string.IsNullOrWhiteSpace(stampante) && !new PrinterSettings { PrinterName = stampante }.IsValid) throw new InvalidOperationException("La stampante selezionata non è disponibile. Aggiorna l'elenco.");
                // The folder, calendar address and token are trimmed before saving.
                ImpostazioniProgramma.Salva(AbilitaUscita.IsChecked==true,InviaAde.IsChecked==true,stampante,dimensione,Produttore.SelectedItem as string, Percorso.Text.Trim(), EmailCliente.IsChecked==true, EmailOperatore.IsChecked==true, massimoArticoli, CalendarioAttivo.IsChecked==true, CalendarioUrl.Text.Trim(), CalendarioToken.Password.Trim());
                DialogResult=true;
            }
            catch (Exception ex) { Esito.Text=ex.Message; }
        }
    }
}
