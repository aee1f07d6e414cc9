/*
 * Login dialog that fills in the username and password from stored credentials when there are any.
 * Accedi_Click, run by the button or by Enter in the password box, authenticates through the
 * repository and puts the result in SessioneUtente.Corrente. After a successful login it saves or
 * deletes the stored credentials according to the checkbox. It closes with DialogResult true only
 * on success, and shows errors in Messaggio.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GestioneRistorante.Data;

namespace GestioneRistorante
{
    public partial class LoginWindow : Window
    {
        public LoginWindow()
        {
            InitializeComponent();

            if (CredenzialiMemorizzate.ProvaLeggere(out string utente, out string password))
            {
                Username.Text = utente;
                Password.Password = password;
                MemorizzaCredenziali.IsChecked = true;
            }

            Loaded += (sender, e) => Username.Focus();
        }

        private void Accedi_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The result goes into the shared session even when it is null, so a failed
                // attempt leaves Corrente null.
                SessioneUtente.Corrente = new RistoranteRepository().AutenticaUtente(Username.Text.Trim(), Password.Password);
                if (SessioneUtente.Corrente == null)
                {
                    Messaggio.Text = "Utente, password o abilitazione ristorante non validi.";
                    Password.Clear();
                    Password.Focus();
                    return;
                }
                // Credentials are written only after authentication succeeds, and leaving the box
                // unchecked removes any saved earlier.
                if (MemorizzaCredenziali.IsChecked == true)
                    CredenzialiMemorizzate.Salva(Username.Text.Trim(), Password.Password);
                else
                    CredenzialiMemorizzate.Elimina();
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // Exceptions from the repository or from the credential store end up here, and the
                // dialog stays open.
                Messaggio.Text = "Impossibile collegarsi al database: " + ex.Message;
            }
        }

        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same handler as the button, passing the key event arguments on.
            if (e.Key == Key.Enter)
                Accedi_Click(sender, e);
        }
    }
}
