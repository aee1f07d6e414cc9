/*
 * Shows and edits one sales or purchase document: a header bound through tab_testaBindingSource,
 * plus its lines and instalments in two grids. LoadDocument sets the document id and type and must
 * run before the form loads, because frmDocumento_Load reads them to fetch an existing header from
 * the proveEntities context or to create a new one. The constructor attaches the lines and
 * instalments grids to whichever header becomes current. It also adds an article-matching button
 * column and an XML preview button, both shown or enabled only for documents of type "Z" or "A".
 * The same _context tracks the header from loading onward.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using clsDB;
using System.Data.SqlClient;
using System.Data;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using SyviVel.Analytics.Controls;

namespace SyviVel
{
    public partial class frmDocumento : Form
    {

        /// <summary>
        /// Created once in frmDocumento_Load and used for the rest of the form's life, so the
        /// header it loads or creates stays tracked by this one context.
        /// </summary>
        private proveEntities _context;

        /// <summary>
        /// Lookup table filled in frmDocumento_Load with one row per Tab_Iva record: [i,0] holds
        /// the CodiceIva text and [i,1] the Aliquota as text.
        /// </summary>
        string[,] arrayIVA;

        /// <summary>
        /// Called before the form is shown: frmDocumento_Load reads IDDocumento and
        /// TypeDocumento to choose between loading a document and creating a new one. Called
        /// after showing a new document (DocID 0), it keeps the new-document state and gives the
        /// document the customer with its address and defaults.
        /// </summary>
        internal void LoadDocument(int DocID, int TypenDocumento = 0, int ClienteInd = 0)
        {
            IDDocumento = DocID;
            // NewDoc stays true only if it was already true and the id is zero or negative. A
            // positive id always clears it, so reloading an existing document never leaves the
            // new-document state set.
            NewDoc = NewDoc && DocID <= 0;
            TypeDocumento = TypenDocumento;
            // A ClienteInd of 0 or less leaves the customer untouched.
            if (ClienteInd > 0)
            {
                ragioneComboBox.SelectedValue = ClienteInd;
                // Before the form exists only the combo value is set; frmDocumento_Load then calls
                // SelezionaCliente itself if the combo shows a customer.
                if (Created) SelezionaCliente(ClienteInd);
            }
        }

        private void frmDocumento_Load(object sender, EventArgs e)
        {
            // The withholding types are a fixed two-row local table. The combo stores the code
            // (RT01 or RT02) and shows the description.
            DataTable dtAb = new DataTable();
            dtAb.Columns.Add("Testo");
            dtAb.Columns.Add("TipoRitenuta");

            dtAb.Rows.Add("ritenuta persona fisica", "RT01");
            dtAb.Rows.Add("ritenuta persona giuridica", "RT02");

            cboTipoRitenuta.DataSource = dtAb;
            cboTipoRitenuta.DisplayMember = "Testo";
            cboTipoRitenuta.ValueMember = "TipoRitenuta";

            // Each customer's display text joins Ragione, nome, Localita and Piva with "    |    "
            // separators. IsNull turns a missing part into an empty string, so the rest still
            // shows, for example "Rossi Mario    |    Roma    |    ". The combo's value is
            // IdCliente.
            ragioneComboBox = Extension.CaricaComboBox(ragioneComboBox, TabellePerCombo.Tab_Clienti, false, "idcliente, Ragione + ' ' + IsNull(nome,'') + '    |    ' + IsNull(Localita,'') + '    |    ' + IsNull(Piva,'') as Ragione", "", "");
            ragioneComboBox.ValueMember = "IdCliente";
            ragioneComboBox.DisplayMember = "Ragione";

            tipoDocComboBox = Extension.CaricaComboBox(tipoDocComboBox, TabellePerCombo.Documenti, false, "Identificativo,TipiFatture", "", "ORDER BY TipiFatture");
            tipoDocComboBox.ValueMember = "Identificativo";
            tipoDocComboBox.DisplayMember = "TipiFatture";

            agenteComboBox = Extension.CaricaComboBox(agenteComboBox, TabellePerCombo.Tab_Agenti, false, "IdAgente,RagioneA", "", "");
            agenteComboBox.ValueMember = "IdAgente";
            agenteComboBox.DisplayMember = "RagioneA";

            idTab_TipoPagamentoComboBox = Extension.CaricaComboBox(idTab_TipoPagamentoComboBox, TabellePerCombo.Tab_TipoPag, false, "IdTipoPag,Nome", "", "");
            idTab_TipoPagamentoComboBox.ValueMember = "IdTipoPag";
            idTab_TipoPagamentoComboBox.DisplayMember = "Nome";

            //carica le vaccili dalle tabelle

            cboUtente = Extension.CaricaComboBox(cboUtente, TabellePerCombo.Utenti, false, "IdUtente,Username", "", "");
            cboUtente.ValueMember = "IdUtente";
            cboUtente.DisplayMember = "Username";

            cboCausale = Extension.CaricaComboBox(cboCausale, TabellePerCombo.Tab_Causali, false, "IdCausale,NomeCausale", "", "");
            cboCausale.ValueMember = "IdCausale";
            cboCausale.DisplayMember = "NomeCausale";

            cboPorto = Extension.CaricaComboBox(cboPorto, TabellePerCombo.Tab_Porto, false, "IdPorto,NomePorto", "", "");
            cboPorto.ValueMember = "IdPorto";
            cboPorto.DisplayMember = "NomePorto";

            cboTrasporto = Extension.CaricaComboBox(cboTrasporto, TabellePerCombo.Tab_IncTrasporto, false, "IdIncaricato,NomeIncaricato", "", "");
            cboTrasporto.ValueMember = "IdIncaricato";
            cboTrasporto.DisplayMember = "NomeIncaricato";

            cboAspetto = Extension.CaricaComboBox(cboAspetto, TabellePerCombo.Tab_Aspetti, false, "IdAspetto,NomeAspetto", "", "");
            cboAspetto.ValueMember = "IdAspetto";
            cboAspetto.DisplayMember = "NomeAspetto";

            //Carico il codice dell'iva per la dataGridView
            SqlDataAdapter datada = new SqlDataAdapter("SELECT CodiceIva,Aliquota FROM Tab_Iva", Utility.ConnSQL);
            DataTable datatableiva = new DataTable();
            datada.Fill(datatableiva);
            BindingSource bindingSS = new BindingSource();

            bindingSS.DataSource = datatableiva;
            DataGridViewComboBoxColumn combocolumn = (DataGridViewComboBoxColumn)tab_DettagliDataGridView.Columns["ivaDataGridViewTextBoxColumn"];
            combocolumn.ValueMember = "CodiceIva";
            combocolumn.DisplayMember = "CodiceIva";
            combocolumn.DataSource = bindingSS;

            //Unita di misura
            SqlDataAdapter datad = new SqlDataAdapter("SELECT IdUnita,Unita FROM Tab_Unita", Utility.ConnSQL);
            DataTable datatableunita = new DataTable();
            datad.Fill(datatableunita);
            BindingSource bindingS = new BindingSource();

            bindingS.DataSource = datatableunita;
            DataGridViewComboBoxColumn combocolumnU = (DataGridViewComboBoxColumn)tab_DettagliDataGridView.Columns["unitamDataGridViewTextBoxColumn"];
            combocolumnU.ValueMember = "Unita";
            combocolumnU.DisplayMember = "Unita";
            combocolumnU.DataSource = bindingS;

            //Tipo di Pagamento
            SqlDataAdapter daTab = new SqlDataAdapter("SELECT IDTipoPag,nome FROM Tab_TipoPag", Utility.ConnSQL);
            DataTable dtab = new DataTable();
            daTab.Fill(dtab);

            BindingSource bindingSTab = new BindingSource();

            bindingSTab.DataSource = dtab;
            DataGridViewComboBoxColumn combocolumnTP = (DataGridViewComboBoxColumn)ratesDataGridView.Columns["idPagamento"];
            combocolumnTP.ValueMember = "IDTipoPag";
            combocolumnTP.DisplayMember = "nome";
            combocolumnTP.DataSource = bindingSTab;


            // The array is sized from the IVA row count; an empty Tab_Iva gives a zero-row array
            // and the loop does nothing.
            int arrLen = datatableiva.Rows.Count;
            arrayIVA = new string[arrLen, 2];
            for (int i = 0; i < arrLen; i++)
            {
                arrayIVA[i, 0] = datatableiva.Rows[i]["CodiceIva"].ToString();
                arrayIVA[i, 1] = datatableiva.Rows[i]["Aliquota"].ToString();
            }

            _context = new proveEntities();
            // A positive IDDocumento loads that header. Zero or a negative value goes to the
            // new-document branch, which calls EnableDisable with true instead of false.
            if (IDDocumento > 0)
            {
                EnableDisable(false);
                var queryt = _context.Tab_testa.FirstOrDefault(c => c.IdFattura == IDDocumento);
                // If no header has that id, nothing is bound and the form opens with no current
                // header.
                if (queryt != null)
                {
                    // Marks the loaded header as Unchanged in the context, so only edits made on
                    // the form afterward count as changes.
                    _context.Entry(queryt).State = System.Data.Entity.EntityState.Unchanged;
                    // Layout is suspended while the header is rebound, so the many bound controls
                    // do not lay themselves out once per change. The finally block resumes layout
                    // even if binding throws.
                    this.SuspendLayout();
                    tabControl2.SuspendLayout();
                    try
                    {
                        // List-changed events are off while the source is swapped, and
                        // ResetBindings(false) then refreshes every bound control in one pass.
                        // False means the property set did not change, only the values. Setting
                        // the source also raises CurrentChanged, which rebinds the lines and
                        // instalments grids to this header.
                        tab_testaBindingSource.RaiseListChangedEvents = false;
                        tab_testaBindingSource.DataSource = queryt;
                        tab_testaBindingSource.RaiseListChangedEvents = true;
                        tab_testaBindingSource.ResetBindings(false);
                    }
                    finally
                    {
                        tabControl2.ResumeLayout(false);
                        ResumeLayout(true);
                    }

                    // The customer combo has taken its value from the bound header by now, so its
                    // text is non-empty only when the header names a customer that exists in the
                    // list.
                    if (ragioneComboBox.Text != "")
                    {
                        SelezionaCliente(Convert.ToInt32(ragioneComboBox.SelectedValue));
                    }
                }
            }
            else
            {
                EnableDisable(true);
                //New doc
                NewDoc = true;
                // The new header gets the current year and date as defaults. Its state is set to
                // Added, so a later save on _context inserts it.
                var dt = _context.Tab_testa.Create();
                dt.Anno = DateTime.Now.Year;
                dt.DataFattura = DateTime.Now;
                _context.Entry(dt).State = System.Data.Entity.EntityState.Added;
                this.SuspendLayout();
                tabControl2.SuspendLayout();
                try
                {
                    tab_testaBindingSource.RaiseListChangedEvents = false;
                    tab_testaBindingSource.DataSource = dt;
                    tab_testaBindingSource.RaiseListChangedEvents = true;
                    tab_testaBindingSource.ResetBindings(false);
                }
                finally
                {
                    tabControl2.ResumeLayout(false);
                    ResumeLayout(true);
                }

            }

            ragioneComboBox.Focus();
            // Each tab page is selected in turn so its controls are created and their bindings
            // push the header's values, before the view returns to the first page. This needs at
            // least five pages in tabControl2.
            tabControl2.SelectedIndex = 1;
            tabControl2.SelectedIndex = 2;
            tabControl2.SelectedIndex = 3;
            tabControl2.SelectedIndex = 4;
            tabControl2.SelectedIndex = 0;
            // TypeDocumento is 1-based against the sorted type list: a value of 3 selects index 2,
            // the third type in TipiFatture order. A value of 0 keeps whatever type the header
            // already has.
            if (TypeDocumento > 0)
            {
                tipoDocComboBox.SelectedIndex = TypeDocumento - 1;
            }
        }
        /// <summary>
        /// Set by LoadDocument and read in frmDocumento_Load: a value above 0 loads that header,
        /// anything else creates one.
        /// </summary>
        int IDDocumento;
        /// <summary>
        /// 1-based position in the sorted document type combo; 0 means no preset type.
        /// </summary>
        int TypeDocumento;
        bool NewDoc;
        private string mEmail;
        /// <summary>
        /// True only while AbbinaArticoloDocumento writes the chosen article into a line, and
        /// cleared in a finally block even if that write throws.
        /// </summary>
        private bool abbinamentoArticoloInCorso;
        private BindingSource tab_testaBindingSource;
        private BindingNavigator tab_testaBindingNavigator;
        private ToolStripButton bindingNavigatorAddNewItem;
        private ToolStripButton bindingNavigatorDeleteItem;
        private ToolStripButton tab_testaBindingNavigatorSaveItem;
        private BindingSource tab_DettagliBindingSource;
        private TabControl Pagamenti;
        private TabPage tabPage1;
        private DataGridView tab_DettagliDataGridView;
        private TabPage tabPage2;
        private ComboBox agenteComboBox;
        private DateTimePicker dataFatturaDateTimePicker;
        private TextBox nfatturaTextBox;
        private ComboBox ragioneComboBox;
        private ComboBox tipoDocComboBox;
        private TextBox nDocumentoTextBox;
        private TextBox annoTextBox;
        private TextBox totIVATextBox;
        private TextBox totImponibileTextBox;
        private TextBox impRataTextBox;
        private TextBox txtDatiCli;
        private TextBox letteraNumerazioneTextBox;
        private GroupBox groupBox2;
        private TextBox scontoDocTextBox;
        private TextBox scontoDocTextBox1;
        private ComboBox idTab_TipoPagamentoComboBox;
        private DataGridView dgvInformation;
        private BindingSource ratesBindingSource;
        private ToolStripButton BindingChiudi;
        private TabControl tabControl2;
        private TabPage tabPage4;
        private TabPage tabPage5;
        private TextBox nFornitoreTextBox;
        private TextBox nddtTextBox;
        private DateTimePicker dataFornitoreDateTimePicker;
        private DateTimePicker dataDDTFornPagDateTimePicker;
        private TextBox descr1TextBox;
        private TabPage tabPage6;
        private TextBox descr2TextBox;
        private TextBox noteTextBox;
        private TabPage tabPage7;
        private TextBox impRitenutaTextBox1;
        private TextBox ritenutaAccontoTextBox;
        private CheckBox evasaCheckBox;
        private DateTimePicker data_ModificaDateTimePicker;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private ToolStripButton toolStripButton1;
        private DataGridViewTextBoxColumn idArticolo;
        private DataGridViewTextBoxColumn TipiFatture;
        private DataGridViewTextBoxColumn nfattura;
        private DataGridViewTextBoxColumn DataFattura;
        private DataGridViewTextBoxColumn CodArt;
        private DataGridViewLinkColumn DescrArt;
        private DataGridViewTextBoxColumn Unitario;
        private DataGridViewTextBoxColumn Quantita;
        private DataGridViewTextBoxColumn Importo;
        private DataGridViewTextBoxColumn Sconto;
        private DataGridViewTextBoxColumn Acquisto;
        private ToolStripButton toolStripButton2;
        private ToolStripSeparator toolStripSeparator2;
        private Button button1;
        private LinkLabel linkLabel1;
        private ComboBox cboTipoRitenuta;
        private TextBox txtCausaPag;
        private TabPage tabPage8;
        private TextBox txtImpBollo;
        private CheckBox ckeBollo;
        private TextBox txtCausale;
        private ComboBox cboInfo;
        private DateTimePicker txtDataInfoDoc;
        private TextBox txtCIG;
        private TextBox txtDatiN;
        private TextBox txtCUP;
        private TextBox txtCUP2;
        private DateTimePicker txtDataInfoDoc2;
        private TextBox txtCIG2;
        private TextBox txtDatiN2;
        private ComboBox cboInfo2;
        private TextBox txtCUP1;
        private DateTimePicker txtDataInfoDoc1;
        private TextBox txtCIG1;
        private TextBox txtDatiN1;
        private ComboBox cboInfo1;
        private TabPage tabPage9;
        private TextBox txtCap;
        private TextBox txtPR;
        private TextBox txtLocalita;
        private TextBox txtIndirizzo;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ComboBox cboEsigibilita;
        private ToolStripButton toolStripButton5;
        private Button button2;
        private TabPage tabPage10;
        private DataGridView ratesDataGridView;
        private DataGridViewComboBoxColumn idPagamento;
        private DataGridViewTextBoxColumn ImportoRata;
        private DataGridViewTextBoxColumn Pagato;
        private DataGridViewTextBoxColumn Residuo;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn30;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn46;
        private DataGridViewTextBoxColumn Idrata;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private TextBox txtNcolli;
        private TextBox txtDataTrasporto;
        private ComboBox cboTrasporto;
        private ComboBox cboAspetto;
        private ComboBox cboCausale;
        private ComboBox cboPorto;
        private ComboBox cboUtente;
        private FolderBrowserDialog folderBrowserDialogXML;
        private ToolStripButton toolStripButton6;
        private CheckBox ckeXMLInviato;
        private ToolStripButton toolStripButton7;
        private DataGridViewTextBoxColumn idDettaglioFatturaDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn idTabFatturaDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn codArtDataGridViewTextBoxColumn;
        private DataGridViewButtonColumn dataGridViewButtonColumn1;
        private DataGridViewTextBoxColumn descrizioneDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn quantitaDataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn unitamDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn unitarioDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn scontoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sconto1DataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn sconto2DataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn ivaDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn importoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn acquistoDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn soggettoRitAccDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn magDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn caricatoDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn noteDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn listinoADataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn listinoBDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn listinoCDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn speseDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nlottoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn scadeLottoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn idMagDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn idCaricoLottoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ricaricoADataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ricaricoBDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ricaricoCDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn fECTDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn fECVDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn numeroDDTDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataDDTDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn riferimentoAmministrazioneDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn altriDatiGestionaliDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn CodArticolo;
        private ToolStripButton toolStripButton8;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButton9;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator4;
        private TabPage tabPage3;
        private TextBox txtStatosdi;
        private TextBox txtDescSdi;
        private LinkLabel linkLabel2;
        private TextBox txtProgDC;
        private TextBox txtidtrx;
        private TextBox txtLotteria;
        private Button button3;
        public frmDocumento()
        {
            InitializeComponent();
            // AdattaGriglia is applied to both grids before any binding is changed here.
            tab_DettagliDataGridView.AdattaGriglia();
            ratesDataGridView.AdattaGriglia();
            // The lines and instalments are the current document's own lists. Mono drops a DataMember set before its
            // DataSource (as the designer does) and does not follow the header source, so they are set here.
            if (tab_DettagliBindingSource.DataMember == "")
            {
                // Until a header becomes current, the grids bind to empty typed lists of
                // Tab_Dettagli and Rate, so their columns exist from the start.
                tab_DettagliBindingSource.DataSource = new ObservableListSource<Tab_Dettagli>();
                ratesBindingSource.DataSource = new ObservableListSource<Rate>();
                tab_testaBindingSource.CurrentChanged += (a, b) =>
                {
                    // A current item that is not a Tab_testa, such as none at all, leaves the
                    // grids on their previous lists.
                    if (!(tab_testaBindingSource.Current is Tab_testa testa)) return;
                    // The grids are bound again: Mono's grid keeps the old column order for a new list.
                    tab_DettagliDataGridView.DataSource = ratesDataGridView.DataSource = null;
                    // The grids end up editing the header's own Tab_Dettagli and Rates
                    // collections, so changes made in them belong to the entity that _context
                    // tracks.
                    tab_DettagliBindingSource.DataSource = testa.Tab_Dettagli;
                    ratesBindingSource.DataSource = testa.Rates;
                    tab_DettagliDataGridView.DataSource = tab_DettagliBindingSource;
                    ratesDataGridView.DataSource = ratesBindingSource;
                };
            }
            // Mono's Binding constructor drops its formattingEnabled argument: the designer's bindings get it back, so a
            // value a control cannot take is reported to BindingComplete instead of thrown. Mono turns no CheckState into a
            // bool? and back (its failure cancels validation, so the window would not close): the boxes do it as .NET does.
            void Formattazione(Control c) { foreach (Binding b in c.DataBindings) { b.FormattingEnabled = true; if (b.PropertyName == "CheckState") b.SiNo(); } foreach (Control figlio in c.Controls) Formattazione(figlio); }
            // The walk starts at the form and recurses into every child, so bindings on controls
            // nested in tab pages and group boxes are reached too. It runs after
            // InitializeComponent, once the designer has created them.
            Formattazione(this);
            // The article column must be added after the grid columns exist, which is why it runs
            // after InitializeComponent.
            ConfiguraAbbinamentoArticoli();
            button6.Click += AnteprimaXml_Click;
            tab_testaBindingSource.CurrentChanged += (a, b) => button6.Enabled = DocumentoFornitorePerAbbinamento();
            tipoDocComboBox.SelectedValueChanged += (a, b) => button6.Enabled = DocumentoFornitorePerAbbinamento();
            button6.Enabled = DocumentoFornitorePerAbbinamento();
        }

        private void AnteprimaXml_Click(object sender, EventArgs e)
        {
            // The type rule is checked again, so a click still does nothing if the button was
            // reached while the document type does not qualify.
            if (!DocumentoFornitorePerAbbinamento()) return;
            try
            {
                Tab_testa documento = tab_testaBindingSource.Current as Tab_testa;
                if (documento == null || string.IsNullOrWhiteSpace(documento.NomeFileDC))
                {
                    MessageBox.Show(this, "Il documento non ha un file XML associato.", "Anteprima XML");
                    return;
                }
                // Only the file name from NomeFileDC is kept. The file is always looked up under
                // the program folder in Fatture_PEC\Elaborati\Passive, whatever directory the
                // stored value names.
                var nomeFile = System.IO.Path.GetFileName(documento.NomeFileDC);
                var fileXml = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Fatture_PEC\Elaborati\Passive", nomeFile);
                if (!System.IO.File.Exists(fileXml))
                {
                    MessageBox.Show(this, "Il file XML originale non è stato trovato:\r\n" + fileXml, "Anteprima XML");
                    return;
                }
                // CreateDirectory returns without error when the folder already exists. Each
                // preview gets a new GUID-named .html file, so earlier previews are never
                // overwritten.
                string cartellaAnteprime = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SyviVel", "AnteprimeXML");
                System.IO.Directory.CreateDirectory(cartellaAnteprime);
                string htmlAnteprima = System.IO.Path.Combine(cartellaAnteprime, Guid.NewGuid().ToString("N") + ".html");
                // AnteprimaFatturaXml.Genera gets the original XML, the Stili folder under the
                // program directory and the target html path.
                AnteprimaFatturaXml.Genera(fileXml, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Stili"), htmlAnteprima);
                // UseShellExecute opens the html with the system's default handler for that file
                // type.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(htmlAnteprima) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Impossibile aprire l'anteprima XML.\r\n" + ex.Message, "Anteprima XML", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private bool DocumentoFornitorePerAbbinamento()
        {
            Tab_testa documento = tab_testaBindingSource.Current as Tab_testa;
            // True only when a Tab_testa is current and its TipoDoc is exactly "Z" or "A". The
            // comparison is case-sensitive, so "z" gives false, and no current header also gives
            // false.
            return documento != null && (documento.TipoDoc == "Z" || documento.TipoDoc == "A");
        }

        private void ConfiguraAbbinamentoArticoli()
        {
            // The column starts hidden and read-only, and the button text comes from the column
            // rather than the cell value, so it never touches a bound property.
            DataGridViewButtonColumn colonna = new DataGridViewButtonColumn
            {
                Name = "AbbinaArticolo",
                HeaderText = "Articolo",
                Text = "Abbina ad articolo",
                UseColumnTextForButtonValue = true,
                Width = 140,
                Visible = false,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            tab_DettagliDataGridView.Columns.Add(colonna);
            // The column is added last, so its Index is the highest, but DisplayIndex 0 draws it
            // first. Code must compare against colonna.Index or the column name, not position 0.
            colonna.DisplayIndex = 0;

            // Visibility follows the same rule as the preview button, checked again whenever the
            // header or the selected type changes.
            tab_testaBindingSource.CurrentChanged += (a, b) => colonna.Visible = DocumentoFornitorePerAbbinamento();
            tipoDocComboBox.SelectedValueChanged += (a, b) => colonna.Visible = DocumentoFornitorePerAbbinamento();
            tab_DettagliDataGridView.CellFormatting += (sender, e) =>
            {
                // Header cells (RowIndex -1) and every other column are left to normal formatting.
                if (e.RowIndex < 0 || e.ColumnIndex != colonna.Index) return;
                Tab_Dettagli riga = tab_DettagliDataGridView.Rows[e.RowIndex].DataBoundItem as Tab_Dettagli;
                // A line with no CodArticolo, or a row with no bound Tab_Dettagli such as the
                // new-row placeholder, shows "Abbina ad articolo". A matched line shows "Cambia
                // articolo", and its tooltip gives the article id, for example "ID 42".
                e.Value = riga == null || !riga.CodArticolo.HasValue ? "Abbina ad articolo" : "Cambia articolo";
                // FormattingApplied tells the grid the value is final, so it does not try to
                // convert it further.
                e.FormattingApplied = true;
                tab_DettagliDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = riga == null || !riga.CodArticolo.HasValue ? "Seleziona un articolo; i dati della fattura restano invariati." : "Articolo associato: ID " + riga.CodArticolo.Value + ". La modifica si conferma salvando il documento.";
            };
            // CellContentClick fires for the button itself; the handler filters by column name,
            // since it runs for every cell in the grid.
            tab_DettagliDataGridView.CellContentClick += AbbinaArticoloDocumento;
        }

        private void AbbinaArticoloDocumento(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on headers, on other columns, or on documents whose type no longer qualifies
            // are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || tab_DettagliDataGridView.Columns[e.ColumnIndex].Name != "AbbinaArticolo" || !DocumentoFornitorePerAbbinamento()) return;
            Tab_Dettagli riga = tab_DettagliDataGridView.Rows[e.RowIndex].DataBoundItem as Tab_Dettagli;
            // The grid's new-row placeholder is skipped, so an article is matched only on an
            // existing line.
            if (riga == null || tab_DettagliDataGridView.Rows[e.RowIndex].IsNewRow) return;
            using (frmListaArticoli selector = new frmListaArticoli())
            {
                // The selector opens with the line's current article preselected; for an unmatched
                // line that value is null.
                selector.SelezionaPerAbbinamento(riga.CodArticolo);
                // Cancelling, or confirming without a choice, returns before anything is written,
                // so the line stays as it was.
                if (selector.ShowDialog(this) != DialogResult.OK || !selector.ArticoloSelezionato.HasValue) return;
                abbinamentoArticoloInCorso = true;
                try
                {
                    // Only CodArticolo and CodArt change on the line entity; they reach the
                    // database only when the document is saved.
                    riga.CodArticolo = selector.ArticoloSelezionato.Value;
                    riga.CodArt = selector.CodiceArticoloSelezionato;
                    // Repainting the row runs CellFormatting again, so the button text and tooltip
                    // switch to "Cambia articolo" at once.
                    tab_DettagliDataGridView.InvalidateRow(e.RowIndex);
                }
                finally { abbinamentoArticoloInCorso = false; }
            }
        }

        private List<int> arrayIDTabDettagli = new List<int>();
        private List<int> arrayIDRate = new List<int>();

        bool specialUpdate = false;
        private bool PubblicaAmministrazione = false;
        private IContainer components = null;
        private TextBox idFatturaTextBox;
        private TextBox txtUnivocoXML;
        private CheckBox ckeInsertdaPalm;
        private Button button4;
        private Button button5;
        private Button button6;
        private ToolStripButton toolStampa80;
        private ToolStripSeparator toolStripSeparator5;
    }
}
