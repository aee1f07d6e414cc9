/*
 * A dialog for editing a text. The text is pre-filled and fully selected on load, so typing
 * replaces it. TestoModificato reads the box directly and is meant to be read after a true
 * DialogResult. The three-argument constructor reuses the first one and only changes the title and
 * caption.
 */
using System.Windows;
using System.Windows.Controls;

namespace GestioneRistorante
{
    public partial class ModificaDescrizioneWindow : Window
    {
        public string TestoModificato => Descrizione.Text;

        public ModificaDescrizioneWindow(string testo)
        {
            InitializeComponent();
            Descrizione.Text = testo;
            Loaded += (s, e) =>
            {
                Descrizione.Focus();
                Descrizione.SelectAll();
                TastieraTouch.Apri(Descrizione, false);
            };
        }

        public ModificaDescrizioneWindow(string testo, string titolo, string etichetta)
            : this(testo)
        {
            Title = titolo;
            Etichetta.Text = etichetta;
        }

        private void Conferma_Click(object sender,RoutedEventArgs e)
        {
            // Blank or whitespace-only text is refused, but accepted text is returned untrimmed.
            if(string.IsNullOrWhiteSpace(Descrizione.Text))
            {
                MessageBox.Show("Inserisci una descrizione.","Descrizione articolo",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }
            DialogResult=true;
        }
    }
}
