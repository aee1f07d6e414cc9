/*
 * Dialog that asks how many covers to open for a table, showing the table name in its title. On
 * load the input box is focused with its text selected. The plus and minus buttons edit that text
 * while keeping it at 1 or more. Confirming stores the parsed value in NumeroCoperti and closes
 * the dialog with DialogResult true.
 */
using System.Windows;

namespace GestioneRistorante
{
    public partial class CopertiWindow : Window
    {
        /// <summary>
        /// Only Apri_Click sets this, after validating the input, so it stays 0 if the dialog is
        /// closed any other way.
        /// </summary>
        public int NumeroCoperti { get; private set; }

        public CopertiWindow(string tavolo)
        {
            InitializeComponent();
            Titolo.Text = "Apri " + tavolo;
            Loaded += (sender, e) =>
            {
                Coperti.Focus();
                Coperti.SelectAll();
            };
        }

        private void Apri_Click(object sender, RoutedEventArgs e)
        {
            if (!int.TryParse(Coperti.Text, out int valore) || valore < 1)
            {
                MessageBox.Show("Inserisci un numero di coperti valido.");
                return;
            }
            NumeroCoperti = valore;
            DialogResult = true;
        }

        private void Aumenta_Click(object sender, RoutedEventArgs e)
        {
            // Text that doesn't parse, or a value below 1, counts as 1, so "abc" becomes "2".
            if (!int.TryParse(Coperti.Text, out int valore) || valore < 1) valore = 1;
            Coperti.Text = (valore + 1).ToString();
        }

        private void Diminuisci_Click(object sender, RoutedEventArgs e)
        {
            // Anything below 2, or text that doesn't parse, counts as 2, so the result never drops
            // below 1: "1" stays "1" and "5" becomes "4".
            if (!int.TryParse(Coperti.Text, out int valore) || valore < 2) valore = 2;
            Coperti.Text = (valore - 1).ToString();
        }
    }
}
