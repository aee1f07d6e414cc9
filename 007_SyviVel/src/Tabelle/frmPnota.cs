/*
 * Shows and edits PNota entries in a grid filtered by bank, description prefix, date range and
 * year, with cash and bank totals below it. SearchDocument builds the filter fragment in strsql,
 * fills a fresh DataTable through an adapter whose command builder supplies the write commands,
 * adds the grid columns by hand and computes the totals. The save button later writes that same
 * table back through the same adapter. Because the columns are added on every search, a new search
 * must first clear them, as the search button does. The report button reuses strsql, and
 * FormClosing stores two column widths read by position.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using SyviVel.Classi;
using SyviVel.Report;

namespace SyviVel.Tabelle
{
    public partial class frmPnota : Form
    {
        private SqlDataAdapter adapter;
        private BindingSource bindingSource = null;
        private DataTable dataTable;
        private SqlCommandBuilder sqlCommandBuilder;
        /// <summary>
        /// Holds the filter fragment of the last search, each condition starting with AND. It is
        /// kept so the report shows the same rows.
        /// </summary>
        private string strsql = "";
        public frmPnota()
        {
            InitializeComponent();
            dataGridView1.AdattaGriglia();
        }
        private void frmPnota_Load(object sender, EventArgs e)
        {
            // A blank custom format makes the picker's Text a single space, which SearchDocument
            // reads as no date chosen. The ValueChanged handlers switch to dd/MM/yyyy once a date
            // is picked.
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = " ";
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = " ";
            // The current year is the default year filter.
            txtAnno.Text = DateTime.Now.Year.ToString();
            Extension.CaricaComboBox(cboBanche, TabellePerCombo.Tab_Banche, false, "*", "", "");
            // The method's return value replaces the combo reference. The list holds IdBanca and
            // NomeBanca, sorted by name.
            cboBanche = Extension.CaricaComboBox(cboBanche, TabellePerCombo.Tab_Banche, false, "IdBanca,NomeBanca", "", "ORDER BY NomeBanca");
            cboBanche.ValueMember = "IdBanca";
            cboBanche.DisplayMember = "NomeBanca";
            // Clearing the text means the first search on load applies no bank filter. No bank stays selected either
            // (Mono's Text = "" leaves the first one selected, and picking it from the list then shows nothing).
            cboBanche.Text = "";
            cboBanche.SelectedIndex = -1;
            SearchDocument();
        }
        private void SearchDocument()
        {
            RegSettings Imp = new RegSettings();
            string sql = null;
            strsql = "";

            // Filters on the selected bank's id with single quotes doubled, e.g. a selected value
            // of 3 adds " AND IdBanca='3' ".
            if (cboBanche.Text != "") strsql = strsql + " AND IdBanca='" + Convert.ToString(cboBanche.SelectedValue).Replace("'", "''") + "' ";
            // Prefix match on the description, with the text passed through Utility.SQLEncrypt.
            if (txtDescr.Text != "") strsql = strsql + " AND DescrPN LIKE '" + Utility.SQLEncrypt(txtDescr.Text) + "%'";


            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;

            // Each picked date bounds its own side of the range; the year is used unless both
            // pickers were set.
            if (dataDal.Text != " ")
                strsql = strsql + " AND Data >= " + Utility.ConvertDataSql(dataDal.Value, false, false);
            if (dataAl.Text != " ")
                strsql = strsql + " AND Data <= " + Utility.ConvertDataSql(dataAl.Value, false, false);
            // For example, with only the start date picked, both that date and the year bound the
            // rows.
            if ((dataDal.Text == " " || dataAl.Text == " ") && txtAnno.Text != "")
            {
                int anno;
                // A year that does not parse as a whole number adds no condition.
                if (int.TryParse(txtAnno.Text.Trim(), out anno))
                    strsql = strsql + " AND DatePart(year,Data) = " + anno + " ";
            }


            // IDPN > 0 gives a base condition so every fragment can begin with AND. TotCassa is
            // each row's cash entries minus cash exits.
            sql = "SELECT PNota.*,EC-UC AS TotCassa FROM PNota WHERE IDPN > 0 " + strsql + " Order BY Data";
            adapter = new SqlDataAdapter(sql, Utility.ConnSQL);
            // The builder derives insert, update and delete commands from this select, and
            // button1_Click uses them when saving.
            sqlCommandBuilder = new SqlCommandBuilder(adapter);

            dataTable = new DataTable();
            adapter.Fill(dataTable);

            // Each search binds the grid to a new source over the new table.
            bindingSource = null;
            bindingSource = new BindingSource();
            bindingSource.DataSource = dataTable;


            // Campi da visualizzare
            DataGridViewTextBoxColumn IDPN = new DataGridViewTextBoxColumn();
            // Other code relies on the column order: IDPN 0, Banca 1, NOperazione 2, Data 3,
            // Descrizione 4. FormClosing reads widths at 1 and 4, and dataGridView1_UserAddedRow
            // reads numbers from cell 2.
            IDPN.DataPropertyName = "IDPN";
            IDPN.HeaderText = "IDPN";
            IDPN.Visible = false;
            dataGridView1.Columns.Add(IDPN);


            // The bank column looks up names from all banks, not just the filtered one, so each
            // row's IdBanca shows as its name.
            SqlDataAdapter adapterBanche = new SqlDataAdapter("SELECT IdBanca,NomeBanca FROM Tab_Banche", Utility.ConnSQL);
            SqlCommandBuilder sqlCommandBuilder2 = new SqlCommandBuilder(adapterBanche);
            DataTable dataTable2 = new DataTable();
            adapterBanche.Fill(dataTable2);
            BindingSource bindingSource2 = new BindingSource();
            bindingSource2.DataSource = dataTable2;
            DataGridViewComboBoxColumn IdBanca = new DataGridViewComboBoxColumn();
            IdBanca.DataPropertyName = "IdBanca";
            IdBanca.HeaderText = "Banca";
            // The width comes from saved settings. FormClosing writes it back by column index.
            IdBanca.Width = Imp.ColBancaPnota;
            IdBanca.DataSource = bindingSource2;
            IdBanca.ValueMember = "IdBanca";
            IdBanca.DisplayMember = "NomeBanca";
            dataGridView1.Columns.Add(IdBanca);

            #region "Campi Visibili"
            DataGridViewTextBoxColumn N_Operazione = new DataGridViewTextBoxColumn();
            N_Operazione.HeaderText = "N.Operazione";
            N_Operazione.Width = 80;
            N_Operazione.DataPropertyName = "NOperazione";
            // The new-row handler finds this column by this name.
            N_Operazione.Name = "NOperazione";
            dataGridView1.Columns.Add(N_Operazione);

            DataGridViewTextBoxColumn _Data = new DataGridViewTextBoxColumn();
            _Data.HeaderText = "Data";
            _Data.Width = 80;
            _Data.DataPropertyName = "Data";
            _Data.Name = "Data";

            dataGridView1.Columns.Add(_Data);

            DataGridViewTextBoxColumn DescrPN = new DataGridViewTextBoxColumn();
            DescrPN.HeaderText = "Descrizione";
            DescrPN.Width = Imp.ColDescrPnota;
            DescrPN.DataPropertyName = "DescrPN";
            dataGridView1.Columns.Add(DescrPN);

            DataGridViewTextBoxColumn EntrataCassa = new DataGridViewTextBoxColumn();
            EntrataCassa.Name = "EC";
            EntrataCassa.HeaderText = "Entrate Cassa";
            EntrataCassa.Width = 110;
            EntrataCassa.DataPropertyName = "EC";
            // C2 shows the amount as currency with two decimals in the current culture.
            EntrataCassa.DefaultCellStyle.Format = "C2";
            dataGridView1.Columns.Add(EntrataCassa);

            DataGridViewTextBoxColumn UsciteCassa = new DataGridViewTextBoxColumn();
            UsciteCassa.Name = "UC";
            UsciteCassa.HeaderText = "Uscite Cassa";
            UsciteCassa.Width = 110;
            UsciteCassa.DataPropertyName = "UC";
            UsciteCassa.DefaultCellStyle.Format = "C2";
            dataGridView1.Columns.Add(UsciteCassa);

            DataGridViewTextBoxColumn EntrateBanca = new DataGridViewTextBoxColumn();
            EntrateBanca.Name = "EB";
            EntrateBanca.HeaderText = "Entrate Banca";
            EntrateBanca.Width = 110;
            EntrateBanca.DataPropertyName = "EB";
            EntrateBanca.DefaultCellStyle.Format = "C2";
            dataGridView1.Columns.Add(EntrateBanca);

            DataGridViewTextBoxColumn UsciteBanca = new DataGridViewTextBoxColumn();
            UsciteBanca.Name = "UB";
            UsciteBanca.HeaderText = "Uscite Banca";
            UsciteBanca.Width = 110;
            UsciteBanca.DataPropertyName = "UB";
            UsciteBanca.DefaultCellStyle.Format = "C2";
            dataGridView1.Columns.Add(UsciteBanca);
            #endregion

            // Turned off before binding so only the columns added above appear, not the rest of
            // PNota.* or TotCassa.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = bindingSource;
            dataGridView1.Text = "Contatti: " + dataGridView1.RowCount.ToString();


            // The totals are looked up by the column names EB, UB, EC and UC set above.
            var sumE = Extension.InitSum(dataGridView1, "EB");
            var sumU = Extension.InitSum(dataGridView1, "UB");
            var sumEc = Extension.InitSum(dataGridView1, "EC");
            var sumUc = Extension.InitSum(dataGridView1, "UC");

            this.txtTotEB.Text = sumE.ToString("C2");
            this.txtTotUB.Text = sumU.ToString("C2");
            // The balance is entries minus exits, e.g. bank entries of 1000 and exits of 250 show
            // 750.
            this.totaleB.Text = (sumE - sumU).ToString("C2");

            this.txtTotEC.Text = sumEc.ToString("C2");
            this.txtTotUC.Text = sumUc.ToString("C2");
            this.TotaleC.Text = (sumEc - sumUc).ToString("C2");
            // Leaves the last row current, and since rows are ordered by Data this is the newest
            // one. MoveNext cannot move past the last row.
            bindingSource.MoveLast();
            bindingSource.MoveNext();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            RegSettings Imp = new RegSettings();
            // Saving is skipped without a message when the date stored in SetDataLicenza is more
            // than 30 days in the past.
            if ((DateTime.Now - DateTime.Parse(Imp.SetDataLicenza)).TotalDays > 30) return;

            try
            {
                sqlCommandBuilder = new SqlCommandBuilder(adapter);
                // EndEdit commits the edit in progress, Update sends inserted, changed and deleted
                // rows, and AcceptChanges then marks all rows unchanged.
                bindingSource.EndEdit();
                adapter.Update(dataTable);
                dataTable.AcceptChanges();
            }
            catch (Exception)
            {
                // Any failure in the update shows only a generic message, and AcceptChanges is
                // skipped.
                MessageBox.Show("Errore in modifica");
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Unbinding and clearing the columns must come first, because SearchDocument adds all
            // its columns again.
            this.dataGridView1.DataSource = null;
            this.dataGridView1.Columns.Clear();

            SearchDocument();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // The report gets the filter of the last search, even if the filter fields changed
            // since then.
            frmreport frm1 = new frmreport("WHERE IDPN > 0 " + strsql, frmreport.TypeReport.pnota, "", false);
            frm1.Show();
        }

        private void frmPnota_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on closing: Mono disposes an MDI child, and its grid's columns, before FormClosed.
            RegSettings Imp = new RegSettings();
            // Indexes 1 and 4 are the Banca and Descrizione columns, in the order SearchDocument
            // adds them.
            Imp.ColBancaPnota = dataGridView1.Columns[1].Width;
            Imp.ColDescrPnota = dataGridView1.Columns[4].Width;
        }

        private void dataDal_ValueChanged(object sender, EventArgs e)
        {
            // Switching away from the blank format makes Text hold the date, so the next search
            // uses this bound.
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = "dd/MM/yyyy";
        }

        private void dataAl_ValueChanged(object sender, EventArgs e)
        {
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = "dd/MM/yyyy";
        }

        private void dataGridView1_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // e.Row is the fresh empty row, so the row the user just started sits one index above
            // it.
            DataGridViewRow lastrow = dataGridView1.Rows[e.Row.Index - 1];


            int[] somma = new int[dataGridView1.Rows.Count];
            // Collects the numbers of every row whose NOperazione cell is not empty, read from
            // cell 2.
            somma = dataGridView1.Rows.Cast<DataGridViewRow>()
               .Where(row => row.Cells["NOperazione"].FormattedValue.ToString() != string.Empty)
               .Select(row => Convert.ToInt32(row.Cells[2].FormattedValue)).ToArray();
            // The next number is the highest plus one, e.g. 5, 9 and 7 give 10. With no numbered
            // rows, DefaultIfEmpty gives 0, so the result is 1.
            lastrow.Cells["NOperazione"].Value = (somma.DefaultIfEmpty(0).Max() + 1).ToString();
            // New entries default to today's date with no time part.
            lastrow.Cells["Data"].Value = DateTime.Now.Date;
        }
    }
}
