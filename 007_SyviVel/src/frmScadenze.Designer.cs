namespace SyviVel
{
    partial class frmScadenze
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
            System.Windows.Forms.Label agenteLabel;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScadenze));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button3 = new System.Windows.Forms.Button();
            this.ckeClientiGroup = new System.Windows.Forms.CheckBox();
            this.ckeRate = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.idTab_TipoPagamentoComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAnno = new System.Windows.Forms.TextBox();
            this.dataAl = new System.Windows.Forms.DateTimePicker();
            this.dataDal = new System.Windows.Forms.DateTimePicker();
            this.ckeOpen = new System.Windows.Forms.CheckBox();
            this.ckeClose = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tipoDocComboBox = new System.Windows.Forms.ComboBox();
            this.cboClienti = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnRicerca = new System.Windows.Forms.Button();
            this.dgvInformation = new System.Windows.Forms.DataGridView();
            this.idFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ragione = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipiFatture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nfattura = new System.Windows.Forms.DataGridViewLinkColumn();
            this.Note = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataScadenza = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImpRata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImportoPagato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Residuo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdTab_Cliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StatoSdi = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipoDoc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label27 = new System.Windows.Forms.Label();
            this.txtTot = new System.Windows.Forms.TextBox();
            this.textPagato = new System.Windows.Forms.TextBox();
            dataFatturaLabel = new System.Windows.Forms.Label();
            agenteLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            this.SuspendLayout();
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(26, 70);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(70, 13);
            dataFatturaLabel.TabIndex = 31;
            dataFatturaLabel.Text = "Data Dal - Al:";
            // 
            // agenteLabel
            // 
            agenteLabel.AutoSize = true;
            agenteLabel.Location = new System.Drawing.Point(353, 14);
            agenteLabel.Name = "agenteLabel";
            agenteLabel.Size = new System.Drawing.Size(64, 13);
            agenteLabel.TabIndex = 36;
            agenteLabel.Text = "Pagamento:";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.ckeClientiGroup);
            this.groupBox1.Controls.Add(this.ckeRate);
            this.groupBox1.Controls.Add(this.linkLabel1);
            this.groupBox1.Controls.Add(this.idTab_TipoPagamentoComboBox);
            this.groupBox1.Controls.Add(agenteLabel);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtAnno);
            this.groupBox1.Controls.Add(this.dataAl);
            this.groupBox1.Controls.Add(this.dataDal);
            this.groupBox1.Controls.Add(dataFatturaLabel);
            this.groupBox1.Controls.Add(this.ckeOpen);
            this.groupBox1.Controls.Add(this.ckeClose);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tipoDocComboBox);
            this.groupBox1.Controls.Add(this.cboClienti);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.btnRicerca);
            this.groupBox1.Location = new System.Drawing.Point(1, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(909, 99);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(687, 62);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(215, 32);
            this.button3.TabIndex = 309;
            this.button3.Text = "Stampa Estratto Cliente";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // ckeClientiGroup
            // 
            this.ckeClientiGroup.AutoSize = true;
            this.ckeClientiGroup.Location = new System.Drawing.Point(591, 44);
            this.ckeClientiGroup.Name = "ckeClientiGroup";
            this.ckeClientiGroup.Size = new System.Drawing.Size(68, 17);
            this.ckeClientiGroup.TabIndex = 308;
            this.ckeClientiGroup.Text = "X Cliente";
            this.ckeClientiGroup.UseVisualStyleBackColor = true;
            // 
            // ckeRate
            // 
            this.ckeRate.AutoSize = true;
            this.ckeRate.Checked = true;
            this.ckeRate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckeRate.Location = new System.Drawing.Point(520, 44);
            this.ckeRate.Name = "ckeRate";
            this.ckeRate.Size = new System.Drawing.Size(66, 17);
            this.ckeRate.TabIndex = 307;
            this.ckeRate.Text = "Con rate";
            this.ckeRate.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(10, 16);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(85, 13);
            this.linkLabel1.TabIndex = 306;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Cliente/fornitore:";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // idTab_TipoPagamentoComboBox
            // 
            this.idTab_TipoPagamentoComboBox.FormattingEnabled = true;
            this.idTab_TipoPagamentoComboBox.Location = new System.Drawing.Point(424, 12);
            this.idTab_TipoPagamentoComboBox.Name = "idTab_TipoPagamentoComboBox";
            this.idTab_TipoPagamentoComboBox.Size = new System.Drawing.Size(200, 21);
            this.idTab_TipoPagamentoComboBox.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(505, 70);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 34;
            this.label4.Text = "ANNO:";
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(554, 67);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(70, 20);
            this.txtAnno.TabIndex = 8;
            // 
            // dataAl
            // 
            this.dataAl.Location = new System.Drawing.Point(308, 68);
            this.dataAl.Name = "dataAl";
            this.dataAl.Size = new System.Drawing.Size(182, 20);
            this.dataAl.TabIndex = 7;
            this.dataAl.ValueChanged += new System.EventHandler(this.dataAl_ValueChanged);
            // 
            // dataDal
            // 
            this.dataDal.Location = new System.Drawing.Point(109, 68);
            this.dataDal.Name = "dataDal";
            this.dataDal.Size = new System.Drawing.Size(193, 20);
            this.dataDal.TabIndex = 6;
            this.dataDal.ValueChanged += new System.EventHandler(this.dataDal_ValueChanged);
            // 
            // ckeOpen
            // 
            this.ckeOpen.AutoSize = true;
            this.ckeOpen.Checked = true;
            this.ckeOpen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckeOpen.Location = new System.Drawing.Point(433, 44);
            this.ckeOpen.Name = "ckeOpen";
            this.ckeOpen.Size = new System.Drawing.Size(80, 17);
            this.ckeOpen.TabIndex = 5;
            this.ckeOpen.Text = "Doc.Aperto";
            this.ckeOpen.UseVisualStyleBackColor = true;
            // 
            // ckeClose
            // 
            this.ckeClose.AutoSize = true;
            this.ckeClose.Location = new System.Drawing.Point(354, 44);
            this.ckeClose.Name = "ckeClose";
            this.ckeClose.Size = new System.Drawing.Size(81, 17);
            this.ckeClose.TabIndex = 4;
            this.ckeClose.Text = "Doc.Chiuso";
            this.ckeClose.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Tipo Documento:";
            // 
            // tipoDocComboBox
            // 
            this.tipoDocComboBox.FormattingEnabled = true;
            this.tipoDocComboBox.Location = new System.Drawing.Point(109, 39);
            this.tipoDocComboBox.Name = "tipoDocComboBox";
            this.tipoDocComboBox.Size = new System.Drawing.Size(233, 21);
            this.tipoDocComboBox.TabIndex = 3;
            // 
            // cboClienti
            // 
            this.cboClienti.FormattingEnabled = true;
            this.cboClienti.Location = new System.Drawing.Point(109, 13);
            this.cboClienti.Name = "cboClienti";
            this.cboClienti.Size = new System.Drawing.Size(233, 21);
            this.cboClienti.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(687, 13);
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
            this.Ragione,
            this.TipiFatture,
            this.nfattura,
            this.Note,
            this.Nome,
            this.DataFattura,
            this.DataScadenza,
            this.ImpRata,
            this.ImportoPagato,
            this.Residuo,
            this.IdTab_Cliente,
            this.StatoSdi,
            this.TipoDoc});
            this.dgvInformation.Location = new System.Drawing.Point(1, 106);
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.ReadOnly = true;
            this.dgvInformation.Size = new System.Drawing.Size(909, 423);
            this.dgvInformation.TabIndex = 0;
            this.dgvInformation.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellContentClick);
            this.dgvInformation.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInformation_CellDoubleClick);
            this.dgvInformation.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvInformation_CellMouseDown);
            this.dgvInformation.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dgvInformation_RowPrePaint);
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
            // Ragione
            // 
            this.Ragione.DataPropertyName = "Ragione";
            this.Ragione.HeaderText = "Ragione Sociale";
            this.Ragione.Name = "Ragione";
            this.Ragione.ReadOnly = true;
            this.Ragione.Width = 200;
            // 
            // TipiFatture
            // 
            this.TipiFatture.DataPropertyName = "TipiFatture";
            this.TipiFatture.HeaderText = "Tipo documento";
            this.TipiFatture.Name = "TipiFatture";
            this.TipiFatture.ReadOnly = true;
            this.TipiFatture.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.TipiFatture.Width = 180;
            // 
            // nfattura
            // 
            this.nfattura.DataPropertyName = "nfattura";
            this.nfattura.HeaderText = "Numero";
            this.nfattura.Name = "nfattura";
            this.nfattura.ReadOnly = true;
            this.nfattura.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.nfattura.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.nfattura.Width = 70;
            // 
            // Note
            // 
            this.Note.DataPropertyName = "Note";
            this.Note.HeaderText = "Note";
            this.Note.Name = "Note";
            this.Note.ReadOnly = true;
            this.Note.Width = 70;
            // 
            // Nome
            // 
            this.Nome.DataPropertyName = "Nome";
            this.Nome.HeaderText = "Pagamento";
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            this.Nome.Width = 200;
            // 
            // DataFattura
            // 
            this.DataFattura.DataPropertyName = "DataFattura";
            this.DataFattura.HeaderText = "Data";
            this.DataFattura.Name = "DataFattura";
            this.DataFattura.ReadOnly = true;
            this.DataFattura.Width = 90;
            // 
            // DataScadenza
            // 
            this.DataScadenza.DataPropertyName = "DataScadenza";
            this.DataScadenza.HeaderText = "Scadenza";
            this.DataScadenza.Name = "DataScadenza";
            this.DataScadenza.ReadOnly = true;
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
            // 
            // Residuo
            // 
            this.Residuo.DataPropertyName = "Residuo";
            dataGridViewCellStyle3.Format = "C2";
            this.Residuo.DefaultCellStyle = dataGridViewCellStyle3;
            this.Residuo.HeaderText = "Residuo";
            this.Residuo.Name = "Residuo";
            this.Residuo.ReadOnly = true;
            // 
            // IdTab_Cliente
            // 
            this.IdTab_Cliente.DataPropertyName = "IdTab_Cliente";
            this.IdTab_Cliente.HeaderText = "IdTab_Cliente";
            this.IdTab_Cliente.Name = "IdTab_Cliente";
            this.IdTab_Cliente.ReadOnly = true;
            this.IdTab_Cliente.Visible = false;
            // 
            // StatoSdi
            // 
            this.StatoSdi.DataPropertyName = "StatoSdi";
            this.StatoSdi.HeaderText = "Stato SDI";
            this.StatoSdi.Name = "StatoSdi";
            this.StatoSdi.ReadOnly = true;
            // 
            // TipoDoc
            // 
            this.TipoDoc.DataPropertyName = "TipoDoc";
            this.TipoDoc.HeaderText = "TipoDoc";
            this.TipoDoc.Name = "TipoDoc";
            this.TipoDoc.ReadOnly = true;
            this.TipoDoc.Visible = false;
            // 
            // label27
            // 
            this.label27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(10, 546);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(292, 20);
            this.label27.TabIndex = 10;
            this.label27.Text = "Totale saldo:";
            // 
            // txtTot
            // 
            this.txtTot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtTot.Location = new System.Drawing.Point(650, 542);
            this.txtTot.Name = "txtTot";
            this.txtTot.Size = new System.Drawing.Size(123, 20);
            this.txtTot.TabIndex = 13;
            // 
            // textPagato
            // 
            this.textPagato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textPagato.Location = new System.Drawing.Point(781, 542);
            this.textPagato.Name = "textPagato";
            this.textPagato.Size = new System.Drawing.Size(123, 20);
            this.textPagato.TabIndex = 14;
            // 
            // frmScadenze
            // 
            this.AcceptButton = this.btnRicerca;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(920, 574);
            this.Controls.Add(this.textPagato);
            this.Controls.Add(this.txtTot);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.dgvInformation);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmScadenze";
            this.Text = "Scadenze";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmScadenze_FormClosing);
            this.Load += new System.EventHandler(this.frmScadenze_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtAnno;
        private System.Windows.Forms.DateTimePicker dataAl;
        private System.Windows.Forms.DateTimePicker dataDal;
        private System.Windows.Forms.CheckBox ckeOpen;
        private System.Windows.Forms.CheckBox ckeClose;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox tipoDocComboBox;
        private System.Windows.Forms.ComboBox cboClienti;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnRicerca;
        private System.Windows.Forms.DataGridView dgvInformation;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtTot;
        private System.Windows.Forms.TextBox textPagato;
        private System.Windows.Forms.ComboBox idTab_TipoPagamentoComboBox;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox ckeRate;
        private System.Windows.Forms.CheckBox ckeClientiGroup;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.DataGridViewTextBoxColumn idFattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn Ragione;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipiFatture;
        private System.Windows.Forms.DataGridViewLinkColumn nfattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn Note;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nome;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataFattura;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataScadenza;
        private System.Windows.Forms.DataGridViewTextBoxColumn ImpRata;
        private System.Windows.Forms.DataGridViewTextBoxColumn ImportoPagato;
        private System.Windows.Forms.DataGridViewTextBoxColumn Residuo;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdTab_Cliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn StatoSdi;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipoDoc;
    }
}
