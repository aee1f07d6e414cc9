/*
 * Builds a touch keyboard of buttons laid out on a 52-pixel grid, and sends every press to one
 * method that edits the target text box. Each character of Righe becomes one key in its row and
 * column. The special keys fill the free cells of the last character row and the row below it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// On-screen keyboard for touch screens: each key writes into the given text box, "←" deletes
    /// the last character and "OK" closes.
    /// </summary>
    public class frmTastiera : Form
    {
        private readonly TextBox destinazione;
        private static readonly string[] Righe = { "1234567890", "QWERTYUIOP", "ASDFGHJKL:", "ZXCVBNM./-", "@_?=&%" };

        public frmTastiera(ref TextBox txt)
        {
            destinazione = txt;
            Text = "Tastiera";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            // The form is ten 52-pixel columns by six rows (five character rows plus the OK row),
            // with a 4-pixel margin on each side.
            ClientSize = new Size(10 * 52 + 8, 6 * 52 + 8);
            for (int r = 0; r < Righe.Length; r++)
                for (int c = 0; c < Righe[r].Length; c++)
                    Tasto(Righe[r][c].ToString(), c, r, 1);
            // Row 4 holds six characters in columns 0 to 5, so Spazio and ← take double keys in
            // columns 6–7 and 8–9.
            Tasto("Spazio", 6, 4, 2);
            Tasto("←", 8, 4, 2);
            Tasto("OK", 0, 5, 10);
        }

        private void Tasto(string testo, int colonna, int riga, int larghezza)
        {
            // A key of width n spans n cells less a 2-pixel gap. For example, OK at width 10 is
            // 518 pixels wide and starts at x = 4.
            var b = new Button { Text = testo, Name = "tasto" + testo, Location = new Point(4 + colonna * 52, 4 + riga * 52), Size = new Size(larghezza * 52 - 2, 50) };
            b.Click += (s, e) => Premi(testo);
            Controls.Add(b);
        }

        internal void Premi(string testo)
        {
            // On an empty box, ← changes nothing.
            if (testo == "OK") Close();
            else if (testo == "←") { if (destinazione.Text.Length > 0) destinazione.Text = destinazione.Text.Substring(0, destinazione.Text.Length - 1); }
            else destinazione.Text += testo == "Spazio" ? " " : testo;
            // The caret is moved to the end after every key, so typing continues after the last
            // character.
            destinazione.SelectionStart = destinazione.Text.Length;
        }
    }
}
