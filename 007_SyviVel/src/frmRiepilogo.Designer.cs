namespace SyviVel
{
    partial class frmRiepilogo
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ture se le risorse gestite devono essere eliminate; false in caso contrario.</param>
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
            System.Windows.Forms.Label agenteLabel;
            System.Windows.Forms.Label dataFatturaLabel;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label1;
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckeFatture = new System.Windows.Forms.CheckBox();
            this.ckeCorr = new System.Windows.Forms.CheckBox();
            this.ckeFattAcq = new System.Windows.Forms.CheckBox();
            this.agenteComboBox = new System.Windows.Forms.ComboBox();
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
            agenteLabel = new System.Windows.Forms.Label();
            dataFatturaLabel = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // agenteLabel
            // 
            agenteLabel.AutoSize = true;
            agenteLabel.Location = new System.Drawing.Point(40, 87);
            agenteLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            agenteLabel.Name = "agenteLabel";
            agenteLabel.Size = new System.Drawing.Size(84, 17);
            agenteLabel.TabIndex = 36;
            agenteLabel.Text = "Pagamento:";
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(57, 155);
            dataFatturaLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(67, 17);
            dataFatturaLabel.TabIndex = 31;
            dataFatturaLabel.Text = "Data Dal:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(67, 121);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(57, 17);
            label6.TabIndex = 308;
            label6.Text = "Agente:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(66, 185);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(58, 17);
            label1.TabIndex = 309;
            label1.Text = "Data Al:";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.ckeFatture);
            this.groupBox1.Controls.Add(this.ckeCorr);
            this.groupBox1.Controls.Add(this.ckeFattAcq);
            this.groupBox1.Controls.Add(label1);
            this.groupBox1.Controls.Add(label6);
            this.groupBox1.Controls.Add(this.agenteComboBox);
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
            this.groupBox1.Location = new System.Drawing.Point(4, 1);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(737, 224);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // ckeFatture
            // 
            this.ckeFatture.AutoSize = true;
            this.ckeFatture.Location = new System.Drawing.Point(516, 121);
            this.ckeFatture.Margin = new System.Windows.Forms.Padding(4);
            this.ckeFatture.Name = "ckeFatture";
            this.ckeFatture.Size = new System.Drawing.Size(127, 21);
            this.ckeFatture.TabIndex = 312;
            this.ckeFatture.Text = "Fatture Vendita";
            this.ckeFatture.UseVisualStyleBackColor = true;
            // 
            // ckeCorr
            // 
            this.ckeCorr.AutoSize = true;
            this.ckeCorr.Location = new System.Drawing.Point(516, 179);
            this.ckeCorr.Margin = new System.Windows.Forms.Padding(4);
            this.ckeCorr.Name = "ckeCorr";
            this.ckeCorr.Size = new System.Drawing.Size(104, 21);
            this.ckeCorr.TabIndex = 311;
            this.ckeCorr.Text = "Corrispettivi";
            this.ckeCorr.UseVisualStyleBackColor = true;
            // 
            // ckeFattAcq
            // 
            this.ckeFattAcq.AutoSize = true;
            this.ckeFattAcq.Location = new System.Drawing.Point(516, 150);
            this.ckeFattAcq.Margin = new System.Windows.Forms.Padding(4);
            this.ckeFattAcq.Name = "ckeFattAcq";
            this.ckeFattAcq.Size = new System.Drawing.Size(133, 21);
            this.ckeFattAcq.TabIndex = 310;
            this.ckeFattAcq.Text = "Fatture Acquisto";
            this.ckeFattAcq.UseVisualStyleBackColor = true;
            // 
            // agenteComboBox
            // 
            this.agenteComboBox.FormattingEnabled = true;
            this.agenteComboBox.Location = new System.Drawing.Point(136, 117);
            this.agenteComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.agenteComboBox.Name = "agenteComboBox";
            this.agenteComboBox.Size = new System.Drawing.Size(341, 24);
            this.agenteComboBox.TabIndex = 307;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(12, 20);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(112, 17);
            this.linkLabel1.TabIndex = 306;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Cliente/fornitore:";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // idTab_TipoPagamentoComboBox
            // 
            this.idTab_TipoPagamentoComboBox.FormattingEnabled = true;
            this.idTab_TipoPagamentoComboBox.Location = new System.Drawing.Point(136, 84);
            this.idTab_TipoPagamentoComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.idTab_TipoPagamentoComboBox.Name = "idTab_TipoPagamentoComboBox";
            this.idTab_TipoPagamentoComboBox.Size = new System.Drawing.Size(341, 24);
            this.idTab_TipoPagamentoComboBox.TabIndex = 35;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(515, 24);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 17);
            this.label4.TabIndex = 34;
            this.label4.Text = "ANNO:";
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(578, 20);
            this.txtAnno.Margin = new System.Windows.Forms.Padding(4);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(132, 22);
            this.txtAnno.TabIndex = 2;
            // 
            // dataAl
            // 
            this.dataAl.Location = new System.Drawing.Point(136, 180);
            this.dataAl.Margin = new System.Windows.Forms.Padding(4);
            this.dataAl.Name = "dataAl";
            this.dataAl.Size = new System.Drawing.Size(341, 22);
            this.dataAl.TabIndex = 32;
            this.dataAl.ValueChanged += new System.EventHandler(this.dataAl_ValueChanged);
            // 
            // dataDal
            // 
            this.dataDal.Location = new System.Drawing.Point(136, 150);
            this.dataDal.Margin = new System.Windows.Forms.Padding(4);
            this.dataDal.Name = "dataDal";
            this.dataDal.Size = new System.Drawing.Size(341, 22);
            this.dataDal.TabIndex = 30;
            this.dataDal.ValueChanged += new System.EventHandler(this.dataDal_ValueChanged);
            // 
            // ckeOpen
            // 
            this.ckeOpen.AutoSize = true;
            this.ckeOpen.Location = new System.Drawing.Point(516, 92);
            this.ckeOpen.Margin = new System.Windows.Forms.Padding(4);
            this.ckeOpen.Name = "ckeOpen";
            this.ckeOpen.Size = new System.Drawing.Size(148, 21);
            this.ckeOpen.TabIndex = 29;
            this.ckeOpen.Text = "Documento Aperto";
            this.ckeOpen.UseVisualStyleBackColor = true;
            // 
            // ckeClose
            // 
            this.ckeClose.AutoSize = true;
            this.ckeClose.Location = new System.Drawing.Point(516, 64);
            this.ckeClose.Margin = new System.Windows.Forms.Padding(4);
            this.ckeClose.Name = "ckeClose";
            this.ckeClose.Size = new System.Drawing.Size(149, 21);
            this.ckeClose.TabIndex = 28;
            this.ckeClose.Text = "Documento Chiuso";
            this.ckeClose.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 53);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(116, 17);
            this.label3.TabIndex = 27;
            this.label3.Text = "Tipo Documento:";
            // 
            // tipoDocComboBox
            // 
            this.tipoDocComboBox.FormattingEnabled = true;
            this.tipoDocComboBox.Location = new System.Drawing.Point(136, 49);
            this.tipoDocComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.tipoDocComboBox.Name = "tipoDocComboBox";
            this.tipoDocComboBox.Size = new System.Drawing.Size(341, 24);
            this.tipoDocComboBox.TabIndex = 3;
            // 
            // cboClienti
            // 
            this.cboClienti.FormattingEnabled = true;
            this.cboClienti.Location = new System.Drawing.Point(136, 16);
            this.cboClienti.Margin = new System.Windows.Forms.Padding(4);
            this.cboClienti.Name = "cboClienti";
            this.cboClienti.Size = new System.Drawing.Size(341, 24);
            this.cboClienti.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(567, 233);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(85, 58);
            this.button1.TabIndex = 21;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(660, 233);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(81, 58);
            this.button2.TabIndex = 20;
            this.button2.Text = "Stampa";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // frmRiepilogo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(746, 295);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRiepilogo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Riepilogo";
            this.Load += new System.EventHandler(this.frmRiepilogo_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ComboBox idTab_TipoPagamentoComboBox;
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
        private System.Windows.Forms.ComboBox agenteComboBox;
        private System.Windows.Forms.CheckBox ckeFatture;
        private System.Windows.Forms.CheckBox ckeCorr;
        private System.Windows.Forms.CheckBox ckeFattAcq;
    }
}
