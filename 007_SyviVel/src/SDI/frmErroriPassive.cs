/*
 * Shows the rows of ErrXMLPassive in a grid, newest first. The user can reveal a listed file in
 * Explorer, and confirmed deletions are written back to the database. Load fills a DataTable
 * through an adapter whose command builder supplies the delete command, and the grid is bound to
 * that table through a BindingSource. A deletion passes through two grid events in order: the
 * confirmation can cancel it, and only after the row is gone is the table change sent back through
 * the same adapter.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;

namespace SyviVel.SDI
{
    public partial class frmErroriPassive : Form
    {
        private SqlDataAdapter dataAdapter;
        private BindingSource bindingSource1 = null;
        private DataTable table;
        private SqlCommandBuilder sqlCommandBuilder;

        public frmErroriPassive()
        {
            InitializeComponent();
        }
        private void frmErroriPassive_Load(object sender, EventArgs e)
        {
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
            dataAdapter = new SqlDataAdapter("SELECT DataError,MessaggioErrore,NomeFile,idErr FROM ErrXMLPassive Order BY DataError DESC", Utility.ConnSQL);
            sqlCommandBuilder = new SqlCommandBuilder(this.dataAdapter);
            table = new System.Data.DataTable();
            dataAdapter.Fill(table);

            bindingSource1 = new BindingSource();
            bindingSource1.DataSource = table;
            dataGridView1.DataSource = this.bindingSource1;
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Files are looked up by the NomeFile cell value in Fatture_PEC\Elaborati\Passive
            // under the application's base directory.
            string appA = AppDomain.CurrentDomain.BaseDirectory + @"Fatture_PEC\Elaborati\Passive" + @"\";
            // Header cells report index -1, so clicks on them are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            if (dataGridView1.Columns[e.ColumnIndex].Name == "NomeFile")
            {
                string filename = dataGridView1.Rows[e.RowIndex].Cells["NomeFile"].Value.ToString();
                string fullpath = Path.Combine(appA, filename);
                if (File.Exists(fullpath))
                {
                    // The /select, switch opens the folder with the file highlighted, and the
                    // quotes keep a path with spaces whole.
                    System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + fullpath + "\"");
                }
                else
                {
                    MessageBox.Show("File non trovato");
                }

            }
        }

        /// <summary>
        /// EndEdit first commits any pending edit in the binding source. Update then sends the
        /// DELETE for the removed row.
        /// </summary>
        private void dataGridView1_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            bindingSource1.EndEdit();
            dataAdapter.Update(this.table);
        }

        /// <summary>
        /// Runs before the row is removed. Setting Cancel keeps the row in both the grid and the
        /// table, so nothing reaches the database.
        /// </summary>
        private void dataGridView1_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DialogResult Result = MessageBox.Show("Eliminare la riga?", "Conferma", MessageBoxButtons.YesNo);
            if (Result != DialogResult.Yes) { e.Cancel = true; }
        }
    }
}
