namespace SyviVel
{
    partial class frmLavorazioni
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

        private void InitializeComponent()
        {
            System.Windows.Forms.Label dataFatturaLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLavorazioni));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.txtMatricola = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cboAgente = new System.Windows.Forms.ComboBox();
            this.button3 = new System.Windows.Forms.Button();
            this.ckeContratto = new System.Windows.Forms.CheckBox();
            this.txtAnno = new System.Windows.Forms.TextBox();
            this.cboMese = new System.Windows.Forms.ComboBox();
            this.ckeEseguiti = new System.Windows.Forms.CheckBox();
            this.cboMarca = new System.Windows.Forms.ComboBox();
            this.cboMansione = new System.Windows.Forms.ComboBox();
            this.txtLocalita = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ckeScadenza = new System.Windows.Forms.CheckBox();
            this.dataAl = new System.Windows.Forms.DateTimePicker();
            this.dataDal = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cboClienti = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnRicerca = new System.Windows.Forms.Button();
            this.Mese = new System.Windows.Forms.Label();
            this.dtgridDocument = new System.Windows.Forms.DataGridView();
            this.idLavoriEseguiti = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Stampa = new System.Windows.Forms.DataGridViewButtonColumn();
            this.URLQRCODE = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Cliente = new System.Windows.Forms.DataGridViewLinkColumn();
            this.DataScadenza = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Contratto = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DescrCadenza = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Fabbricante = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Dataeseguito = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescrLavora = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NoteLavora = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IndirizzoLav = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LocalitaLav = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.idCliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Altro = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.button6 = new System.Windows.Forms.Button();
            dataFatturaLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgridDocument)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(3, 46);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(44, 13);
            dataFatturaLabel.TabIndex = 31;
            dataFatturaLabel.Text = "Dal - Al:";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.button6);
            this.groupBox1.Controls.Add(this.button5);
            this.groupBox1.Controls.Add(this.button4);
            this.groupBox1.Controls.Add(this.txtMatricola);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cboAgente);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.ckeContratto);
            this.groupBox1.Controls.Add(this.txtAnno);
            this.groupBox1.Controls.Add(this.cboMese);
            this.groupBox1.Controls.Add(this.ckeEseguiti);
            this.groupBox1.Controls.Add(this.cboMarca);
            this.groupBox1.Controls.Add(this.cboMansione);
            this.groupBox1.Controls.Add(this.txtLocalita);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.ckeScadenza);
            this.groupBox1.Controls.Add(this.dataAl);
            this.groupBox1.Controls.Add(this.dataDal);
            this.groupBox1.Controls.Add(dataFatturaLabel);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cboClienti);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.btnRicerca);
            this.groupBox1.Controls.Add(this.Mese);
            this.groupBox1.Location = new System.Drawing.Point(1, -1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1098, 72);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(902, 46);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(60, 19);
            this.button5.TabIndex = 310;
            this.button5.Text = "Completo";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Image = ((System.Drawing.Image)(resources.GetObject("button4.Image")));
            this.button4.Location = new System.Drawing.Point(348, 38);
            this.button4.Margin = new System.Windows.Forms.Padding(0);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(34, 26);
            this.button4.TabIndex = 309;
            this.button4.Tag = "Invio mail ad agente";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // txtMatricola
            // 
            this.txtMatricola.Location = new System.Drawing.Point(584, 12);
            this.txtMatricola.Name = "txtMatricola";
            this.txtMatricola.Size = new System.Drawing.Size(44, 20);
            this.txtMatricola.TabIndex = 308;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(569, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(19, 13);
            this.label3.TabIndex = 307;
            this.label3.Text = "M:";
            // 
            // cboAgente
            // 
            this.cboAgente.FormattingEnabled = true;
            this.cboAgente.Location = new System.Drawing.Point(244, 39);
            this.cboAgente.Name = "cboAgente";
            this.cboAgente.Size = new System.Drawing.Size(101, 21);
            this.cboAgente.TabIndex = 306;
            this.cboAgente.SelectedIndexChanged += new System.EventHandler(this.cboAgente_SelectedIndexChanged);
            // 
            // button3
            // 
            this.button3.Image = ((System.Drawing.Image)(resources.GetObject("button3.Image")));
            this.button3.Location = new System.Drawing.Point(408, 10);
            this.button3.Margin = new System.Windows.Forms.Padding(0);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(34, 24);
            this.button3.TabIndex = 305;
            this.button3.Tag = "Seleziona dalla lista";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // ckeContratto
            // 
            this.ckeContratto.AutoSize = true;
            this.ckeContratto.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeContratto.Location = new System.Drawing.Point(642, 29);
            this.ckeContratto.Name = "ckeContratto";
            this.ckeContratto.Size = new System.Drawing.Size(69, 17);
            this.ckeContratto.TabIndex = 46;
            this.ckeContratto.Text = "Contratto";
            this.ckeContratto.UseVisualStyleBackColor = true;
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(571, 39);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(57, 20);
            this.txtAnno.TabIndex = 45;
            // 
            // cboMese
            // 
            this.cboMese.AutoCompleteCustomSource.AddRange(new string[] {
            "Gennaio",
            "Febbraio",
            "Marzo",
            "Aprile",
            "Maggio",
            "Giugno",
            "Luglio",
            "Agosto",
            "Settembre",
            "Ottobre",
            "Novembre",
            "Dicembre"});
            this.cboMese.FormattingEnabled = true;
            this.cboMese.Items.AddRange(new object[] {
            "Gennaio",
            "Febbraio",
            "Marzo",
            "Aprile",
            "Maggio",
            "Giugno",
            "Luglio",
            "Agosto",
            "Settembre",
            "Ottobre",
            "Novembre",
            "Dicembre"});
            this.cboMese.Location = new System.Drawing.Point(511, 39);
            this.cboMese.Name = "cboMese";
            this.cboMese.Size = new System.Drawing.Size(54, 21);
            this.cboMese.TabIndex = 43;
            // 
            // ckeEseguiti
            // 
            this.ckeEseguiti.AutoSize = true;
            this.ckeEseguiti.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeEseguiti.Location = new System.Drawing.Point(648, 13);
            this.ckeEseguiti.Name = "ckeEseguiti";
            this.ckeEseguiti.Size = new System.Drawing.Size(63, 17);
            this.ckeEseguiti.TabIndex = 42;
            this.ckeEseguiti.Text = "Eseguiti";
            this.ckeEseguiti.UseVisualStyleBackColor = true;
            // 
            // cboMarca
            // 
            this.cboMarca.FormattingEnabled = true;
            this.cboMarca.Location = new System.Drawing.Point(718, 38);
            this.cboMarca.Name = "cboMarca";
            this.cboMarca.Size = new System.Drawing.Size(115, 21);
            this.cboMarca.TabIndex = 41;
            // 
            // cboMansione
            // 
            this.cboMansione.FormattingEnabled = true;
            this.cboMansione.Location = new System.Drawing.Point(718, 13);
            this.cboMansione.Name = "cboMansione";
            this.cboMansione.Size = new System.Drawing.Size(115, 21);
            this.cboMansione.TabIndex = 40;
            // 
            // txtLocalita
            // 
            this.txtLocalita.Location = new System.Drawing.Point(511, 13);
            this.txtLocalita.Name = "txtLocalita";
            this.txtLocalita.Size = new System.Drawing.Size(54, 20);
            this.txtLocalita.TabIndex = 39;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(464, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "Località:";
            // 
            // ckeScadenza
            // 
            this.ckeScadenza.AutoSize = true;
            this.ckeScadenza.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeScadenza.Checked = true;
            this.ckeScadenza.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckeScadenza.Location = new System.Drawing.Point(627, 46);
            this.ckeScadenza.Name = "ckeScadenza";
            this.ckeScadenza.Size = new System.Drawing.Size(84, 17);
            this.ckeScadenza.TabIndex = 37;
            this.ckeScadenza.Text = "In scadenza";
            this.ckeScadenza.UseVisualStyleBackColor = true;
            // 
            // dataAl
            // 
            this.dataAl.Location = new System.Drawing.Point(150, 40);
            this.dataAl.Name = "dataAl";
            this.dataAl.Size = new System.Drawing.Size(88, 20);
            this.dataAl.TabIndex = 32;
            this.dataAl.ValueChanged += new System.EventHandler(this.dataAl_ValueChanged);
            this.dataAl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataAl_KeyUp);
            // 
            // dataDal
            // 
            this.dataDal.Location = new System.Drawing.Point(51, 40);
            this.dataDal.Name = "dataDal";
            this.dataDal.Size = new System.Drawing.Size(93, 20);
            this.dataDal.TabIndex = 30;
            this.dataDal.ValueChanged += new System.EventHandler(this.dataDal_ValueChanged);
            this.dataDal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dataDal_KeyUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Cliente:";
            // 
            // cboClienti
            // 
            this.cboClienti.FormattingEnabled = true;
            this.cboClienti.Location = new System.Drawing.Point(51, 12);
            this.cboClienti.Name = "cboClienti";
            this.cboClienti.Size = new System.Drawing.Size(354, 21);
            this.cboClienti.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(839, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(57, 54);
            this.button1.TabIndex = 21;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(968, 11);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(61, 54);
            this.button2.TabIndex = 20;
            this.button2.Text = "Stampa";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnRicerca
            // 
            this.btnRicerca.Location = new System.Drawing.Point(902, 11);
            this.btnRicerca.Name = "btnRicerca";
            this.btnRicerca.Size = new System.Drawing.Size(60, 34);
            this.btnRicerca.TabIndex = 19;
            this.btnRicerca.Text = "Ricerca";
            this.btnRicerca.UseVisualStyleBackColor = true;
            this.btnRicerca.Click += new System.EventHandler(this.btnRicerca_Click);
            // 
            // Mese
            // 
            this.Mese.AutoSize = true;
            this.Mese.Location = new System.Drawing.Point(445, 43);
            this.Mese.Name = "Mese";
            this.Mese.Size = new System.Drawing.Size(65, 13);
            this.Mese.TabIndex = 44;
            this.Mese.Text = "Mese/anno:";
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
            this.idLavoriEseguiti,
            this.Stampa,
            this.URLQRCODE,
            this.Cliente,
            this.DataScadenza,
            this.Tipo,
            this.Contratto,
            this.DescrCadenza,
            this.Fabbricante,
            this.Dataeseguito,
            this.DescrLavora,
            this.NoteLavora,
            this.IndirizzoLav,
            this.LocalitaLav,
            this.Tel,
            this.Cell,
            this.Mail,
            this.idCliente,
            this.Altro});
            this.dtgridDocument.Location = new System.Drawing.Point(1, 79);
            this.dtgridDocument.Name = "dtgridDocument";
            this.dtgridDocument.ReadOnly = true;
            this.dtgridDocument.Size = new System.Drawing.Size(1108, 394);
            this.dtgridDocument.TabIndex = 7;
            this.dtgridDocument.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgridDocument_CellContentClick);
            this.dtgridDocument.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgridDocument_CellDoubleClick);
            // 
            // idLavoriEseguiti
            // 
            this.idLavoriEseguiti.DataPropertyName = "idLavoriEseguiti";
            this.idLavoriEseguiti.HeaderText = "idLavoriEseguiti";
            this.idLavoriEseguiti.Name = "idLavoriEseguiti";
            this.idLavoriEseguiti.ReadOnly = true;
            this.idLavoriEseguiti.Visible = false;
            // 
            // Stampa
            // 
            this.Stampa.HeaderText = "Stampa";
            this.Stampa.Name = "Stampa";
            this.Stampa.ReadOnly = true;
            this.Stampa.Text = "Stampa";
            this.Stampa.ToolTipText = "Stampa rapporto intervento";
            this.Stampa.UseColumnTextForButtonValue = true;
            // 
            // URLQRCODE
            // 
            this.URLQRCODE.DataPropertyName = "URLQRCODE";
            this.URLQRCODE.HeaderText = "URL";
            this.URLQRCODE.Name = "URLQRCODE";
            this.URLQRCODE.ReadOnly = true;
            this.URLQRCODE.Width = 40;
            // 
            // Cliente
            // 
            this.Cliente.DataPropertyName = "Ragione";
            this.Cliente.HeaderText = "Cliente";
            this.Cliente.Name = "Cliente";
            this.Cliente.ReadOnly = true;
            this.Cliente.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Cliente.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Cliente.Width = 220;
            // 
            // DataScadenza
            // 
            this.DataScadenza.DataPropertyName = "DataScadenza";
            this.DataScadenza.HeaderText = "Scadenza";
            this.DataScadenza.Name = "DataScadenza";
            this.DataScadenza.ReadOnly = true;
            this.DataScadenza.Width = 90;
            // 
            // Tipo
            // 
            this.Tipo.DataPropertyName = "DescrMansione";
            this.Tipo.HeaderText = "Tipo";
            this.Tipo.Name = "Tipo";
            this.Tipo.ReadOnly = true;
            this.Tipo.Width = 120;
            // 
            // Contratto
            // 
            this.Contratto.DataPropertyName = "ConContratto";
            this.Contratto.HeaderText = "Contratto";
            this.Contratto.Name = "Contratto";
            this.Contratto.ReadOnly = true;
            // 
            // DescrCadenza
            // 
            this.DescrCadenza.DataPropertyName = "DescrCadenza";
            this.DescrCadenza.HeaderText = "Cadenza";
            this.DescrCadenza.Name = "DescrCadenza";
            this.DescrCadenza.ReadOnly = true;
            this.DescrCadenza.Width = 90;
            // 
            // Fabbricante
            // 
            this.Fabbricante.DataPropertyName = "NomeMarca";
            this.Fabbricante.HeaderText = "Fabbricante";
            this.Fabbricante.Name = "Fabbricante";
            this.Fabbricante.ReadOnly = true;
            this.Fabbricante.Width = 90;
            // 
            // Dataeseguito
            // 
            this.Dataeseguito.DataPropertyName = "Dataeseguito";
            this.Dataeseguito.HeaderText = "Data Eseguito";
            this.Dataeseguito.Name = "Dataeseguito";
            this.Dataeseguito.ReadOnly = true;
            // 
            // DescrLavora
            // 
            this.DescrLavora.DataPropertyName = "DescrLavora";
            this.DescrLavora.HeaderText = "Modello";
            this.DescrLavora.Name = "DescrLavora";
            this.DescrLavora.ReadOnly = true;
            this.DescrLavora.Width = 110;
            // 
            // NoteLavora
            // 
            this.NoteLavora.DataPropertyName = "NoteLavora";
            this.NoteLavora.HeaderText = "Matricola";
            this.NoteLavora.Name = "NoteLavora";
            this.NoteLavora.ReadOnly = true;
            // 
            // IndirizzoLav
            // 
            this.IndirizzoLav.DataPropertyName = "IndirizzoLav";
            this.IndirizzoLav.HeaderText = "Indirizzo";
            this.IndirizzoLav.MinimumWidth = 90;
            this.IndirizzoLav.Name = "IndirizzoLav";
            this.IndirizzoLav.ReadOnly = true;
            // 
            // LocalitaLav
            // 
            this.LocalitaLav.DataPropertyName = "LocalitaLav";
            this.LocalitaLav.HeaderText = "Località";
            this.LocalitaLav.Name = "LocalitaLav";
            this.LocalitaLav.ReadOnly = true;
            this.LocalitaLav.Width = 90;
            // 
            // Tel
            // 
            this.Tel.DataPropertyName = "Tel";
            this.Tel.HeaderText = "Tel";
            this.Tel.Name = "Tel";
            this.Tel.ReadOnly = true;
            this.Tel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Cell
            // 
            this.Cell.DataPropertyName = "Cell";
            this.Cell.HeaderText = "Cell";
            this.Cell.Name = "Cell";
            this.Cell.ReadOnly = true;
            // 
            // Mail
            // 
            this.Mail.DataPropertyName = "mail";
            this.Mail.HeaderText = "Mail";
            this.Mail.Name = "Mail";
            this.Mail.ReadOnly = true;
            this.Mail.Visible = false;
            // 
            // idCliente
            // 
            this.idCliente.DataPropertyName = "idCliente";
            this.idCliente.HeaderText = "idCliente";
            this.idCliente.Name = "idCliente";
            this.idCliente.ReadOnly = true;
            this.idCliente.Visible = false;
            // 
            // Altro
            // 
            this.Altro.DataPropertyName = "Altro";
            this.Altro.HeaderText = "Altro";
            this.Altro.Name = "Altro";
            this.Altro.ReadOnly = true;
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 474);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 15, 0);
            this.statusStrip.Size = new System.Drawing.Size(1096, 22);
            this.statusStrip.TabIndex = 37;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(34, 17);
            this.toolStripStatusLabel.Text = "Stato";
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button6.Location = new System.Drawing.Point(385, 38);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(57, 26);
            this.button6.TabIndex = 320;
            this.button6.Text = "WHATSAPP";
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // frmLavorazioni
            // 
            this.AcceptButton = this.btnRicerca;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(1096, 496);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.dtgridDocument);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmLavorazioni";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Scadenze Lavorazioni/Visite";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLavorazioni_FormClosing);
            this.Load += new System.EventHandler(this.frmDipendenti_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgridDocument)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DateTimePicker dataAl;
        private System.Windows.Forms.DateTimePicker dataDal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboClienti;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnRicerca;
        private System.Windows.Forms.DataGridView dtgridDocument;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.CheckBox ckeScadenza;
        private System.Windows.Forms.TextBox txtLocalita;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboMansione;
        private System.Windows.Forms.ComboBox cboMarca;
        private System.Windows.Forms.CheckBox ckeEseguiti;
        private System.Windows.Forms.Label Mese;
        private System.Windows.Forms.ComboBox cboMese;
        private System.Windows.Forms.TextBox txtAnno;
        private System.Windows.Forms.CheckBox ckeContratto;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ComboBox cboAgente;
        private System.Windows.Forms.TextBox txtMatricola;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DataGridViewTextBoxColumn idLavoriEseguiti;
        private System.Windows.Forms.DataGridViewButtonColumn Stampa;
        private System.Windows.Forms.DataGridViewLinkColumn URLQRCODE;
        private System.Windows.Forms.DataGridViewLinkColumn Cliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataScadenza;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tipo;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Contratto;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescrCadenza;
        private System.Windows.Forms.DataGridViewTextBoxColumn Fabbricante;
        private System.Windows.Forms.DataGridViewTextBoxColumn Dataeseguito;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescrLavora;
        private System.Windows.Forms.DataGridViewTextBoxColumn NoteLavora;
        private System.Windows.Forms.DataGridViewTextBoxColumn IndirizzoLav;
        private System.Windows.Forms.DataGridViewTextBoxColumn LocalitaLav;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tel;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cell;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mail;
        private System.Windows.Forms.DataGridViewTextBoxColumn idCliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn Altro;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
    }
}
