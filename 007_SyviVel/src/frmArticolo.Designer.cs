namespace SyviVel
{
    public partial class frmArticolo
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmArticolo));
            this.cboArticoli = new System.Windows.Forms.ComboBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.button6 = new System.Windows.Forms.Button();
            this.label28 = new System.Windows.Forms.Label();
            this.txtRiordino = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtImmagine = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnScorpora3 = new System.Windows.Forms.Button();
            this.btnScorpora2 = new System.Windows.Forms.Button();
            this.txtIvatoC = new System.Windows.Forms.TextBox();
            this.txtIvatoB = new System.Windows.Forms.TextBox();
            this.txtIvatoA = new System.Windows.Forms.TextBox();
            this.btnScorpora1 = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.txtDurata = new System.Windows.Forms.TextBox();
            this.ckeRitenuta = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtRicaC = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtRicaB = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtRicaA = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtCodForn = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtListinoC = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtListinoB = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtListinoA = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtPrezzoForn = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cboFornitore = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtSostitutivo = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtAggiuntiva = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cboAspetto = new System.Windows.Forms.ComboBox();
            this.cboIVA = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboUnita = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cboMarca = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSottoCat = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbCategorie = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBarcode3 = new System.Windows.Forms.TextBox();
            this.txtBarcode2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBarcode1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCod = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.txtData = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtId = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dtgForniture = new System.Windows.Forms.DataGridView();
            this.IdFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdTab_Cliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Documento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nfattura = new System.Windows.Forms.DataGridViewLinkColumn();
            this.DataFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ragione = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Quantita = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Unitario = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Importo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sconto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sconto1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sconto2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dtgMovimenti = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewLinkColumn1 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewLinkColumn2 = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.button3 = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.button5 = new System.Windows.Forms.Button();
            this.btnMatricole = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgForniture)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgMovimenti)).BeginInit();
            this.SuspendLayout();
            // 
            // cboArticoli
            // 
            this.cboArticoli.FormattingEnabled = true;
            this.cboArticoli.Location = new System.Drawing.Point(13, 12);
            this.cboArticoli.Name = "cboArticoli";
            this.cboArticoli.Size = new System.Drawing.Size(644, 21);
            this.cboArticoli.TabIndex = 1;
            this.cboArticoli.SelectionChangeCommitted += new System.EventHandler(this.cboArticoli_SelectionChangeCommitted);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(13, 38);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(644, 457);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.button6);
            this.tabPage1.Controls.Add(this.label28);
            this.tabPage1.Controls.Add(this.txtRiordino);
            this.tabPage1.Controls.Add(this.label27);
            this.tabPage1.Controls.Add(this.txtImmagine);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.txtSostitutivo);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.txtAggiuntiva);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.cboAspetto);
            this.tabPage1.Controls.Add(this.cboIVA);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.cboUnita);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cboMarca);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.cmbSottoCat);
            this.tabPage1.Controls.Add(this.label18);
            this.tabPage1.Controls.Add(this.cmbCategorie);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.txtBarcode3);
            this.tabPage1.Controls.Add(this.txtBarcode2);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txtBarcode1);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.txtCod);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtNome);
            this.tabPage1.Controls.Add(this.txtData);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.txtId);
            this.tabPage1.Controls.Add(this.label32);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(636, 431);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Generale";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(586, 209);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(40, 24);
            this.button6.TabIndex = 16;
            this.button6.Text = ".img";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(529, 188);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(49, 13);
            this.label28.TabIndex = 89;
            this.label28.Text = "Riordino:";
            // 
            // txtRiordino
            // 
            this.txtRiordino.Location = new System.Drawing.Point(587, 185);
            this.txtRiordino.Name = "txtRiordino";
            this.txtRiordino.Size = new System.Drawing.Size(40, 20);
            this.txtRiordino.TabIndex = 14;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(310, 214);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(144, 13);
            this.label27.TabIndex = 87;
            this.label27.Text = "Immagine(Cartella Immagine):";
            // 
            // txtImmagine
            // 
            this.txtImmagine.Location = new System.Drawing.Point(469, 212);
            this.txtImmagine.Name = "txtImmagine";
            this.txtImmagine.Size = new System.Drawing.Size(113, 20);
            this.txtImmagine.TabIndex = 15;
            this.txtImmagine.Tag = "Inserire il nome immagine in Cartella \\Immagine";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnScorpora3);
            this.groupBox1.Controls.Add(this.btnScorpora2);
            this.groupBox1.Controls.Add(this.txtIvatoC);
            this.groupBox1.Controls.Add(this.txtIvatoB);
            this.groupBox1.Controls.Add(this.txtIvatoA);
            this.groupBox1.Controls.Add(this.btnScorpora1);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.txtDurata);
            this.groupBox1.Controls.Add(this.ckeRitenuta);
            this.groupBox1.Controls.Add(this.label23);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.txtRicaC);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.txtRicaB);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.txtRicaA);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.txtCodForn);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.txtListinoC);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.txtListinoB);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtListinoA);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.txtPrezzoForn);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.cboFornitore);
            this.groupBox1.Location = new System.Drawing.Point(6, 246);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(621, 168);
            this.groupBox1.TabIndex = 85;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "VALORI PREDEFINITI";
            // 
            // btnScorpora3
            // 
            this.btnScorpora3.Location = new System.Drawing.Point(402, 141);
            this.btnScorpora3.Name = "btnScorpora3";
            this.btnScorpora3.Size = new System.Drawing.Size(36, 18);
            this.btnScorpora3.TabIndex = 93;
            this.btnScorpora3.Text = "IVA";
            this.btnScorpora3.UseVisualStyleBackColor = true;
            this.btnScorpora3.Click += new System.EventHandler(this.btnScorpora3_Click);
            // 
            // btnScorpora2
            // 
            this.btnScorpora2.Location = new System.Drawing.Point(402, 115);
            this.btnScorpora2.Name = "btnScorpora2";
            this.btnScorpora2.Size = new System.Drawing.Size(36, 18);
            this.btnScorpora2.TabIndex = 92;
            this.btnScorpora2.Text = "IVA";
            this.btnScorpora2.UseVisualStyleBackColor = true;
            this.btnScorpora2.Click += new System.EventHandler(this.btnScorpora2_Click);
            // 
            // txtIvatoC
            // 
            this.txtIvatoC.BackColor = System.Drawing.Color.Khaki;
            this.txtIvatoC.Enabled = false;
            this.txtIvatoC.Location = new System.Drawing.Point(486, 141);
            this.txtIvatoC.Name = "txtIvatoC";
            this.txtIvatoC.Size = new System.Drawing.Size(128, 20);
            this.txtIvatoC.TabIndex = 87;
            // 
            // txtIvatoB
            // 
            this.txtIvatoB.BackColor = System.Drawing.Color.Khaki;
            this.txtIvatoB.Enabled = false;
            this.txtIvatoB.Location = new System.Drawing.Point(486, 115);
            this.txtIvatoB.Name = "txtIvatoB";
            this.txtIvatoB.Size = new System.Drawing.Size(128, 20);
            this.txtIvatoB.TabIndex = 85;
            // 
            // txtIvatoA
            // 
            this.txtIvatoA.BackColor = System.Drawing.Color.Khaki;
            this.txtIvatoA.Enabled = false;
            this.txtIvatoA.Location = new System.Drawing.Point(486, 90);
            this.txtIvatoA.Name = "txtIvatoA";
            this.txtIvatoA.Size = new System.Drawing.Size(128, 20);
            this.txtIvatoA.TabIndex = 83;
            // 
            // btnScorpora1
            // 
            this.btnScorpora1.Location = new System.Drawing.Point(402, 90);
            this.btnScorpora1.Name = "btnScorpora1";
            this.btnScorpora1.Size = new System.Drawing.Size(36, 18);
            this.btnScorpora1.TabIndex = 91;
            this.btnScorpora1.Text = "IVA";
            this.btnScorpora1.UseVisualStyleBackColor = true;
            this.btnScorpora1.Click += new System.EventHandler(this.btnScorpora1_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(310, 57);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(56, 13);
            this.label26.TabIndex = 90;
            this.label26.Text = "Durata m.:";
            // 
            // txtDurata
            // 
            this.txtDurata.Location = new System.Drawing.Point(372, 54);
            this.txtDurata.Name = "txtDurata";
            this.txtDurata.Size = new System.Drawing.Size(44, 20);
            this.txtDurata.TabIndex = 89;
            // 
            // ckeRitenuta
            // 
            this.ckeRitenuta.AutoSize = true;
            this.ckeRitenuta.Location = new System.Drawing.Point(432, 57);
            this.ckeRitenuta.Name = "ckeRitenuta";
            this.ckeRitenuta.Size = new System.Drawing.Size(142, 17);
            this.ckeRitenuta.TabIndex = 18;
            this.ckeRitenuta.Text = "Abilita ritenuta d\'acconto";
            this.ckeRitenuta.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(444, 144);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(44, 13);
            this.label23.TabIndex = 88;
            this.label23.Text = "Ivato C:";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(444, 118);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(44, 13);
            this.label24.TabIndex = 86;
            this.label24.Text = "Ivato B:";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(444, 92);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(44, 13);
            this.label25.TabIndex = 84;
            this.label25.Text = "Ivato A:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(6, 145);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(70, 13);
            this.label20.TabIndex = 82;
            this.label20.Text = "Ricarico % C:";
            // 
            // txtRicaC
            // 
            this.txtRicaC.Location = new System.Drawing.Point(81, 142);
            this.txtRicaC.Name = "txtRicaC";
            this.txtRicaC.Size = new System.Drawing.Size(80, 20);
            this.txtRicaC.TabIndex = 23;
            this.txtRicaC.Leave += new System.EventHandler(this.txtRicaC_Leave);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 119);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(70, 13);
            this.label21.TabIndex = 80;
            this.label21.Text = "Ricarico % B:";
            // 
            // txtRicaB
            // 
            this.txtRicaB.Location = new System.Drawing.Point(81, 116);
            this.txtRicaB.Name = "txtRicaB";
            this.txtRicaB.Size = new System.Drawing.Size(80, 20);
            this.txtRicaB.TabIndex = 21;
            this.txtRicaB.Leave += new System.EventHandler(this.txtRicaB_Leave);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 94);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(70, 13);
            this.label22.TabIndex = 78;
            this.label22.Text = "Ricarico % A:";
            // 
            // txtRicaA
            // 
            this.txtRicaA.Location = new System.Drawing.Point(81, 90);
            this.txtRicaA.Name = "txtRicaA";
            this.txtRicaA.Size = new System.Drawing.Size(80, 20);
            this.txtRicaA.TabIndex = 19;
            this.txtRicaA.Leave += new System.EventHandler(this.txtRicaA_Leave);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(17, 57);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(87, 13);
            this.label19.TabIndex = 76;
            this.label19.Text = "Codice Fornitore:";
            // 
            // txtCodForn
            // 
            this.txtCodForn.Location = new System.Drawing.Point(116, 54);
            this.txtCodForn.Name = "txtCodForn";
            this.txtCodForn.Size = new System.Drawing.Size(187, 20);
            this.txtCodForn.TabIndex = 17;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(172, 144);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(101, 13);
            this.label17.TabIndex = 74;
            this.label17.Text = "Listino senza IVA C:";
            // 
            // txtListinoC
            // 
            this.txtListinoC.Location = new System.Drawing.Point(285, 141);
            this.txtListinoC.Name = "txtListinoC";
            this.txtListinoC.Size = new System.Drawing.Size(117, 20);
            this.txtListinoC.TabIndex = 24;
            this.txtListinoC.Leave += new System.EventHandler(this.txtListinoC_Leave);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(172, 118);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(101, 13);
            this.label16.TabIndex = 72;
            this.label16.Text = "Listino senza IVA B:";
            // 
            // txtListinoB
            // 
            this.txtListinoB.Location = new System.Drawing.Point(285, 115);
            this.txtListinoB.Name = "txtListinoB";
            this.txtListinoB.Size = new System.Drawing.Size(117, 20);
            this.txtListinoB.TabIndex = 22;
            this.txtListinoB.Leave += new System.EventHandler(this.txtListinoB_Leave);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(172, 94);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(101, 13);
            this.label15.TabIndex = 70;
            this.label15.Text = "Listino senza IVA A:";
            // 
            // txtListinoA
            // 
            this.txtListinoA.Location = new System.Drawing.Point(285, 90);
            this.txtListinoA.Name = "txtListinoA";
            this.txtListinoA.Size = new System.Drawing.Size(117, 20);
            this.txtListinoA.TabIndex = 20;
            this.txtListinoA.Leave += new System.EventHandler(this.txtListinoA_Leave);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(334, 31);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(86, 13);
            this.label14.TabIndex = 68;
            this.label14.Text = "Prezzo Fornitore:";
            // 
            // txtPrezzoForn
            // 
            this.txtPrezzoForn.Location = new System.Drawing.Point(432, 29);
            this.txtPrezzoForn.Name = "txtPrezzoForn";
            this.txtPrezzoForn.Size = new System.Drawing.Size(182, 20);
            this.txtPrezzoForn.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(55, 31);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(51, 13);
            this.label8.TabIndex = 66;
            this.label8.Text = "Fornitore:";
            // 
            // cboFornitore
            // 
            this.cboFornitore.FormattingEnabled = true;
            this.cboFornitore.Location = new System.Drawing.Point(116, 27);
            this.cboFornitore.Name = "cboFornitore";
            this.cboFornitore.Size = new System.Drawing.Size(187, 21);
            this.cboFornitore.TabIndex = 16;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(439, 21);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(27, 13);
            this.label13.TabIndex = 83;
            this.label13.Text = "IVA:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(331, 187);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(97, 13);
            this.label12.TabIndex = 82;
            this.label12.Text = "Articolo Sostitutivo:";
            // 
            // txtSostitutivo
            // 
            this.txtSostitutivo.Location = new System.Drawing.Point(438, 184);
            this.txtSostitutivo.Name = "txtSostitutivo";
            this.txtSostitutivo.Size = new System.Drawing.Size(85, 20);
            this.txtSostitutivo.TabIndex = 13;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(9, 214);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(93, 13);
            this.label11.TabIndex = 80;
            this.label11.Text = "Descr. aggiuntiva:";
            // 
            // txtAggiuntiva
            // 
            this.txtAggiuntiva.Location = new System.Drawing.Point(122, 212);
            this.txtAggiuntiva.Name = "txtAggiuntiva";
            this.txtAggiuntiva.Size = new System.Drawing.Size(187, 20);
            this.txtAggiuntiva.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(9, 188);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(84, 13);
            this.label9.TabIndex = 78;
            this.label9.Text = "Imballo/Aspetto:";
            // 
            // cboAspetto
            // 
            this.cboAspetto.FormattingEnabled = true;
            this.cboAspetto.Location = new System.Drawing.Point(122, 185);
            this.cboAspetto.Name = "cboAspetto";
            this.cboAspetto.Size = new System.Drawing.Size(187, 21);
            this.cboAspetto.TabIndex = 12;
            // 
            // cboIVA
            // 
            this.cboIVA.FormattingEnabled = true;
            this.cboIVA.Location = new System.Drawing.Point(470, 18);
            this.cboIVA.Name = "cboIVA";
            this.cboIVA.Size = new System.Drawing.Size(78, 21);
            this.cboIVA.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(349, 162);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(79, 13);
            this.label7.TabIndex = 74;
            this.label7.Text = "Unità di misura:";
            // 
            // cboUnita
            // 
            this.cboUnita.FormattingEnabled = true;
            this.cboUnita.Location = new System.Drawing.Point(438, 158);
            this.cboUnita.Name = "cboUnita";
            this.cboUnita.Size = new System.Drawing.Size(189, 21);
            this.cboUnita.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 162);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 13);
            this.label6.TabIndex = 72;
            this.label6.Text = "Marca:";
            // 
            // cboMarca
            // 
            this.cboMarca.FormattingEnabled = true;
            this.cboMarca.Location = new System.Drawing.Point(122, 158);
            this.cboMarca.Name = "cboMarca";
            this.cboMarca.Size = new System.Drawing.Size(187, 21);
            this.cboMarca.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(345, 135);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 13);
            this.label5.TabIndex = 70;
            this.label5.Text = "Sotto Categoria:";
            // 
            // cmbSottoCat
            // 
            this.cmbSottoCat.FormattingEnabled = true;
            this.cmbSottoCat.Location = new System.Drawing.Point(438, 132);
            this.cmbSottoCat.Name = "cmbSottoCat";
            this.cmbSottoCat.Size = new System.Drawing.Size(189, 21);
            this.cmbSottoCat.TabIndex = 9;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(9, 135);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(55, 13);
            this.label18.TabIndex = 64;
            this.label18.Text = "Categoria:";
            // 
            // cmbCategorie
            // 
            this.cmbCategorie.FormattingEnabled = true;
            this.cmbCategorie.Location = new System.Drawing.Point(122, 132);
            this.cmbCategorie.Name = "cmbCategorie";
            this.cmbCategorie.Size = new System.Drawing.Size(187, 21);
            this.cmbCategorie.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(556, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 9);
            this.label4.TabIndex = 62;
            this.label4.Text = "Data registrazione:";
            // 
            // txtBarcode3
            // 
            this.txtBarcode3.Location = new System.Drawing.Point(470, 93);
            this.txtBarcode3.Name = "txtBarcode3";
            this.txtBarcode3.Size = new System.Drawing.Size(157, 20);
            this.txtBarcode3.TabIndex = 7;
            // 
            // txtBarcode2
            // 
            this.txtBarcode2.Location = new System.Drawing.Point(298, 93);
            this.txtBarcode2.Name = "txtBarcode2";
            this.txtBarcode2.Size = new System.Drawing.Size(165, 20);
            this.txtBarcode2.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 59;
            this.label3.Text = "BarCode 1/2/3:";
            // 
            // txtBarcode1
            // 
            this.txtBarcode1.Location = new System.Drawing.Point(122, 93);
            this.txtBarcode1.Name = "txtBarcode1";
            this.txtBarcode1.Size = new System.Drawing.Size(170, 20);
            this.txtBarcode1.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(194, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 57;
            this.label2.Text = "Codice Articolo:";
            // 
            // txtCod
            // 
            this.txtCod.Location = new System.Drawing.Point(281, 18);
            this.txtCod.Name = "txtCod";
            this.txtCod.Size = new System.Drawing.Size(152, 20);
            this.txtCod.TabIndex = 2;
            this.txtCod.Leave += new System.EventHandler(this.txtCod_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 55;
            this.label1.Text = "Descrizione:";
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(122, 43);
            this.txtNome.Multiline = true;
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(504, 43);
            this.txtNome.TabIndex = 4;
            // 
            // txtData
            // 
            this.txtData.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.txtData.Location = new System.Drawing.Point(556, 18);
            this.txtData.Name = "txtData";
            this.txtData.ReadOnly = true;
            this.txtData.Size = new System.Drawing.Size(71, 20);
            this.txtData.TabIndex = 53;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(9, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 13);
            this.label10.TabIndex = 23;
            this.label10.Text = "Codice identificativo:";
            // 
            // txtId
            // 
            this.txtId.Enabled = false;
            this.txtId.Location = new System.Drawing.Point(122, 18);
            this.txtId.Name = "txtId";
            this.txtId.Size = new System.Drawing.Size(68, 20);
            this.txtId.TabIndex = 1;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label32.Location = new System.Drawing.Point(1, 110);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(595, 13);
            this.label32.TabIndex = 84;
            this.label32.Text = "__________________________________________________________________________________________________";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dtgForniture);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(636, 431);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Acquisti";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dtgForniture
            // 
            this.dtgForniture.AllowUserToAddRows = false;
            this.dtgForniture.AllowUserToDeleteRows = false;
            this.dtgForniture.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgForniture.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdFattura,
            this.IdTab_Cliente,
            this.Documento,
            this.Nfattura,
            this.DataFattura,
            this.Ragione,
            this.Quantita,
            this.Unitario,
            this.Importo,
            this.Sconto,
            this.Sconto1,
            this.Sconto2});
            this.dtgForniture.Location = new System.Drawing.Point(6, 6);
            this.dtgForniture.Name = "dtgForniture";
            this.dtgForniture.Size = new System.Drawing.Size(623, 419);
            this.dtgForniture.TabIndex = 0;
            this.dtgForniture.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgForniture_CellContentClick);
            // 
            // IdFattura
            // 
            this.IdFattura.DataPropertyName = "IdFattura";
            this.IdFattura.HeaderText = "IdFattura";
            this.IdFattura.Name = "IdFattura";
            this.IdFattura.Visible = false;
            // 
            // IdTab_Cliente
            // 
            this.IdTab_Cliente.DataPropertyName = "IdTab_Cliente";
            this.IdTab_Cliente.HeaderText = "IdTab_Cliente";
            this.IdTab_Cliente.Name = "IdTab_Cliente";
            this.IdTab_Cliente.Visible = false;
            // 
            // Documento
            // 
            this.Documento.DataPropertyName = "TipiFatture";
            this.Documento.HeaderText = "Tipo Documento";
            this.Documento.Name = "Documento";
            this.Documento.Width = 130;
            // 
            // Nfattura
            // 
            this.Nfattura.DataPropertyName = "Nfattura";
            this.Nfattura.HeaderText = "Num. Doc.";
            this.Nfattura.Name = "Nfattura";
            this.Nfattura.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Nfattura.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Nfattura.Width = 60;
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
            this.Ragione.HeaderText = "Fornitore";
            this.Ragione.Name = "Ragione";
            this.Ragione.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Ragione.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Quantita
            // 
            this.Quantita.DataPropertyName = "Quantita";
            this.Quantita.HeaderText = "Quantità";
            this.Quantita.Name = "Quantita";
            this.Quantita.Width = 60;
            // 
            // Unitario
            // 
            this.Unitario.DataPropertyName = "Unitario";
            this.Unitario.HeaderText = "Prezzo";
            this.Unitario.Name = "Unitario";
            this.Unitario.Width = 80;
            // 
            // Importo
            // 
            this.Importo.DataPropertyName = "Importo";
            this.Importo.HeaderText = "Tot";
            this.Importo.Name = "Importo";
            this.Importo.Width = 80;
            // 
            // Sconto
            // 
            this.Sconto.DataPropertyName = "Sconto";
            this.Sconto.HeaderText = "Sconto";
            this.Sconto.Name = "Sconto";
            // 
            // Sconto1
            // 
            this.Sconto1.DataPropertyName = "Sconto1";
            this.Sconto1.HeaderText = "Sconto1";
            this.Sconto1.Name = "Sconto1";
            // 
            // Sconto2
            // 
            this.Sconto2.DataPropertyName = "Sconto2";
            this.Sconto2.HeaderText = "Sconto2";
            this.Sconto2.Name = "Sconto2";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dtgMovimenti);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(636, 431);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Vendite";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // dtgMovimenti
            // 
            this.dtgMovimenti.AllowUserToAddRows = false;
            this.dtgMovimenti.AllowUserToDeleteRows = false;
            this.dtgMovimenti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgMovimenti.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewLinkColumn1,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewLinkColumn2,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10});
            this.dtgMovimenti.Location = new System.Drawing.Point(6, 6);
            this.dtgMovimenti.Name = "dtgMovimenti";
            this.dtgMovimenti.Size = new System.Drawing.Size(623, 419);
            this.dtgMovimenti.TabIndex = 1;
            this.dtgMovimenti.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgMovimenti_CellContentClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "IdFattura";
            this.dataGridViewTextBoxColumn1.HeaderText = "IdFattura";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "IdTab_Cliente";
            this.dataGridViewTextBoxColumn2.HeaderText = "IdTab_Cliente";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Visible = false;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "TipiFatture";
            this.dataGridViewTextBoxColumn3.HeaderText = "Tipo Documento";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 130;
            // 
            // dataGridViewLinkColumn1
            // 
            this.dataGridViewLinkColumn1.DataPropertyName = "Nfattura";
            this.dataGridViewLinkColumn1.HeaderText = "Num. Doc.";
            this.dataGridViewLinkColumn1.Name = "dataGridViewLinkColumn1";
            this.dataGridViewLinkColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLinkColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewLinkColumn1.Width = 60;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "DataFattura";
            this.dataGridViewTextBoxColumn4.HeaderText = "Data";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // dataGridViewLinkColumn2
            // 
            this.dataGridViewLinkColumn2.DataPropertyName = "Ragione";
            this.dataGridViewLinkColumn2.HeaderText = "Fornitore";
            this.dataGridViewLinkColumn2.Name = "dataGridViewLinkColumn2";
            this.dataGridViewLinkColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLinkColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "Quantita";
            this.dataGridViewTextBoxColumn5.HeaderText = "Quantità";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 60;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "Unitario";
            this.dataGridViewTextBoxColumn6.HeaderText = "Prezzo";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Width = 80;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "Importo";
            this.dataGridViewTextBoxColumn7.HeaderText = "Tot";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 80;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "Sconto";
            this.dataGridViewTextBoxColumn8.HeaderText = "Sconto";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 60;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "Sconto1";
            this.dataGridViewTextBoxColumn9.HeaderText = "Sconto1";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Width = 60;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "Sconto2";
            this.dataGridViewTextBoxColumn10.HeaderText = "Sconto2";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.Width = 60;
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(636, 431);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Distinta base";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(95, 501);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(71, 24);
            this.button3.TabIndex = 8;
            this.button3.Text = "Elimina";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(17, 501);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(71, 24);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "Nuovo";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(582, 501);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(71, 24);
            this.button2.TabIndex = 6;
            this.button2.Text = "Registra";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(503, 500);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(71, 25);
            this.button1.TabIndex = 5;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(13, 12);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(625, 20);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(173, 501);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(71, 24);
            this.button5.TabIndex = 9;
            this.button5.Text = "Stampa";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // btnMatricole
            // 
            this.btnMatricole.Location = new System.Drawing.Point(265, 501);
            this.btnMatricole.Name = "btnMatricole";
            this.btnMatricole.Size = new System.Drawing.Size(71, 24);
            this.btnMatricole.TabIndex = 10;
            this.btnMatricole.Text = "Matricole";
            this.btnMatricole.UseVisualStyleBackColor = true;
            this.btnMatricole.Click += new System.EventHandler(this.btnMatricole_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(342, 501);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(71, 24);
            this.button4.TabIndex = 11;
            this.button4.Text = "BarCode";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // frmArticolo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(668, 534);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.btnMatricole);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cboArticoli);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmArticolo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Articolo";
            this.Load += new System.EventHandler(this.frmArticolo_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmArticolo_KeyDown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgForniture)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtgMovimenti)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboArticoli;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtId;
        private System.Windows.Forms.TextBox txtData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCod;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtBarcode3;
        private System.Windows.Forms.TextBox txtBarcode2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBarcode1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbCategorie;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbSottoCat;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cboUnita;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cboMarca;
        private System.Windows.Forms.ComboBox cboIVA;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cboAspetto;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtSostitutivo;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtAggiuntiva;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cboFornitore;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtPrezzoForn;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtCodForn;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtListinoC;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtListinoB;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtListinoA;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtRicaC;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtRicaB;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtRicaA;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtIvatoC;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtIvatoB;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtIvatoA;
        private System.Windows.Forms.CheckBox ckeRitenuta;
        private System.Windows.Forms.DataGridView dtgForniture;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdFattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdTab_Cliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn Documento;
        private System.Windows.Forms.DataGridViewLinkColumn Nfattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataFattura;
        private System.Windows.Forms.DataGridViewLinkColumn Ragione;
        private System.Windows.Forms.DataGridViewTextBoxColumn Quantita;
        private System.Windows.Forms.DataGridViewTextBoxColumn Unitario;
        private System.Windows.Forms.DataGridViewTextBoxColumn Importo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sconto;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sconto1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sconto2;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dtgMovimenti;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewLinkColumn dataGridViewLinkColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtDurata;
        private System.Windows.Forms.Button btnScorpora3;
        private System.Windows.Forms.Button btnScorpora2;
        private System.Windows.Forms.Button btnScorpora1;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtImmagine;
        private System.Windows.Forms.Button btnMatricole;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtRiordino;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.TabPage tabPage4;
    }
}
