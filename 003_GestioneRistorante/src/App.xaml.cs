/*
 * Starts the WPF application: it allows one running copy per PC through a named mutex, forces the
 * Italian culture on every thread, loads the settings, and may signal the cash register. Arguments
 * passed by the management program can supply a shared database connection and a user already
 * logged in. When that user is found, the login dialog is skipped; otherwise the modal login must
 * succeed. ApriFinestraPrincipale then shows either the tables window or the counter-sale window,
 * adjusting ShutdownMode to match. OnExit releases the mutex taken at startup.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace GestioneRistorante
{
    public partial class App : Application
    {
        // Mutex che segnala se il programma e' gia' in esecuzione
        private Mutex mutexIstanza;

        protected override void OnStartup(StartupEventArgs e)
        {
            // Se esiste gia' un'altra istanza locale, non apre una seconda copia
            const string nomeMutex = "GestioneRistorante_IstanzaLocale";
            // The mutex is requested as initially owned; primaIstanza is false when the name
            // already exists, and then this thread does not own it.
            mutexIstanza = new Mutex(true, nomeMutex, out bool primaIstanza);
            if (!primaIstanza)
            {
                MessageBox.Show("Gestione Ristorante è già in esecuzione su questo PC.",
                    "Gestione Ristorante", MessageBoxButton.OK, MessageBoxImage.Information);
                // Shutdown still runs OnExit, where ReleaseMutex on a mutex this thread does not
                // own throws ApplicationException, which is caught there.
                Shutdown();
                return;
            }

            // Forza formato italiano per date e numeri (virgola decimale, dd/MM/yyyy)
            var cultura = new CultureInfo("it-IT");
            Thread.CurrentThread.CurrentCulture = cultura;
            Thread.CurrentThread.CurrentUICulture = cultura;
            // The default cultures also cover threads created later, not only the current one.
            CultureInfo.DefaultThreadCurrentCulture = cultura;
            CultureInfo.DefaultThreadCurrentUICulture = cultura;

            // Must come first: InviaSegnaleConnessioneRegistratore and ApriFinestraPrincipale both
            // read these settings.
            ImpostazioniProgramma.Carica();
            InviaSegnaleConnessioneRegistratore();
            base.OnStartup(e);

            // The shared connection is applied before the user lookup below, which already goes
            // through the database.
            string configurazioneCondivisa = LeggiParametro(e.Args, "--syvivel-config");
            if (!string.IsNullOrWhiteSpace(configurazioneCondivisa))
            {
                try { GestioneRistorante.Data.Database.ImpostaConnessioneDaConfigurazione(configurazioneCondivisa); }
                catch (Exception ex)
                {
                    MessageBox.Show("Impossibile usare la connessione del gestionale.\n\n" + ex.Message,
                        "Ristorazione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Shutdown();
                    return;
                }
            }

            // Il gestionale avvia il ristorante già associato all'utente collegato.
            GestioneRistorante.Models.Utente utenteGestionale = null;
            // When the argument is missing, LeggiParametro returns an empty string, TryParse
            // fails, and the login path is taken. A lookup returning null also falls through to
            // the login.
            if (int.TryParse(LeggiParametro(e.Args, "--utente"), out int idUtenteGestionale))
            {
                try { utenteGestionale = new GestioneRistorante.Data.RistoranteRepository().LeggiUtenteRistorante(idUtenteGestionale); }
                catch (Exception ex)
                {
                    MessageBox.Show("Impossibile verificare l'utente del gestionale.\n\n" + ex.Message,
                        "Ristorazione", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Shutdown();
                    return;
                }
            }
            if (utenteGestionale != null)
            {
                SessioneUtente.Corrente = utenteGestionale;
                ApriFinestraPrincipale();
                return;
            }

            // Login prima di mostrare la finestra principale
            var login = new LoginWindow();
            // The dialog gives true only on a confirmed login; closing it yields false or null.
            bool? esito = login.ShowDialog();

            if (esito == true)
                ApriFinestraPrincipale();
            else
                Shutdown(); // chiusura o uscita dall'app prima del login
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Rilascia il mutex dell'istanza unica
            if (mutexIstanza != null)
            {
                try { mutexIstanza.ReleaseMutex(); } catch (ApplicationException) { }
                mutexIstanza.Dispose();
                mutexIstanza = null;
            }
            base.OnExit(e);
        }

        /// <summary>Crea la finestra principale solo dopo che conosce il valore delle impostazioni,
        /// in modo da nasconderla in banco senza mostrarle prima la schermata dei tavoli.</summary>
        private void ApriFinestraPrincipale()
        {
            var finestraPrincipale = new MainWindow();
            // Assigned explicitly because WPF makes the first window created (here the login
            // window) the MainWindow.
            MainWindow = finestraPrincipale;

            if (ImpostazioniProgramma.AvviaVenditaBanco)
            {
                // WPF only accepts as Owner a window that has already been shown, so the main
                // window is shown while hidden.
                finestraPrincipale.Visibility = Visibility.Hidden;
                finestraPrincipale.Show();
                var banco = new ComandaWindow(null, "BANCO", null, 0, null, false, true, null) { Owner = finestraPrincipale };
                // RitornaAlleSale decides whether closing the counter reveals the tables window or
                // ends the program.
                banco.Closed += (mittente, argomentiEvento) =>
                {
                    if (banco.RitornaAlleSale)
                    {
                        finestraPrincipale.Show();
                        finestraPrincipale.WindowState = WindowState.Normal;
                        finestraPrincipale.Visibility = Visibility.Visible;
                        finestraPrincipale.Activate();
                        ShutdownMode = ShutdownMode.OnMainWindowClose;
                    }
                    else Shutdown();
                };
                // While only the counter is visible, closing windows must not end the app;
                // shutdown happens only from the Closed handler.
                ShutdownMode = ShutdownMode.OnExplicitShutdown;
                banco.Show();
            }
            else
            {
                finestraPrincipale.Show();
                ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
        }

        /// <summary>
        /// Matches "name=value" case-insensitively and stops at the first match. It strips
        /// surrounding quotes, so --utente="12" gives 12.
        /// </summary>
        private static string LeggiParametro(string[] argomenti, string nome)
        {
            foreach (string argomento in argomenti)
                if (argomento.StartsWith(nome + "=", StringComparison.OrdinalIgnoreCase))
                    return argomento.Substring(nome.Length + 1).Trim('"');
            return string.Empty;
        }

        private static void InviaSegnaleConnessioneRegistratore()
        {
            if (!string.Equals(ImpostazioniProgramma.ProduttoreRegistratore, "XON/XOFF", StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrWhiteSpace(ImpostazioniProgramma.PercorsoXonXoff)) return;
            // Any error from the register is ignored so startup is never blocked.
            try { RegistratoreCassaFactory.Crea().ApriCassetto(); } catch { }
        }
    }
}
