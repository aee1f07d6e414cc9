namespace SyviVel
{
    partial class frmClienti
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClienti));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.VIES = new System.Windows.Forms.Button();
            this.txtPec = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.txtConsulente = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.txtFondo = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtMsettore = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.txtCAteco = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.txtNREA = new System.Windows.Forms.TextBox();
            this.cboNazione = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.ckePA = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.cboAgente = new System.Windows.Forms.ComboBox();
            this.tab_CadenzeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.v_Documenti = new SyviVel.DC.V_Documenti();
            this.label31 = new System.Windows.Forms.Label();
            this.txtCodFE = new System.Windows.Forms.TextBox();
            this.txtData = new System.Windows.Forms.TextBox();
            this.ckeBlocca = new System.Windows.Forms.CheckBox();
            this.ckeProblemi = new System.Windows.Forms.CheckBox();
            this.ckeCliente = new System.Windows.Forms.CheckBox();
            this.ckeFornitore = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtCommenti = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtDestinazione = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtImportoRicorsivo = new System.Windows.Forms.TextBox();
            this.cboRicorsivi = new System.Windows.Forms.ComboBox();
            this.cmbListini = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtSconto = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtBanca = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtIban = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtFido = new System.Windows.Forms.TextBox();
            this.cmbPagamenti = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TxtLocalS = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.TxtCapL = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TxtPRL = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.TxtIndirLeg = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtPiva = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtCF = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtWeb = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtMail = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtFax = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCell = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCap = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtProvincia = new System.Windows.Forms.TextBox();
            this.txtId = new System.Windows.Forms.TextBox();
            this.txtLocalita = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtIndirizzo = new System.Windows.Forms.TextBox();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRagione = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.button4 = new System.Windows.Forms.Button();
            this.lblSaldo = new System.Windows.Forms.Label();
            this.textPagato = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtTot = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtAnno = new System.Windows.Forms.TextBox();
            this.dgvInformation = new System.Windows.Forms.DataGridView();
            this.idFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipiFatture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nfattura = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImpRata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImportoPagato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label40 = new System.Windows.Forms.Label();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.btnClonaManut = new System.Windows.Forms.Button();
            this.dataGridLav = new System.Windows.Forms.DataGridView();
            this.Tipo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.TabMansioneBinSource = new System.Windows.Forms.BindingSource(this.components);
            this.IdCadenza = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Fabbricante = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Tab_MarcheBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.idLavorazione = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nCliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescrLavora = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NoteLavora = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataInizio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IndirizzoLav = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LocalitaLav = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Altro = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Contratto = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Stop = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.URLQRCODE = new System.Windows.Forms.DataGridViewButtonColumn();
            this.idAttestato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idclient = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataRilascio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idDip = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Attestato = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Durata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataScade = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nascondi = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Aggiornato = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Comunicato = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.NoteAtt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataCorsoDal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataCorsoAl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DurataCorso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LocalitaSede = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IndirizzoSede = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.cboClienti = new System.Windows.Forms.ComboBox();
            this.button5 = new System.Windows.Forms.Button();
            this.tab_CadenzeTableAdapter = new SyviVel.DC.V_DocumentiTableAdapters.Tab_CadenzeTableAdapter();
            this.tableAdapterManager = new SyviVel.DC.V_DocumentiTableAdapters.TableAdapterManager();
            this.tab_MarcheTableAdapter = new SyviVel.DC.V_DocumentiTableAdapters.Tab_MarcheTableAdapter();
            this.tab_MansioneTableAdapter = new SyviVel.DC.V_DocumentiTableAdapters.Tab_MansioneTableAdapter();
            this.doc_Scadenze_RiepilogoTableAdapter1 = new SyviVel.DC.V_DocumentiTableAdapters.Doc_Scadenze_RiepilogoTableAdapter();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.button8 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab_CadenzeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.v_Documenti)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabMansioneBinSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tab_MarcheBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(13, 35);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(873, 510);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.VIES);
            this.tabPage1.Controls.Add(this.txtPec);
            this.tabPage1.Controls.Add(this.label39);
            this.tabPage1.Controls.Add(this.label38);
            this.tabPage1.Controls.Add(this.txtConsulente);
            this.tabPage1.Controls.Add(this.label37);
            this.tabPage1.Controls.Add(this.txtFondo);
            this.tabPage1.Controls.Add(this.label36);
            this.tabPage1.Controls.Add(this.txtMsettore);
            this.tabPage1.Controls.Add(this.label35);
            this.tabPage1.Controls.Add(this.txtCAteco);
            this.tabPage1.Controls.Add(this.label34);
            this.tabPage1.Controls.Add(this.txtNREA);
            this.tabPage1.Controls.Add(this.cboNazione);
            this.tabPage1.Controls.Add(this.label33);
            this.tabPage1.Controls.Add(this.ckePA);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.label32);
            this.tabPage1.Controls.Add(this.cboAgente);
            this.tabPage1.Controls.Add(this.label31);
            this.tabPage1.Controls.Add(this.txtCodFE);
            this.tabPage1.Controls.Add(this.txtData);
            this.tabPage1.Controls.Add(this.ckeBlocca);
            this.tabPage1.Controls.Add(this.ckeProblemi);
            this.tabPage1.Controls.Add(this.ckeCliente);
            this.tabPage1.Controls.Add(this.ckeFornitore);
            this.tabPage1.Controls.Add(this.label25);
            this.tabPage1.Controls.Add(this.txtCommenti);
            this.tabPage1.Controls.Add(this.label24);
            this.tabPage1.Controls.Add(this.txtDestinazione);
            this.tabPage1.Controls.Add(this.label22);
            this.tabPage1.Controls.Add(this.label23);
            this.tabPage1.Controls.Add(this.txtImportoRicorsivo);
            this.tabPage1.Controls.Add(this.cboRicorsivi);
            this.tabPage1.Controls.Add(this.cmbListini);
            this.tabPage1.Controls.Add(this.label21);
            this.tabPage1.Controls.Add(this.txtSconto);
            this.tabPage1.Controls.Add(this.label19);
            this.tabPage1.Controls.Add(this.txtBanca);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.txtIban);
            this.tabPage1.Controls.Add(this.label18);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.txtFido);
            this.tabPage1.Controls.Add(this.cmbPagamenti);
            this.tabPage1.Controls.Add(this.label16);
            this.tabPage1.Controls.Add(this.TxtLocalS);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.TxtCapL);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.TxtPRL);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.TxtIndirLeg);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.txtPiva);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.txtCF);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.txtWeb);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.txtMail);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.txtFax);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.txtTel);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.txtCell);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.txtCap);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txtProvincia);
            this.tabPage1.Controls.Add(this.txtId);
            this.tabPage1.Controls.Add(this.txtLocalita);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.txtIndirizzo);
            this.tabPage1.Controls.Add(this.txtNome);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtRagione);
            this.tabPage1.Controls.Add(this.label28);
            this.tabPage1.Controls.Add(this.label29);
            this.tabPage1.Controls.Add(this.label30);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(865, 484);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Generale";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // VIES
            // 
            this.VIES.Location = new System.Drawing.Point(534, 248);
            this.VIES.Margin = new System.Windows.Forms.Padding(2);
            this.VIES.Name = "VIES";
            this.VIES.Size = new System.Drawing.Size(43, 23);
            this.VIES.TabIndex = 75;
            this.VIES.Text = "VIES";
            this.VIES.UseVisualStyleBackColor = true;
            this.VIES.Click += new System.EventHandler(this.button6_Click);
            // 
            // txtPec
            // 
            this.txtPec.Location = new System.Drawing.Point(522, 150);
            this.txtPec.Name = "txtPec";
            this.txtPec.Size = new System.Drawing.Size(333, 20);
            this.txtPec.TabIndex = 16;
            this.txtPec.Leave += new System.EventHandler(this.txtPec_Leave);
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(665, 128);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(34, 13);
            this.label39.TabIndex = 74;
            this.label39.Text = "www:";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(494, 205);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(63, 13);
            this.label38.TabIndex = 73;
            this.label38.Text = "Consulente:";
            // 
            // txtConsulente
            // 
            this.txtConsulente.Location = new System.Drawing.Point(582, 202);
            this.txtConsulente.Name = "txtConsulente";
            this.txtConsulente.Size = new System.Drawing.Size(273, 20);
            this.txtConsulente.TabIndex = 21;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(10, 205);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(40, 13);
            this.label37.TabIndex = 71;
            this.label37.Text = "Fondo:";
            // 
            // txtFondo
            // 
            this.txtFondo.Location = new System.Drawing.Point(129, 202);
            this.txtFondo.Name = "txtFondo";
            this.txtFondo.Size = new System.Drawing.Size(363, 20);
            this.txtFondo.TabIndex = 20;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(494, 179);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(77, 13);
            this.label36.TabIndex = 69;
            this.label36.Text = "Macro Settore:";
            // 
            // txtMsettore
            // 
            this.txtMsettore.Location = new System.Drawing.Point(582, 176);
            this.txtMsettore.Name = "txtMsettore";
            this.txtMsettore.Size = new System.Drawing.Size(273, 20);
            this.txtMsettore.TabIndex = 19;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(9, 179);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(74, 13);
            this.label35.TabIndex = 67;
            this.label35.Text = "Codice Ateco:";
            // 
            // txtCAteco
            // 
            this.txtCAteco.Location = new System.Drawing.Point(129, 176);
            this.txtCAteco.Name = "txtCAteco";
            this.txtCAteco.Size = new System.Drawing.Size(363, 20);
            this.txtCAteco.TabIndex = 18;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(244, 26);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(59, 13);
            this.label34.TabIndex = 65;
            this.label34.Text = "N. Cartella:";
            // 
            // txtNREA
            // 
            this.txtNREA.Location = new System.Drawing.Point(308, 24);
            this.txtNREA.Name = "txtNREA";
            this.txtNREA.Size = new System.Drawing.Size(100, 20);
            this.txtNREA.TabIndex = 2;
            // 
            // cboNazione
            // 
            this.cboNazione.FormattingEnabled = true;
            this.cboNazione.Location = new System.Drawing.Point(263, 274);
            this.cboNazione.Name = "cboNazione";
            this.cboNazione.Size = new System.Drawing.Size(145, 21);
            this.cboNazione.TabIndex = 25;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(214, 278);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(49, 13);
            this.label33.TabIndex = 63;
            this.label33.Text = "Nazione:";
            // 
            // ckePA
            // 
            this.ckePA.AutoSize = true;
            this.ckePA.Location = new System.Drawing.Point(425, 26);
            this.ckePA.Name = "ckePA";
            this.ckePA.Size = new System.Drawing.Size(40, 17);
            this.ckePA.TabIndex = 62;
            this.ckePA.Text = "PA";
            this.ckePA.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(493, 154);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 13);
            this.label8.TabIndex = 61;
            this.label8.Text = "Pec:";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label32.Location = new System.Drawing.Point(6, 222);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(799, 13);
            this.label32.TabIndex = 60;
            this.label32.Text = "____________________________________________________________________________________________________________________________________";
            // 
            // cboAgente
            // 
            this.cboAgente.DataSource = this.tab_CadenzeBindingSource;
            this.cboAgente.DisplayMember = "Descrizione";
            this.cboAgente.FormattingEnabled = true;
            this.cboAgente.Location = new System.Drawing.Point(129, 302);
            this.cboAgente.Name = "cboAgente";
            this.cboAgente.Size = new System.Drawing.Size(279, 21);
            this.cboAgente.TabIndex = 27;
            this.cboAgente.ValueMember = "IdCadenza";
            // 
            // tab_CadenzeBindingSource
            // 
            this.tab_CadenzeBindingSource.DataSource = this.v_Documenti;
            this.tab_CadenzeBindingSource.DataMember = "Tab_Cadenze";
            // 
            // v_Documenti
            // 
            this.v_Documenti.DataSetName = "V_Documenti";
            this.v_Documenti.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(9, 304);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(88, 13);
            this.label31.TabIndex = 58;
            this.label31.Text = "Agente/Tecnico:";
            // 
            // txtCodFE
            // 
            this.txtCodFE.Location = new System.Drawing.Point(129, 276);
            this.txtCodFE.Name = "txtCodFE";
            this.txtCodFE.Size = new System.Drawing.Size(78, 20);
            this.txtCodFE.TabIndex = 24;
            this.txtCodFE.Leave += new System.EventHandler(this.txtCodFE_Leave);
            // 
            // txtData
            // 
            this.txtData.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.txtData.Location = new System.Drawing.Point(760, 24);
            this.txtData.Name = "txtData";
            this.txtData.ReadOnly = true;
            this.txtData.Size = new System.Drawing.Size(95, 20);
            this.txtData.TabIndex = 52;
            // 
            // ckeBlocca
            // 
            this.ckeBlocca.AutoSize = true;
            this.ckeBlocca.Location = new System.Drawing.Point(696, 26);
            this.ckeBlocca.Name = "ckeBlocca";
            this.ckeBlocca.Size = new System.Drawing.Size(59, 17);
            this.ckeBlocca.TabIndex = 4;
            this.ckeBlocca.Text = "Blocca";
            this.ckeBlocca.UseVisualStyleBackColor = true;
            // 
            // ckeProblemi
            // 
            this.ckeProblemi.AutoSize = true;
            this.ckeProblemi.Location = new System.Drawing.Point(619, 26);
            this.ckeProblemi.Name = "ckeProblemi";
            this.ckeProblemi.Size = new System.Drawing.Size(66, 17);
            this.ckeProblemi.TabIndex = 3;
            this.ckeProblemi.Text = "Problemi";
            this.ckeProblemi.UseVisualStyleBackColor = true;
            // 
            // ckeCliente
            // 
            this.ckeCliente.AutoSize = true;
            this.ckeCliente.Location = new System.Drawing.Point(549, 26);
            this.ckeCliente.Name = "ckeCliente";
            this.ckeCliente.Size = new System.Drawing.Size(58, 17);
            this.ckeCliente.TabIndex = 2;
            this.ckeCliente.Text = "Cliente";
            this.ckeCliente.UseVisualStyleBackColor = true;
            // 
            // ckeFornitore
            // 
            this.ckeFornitore.AutoSize = true;
            this.ckeFornitore.Location = new System.Drawing.Point(470, 26);
            this.ckeFornitore.Name = "ckeFornitore";
            this.ckeFornitore.Size = new System.Drawing.Size(67, 17);
            this.ckeFornitore.TabIndex = 2;
            this.ckeFornitore.Text = "Fornitore";
            this.ckeFornitore.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(9, 408);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(56, 13);
            this.label25.TabIndex = 51;
            this.label25.Text = "Commenti:";
            // 
            // txtCommenti
            // 
            this.txtCommenti.Location = new System.Drawing.Point(129, 405);
            this.txtCommenti.Multiline = true;
            this.txtCommenti.Name = "txtCommenti";
            this.txtCommenti.Size = new System.Drawing.Size(726, 72);
            this.txtCommenti.TabIndex = 36;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(9, 382);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(103, 13);
            this.label24.TabIndex = 49;
            this.label24.Text = "Destinazione merce:";
            // 
            // txtDestinazione
            // 
            this.txtDestinazione.Location = new System.Drawing.Point(129, 379);
            this.txtDestinazione.Name = "txtDestinazione";
            this.txtDestinazione.Size = new System.Drawing.Size(726, 20);
            this.txtDestinazione.TabIndex = 35;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(166, 357);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(40, 13);
            this.label22.TabIndex = 48;
            this.label22.Text = "Listino:";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(385, 357);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(98, 13);
            this.label23.TabIndex = 47;
            this.label23.Text = "Tipo/Imp. ricorsivo:";
            // 
            // txtImportoRicorsivo
            // 
            this.txtImportoRicorsivo.Location = new System.Drawing.Point(662, 353);
            this.txtImportoRicorsivo.Name = "txtImportoRicorsivo";
            this.txtImportoRicorsivo.Size = new System.Drawing.Size(193, 20);
            this.txtImportoRicorsivo.TabIndex = 34;
            // 
            // cboRicorsivi
            // 
            this.cboRicorsivi.FormattingEnabled = true;
            this.cboRicorsivi.Location = new System.Drawing.Point(496, 353);
            this.cboRicorsivi.Name = "cboRicorsivi";
            this.cboRicorsivi.Size = new System.Drawing.Size(160, 21);
            this.cboRicorsivi.TabIndex = 33;
            // 
            // cmbListini
            // 
            this.cmbListini.FormattingEnabled = true;
            this.cmbListini.Location = new System.Drawing.Point(209, 353);
            this.cmbListini.Name = "cmbListini";
            this.cmbListini.Size = new System.Drawing.Size(170, 21);
            this.cmbListini.TabIndex = 32;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(9, 357);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(96, 13);
            this.label21.TabIndex = 42;
            this.label21.Text = "Sconto predefinito:";
            // 
            // txtSconto
            // 
            this.txtSconto.Location = new System.Drawing.Point(129, 354);
            this.txtSconto.Name = "txtSconto";
            this.txtSconto.Size = new System.Drawing.Size(30, 20);
            this.txtSconto.TabIndex = 31;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(415, 330);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(41, 13);
            this.label19.TabIndex = 40;
            this.label19.Text = "Istituto:";
            // 
            // txtBanca
            // 
            this.txtBanca.Location = new System.Drawing.Point(496, 327);
            this.txtBanca.Name = "txtBanca";
            this.txtBanca.Size = new System.Drawing.Size(359, 20);
            this.txtBanca.TabIndex = 30;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(9, 330);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(35, 13);
            this.label20.TabIndex = 39;
            this.label20.Text = "IBAN:";
            // 
            // txtIban
            // 
            this.txtIban.Location = new System.Drawing.Point(129, 328);
            this.txtIban.Name = "txtIban";
            this.txtIban.Size = new System.Drawing.Size(279, 20);
            this.txtIban.TabIndex = 29;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(415, 278);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(64, 13);
            this.label18.TabIndex = 36;
            this.label18.Text = "Pagamento:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(415, 304);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(52, 13);
            this.label17.TabIndex = 35;
            this.label17.Text = "Fido max:";
            // 
            // txtFido
            // 
            this.txtFido.Location = new System.Drawing.Point(496, 302);
            this.txtFido.Name = "txtFido";
            this.txtFido.Size = new System.Drawing.Size(359, 20);
            this.txtFido.TabIndex = 28;
            // 
            // cmbPagamenti
            // 
            this.cmbPagamenti.FormattingEnabled = true;
            this.cmbPagamenti.Location = new System.Drawing.Point(496, 274);
            this.cmbPagamenti.Name = "cmbPagamenti";
            this.cmbPagamenti.Size = new System.Drawing.Size(359, 21);
            this.cmbPagamenti.TabIndex = 26;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(243, 438);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(47, 13);
            this.label16.TabIndex = 33;
            this.label16.Text = "Località:";
            this.label16.Visible = false;
            // 
            // TxtLocalS
            // 
            this.TxtLocalS.Location = new System.Drawing.Point(298, 435);
            this.TxtLocalS.Name = "TxtLocalS";
            this.TxtLocalS.Size = new System.Drawing.Size(107, 20);
            this.TxtLocalS.TabIndex = 19;
            this.TxtLocalS.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(519, 438);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(31, 13);
            this.label13.TabIndex = 31;
            this.label13.Text = "CAP:";
            this.label13.Visible = false;
            // 
            // TxtCapL
            // 
            this.TxtCapL.Location = new System.Drawing.Point(560, 435);
            this.TxtCapL.Name = "TxtCapL";
            this.TxtCapL.Size = new System.Drawing.Size(71, 20);
            this.TxtCapL.TabIndex = 21;
            this.TxtCapL.Visible = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(413, 438);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(25, 13);
            this.label14.TabIndex = 29;
            this.label14.Text = "PR:";
            this.label14.Visible = false;
            // 
            // TxtPRL
            // 
            this.TxtPRL.Location = new System.Drawing.Point(444, 435);
            this.TxtPRL.Name = "TxtPRL";
            this.TxtPRL.Size = new System.Drawing.Size(54, 20);
            this.TxtPRL.TabIndex = 20;
            this.TxtPRL.Visible = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 438);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(105, 13);
            this.label15.TabIndex = 27;
            this.label15.Text = "Indirizzo sede legale:";
            this.label15.Visible = false;
            // 
            // TxtIndirLeg
            // 
            this.TxtIndirLeg.Location = new System.Drawing.Point(6, 423);
            this.TxtIndirLeg.Name = "TxtIndirLeg";
            this.TxtIndirLeg.Size = new System.Drawing.Size(112, 20);
            this.TxtIndirLeg.TabIndex = 18;
            this.TxtIndirLeg.Visible = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(494, 253);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(37, 13);
            this.label11.TabIndex = 25;
            this.label11.Text = "P.IVA:";
            // 
            // txtPiva
            // 
            this.txtPiva.Location = new System.Drawing.Point(582, 250);
            this.txtPiva.Name = "txtPiva";
            this.txtPiva.Size = new System.Drawing.Size(273, 20);
            this.txtPiva.TabIndex = 23;
            this.txtPiva.Leave += new System.EventHandler(this.txtPiva_Leave);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 253);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(76, 13);
            this.label12.TabIndex = 23;
            this.label12.Text = "Codice fiscale:";
            // 
            // txtCF
            // 
            this.txtCF.Location = new System.Drawing.Point(129, 250);
            this.txtCF.Name = "txtCF";
            this.txtCF.Size = new System.Drawing.Size(363, 20);
            this.txtCF.TabIndex = 22;
            this.txtCF.Leave += new System.EventHandler(this.txtCF_Leave);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 26);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "Codice identificativo:";
            // 
            // txtWeb
            // 
            this.txtWeb.Location = new System.Drawing.Point(707, 125);
            this.txtWeb.Name = "txtWeb";
            this.txtWeb.Size = new System.Drawing.Size(148, 20);
            this.txtWeb.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 154);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(39, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "E-Mail:";
            // 
            // txtMail
            // 
            this.txtMail.Location = new System.Drawing.Point(129, 150);
            this.txtMail.Name = "txtMail";
            this.txtMail.Size = new System.Drawing.Size(363, 20);
            this.txtMail.TabIndex = 15;
            this.txtMail.Leave += new System.EventHandler(this.txtMail_Leave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(494, 128);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(27, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Fax:";
            // 
            // txtFax
            // 
            this.txtFax.Location = new System.Drawing.Point(522, 125);
            this.txtFax.Name = "txtFax";
            this.txtFax.Size = new System.Drawing.Size(135, 20);
            this.txtFax.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 128);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(52, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Telefono:";
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(129, 125);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(363, 20);
            this.txtTel.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(494, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(27, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Cell:";
            // 
            // txtCell
            // 
            this.txtCell.Location = new System.Drawing.Point(522, 99);
            this.txtCell.Name = "txtCell";
            this.txtCell.Size = new System.Drawing.Size(333, 20);
            this.txtCell.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(305, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "CAP:";
            // 
            // txtCap
            // 
            this.txtCap.Location = new System.Drawing.Point(345, 99);
            this.txtCap.Name = "txtCap";
            this.txtCap.Size = new System.Drawing.Size(148, 20);
            this.txtCap.TabIndex = 10;
            this.txtCap.Leave += new System.EventHandler(this.txtCap_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Provincia:";
            // 
            // txtProvincia
            // 
            this.txtProvincia.Location = new System.Drawing.Point(129, 99);
            this.txtProvincia.Name = "txtProvincia";
            this.txtProvincia.Size = new System.Drawing.Size(170, 20);
            this.txtProvincia.TabIndex = 9;
            this.txtProvincia.Leave += new System.EventHandler(this.txtProvincia_Leave);
            // 
            // txtId
            // 
            this.txtId.Location = new System.Drawing.Point(129, 24);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(109, 20);
            this.txtId.TabIndex = 1;
            this.txtId.Leave += new System.EventHandler(this.txtId_Leave);
            // 
            // txtLocalita
            // 
            this.txtLocalita.Location = new System.Drawing.Point(522, 75);
            this.txtLocalita.Name = "txtLocalita";
            this.txtLocalita.Size = new System.Drawing.Size(333, 20);
            this.txtLocalita.TabIndex = 8;
            this.txtLocalita.Leave += new System.EventHandler(this.txtLocalita_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Indirizzo/Località:";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtIndirizzo
            // 
            this.txtIndirizzo.Location = new System.Drawing.Point(129, 75);
            this.txtIndirizzo.Name = "txtIndirizzo";
            this.txtIndirizzo.Size = new System.Drawing.Size(363, 20);
            this.txtIndirizzo.TabIndex = 7;
            this.txtIndirizzo.Leave += new System.EventHandler(this.txtIndirizzo_Leave);
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(522, 50);
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(333, 20);
            this.txtNome.TabIndex = 6;
            this.txtNome.Leave += new System.EventHandler(this.txtNome_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Ragione cog/nome:";
            // 
            // txtRagione
            // 
            this.txtRagione.Location = new System.Drawing.Point(129, 50);
            this.txtRagione.Name = "txtRagione";
            this.txtRagione.Size = new System.Drawing.Size(363, 20);
            this.txtRagione.TabIndex = 5;
            this.txtRagione.Leave += new System.EventHandler(this.txtRagione_Leave);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(9, 278);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(102, 13);
            this.label28.TabIndex = 55;
            this.label28.Text = "Codice Univoco FE:";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(503, 52);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(12, 13);
            this.label29.TabIndex = 56;
            this.label29.Text = "/";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(503, 78);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(12, 13);
            this.label30.TabIndex = 57;
            this.label30.Text = "/";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.button4);
            this.tabPage2.Controls.Add(this.lblSaldo);
            this.tabPage2.Controls.Add(this.textPagato);
            this.tabPage2.Controls.Add(this.label27);
            this.tabPage2.Controls.Add(this.txtTot);
            this.tabPage2.Controls.Add(this.label26);
            this.tabPage2.Controls.Add(this.txtAnno);
            this.tabPage2.Controls.Add(this.dgvInformation);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(865, 484);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Estratto conto";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(6, 457);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(71, 22);
            this.button4.TabIndex = 12;
            this.button4.Text = "Excel";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Visible = false;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // lblSaldo
            // 
            this.lblSaldo.AutoSize = true;
            this.lblSaldo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSaldo.ForeColor = System.Drawing.Color.Red;
            this.lblSaldo.Location = new System.Drawing.Point(463, 462);
            this.lblSaldo.Name = "lblSaldo";
            this.lblSaldo.Size = new System.Drawing.Size(14, 13);
            this.lblSaldo.TabIndex = 11;
            this.lblSaldo.Text = "0";
            // 
            // textPagato
            // 
            this.textPagato.Location = new System.Drawing.Point(674, 459);
            this.textPagato.Name = "textPagato";
            this.textPagato.Size = new System.Drawing.Size(112, 20);
            this.textPagato.TabIndex = 10;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(364, 460);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(87, 16);
            this.label27.TabIndex = 9;
            this.label27.Text = "Totale saldo:";
            // 
            // txtTot
            // 
            this.txtTot.Location = new System.Drawing.Point(570, 459);
            this.txtTot.Name = "txtTot";
            this.txtTot.Size = new System.Drawing.Size(104, 20);
            this.txtTot.TabIndex = 8;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(9, 14);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(35, 13);
            this.label26.TabIndex = 6;
            this.label26.Text = "Anno:";
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(52, 12);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(65, 20);
            this.txtAnno.TabIndex = 7;
            this.txtAnno.Leave += new System.EventHandler(this.txtAnno_Leave);
            // 
            // dgvInformation
            // 
            this.dgvInformation.AllowUserToAddRows = false;
            this.dgvInformation.AllowUserToDeleteRows = false;
            this.dgvInformation.AllowUserToOrderColumns = true;
            this.dgvInformation.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvInformation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInformation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idFattura,
            this.TipiFatture,
            this.nfattura,
            this.Nome,
            this.DataFattura,
            this.ImpRata,
            this.ImportoPagato});
            this.dgvInformation.Location = new System.Drawing.Point(6, 38);
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.ReadOnly = true;
            this.dgvInformation.Size = new System.Drawing.Size(851, 414);
            this.dgvInformation.TabIndex = 2;
            this.dgvInformation.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellContentClick);
            this.dgvInformation.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellContentDoubleClick);
            this.dgvInformation.CellToolTipTextNeeded += new System.Windows.Forms.DataGridViewCellToolTipTextNeededEventHandler(this.dgvInformation_CellToolTipTextNeeded);
            // 
            // idFattura
            // 
            this.idFattura.DataPropertyName = "idFattura";
            this.idFattura.HeaderText = "idFattura";
            this.idFattura.Name = "idFattura";
            this.idFattura.ReadOnly = true;
            this.idFattura.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.idFattura.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.idFattura.Visible = false;
            this.idFattura.Width = 10;
            // 
            // TipiFatture
            // 
            this.TipiFatture.DataPropertyName = "TipiFatture";
            this.TipiFatture.HeaderText = "Tipo documento";
            this.TipiFatture.Name = "TipiFatture";
            this.TipiFatture.ReadOnly = true;
            this.TipiFatture.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.TipiFatture.Width = 185;
            // 
            // nfattura
            // 
            this.nfattura.DataPropertyName = "nfattura";
            this.nfattura.HeaderText = "Numero Documento";
            this.nfattura.Name = "nfattura";
            this.nfattura.ReadOnly = true;
            this.nfattura.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.nfattura.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.nfattura.Width = 120;
            // 
            // Nome
            // 
            this.Nome.DataPropertyName = "Nome";
            this.Nome.HeaderText = "Pagamento";
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            this.Nome.Width = 120;
            // 
            // DataFattura
            // 
            this.DataFattura.DataPropertyName = "DataFattura";
            this.DataFattura.HeaderText = "Data Documento";
            this.DataFattura.Name = "DataFattura";
            this.DataFattura.ReadOnly = true;
            this.DataFattura.Width = 80;
            // 
            // ImpRata
            // 
            this.ImpRata.DataPropertyName = "ImpRata";
            dataGridViewCellStyle1.Format = "C2";
            dataGridViewCellStyle1.NullValue = null;
            this.ImpRata.DefaultCellStyle = dataGridViewCellStyle1;
            this.ImpRata.HeaderText = "Importo";
            this.ImpRata.Name = "ImpRata";
            this.ImpRata.ReadOnly = true;
            this.ImpRata.Width = 90;
            // 
            // ImportoPagato
            // 
            this.ImportoPagato.DataPropertyName = "ImportoPagato";
            dataGridViewCellStyle2.Format = "C2";
            dataGridViewCellStyle2.NullValue = null;
            this.ImportoPagato.DefaultCellStyle = dataGridViewCellStyle2;
            this.ImportoPagato.HeaderText = "Pagato";
            this.ImportoPagato.Name = "ImportoPagato";
            this.ImportoPagato.ReadOnly = true;
            this.ImportoPagato.Width = 90;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label40);
            this.tabPage3.Controls.Add(this.button7);
            this.tabPage3.Controls.Add(this.button6);
            this.tabPage3.Controls.Add(this.btnClonaManut);
            this.tabPage3.Controls.Add(this.dataGridLav);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(865, 484);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Lavorazioni/Visite";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label40.ForeColor = System.Drawing.Color.Red;
            this.label40.Location = new System.Drawing.Point(144, 459);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(436, 13);
            this.label40.TabIndex = 39;
            this.label40.Text = "ATTENZIONE: INSERIRE LA \"DATA\" INIZIALE PER CALCOLO SCADENZA";
            this.label40.Visible = false;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(618, 453);
            this.button7.Margin = new System.Windows.Forms.Padding(2);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(132, 24);
            this.button7.TabIndex = 8;
            this.button7.Text = "Navigate QRCODE";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(754, 453);
            this.button6.Margin = new System.Windows.Forms.Padding(2);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(103, 24);
            this.button6.TabIndex = 7;
            this.button6.Text = "Edit QRCODE";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click_1);
            // 
            // btnClonaManut
            // 
            this.btnClonaManut.Location = new System.Drawing.Point(6, 453);
            this.btnClonaManut.Name = "btnClonaManut";
            this.btnClonaManut.Size = new System.Drawing.Size(102, 24);
            this.btnClonaManut.TabIndex = 6;
            this.btnClonaManut.Text = "Clona";
            this.btnClonaManut.UseVisualStyleBackColor = true;
            this.btnClonaManut.Click += new System.EventHandler(this.btnClonaManut_Click);
            // 
            // dataGridLav
            // 
            this.dataGridLav.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridLav.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Tipo,
            this.IdCadenza,
            this.Fabbricante,
            this.idLavorazione,
            this.nCliente,
            this.DescrLavora,
            this.NoteLavora,
            this.DataInizio,
            this.IndirizzoLav,
            this.LocalitaLav,
            this.PR,
            this.CAP,
            this.Altro,
            this.Contratto,
            this.Stop,
            this.URLQRCODE});
            this.dataGridLav.Location = new System.Drawing.Point(6, 6);
            this.dataGridLav.Name = "dataGridLav";
            this.dataGridLav.Size = new System.Drawing.Size(851, 441);
            this.dataGridLav.TabIndex = 0;
            this.dataGridLav.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridLav_CellClick);
            // 
            // Tipo
            // 
            this.Tipo.DataPropertyName = "IdMansione";
            this.Tipo.DataSource = this.TabMansioneBinSource;
            this.Tipo.DisplayMember = "DescrMansione";
            this.Tipo.HeaderText = "Tipo";
            this.Tipo.Name = "Tipo";
            this.Tipo.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Tipo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Tipo.ValueMember = "IdMansione";
            this.Tipo.Width = 80;
            // 
            // TabMansioneBinSource
            // 
            this.TabMansioneBinSource.DataSource = this.v_Documenti;
            this.TabMansioneBinSource.DataMember = "Tab_Mansione";
            // 
            // IdCadenza
            // 
            this.IdCadenza.DataPropertyName = "IdCadenza";
            this.IdCadenza.DataSource = this.tab_CadenzeBindingSource;
            this.IdCadenza.DisplayMember = "Descrizione";
            this.IdCadenza.HeaderText = "Cadenza";
            this.IdCadenza.Name = "IdCadenza";
            this.IdCadenza.ValueMember = "IdCadenza";
            this.IdCadenza.Width = 60;
            // 
            // Fabbricante
            // 
            this.Fabbricante.DataPropertyName = "IdMarca";
            this.Fabbricante.DataSource = this.Tab_MarcheBindingSource;
            this.Fabbricante.DisplayMember = "NomeMarca";
            this.Fabbricante.HeaderText = "Fabbricante";
            this.Fabbricante.Name = "Fabbricante";
            this.Fabbricante.ValueMember = "IdMarca";
            this.Fabbricante.Width = 60;
            // 
            // Tab_MarcheBindingSource
            // 
            this.Tab_MarcheBindingSource.DataSource = this.v_Documenti;
            this.Tab_MarcheBindingSource.DataMember = "Tab_Marche";
            // 
            // idLavorazione
            // 
            this.idLavorazione.DataPropertyName = "idLavorazione";
            this.idLavorazione.HeaderText = "idLavorazione";
            this.idLavorazione.Name = "idLavorazione";
            this.idLavorazione.Visible = false;
            // 
            // nCliente
            // 
            this.nCliente.DataPropertyName = "IdCliente";
            this.nCliente.HeaderText = "IdCliente";
            this.nCliente.Name = "nCliente";
            this.nCliente.Visible = false;
            // 
            // DescrLavora
            // 
            this.DescrLavora.DataPropertyName = "DescrLavora";
            this.DescrLavora.HeaderText = "Modello";
            this.DescrLavora.Name = "DescrLavora";
            this.DescrLavora.Width = 65;
            // 
            // NoteLavora
            // 
            this.NoteLavora.DataPropertyName = "NoteLavora";
            this.NoteLavora.HeaderText = "Matricola";
            this.NoteLavora.Name = "NoteLavora";
            this.NoteLavora.Width = 65;
            // 
            // DataInizio
            // 
            this.DataInizio.DataPropertyName = "DataInizio";
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Red;
            dataGridViewCellStyle3.NullValue = null;
            this.DataInizio.DefaultCellStyle = dataGridViewCellStyle3;
            this.DataInizio.HeaderText = "Data";
            this.DataInizio.Name = "DataInizio";
            this.DataInizio.ToolTipText = "ATTENZIONE: Inserire la data di inizio conteggio";
            this.DataInizio.Width = 75;
            // 
            // IndirizzoLav
            // 
            this.IndirizzoLav.DataPropertyName = "IndirizzoLav";
            this.IndirizzoLav.HeaderText = "Indirizzo";
            this.IndirizzoLav.Name = "IndirizzoLav";
            this.IndirizzoLav.Width = 85;
            // 
            // LocalitaLav
            // 
            this.LocalitaLav.DataPropertyName = "LocalitaLav";
            this.LocalitaLav.HeaderText = "Località";
            this.LocalitaLav.Name = "LocalitaLav";
            this.LocalitaLav.Width = 85;
            // 
            // PR
            // 
            this.PR.DataPropertyName = "PRLav";
            this.PR.HeaderText = "PR";
            this.PR.Name = "PR";
            this.PR.Width = 50;
            // 
            // CAP
            // 
            this.CAP.DataPropertyName = "CAPLav";
            this.CAP.HeaderText = "CAP";
            this.CAP.Name = "CAP";
            this.CAP.Width = 65;
            // 
            // Altro
            // 
            this.Altro.DataPropertyName = "Altro";
            this.Altro.HeaderText = "Altro";
            this.Altro.Name = "Altro";
            this.Altro.Width = 50;
            // 
            // Contratto
            // 
            this.Contratto.DataPropertyName = "ConContratto";
            this.Contratto.HeaderText = "Contratto";
            this.Contratto.Name = "Contratto";
            this.Contratto.Width = 40;
            // 
            // Stop
            // 
            this.Stop.DataPropertyName = "Stop";
            this.Stop.HeaderText = "Stop";
            this.Stop.Name = "Stop";
            this.Stop.Width = 30;
            // 
            // URLQRCODE
            // 
            this.URLQRCODE.DataPropertyName = "URLQRCODE";
            this.URLQRCODE.HeaderText = "URL(QR Code)";
            this.URLQRCODE.Name = "URLQRCODE";
            this.URLQRCODE.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.URLQRCODE.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.URLQRCODE.Width = 200;
            // 
            // idAttestato
            // 
            this.idAttestato.Name = "idAttestato";
            // 
            // idclient
            // 
            this.idclient.Name = "idclient";
            // 
            // DataRilascio
            // 
            this.DataRilascio.Name = "DataRilascio";
            // 
            // idDip
            // 
            this.idDip.Name = "idDip";
            // 
            // Attestato
            // 
            this.Attestato.Name = "Attestato";
            // 
            // Durata
            // 
            this.Durata.Name = "Durata";
            // 
            // DataScade
            // 
            this.DataScade.Name = "DataScade";
            // 
            // Nascondi
            // 
            this.Nascondi.Name = "Nascondi";
            // 
            // Aggiornato
            // 
            this.Aggiornato.Name = "Aggiornato";
            // 
            // Comunicato
            // 
            this.Comunicato.Name = "Comunicato";
            // 
            // NoteAtt
            // 
            this.NoteAtt.Name = "NoteAtt";
            // 
            // DataCorsoDal
            // 
            this.DataCorsoDal.Name = "DataCorsoDal";
            // 
            // DataCorsoAl
            // 
            this.DataCorsoAl.Name = "DataCorsoAl";
            // 
            // DurataCorso
            // 
            this.DurataCorso.Name = "DurataCorso";
            // 
            // LocalitaSede
            // 
            this.LocalitaSede.Name = "LocalitaSede";
            // 
            // IndirizzoSede
            // 
            this.IndirizzoSede.Name = "IndirizzoSede";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(732, 551);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(71, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(810, 551);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(71, 24);
            this.button2.TabIndex = 37;
            this.button2.Text = "Registra";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(17, 551);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(71, 24);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.Text = "Nuovo";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(95, 551);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(71, 24);
            this.button3.TabIndex = 4;
            this.button3.Text = "Elimina";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // cboClienti
            // 
            this.cboClienti.FormattingEnabled = true;
            this.cboClienti.Location = new System.Drawing.Point(15, 9);
            this.cboClienti.Name = "cboClienti";
            this.cboClienti.Size = new System.Drawing.Size(866, 21);
            this.cboClienti.TabIndex = 0;
            this.cboClienti.SelectedIndexChanged += new System.EventHandler(this.cboClienti_SelectedIndexChanged);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(173, 551);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(71, 24);
            this.button5.TabIndex = 5;
            this.button5.Text = "Stampa";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // tab_CadenzeTableAdapter
            // 
            this.tab_CadenzeTableAdapter.ClearBeforeFill = true;
            // 
            // tableAdapterManager
            // 
            this.tableAdapterManager.AziendaTableAdapter = null;
            this.tableAdapterManager.BackupDataSetBeforeUpdate = false;
            this.tableAdapterManager.Tab_ArticoliTableAdapter = null;
            this.tableAdapterManager.Tab_CadenzeTableAdapter = this.tab_CadenzeTableAdapter;
            this.tableAdapterManager.Tab_MansioneTableAdapter = null;
            this.tableAdapterManager.Tab_MarcheTableAdapter = null;
            this.tableAdapterManager.UpdateOrder = SyviVel.DC.V_DocumentiTableAdapters.TableAdapterManager.UpdateOrderOption.InsertUpdateDelete;
            // 
            // tab_MarcheTableAdapter
            // 
            this.tab_MarcheTableAdapter.ClearBeforeFill = true;
            // 
            // tab_MansioneTableAdapter
            // 
            this.tab_MansioneTableAdapter.ClearBeforeFill = true;
            // 
            // doc_Scadenze_RiepilogoTableAdapter1
            // 
            this.doc_Scadenze_RiepilogoTableAdapter1.ClearBeforeFill = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // button8
            // 
            this.button8.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.button8.Location = new System.Drawing.Point(287, 551);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(135, 24);
            this.button8.TabIndex = 38;
            this.button8.Text = "Nuovo Documento";
            this.button8.UseVisualStyleBackColor = false;
            this.button8.Visible = false;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // frmClienti
            // 
            this.AcceptButton = this.button2;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(890, 590);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.cboClienti);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmClienti";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Clienti/Fornitori";
            this.Load += new System.EventHandler(this.frmClienti_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmClienti_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tab_CadenzeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.v_Documenti)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabMansioneBinSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Tab_MarcheBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtLocalita;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtIndirizzo;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRagione;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCell;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtCap;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtProvincia;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtFax;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtTel;
        private System.Windows.Forms.TextBox txtWeb;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtMail;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtPiva;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtCF;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox TxtLocalS;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox TxtCapL;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox TxtPRL;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox TxtIndirLeg;
        private System.Windows.Forms.ComboBox cmbPagamenti;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtBanca;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtIban;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtFido;
        private System.Windows.Forms.ComboBox cmbListini;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtSconto;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtImportoRicorsivo;
        private System.Windows.Forms.ComboBox cboRicorsivi;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtCommenti;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtDestinazione;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.CheckBox ckeBlocca;
        private System.Windows.Forms.CheckBox ckeProblemi;
        private System.Windows.Forms.CheckBox ckeCliente;
        private System.Windows.Forms.CheckBox ckeFornitore;
        private System.Windows.Forms.ComboBox cboClienti;
        private System.Windows.Forms.DataGridView dgvInformation;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtAnno;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtTot;
        private System.Windows.Forms.TextBox textPagato;
        private System.Windows.Forms.Label lblSaldo;
        private System.Windows.Forms.TextBox txtPec;
        private System.Windows.Forms.TextBox txtData;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox txtCodFE;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cboAgente;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox ckePA;
        private System.Windows.Forms.ComboBox cboNazione;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox txtNREA;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtMsettore;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtCAteco;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox txtConsulente;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox txtFondo;
        private System.Windows.Forms.TabPage tabPage3;
        private SyviVel.DC.V_Documenti v_Documenti;
        private System.Windows.Forms.DataGridViewTextBoxColumn idAttestato;
        private System.Windows.Forms.DataGridViewTextBoxColumn idclient;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataRilascio;
        private System.Windows.Forms.DataGridViewComboBoxColumn idDip;
        private System.Windows.Forms.DataGridViewComboBoxColumn Attestato;
        private System.Windows.Forms.DataGridViewTextBoxColumn Durata;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataScade;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Nascondi;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Aggiornato;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Comunicato;
        private System.Windows.Forms.DataGridViewTextBoxColumn NoteAtt;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataCorsoDal;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataCorsoAl;
        private System.Windows.Forms.DataGridViewTextBoxColumn DurataCorso;
        private System.Windows.Forms.DataGridViewTextBoxColumn LocalitaSede;
        private System.Windows.Forms.DataGridViewTextBoxColumn IndirizzoSede;
        private System.Windows.Forms.BindingSource tab_CadenzeBindingSource;
        private SyviVel.DC.V_DocumentiTableAdapters.Tab_CadenzeTableAdapter tab_CadenzeTableAdapter;
        private SyviVel.DC.V_DocumentiTableAdapters.TableAdapterManager tableAdapterManager;
        private System.Windows.Forms.DataGridView dataGridLav;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.DataGridViewTextBoxColumn idFattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipiFatture;
        private System.Windows.Forms.DataGridViewLinkColumn nfattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nome;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataFattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn ImpRata;
        private System.Windows.Forms.DataGridViewTextBoxColumn ImportoPagato;
        private System.Windows.Forms.BindingSource Tab_MarcheBindingSource;
        private SyviVel.DC.V_DocumentiTableAdapters.Tab_MarcheTableAdapter tab_MarcheTableAdapter;
        private System.Windows.Forms.BindingSource TabMansioneBinSource;
        private SyviVel.DC.V_DocumentiTableAdapters.Tab_MansioneTableAdapter tab_MansioneTableAdapter;
        private SyviVel.DC.V_DocumentiTableAdapters.Doc_Scadenze_RiepilogoTableAdapter doc_Scadenze_RiepilogoTableAdapter1;
        private System.Windows.Forms.Button btnClonaManut;
        private System.Windows.Forms.Button VIES;
        private System.Windows.Forms.DataGridViewComboBoxColumn Tipo;
        private System.Windows.Forms.DataGridViewComboBoxColumn IdCadenza;
        private System.Windows.Forms.DataGridViewComboBoxColumn Fabbricante;
        private System.Windows.Forms.DataGridViewTextBoxColumn idLavorazione;
        private System.Windows.Forms.DataGridViewTextBoxColumn nCliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescrLavora;
        private System.Windows.Forms.DataGridViewTextBoxColumn NoteLavora;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataInizio;
        private System.Windows.Forms.DataGridViewTextBoxColumn IndirizzoLav;
        private System.Windows.Forms.DataGridViewTextBoxColumn LocalitaLav;
        private System.Windows.Forms.DataGridViewTextBoxColumn PR;
        private System.Windows.Forms.DataGridViewTextBoxColumn CAP;
        private System.Windows.Forms.DataGridViewTextBoxColumn Altro;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Contratto;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Stop;
        private System.Windows.Forms.DataGridViewButtonColumn URLQRCODE;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Button button8;
    }
}
