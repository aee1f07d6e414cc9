/*
 * Runs SQL typed by the user against the stored connection string, opening a new connection on
 * each run. It then puts the first result set in a read-only grid. A new table replaces the grid's
 * source every time, and nothing else is kept between runs. The bottom label shows the row count,
 * the affected-row count, or the error message in red.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Esegue sull'archivio indicato dalla connessione il testo SQL scritto dall'utente (F5 o "Esegui") e mostra
    /// il primo insieme di righe restituito, oppure quante righe sono state interessate.
    /// </summary>
    public sealed class QueryAnalyzerForm : Form
    {
        private readonly TextBox testo = new TextBox { Name = "txtQuery", Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Top, Height = 160, Font = new Font(FontFamily.GenericMonospace, 10F), AcceptsTab = true };
        private readonly DataGridView risultato = new DataGridView { Name = "griglia", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly Label esito = new Label { Name = "lblEsito", Dock = DockStyle.Bottom, Height = 22 };
        private readonly string connessione;

        public QueryAnalyzerForm(string connessione)
        {
            this.connessione = connessione;
            Text = "Query SQL";
            Icon = AspettoFinestre.Icona;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1000, 650);
            // KeyPreview lets the form see F5 before the focused text box does, so F5 runs the
            // query wherever the focus is. Handled stops the key from going any further.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; Esegui(); } };
            Button esegui = new Button { Name = "btnEsegui", Text = "Esegui (F5)", Dock = DockStyle.Top, Height = 30 };
            esegui.Click += delegate { Esegui(); };
            // The last control added is docked first. So the label goes to the bottom, the text
            // box to the top, the button below it, and the Fill grid takes the space that is left.
            Controls.Add(risultato);
            Controls.Add(esegui);
            Controls.Add(testo);
            Controls.Add(esito);
        }

        private void Esegui()
        {
            // A selection runs alone; otherwise the whole text runs.
            string sql = testo.SelectionLength > 0 ? testo.SelectedText : testo.Text;
            // If the text, or a selection, is blank or only whitespace, nothing runs and the
            // previous result stays on screen.
            if (string.IsNullOrWhiteSpace(sql)) return;
            try
            {
                using (SqlConnection cn = new SqlConnection(connessione))
                using (SqlCommand cmd = new SqlCommand(sql, cn))
                {
                    cn.Open();
                    DataTable tabella = new DataTable();
                    int interessate;
                    using (SqlDataReader r = cmd.ExecuteReader())
                    {
                        // FieldCount 0 means the command returned no columns, as with an UPDATE,
                        // so there is nothing to load. RecordsAffected is read only after the
                        // reader has been consumed or closed.
                        if (r.FieldCount > 0) tabella.Load(r);
                        else r.Close();
                        interessate = r.RecordsAffected;
                    }
                    risultato.DataSource = tabella;
                    esito.ForeColor = SystemColors.ControlText;
                    // The message is chosen by columns, not rows. A SELECT with no matches still
                    // shows "Righe: 0", while an UPDATE of 3 rows shows "Righe interessate: 3".
                    esito.Text = tabella.Columns.Count > 0 ? "Righe: " + tabella.Rows.Count : "Righe interessate: " + interessate;
                }
            }
            catch (Exception ex)
            {
                // The grid keeps the previous result, and only the label reports the error.
                esito.ForeColor = Color.Firebrick;
                esito.Text = ex.Message;
            }
        }
    }
}
