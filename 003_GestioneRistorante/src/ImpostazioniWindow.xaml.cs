/*
 * Settings dialog that copies program options from ImpostazioniProgramma into its controls when
 * built, then checks and writes them back when Salva is clicked. One option, sending
 * department-screen messages to the web, is read and written through the repository instead of
 * ImpostazioniProgramma. Saving checks each numeric box in a fixed order and stops at the first
 * bad value. It then assigns every setting and persists them with ImpostazioniProgramma.Salva
 * before closing with DialogResult true. The other buttons act at once and never wait for Salva:
 * printing or saving QR codes, clearing the email queue or all orders, exporting the menu to an
 * MDB file, and copying or replacing the online-menu key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Printing;
using System.Linq;
using System.Net;

namespace GestioneRistorante
{
    public partial class ImpostazioniWindow : Window
    {
        /// <summary>
        /// True while the constructor fills the controls, so the Checked handler for
        /// EliminaDocumentiNonStampatiChiusura returns without asking for confirmation when a saved
        /// true value is loaded.
        /// </summary>
        private bool caricamento;
        /// <summary>
        /// Repository shared by all handlers here: it reads company data for the VAT number, stores
        /// the web-messages option, and empties the email queue and the orders.
        /// </summary>
        private readonly GestioneRistorante.Data.RistoranteRepository archivio = new GestioneRistorante.Data.RistoranteRepository();

        public ImpostazioniWindow()
        {
            // Set before InitializeComponent, so any Checked event raised while the controls are
            // built or filled below is ignored by the handler.
            caricamento = true;
            InitializeComponent();

            AvviaVenditaBanco.IsChecked = ImpostazioniProgramma.AvviaVenditaBanco;
            AbilitaCoperto.IsChecked = ImpostazioniProgramma.AbilitaCoperto;
            RaggruppaCategoria.IsChecked = ImpostazioniProgramma.RaggruppaPerCategoria;
            RaggruppaPrecontoCategoria.IsChecked = ImpostazioniProgramma.RaggruppaPrecontoPerCategoria;
            MostraBarraRapida.IsChecked = ImpostazioniProgramma.MostraBarraRapida;
            DisabilitaGestioneOrdiniQr.IsChecked = ImpostazioniProgramma.DisabilitaGestioneOrdiniQr;
            NomePcReteQr.Text = ImpostazioniProgramma.NomePcReteQr;
            AbilitaLiberaTavolo.IsChecked = ImpostazioniProgramma.AbilitaLiberaTavolo;
            AbilitaUscita.IsChecked = ImpostazioniProgramma.AbilitaUscita;
            MostraSemprePianificazioneAsporto.IsChecked = ImpostazioniProgramma.MostraSemprePianificazioneAsporto;
            AbilitaTastieraTouch.IsChecked = ImpostazioniProgramma.AbilitaTastieraTouch;
            RiceviMessaggiSchermoReparti.IsChecked = ImpostazioniProgramma.RiceviMessaggiSchermoReparti;
            // If the repository read throws, the box falls back to checked instead of stopping the
            // window from opening.
            try { InviaMessaggiSchermoRepartiAlWeb.IsChecked = archivio.LeggiInvioMessaggiSchermoRepartiAlWeb(); }
            catch { InviaMessaggiSchermoRepartiAlWeb.IsChecked = true; }
            // Installed printer names, sorted alphabetically, make up the list the saved printer
            // must match.
            StampantePreconto.ItemsSource = PrinterSettings.InstalledPrinters.Cast<string>().OrderBy(nome => nome).ToList();
            // If the saved printer is not among the installed ones, nothing is selected; saving
            // then stores an empty string (see the assignment in Salva_Click).
            StampantePreconto.SelectedItem = ImpostazioniProgramma.StampantePreconto;
            DimensioneFontPreconto.Text = ImpostazioniProgramma.DimensioneFontPreconto.ToString();
            DimensioneFontComanda.Text = ImpostazioniProgramma.DimensioneFontComanda.ToString();
            DimensioneFontRigheComanda.Text = ImpostazioniProgramma.DimensioneFontRigheComanda.ToString();
            LarghezzaPulsantiArticoli.Text = ImpostazioniProgramma.LarghezzaPulsantiArticoli.ToString();
            LarghezzaPulsantiTavoli.Text = ImpostazioniProgramma.LarghezzaPulsantiTavoli.ToString();
            PortaBarcode.Text = ImpostazioniProgramma.PortaBarcode;
            VelocitaBarcode.Text = ImpostazioniProgramma.VelocitaBarcode.ToString();
            RitardaStampaAsportoDelivery.IsChecked = ImpostazioniProgramma.RitardaStampaAsportoDelivery;
            MinutiAnticipoStampaAsportoDelivery.Text = ImpostazioniProgramma.MinutiAnticipoStampaAsportoDelivery.ToString();
            // Only these two choices exist; a saved value matching neither leaves the box empty,
            // and saving then stores "Nessuno".
            ProduttoreRegistratore.ItemsSource = new[] { "Nessuno", "XON/XOFF" };
            ProduttoreRegistratore.SelectedItem = ImpostazioniProgramma.ProduttoreRegistratore;
            PercorsoXonXoff.Text = ImpostazioniProgramma.PercorsoXonXoff;
            EmailNotifiche.Text = ImpostazioniProgramma.EmailNotifiche;
            ChiaveMenuOnline.Text = ImpostazioniProgramma.ChiaveMenuOnline;
            LimiteQuantitaFascia.Text = ImpostazioniProgramma.LimiteQuantitaFascia.ToString();
            OraCambioGiornata.Text = ImpostazioniProgramma.OraCambioGiornata.ToString();
            EliminaDocumentiNonStampatiChiusura.IsChecked = ImpostazioniProgramma.EliminaDocumentiNonStampatiChiusura;
            InviaDocumentoCommercialeAde.IsChecked = ImpostazioniProgramma.InviaDocumentoCommercialeAde;
            // Cleared only after every control is filled; from here on, checking the delete option
            // asks the user to confirm.
            caricamento = false;
        }

        /// <summary>
        /// Each numeric box is parsed and range-checked in turn; the first failure shows a message
        /// and returns before any setting is assigned. For example, "4" in the bill font box fails
        /// the 5–16 range, so nothing changes and the dialog stays open.
        /// </summary>
        private void Salva_Click(object sender, RoutedEventArgs e)
        {
            int dimensioneFontPreconto;
            if (!int.TryParse(DimensioneFontPreconto.Text, out dimensioneFontPreconto) ||
                dimensioneFontPreconto < 5 || dimensioneFontPreconto > 16)
            {
                MessageBox.Show("Inserisci una dimensione font compresa tra 5 e 16.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int dimensioneFontComanda;
            if (!int.TryParse(DimensioneFontComanda.Text, out dimensioneFontComanda) ||
                dimensioneFontComanda < 6 || dimensioneFontComanda > 20)
            {
                MessageBox.Show("Inserisci una dimensione font comande compresa tra 6 e 20.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int dimensioneFontRigheComanda;
            if (!int.TryParse(DimensioneFontRigheComanda.Text, out dimensioneFontRigheComanda) ||
                dimensioneFontRigheComanda < 10 || dimensioneFontRigheComanda > 28)
            {
                MessageBox.Show("Inserisci una dimensione testo carrello compresa tra 10 e 28.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int larghezzaPulsantiArticoli;
            if (!int.TryParse(LarghezzaPulsantiArticoli.Text, out larghezzaPulsantiArticoli) ||
                larghezzaPulsantiArticoli < 90 || larghezzaPulsantiArticoli > 300)
            {
                MessageBox.Show("Inserisci una larghezza pulsanti compresa tra 90 e 300.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int larghezzaPulsantiTavoli;
            if (!int.TryParse(LarghezzaPulsantiTavoli.Text, out larghezzaPulsantiTavoli) ||
                larghezzaPulsantiTavoli < 110 || larghezzaPulsantiTavoli > 350)
            {
                MessageBox.Show("Inserisci una larghezza tavoli compresa tra 110 e 350.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int limiteQuantita;
            // Only a lower bound of 1 applies; any larger int is accepted, while text that isn't
            // an int, or 0, is rejected.
            if (!int.TryParse(LimiteQuantitaFascia.Text, out limiteQuantita) || limiteQuantita < 1)
            {
                MessageBox.Show("Inserisci un limite quantita valido.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int oraCambioGiornata;
            // The hour must be a whole number from 0 to 12 inclusive; "13" or "6.5" are rejected.
            if (!int.TryParse(OraCambioGiornata.Text, out oraCambioGiornata) || oraCambioGiornata < 0 || oraCambioGiornata > 12)
            {
                MessageBox.Show("Inserisci un'ora di cambio giornata compresa tra 0 e 12.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int velocitaBarcode;
            // The barcode speed only has a minimum of 1200, so 9600 or 115200 both pass and no
            // list of standard rates is enforced.
            if (!int.TryParse(VelocitaBarcode.Text, out velocitaBarcode) || velocitaBarcode < 1200)
            {
                MessageBox.Show("Inserisci una velocità valida per il lettore barcode (esempio 9600).",
                    "Impostazioni", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            int minutiAnticipoStampa;
            // The lead time must be 0 to 240 minutes inclusive; it is checked even when the
            // delayed-print box is unchecked.
            if (!int.TryParse(MinutiAnticipoStampaAsportoDelivery.Text, out minutiAnticipoStampa) ||
                minutiAnticipoStampa < 0 || minutiAnticipoStampa > 240)
            {
                MessageBox.Show("Inserisci minuti di anticipo compresi tra 0 e 240.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // From here the checked values are assigned; a null IsChecked on a checkbox counts as
            // false because of the == true comparison.
            ImpostazioniProgramma.AvviaVenditaBanco = AvviaVenditaBanco.IsChecked == true;
            ImpostazioniProgramma.AbilitaCoperto = AbilitaCoperto.IsChecked == true;
            ImpostazioniProgramma.RaggruppaPerCategoria = RaggruppaCategoria.IsChecked == true;
            ImpostazioniProgramma.RaggruppaPrecontoPerCategoria = RaggruppaPrecontoCategoria.IsChecked == true;
            ImpostazioniProgramma.MostraBarraRapida = MostraBarraRapida.IsChecked == true;
            ImpostazioniProgramma.DisabilitaGestioneOrdiniQr = DisabilitaGestioneOrdiniQr.IsChecked == true;
            // A blank network name is replaced by this machine's host name; anything else is
            // stored trimmed.
            ImpostazioniProgramma.NomePcReteQr = string.IsNullOrWhiteSpace(NomePcReteQr.Text) ? Dns.GetHostName() : NomePcReteQr.Text.Trim();
            ImpostazioniProgramma.AbilitaLiberaTavolo = AbilitaLiberaTavolo.IsChecked == true;
            ImpostazioniProgramma.AbilitaUscita = AbilitaUscita.IsChecked == true;
            ImpostazioniProgramma.MostraSemprePianificazioneAsporto = MostraSemprePianificazioneAsporto.IsChecked == true;
            ImpostazioniProgramma.AbilitaTastieraTouch = AbilitaTastieraTouch.IsChecked == true;
            ImpostazioniProgramma.RiceviMessaggiSchermoReparti = RiceviMessaggiSchermoReparti.IsChecked == true;
            // This option goes to the repository before the remaining assignments. If the call
            // throws, the method returns: the properties assigned above keep their new values in
            // memory, Salva is not called and the dialog stays open.
            try { archivio.SalvaInvioMessaggiSchermoRepartiAlWeb(InviaMessaggiSchermoRepartiAlWeb.IsChecked == true); }
            catch (System.Exception ex)
            {
                MessageBox.Show("Non riesco a salvare l'impostazione dei messaggi dello Schermo reparti.\n" + ex.Message,
                    "Impostazioni", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // With no printer selected, an empty string is stored rather than null.
            ImpostazioniProgramma.StampantePreconto = StampantePreconto.SelectedItem == null ? string.Empty : StampantePreconto.SelectedItem.ToString();
            ImpostazioniProgramma.DimensioneFontPreconto = dimensioneFontPreconto;
            ImpostazioniProgramma.DimensioneFontComanda = dimensioneFontComanda;
            ImpostazioniProgramma.DimensioneFontRigheComanda = dimensioneFontRigheComanda;
            ImpostazioniProgramma.LarghezzaPulsantiArticoli = larghezzaPulsantiArticoli;
            ImpostazioniProgramma.LarghezzaPulsantiTavoli = larghezzaPulsantiTavoli;
            // Updates the width resource on the main window straight away, as a double, when that
            // window is a MainWindow; the stored setting is assigned just above.
            if (Application.Current.MainWindow is MainWindow finestra)
                finestra.Resources["LarghezzaPulsantiTavoli"] = (double)larghezzaPulsantiTavoli;
            // No selection is stored as "Nessuno", the first entry of the fixed list.
            ImpostazioniProgramma.ProduttoreRegistratore = ProduttoreRegistratore.SelectedItem == null ? "Nessuno" : ProduttoreRegistratore.SelectedItem.ToString();
            ImpostazioniProgramma.PercorsoXonXoff = PercorsoXonXoff.Text.Trim();
            ImpostazioniProgramma.EmailNotifiche = EmailNotifiche.Text.Trim();
            // This check runs after the earlier assignments, so a blank key stops before
            // ImpostazioniProgramma.Salva and DialogResult, and the window stays open for
            // correction.
            if (string.IsNullOrWhiteSpace(ChiaveMenuOnline.Text))
            {
                MessageBox.Show("La chiave del menù digitale non può essere vuota.", "Impostazioni",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            ImpostazioniProgramma.ChiaveMenuOnline = ChiaveMenuOnline.Text.Trim();
            ImpostazioniProgramma.LimiteQuantitaFascia = limiteQuantita;
            ImpostazioniProgramma.OraCambioGiornata = oraCambioGiornata;
            ImpostazioniProgramma.PortaBarcode = PortaBarcode.Text.Trim();
            ImpostazioniProgramma.VelocitaBarcode = velocitaBarcode;
            ImpostazioniProgramma.RitardaStampaAsportoDelivery = RitardaStampaAsportoDelivery.IsChecked == true;
            ImpostazioniProgramma.MinutiAnticipoStampaAsportoDelivery = minutiAnticipoStampa;
            ImpostazioniProgramma.EliminaDocumentiNonStampatiChiusura = EliminaDocumentiNonStampatiChiusura.IsChecked == true;
            ImpostazioniProgramma.InviaDocumentoCommercialeAde = InviaDocumentoCommercialeAde.IsChecked == true;
            // Persists every value assigned above; only the web-messages option was already
            // stored, through the repository.
            ImpostazioniProgramma.Salva();
            // Setting DialogResult closes the window and returns true to the caller when it was
            // opened with ShowDialog.
            DialogResult = true;
        }

        /// <summary>
        /// Runs when the box becomes checked. Any answer other than Yes unchecks it again, which
        /// raises Unchecked rather than Checked, so the prompt does not repeat.
        /// </summary>
        private void EliminaDocumentiNonStampatiChiusura_Checked(object sender, RoutedEventArgs e)
        {
            if (caricamento) return;
            if (MessageBox.Show("La procedura eliminerà definitivamente i documenti commerciali non stampati alla chiusura cassa, comprese le relative righe.\n\nVuoi attivarla?",
                    "Conferma eliminazione documenti", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                EliminaDocumentiNonStampatiChiusura.IsChecked = false;
        }

        /// <summary>
        /// The folder picker opens on the path currently typed in; the text changes only when the
        /// user confirms with OK.
        /// </summary>
        private void SfogliaPercorsoXonXoff_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.SelectedPath = PercorsoXonXoff.Text;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) PercorsoXonXoff.Text = dialog.SelectedPath;
            }
        }


        /// <summary>
        /// Prints a QR code for the waiters' order page, using the network name typed in the box
        /// even if it has not been saved yet.
        /// </summary>
        private void StampaQrCamerieri_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same blank-to-host-name rule as Salva_Click, applied to the unsaved text.
                string host = string.IsNullOrWhiteSpace(NomePcReteQr.Text) ? Dns.GetHostName() : NomePcReteQr.Text.Trim();
                if (!host.StartsWith("http://", System.StringComparison.OrdinalIgnoreCase) &&
                    !host.StartsWith("https://", System.StringComparison.OrdinalIgnoreCase)) host = "http://" + host;
                string indirizzo = host.TrimEnd('/') + "/mobile.php";
                StampaQrTavolo.Stampa(string.Empty, "PRESA COMANDA", indirizzo, false, "ACCESSO CAMERIERI", "Inquadra il QR code per aprire la presa comanda");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Impossibile stampare il QR code per camerieri.\n\n" + ex.Message,
                    "QR code camerieri", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ProvaTastiera_Click(object sender, RoutedEventArgs e)
        {
            // Apri returns false when the program's keyboard window cannot be opened. The true
            // argument opens it even when the setting is off.
            if (!TastieraTouch.Apri(true))
                MessageBox.Show("Impossibile aprire la tastiera a schermo.",
                    "Tastiera touch", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Asks for confirmation first; a No or a closed prompt leaves the queue untouched.
        /// Repository errors are shown as a warning and not rethrown.
        /// </summary>
        private void SvuotaCodaEmail_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Vuoi eliminare tutte le email presenti nella coda? L'operazione non può essere annullata.",
                "Coda email", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            try
            {
                archivio.SvuotaCodaEmail();
                MessageBox.Show("Coda email svuotata.", "Coda email", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (System.Exception ex) { MessageBox.Show("Impossibile svuotare la coda email.\n\n" + ex.Message, "Coda email", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        /// <summary>
        /// Same confirm-then-call pattern as the email queue; the prompt tells the user what is
        /// removed and what is kept, and the work is done by the repository.
        /// </summary>
        private void SvuotaComande_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("ATTENZIONE: verranno rimosse tutte le comande, le righe ordinate, i messaggi e tutti i QR conto. I tavoli torneranno liberi. I documenti fiscali già emessi non verranno cancellati.\n\nVuoi procedere?",
                "Svuota comande", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            try
            {
                archivio.SvuotaComande();
                MessageBox.Show("Tutte le comande sono state rimosse.", "Svuota comande", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (System.Exception ex) { MessageBox.Show("Impossibile svuotare le comande.\n\n" + ex.Message, "Svuota comande", MessageBoxButton.OK, MessageBoxImage.Warning); }
        }

        /// <summary>
        /// Cancelling the save dialog returns before any file is created; only errors from the
        /// export itself are caught and shown.
        /// </summary>
        private void EsportaMenuAccess_Click(object sender, RoutedEventArgs e)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                // A single filter plus DefaultExt makes sure the chosen name ends in .mdb,
                // proposing Menu.mdb at first.
                dialog.Filter = "Database Access 2000 (*.mdb)|*.mdb";
                dialog.DefaultExt = "mdb";
                dialog.FileName = "Menu.mdb";
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                try
                {
                    EsportaMenuAccess.Crea(dialog.FileName);
                    MessageBox.Show("File MDB creato.\n\n" + dialog.FileName, "Esporta menu Access", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (System.Exception ex) { MessageBox.Show("Impossibile creare il file MDB.\n\n" + ex.Message, "Esporta menu Access", MessageBoxButton.OK, MessageBoxImage.Warning); }
            }
        }

        /// <summary>
        /// Saves the online-menu QR code as a JPEG; the link is built from the company VAT number
        /// read from the repository.
        /// </summary>
        private void GeneraQrMenuOnline_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps only the digit characters, with a null VAT treated as empty: "IT
                // 12345678901" becomes "12345678901", which has 11 digits and passes the check
                // below.
                string partitaIva = new string((archivio.LeggiDatiAzienda().PartitaIva ?? string.Empty).Where(char.IsDigit).ToArray());
                // Exactly 11 digits are required; a shorter or longer result stops here with a
                // message and no file dialog.
                if (partitaIva.Length != 11)
                {
                    MessageBox.Show("Inserisci una Partita IVA di 11 cifre nella tabella Azienda prima di generare il QR code.",
                        "QR menù digitale", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                string link = "https://www.menu-digitale.example/menudigitale/index-categorie.php?piva=" + partitaIva;
                using (var dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    dialog.Filter = "Immagine JPEG (*.jpg)|*.jpg";
                    dialog.DefaultExt = "jpg";
                    // The proposed file name carries the digit string, e.g.
                    // QRCode_MenuDigitale_12345678901.jpg.
                    dialog.FileName = "QRCode_MenuDigitale_" + partitaIva + ".jpg";
                    if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                    // Called inside the outer try, so a failure while writing the image is
                    // reported by the same warning as a repository error.
                    StampaQrTavolo.SalvaJpg(link, dialog.FileName);
                    MessageBox.Show("QR code salvato.\n\n" + dialog.FileName, "QR menù digitale",
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Impossibile generare il QR code del menù digitale.\n\n" + ex.Message,
                    "QR menù digitale", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Copies the key as shown in the box, which may differ from the saved one after a new key
        /// is generated; a null text becomes an empty string.
        /// </summary>
        private void CopiaChiaveMenuOnline_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(ChiaveMenuOnline.Text ?? string.Empty);
            MessageBox.Show("Chiave copiata.", "Menù digitale", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// After confirmation the new key only replaces the box text; it reaches
        /// ImpostazioniProgramma when Salva_Click later succeeds.
        /// </summary>
        private void GeneraNuovaChiaveMenuOnline_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("La nuova chiave dovrà essere riattivata sul sito prima di poter pubblicare il menù.\n\nVuoi continuare?",
                "Nuova chiave menù digitale", MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes) return;
            ChiaveMenuOnline.Text = ImpostazioniProgramma.GeneraChiaveMenuOnline();
        }

        /// <summary>
        /// Same VAT extraction and 11-digit check as GeneraQrMenuOnline_Click, but the QR code is
        /// printed instead of saved to a file.
        /// </summary>
        private void StampaQrMenuOnline_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Non-digit characters are stripped before counting, so spaces or a country prefix
                // in the stored VAT don't block printing.
                string partitaIva = new string((archivio.LeggiDatiAzienda().PartitaIva ?? string.Empty).Where(char.IsDigit).ToArray());
                if (partitaIva.Length != 11)
                {
                    MessageBox.Show("Inserisci una Partita IVA di 11 cifre nella tabella Azienda prima di stampare il QR code.",
                        "QR menù digitale", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                string link = "https://www.menu-digitale.example/menudigitale/index-categorie.php?piva=" + partitaIva;
                // The link built from the VAT digits is passed to the print helper along with the
                // fixed title.
                StampaQrTavolo.Stampa(string.Empty, "MENU DIGITALE ON-LINE", link, true, null, null);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Impossibile stampare il QR code del menù digitale.\n\n" + ex.Message,
                    "QR menù digitale", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

    }
}
