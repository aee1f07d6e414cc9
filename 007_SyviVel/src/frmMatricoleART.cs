/*
 * Loads the serial numbers of one article into a DataTable through a SqlDataAdapter and binds that
 * table to an editable grid. The Salva button writes the table's changes back and closes the form.
 * The constructor must fill the table before it sets the IdArticolo default and binds the grid.
 * Salva commits the pending grid edits before the adapter's Update.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Serial numbers of one article (table Tab_Matricole): a grid to add, change or delete them,
    /// written back with "Salva" (blank lines are left out).
    /// </summary>
    public class frmMatricoleART : Form
    {
        private readonly SqlDataAdapter adapter;
        private readonly DataTable tabella = new DataTable();
        private readonly DataGridView griglia = new DataGridView { Name = "griglia", Dock = DockStyle.Fill };

        public frmMatricoleART(int idArticolo)
        {
            Text = "Matricole articolo";
            adapter = new SqlDataAdapter("SELECT IdMatricola, IdArticolo, Matricola, Note FROM Tab_Matricole WHERE IdArticolo = @IdArticolo ORDER BY IdMatricola", Utility.ConString);
            adapter.SelectCommand.Parameters.AddWithValue("@IdArticolo", idArticolo);
            // The builder attaches itself to the adapter and derives INSERT, UPDATE and DELETE
            // from the SELECT, so no variable is kept. It can build UPDATE and DELETE only if the
            // selected columns include a primary key or unique column.
            new SqlCommandBuilder(adapter);
            adapter.Fill(tabella);
            // Rows added in the grid take this article's id this way, since the column is hidden
            // and the user cannot fill it.
            tabella.Columns["IdArticolo"].DefaultValue = idArticolo;
            griglia.AdattaGriglia();
            griglia.DataSource = tabella;
            // The columns exist only once binding has created them, so hiding them is done after
            // each binding rather than right after DataSource is set.
            griglia.DataBindingComplete += (s, e) => { griglia.Columns["IdMatricola"].Visible = griglia.Columns["IdArticolo"].Visible = false; };
            var salva = new Button { Name = "btnSalva", Text = "Salva", Dock = DockStyle.Bottom };
            salva.Click += (s, e) => Salva();
            Controls.Add(griglia);
            Controls.Add(salva);
        }

        internal void Salva()
        {
            try
            {
                // Both steps are needed. EndEdit pushes the cell being typed into its row, and
                // EndCurrentEdit commits that row to the table; without them the last change would
                // not reach Update.
                griglia.EndEdit();
                BindingContext[tabella].EndCurrentEdit();
                // A blank line (the grid's new row) is no serial number.
                foreach (DataRow vuota in tabella.Select("Matricola IS NULL OR Matricola = ''")) vuota.Delete();
                adapter.Update(tabella);
                Close();
            }
            catch (Exception ex)
            {
                // The form stays open with its edits, so the user can correct the data and save
                // again.
                MessageBox.Show(ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
