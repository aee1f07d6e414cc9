/*
 * Loads the Documenti table into an editable grid when the form opens, and writes the edited rows
 * back to the database on "Salva". Carica fills the shared adapter and DataTable, and Salva then
 * reuses that same adapter, so Salva needs a load to have happened first. If loading fails, Salva
 * finds either no table or no changes, and returns without doing anything. Errors from reading or
 * saving are shown in a message box, and the form stays open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Proprietà dei tipi documento (tabella Documenti) dell'archivio indicato dalla connessione. I tipi non si
    /// aggiungono né si eliminano qui, e ID e Identificativo restano fissi perché i documenti vi fanno riferimento.
    /// </summary>
    public sealed class ProprietaDocumentiForm : Form
    {
        private readonly DataGridView griglia = new DataGridView { Name = "griglia", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly string connessione;
        private SqlDataAdapter adapter;
        private DataTable documenti;

        public ProprietaDocumentiForm(string connessione)
        {
            this.connessione = connessione;
            Text = "Proprietà documenti";
            Icon = AspettoFinestre.Icona;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1000, 560);
            FlowLayoutPanel bottoni = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(6) };
            Button salva = new Button { Name = "btnSalva", Text = "Salva", Width = 120, Height = 32 };
            salva.Click += delegate { Salva(); };
            Button chiudi = new Button { Text = "Chiudi", Width = 120, Height = 32, DialogResult = DialogResult.Cancel };
            bottoni.Controls.Add(salva);
            bottoni.Controls.Add(chiudi);
            Controls.Add(griglia);
            Controls.Add(bottoni);
            CancelButton = chiudi;
            Load += delegate { Carica(); };
        }

        private void Carica()
        {
            try
            {
                // AddWithKey also loads the table's primary key into the DataTable's schema. The
                // adapter is kept in a field so that Salva can build its write commands from this
                // same SELECT.
                adapter = new SqlDataAdapter("SELECT * FROM Documenti ORDER BY ID", connessione) { MissingSchemaAction = MissingSchemaAction.AddWithKey };
                documenti = new DataTable();
                adapter.Fill(documenti);
                griglia.DataSource = documenti;
                // The columns are locked after DataSource is set, because only then does the grid
                // create them. Contains skips any of the two names the table lacks.
                foreach (string fissa in new[] { "ID", "Identificativo" })
                    if (griglia.Columns.Contains(fissa)) griglia.Columns[fissa].ReadOnly = true;
            }
            catch (Exception ex) { MessageBox.Show("Impossibile leggere i tipi documento.\r\n\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void Salva()
        {
            // Before a successful load there is nothing to save.
            if (documenti == null) return;
            // The cell being typed in and the row being edited are committed to the table first.
            griglia.EndEdit();
            BindingContext[documenti].EndCurrentEdit();
            // With no pending changes, the database is not contacted and the title stays as it is.
            if (documenti.GetChanges() == null) return;
            try
            {
                // The builder attached to the adapter generates the INSERT/UPDATE/DELETE commands
                // that Update runs. It exists only for this call.
                using (new SqlCommandBuilder(adapter)) adapter.Update(documenti);
                // The title is the only sign of success. A failed Update leaves the title
                // unchanged and shows the error instead.
                Text = "Proprietà documenti - modifiche salvate";
            }
            catch (Exception ex) { MessageBox.Show("Errore salvataggio.\r\n\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
