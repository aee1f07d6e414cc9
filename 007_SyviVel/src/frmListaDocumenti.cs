/*
 * Shows a searchable list of documents and opens single documents or customers from it.
 * SearchDocument turns the filter controls into SQL conditions appended to a fixed join of
 * Tab_clienti, Tab_Testa and Documenti, runs it on ConnSQL, and binds the rows to a grid of
 * designer-defined columns. Load sets the blank date pickers, fills both combos and runs a first
 * search. Each row is coloured from its hidden TipoDoc code. Link and double clicks open
 * frmDocumento or frmClienti using the hidden id columns, and Stampa reuses the last query string.
 * The widths of grid columns 2 and 6 are read from RegSettings on Load and written back on
 * FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using static SyviVel.Utility;
 using SyviVel.Classi;


namespace SyviVel
{
    /// <summary>
    /// A form with no data state of its own beyond the last query string; every search reads the
    /// filter controls again.
    /// </summary>
    public class frmListaDocumenti : Form
    {
        /// <summary>
        /// The last query built by SearchDocument, which button2 hands to the report. Load runs a
        /// search, so this is normally set before Stampa can be pressed.
        /// </summary>
        private string selectQueryString;
        private DataGridView dtgridDocument;
        private GroupBox groupBox1;
        private Button button1;
        private Button button2;
        private Button btnRicerca;
        private Label label1;
        private TextBox txtNum;
        private ComboBox cboClienti;
        private Label label2;
        private Label label3;
        private ComboBox tipoDocComboBox;
        private CheckBox ckeClose;
        private CheckBox ckeOpen;
        private DateTimePicker dataAl;
        private DateTimePicker dataDal;
        private Label label4;
        private TextBox txtAnno;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        /// <summary>
        /// Grid columns in the order the designer adds them, so their indexes are fixed: 0
        /// idFattura, 1 IdTab_Cliente, 2 TipiFatture, 3 Nfattura, 6 Ragione. The handlers and the
        /// width settings rely on these positions.
        /// </summary>
        private DataGridViewTextBoxColumn idFattura;
        private DataGridViewTextBoxColumn IdTab_Cliente;
        private DataGridViewTextBoxColumn TipiFatture;
        private DataGridViewLinkColumn Nfattura;
        private DataGridViewTextBoxColumn NFornitore;
        private DataGridViewTextBoxColumn DataFattura;
        private DataGridViewLinkColumn Ragione;
        private DataGridViewTextBoxColumn impRata;
        private DataGridViewCheckBoxColumn Chiuso;
        private DataGridViewTextBoxColumn Indirizzo;
        private DataGridViewTextBoxColumn Localita;
        private DataGridViewTextBoxColumn Provincia;
        private DataGridViewTextBoxColumn Cap;
        private DataGridViewTextBoxColumn Note;
        private DataGridViewTextBoxColumn Stato_SDI;
        private DataGridViewTextBoxColumn TipoDoc;
        private System.ComponentModel.IContainer components = null;


        
        public frmListaDocumenti()
        {
            InitializeComponent();
        }

        //=====================================================================
        // Search document on DB.
        //=====================================================================
        private void SearchDocument()
        {
            // Set alternating rows style if one wants alternating rows.
            //Set alterning colour to Gainsboro
          dtgridDocument.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
          // Collects the filters as " AND ..." fragments that are appended after "Documenti.ID is
          // not null". An empty string means no filter. For example, a number of 42 with Chiuso
          // checked gives " AND Tab_Testa.NFattura=42 AND Tab_Testa.Evasa=1".
          string strDocType = "";
          long numDoc;
          int anno;
          //Controllo sul tipo di documento da selezionare
            // Costruzione della stringa per la ricerca del documento
            if (txtNum.Text != "" && long.TryParse(txtNum.Text.Trim(), out numDoc))
                strDocType = " AND Tab_Testa.NFattura=" + numDoc;
            // The client filter is added only when an item with a numeric SelectedValue is
            // selected. Typed text that matches no item leaves SelectedValue null and is ignored.
            if (cboClienti.Text != "")
            {
                 if (cboClienti.SelectedValue != null && cboClienti.SelectedValue.ToString().IsNumeric())
                strDocType = strDocType + " AND Tab_Testa.IdTab_Cliente=" + cboClienti.SelectedValue;
            }
            // Single quotes are doubled inside the literal. If the typed text matches no item,
            // SelectedValue is null and Convert.ToString returns an empty string, so the condition
            // becomes TipoDoc=''.
            if (tipoDocComboBox.Text != "")
                strDocType = strDocType + " AND Tab_Testa.TipoDoc='" + Convert.ToString(tipoDocComboBox.SelectedValue).Replace("'", "''") + "' ";
            // The Chiuso and Aperto checks are independent. Checking both adds both conditions,
            // and together they match no row.
            if (ckeClose.Checked) strDocType = strDocType + " AND Tab_Testa.Evasa=1";
            if (ckeOpen.Checked) strDocType = strDocType + " AND (Tab_Testa.Evasa=0 OR Tab_Testa.Evasa IS NULL)";
            // A blank picker shows a single space because Load sets CustomFormat to " "; the
            // ValueChanged handlers switch it to dd/MM/yyyy. Each picked date bounds its own side of
            // the range; the year filter is ignored only when both dates were picked.
            if (dataDal.Text != " ")
                strDocType = strDocType + " AND DataFattura >= " + ConvertDataSql(dataDal.Value, false, false);
            if (dataAl.Text != " ")
                strDocType = strDocType + " AND DataFattura <= " + ConvertDataSql(dataAl.Value, false, false);
            // Load puts the current year in txtAnno, so the first search is limited to that year.
            // For example, if only dataDal is picked, both the DataFattura >= bound and the Anno
            // condition apply.
            if ((dataDal.Text == " " || dataAl.Text == " ") && txtAnno.Text != "" && int.TryParse(txtAnno.Text.Trim(), out anno))
                strDocType = strDocType + " AND Tab_Testa.Anno = " + anno + " ";

            //Query di select x la ricerca dei documenti
            selectQueryString = "SELECT Tab_clienti.Ragione,Tab_clienti.Indirizzo,Tab_clienti.Provincia,Tab_clienti.Cap ,Tab_clienti.Localita, Documenti.TipiFatture,Documenti.GruppiSel, Tab_Testa.*  FROM (Tab_clienti RIGHT JOIN Tab_Testa ON Tab_clienti.IdCliente = Tab_Testa.IdTab_Cliente) INNER JOIN Documenti ON Tab_Testa.TipoDoc = Documenti.Identificativo Where Documenti.ID is not null "+ strDocType+ " order by DataFattura DESC";
            // Create SQl command.

            SqlCommand myCommand = new SqlCommand(selectQueryString, ConnSQL);
            // Retrieves data from data source.
            SqlDataReader myReader = myCommand.ExecuteReader();
            // Verifies if data is present. 
            if (myReader.HasRows == true)
            {
                // Loads data into Data Table.
                DataTable myDataTable = new DataTable();
                // DataTable.Load reads the reader to the end, so the reader can only be closed
                // afterwards.
                myDataTable.Load(myReader);

                // Shows data loaded into Data Grid.
                dtgridDocument.AutoGenerateColumns = false;
                // Because AutoGenerateColumns is false, only the designer columns appear, each
                // matched to a result column by its DataPropertyName. Other Tab_Testa fields are
                // loaded but not shown.
                dtgridDocument.DataSource = myDataTable;

                // Shows "number of results" on Status Strip.
                toolStripStatusLabel.Text = "Documenti: " + dtgridDocument.RowCount;

                // Giving the grid focus lets the Enter handler in KeyDown open the current row
                // straight away.
                dtgridDocument.Focus();
            }
            else
            {
                // With no rows, the DataSource and the status text are left unchanged, so the grid
                // still shows the previous results.
                MessageBox.Show("Nessun risultato");
            }
            

            // Releases resources.
            myReader.Close();
            myCommand.Dispose();
        }

       
        
        private void frmListaDocumenti_Load(object sender, EventArgs e)
        {
            // Assegna i parametri di edit dei documenti da impostazioni
            RegSettings sett = new RegSettings();

            // Columns are addressed by index, so 2 and 6 must stay the type and company name
            // columns in the designer order; FormClosing saves the same two indexes.
            dtgridDocument.Columns[2].Width = sett.ColTipoDocLista;     // colonna tipo documento
            // Columns 2 and 6 are the document type and company name columns.
            dtgridDocument.Columns[6].Width = sett.ColRagioneLista;     //Colonna Ragione Sociale

            dataDal.Format = DateTimePickerFormat.Custom;
            // A single-space custom format makes the picker look blank. SearchDocument treats Text
            // == " " as "no date".
            dataDal.CustomFormat = " ";
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = " ";
            txtAnno.Text = DateTime.Now.Year.ToString();

            // The combo returned by the helper replaces the field.
            cboClienti = cboClienti.CboClientiReader(0);
            tipoDocComboBox = tipoDocComboBox.CaricaComboBox(TabellePerCombo.Documenti, false, "Identificativo,TipiFatture", "", "ORDER BY TipiFatture");
            tipoDocComboBox.ValueMember = "Identificativo";
            tipoDocComboBox.DisplayMember = "TipiFatture";
            // Clearing the text makes the first search skip the document type filter, because that
            // filter depends on Text != "".
            tipoDocComboBox.Text = "";
            
            // The first search runs with only the year filter, plus any client that
            // CboClientiReader may have selected.
            SearchDocument();
        }

        /// <summary>
        /// Header cells have index -1 and are excluded. The document id comes from hidden column 0.
        /// </summary>
        private void dtgridDocument_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

            if (e.RowIndex >-1 && e.ColumnIndex > -1)
            {
                frmDocumento frmDoc = new frmDocumento();
                frmDoc.LoadDocument(int.Parse(dtgridDocument.Rows[e.RowIndex].Cells[0].Value.ToString()), 0,0);
                frmDoc.WindowState = FormWindowState.Maximized;
                // The new form's MDI parent is whichever form is active at the moment of the
                // click.
                frmDoc.MdiParent = Form.ActiveForm;
                frmDoc.Show();
            }
        }
        

       private void button1_Click(object sender, EventArgs e)
      {
            // Closes the window.
            this.Close();
      }

        private void btnRicerca_Click(object sender, EventArgs e)
        {
            SearchDocument();
        }

        private void dataDal_ValueChanged(object sender, EventArgs e)
        {
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = "dd/MM/yyyy";
        }

        private void dataAl_ValueChanged(object sender, EventArgs e)
        {
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = "dd/MM/yyyy";
        }

        /// <summary>
        /// Fires for clicks on cell content, which for these columns means the link columns. Column
        /// 6 (Ragione) opens the customer modally using column 1, and column 3 (Nfattura) opens the
        /// document docked to fill its parent.
        /// </summary>
        private void dtgridDocument_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Any exception thrown while parsing an id or opening a form is caught below, and
            // nothing is shown to the user.
            try
            {
                
                    if (e.ColumnIndex == 6)
                    {
                    // Gestione evento click cella cliente
                    frmClienti clieForm = new frmClienti();
                        clieForm.LoadOrders(int.Parse(dtgridDocument.Rows[e.RowIndex].Cells[1].Value.ToString()));                        
                        clieForm.ShowDialog(this);
                }

                    if (e.ColumnIndex == 3)
                    {
                    // Gestione evento click cella Numero Documento
                    frmDocumento frmDoc = new frmDocumento();
                        frmDoc.LoadDocument(int.Parse(dtgridDocument.Rows[e.RowIndex].Cells[0].Value.ToString()), 0,0);
                        frmDoc.MdiParent = Form.ActiveForm;
                        frmDoc.Dock = DockStyle.Fill;
                        frmDoc.Show();
                    }
                
            }
            catch (Exception ex)
            {
                // If ex is empty then if one cancels
                if (ex.HResult == -2146233086)
                { }
               
            }
            

            
        }

        private void dtgridDocument_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
               
                // Uses the current cell instead of event coordinates, so it works on whichever row
                // keyboard navigation left selected.
                if (dtgridDocument.CurrentCell != null && dtgridDocument.CurrentCell.RowIndex > -1 && dtgridDocument.CurrentCell.ColumnIndex > -1)
                {
                    frmDocumento frmDoc = new frmDocumento();
                    frmDoc.LoadDocument(int.Parse(dtgridDocument.Rows[dtgridDocument.CurrentCell.RowIndex].Cells[0].Value.ToString()), 0,0);
                    frmDoc.MdiParent = Form.ActiveForm;
                    frmDoc.Dock = DockStyle.Fill;
                    frmDoc.Show();
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The report gets the same SQL as the grid, so it repeats the last search's filters
            // even if the controls have been changed since.
            Form frmReport = new Report.frmreport(selectQueryString, Report.frmreport.TypeReport.rptListaDoc, "", false);
            frmReport.Show();
        }

        private void frmListaDocumenti_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on closing: Mono disposes an MDI child, and its grid's columns, before FormClosed.
            //Registrazione varibili del programma su registro
            RegSettings sett = new RegSettings();

            // These must be the same indexes that Load reads.
            sett.ColTipoDocLista = dtgridDocument.Columns[2].Width; // colonna tipo documento
            sett.ColRagioneLista = dtgridDocument.Columns[6].Width; //Colonna Ragione Sociale
        }
        /// <summary>
        /// Maps single-letter TipoDoc codes to row colours: invoices light blue, credit notes pink,
        /// bolle light yellow, DDT light goldenrod yellow. Lookups use the default case-sensitive
        /// string comparer.
        /// </summary>
        private Dictionary<string, Color> colori = new Dictionary<string, Color>
           {
               { "F", Color.LightSkyBlue },  // Fatture
	           { "L", Color.LightSkyBlue },  //FATTURA IMMEDIATA DA BAR
	           { "C", Color.LightSkyBlue },  //FATTURA IMMEDIATA
	           { "G", Color.LightSkyBlue },  //FATTURA
	           { "K", Color.LightSkyBlue },  //FATTURA D'ACCOMPAGNAMENTO
	           { "A", Color.LightPink },     //NOTA CREDITO BAR
	           { "I", Color.LightPink },     //NOTE DI C/VENDITA
	           { "B", Color.LightYellow },   //Bolle
	           { "P", Color.LightYellow },   //BOLLA reso casa
	           { "T", Color.LightYellow },   //BOLLA
	           { "R", Color.LightGoldenrodYellow },  //DDT RESO CASA
	           { "S", Color.LightGoldenrodYellow },  //DDT
	           { "U", Color.LightSkyBlue },  //FATT. ANT. RIT
	           { "V", Color.LightPink },     //NOTA DI CREDITO ANT. RIT.
               { "Z", Color.LightPink }      //NOTA DI CREDITO NAS
            };
        
        /// <summary>
        /// Reads the hidden TipoDoc column by name. A DBNull value turns into an empty string,
        /// which is not a key, so such rows are painted white, as are unknown codes.
        /// </summary>
        private void dtgridDocument_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
                var row = dtgridDocument.Rows[e.RowIndex];


                string tipoDoc = row.Cells["TipoDoc"].Value?.ToString();
                if (tipoDoc != null && colori.ContainsKey(tipoDoc))
                {
                    // The colour is set on the row's own style on every paint, so it follows the
                    // current value after rebinding.
                    row.DefaultCellStyle.BackColor = colori[tipoDoc];
                }
                else
                {
                    // Colore di default
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and grid columns. The AddRange order fixes the column indexes used
        /// elsewhere, and AcceptButton makes Enter in the filter boxes run Ricerca.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label dataFatturaLabel;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dtgridDocument = new System.Windows.Forms.DataGridView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAnno = new System.Windows.Forms.TextBox();
            this.dataAl = new System.Windows.Forms.DateTimePicker();
            this.dataDal = new System.Windows.Forms.DateTimePicker();
            this.ckeOpen = new System.Windows.Forms.CheckBox();
            this.ckeClose = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tipoDocComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboClienti = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnRicerca = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.idFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdTab_Cliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipiFatture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nfattura = new System.Windows.Forms.DataGridViewLinkColumn();
            this.NFornitore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ragione = new System.Windows.Forms.DataGridViewLinkColumn();
            this.impRata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Chiuso = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Indirizzo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Localita = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Provincia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Note = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Stato_SDI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipoDoc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataFatturaLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dtgridDocument)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(26, 95);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(70, 13);
            dataFatturaLabel.TabIndex = 31;
            dataFatturaLabel.Text = "Data Dal - Al:";
            // 
            // dtgridDocument
            // 
            this.dtgridDocument.AllowUserToAddRows = false;
            this.dtgridDocument.AllowUserToDeleteRows = false;
            this.dtgridDocument.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgridDocument.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgridDocument.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idFattura,
            this.IdTab_Cliente,
            this.TipiFatture,
            this.Nfattura,
            this.NFornitore,
            this.DataFattura,
            this.Ragione,
            this.impRata,
            this.Chiuso,
            this.Indirizzo,
            this.Localita,
            this.Provincia,
            this.Cap,
            this.Note,
            this.Stato_SDI,
            this.TipoDoc});
            this.dtgridDocument.Location = new System.Drawing.Point(1, 144);
            this.dtgridDocument.Name = "dtgridDocument";
            this.dtgridDocument.Size = new System.Drawing.Size(905, 342);
            this.dtgridDocument.TabIndex = 6;
            this.dtgridDocument.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgridDocument_CellContentClick);
            this.dtgridDocument.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgridDocument_CellDoubleClick);
            this.dtgridDocument.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dtgridDocument_RowPrePaint);
            this.dtgridDocument.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtgridDocument_KeyDown);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtAnno);
            this.groupBox1.Controls.Add(this.dataAl);
            this.groupBox1.Controls.Add(this.dataDal);
            this.groupBox1.Controls.Add(dataFatturaLabel);
            this.groupBox1.Controls.Add(this.ckeOpen);
            this.groupBox1.Controls.Add(this.ckeClose);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tipoDocComboBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cboClienti);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtNum);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.btnRicerca);
            this.groupBox1.Location = new System.Drawing.Point(1, -1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(909, 124);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(470, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 34;
            this.label4.Text = "ANNO:";
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(519, 13);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(98, 20);
            this.txtAnno.TabIndex = 2;
            // 
            // dataAl
            // 
            this.dataAl.Location = new System.Drawing.Point(365, 94);
            this.dataAl.Name = "dataAl";
            this.dataAl.Size = new System.Drawing.Size(253, 20);
            this.dataAl.TabIndex = 32;
            this.dataAl.ValueChanged += new System.EventHandler(this.dataAl_ValueChanged);
            // 
            // dataDal
            // 
            this.dataDal.Location = new System.Drawing.Point(109, 94);
            this.dataDal.Name = "dataDal";
            this.dataDal.Size = new System.Drawing.Size(250, 20);
            this.dataDal.TabIndex = 30;
            this.dataDal.ValueChanged += new System.EventHandler(this.dataDal_ValueChanged);
            // 
            // ckeOpen
            // 
            this.ckeOpen.AutoSize = true;
            this.ckeOpen.Location = new System.Drawing.Point(497, 71);
            this.ckeOpen.Name = "ckeOpen";
            this.ckeOpen.Size = new System.Drawing.Size(115, 17);
            this.ckeOpen.TabIndex = 29;
            this.ckeOpen.Text = "Documento Aperto";
            this.ckeOpen.UseVisualStyleBackColor = true;
            // 
            // ckeClose
            // 
            this.ckeClose.AutoSize = true;
            this.ckeClose.Location = new System.Drawing.Point(367, 71);
            this.ckeClose.Name = "ckeClose";
            this.ckeClose.Size = new System.Drawing.Size(116, 17);
            this.ckeClose.TabIndex = 28;
            this.ckeClose.Text = "Documento Chiuso";
            this.ckeClose.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Tipo Documento:";
            // 
            // tipoDocComboBox
            // 
            this.tipoDocComboBox.FormattingEnabled = true;
            this.tipoDocComboBox.Location = new System.Drawing.Point(109, 65);
            this.tipoDocComboBox.Name = "tipoDocComboBox";
            this.tipoDocComboBox.Size = new System.Drawing.Size(250, 21);
            this.tipoDocComboBox.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Cliente/Fornitore:";
            // 
            // cboClienti
            // 
            this.cboClienti.FormattingEnabled = true;
            this.cboClienti.Location = new System.Drawing.Point(109, 38);
            this.cboClienti.Name = "cboClienti";
            this.cboClienti.Size = new System.Drawing.Size(509, 21);
            this.cboClienti.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "N° Documento:";
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(109, 13);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(98, 20);
            this.txtNum.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(688, 13);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(68, 46);
            this.button1.TabIndex = 21;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(838, 13);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(65, 46);
            this.button2.TabIndex = 20;
            this.button2.Text = "Stampa";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnRicerca
            // 
            this.btnRicerca.Location = new System.Drawing.Point(762, 13);
            this.btnRicerca.Name = "btnRicerca";
            this.btnRicerca.Size = new System.Drawing.Size(68, 46);
            this.btnRicerca.TabIndex = 19;
            this.btnRicerca.Text = "Ricerca";
            this.btnRicerca.UseVisualStyleBackColor = true;
            this.btnRicerca.Click += new System.EventHandler(this.btnRicerca_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 488);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 15, 0);
            this.statusStrip.Size = new System.Drawing.Size(905, 22);
            this.statusStrip.TabIndex = 36;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(34, 17);
            this.toolStripStatusLabel.Text = "Stato";
            // 
            // idFattura
            // 
            this.idFattura.DataPropertyName = "idFattura";
            this.idFattura.HeaderText = "idFattura";
            this.idFattura.Name = "idFattura";
            this.idFattura.Visible = false;
            // 
            // IdTab_Cliente
            // 
            this.IdTab_Cliente.DataPropertyName = "IdTab_Cliente";
            this.IdTab_Cliente.HeaderText = "IdTab_Cliente";
            this.IdTab_Cliente.Name = "IdTab_Cliente";
            this.IdTab_Cliente.Visible = false;
            this.IdTab_Cliente.Width = 10;
            // 
            // TipiFatture
            // 
            this.TipiFatture.DataPropertyName = "TipiFatture";
            this.TipiFatture.HeaderText = "Documento";
            this.TipiFatture.Name = "TipiFatture";
            this.TipiFatture.Width = 200;
            // 
            // Nfattura
            // 
            this.Nfattura.DataPropertyName = "Nfattura";
            this.Nfattura.HeaderText = "Numero";
            this.Nfattura.Name = "Nfattura";
            this.Nfattura.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Nfattura.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Nfattura.Width = 70;
            // 
            // NFornitore
            // 
            this.NFornitore.DataPropertyName = "NFornitore";
            this.NFornitore.HeaderText = "Fatt. Forn.";
            this.NFornitore.Name = "NFornitore";
            this.NFornitore.Width = 80;
            // 
            // DataFattura
            // 
            this.DataFattura.DataPropertyName = "DataFattura";
            this.DataFattura.HeaderText = "Data";
            this.DataFattura.Name = "DataFattura";
            // 
            // Ragione
            // 
            this.Ragione.DataPropertyName = "Ragione";
            this.Ragione.HeaderText = "Ragione Sociale";
            this.Ragione.Name = "Ragione";
            this.Ragione.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Ragione.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Ragione.Width = 200;
            // 
            // impRata
            // 
            this.impRata.DataPropertyName = "impRata";
            dataGridViewCellStyle1.Format = "C2";
            dataGridViewCellStyle1.NullValue = "0";
            this.impRata.DefaultCellStyle = dataGridViewCellStyle1;
            this.impRata.HeaderText = "Importo";
            this.impRata.Name = "impRata";
            // 
            // Chiuso
            // 
            this.Chiuso.DataPropertyName = "Evasa";
            this.Chiuso.FalseValue = "";
            this.Chiuso.HeaderText = "Chiuso";
            this.Chiuso.Name = "Chiuso";
            this.Chiuso.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Chiuso.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Chiuso.Width = 50;
            // 
            // Indirizzo
            // 
            this.Indirizzo.DataPropertyName = "Indirizzo";
            this.Indirizzo.HeaderText = "Indirizzo";
            this.Indirizzo.Name = "Indirizzo";
            // 
            // Localita
            // 
            this.Localita.DataPropertyName = "Localita";
            this.Localita.HeaderText = "Città";
            this.Localita.Name = "Localita";
            this.Localita.Width = 120;
            // 
            // Provincia
            // 
            this.Provincia.DataPropertyName = "Provincia";
            this.Provincia.HeaderText = "PR";
            this.Provincia.Name = "Provincia";
            this.Provincia.Width = 30;
            // 
            // Cap
            // 
            this.Cap.DataPropertyName = "Cap";
            this.Cap.HeaderText = "Cap";
            this.Cap.Name = "Cap";
            this.Cap.Width = 40;
            // 
            // Note
            // 
            this.Note.DataPropertyName = "note";
            this.Note.HeaderText = "Note";
            this.Note.Name = "Note";
            this.Note.Width = 140;
            // 
            // Stato_SDI
            // 
            this.Stato_SDI.DataPropertyName = "statoSdi";
            this.Stato_SDI.HeaderText = "Stato SDI";
            this.Stato_SDI.Name = "Stato_SDI";
            // 
            // TipoDoc
            // 
            this.TipoDoc.DataPropertyName = "tipoDoc";
            this.TipoDoc.HeaderText = "TipoDoc";
            this.TipoDoc.Name = "TipoDoc";
            this.TipoDoc.ReadOnly = true;
            this.TipoDoc.Visible = false;
            // 
            // frmListaDocumenti
            // 
            this.AcceptButton = this.btnRicerca;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(905, 510);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dtgridDocument);
            this.Name = "frmListaDocumenti";
            this.ShowIcon = false;
            this.Text = "Lista Documenti";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmListaDocumenti_FormClosing);
            this.Load += new System.EventHandler(this.frmListaDocumenti_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dtgridDocument)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
