/*
 * Dialog with an on-screen keypad for entering a non-negative price in Italian format. The
 * starting value is shown selected, and the first key tap replaces it. Conferma parses the text
 * and closes the dialog with the result in Prezzo.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace BeautySalon.Views
{
    public partial class PrezzoWindow : Window
    {
        public decimal Prezzo { get; private set; }

        public PrezzoWindow(decimal valore) : this(valore, "Prezzo unitario lordo")
        {
        }


        /// <summary>
        /// Stays true until the first keypad tap or Cancella, so the initial value is overwritten
        /// rather than extended.
        /// </summary>
        bool sostituisciAlPrimoTasto = true;

        public PrezzoWindow(decimal valore, string titolo)
        {
            InitializeComponent();
            Titolo.Text = titolo;
            Valore.Text = valore.ToString("0.00", CultureInfo.GetCultureInfo("it-IT"));

            Loaded += (_, _) =>
            {
                Valore.Focus();
                Valore.SelectAll();
            };
        }

        private void Tasto_Click(object sender, RoutedEventArgs e)
        {
            var tasto = ((Button)sender).Content.ToString();
            if (sostituisciAlPrimoTasto)
            {
                Valore.Text = string.Empty;
                sostituisciAlPrimoTasto = false;
            }
            // Only one decimal comma is allowed, and a leading comma becomes 0, so the text never
            // starts with the separator.
            if (tasto == "," && Valore.Text.Contains(",")) return;
            if (tasto == "," && string.IsNullOrEmpty(Valore.Text)) Valore.Text = "0";
            Valore.Text += tasto;
        }

        private void Cancella_Click(object sender, RoutedEventArgs e)
        {
            Valore.Text = string.Empty;
            sostituisciAlPrimoTasto = false;
        }

        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            // Parsing uses it-IT, so the comma is the decimal separator. Negative or unparsable
            // input keeps the dialog open and leaves Prezzo unchanged.
            if (!decimal.TryParse(Valore.Text, NumberStyles.Number, CultureInfo.GetCultureInfo("it-IT"), out var valore) || valore < 0)
            {
                MessageBox.Show("Inserisci un prezzo valido.");
                return;
            }
            Prezzo = valore;
            DialogResult = true;
        }
    }
}
