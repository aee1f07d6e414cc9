/*
 * Shows the VAT codes with idCodIva above 1 in an editable grid and writes the edits back to
 * Tab_Iva. The Load handler fills dataTable through adapter, binds it to hand-built columns, and
 * fills a combo column from Tab_ClasseIva. The save button then calls adapter.Update on that same
 * table, so saving relies on Load having created adapter and dataTable. Closing the form without
 * saving writes nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel
{
    public partial class frm_Iva : Form
    {
        /// <summary>
        /// Kept from Load for the save button. SqlCommandBuilder derives the INSERT, UPDATE and
        /// DELETE commands from its SELECT *, which needs Tab_Iva to return a primary key.
        /// </summary>
        SqlDataAdapter adapter;
        DataTable dataTable;
        SqlCommandBuilder sqlCommandBuilder;
        BindingSource bindingSource1 = null;

        public frm_Iva()
        {
            InitializeComponent();
            dataGridView1.AdattaGriglia();
        }

        private void frm_Iva_Load(object sender, EventArgs e)
        {
            string sql = null;
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;

            // Rows with an idCodIva of 1 or less are never loaded, so this form can neither show
            // nor change them.
            sql = "SELECT * from Tab_Iva where idCodIva>1";

            adapter = new SqlDataAdapter(sql, Utility.ConnSQL);

            sqlCommandBuilder = new SqlCommandBuilder(adapter);
            dataTable = new DataTable();

            adapter.Fill(dataTable);

            bindingSource1 = new BindingSource();
            bindingSource1.DataSource = dataTable;

            var codice = new DataGridViewTextBoxColumn();
            codice.DataPropertyName = "IdCodIva";
            codice.HeaderText = "IdCodIva";
            codice.Visible = false;
            dataGridView1.Columns.Add(codice);

            SqlDataAdapter daClassi = new SqlDataAdapter(
                "SELECT idClasse,DescrizioneClasse FROM Tab_ClasseIva",
                    Utility.ConnSQL);

            SqlCommandBuilder cbClassi = new SqlCommandBuilder(daClassi);
            DataTable dtClassi = new DataTable();

            daClassi.Fill(dtClassi);

            BindingSource bsClassi = new BindingSource();
            bsClassi.DataSource = dtClassi;

            var NomeColu = new DataGridViewTextBoxColumn();
            NomeColu.HeaderText = "Codice Iva";
            NomeColu.Width = 60;
            NomeColu.DataPropertyName = "CodiceIva";
            dataGridView1.Columns.Add(NomeColu);

            var FatColu = new DataGridViewTextBoxColumn();
            FatColu.HeaderText = "Aliquota";
            FatColu.Width = 60;
            FatColu.DataPropertyName = "Aliquota";
            dataGridView1.Columns.Add(FatColu);

            // Stores idClasse in Natura while showing DescrizioneClasse. A Natura value missing
            // from Tab_ClasseIva makes the grid raise its DataError event for that cell.
            var classecolu = new DataGridViewComboBoxColumn();
            classecolu.DataPropertyName = "Natura";
            classecolu.HeaderText = "Classe/natura";
            classecolu.Width = 100;               
            classecolu.DataSource = bsClassi;
            classecolu.ValueMember = "idClasse";   // ID
            classecolu.DisplayMember = "DescrizioneClasse";     // Nome
            dataGridView1.Columns.Add(classecolu);

            var IBANColu = new DataGridViewTextBoxColumn();
            IBANColu.HeaderText = "Descrizione Iva";
            IBANColu.Width = 140;
            IBANColu.DataPropertyName = "DescrIva";
            dataGridView1.Columns.Add(IBANColu);


            var NoteCol = new DataGridViewTextBoxColumn();
            NoteCol.HeaderText = "Note";
            NoteCol.Width = 140;
            NoteCol.DataPropertyName = "Note";
            dataGridView1.Columns.Add(NoteCol);

            var INDETcol = new DataGridViewTextBoxColumn();
            INDETcol.HeaderText = "% Indetraibilità";
            INDETcol.Width = 100;
            INDETcol.DataPropertyName = "Indetraibile";
            dataGridView1.Columns.Add(INDETcol);

            var Giorni4Colu = new DataGridViewTextBoxColumn();
            Giorni4Colu.HeaderText = "PLU";
            Giorni4Colu.Width = 60;
            Giorni4Colu.DataPropertyName = "PLU";
            dataGridView1.Columns.Add(Giorni4Colu);

            var NormaCol = new DataGridViewTextBoxColumn();
            NormaCol.HeaderText = "Rif.Norma";
            NormaCol.Width = 140;
            NormaCol.DataPropertyName = "RifNorma";
            dataGridView1.Columns.Add(NormaCol);



            // This must be set before DataSource; otherwise binding adds a column for every table
            // field next to the hand-built ones.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = bindingSource1;
            dataGridView1.Text = "Contatti: " + dataGridView1.RowCount.ToString();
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
                // Sends the added, changed and deleted rows and accepts them on success. On an
                // error, Update stops at the failing row: rows sent before it stay written, the
                // rest keep their pending state, and only a generic message is shown.
                adapter.Update(dataTable);
            }
            catch (Exception)
            {
                MessageBox.Show("Errore in modifica");
            }
        }
    }
}
