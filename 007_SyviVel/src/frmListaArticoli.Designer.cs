namespace SyviVel
{
    partial class frmListaArticoli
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.ckeAcquisto = new System.Windows.Forms.CheckBox();
            this.ckeListiniIvati = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cboFornitore = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSottoCat = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbCategorie = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCodBarre = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCodice = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDescr = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnRicerca = new System.Windows.Forms.Button();
            this.dtgArticoli = new System.Windows.Forms.DataGridView();
            this.IdArticolo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descrArt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodBarre = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ArtIva = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListA1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListB2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListC2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrezzoForn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Ragione = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeCatArt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nomesotto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeMarca = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ConRitAcc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdUnita = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ListC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrezzoForn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgArticoli)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.button4);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.ckeAcquisto);
            this.groupBox1.Controls.Add(this.ckeListiniIvati);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cboFornitore);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cmbSottoCat);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.cmbCategorie);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtCodBarre);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtCodice);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtDescr);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.btnRicerca);
            this.groupBox1.Location = new System.Drawing.Point(4, 1);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(1008, 123);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(762, 52);
            this.button4.Margin = new System.Windows.Forms.Padding(4);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(79, 34);
            this.button4.TabIndex = 8;
            this.button4.Text = "Nuovo";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(762, 14);
            this.button3.Margin = new System.Windows.Forms.Padding(4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(79, 34);
            this.button3.TabIndex = 7;
            this.button3.Text = "Modifica";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // ckeAcquisto
            // 
            this.ckeAcquisto.AutoSize = true;
            this.ckeAcquisto.Location = new System.Drawing.Point(785, 90);
            this.ckeAcquisto.Margin = new System.Windows.Forms.Padding(4);
            this.ckeAcquisto.Name = "ckeAcquisto";
            this.ckeAcquisto.Size = new System.Drawing.Size(118, 21);
            this.ckeAcquisto.TabIndex = 78;
            this.ckeAcquisto.Text = "Acquisto Ivato";
            this.ckeAcquisto.UseVisualStyleBackColor = true;
            // 
            // ckeListiniIvati
            // 
            this.ckeListiniIvati.AutoSize = true;
            this.ckeListiniIvati.Location = new System.Drawing.Point(682, 90);
            this.ckeListiniIvati.Margin = new System.Windows.Forms.Padding(4);
            this.ckeListiniIvati.Name = "ckeListiniIvati";
            this.ckeListiniIvati.Size = new System.Drawing.Size(95, 21);
            this.ckeListiniIvati.TabIndex = 77;
            this.ckeListiniIvati.Text = "Listini Ivati";
            this.ckeListiniIvati.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(395, 86);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 17);
            this.label4.TabIndex = 76;
            this.label4.Text = "Fornitore:";
            // 
            // cboFornitore
            // 
            this.cboFornitore.FormattingEnabled = true;
            this.cboFornitore.Location = new System.Drawing.Point(470, 81);
            this.cboFornitore.Margin = new System.Windows.Forms.Padding(4);
            this.cboFornitore.Name = "cboFornitore";
            this.cboFornitore.Size = new System.Drawing.Size(182, 24);
            this.cboFornitore.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(352, 52);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(110, 17);
            this.label5.TabIndex = 74;
            this.label5.Text = "Sotto Categoria:";
            // 
            // cmbSottoCat
            // 
            this.cmbSottoCat.FormattingEnabled = true;
            this.cmbSottoCat.Location = new System.Drawing.Point(470, 48);
            this.cmbSottoCat.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSottoCat.Name = "cmbSottoCat";
            this.cmbSottoCat.Size = new System.Drawing.Size(182, 24);
            this.cmbSottoCat.TabIndex = 4;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(388, 17);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(73, 17);
            this.label18.TabIndex = 73;
            this.label18.Text = "Categoria:";
            // 
            // cmbCategorie
            // 
            this.cmbCategorie.FormattingEnabled = true;
            this.cmbCategorie.Location = new System.Drawing.Point(470, 14);
            this.cmbCategorie.Margin = new System.Windows.Forms.Padding(4);
            this.cmbCategorie.Name = "cmbCategorie";
            this.cmbCategorie.Size = new System.Drawing.Size(182, 24);
            this.cmbCategorie.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(35, 84);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 17);
            this.label3.TabIndex = 30;
            this.label3.Text = "Codice a barre:";
            // 
            // txtCodBarre
            // 
            this.txtCodBarre.Location = new System.Drawing.Point(148, 80);
            this.txtCodBarre.Margin = new System.Windows.Forms.Padding(4);
            this.txtCodBarre.Name = "txtCodBarre";
            this.txtCodBarre.Size = new System.Drawing.Size(187, 22);
            this.txtCodBarre.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 18);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 17);
            this.label2.TabIndex = 28;
            this.label2.Text = "Codice Articolo:";
            // 
            // txtCodice
            // 
            this.txtCodice.Location = new System.Drawing.Point(148, 14);
            this.txtCodice.Margin = new System.Windows.Forms.Padding(4);
            this.txtCodice.Name = "txtCodice";
            this.txtCodice.Size = new System.Drawing.Size(187, 22);
            this.txtCodice.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 50);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 17);
            this.label1.TabIndex = 26;
            this.label1.Text = "Descrizione Articolo:";
            // 
            // txtDescr
            // 
            this.txtDescr.Location = new System.Drawing.Point(148, 47);
            this.txtDescr.Margin = new System.Windows.Forms.Padding(4);
            this.txtDescr.Name = "txtDescr";
            this.txtDescr.Size = new System.Drawing.Size(187, 22);
            this.txtDescr.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(925, 14);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(68, 73);
            this.button1.TabIndex = 10;
            this.button1.Text = "Chiudi";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(849, 14);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(68, 73);
            this.button2.TabIndex = 9;
            this.button2.Text = "Stampa";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnRicerca
            // 
            this.btnRicerca.Location = new System.Drawing.Point(682, 14);
            this.btnRicerca.Margin = new System.Windows.Forms.Padding(4);
            this.btnRicerca.Name = "btnRicerca";
            this.btnRicerca.Size = new System.Drawing.Size(72, 72);
            this.btnRicerca.TabIndex = 6;
            this.btnRicerca.Text = "Ricerca";
            this.btnRicerca.UseVisualStyleBackColor = true;
            this.btnRicerca.Click += new System.EventHandler(this.btnRicerca_Click);
            // 
            // dtgArticoli
            // 
            this.dtgArticoli.AllowUserToAddRows = false;
            this.dtgArticoli.AllowUserToDeleteRows = false;
            this.dtgArticoli.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtgArticoli.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgArticoli.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdArticolo,
            this.descrArt,
            this.Cod,
            this.CodBarre,
            this.ArtIva,
            this.ListA1,
            this.ListB2,
            this.ListC2,
            this.PrezzoForn2,
            this.Ragione,
            this.NomeCatArt,
            this.Nomesotto,
            this.NomeMarca,
            this.ConRitAcc,
            this.IdUnita,
            this.ListA,
            this.ListB,
            this.ListC,
            this.PrezzoForn});
            this.dtgArticoli.Location = new System.Drawing.Point(4, 132);
            this.dtgArticoli.Margin = new System.Windows.Forms.Padding(4);
            this.dtgArticoli.Name = "dtgArticoli";
            this.dtgArticoli.Size = new System.Drawing.Size(1010, 469);
            this.dtgArticoli.TabIndex = 11;
            this.dtgArticoli.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgArticoli_CellClick);
            this.dtgArticoli.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtgArticoli_CellDoubleClick);
            this.dtgArticoli.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dtgArticoli_KeyDown);
            // 
            // IdArticolo
            // 
            this.IdArticolo.DataPropertyName = "IdArticolo";
            this.IdArticolo.HeaderText = "IdArticolo";
            this.IdArticolo.Name = "IdArticolo";
            this.IdArticolo.Visible = false;
            // 
            // descrArt
            // 
            this.descrArt.DataPropertyName = "descrArt";
            this.descrArt.HeaderText = "Descrizione";
            this.descrArt.Name = "descrArt";
            this.descrArt.Width = 200;
            // 
            // Cod
            // 
            this.Cod.DataPropertyName = "Cod";
            this.Cod.HeaderText = "Codice";
            this.Cod.Name = "Cod";
            // 
            // CodBarre
            // 
            this.CodBarre.DataPropertyName = "CodBarre";
            this.CodBarre.HeaderText = "Codice Barre";
            this.CodBarre.Name = "CodBarre";
            this.CodBarre.Width = 120;
            // 
            // ArtIva
            // 
            this.ArtIva.DataPropertyName = "ArtIva";
            this.ArtIva.HeaderText = "Iva";
            this.ArtIva.Name = "ArtIva";
            this.ArtIva.Width = 40;
            // 
            // ListA1
            // 
            this.ListA1.DataPropertyName = "ListA1";
            dataGridViewCellStyle1.Format = "C2";
            dataGridViewCellStyle1.NullValue = "0";
            this.ListA1.DefaultCellStyle = dataGridViewCellStyle1;
            this.ListA1.HeaderText = "Listino A";
            this.ListA1.Name = "ListA1";
            this.ListA1.Width = 80;
            // 
            // ListB2
            // 
            this.ListB2.DataPropertyName = "ListB1";
            dataGridViewCellStyle2.Format = "C2";
            dataGridViewCellStyle2.NullValue = "0";
            this.ListB2.DefaultCellStyle = dataGridViewCellStyle2;
            this.ListB2.HeaderText = "Listino B";
            this.ListB2.Name = "ListB2";
            this.ListB2.Width = 80;
            // 
            // ListC2
            // 
            this.ListC2.DataPropertyName = "ListC1";
            dataGridViewCellStyle3.Format = "C2";
            dataGridViewCellStyle3.NullValue = "0";
            this.ListC2.DefaultCellStyle = dataGridViewCellStyle3;
            this.ListC2.HeaderText = "Listino C";
            this.ListC2.Name = "ListC2";
            this.ListC2.Width = 80;
            // 
            // PrezzoForn2
            // 
            this.PrezzoForn2.DataPropertyName = "PrezzoForn1";
            dataGridViewCellStyle4.Format = "C2";
            dataGridViewCellStyle4.NullValue = "0";
            this.PrezzoForn2.DefaultCellStyle = dataGridViewCellStyle4;
            this.PrezzoForn2.HeaderText = "Acquisto";
            this.PrezzoForn2.Name = "PrezzoForn2";
            this.PrezzoForn2.Width = 80;
            // 
            // Ragione
            // 
            this.Ragione.DataPropertyName = "Ragione";
            this.Ragione.HeaderText = "Fornitore";
            this.Ragione.Name = "Ragione";
            // 
            // NomeCatArt
            // 
            this.NomeCatArt.DataPropertyName = "NomeCatArt";
            this.NomeCatArt.HeaderText = "Categoria";
            this.NomeCatArt.Name = "NomeCatArt";
            this.NomeCatArt.Width = 80;
            // 
            // Nomesotto
            // 
            this.Nomesotto.DataPropertyName = "Nomesotto";
            this.Nomesotto.HeaderText = "Sotto categoria";
            this.Nomesotto.Name = "Nomesotto";
            this.Nomesotto.Width = 80;
            // 
            // NomeMarca
            // 
            this.NomeMarca.DataPropertyName = "NomeMarca";
            this.NomeMarca.HeaderText = "Marca";
            this.NomeMarca.Name = "NomeMarca";
            this.NomeMarca.Width = 80;
            // 
            // ConRitAcc
            // 
            this.ConRitAcc.DataPropertyName = "ConRitAcc";
            this.ConRitAcc.HeaderText = "ConRitAcc";
            this.ConRitAcc.Name = "ConRitAcc";
            this.ConRitAcc.Visible = false;
            // 
            // IdUnita
            // 
            this.IdUnita.DataPropertyName = "IdUnita";
            this.IdUnita.HeaderText = "IdUnita";
            this.IdUnita.Name = "IdUnita";
            this.IdUnita.Visible = false;
            // 
            // ListA
            // 
            this.ListA.DataPropertyName = "ListA";
            this.ListA.HeaderText = "ListA";
            this.ListA.Name = "ListA";
            this.ListA.Visible = false;
            // 
            // ListB
            // 
            this.ListB.DataPropertyName = "ListB";
            this.ListB.HeaderText = "ListB";
            this.ListB.Name = "ListB";
            this.ListB.Visible = false;
            // 
            // ListC
            // 
            this.ListC.DataPropertyName = "ListC";
            this.ListC.HeaderText = "ListC";
            this.ListC.Name = "ListC";
            this.ListC.Visible = false;
            // 
            // PrezzoForn
            // 
            this.PrezzoForn.DataPropertyName = "PrezzoForn";
            this.PrezzoForn.HeaderText = "PrezzoForn";
            this.PrezzoForn.Name = "PrezzoForn";
            this.PrezzoForn.Visible = false;
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 606);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip.Size = new System.Drawing.Size(1027, 25);
            this.statusStrip.TabIndex = 38;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(44, 20);
            this.toolStripStatusLabel.Text = "Stato";
            // 
            // frmListaArticoli
            // 
            this.AcceptButton = this.btnRicerca;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(1027, 631);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.dtgArticoli);
            this.Controls.Add(this.groupBox1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmListaArticoli";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lista Articoli";
            this.Load += new System.EventHandler(this.frmListaArticoli_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmListaArticoli_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtgArticoli)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnRicerca;
        private System.Windows.Forms.DataGridView dtgArticoli;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCodBarre;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtCodice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDescr;
        private System.Windows.Forms.CheckBox ckeAcquisto;
        private System.Windows.Forms.CheckBox ckeListiniIvati;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboFornitore;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbSottoCat;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbCategorie;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdArticolo;
        private System.Windows.Forms.DataGridViewTextBoxColumn descrArt;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cod;
        private System.Windows.Forms.DataGridViewTextBoxColumn CodBarre;
        private System.Windows.Forms.DataGridViewTextBoxColumn ArtIva;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListA1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListB2;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListC2;
        private System.Windows.Forms.DataGridViewTextBoxColumn PrezzoForn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Ragione;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeCatArt;
        private System.Windows.Forms.DataGridViewTextBoxColumn Nomesotto;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeMarca;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConRitAcc;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdUnita;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListA;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListB;
        private System.Windows.Forms.DataGridViewTextBoxColumn ListC;
        private System.Windows.Forms.DataGridViewTextBoxColumn PrezzoForn;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
    }
}
