/*
 * Lets the user edit payment types with idTipoPag above 5 in a grid and save them back to
 * Tab_TipoPag. Load fills dataTable through adapter, binds it, and builds the columns by hand: a
 * combo for the payment class from Tab_ClassePag, an IBAN column, eight day columns and a
 * month-end checkbox. The save button reuses adapter and dataTable from Load, so it works only
 * once Load has run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel
{
    public partial class frm_TPagamenti : Form

    {

        /// <summary>
        /// Shared between Load and the save button. The SqlCommandBuilder builds the write commands
        /// from this adapter's SELECT *, which needs a primary key in its result.
        /// </summary>
        SqlDataAdapter adapter;
        DataTable dataTable;
        SqlCommandBuilder sqlCommandBuilder;
        BindingSource bindingSource1 = null;

        public frm_TPagamenti()
        {
            InitializeComponent();
            dataGridView1.AdattaGriglia();
        }

        private void frm_TPagamenti_Load(object sender, EventArgs e)
        {
            string sql = null;
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;

            // Rows with an idTipoPag of 5 or less are left out, so they cannot be edited or
            // deleted from this form.
            sql = "SELECT * from Tab_TipoPag WHERE idTipoPag> 5";

            adapter = new SqlDataAdapter(sql, Utility.ConnSQL);
            sqlCommandBuilder = new SqlCommandBuilder(adapter);

            dataTable = new DataTable();

            adapter.Fill(dataTable);

            bindingSource1 = new BindingSource();
            bindingSource1.DataSource = dataTable;

            var codice = new DataGridViewTextBoxColumn();
            codice.DataPropertyName = "IDTipoPag";
            codice.HeaderText = "IDTipoPag";
            codice.Visible = false;
            dataGridView1.Columns.Add(codice);

            SqlDataAdapter daClassi = new SqlDataAdapter(
                "SELECT idClassePagamento,NomeClassePag FROM Tab_ClassePag",
                    Utility.ConnSQL);

            SqlCommandBuilder cbClassi = new SqlCommandBuilder(daClassi);
          
            DataTable dtClassi = new DataTable();

                daClassi.Fill(dtClassi);

                BindingSource bsClassi = new BindingSource();
                bsClassi.DataSource = dtClassi;

            var NomeColu = new DataGridViewTextBoxColumn();
            NomeColu.HeaderText = "Descrizione";
            NomeColu.Width = 200;
            NomeColu.DataPropertyName = "Nome";
            dataGridView1.Columns.Add(NomeColu);

            // The cell writes idClassePagamento into idClassePag and shows NomeClassePag. A stored
            // value that is absent from Tab_ClassePag raises the grid's DataError event.
            var classecolu = new DataGridViewComboBoxColumn();
            classecolu.DataPropertyName = "idClassePag";
            classecolu.HeaderText = "Tipologia";
            classecolu.Width = 160;
            classecolu.DataSource = bsClassi;
            classecolu.ValueMember = "idClassePagamento";   // ID
            classecolu.DisplayMember = "NomeClassePag";     // Nome
            dataGridView1.Columns.Add(classecolu);


            var IBANColu = new DataGridViewTextBoxColumn();
            IBANColu.HeaderText = "IBAN";
            IBANColu.Width = 180;
            IBANColu.DataPropertyName = "IBAN";
            dataGridView1.Columns.Add(IBANColu);

            // The first day column binds to Giorni, while the later ones bind to R2 through R8.
            var GiorniColu = new DataGridViewTextBoxColumn();
            GiorniColu.HeaderText = "Giorni R1";
            GiorniColu.Width = 60;
            GiorniColu.DataPropertyName = "Giorni";
            dataGridView1.Columns.Add(GiorniColu);

            var Giorni2Colu = new DataGridViewTextBoxColumn();
            Giorni2Colu.HeaderText = "Giorni R2";
            Giorni2Colu.Width = 60;
            Giorni2Colu.DataPropertyName = "R2";
            dataGridView1.Columns.Add(Giorni2Colu);

            var Giorni3Colu = new DataGridViewTextBoxColumn();
            Giorni3Colu.HeaderText = "Giorni R3";
            Giorni3Colu.Width = 60;
            Giorni3Colu.DataPropertyName = "R3";
            dataGridView1.Columns.Add(Giorni3Colu);

            var Giorni4Colu = new DataGridViewTextBoxColumn();
            Giorni4Colu.HeaderText = "Giorni R4";
            Giorni4Colu.Width = 60;
            Giorni4Colu.DataPropertyName = "R4";
            dataGridView1.Columns.Add(Giorni4Colu);

            var Giorni5Colu = new DataGridViewTextBoxColumn();
            Giorni5Colu.HeaderText = "Giorni R5";
            Giorni5Colu.Width = 60;
            Giorni5Colu.DataPropertyName = "R5";
            dataGridView1.Columns.Add(Giorni5Colu);

            var Giorni6Colu = new DataGridViewTextBoxColumn();
            Giorni6Colu.HeaderText = "Giorni R6";
            Giorni6Colu.Width = 60;
            Giorni6Colu.DataPropertyName = "R6";
            dataGridView1.Columns.Add(Giorni6Colu);

            var Giorni7Colu = new DataGridViewTextBoxColumn();
            Giorni7Colu.HeaderText = "Giorni R7";
            Giorni7Colu.Width = 60;
            Giorni7Colu.DataPropertyName = "R7";
            dataGridView1.Columns.Add(Giorni7Colu);

            var Giorni8Colu = new DataGridViewTextBoxColumn();
            Giorni8Colu.HeaderText = "Giorni R8";
            Giorni8Colu.Width = 60;
            Giorni8Colu.DataPropertyName = "R8";
            dataGridView1.Columns.Add(Giorni8Colu);

            // A check-box cell, so FineMese is edited as a true or false value.
            var FineMeseColu = new DataGridViewCheckBoxColumn();
            FineMeseColu.HeaderText = "Fine Mese";
            FineMeseColu.Width = 80;
            FineMeseColu.DataPropertyName = "FineMese";
            dataGridView1.Columns.Add(FineMeseColu);

            // This must come before DataSource is set; otherwise binding would add a column for
            // every field of Tab_TipoPag beside the hand-built ones.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = bindingSource1;
            dataGridView1.Text = "Pagamenti: " + dataGridView1.RowCount.ToString();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                sqlCommandBuilder = new SqlCommandBuilder(adapter);
                // Writes pending inserts, edits and deletions in row order. An error stops the run
                // at the failing row, leaves the rows already written in the database, and shows
                // only a generic message.
                adapter.Update(dataTable);
            }
            catch (Exception)
            {
                MessageBox.Show("Errore in modifica");
            }
        }
    }
}
