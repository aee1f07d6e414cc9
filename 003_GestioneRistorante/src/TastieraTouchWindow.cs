/*
 * An on-screen keyboard window that types into a target TextBox. Every key runs Tasto_Click, which
 * reads the button's Tag: SHIFT, CLEAR, BACK and SPACE are special, and any other tag is inserted
 * at the caret, replacing the selection and lowercased when shift is off. On load the window sits
 * at the bottom centre of the work area, and ImpostaCampo lets the same window switch to another
 * field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GestioneRistorante
{
public partial class TastieraTouchWindow : Window
{
    private TextBox campo; // Il TextBox che sta ricevendo lo scritto
    /// <summary>
    /// Shift starts on and toggles on each press; it does not reset after one character.
    /// </summary>
    private bool maiuscolo = true;

    public TastieraTouchWindow(TextBox campoDestinazione)
    {
        InitializeComponent();
        campo = campoDestinazione;
        Loaded += delegate
        {
            Rect area = SystemParameters.WorkArea; // esclude la barra fissa delle applicazioni
            Left = area.Left + (area.Width - ActualWidth) / 2;
            // The window is centred horizontally and bottom-aligned; Math.Max keeps its top on
            // screen if it is taller than the work area.
            Top = Math.Max(area.Top, area.Bottom - ActualHeight);
        };
    }

    public void ImpostaCampo(TextBox campoDestinazione)
    {
        campo = campoDestinazione;
    }

    private void Tasto_Click(object sender, RoutedEventArgs e)
    {
        if (campo == null) return;

        // Every key button must have a Tag, since it is converted to text without a null check.
        string carattere = ((Button)sender).Tag.ToString();

        // Gestione speciale dei tasti
        if (carattere == "SHIFT")
        {
            maiuscolo = !maiuscolo;
            return;
        }

        if (carattere == "CLEAR")
        {
            campo.Clear();
            return;
        }

        int posizione = campo.SelectionStart;
        int lunghezzaSelezione = campo.SelectionLength;

        if (carattere == "BACK")
        {
            // Cancella la selezione, se esiste
            if (lunghezzaSelezione > 0)
            {
                campo.Text = campo.Text.Remove(posizione, lunghezzaSelezione);
            }
            else if (posizione > 0)
            {
                // For example, "ciao" with the caret at 4 becomes "cia" with the caret at 3.
                campo.Text = campo.Text.Remove(posizione - 1, 1);
                posizione--;
            }
            campo.CaretIndex = posizione;
        }
        else
        {
            // Scrive il carattere premuto
            string daInserire = carattere == "SPACE" ? " " : (maiuscolo ? carattere : carattere.ToLower());

            if (lunghezzaSelezione > 0)
                campo.Text = campo.Text.Remove(posizione, lunghezzaSelezione);

            // For example, with "abc", "b" selected and key "X", the text becomes "aXc" with the
            // caret after the X.
            campo.Text = campo.Text.Insert(posizione, daInserire);
            campo.CaretIndex = posizione + daInserire.Length;
        }
    }

    private void Chiudi_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }
}

}
