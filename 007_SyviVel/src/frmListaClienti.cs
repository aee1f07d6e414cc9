/*
 * Shows every contact in Tab_Clienti in a grid and lets the user narrow the list, print it, export
 * it, add a new contact, or pick one to send back to a calling form. The load handler fills a
 * DataTable and wraps it in the shared bindingSource. The search button narrows that table in
 * memory through bindingSource.Filter, while the print button builds its own SQL condition string
 * from the same inputs for the report form. Callers pick a return path by calling one of the
 * SelectClienteDa methods before the user clicks a row. With none of them called, clicking a row
 * opens the contact's detail form instead of returning a value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyviVel.Report;
using static SyviVel.Utility;

namespace SyviVel
{
    //====================================================================
    // Name of script		: Customers/Clients
    // Description		    : It is used to find the required Customer/Client for sales order
    // Called By			: sales order
    //====================================================================
    public class frmListaClienti : System.Windows.Forms.Form
    {
        #region Constructors
        // Used when called from any sales order form
        ComboBox comboBoxDaCli;
        /// <summary>
        /// Also set by SelectClienteDaBanco, so the lavorazioni and banco callers both go through
        /// the same selection branch in the click handlers.
        /// </summary>
        ComboBox comboBoxDaCliVisite;
        frmDocumento frArrivo;
        frmLavorazioni frArrivoLav;
        Banco frArrivobanco; 
        /// <summary>
        /// Created in the load handler and filtered by btnRicerca_Click, so search must only run
        /// after the form has loaded.
        /// </summary>
        BindingSource bindingSource = null;
        System.Windows.Forms.DataGridView dgvInformation;
        private System.Windows.Forms.Button btnRicerca;
        TextBox txtRagione;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        TextBox txtLocalita;
        private System.Windows.Forms.Label label3;
        TextBox txtPr;
        private System.Windows.Forms.Label label4;
        TextBox txtPiva;
        private System.Windows.Forms.Label label5;
        TextBox txtCF;
        private System.Windows.Forms.CheckBox ckeFornitori;
        private System.Windows.Forms.CheckBox ckeClienti;
        private System.Windows.Forms.CheckBox ckeProblemi;
        private System.Windows.Forms.CheckBox ckeBloccato;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private Label label23;
        private ComboBox cboRicorsivi;
        private Button button4;
        private System.ComponentModel.IContainer components = null;



        public frmListaClienti()
        {
            InitializeComponent();
        }
        #endregion
        private void frmClienti_Load(object sender, System.EventArgs e)
        {
            
            try
            {
                // These are locals, so each call rebuilds the adapter and the table from scratch;
                // button4_Click relies on this to refresh the list.
                SqlDataAdapter ad  = null;
                SqlCommandBuilder CmdBuilder  = null;
                DataTable dT = null;
                bindingSource = null ;
                string query = null;

                AcceptButton = btnRicerca;

                dgvInformation.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
                // Fills the "Tipo" combo used by the IdRicorsivo condition in both search and
                // print.
                this.cboRicorsivi = Extension.CbTipoRicorsivoClieReader(cboRicorsivi);

                // TabTipoPag is aliased to IDTipoPag so the name matches the ValueMember and
                // DataPropertyName of the payment combo column below. Blocco, Problemi, Fornitore,
                // Cliente and IdRicorsivo stay in the table even where no column shows them, so
                // the filter string can still test them.
                query = "SELECT Tab_Clienti.Blocco,Tab_Clienti.Problemi,Tab_Clienti.Cell,Tab_Clienti.Tel,Tab_Clienti.CodFiscale,Tab_Clienti.Piva,Tab_Clienti.Nome, Tab_Clienti.Fornitore, Tab_Clienti.Cliente, Tab_Clienti.IdCliente, Tab_Clienti.Ragione, Tab_Clienti.Indirizzo, Tab_Clienti.Cap, Tab_Clienti.Localita, Tab_Clienti.Provincia,Tab_Clienti.TabTipoPag as IDTipoPag, Tab_Clienti.NREA,Tab_Clienti.IdRicorsivo FROM Tab_Clienti order by Ragione";
                ad = new SqlDataAdapter(query, Utility.ConnSQL );
                CmdBuilder = new SqlCommandBuilder(ad);
                dT = new DataTable();

                ad.Fill(dT);
                bindingSource = new BindingSource();
                bindingSource.DataSource = dT;

                // Clearing first stops columns being added twice when the handler runs again after
                // a new contact is created.
                dgvInformation.Columns.Clear();

                // Must remain the first column, because the click handlers read the client id from
                // Cells[0].
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.DataPropertyName = "IdCliente";
                col.HeaderText = "Codice";
                col.Width = 70;
                dgvInformation.Columns.Add(col);

                // A lookup table for the payment combo column, so the grid shows the payment name
                // instead of the stored IDTipoPag number.
                SqlDataAdapter adPag = new SqlDataAdapter("SELECT IDTipoPag,Nome FROM Tab_TipoPag", Utility.ConnSQL );
                SqlCommandBuilder CmdBuilderPag  = new SqlCommandBuilder(adPag);
                DataTable dTPag = new DataTable();
                adPag.Fill(dTPag);
                BindingSource bindingSoucePag = new BindingSource();
                bindingSoucePag.DataSource = dTPag;

                // A link column, so clicking the company name raises CellContentClick and selects
                // the row with a single click.
                DataGridViewLinkColumn col1 = new DataGridViewLinkColumn();
                col1.HeaderText = "Ragione";
                col1.Width = 200;
                col1.DataPropertyName = "Ragione";
                dgvInformation.Columns.Add(col1);

                DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
                col2.HeaderText = "Nome";
                col2.Width = 100;
                col2.DataPropertyName = "Nome";
                dgvInformation.Columns.Add(col2);

                DataGridViewCheckBoxColumn col3 = new DataGridViewCheckBoxColumn();
                col3.HeaderText = "Fornitore";
                col3.Width = 60;
                col3.DataPropertyName = "Fornitore";
                dgvInformation.Columns.Add(col3);
                
                DataGridViewCheckBoxColumn col4 = new DataGridViewCheckBoxColumn();
                col4.HeaderText = "Cliente";
                col4.Width = 60;
                col4.DataPropertyName = "Cliente";
                dgvInformation.Columns.Add(col4);

                DataGridViewTextBoxColumn col5 = new DataGridViewTextBoxColumn();
                col5.HeaderText = "Indirizzo";
                col5.Width = 60;
                col5.DataPropertyName = "Indirizzo";
                dgvInformation.Columns.Add(col5);

                DataGridViewTextBoxColumn col6 = new DataGridViewTextBoxColumn();
                col6.HeaderText = "Località";
                col6.Width = 60;
                col6.DataPropertyName = "Localita";
                dgvInformation.Columns.Add(col6);

                DataGridViewTextBoxColumn col7 = new DataGridViewTextBoxColumn();
                col7.HeaderText = "Cap";
                col7.Width = 60;
                col7.DataPropertyName = "Cap";
                dgvInformation.Columns.Add(col7);
                                      
                DataGridViewTextBoxColumn col8 = new DataGridViewTextBoxColumn();
                col8.HeaderText = "Provincia";
                col8.Width = 60;
                col8.DataPropertyName = "Provincia";
                dgvInformation.Columns.Add(col8);

                DataGridViewTextBoxColumn col9 = new DataGridViewTextBoxColumn();
                col9.HeaderText = "P.iva";
                col9.Width = 100;
                col9.DataPropertyName = "PIva";
                dgvInformation.Columns.Add(col9);

                DataGridViewTextBoxColumn col10 = new DataGridViewTextBoxColumn();
                col10.HeaderText = "C.Fiscale";
                col10.Width = 100;
                col10.DataPropertyName = "CodFiscale";
                dgvInformation.Columns.Add(col10);

                DataGridViewTextBoxColumn col11 = new DataGridViewTextBoxColumn();
                col11.HeaderText = "Telefono";
                col11.Width = 100;
                col11.DataPropertyName = "Tel";
                dgvInformation.Columns.Add(col11);

                DataGridViewTextBoxColumn col12 = new DataGridViewTextBoxColumn();
                col12.HeaderText = "Cellulare";
                col12.Width = 100;
                col12.DataPropertyName = "Cell";
                dgvInformation.Columns.Add(col12);

                DataGridViewCheckBoxColumn col13 = new DataGridViewCheckBoxColumn();
                // The Name is set because the click handlers find this cell by the name
                // "Problemi"; renaming it would break that lookup.
                col13.Name = "Problemi";                
                col13.HeaderText = "Stato problemi";
                col13.Width = 60;
                col13.DataPropertyName = "Problemi";
                dgvInformation.Columns.Add(col13);

                DataGridViewCheckBoxColumn col14 = new DataGridViewCheckBoxColumn();
                // Looked up by the name "Blocco" in the click handlers.
                col14.Name = "Blocco";
                col14.HeaderText = "Bloccato";
                col14.Width = 60;
                col14.DataPropertyName = "Blocco";
                dgvInformation.Columns.Add(col14);

                DataGridViewComboBoxColumn col15 = new DataGridViewComboBoxColumn();
                col15.DataPropertyName = "IDTipoPag";
                col15.HeaderText = "Pagamento";
                col15.Width = 200;
                col15.DataSource= bindingSoucePag;
                col15.ValueMember = "IDTipoPag";
                col15.DisplayMember = "Nome";
                dgvInformation.Columns.Add(col15);

                // Turned off so only the columns defined above appear, and not every field
                // returned by the query.
                dgvInformation.AutoGenerateColumns = false;
                dgvInformation.DataSource = bindingSource;

                // AllowUserToAddRows is false, so RowCount is the number of data rows only,
                // without the empty new-row line.
                toolStripStatusLabel.Text = "Contatti: " + dgvInformation.RowCount.ToString();
            }
            catch (SqlException ex)
            {
                // Only SQL errors are caught here; the grid keeps whatever state it had before the
                // failure.
                MessageBox.Show(ex.Message + " sql query error.");
            }
        }
        /// <summary>
        /// Stores the caller's combo and form; a later row click sets the combo's value and calls
        /// SelectClienteDaDoc's form back through SelezionaCliente.
        /// </summary>
        internal void SelectClienteDaDoc(ref System.Windows.Forms.ComboBox ComboBoxCliente, frmDocumento FrmArrivo)
        {
            comboBoxDaCli = ComboBoxCliente;
            frArrivo = FrmArrivo;
        }
        internal void SelectClienteDaLav(ref System.Windows.Forms.ComboBox ComboBoxCliente, frmLavorazioni FrmArrivo)
        {
            comboBoxDaCliVisite = ComboBoxCliente;
            frArrivoLav = FrmArrivo;
        }
        internal void SelectClienteDaBanco(ref ComboBox ComboBoxCliente, Banco FrmArrivo)
        {
            comboBoxDaCliVisite = ComboBoxCliente;
            frArrivobanco = FrmArrivo;
        }
        /// <summary>
        /// Double-click and CellContentClick run the same three-way logic. The branch is chosen by
        /// which caller field is set, and the document caller takes priority over the visite
        /// caller.
        /// </summary>
        private void dgvInformation_CellDoubleClick_1(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (comboBoxDaCli != null)
            {
                comboBoxDaCli.SelectedValue = int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString());
                frArrivo.SelezionaCliente(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
                this.Close();

            }
            else if (comboBoxDaCliVisite != null)
            {
                // Reloads the caller's combo with idcliente and Ragione from Tab_Clienti before
                // its SelectedValue is set to the clicked id.
                comboBoxDaCliVisite = Extension.CaricaComboBox(comboBoxDaCliVisite, TabellePerCombo.Tab_Clienti, false, "idcliente, Ragione ", "", "");
                comboBoxDaCliVisite.SelectedValue = int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString());
                // The problem and block warnings appear only after the selection has been written
                // to the caller's combo.
                if (bool.Parse(dgvInformation.Rows[e.RowIndex].Cells["Problemi"].Value.ToString()) == true)
                {
                    MessageBox.Show("Il cliente risulta segnalato per problemi.", "ATTENZIONE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (bool.Parse(dgvInformation.Rows[e.RowIndex].Cells["Blocco"].Value.ToString()) == true)
                {
                    MessageBox.Show("Il cliente risulta bloccato, pertanto non è possibile completare l'operazione.", "ATTENZIONE", MessageBoxButtons.OK, MessageBoxIcon.Error);                    
                }
                this.Close();
            }
            else
            {
                // Reached when the form was opened without a caller: the contact's detail form
                // opens modally for the clicked id.
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    frmClienti FrmAgente = new frmClienti();
                    FrmAgente.LoadOrders(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
                    FrmAgente.ShowDialog(this);
                }
            }
        }
        private void btnRicerca_Click(object sender, System.EventArgs e)
        {
            // One row per possible condition, holding a field name and a value; rows stay null
            // when their input is empty or unchecked. Extension.StringFilter turns the array into
            // the filter text.
            string[,] filtro = new string[9, 2];
            string sqlric = "";

            if (!(string.IsNullOrEmpty(txtRagione.Text)))
            {
                filtro[0, 0] = "Ragione"; filtro[0, 1] = txtRagione.Text;
            }

            if (!(string.IsNullOrEmpty(txtLocalita.Text)))
            {
                filtro[1, 0] = "Localita"; filtro[1, 1] = txtLocalita.Text;
            }

            if (!(string.IsNullOrEmpty(txtPr.Text)))
            {
                filtro[2, 0] = "Provincia"; filtro[2, 1] = txtPr.Text;
            }

            if (!(string.IsNullOrEmpty(txtPiva.Text)))
            {
                filtro[3, 0] = "PIva"; filtro[3, 1] = txtPiva.Text;
            }

            if (!(string.IsNullOrEmpty(txtCF.Text)))
            {
                filtro[4, 0] = "CodFiscale"; filtro[4, 1] = txtCF.Text;
            }

            if (ckeFornitori.Checked == true)
            {
                // Checkbox conditions pass the text "true" as the value to test the bit field
                // against.
                filtro[5, 0] = "Fornitore"; filtro[5, 1] = "true";
            }

            if (ckeClienti.Checked == true)
            {
                filtro[6, 0] = "Cliente"; filtro[6, 1] = "true";
            }

            if (ckeBloccato.Checked == true)
            {
                filtro[7, 0] = "Blocco"; filtro[7, 1] = "true";
            }

            if (ckeProblemi.Checked == true)
            {
                filtro[8, 0] = "Problemi"; filtro[8, 1] = "true";
            }

            // Applied only when the combo has text and a numeric SelectedValue, so free text typed
            // into the combo is ignored.
            if (this.cboRicorsivi.Text != "")
                if (cboRicorsivi.SelectedValue != null && cboRicorsivi.SelectedValue.ToString().IsNumeric())
                    sqlric = " IdRicorsivo=" + this.cboRicorsivi.SelectedValue;

            // Adds " AND " only when both parts are present. For example, if StringFilter returns
            // text and the combo value is 3, the filter ends with " AND  IdRicorsivo=3"; if
            // StringFilter returns nothing, the filter is just " IdRicorsivo=3".
            if (Extension.StringFilter(filtro).Trim().Length > 0 && sqlric.Length>0)
                sqlric = " AND " + sqlric;

            // The filter runs in memory on the loaded DataTable; the database is not queried
            // again.
            bindingSource.Filter = Extension.StringFilter(filtro)+ sqlric;

            // Reflects the count after filtering, for example "Contatti: 12".
            toolStripStatusLabel.Text = "Contatti: " + dgvInformation.RowCount.ToString();
        }
        private void frmListaClienti_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true in the designer, so Escape closes the form even when the grid or
            // a text box has focus.
            if (e.KeyCode.ToString() == "Escape")
            {
                Close();
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
          
                System.Windows.Forms.SaveFileDialog openFileDialog1 = new System.Windows.Forms.SaveFileDialog();
                openFileDialog1.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                openFileDialog1.Filter = "File di Excel (*.xls)|*.xls|Tutti i file (*.*)|*.*";
                // Cancelling the dialog writes nothing.
                if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string nomefile = openFileDialog1.FileName;

                    // Exports the grid as shown, including the current filter, through
                    // Extension.ToCsV to the chosen path.
                    SyviVel.Extension.ToCsV(dgvInformation, nomefile);

                }

        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Stays null when no condition is set. Otherwise every clause begins with " AND ", for
            // example " AND Ragione like 'Ro%' AND Cliente=1".
            string sqlWhere = null;

            if (!(string.IsNullOrEmpty(txtRagione.Text)))
            {
                // Single quotes are doubled, so D'Amico becomes D''Amico inside the literal.
                // Ragione, PIva and CodFiscale match by prefix with LIKE, while Localita and
                // Provincia must match exactly.
                sqlWhere = " AND Ragione like '" + txtRagione.Text.Replace("'", "''") + "%'";
            }

            if (!(string.IsNullOrEmpty(txtLocalita.Text)))
            {
                sqlWhere = sqlWhere + " AND Localita='" + txtLocalita.Text.Replace("'", "''") + "'";
            }

            if (!(string.IsNullOrEmpty(txtPr.Text)))
            {
                sqlWhere = sqlWhere + " AND Provincia='" + txtPr.Text.Replace("'", "''") + "'";
            }

            if (!(string.IsNullOrEmpty(txtPiva.Text)))
            {
                sqlWhere = sqlWhere + " AND PIva LIKE '" + txtPiva.Text.Replace("'", "''") + "%'";
            }

            if (!(string.IsNullOrEmpty(txtCF.Text)))
            {
                sqlWhere = sqlWhere + " AND CodFiscale LIKE'" + txtCF.Text.Replace("'", "''") + "%'";
            }

            if (ckeFornitori.Checked == true)
            {
                // Bit fields are compared with 1 here, whereas the in-memory search compares them
                // with "true".
                sqlWhere = sqlWhere + " AND " + "Fornitore =1";
            }

            if (ckeClienti.Checked == true)
            {
                sqlWhere = sqlWhere + " AND " + "Cliente=1";
            }

            if (ckeBloccato.Checked == true)
            {
                sqlWhere = sqlWhere + " AND " + "Blocco=1";
            }

            if (ckeProblemi.Checked == true)
            {
                sqlWhere = sqlWhere + " AND " + "Problemi=1";
            }

            if (this.cboRicorsivi.Text != "")
                if (cboRicorsivi.SelectedValue != null && cboRicorsivi.SelectedValue.ToString().IsNumeric())
                    sqlWhere = sqlWhere + " AND IdRicorsivo=" + cboRicorsivi.SelectedValue.ToString();

            // The report form receives the condition string and opens without an owner, so the
            // list stays usable while it is shown.
            Form Form = new frmreport(sqlWhere, frmreport.TypeReport.rptListaClienti, "", false);
            Form.Show();
        }
        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void button4_Click(object sender, EventArgs e)
        {
            // The new-contact form opens modally; the list reloads only after it closes.
            Form frmAggAgente = new frmClienti();
            frmAggAgente.ShowDialog(this);
            // Re-running the load handler replaces bindingSource with an unfiltered one, so the
            // list shows all contacts again until Ricerca is pressed.
            frmClienti_Load(this, EventArgs.Empty);
        }
        /// <summary>
        /// Same logic as the double-click handler; it fires on a single click on content such as
        /// the Ragione link or a checkbox.
        /// </summary>
        private void dgvInformation_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (comboBoxDaCli != null)
            {
                comboBoxDaCli.SelectedValue = int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString());
                frArrivo.SelezionaCliente(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
                this.Close();

            }
            else if (comboBoxDaCliVisite != null)
            {
                comboBoxDaCliVisite = Extension.CaricaComboBox(comboBoxDaCliVisite, TabellePerCombo.Tab_Clienti, false, "idcliente, Ragione ", "", "");
                comboBoxDaCliVisite.SelectedValue = int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString());
                if (bool.Parse(dgvInformation.Rows[e.RowIndex].Cells["Problemi"].Value.ToString()) == true)
                {
                    MessageBox.Show("Il cliente risulta segnalato per problemi.", "ATTENZIONE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                if (bool.Parse(dgvInformation.Rows[e.RowIndex].Cells["Blocco"].Value.ToString()) == true)
                {
                    MessageBox.Show("Il cliente risulta bloccato, pertanto non è possibile completare l'operazione.", "ATTENZIONE", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Close();
            }
            else
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    frmClienti FrmAgente = new frmClienti();
                    FrmAgente.LoadOrders(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
                    FrmAgente.ShowDialog(this);
                }
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit Dispose, not when the finalizer
            // runs.
            if( disposing )
            {
				if ( components != null)
				{
					components.Dispose();
				}
			}
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmListaClienti));
            this.dgvInformation = new System.Windows.Forms.DataGridView();
            this.btnRicerca = new System.Windows.Forms.Button();
            this.txtRagione = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtLocalita = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPr = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPiva = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCF = new System.Windows.Forms.TextBox();
            this.ckeFornitori = new System.Windows.Forms.CheckBox();
            this.ckeClienti = new System.Windows.Forms.CheckBox();
            this.ckeProblemi = new System.Windows.Forms.CheckBox();
            this.ckeBloccato = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.label23 = new System.Windows.Forms.Label();
            this.cboRicorsivi = new System.Windows.Forms.ComboBox();
            this.button4 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvInformation
            // 
            this.dgvInformation.AllowUserToAddRows = false;
            this.dgvInformation.AllowUserToDeleteRows = false;
            this.dgvInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvInformation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInformation.Location = new System.Drawing.Point(3, 61);
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.Size = new System.Drawing.Size(986, 314);
            this.dgvInformation.TabIndex = 6;
            this.dgvInformation.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellContentClick);
            this.dgvInformation.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellDoubleClick_1);
            // 
            // btnRicerca
            // 
            this.btnRicerca.Location = new System.Drawing.Point(882, 6);
            this.btnRicerca.Name = "btnRicerca";
            this.btnRicerca.Size = new System.Drawing.Size(57, 46);
            this.btnRicerca.TabIndex = 2;
            this.btnRicerca.Text = "Ricerca";
            this.btnRicerca.UseVisualStyleBackColor = true;
            this.btnRicerca.Click += new System.EventHandler(this.btnRicerca_Click);
            // 
            // txtRagione
            // 
            this.txtRagione.Location = new System.Drawing.Point(70, 12);
            this.txtRagione.Name = "txtRagione";
            this.txtRagione.Size = new System.Drawing.Size(135, 20);
            this.txtRagione.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Ragione:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Località:";
            // 
            // txtLocalita
            // 
            this.txtLocalita.Location = new System.Drawing.Point(70, 35);
            this.txtLocalita.Name = "txtLocalita";
            this.txtLocalita.Size = new System.Drawing.Size(135, 20);
            this.txtLocalita.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(214, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Provincia:";
            // 
            // txtPr
            // 
            this.txtPr.Location = new System.Drawing.Point(278, 12);
            this.txtPr.Name = "txtPr";
            this.txtPr.Size = new System.Drawing.Size(98, 20);
            this.txtPr.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(207, 38);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Partita IVA:";
            // 
            // txtPiva
            // 
            this.txtPiva.Location = new System.Drawing.Point(278, 35);
            this.txtPiva.Name = "txtPiva";
            this.txtPiva.Size = new System.Drawing.Size(98, 20);
            this.txtPiva.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(380, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(57, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Cod. Fisc.:";
            // 
            // txtCF
            // 
            this.txtCF.Location = new System.Drawing.Point(444, 10);
            this.txtCF.Name = "txtCF";
            this.txtCF.Size = new System.Drawing.Size(90, 20);
            this.txtCF.TabIndex = 4;
            // 
            // ckeFornitori
            // 
            this.ckeFornitori.AutoSize = true;
            this.ckeFornitori.Location = new System.Drawing.Point(382, 37);
            this.ckeFornitori.Name = "ckeFornitori";
            this.ckeFornitori.Size = new System.Drawing.Size(63, 17);
            this.ckeFornitori.TabIndex = 13;
            this.ckeFornitori.Text = "Fornitori";
            this.ckeFornitori.UseVisualStyleBackColor = true;
            // 
            // ckeClienti
            // 
            this.ckeClienti.AutoSize = true;
            this.ckeClienti.Location = new System.Drawing.Point(454, 37);
            this.ckeClienti.Name = "ckeClienti";
            this.ckeClienti.Size = new System.Drawing.Size(54, 17);
            this.ckeClienti.TabIndex = 14;
            this.ckeClienti.Text = "Clienti";
            this.ckeClienti.UseVisualStyleBackColor = true;
            // 
            // ckeProblemi
            // 
            this.ckeProblemi.AutoSize = true;
            this.ckeProblemi.Location = new System.Drawing.Point(587, 37);
            this.ckeProblemi.Name = "ckeProblemi";
            this.ckeProblemi.Size = new System.Drawing.Size(66, 17);
            this.ckeProblemi.TabIndex = 15;
            this.ckeProblemi.Text = "Problemi";
            this.ckeProblemi.UseVisualStyleBackColor = true;
            // 
            // ckeBloccato
            // 
            this.ckeBloccato.AutoSize = true;
            this.ckeBloccato.Location = new System.Drawing.Point(515, 37);
            this.ckeBloccato.Name = "ckeBloccato";
            this.ckeBloccato.Size = new System.Drawing.Size(68, 17);
            this.ckeBloccato.TabIndex = 16;
            this.ckeBloccato.Text = "Bloccato";
            this.ckeBloccato.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(739, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(103, 22);
            this.button1.TabIndex = 17;
            this.button1.Text = "Esporta Excel";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(817, 6);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(58, 46);
            this.button2.TabIndex = 18;
            this.button2.Text = "Stampa";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(662, 8);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(53, 46);
            this.button3.TabIndex = 22;
            this.button3.Text = "Chiudi";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 378);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 15, 0);
            this.statusStrip.Size = new System.Drawing.Size(990, 22);
            this.statusStrip.TabIndex = 37;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(34, 17);
            this.toolStripStatusLabel.Text = "Stato";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(540, 13);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(31, 13);
            this.label23.TabIndex = 49;
            this.label23.Text = "Tipo:";
            // 
            // cboRicorsivi
            // 
            this.cboRicorsivi.FormattingEnabled = true;
            this.cboRicorsivi.Location = new System.Drawing.Point(570, 9);
            this.cboRicorsivi.Name = "cboRicorsivi";
            this.cboRicorsivi.Size = new System.Drawing.Size(86, 21);
            this.cboRicorsivi.TabIndex = 48;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(758, 7);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(53, 46);
            this.button4.TabIndex = 50;
            this.button4.Text = "Nuovo";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // frmListaClienti
            // 
            this.AcceptButton = this.btnRicerca;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(990, 400);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.cboRicorsivi);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.ckeBloccato);
            this.Controls.Add(this.ckeProblemi);
            this.Controls.Add(this.ckeClienti);
            this.Controls.Add(this.ckeFornitori);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtCF);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPiva);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPr);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtLocalita);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtRagione);
            this.Controls.Add(this.btnRicerca);
            this.Controls.Add(this.dgvInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmListaClienti";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Lista Clienti Fornitori";
            this.Load += new System.EventHandler(this.frmClienti_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmListaClienti_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
