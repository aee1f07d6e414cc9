/*
 * A keypad dialog for entering a non-negative decimal price in Italian format, with a comma as the
 * decimal separator. The starting value is shown as, for example, 12,50 and is all selected. The
 * first keypad press replaces it rather than appending to it. Conferma parses the text and sets
 * Prezzo before closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace GestioneRistorante
{
    public partial class PrezzoWindow : Window
    {
        /// <summary>
        /// Cleared by the first keypad press or by Cancella, so later presses append to the text.
        /// </summary>
        private bool sostituisciAlPrimoTasto = true;
        public decimal Prezzo { get; private set; }

        public PrezzoWindow(decimal valore)
            : this(valore, "Prezzo unitario lordo")
        {
        }

        public PrezzoWindow(decimal valore, string titolo)
        {
            InitializeComponent();
            Titolo.Text = titolo;
            Valore.Text = valore.ToString("0.00", CultureInfo.GetCultureInfo("it-IT"));
            Loaded += (s, e) => { Valore.Focus(); Valore.SelectAll(); };
        }

        private void Tasto_Click(object sender, RoutedEventArgs e)
        {
            string txt = ((Button)sender).Content.ToString();
            if(sostituisciAlPrimoTasto)
            {
                Valore.Text = string.Empty;
                sostituisciAlPrimoTasto = false;
            }

            // A second comma is ignored. A leading comma becomes "0,", so pressing "," then "5"
            // gives "0,5".
            if(txt=="," && Valore.Text.Contains(","))return;
            if(txt=="," && string.IsNullOrEmpty(Valore.Text))Valore.Text="0";
            Valore.Text+=txt;
        }

        private void Cancella_Click(object sender, RoutedEventArgs e)
        {
            Valore.Text = string.Empty;
            sostituisciAlPrimoTasto = false;
        }

        private void Conferma_Click(object sender, RoutedEventArgs e)
        {
            decimal prezzo;
            // NumberStyles.Number with it-IT also accepts grouping, so "1.234,5" parses as 1234.5.
            // Unparsable or negative input keeps the dialog open.
            if(!decimal.TryParse(Valore.Text,NumberStyles.Number,CultureInfo.GetCultureInfo("it-IT"),out prezzo)||prezzo<0m)
            {
                MessageBox.Show("Inserisci un prezzo valido.");
                return;
            }
            Prezzo = prezzo;
            DialogResult = true;
        }
    }
}
