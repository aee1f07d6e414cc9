/*
 * Shows every row of dbo.Utenti in an editable grid and writes edits back. The constructor builds
 * the grid and buttons and hooks Load to Carica, which fills a DataTable through an adapter kept
 * in a field. Salva then reuses that adapter with a SqlCommandBuilder to send inserts, updates and
 * deletes. The static RichiediAccesso is a separate password check that needs no form instance and
 * uses Utility.ConString, not the connection passed to the constructor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Operazioni riservate all'amministratore sull'archivio indicato dalla connessione: gli utenti del
    /// gestionale (tabella Utenti) con le loro credenziali e il loro ruolo.
    /// </summary>
    public sealed class OperazioniAmministratoreForm : Form
    {
        /// <summary>
        /// The grid binds straight to tabella, so cell edits change the DataTable rows that Salva
        /// sends.
        /// </summary>
        private readonly DataGridView utenti = new DataGridView { Name = "griglia", Dock = DockStyle.Fill };
        private readonly string connessione;
        /// <summary>
        /// adapter and tabella stay null until Carica succeeds; while tabella is null, Salva
        /// returns at once.
        /// </summary>
        private SqlDataAdapter adapter;
        private DataTable tabella;

        public OperazioniAmministratoreForm(string connessione)
        {
            this.connessione = connessione;
            Text = "Operazioni amministratore - Utenti";
            Icon = AspettoFinestre.Icona;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(900, 520);
            FlowLayoutPanel bottoni = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(6) };
            Button salva = new Button { Name = "btnSalva", Text = "Salva", Width = 120, Height = 32 };
            salva.Click += delegate { Salva(); };
            // Because it is also the CancelButton, Esc closes the form too, and unsaved edits are
            // dropped without asking.
            Button chiudi = new Button { Text = "Chiudi", Width = 120, Height = 32, DialogResult = DialogResult.Cancel };
            bottoni.Controls.Add(salva);
            bottoni.Controls.Add(chiudi);
            Controls.Add(utenti);
            Controls.Add(bottoni);
            CancelButton = chiudi;
            Load += delegate { Carica(); };
        }

        /// <summary>
        /// Chiede di nuovo la password dell'utente collegato al gestionale e la verifica sulla tabella Utenti
        /// dell'archivio in uso; true solo se corrisponde.
        /// </summary>
        public static bool RichiediAccesso(IWin32Window owner)
        {
            using (Form richiesta = new Form { Text = "Accesso amministratore", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(330, 100) })
            {
                TextBox password = new TextBox { Location = new Point(110, 20), Width = 200, UseSystemPasswordChar = true };
                Button ok = new Button { Text = "OK", Location = new Point(150, 60), Width = 75, DialogResult = DialogResult.OK };
                Button annulla = new Button { Text = "Annulla", Location = new Point(235, 60), Width = 75, DialogResult = DialogResult.Cancel };
                richiesta.Controls.Add(new Label { Text = "Password", Location = new Point(20, 23), AutoSize = true });
                richiesta.Controls.AddRange(new Control[] { password, ok, annulla });
                richiesta.AcceptButton = ok;
                richiesta.CancelButton = annulla;
                // Cancelling or closing the prompt returns false without touching the database.
                if (richiesta.ShowDialog(owner) != DialogResult.OK) return false;
                try
                {
                    using (SqlConnection cn = new SqlConnection(Utility.ConString))
                    using (SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM dbo.Utenti WHERE idUtente = @idUtente AND Password = @Password", cn))
                    {
                        cmd.Parameters.AddWithValue("@idUtente", Utility.idUtenteConnesso);
                        cmd.Parameters.AddWithValue("@Password", password.Text);
                        cn.Open();
                        // Grants access when at least one row matches the logged-in user id and
                        // the typed text; an empty box is sent as an empty string.
                        if (Convert.ToInt32(cmd.ExecuteScalar()) > 0) return true;
                    }
                    // Reached when the count is 0. A database error instead shows its message, and
                    // both paths return false.
                    MessageBox.Show(owner, "Password errata.", richiesta.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex) { MessageBox.Show(owner, ex.Message, richiesta.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                return false;
            }
        }

        private void Carica()
        {
            try
            {
                // AddWithKey also copies the key and column constraints (such as AllowDBNull and
                // MaxLength) into tabella, so the grid refuses values the table would reject
                // before Salva runs.
                adapter = new SqlDataAdapter("SELECT * FROM dbo.Utenti ORDER BY idUtente", connessione) { MissingSchemaAction = MissingSchemaAction.AddWithKey };
                tabella = new DataTable();
                adapter.Fill(tabella);
                utenti.DataSource = tabella;
            }
            catch (Exception ex) { MessageBox.Show("Impossibile leggere gli utenti.\r\n\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void Salva()
        {
            if (tabella == null) return;
            // EndEdit commits the cell being edited and EndCurrentEdit the current row. Without
            // both, the last value typed would not reach tabella and GetChanges would miss it.
            utenti.EndEdit();
            BindingContext[tabella].EndCurrentEdit();
            // GetChanges returns null when nothing changed, so no database call is made.
            if (tabella.GetChanges() == null) return;
            try
            {
                // Update sends each added, changed and deleted row with commands generated from
                // the adapter's SELECT. If it throws, the rows not yet sent keep their pending
                // changes, so saving can be retried.
                using (new SqlCommandBuilder(adapter)) adapter.Update(tabella);
                // The changed title is the only sign that the save succeeded.
                Text = "Operazioni amministratore - Utenti salvati";
            }
            catch (Exception ex) { MessageBox.Show("Errore salvataggio.\r\n\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
