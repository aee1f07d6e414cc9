/*
 * Shows a filterable grid of documents and their due amounts, with running totals, and opens,
 * settles, sends or prints them from the selected row. Load restores column widths and the
 * instalment option from RegSettings, fills the filter combos and runs Search once. Search turns
 * the filter controls into an SQL condition string kept in strsql, passes it to
 * Extension.ListaDocumenti to fill the grid, and then totals the amount columns. The print buttons
 * reuse strsql as it was left by the last Search, so they print the last search, not the controls'
 * current state. FormClosing writes the widths and instalment option back.
 */
using SyviVel.Classi;
using SyviVel.Report;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    public partial class frmScadenze : Form
    {
        /// <summary>
        /// SQL condition fragment of " AND ..." clauses built by Search; shared with the print
        /// handlers, which pass it to the report form.
        /// </summary>
        string strsql = "";

        /// <summary>
        /// Maps a TipoDoc code to the row background used by dgvInformation_RowPrePaint; any code
        /// not listed, or a null TipoDoc, gets white.
        /// </summary>
        private Dictionary<string, Color> colori = new Dictionary<string, Color>
    {
        { "F", Color.LightSkyBlue },
        { "L", Color.LightSkyBlue },
        { "C", Color.LightSkyBlue },
        { "G", Color.LightSkyBlue },
        { "K", Color.LightSkyBlue },

        { "A", Color.LightPink },
        { "I", Color.LightPink },

        { "B", Color.LightYellow },
        { "P", Color.LightYellow },
        { "T", Color.LightYellow },

        { "R", Color.LightGoldenrodYellow },
        { "S", Color.LightGoldenrodYellow },


        { "U", Color.LightSkyBlue },
        { "V", Color.LightPink },
        { "Z", Color.LightPink }
    };


        public frmScadenze()
        {
            InitializeComponent();
        }


        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void frmScadenze_Load(object sender, EventArgs e)
        {

            RegSettings RegAzienda = new RegSettings();

            // Imposta larghezza  colonne
            dgvInformation.Columns[1].Width = RegAzienda.ColRagioneScade;
            // Indexes follow the designer's column order: 1 Ragione, 2 TipiFatture, 5 Nome, 6
            // DataFattura; FormClosing saves the same four.
            dgvInformation.Columns[2].Width = RegAzienda.ColTipoScade;
            dgvInformation.Columns[5].Width = RegAzienda.ColPagScade;
            dgvInformation.Columns[6].Width = RegAzienda.ColDataScade;

            ckeRate.Checked = RegAzienda.ScadenziarioRate;

            //Imposta la data vuota
            dataDal.Format = DateTimePickerFormat.Custom;
            // A single-space custom format makes the picker show blank text, which Search reads as
            // "no date"; the ValueChanged handlers switch it to a visible date.
            dataDal.CustomFormat = " ";

            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = " ";

            // The extension method returns the combo to use, so the field is reassigned rather
            // than filled in place.
            cboClienti = cboClienti.CboClientiReader(0);

            tipoDocComboBox = tipoDocComboBox.CaricaComboBox(TabellePerCombo.Documenti, false, "Identificativo,TipiFatture", "", "ORDER BY TipiFatture");
            tipoDocComboBox.ValueMember = "Identificativo";
            tipoDocComboBox.DisplayMember = "TipiFatture";

            idTab_TipoPagamentoComboBox = idTab_TipoPagamentoComboBox.CaricaComboBox(TabellePerCombo.Tab_TipoPag, false, "IdTipoPag,Nome", "", "");
            idTab_TipoPagamentoComboBox.ValueMember = "IdTipoPag";
            idTab_TipoPagamentoComboBox.DisplayMember = "Nome";

            // Clearing the text matters because Search filters on any combo whose Text is
            // non-empty, so the first search applies no document-type or payment filter.
            tipoDocComboBox.Text = "";
            idTab_TipoPagamentoComboBox.Text = "";

            // Runs before the context menu is attached, so the grid is already filled with the
            // defaults (open documents, instalments as stored in settings) when the form appears.
            Search();

            // --- Context Menu CLIC Destro = inizio ---
            ContextMenuStrip cm = new ContextMenuStrip();

            // Voce menu 1: Apri documento selezionato
            ToolStripMenuItem VoceModifica =
                new ToolStripMenuItem("Seleziona Riga");
            VoceModifica.Click += VoceModifica_Click;

            // Voce menu 2: Salda documento selezionato
            ToolStripMenuItem VoceSalda =
                new ToolStripMenuItem("Salda Riga");
            VoceSalda.Click += VoceSalda_Click;

            // Voce menu 3: Invia fattura elettronica
            ToolStripMenuItem VoceInvioXML =
                new ToolStripMenuItem("Invia Fattura Elettronica");
            VoceInvioXML.Click += VoceInvioXML_Click;


            // Aggiungo le voci al ContextMenu
            cm.Items.Add(VoceModifica);
            cm.Items.Add(VoceSalda);
            cm.Items.Add(VoceInvioXML);
            // Collego il menu alla griglia
            dgvInformation.ContextMenuStrip = cm;

            // --- Context Menu CLIC Destro = fine ---

        }



        // --- Metodo click voce di menu ---
        private async void VoceInvioXML_Click(object sender, EventArgs e)
        {
            if (dgvInformation.CurrentRow != null)
            {
                var id = dgvInformation.CurrentRow.Cells["idFattura"].Value;

                try
                {
                    frmDocumento frmcl = new frmDocumento();
                    // The document form is loaded and shown before the send is awaited, and
                    // disposed only after it completes or fails.
                    frmcl.LoadDocument(Convert.ToInt32(id), 0, 0);

                    frmcl.MdiParent = ActiveForm;
                    frmcl.Dock = DockStyle.Fill;
                    frmcl.Show();

                    await frmcl.EseguiElaborazioneXMLINVIO();

                    frmcl.Dispose();
                }
                catch (Exception dbEx)
                {
                    // Exceptions with this HResult are silenced; any other error is shown to the
                    // user.
                    if (dbEx.HResult == -2146233086)
                    {

                    }
                    else
                        MessageBox.Show(dbEx.Message);
                }

            }
        }


        // --- Metodo click voce di menu ---
        private void VoceModifica_Click(object sender, EventArgs e)
        {
            if (dgvInformation.CurrentRow != null)
            {
                // CurrentRow is the right-clicked row, because dgvInformation_CellMouseDown moves
                // the current cell before the menu opens.
                var id = dgvInformation.CurrentRow.Cells["idFattura"].Value;

                try
                {
                    frmDocumento frmcl = new frmDocumento();
                    frmcl.LoadDocument(Convert.ToInt32(id), 0, 0);
                    frmcl.MdiParent = ActiveForm;
                    frmcl.Dock = DockStyle.Fill;
                    frmcl.Show();
                }
                catch (Exception dbEx)
                {
                    if (dbEx.HResult == -2146233086)
                    {

                    }
                }

            }
        }


        // --- Metodo click voce di menu ---
        private void VoceSalda_Click(object sender, EventArgs e)
        {
            if (dgvInformation.CurrentRow != null)
            {
                var id = dgvInformation.CurrentRow.Cells["idFattura"].Value;

                try
                {
                    // Marks the whole document as closed; the grid is not re-queried here, so the
                    // row keeps its shown values until the next Search.
                    Extension.UPDATESQL("UPDATE Tab_Testa SET EVASA=1 WHERE IdFattura=" + Convert.ToInt32(id).ToString());
                }
                catch (Exception dbEx)
                {
                    if (dbEx.HResult == -2146233086)
                    {

                    }
                }

            }
        }


        private void btnRicerca_Click(object sender, EventArgs e)
        {

            Search();
        }


        // Query di ricerca
        private void Search()
        {

            // The due-date column only has meaning when instalments are listed, so its visibility
            // follows the same checkbox passed to ListaDocumenti.
            if (!ckeRate.Checked)
            {
                dgvInformation.Columns["DataScadenza"].Visible = false;
            }
            else
            {
                dgvInformation.Columns["DataScadenza"].Visible = true;
            }


            // Reset on each search so clauses from the previous run do not pile up.
            strsql = "";

            // An empty year becomes 0, which is passed to ListaDocumenti and skips the year clause
            // added at the end.
            if (txtAnno.Text == "") txtAnno.Text = "0";

            // The client clause is added only when the selected value is numeric, so text typed
            // that matches no client adds no filter.
            if (cboClienti.Text != "")
                if (cboClienti.SelectedValue != null && Extension.IsNumeric(cboClienti.SelectedValue.ToString()))
                    strsql += " AND IdTab_Cliente=" + cboClienti.SelectedValue;


            // Single quotes in the selected value are doubled so the value stays inside its SQL
            // string literal.
            if (tipoDocComboBox.Text != "")
                strsql += " AND TipoDoc='" + Convert.ToString(tipoDocComboBox.SelectedValue).Replace("'", "''") + "' ";

            if (idTab_TipoPagamentoComboBox.Text != "")
                strsql += " AND IdTab_TipoPagamento='" + Convert.ToString(idTab_TipoPagamentoComboBox.SelectedValue).Replace("'", "''") + "' ";

            // Each checked state box adds its own clause; with neither checked, no state filter is
            // applied.
            if (ckeClose.Checked)
                strsql += " AND Evasa=1";

            if (ckeOpen.Checked)
                strsql += " AND (Evasa=0 OR Evasa is null)";

            // A picker whose CustomFormat is " " displays blank text, and that is treated as no
            // date. Each picked date bounds its own side of the range.
            if (dataDal.Text != " ")
                strsql = strsql + " AND DataFattura >= " + Utility.ConvertDataSql(dataDal.Value, false, true);
            if (dataAl.Text != " ")
                strsql = strsql + " AND DataFattura <= " + Utility.ConvertDataSql(dataAl.Value, false, true);

            dgvInformation.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
            dgvInformation.AutoGenerateColumns = false;

            // AutoGenerateColumns is off, so only the designer columns appear, bound through their
            // DataPropertyName.
            dgvInformation.DataSource = Extension.ListaDocumenti(0, int.Parse(txtAnno.Text),
                                     strsql, "", ckeClose.Checked, ckeRate.Checked, ckeClientiGroup.Checked);


            // Trova il totale impRata
            decimal ts = dgvInformation.InitSum("ImpRata");
            // Totals are taken from the grid rows just loaded; for example rates of 100 and 50
            // with 40 paid give 150, 40 and a saldo of 110 with n. 2.
            txtTot.Text = ts.ToString("C2");

            decimal ti = dgvInformation.InitSum("ImportoPagato");
            textPagato.Text = ti.ToString("C2");

            // visualizzo il totale 
            label27.Text = "Totale saldo " + string.Format("{0:C}", (ts - ti)) + " n. " + dgvInformation.Rows.Count.ToString();


            // Added after the grid is filled: the grid gets the year as the int argument, while
            // the print handlers get it through strsql.
            if (int.Parse(txtAnno.Text) > 0)
            {
                strsql = strsql + " AND Anno= " + txtAnno.Text;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {

        }


        private void txtAnno_Leave(object sender, EventArgs e)
        {

        }

        // Mostra la data selezionata
        private void dataDal_ValueChanged(object sender, EventArgs e)
        {

            // Any picked value switches the picker from the blank format, so from then on Search
            // uses that date as a bound.
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = "dd/MM/yyyy";
        }

        // Mostra la data selezionata
        private void dataAl_ValueChanged(object sender, EventArgs e)
        {

            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = "dd/MM/yyyy";
        }

        // Vedi documento
        private void dgvInformation_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Column 3 is the nfattura link column; cell 0 holds the hidden idFattura that
                // identifies the document.
                if (e.ColumnIndex == 3)
                {
                    frmDocumento frmcl = new frmDocumento();
                    frmcl.LoadDocument(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()), 0, 0);
                    frmcl.MdiParent = ActiveForm;
                    frmcl.Dock = DockStyle.Fill;
                    frmcl.Show();
                }
            }
            catch (Exception dbEx)
            {
                if (dbEx.HResult == -2146233086)
                {

                }
            }
        }


        // Vedi storico
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only opens the client history when a client with a numeric id is selected.
            if (cboClienti.SelectedValue != null && Extension.IsNumeric(cboClienti.SelectedValue.ToString()))
            {
                frmClienti frmcl = new frmClienti();
                frmcl.LoadOrders(Int32.Parse(cboClienti.SelectedValue.ToString()));
                frmcl.ShowDialog(this);
            }
        }

        // Stampe
        private void button2_Click(object sender, EventArgs e)
        {
            // The per-client grouping choice takes precedence over the instalment choice when
            // picking the report type.
            if (ckeClientiGroup.Checked)
            {
                Form NewMdiChild = new Report.frmreport(strsql, frmreport.TypeReport.rptScadenzeClientiGroup, "", false);
                NewMdiChild.Show();
            }
            else
            {
                if (ckeRate.Checked)
                {
                    Form NewMdiChild = new Report.frmreport(strsql, frmreport.TypeReport.rptScadenzeRate, "", false);
                    NewMdiChild.Show();
                }
                else
                {
                    Form NewMdiChild = new Report.frmreport(strsql, frmreport.TypeReport.rptScadenze, "", false);
                    NewMdiChild.Show();
                }
            }
        }


        // Vedi documento
        private void dgvInformation_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

                // Negative indexes come from header clicks, which carry no row to open.
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    frmDocumento frmcl = new frmDocumento();
                    frmcl.LoadDocument(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()), 0, 0);
                    frmcl.MdiParent = ActiveForm;
                    frmcl.Dock = DockStyle.Fill;
                    frmcl.Show();
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.ToString());
            }

        }


        private void frmScadenze_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on closing: Mono disposes an MDI child, and its grid's columns, before FormClosed.
            // These saves mirror the loads in frmScadenze_Load and use the same column indexes.
            RegSettings RegAzienda = new RegSettings();

            RegAzienda.ColRagioneScade = dgvInformation.Columns[1].Width;
            RegAzienda.ColTipoScade = dgvInformation.Columns[2].Width;
            RegAzienda.ColPagScade = dgvInformation.Columns[5].Width;
            RegAzienda.ColDataScade = dgvInformation.Columns[6].Width;
            RegAzienda.ScadenziarioRate = ckeRate.Checked;

        }


        private void button3_Click(object sender, EventArgs e)
        {
            // Needs a current row whose cell 11, the hidden IdTab_Cliente, is not empty; otherwise
            // nothing is printed.
            if (dgvInformation.CurrentCell != null && dgvInformation.CurrentCell.RowIndex > -1 && dgvInformation.CurrentCell.ColumnIndex > -1 &&
                  Convert.ToString(dgvInformation.Rows[dgvInformation.CurrentCell.RowIndex].Cells[11].Value) != "")
            {
                string sqlStringAdd;

                frmArticolo frm = new frmArticolo();

                // Narrows the last search to the client of the selected row by appending a clause
                // to a copy of strsql.
                sqlStringAdd = " AND IdTab_Cliente = " + dgvInformation.Rows[dgvInformation.CurrentCell.RowIndex].Cells[11].Value.ToString();

                // Only the instalment option selects the report here; the per-client grouping
                // checkbox is not consulted.
                if (ckeRate.Checked)
                {
                    Form NewMdiChild = new Report.frmreport(strsql + sqlStringAdd, frmreport.TypeReport.rptScadenzeRate, "", false);
                    NewMdiChild.Show();
                }
                else
                {
                    Form NewMdiChild = new Report.frmreport(strsql + sqlStringAdd, frmreport.TypeReport.rptScadenze, "", false);
                    NewMdiChild.Show();
                }
            }
        }

        private void dgvInformation_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Called for each row before it is painted, so the colour is reapplied after every
            // refresh or sort.
            DataGridViewRow row = dgvInformation.Rows[e.RowIndex];

            // La cella TipoDoc determina il colore della riga
            string tipo = row.Cells["TipoDoc"].Value?.ToString();

            if (tipo != null && colori.ContainsKey(tipo))
            {
                row.DefaultCellStyle.BackColor = colori[tipo];
            }
            else
            {
                row.DefaultCellStyle.BackColor = Color.White;
            }
        }

        private void dgvInformation_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Right-clicks on headers give negative indexes and are ignored; left clicks keep the
            // grid's normal selection behaviour.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // Evidenzia la riga cliccata con il tasto destro
                dgvInformation.CurrentCell = dgvInformation.Rows[e.RowIndex].Cells[e.ColumnIndex];
                dgvInformation.Rows[e.RowIndex].Selected = true;
            }
        }
    }
}
