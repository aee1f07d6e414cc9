namespace SyviVel
{
    public partial class frmDocumento
    {
        /// <summary>
        /// Designer-built layout; line items and instalments bind through the header binding
        /// source.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1, label2, label3, agenteLabel, dataFatturaLabel, ragioneLabel, tipoDocLabel, scontoDocLabel, label4, dataFornitoreLabel, nddtLabel, nFornitoreLabel, dataInizioPagLabel, descr1Label, noteLabel, label5, ritenutaAccontoLabel, impRataLabel, label6, label7, label8, label9, label10, label11, label12, label13, label14, label15, label16, label17, label18, label19, label20, label21, label22, label23, label24, label25, label26, label27, label28, label29, label32, label33, label30, label31, label34, label35, label36, label40, label39, lotteriaLabel, label41, label42, label43, idFatturaLabel, label37;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDocumento));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            tab_testaBindingNavigator = new System.Windows.Forms.BindingNavigator(components);
            bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            tab_testaBindingSource = new System.Windows.Forms.BindingSource(components);
            bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            tab_testaBindingNavigatorSaveItem = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            BindingChiudi = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            toolStripButton9 = new System.Windows.Forms.ToolStripButton();
            Pagamenti = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            button2 = new System.Windows.Forms.Button();
            tab_DettagliDataGridView = new System.Windows.Forms.DataGridView();
            idDettaglioFatturaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            idTabFatturaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            codArtDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            descrizioneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            quantitaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            unitamDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            unitarioDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            scontoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            sconto1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            sconto2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ivaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            importoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            acquistoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            soggettoRitAccDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            magDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            caricatoDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            noteDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            listinoADataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            listinoBDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            listinoCDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            speseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            nlottoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            scadeLottoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            idMagDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            idCaricoLottoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ricaricoADataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ricaricoBDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ricaricoCDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fECTDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            fECVDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            numeroDDTDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataDDTDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            riferimentoAmministrazioneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            altriDatiGestionaliDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CodArticolo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tab_DettagliBindingSource = new System.Windows.Forms.BindingSource(components);
            tabPage2 = new System.Windows.Forms.TabPage();
            dgvInformation = new System.Windows.Forms.DataGridView();
            idArticolo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            TipiFatture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            nfattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DataFattura = new System.Windows.Forms.DataGridViewTextBoxColumn();
            CodArt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            DescrArt = new System.Windows.Forms.DataGridViewLinkColumn();
            Unitario = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Quantita = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Importo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Sconto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Acquisto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tabPage10 = new System.Windows.Forms.TabPage();
            ratesDataGridView = new System.Windows.Forms.DataGridView();
            idPagamento = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ImportoRata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Pagato = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Residuo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn30 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn46 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Idrata = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ratesBindingSource = new System.Windows.Forms.BindingSource(components);
            agenteComboBox = new System.Windows.Forms.ComboBox();
            idTab_TipoPagamentoComboBox = new System.Windows.Forms.ComboBox();
            letteraNumerazioneTextBox = new System.Windows.Forms.TextBox();
            txtDatiCli = new System.Windows.Forms.TextBox();
            annoTextBox = new System.Windows.Forms.TextBox();
            nDocumentoTextBox = new System.Windows.Forms.TextBox();
            tipoDocComboBox = new System.Windows.Forms.ComboBox();
            dataFatturaDateTimePicker = new System.Windows.Forms.DateTimePicker();
            nfatturaTextBox = new System.Windows.Forms.TextBox();
            ragioneComboBox = new System.Windows.Forms.ComboBox();
            totIVATextBox = new System.Windows.Forms.TextBox();
            totImponibileTextBox = new System.Windows.Forms.TextBox();
            impRataTextBox = new System.Windows.Forms.TextBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            scontoDocTextBox1 = new System.Windows.Forms.TextBox();
            scontoDocTextBox = new System.Windows.Forms.TextBox();
            tabControl2 = new System.Windows.Forms.TabControl();
            tabPage4 = new System.Windows.Forms.TabPage();
            ckeXMLInviato = new System.Windows.Forms.CheckBox();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            button1 = new System.Windows.Forms.Button();
            evasaCheckBox = new System.Windows.Forms.CheckBox();
            tabPage5 = new System.Windows.Forms.TabPage();
            descr1TextBox = new System.Windows.Forms.TextBox();
            dataDDTFornPagDateTimePicker = new System.Windows.Forms.DateTimePicker();
            nFornitoreTextBox = new System.Windows.Forms.TextBox();
            nddtTextBox = new System.Windows.Forms.TextBox();
            dataFornitoreDateTimePicker = new System.Windows.Forms.DateTimePicker();
            tabPage9 = new System.Windows.Forms.TabPage();
            txtNcolli = new System.Windows.Forms.TextBox();
            txtDataTrasporto = new System.Windows.Forms.TextBox();
            cboTrasporto = new System.Windows.Forms.ComboBox();
            cboAspetto = new System.Windows.Forms.ComboBox();
            cboCausale = new System.Windows.Forms.ComboBox();
            cboPorto = new System.Windows.Forms.ComboBox();
            txtCap = new System.Windows.Forms.TextBox();
            txtPR = new System.Windows.Forms.TextBox();
            txtLocalita = new System.Windows.Forms.TextBox();
            txtIndirizzo = new System.Windows.Forms.TextBox();
            tabPage6 = new System.Windows.Forms.TabPage();
            descr2TextBox = new System.Windows.Forms.TextBox();
            noteTextBox = new System.Windows.Forms.TextBox();
            tabPage7 = new System.Windows.Forms.TabPage();
            button5 = new System.Windows.Forms.Button();
            button4 = new System.Windows.Forms.Button();
            txtUnivocoXML = new System.Windows.Forms.TextBox();
            idFatturaTextBox = new System.Windows.Forms.TextBox();
            cboUtente = new System.Windows.Forms.ComboBox();
            txtCausaPag = new System.Windows.Forms.TextBox();
            cboTipoRitenuta = new System.Windows.Forms.ComboBox();
            data_ModificaDateTimePicker = new System.Windows.Forms.DateTimePicker();
            impRitenutaTextBox1 = new System.Windows.Forms.TextBox();
            ritenutaAccontoTextBox = new System.Windows.Forms.TextBox();
            tabPage8 = new System.Windows.Forms.TabPage();
            cboEsigibilita = new System.Windows.Forms.ComboBox();
            txtCUP2 = new System.Windows.Forms.TextBox();
            txtDataInfoDoc2 = new System.Windows.Forms.DateTimePicker();
            txtCIG2 = new System.Windows.Forms.TextBox();
            txtDatiN2 = new System.Windows.Forms.TextBox();
            cboInfo2 = new System.Windows.Forms.ComboBox();
            txtCUP1 = new System.Windows.Forms.TextBox();
            txtDataInfoDoc1 = new System.Windows.Forms.DateTimePicker();
            txtCIG1 = new System.Windows.Forms.TextBox();
            txtDatiN1 = new System.Windows.Forms.TextBox();
            cboInfo1 = new System.Windows.Forms.ComboBox();
            txtCUP = new System.Windows.Forms.TextBox();
            txtDataInfoDoc = new System.Windows.Forms.DateTimePicker();
            txtCIG = new System.Windows.Forms.TextBox();
            txtDatiN = new System.Windows.Forms.TextBox();
            cboInfo = new System.Windows.Forms.ComboBox();
            txtImpBollo = new System.Windows.Forms.TextBox();
            ckeBollo = new System.Windows.Forms.CheckBox();
            txtCausale = new System.Windows.Forms.TextBox();
            tabPage3 = new System.Windows.Forms.TabPage();
            button6 = new System.Windows.Forms.Button();
            txtProgDC = new System.Windows.Forms.TextBox();
            ckeInsertdaPalm = new System.Windows.Forms.CheckBox();
            button3 = new System.Windows.Forms.Button();
            txtStatosdi = new System.Windows.Forms.TextBox();
            txtDescSdi = new System.Windows.Forms.TextBox();
            linkLabel2 = new System.Windows.Forms.LinkLabel();
            txtidtrx = new System.Windows.Forms.TextBox();
            txtLotteria = new System.Windows.Forms.TextBox();
            statusStrip = new System.Windows.Forms.StatusStrip();
            toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            folderBrowserDialogXML = new System.Windows.Forms.FolderBrowserDialog();
            toolStampa80 = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            agenteLabel = new System.Windows.Forms.Label();
            dataFatturaLabel = new System.Windows.Forms.Label();
            ragioneLabel = new System.Windows.Forms.Label();
            tipoDocLabel = new System.Windows.Forms.Label();
            scontoDocLabel = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            dataFornitoreLabel = new System.Windows.Forms.Label();
            nddtLabel = new System.Windows.Forms.Label();
            nFornitoreLabel = new System.Windows.Forms.Label();
            dataInizioPagLabel = new System.Windows.Forms.Label();
            descr1Label = new System.Windows.Forms.Label();
            noteLabel = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            ritenutaAccontoLabel = new System.Windows.Forms.Label();
            impRataLabel = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label24 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            label33 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            label34 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            label36 = new System.Windows.Forms.Label();
            label40 = new System.Windows.Forms.Label();
            label39 = new System.Windows.Forms.Label();
            lotteriaLabel = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            label42 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            idFatturaLabel = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(tab_testaBindingNavigator)).BeginInit();
            tab_testaBindingNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tab_testaBindingSource)).BeginInit();
            Pagamenti.SuspendLayout();
            tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tab_DettagliDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tab_DettagliBindingSource)).BeginInit();
            tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvInformation)).BeginInit();
            tabPage10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ratesDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ratesBindingSource).BeginInit();
            groupBox2.SuspendLayout();
            tabControl2.SuspendLayout();
            tabPage4.SuspendLayout();
            tabPage5.SuspendLayout();
            tabPage9.SuspendLayout();
            tabPage6.SuspendLayout();
            tabPage7.SuspendLayout();
            tabPage8.SuspendLayout();
            tabPage3.SuspendLayout();
            statusStrip.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 47);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(57, 13);
            label1.TabIndex = 13;
            label1.Text = "Imponibile:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(38, 71);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(27, 13);
            label2.TabIndex = 15;
            label2.Text = "IVA:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 97);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(52, 13);
            label3.TabIndex = 17;
            label3.Text = "TOTALE:";
            // 
            // agenteLabel
            // 
            agenteLabel.AutoSize = true;
            agenteLabel.Location = new System.Drawing.Point(457, 61);
            agenteLabel.Name = "agenteLabel";
            agenteLabel.Size = new System.Drawing.Size(64, 13);
            agenteLabel.TabIndex = 18;
            agenteLabel.Text = "Pagamento:";
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(489, 9);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(33, 13);
            dataFatturaLabel.TabIndex = 1;
            dataFatturaLabel.Text = "Data:";
            // 
            // ragioneLabel
            // 
            ragioneLabel.AutoSize = true;
            ragioneLabel.Location = new System.Drawing.Point(6, 12);
            ragioneLabel.Name = "ragioneLabel";
            ragioneLabel.Size = new System.Drawing.Size(0, 13);
            ragioneLabel.TabIndex = 8;
            // 
            // tipoDocLabel
            // 
            tipoDocLabel.AutoSize = true;
            tipoDocLabel.Location = new System.Drawing.Point(490, 34);
            tipoDocLabel.Name = "tipoDocLabel";
            tipoDocLabel.Size = new System.Drawing.Size(31, 13);
            tipoDocLabel.TabIndex = 19;
            tipoDocLabel.Text = "Tipo:";
            // 
            // scontoDocLabel
            // 
            scontoDocLabel.AutoSize = true;
            scontoDocLabel.Location = new System.Drawing.Point(6, 21);
            scontoDocLabel.Name = "scontoDocLabel";
            scontoDocLabel.Size = new System.Drawing.Size(58, 13);
            scontoDocLabel.TabIndex = 24;
            scontoDocLabel.Text = "Sconto % :";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(6, 38);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(112, 42);
            label4.TabIndex = 301;
            label4.Text = "Dati contatto(Indirizzo, telefono, mail..)";
            // 
            // dataFornitoreLabel
            // 
            dataFornitoreLabel.AutoSize = true;
            dataFornitoreLabel.Location = new System.Drawing.Point(23, 17);
            dataFornitoreLabel.Name = "dataFornitoreLabel";
            dataFornitoreLabel.Size = new System.Drawing.Size(77, 13);
            dataFornitoreLabel.TabIndex = 0;
            dataFornitoreLabel.Text = "Data Fornitore:";
            // 
            // nddtLabel
            // 
            nddtLabel.AutoSize = true;
            nddtLabel.Location = new System.Drawing.Point(441, 38);
            nddtLabel.Name = "nddtLabel";
            nddtLabel.Size = new System.Drawing.Size(65, 13);
            nddtLabel.TabIndex = 2;
            nddtLabel.Text = "Numero ddt:";
            // 
            // nFornitoreLabel
            // 
            nFornitoreLabel.AutoSize = true;
            nFornitoreLabel.Location = new System.Drawing.Point(44, 42);
            nFornitoreLabel.Name = "nFornitoreLabel";
            nFornitoreLabel.Size = new System.Drawing.Size(58, 13);
            nFornitoreLabel.TabIndex = 4;
            nFornitoreLabel.Text = "N° Fattura:";
            // 
            // dataInizioPagLabel
            // 
            dataInizioPagLabel.AutoSize = true;
            dataInizioPagLabel.Location = new System.Drawing.Point(426, 16);
            dataInizioPagLabel.Name = "dataInizioPagLabel";
            dataInizioPagLabel.Size = new System.Drawing.Size(78, 13);
            dataInizioPagLabel.TabIndex = 6;
            dataInizioPagLabel.Text = "Data ddt Forn.:";
            // 
            // descr1Label
            // 
            descr1Label.AutoSize = true;
            descr1Label.Location = new System.Drawing.Point(70, 68);
            descr1Label.Name = "descr1Label";
            descr1Label.Size = new System.Drawing.Size(33, 13);
            descr1Label.TabIndex = 8;
            descr1Label.Text = "Note:";
            // 
            // noteLabel
            // 
            noteLabel.AutoSize = true;
            noteLabel.Location = new System.Drawing.Point(20, 24);
            noteLabel.Name = "noteLabel";
            noteLabel.Size = new System.Drawing.Size(33, 13);
            noteLabel.TabIndex = 0;
            noteLabel.Text = "Note:";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(357, 24);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(52, 42);
            label5.TabIndex = 302;
            label5.Text = "Note interne:";
            // 
            // ritenutaAccontoLabel
            // 
            ritenutaAccontoLabel.AutoSize = true;
            ritenutaAccontoLabel.Location = new System.Drawing.Point(10, 42);
            ritenutaAccontoLabel.Name = "ritenutaAccontoLabel";
            ritenutaAccontoLabel.Size = new System.Drawing.Size(104, 13);
            ritenutaAccontoLabel.TabIndex = 0;
            ritenutaAccontoLabel.Text = "% Ritenuta Acconto:";
            // 
            // impRataLabel
            // 
            impRataLabel.AutoSize = true;
            impRataLabel.Location = new System.Drawing.Point(26, 67);
            impRataLabel.Name = "impRataLabel";
            impRataLabel.Size = new System.Drawing.Size(88, 13);
            impRataLabel.TabIndex = 2;
            impRataLabel.Text = "Importo Ritenuta:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(478, 88);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(44, 13);
            label6.TabIndex = 302;
            label6.Text = "Agente:";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(42, 15);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(74, 13);
            label7.TabIndex = 17;
            label7.Text = "Tipo Ritenuta:";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(10, 94);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(105, 13);
            label8.TabIndex = 18;
            label8.Text = "Causale Pagamento:";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(6, 18);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(48, 13);
            label9.TabIndex = 20;
            label9.Text = "Causale:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(9, 44);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(122, 13);
            label10.TabIndex = 308;
            label10.Text = "Informazioni documento:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(244, 46);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(18, 13);
            label11.TabIndex = 309;
            label11.Text = "N:";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(523, 44);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(28, 13);
            label12.TabIndex = 311;
            label12.Text = "CIG:";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(357, 46);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(24, 13);
            label13.TabIndex = 314;
            label13.Text = "del:";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(644, 44);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(32, 13);
            label14.TabIndex = 315;
            label14.Text = "CUP:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(644, 70);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(32, 13);
            label15.TabIndex = 325;
            label15.Text = "CUP:";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(357, 72);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(24, 13);
            label16.TabIndex = 324;
            label16.Text = "del:";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(523, 70);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(28, 13);
            label17.TabIndex = 321;
            label17.Text = "CIG:";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(244, 72);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(18, 13);
            label18.TabIndex = 319;
            label18.Text = "N:";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(9, 70);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(122, 13);
            label19.TabIndex = 318;
            label19.Text = "Informazioni documento:";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(644, 95);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(32, 13);
            label20.TabIndex = 335;
            label20.Text = "CUP:";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(357, 98);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(24, 13);
            label21.TabIndex = 334;
            label21.Text = "del:";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(523, 95);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(28, 13);
            label22.TabIndex = 331;
            label22.Text = "CIG:";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(244, 98);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(18, 13);
            label23.TabIndex = 329;
            label23.Text = "N:";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(9, 95);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(122, 13);
            label24.TabIndex = 328;
            label24.Text = "Informazioni documento:";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(33, 14);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(48, 13);
            label25.TabIndex = 22;
            label25.Text = "Indirizzo:";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(33, 39);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(47, 13);
            label26.TabIndex = 24;
            label26.Text = "Località:";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(26, 65);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(54, 13);
            label27.TabIndex = 26;
            label27.Text = "Provincia:";
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(255, 65);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(31, 13);
            label28.TabIndex = 28;
            label28.Text = "CAP:";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(369, 18);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(53, 13);
            label29.TabIndex = 338;
            label29.Text = "Esigibilità:";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(403, 89);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(86, 13);
            label32.TabIndex = 318;
            label32.Text = "Aspetto dei beni:";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(393, 62);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(96, 13);
            label33.TabIndex = 317;
            label33.Text = "Trasporto a carico:";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(458, 36);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(35, 13);
            label30.TabIndex = 314;
            label30.Text = "Porto:";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(444, 9);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(48, 13);
            label31.TabIndex = 313;
            label31.Text = "Causale:";
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(2, 90);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(77, 13);
            label34.TabIndex = 319;
            label34.Text = "Data trasporto:";
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(242, 90);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(43, 13);
            label35.TabIndex = 321;
            label35.Text = "N° colli:";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(610, 17);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(42, 13);
            label36.TabIndex = 21;
            label36.Text = "Utente:";
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new System.Drawing.Point(12, 29);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(51, 13);
            label40.TabIndex = 326;
            label40.Text = "DC idTrx:";
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Location = new System.Drawing.Point(7, 56);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(56, 13);
            label39.TabIndex = 316;
            label39.Text = "Progr. DC:";
            // 
            // lotteriaLabel
            // 
            lotteriaLabel.AutoSize = true;
            lotteriaLabel.Location = new System.Drawing.Point(18, 83);
            lotteriaLabel.Name = "Lotteria";
            lotteriaLabel.Size = new System.Drawing.Size(45, 13);
            lotteriaLabel.TabIndex = 315;
            lotteriaLabel.Text = "Lotteria:";
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new System.Drawing.Point(63, 3);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(127, 13);
            label41.TabIndex = 327;
            label41.Text = "Documento commerciale:";
            // 
            // label42
            // 
            label42.AutoSize = true;
            label42.Location = new System.Drawing.Point(402, 3);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(92, 13);
            label42.TabIndex = 328;
            label42.Text = "Fattura elettronica";
            // 
            // label43
            // 
            label43.AutoSize = true;
            label43.Location = new System.Drawing.Point(402, 44);
            label43.Name = "label43";
            label43.Size = new System.Drawing.Size(46, 13);
            label43.TabIndex = 329;
            label43.Text = "SDI esiti";
            // 
            // idFatturaLabel
            // 
            idFatturaLabel.AutoSize = true;
            idFatturaLabel.Location = new System.Drawing.Point(613, 45);
            idFatturaLabel.Name = "idFatturaLabel";
            idFatturaLabel.Size = new System.Drawing.Size(39, 13);
            idFatturaLabel.TabIndex = 315;
            idFatturaLabel.Text = "Indice:";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(577, 71);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(75, 13);
            label37.TabIndex = 325;
            label37.Text = "Univoco XML:";
            // 
            // tab_testaBindingNavigator
            // 
            tab_testaBindingNavigator.AddNewItem = bindingNavigatorAddNewItem;
            tab_testaBindingNavigator.BindingSource = tab_testaBindingSource;
            tab_testaBindingNavigator.CountItem = null;
            tab_testaBindingNavigator.DeleteItem = null;
            tab_testaBindingNavigator.ImageScalingSize = new System.Drawing.Size(20, 20);
            tab_testaBindingNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { bindingNavigatorAddNewItem, bindingNavigatorDeleteItem, toolStripSeparator2, tab_testaBindingNavigatorSaveItem, toolStripSeparator1, BindingChiudi, toolStripSeparator4, toolStripButton1, toolStripButton2, toolStripButton3, toolStripButton4, toolStripButton6, toolStripButton5, toolStripButton7, toolStripButton8, toolStripSeparator3, toolStripButton9, toolStripSeparator5, toolStampa80 });
            tab_testaBindingNavigator.Location = new System.Drawing.Point(0, 0);
            tab_testaBindingNavigator.MoveFirstItem = null;
            tab_testaBindingNavigator.MoveLastItem = null;
            tab_testaBindingNavigator.MoveNextItem = null;
            tab_testaBindingNavigator.MovePreviousItem = null;
            tab_testaBindingNavigator.Name = "tab_testaBindingNavigator";
            tab_testaBindingNavigator.PositionItem = null;
            tab_testaBindingNavigator.Size = new System.Drawing.Size(1030, 27);
            tab_testaBindingNavigator.TabIndex = 0;
            tab_testaBindingNavigator.Text = "bindingNavigator1";
            // 
            // bindingNavigatorAddNewItem
            // 
            bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorAddNewItem.Enabled = false;
            bindingNavigatorAddNewItem.Image = (System.Drawing.Image)resources.GetObject("bindingNavigatorAddNewItem.Image");
            bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            bindingNavigatorAddNewItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorAddNewItem.Size = new System.Drawing.Size(24, 24);
            bindingNavigatorAddNewItem.Text = "Aggiungi nuovo";
            bindingNavigatorAddNewItem.Click += new System.EventHandler(bindingNavigatorAddNewItem_Click);
            // 
            // tab_testaBindingSource
            // 
            tab_testaBindingSource.DataSource = typeof(clsDB.Tab_testa);
            // 
            // bindingNavigatorDeleteItem
            // 
            bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            bindingNavigatorDeleteItem.Image = (System.Drawing.Image)resources.GetObject("bindingNavigatorDeleteItem.Image");
            bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            bindingNavigatorDeleteItem.RightToLeftAutoMirrorImage = true;
            bindingNavigatorDeleteItem.Size = new System.Drawing.Size(24, 24);
            bindingNavigatorDeleteItem.Text = "Elimina";
            bindingNavigatorDeleteItem.Click += new System.EventHandler(bindingNavigatorDeleteItem_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tab_testaBindingNavigatorSaveItem
            // 
            tab_testaBindingNavigatorSaveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tab_testaBindingNavigatorSaveItem.Image = (System.Drawing.Image)resources.GetObject("tab_testaBindingNavigatorSaveItem.Image");
            tab_testaBindingNavigatorSaveItem.Name = "tab_testaBindingNavigatorSaveItem";
            tab_testaBindingNavigatorSaveItem.Size = new System.Drawing.Size(24, 24);
            tab_testaBindingNavigatorSaveItem.Text = "Salva dati";
            tab_testaBindingNavigatorSaveItem.Click += new System.EventHandler(tab_testaBindingNavigatorSaveItem_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // BindingChiudi
            // 
            BindingChiudi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            BindingChiudi.Image = (System.Drawing.Image)resources.GetObject("BindingChiudi.Image");
            BindingChiudi.ImageTransparentColor = System.Drawing.Color.Magenta;
            BindingChiudi.Name = "BindingChiudi";
            BindingChiudi.Size = new System.Drawing.Size(24, 24);
            BindingChiudi.Text = "Chiudi";
            BindingChiudi.Click += new System.EventHandler(BindingChiudi_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton1
            // 
            toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton1.Image = (System.Drawing.Image)resources.GetObject("toolStripButton1.Image");
            toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Size = new System.Drawing.Size(24, 24);
            toolStripButton1.Tag = "Ricerca articolo";
            toolStripButton1.Text = "Ricerca articolo";
            toolStripButton1.Click += new System.EventHandler(toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton2.Image = (System.Drawing.Image)resources.GetObject("toolStripButton2.Image");
            toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Size = new System.Drawing.Size(24, 24);
            toolStripButton2.Text = "Anteprima di Stampa";
            toolStripButton2.Click += new System.EventHandler(toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton3.Image = (System.Drawing.Image)resources.GetObject("toolStripButton3.Image");
            toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Size = new System.Drawing.Size(24, 24);
            toolStripButton3.Text = "Inserisci documenti";
            toolStripButton3.Click += new System.EventHandler(toolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton4.Image = (System.Drawing.Image)resources.GetObject("toolStripButton4.Image");
            toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton4.Name = "toolStripButton4";
            toolStripButton4.Size = new System.Drawing.Size(24, 24);
            toolStripButton4.Text = "toolStripButton4";
            toolStripButton4.ToolTipText = "Esporta fattura formato XML";
            toolStripButton4.Click += new System.EventHandler(toolStripButton4_Click);
            // 
            // toolStripButton6
            // 
            toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton6.Image = (System.Drawing.Image)resources.GetObject("toolStripButton6.Image");
            toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton6.Name = "toolStripButton6";
            toolStripButton6.Size = new System.Drawing.Size(24, 24);
            toolStripButton6.Text = "Invio XML PEC";
            toolStripButton6.ToolTipText = "Invio Fattura XML(SDI) tramite PEC";
            toolStripButton6.Click += new System.EventHandler(toolStripButton6_Click);
            // 
            // toolStripButton5
            // 
            toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton5.Image = (System.Drawing.Image)resources.GetObject("toolStripButton5.Image");
            toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton5.Name = "toolStripButton5";
            toolStripButton5.Size = new System.Drawing.Size(24, 24);
            toolStripButton5.Text = "Aggiungi importo percentuale";
            toolStripButton5.Click += new System.EventHandler(toolStripButton5_Click);
            // 
            // toolStripButton7
            // 
            toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton7.Image = global::SyviVel.Properties.Resources.Save_icon;
            toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton7.Name = "toolStripButton7";
            toolStripButton7.Size = new System.Drawing.Size(24, 24);
            toolStripButton7.Text = "Special Update";
            toolStripButton7.Click += new System.EventHandler(toolStripButton7_Click);
            // 
            // toolStripButton8
            // 
            toolStripButton8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton8.Image = global::SyviVel.Properties.Resources.up;
            toolStripButton8.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton8.Name = "toolStripButton8";
            toolStripButton8.Size = new System.Drawing.Size(24, 24);
            toolStripButton8.Text = "toolStripButton8";
            toolStripButton8.ToolTipText = "Aggiorna prezzo vendita e acquisto in anagrafica Articoli";
            toolStripButton8.Click += new System.EventHandler(toolStripButton8_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton9
            // 
            toolStripButton9.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButton9.Image = (System.Drawing.Image)resources.GetObject("toolStripButton9.Image");
            toolStripButton9.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButton9.Name = "toolStripButton9";
            toolStripButton9.Size = new System.Drawing.Size(24, 24);
            toolStripButton9.Text = "toolStripButton9";
            toolStripButton9.ToolTipText = "Invio Documento in PDF via Email";
            toolStripButton9.Click += new System.EventHandler(toolStripButton9_Click);
            // 
            // Pagamenti
            // 
            Pagamenti.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            Pagamenti.Controls.Add(tabPage1);
            Pagamenti.Controls.Add(tabPage2);
            Pagamenti.Controls.Add(tabPage10);
            Pagamenti.Location = new System.Drawing.Point(13, 171);
            Pagamenti.Name = "Pagamenti";
            Pagamenti.SelectedIndex = 0;
            Pagamenti.Size = new System.Drawing.Size(1007, 326);
            Pagamenti.TabIndex = 10;
            Pagamenti.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(button2);
            tabPage1.Controls.Add(tab_DettagliDataGridView);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(999, 300);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Dettaglio (F3)";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            button2.ForeColor = System.Drawing.SystemColors.ControlText;
            button2.Image = (System.Drawing.Image)resources.GetObject("button2.Image");
            button2.Location = new System.Drawing.Point(10, 6);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(38, 30);
            button2.TabIndex = 306;
            button2.Tag = "Seleziona dalla lista";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new System.EventHandler(button2_Click);
            // 
            // tab_DettagliDataGridView
            // 
            tab_DettagliDataGridView.AllowUserToOrderColumns = true;
            tab_DettagliDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            tab_DettagliDataGridView.AutoGenerateColumns = false;
            tab_DettagliDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            tab_DettagliDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { idDettaglioFatturaDataGridViewTextBoxColumn, idTabFatturaDataGridViewTextBoxColumn, codArtDataGridViewTextBoxColumn, dataGridViewButtonColumn1, descrizioneDataGridViewTextBoxColumn, quantitaDataGridViewTextBoxColumn, unitamDataGridViewTextBoxColumn, unitarioDataGridViewTextBoxColumn, scontoDataGridViewTextBoxColumn, sconto1DataGridViewTextBoxColumn, sconto2DataGridViewTextBoxColumn, ivaDataGridViewTextBoxColumn, importoDataGridViewTextBoxColumn, acquistoDataGridViewTextBoxColumn, soggettoRitAccDataGridViewCheckBoxColumn, magDataGridViewCheckBoxColumn, caricatoDataGridViewCheckBoxColumn, noteDataGridViewTextBoxColumn, listinoADataGridViewTextBoxColumn, listinoBDataGridViewTextBoxColumn, listinoCDataGridViewTextBoxColumn, speseDataGridViewTextBoxColumn, nlottoDataGridViewTextBoxColumn, scadeLottoDataGridViewTextBoxColumn, idMagDataGridViewTextBoxColumn, idCaricoLottoDataGridViewTextBoxColumn, ricaricoADataGridViewTextBoxColumn, ricaricoBDataGridViewTextBoxColumn, ricaricoCDataGridViewTextBoxColumn, fECTDataGridViewTextBoxColumn, fECVDataGridViewTextBoxColumn, numeroDDTDataGridViewTextBoxColumn, dataDDTDataGridViewTextBoxColumn, riferimentoAmministrazioneDataGridViewTextBoxColumn, altriDatiGestionaliDataGridViewTextBoxColumn, CodArticolo });
            tab_DettagliDataGridView.DataSource = tab_DettagliBindingSource;
            tab_DettagliDataGridView.Location = new System.Drawing.Point(6, 3);
            tab_DettagliDataGridView.Name = "tab_DettagliDataGridView";
            tab_DettagliDataGridView.RowHeadersWidth = 55;
            tab_DettagliDataGridView.Size = new System.Drawing.Size(987, 297);
            tab_DettagliDataGridView.TabIndex = 5;
            tab_DettagliDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(tab_DettagliDataGridView_CellClick);
            tab_DettagliDataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(tab_DettagliDataGridView_CellPainting);
            tab_DettagliDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(tab_DettagliDataGridView_CellValueChanged);
            tab_DettagliDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(tab_DettagliDataGridView_DataError);
            tab_DettagliDataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(tab_DettagliDataGridView_UserDeletedRow);
            tab_DettagliDataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(tab_DettagliDataGridView_UserDeletingRow);
            tab_DettagliDataGridView.KeyUp += new System.Windows.Forms.KeyEventHandler(tab_DettagliDataGridView_KeyUp);
            // 
            // idDettaglioFatturaDataGridViewTextBoxColumn
            // 
            idDettaglioFatturaDataGridViewTextBoxColumn.DataPropertyName = "IdDettaglioFattura";
            idDettaglioFatturaDataGridViewTextBoxColumn.HeaderText = "IdDettaglioFattura";
            idDettaglioFatturaDataGridViewTextBoxColumn.Name = "idDettaglioFatturaDataGridViewTextBoxColumn";
            idDettaglioFatturaDataGridViewTextBoxColumn.Visible = false;
            // 
            // idTabFatturaDataGridViewTextBoxColumn
            // 
            idTabFatturaDataGridViewTextBoxColumn.DataPropertyName = "IdTab_Fattura";
            idTabFatturaDataGridViewTextBoxColumn.HeaderText = "IdTab_Fattura";
            idTabFatturaDataGridViewTextBoxColumn.Name = "idTabFatturaDataGridViewTextBoxColumn";
            idTabFatturaDataGridViewTextBoxColumn.Visible = false;
            // 
            // codArtDataGridViewTextBoxColumn
            // 
            codArtDataGridViewTextBoxColumn.DataPropertyName = "CodArt";
            codArtDataGridViewTextBoxColumn.HeaderText = "Codice Articolo";
            codArtDataGridViewTextBoxColumn.Name = "codArtDataGridViewTextBoxColumn";
            codArtDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            codArtDataGridViewTextBoxColumn.Width = 140;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.DataPropertyName = "CodArticolo";
            dataGridViewButtonColumn1.HeaderText = "BarCode";
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            dataGridViewButtonColumn1.Width = 50;
            // 
            // descrizioneDataGridViewTextBoxColumn
            // 
            descrizioneDataGridViewTextBoxColumn.DataPropertyName = "Descrizione";
            descrizioneDataGridViewTextBoxColumn.HeaderText = "Descrizione";
            descrizioneDataGridViewTextBoxColumn.Name = "descrizioneDataGridViewTextBoxColumn";
            descrizioneDataGridViewTextBoxColumn.Width = 250;
            // 
            // quantitaDataGridViewTextBoxColumn
            // 
            quantitaDataGridViewTextBoxColumn.DataPropertyName = "Quantita";
            quantitaDataGridViewTextBoxColumn.HeaderText = "Quantità";
            quantitaDataGridViewTextBoxColumn.Name = "quantitaDataGridViewTextBoxColumn";
            quantitaDataGridViewTextBoxColumn.Width = 65;
            // 
            // unitamDataGridViewTextBoxColumn
            // 
            unitamDataGridViewTextBoxColumn.DataPropertyName = "Unitam";
            unitamDataGridViewTextBoxColumn.HeaderText = "UM";
            unitamDataGridViewTextBoxColumn.Name = "unitamDataGridViewTextBoxColumn";
            unitamDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            unitamDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            unitamDataGridViewTextBoxColumn.Width = 60;
            // 
            // unitarioDataGridViewTextBoxColumn
            // 
            unitarioDataGridViewTextBoxColumn.DataPropertyName = "Unitario";
            unitarioDataGridViewTextBoxColumn.HeaderText = "Unitario";
            unitarioDataGridViewTextBoxColumn.Name = "unitarioDataGridViewTextBoxColumn";
            // 
            // scontoDataGridViewTextBoxColumn
            // 
            scontoDataGridViewTextBoxColumn.DataPropertyName = "Sconto";
            scontoDataGridViewTextBoxColumn.HeaderText = "Sc%";
            scontoDataGridViewTextBoxColumn.Name = "scontoDataGridViewTextBoxColumn";
            scontoDataGridViewTextBoxColumn.Width = 45;
            // 
            // sconto1DataGridViewTextBoxColumn
            // 
            sconto1DataGridViewTextBoxColumn.DataPropertyName = "Sconto1";
            sconto1DataGridViewTextBoxColumn.HeaderText = "Sc1%";
            sconto1DataGridViewTextBoxColumn.Name = "sconto1DataGridViewTextBoxColumn";
            sconto1DataGridViewTextBoxColumn.Width = 45;
            // 
            // sconto2DataGridViewTextBoxColumn
            // 
            sconto2DataGridViewTextBoxColumn.DataPropertyName = "Sconto2";
            sconto2DataGridViewTextBoxColumn.HeaderText = "Sc2%";
            sconto2DataGridViewTextBoxColumn.Name = "sconto2DataGridViewTextBoxColumn";
            sconto2DataGridViewTextBoxColumn.Width = 45;
            // 
            // ivaDataGridViewTextBoxColumn
            // 
            ivaDataGridViewTextBoxColumn.DataPropertyName = "Iva";
            dataGridViewCellStyle1.NullValue = "0";
            ivaDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            ivaDataGridViewTextBoxColumn.HeaderText = "Iva";
            ivaDataGridViewTextBoxColumn.Name = "ivaDataGridViewTextBoxColumn";
            ivaDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            ivaDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            ivaDataGridViewTextBoxColumn.Width = 60;
            // 
            // importoDataGridViewTextBoxColumn
            // 
            importoDataGridViewTextBoxColumn.DataPropertyName = "Importo";
            importoDataGridViewTextBoxColumn.HeaderText = "Importo";
            importoDataGridViewTextBoxColumn.Name = "importoDataGridViewTextBoxColumn";
            importoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // acquistoDataGridViewTextBoxColumn
            // 
            acquistoDataGridViewTextBoxColumn.DataPropertyName = "Acquisto";
            acquistoDataGridViewTextBoxColumn.HeaderText = "Acquisto";
            acquistoDataGridViewTextBoxColumn.Name = "acquistoDataGridViewTextBoxColumn";
            // 
            // soggettoRitAccDataGridViewCheckBoxColumn
            // 
            soggettoRitAccDataGridViewCheckBoxColumn.DataPropertyName = "SoggettoRitAcc";
            soggettoRitAccDataGridViewCheckBoxColumn.HeaderText = "Con Rit.Acc.";
            soggettoRitAccDataGridViewCheckBoxColumn.Name = "soggettoRitAccDataGridViewCheckBoxColumn";
            soggettoRitAccDataGridViewCheckBoxColumn.Width = 80;
            // 
            // magDataGridViewCheckBoxColumn
            // 
            magDataGridViewCheckBoxColumn.DataPropertyName = "Mag";
            magDataGridViewCheckBoxColumn.HeaderText = "Magazzino";
            magDataGridViewCheckBoxColumn.Name = "magDataGridViewCheckBoxColumn";
            magDataGridViewCheckBoxColumn.Width = 70;
            // 
            // caricatoDataGridViewCheckBoxColumn
            // 
            caricatoDataGridViewCheckBoxColumn.DataPropertyName = "Caricato";
            caricatoDataGridViewCheckBoxColumn.HeaderText = "Caricato";
            caricatoDataGridViewCheckBoxColumn.Name = "caricatoDataGridViewCheckBoxColumn";
            caricatoDataGridViewCheckBoxColumn.Width = 70;
            // 
            // noteDataGridViewTextBoxColumn
            // 
            noteDataGridViewTextBoxColumn.DataPropertyName = "Note";
            noteDataGridViewTextBoxColumn.HeaderText = "Note";
            noteDataGridViewTextBoxColumn.Name = "noteDataGridViewTextBoxColumn";
            // 
            // listinoADataGridViewTextBoxColumn
            // 
            listinoADataGridViewTextBoxColumn.DataPropertyName = "ListinoA";
            listinoADataGridViewTextBoxColumn.HeaderText = "Listino A";
            listinoADataGridViewTextBoxColumn.Name = "listinoADataGridViewTextBoxColumn";
            listinoADataGridViewTextBoxColumn.Visible = false;
            // 
            // listinoBDataGridViewTextBoxColumn
            // 
            listinoBDataGridViewTextBoxColumn.DataPropertyName = "ListinoB";
            listinoBDataGridViewTextBoxColumn.HeaderText = "Listino B";
            listinoBDataGridViewTextBoxColumn.Name = "listinoBDataGridViewTextBoxColumn";
            listinoBDataGridViewTextBoxColumn.Visible = false;
            // 
            // listinoCDataGridViewTextBoxColumn
            // 
            listinoCDataGridViewTextBoxColumn.DataPropertyName = "ListinoC";
            listinoCDataGridViewTextBoxColumn.HeaderText = "Listino C";
            listinoCDataGridViewTextBoxColumn.Name = "listinoCDataGridViewTextBoxColumn";
            listinoCDataGridViewTextBoxColumn.Visible = false;
            // 
            // speseDataGridViewTextBoxColumn
            // 
            speseDataGridViewTextBoxColumn.DataPropertyName = "Spese";
            speseDataGridViewTextBoxColumn.HeaderText = "Spese";
            speseDataGridViewTextBoxColumn.Name = "speseDataGridViewTextBoxColumn";
            speseDataGridViewTextBoxColumn.Visible = false;
            // 
            // nlottoDataGridViewTextBoxColumn
            // 
            nlottoDataGridViewTextBoxColumn.DataPropertyName = "Nlotto";
            nlottoDataGridViewTextBoxColumn.HeaderText = "Num. Lotto";
            nlottoDataGridViewTextBoxColumn.Name = "nlottoDataGridViewTextBoxColumn";
            // 
            // scadeLottoDataGridViewTextBoxColumn
            // 
            scadeLottoDataGridViewTextBoxColumn.DataPropertyName = "ScadeLotto";
            scadeLottoDataGridViewTextBoxColumn.HeaderText = "Scadenza Lotto";
            scadeLottoDataGridViewTextBoxColumn.Name = "scadeLottoDataGridViewTextBoxColumn";
            // 
            // idMagDataGridViewTextBoxColumn
            // 
            idMagDataGridViewTextBoxColumn.DataPropertyName = "idMag";
            idMagDataGridViewTextBoxColumn.HeaderText = "Magazzino";
            idMagDataGridViewTextBoxColumn.Name = "idMagDataGridViewTextBoxColumn";
            // 
            // idCaricoLottoDataGridViewTextBoxColumn
            // 
            idCaricoLottoDataGridViewTextBoxColumn.DataPropertyName = "idCaricoLotto";
            idCaricoLottoDataGridViewTextBoxColumn.HeaderText = "Carico Lotto";
            idCaricoLottoDataGridViewTextBoxColumn.Name = "idCaricoLottoDataGridViewTextBoxColumn";
            idCaricoLottoDataGridViewTextBoxColumn.Visible = false;
            // 
            // ricaricoADataGridViewTextBoxColumn
            // 
            ricaricoADataGridViewTextBoxColumn.DataPropertyName = "RicaricoA";
            ricaricoADataGridViewTextBoxColumn.HeaderText = "Ricarico A";
            ricaricoADataGridViewTextBoxColumn.Name = "ricaricoADataGridViewTextBoxColumn";
            ricaricoADataGridViewTextBoxColumn.Visible = false;
            // 
            // ricaricoBDataGridViewTextBoxColumn
            // 
            ricaricoBDataGridViewTextBoxColumn.DataPropertyName = "RicaricoB";
            ricaricoBDataGridViewTextBoxColumn.HeaderText = "Ricarico B";
            ricaricoBDataGridViewTextBoxColumn.Name = "ricaricoBDataGridViewTextBoxColumn";
            ricaricoBDataGridViewTextBoxColumn.Visible = false;
            // 
            // ricaricoCDataGridViewTextBoxColumn
            // 
            ricaricoCDataGridViewTextBoxColumn.DataPropertyName = "RicaricoC";
            ricaricoCDataGridViewTextBoxColumn.HeaderText = "Ricarico C";
            ricaricoCDataGridViewTextBoxColumn.Name = "ricaricoCDataGridViewTextBoxColumn";
            ricaricoCDataGridViewTextBoxColumn.Visible = false;
            // 
            // fECTDataGridViewTextBoxColumn
            // 
            fECTDataGridViewTextBoxColumn.DataPropertyName = "FECT";
            fECTDataGridViewTextBoxColumn.HeaderText = "Codice Tipo(FE)";
            fECTDataGridViewTextBoxColumn.Name = "fECTDataGridViewTextBoxColumn";
            // 
            // fECVDataGridViewTextBoxColumn
            // 
            fECVDataGridViewTextBoxColumn.DataPropertyName = "FECV";
            fECVDataGridViewTextBoxColumn.HeaderText = "Codice Valore(FE)";
            fECVDataGridViewTextBoxColumn.Name = "fECVDataGridViewTextBoxColumn";
            // 
            // numeroDDTDataGridViewTextBoxColumn
            // 
            numeroDDTDataGridViewTextBoxColumn.DataPropertyName = "NumeroDDT";
            numeroDDTDataGridViewTextBoxColumn.HeaderText = "NumeroDDT";
            numeroDDTDataGridViewTextBoxColumn.Name = "numeroDDTDataGridViewTextBoxColumn";
            numeroDDTDataGridViewTextBoxColumn.Visible = false;
            // 
            // dataDDTDataGridViewTextBoxColumn
            // 
            dataDDTDataGridViewTextBoxColumn.DataPropertyName = "DataDDT";
            dataDDTDataGridViewTextBoxColumn.HeaderText = "DataDDT";
            dataDDTDataGridViewTextBoxColumn.Name = "dataDDTDataGridViewTextBoxColumn";
            dataDDTDataGridViewTextBoxColumn.Visible = false;
            // 
            // riferimentoAmministrazioneDataGridViewTextBoxColumn
            // 
            riferimentoAmministrazioneDataGridViewTextBoxColumn.DataPropertyName = "RiferimentoAmministrazione";
            riferimentoAmministrazioneDataGridViewTextBoxColumn.HeaderText = "RiferimentoAmministrazione";
            riferimentoAmministrazioneDataGridViewTextBoxColumn.Name = "riferimentoAmministrazioneDataGridViewTextBoxColumn";
            riferimentoAmministrazioneDataGridViewTextBoxColumn.Visible = false;
            // 
            // altriDatiGestionaliDataGridViewTextBoxColumn
            // 
            altriDatiGestionaliDataGridViewTextBoxColumn.DataPropertyName = "AltriDatiGestionali";
            altriDatiGestionaliDataGridViewTextBoxColumn.HeaderText = "AltriDatiGestionali";
            altriDatiGestionaliDataGridViewTextBoxColumn.Name = "altriDatiGestionaliDataGridViewTextBoxColumn";
            altriDatiGestionaliDataGridViewTextBoxColumn.Visible = false;
            // 
            // CodArticolo
            // 
            CodArticolo.DataPropertyName = "CodArticolo";
            CodArticolo.HeaderText = "CodArticolo";
            CodArticolo.Name = "CodArticolo";
            CodArticolo.Visible = false;
            // 
            // tab_DettagliBindingSource
            // 
            tab_DettagliBindingSource.AllowNew = true;
            tab_DettagliBindingSource.DataMember = "Tab_Dettagli";
            tab_DettagliBindingSource.DataSource = tab_testaBindingSource;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(dgvInformation);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(999, 300);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Articoli Venduti";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // dgvInformation
            // 
            dgvInformation.AllowUserToAddRows = false;
            dgvInformation.AllowUserToDeleteRows = false;
            dgvInformation.AllowUserToOrderColumns = true;
            dgvInformation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvInformation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { idArticolo, TipiFatture, nfattura, DataFattura, CodArt, DescrArt, Unitario, Quantita, Importo, Sconto, Acquisto });
            dgvInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvInformation.Location = new System.Drawing.Point(3, 3);
            dgvInformation.Name = "dgvInformation";
            dgvInformation.ReadOnly = true;
            dgvInformation.Size = new System.Drawing.Size(993, 294);
            dgvInformation.TabIndex = 3;
            dgvInformation.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgvInformation_CellContentClick);
            dgvInformation.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(dgvInformation_CellDoubleClick);
            // 
            // idArticolo
            // 
            idArticolo.DataPropertyName = "CodArticolo";
            idArticolo.HeaderText = "idArticolo";
            idArticolo.Name = "idArticolo";
            idArticolo.ReadOnly = true;
            // 
            // TipiFatture
            // 
            TipiFatture.DataPropertyName = "TipiFatture";
            TipiFatture.HeaderText = "Tipo documento";
            TipiFatture.Name = "TipiFatture";
            TipiFatture.ReadOnly = true;
            TipiFatture.Width = 160;
            // 
            // nfattura
            // 
            nfattura.DataPropertyName = "nfattura";
            nfattura.HeaderText = "Numero Documento";
            nfattura.Name = "nfattura";
            nfattura.ReadOnly = true;
            nfattura.Width = 65;
            // 
            // DataFattura
            // 
            DataFattura.DataPropertyName = "DataFattura";
            DataFattura.HeaderText = "Data Documento";
            DataFattura.Name = "DataFattura";
            DataFattura.ReadOnly = true;
            // 
            // CodArt
            // 
            CodArt.DataPropertyName = "CodArt";
            CodArt.HeaderText = "Codice Articolo";
            CodArt.Name = "CodArt";
            CodArt.ReadOnly = true;
            // 
            // DescrArt
            // 
            DescrArt.DataPropertyName = "Descrizione";
            DescrArt.HeaderText = "Descrizione Articolo";
            DescrArt.Name = "DescrArt";
            DescrArt.ReadOnly = true;
            DescrArt.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            DescrArt.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            DescrArt.Width = 300;
            // 
            // Unitario
            // 
            Unitario.DataPropertyName = "Unitario";
            Unitario.HeaderText = "Unitario";
            Unitario.Name = "Unitario";
            Unitario.ReadOnly = true;
            // 
            // Quantita
            // 
            Quantita.DataPropertyName = "Quantita";
            Quantita.HeaderText = "Quantità";
            Quantita.Name = "Quantita";
            Quantita.ReadOnly = true;
            Quantita.Width = 50;
            // 
            // Importo
            // 
            Importo.DataPropertyName = "Importo";
            dataGridViewCellStyle2.Format = "C2";
            dataGridViewCellStyle2.NullValue = null;
            Importo.DefaultCellStyle = dataGridViewCellStyle2;
            Importo.HeaderText = "Importo";
            Importo.Name = "Importo";
            Importo.ReadOnly = true;
            Importo.Width = 95;
            // 
            // Sconto
            // 
            Sconto.DataPropertyName = "Sconto";
            Sconto.HeaderText = "Sconto";
            Sconto.Name = "Sconto";
            Sconto.ReadOnly = true;
            Sconto.Width = 50;
            // 
            // Acquisto
            // 
            Acquisto.DataPropertyName = "Acquisto";
            dataGridViewCellStyle3.Format = "C2";
            dataGridViewCellStyle3.NullValue = null;
            Acquisto.DefaultCellStyle = dataGridViewCellStyle3;
            Acquisto.HeaderText = "Acquisto";
            Acquisto.Name = "Acquisto";
            Acquisto.ReadOnly = true;
            Acquisto.Width = 95;
            // 
            // tabPage10
            // 
            tabPage10.Controls.Add(ratesDataGridView);
            tabPage10.Location = new System.Drawing.Point(4, 22);
            tabPage10.Name = "tabPage10";
            tabPage10.Padding = new System.Windows.Forms.Padding(3);
            tabPage10.Size = new System.Drawing.Size(999, 300);
            tabPage10.TabIndex = 3;
            tabPage10.Text = "Pagamenti";
            tabPage10.UseVisualStyleBackColor = true;
            // 
            // ratesDataGridView
            // 
            ratesDataGridView.AutoGenerateColumns = false;
            ratesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            ratesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { idPagamento, ImportoRata, Pagato, Residuo, dataGridViewTextBoxColumn24, dataGridViewTextBoxColumn30, dataGridViewTextBoxColumn46, Idrata, dataGridViewTextBoxColumn5 });
            ratesDataGridView.DataSource = ratesBindingSource;
            ratesDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            ratesDataGridView.Location = new System.Drawing.Point(3, 3);
            ratesDataGridView.Name = "ratesDataGridView";
            ratesDataGridView.Size = new System.Drawing.Size(993, 294);
            ratesDataGridView.TabIndex = 1;
            ratesDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(ratesDataGridView_CellValueChanged);
            ratesDataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(ratesDataGridView_UserDeletingRow_1);
            // 
            // idPagamento
            // 
            idPagamento.DataPropertyName = "IdPagamento";
            idPagamento.HeaderText = "Tipo Pagamento";
            idPagamento.Name = "idPagamento";
            idPagamento.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            idPagamento.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            idPagamento.Width = 180;
            // 
            // ImportoRata
            // 
            ImportoRata.DataPropertyName = "ImportoRata";
            ImportoRata.HeaderText = "Importo";
            ImportoRata.Name = "ImportoRata";
            // 
            // Pagato
            // 
            Pagato.DataPropertyName = "ImportoPagato";
            Pagato.HeaderText = "Pagato";
            Pagato.Name = "Pagato";
            // 
            // Residuo
            // 
            Residuo.DataPropertyName = "Residuo";
            Residuo.HeaderText = "Residuo";
            Residuo.Name = "Residuo";
            // 
            // dataGridViewTextBoxColumn24
            // 
            dataGridViewTextBoxColumn24.DataPropertyName = "DataScadenza";
            dataGridViewTextBoxColumn24.HeaderText = "Data Scadenza";
            dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            dataGridViewTextBoxColumn24.Width = 120;
            // 
            // dataGridViewTextBoxColumn30
            // 
            dataGridViewTextBoxColumn30.DataPropertyName = "DataPagato";
            dataGridViewTextBoxColumn30.HeaderText = "Data Pagato";
            dataGridViewTextBoxColumn30.Name = "dataGridViewTextBoxColumn30";
            // 
            // dataGridViewTextBoxColumn46
            // 
            dataGridViewTextBoxColumn46.DataPropertyName = "Descr";
            dataGridViewTextBoxColumn46.HeaderText = "Descrizione";
            dataGridViewTextBoxColumn46.Name = "dataGridViewTextBoxColumn46";
            dataGridViewTextBoxColumn46.Width = 200;
            // 
            // Idrata
            // 
            Idrata.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            Idrata.DataPropertyName = "IdRata";
            Idrata.HeaderText = "IdRata";
            Idrata.MinimumWidth = 2;
            Idrata.Name = "Idrata";
            Idrata.ReadOnly = true;
            Idrata.Visible = false;
            Idrata.Width = 2;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewTextBoxColumn5.DataPropertyName = "IdTabTesta";
            dataGridViewTextBoxColumn5.HeaderText = "IdTabTesta";
            dataGridViewTextBoxColumn5.MinimumWidth = 2;
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.Visible = false;
            dataGridViewTextBoxColumn5.Width = 2;
            // 
            // ratesBindingSource
            // 
            ratesBindingSource.DataMember = "Rates";
            ratesBindingSource.DataSource = tab_testaBindingSource;
            // 
            // agenteComboBox
            // 
            agenteComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "Agente", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            agenteComboBox.FormattingEnabled = true;
            agenteComboBox.Location = new System.Drawing.Point(530, 85);
            agenteComboBox.Name = "agenteComboBox";
            agenteComboBox.Size = new System.Drawing.Size(234, 21);
            agenteComboBox.TabIndex = 5;
            agenteComboBox.Leave += new System.EventHandler(agenteComboBox_Leave);
            // 
            // idTab_TipoPagamentoComboBox
            // 
            idTab_TipoPagamentoComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdTab_TipoPagamento", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            idTab_TipoPagamentoComboBox.FormattingEnabled = true;
            idTab_TipoPagamentoComboBox.Location = new System.Drawing.Point(530, 58);
            idTab_TipoPagamentoComboBox.Name = "idTab_TipoPagamentoComboBox";
            idTab_TipoPagamentoComboBox.Size = new System.Drawing.Size(176, 21);
            idTab_TipoPagamentoComboBox.TabIndex = 4;
            // 
            // letteraNumerazioneTextBox
            // 
            letteraNumerazioneTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "LetteraNumerazione", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            letteraNumerazioneTextBox.Location = new System.Drawing.Point(738, 32);
            letteraNumerazioneTextBox.Name = "letteraNumerazioneTextBox";
            letteraNumerazioneTextBox.Size = new System.Drawing.Size(26, 20);
            letteraNumerazioneTextBox.TabIndex = 3;
            // 
            // txtDatiCli
            // 
            txtDatiCli.BackColor = System.Drawing.SystemColors.Control;
            txtDatiCli.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            txtDatiCli.Location = new System.Drawing.Point(108, 35);
            txtDatiCli.Multiline = true;
            txtDatiCli.Name = "txtDatiCli";
            txtDatiCli.Size = new System.Drawing.Size(334, 70);
            txtDatiCli.TabIndex = 23;
            // 
            // annoTextBox
            // 
            annoTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Anno", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            annoTextBox.Enabled = false;
            annoTextBox.Location = new System.Drawing.Point(712, 6);
            annoTextBox.Name = "annoTextBox";
            annoTextBox.Size = new System.Drawing.Size(52, 20);
            annoTextBox.TabIndex = 22;
            // 
            // nDocumentoTextBox
            // 
            nDocumentoTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NDocumento", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            nDocumentoTextBox.Location = new System.Drawing.Point(674, 32);
            nDocumentoTextBox.Name = "nDocumentoTextBox";
            nDocumentoTextBox.Size = new System.Drawing.Size(57, 20);
            nDocumentoTextBox.TabIndex = 210;
            // 
            // tipoDocComboBox
            // 
            tipoDocComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "TipoDoc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            tipoDocComboBox.FormattingEnabled = true;
            tipoDocComboBox.Location = new System.Drawing.Point(530, 31);
            tipoDocComboBox.Name = "tipoDocComboBox";
            tipoDocComboBox.Size = new System.Drawing.Size(138, 21);
            tipoDocComboBox.TabIndex = 2;
            tipoDocComboBox.SelectedIndexChanged += new System.EventHandler(tipoDocComboBox_SelectedIndexChanged);
            // 
            // dataFatturaDateTimePicker
            // 
            dataFatturaDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataFattura", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            dataFatturaDateTimePicker.Location = new System.Drawing.Point(530, 6);
            dataFatturaDateTimePicker.Name = "dataFatturaDateTimePicker";
            dataFatturaDateTimePicker.Size = new System.Drawing.Size(176, 20);
            dataFatturaDateTimePicker.TabIndex = 1;
            dataFatturaDateTimePicker.ValueChanged += new System.EventHandler(dataFatturaDateTimePicker_ValueChanged);
            // 
            // nfatturaTextBox
            // 
            nfatturaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Nfattura", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            nfatturaTextBox.Location = new System.Drawing.Point(674, 32);
            nfatturaTextBox.Name = "nfatturaTextBox";
            nfatturaTextBox.Size = new System.Drawing.Size(58, 20);
            nfatturaTextBox.TabIndex = 300;
            // 
            // ragioneComboBox
            // 
            ragioneComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdTab_Cliente", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ragioneComboBox.FormattingEnabled = true;
            ragioneComboBox.Location = new System.Drawing.Point(108, 9);
            ragioneComboBox.Name = "ragioneComboBox";
            ragioneComboBox.Size = new System.Drawing.Size(334, 21);
            ragioneComboBox.TabIndex = 0;
            ragioneComboBox.SelectedIndexChanged += new System.EventHandler(ragioneComboBox_SelectedIndexChanged);
            // 
            // totIVATextBox
            // 
            totIVATextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "TotIVA", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            totIVATextBox.Enabled = false;
            totIVATextBox.Location = new System.Drawing.Point(74, 68);
            totIVATextBox.Name = "totIVATextBox";
            totIVATextBox.Size = new System.Drawing.Size(171, 20);
            totIVATextBox.TabIndex = 22;
            // 
            // totImponibileTextBox
            // 
            totImponibileTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "TotImponibile", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            totImponibileTextBox.Enabled = false;
            totImponibileTextBox.Location = new System.Drawing.Point(74, 42);
            totImponibileTextBox.Name = "totImponibileTextBox";
            totImponibileTextBox.Size = new System.Drawing.Size(171, 20);
            totImponibileTextBox.TabIndex = 23;
            // 
            // impRataTextBox
            // 
            impRataTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ImpRata", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            impRataTextBox.Enabled = false;
            impRataTextBox.Location = new System.Drawing.Point(74, 94);
            impRataTextBox.Name = "impRataTextBox";
            impRataTextBox.Size = new System.Drawing.Size(171, 20);
            impRataTextBox.TabIndex = 24;
            // 
            // groupBox2
            // 
            groupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            groupBox2.Controls.Add(scontoDocTextBox1);
            groupBox2.Controls.Add(scontoDocLabel);
            groupBox2.Controls.Add(scontoDocTextBox);
            groupBox2.Controls.Add(totImponibileTextBox);
            groupBox2.Controls.Add(impRataTextBox);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(totIVATextBox);
            groupBox2.Controls.Add(label3);
            groupBox2.Location = new System.Drawing.Point(794, 42);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(254, 126);
            groupBox2.TabIndex = 25;
            groupBox2.TabStop = false;
            groupBox2.Text = "TOTALI";
            // 
            // scontoDocTextBox1
            // 
            scontoDocTextBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ScontoPerc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            scontoDocTextBox1.Enabled = false;
            scontoDocTextBox1.Location = new System.Drawing.Point(74, 18);
            scontoDocTextBox1.Name = "scontoDocTextBox1";
            scontoDocTextBox1.Size = new System.Drawing.Size(62, 20);
            scontoDocTextBox1.TabIndex = 26;
            scontoDocTextBox1.Leave += new System.EventHandler(scontoDocTextBox1_Leave);
            // 
            // scontoDocTextBox
            // 
            scontoDocTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ScontoDoc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            scontoDocTextBox.Enabled = false;
            scontoDocTextBox.Location = new System.Drawing.Point(143, 18);
            scontoDocTextBox.Name = "scontoDocTextBox";
            scontoDocTextBox.Size = new System.Drawing.Size(102, 20);
            scontoDocTextBox.TabIndex = 25;
            scontoDocTextBox.Leave += new System.EventHandler(scontoDocTextBox_Leave);
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(tabPage4);
            tabControl2.Controls.Add(tabPage5);
            tabControl2.Controls.Add(tabPage9);
            tabControl2.Controls.Add(tabPage6);
            tabControl2.Controls.Add(tabPage7);
            tabControl2.Controls.Add(tabPage8);
            tabControl2.Controls.Add(tabPage3);
            tabControl2.Location = new System.Drawing.Point(13, 27);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new System.Drawing.Size(774, 141);
            tabControl2.TabIndex = 27;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(txtDatiCli);
            tabPage4.Controls.Add(idTab_TipoPagamentoComboBox);
            tabPage4.Controls.Add(ckeXMLInviato);
            tabPage4.Controls.Add(linkLabel1);
            tabPage4.Controls.Add(button1);
            tabPage4.Controls.Add(evasaCheckBox);
            tabPage4.Controls.Add(label6);
            tabPage4.Controls.Add(letteraNumerazioneTextBox);
            tabPage4.Controls.Add(annoTextBox);
            tabPage4.Controls.Add(ragioneLabel);
            tabPage4.Controls.Add(agenteComboBox);
            tabPage4.Controls.Add(nfatturaTextBox);
            tabPage4.Controls.Add(label4);
            tabPage4.Controls.Add(ragioneComboBox);
            tabPage4.Controls.Add(dataFatturaLabel);
            tabPage4.Controls.Add(tipoDocLabel);
            tabPage4.Controls.Add(dataFatturaDateTimePicker);
            tabPage4.Controls.Add(tipoDocComboBox);
            tabPage4.Controls.Add(agenteLabel);
            tabPage4.Controls.Add(nDocumentoTextBox);
            tabPage4.Location = new System.Drawing.Point(4, 22);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new System.Windows.Forms.Padding(3);
            tabPage4.Size = new System.Drawing.Size(766, 115);
            tabPage4.TabIndex = 0;
            tabPage4.Text = "Documento";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // ckeXMLInviato
            // 
            ckeXMLInviato.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", tab_testaBindingSource, "XMLInviato", true));
            ckeXMLInviato.Location = new System.Drawing.Point(8, 86);
            ckeXMLInviato.Name = "ckeXMLInviato";
            ckeXMLInviato.Size = new System.Drawing.Size(102, 24);
            ckeXMLInviato.TabIndex = 306;
            ckeXMLInviato.Text = "Inviata allo SDI";
            ckeXMLInviato.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            linkLabel1.AutoSize = true;
            linkLabel1.Location = new System.Drawing.Point(6, 12);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new System.Drawing.Size(88, 13);
            linkLabel1.TabIndex = 305;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "Ragione Sociale:";
            linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
            // 
            // button1
            // 
            button1.Image = (System.Drawing.Image)resources.GetObject("button1.Image");
            button1.Location = new System.Drawing.Point(447, 8);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(34, 24);
            button1.TabIndex = 304;
            button1.Tag = "Seleziona dalla lista";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // evasaCheckBox
            // 
            evasaCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", tab_testaBindingSource, "Evasa", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            evasaCheckBox.Location = new System.Drawing.Point(705, 56);
            evasaCheckBox.Name = "evasaCheckBox";
            evasaCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            evasaCheckBox.Size = new System.Drawing.Size(58, 24);
            evasaCheckBox.TabIndex = 303;
            evasaCheckBox.Text = "Chuso";
            evasaCheckBox.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            tabPage5.AutoScroll = true;
            tabPage5.Controls.Add(descr1Label);
            tabPage5.Controls.Add(descr1TextBox);
            tabPage5.Controls.Add(dataInizioPagLabel);
            tabPage5.Controls.Add(dataDDTFornPagDateTimePicker);
            tabPage5.Controls.Add(nFornitoreLabel);
            tabPage5.Controls.Add(nFornitoreTextBox);
            tabPage5.Controls.Add(nddtLabel);
            tabPage5.Controls.Add(nddtTextBox);
            tabPage5.Controls.Add(dataFornitoreLabel);
            tabPage5.Controls.Add(dataFornitoreDateTimePicker);
            tabPage5.Location = new System.Drawing.Point(4, 22);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new System.Windows.Forms.Padding(3);
            tabPage5.Size = new System.Drawing.Size(766, 115);
            tabPage5.TabIndex = 1;
            tabPage5.Text = "Dati Acquisto";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // descr1TextBox
            // 
            descr1TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Descr1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            descr1TextBox.Location = new System.Drawing.Point(112, 64);
            descr1TextBox.Multiline = true;
            descr1TextBox.Name = "descr1TextBox";
            descr1TextBox.Size = new System.Drawing.Size(617, 46);
            descr1TextBox.TabIndex = 9;
            // 
            // dataDDTFornPagDateTimePicker
            // 
            dataDDTFornPagDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataDDTForn", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            dataDDTFornPagDateTimePicker.Location = new System.Drawing.Point(516, 10);
            dataDDTFornPagDateTimePicker.Name = "dataDDTFornPagDateTimePicker";
            dataDDTFornPagDateTimePicker.Size = new System.Drawing.Size(213, 20);
            dataDDTFornPagDateTimePicker.TabIndex = 7;
            // 
            // nFornitoreTextBox
            // 
            nFornitoreTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NFornitore", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            nFornitoreTextBox.Location = new System.Drawing.Point(112, 38);
            nFornitoreTextBox.Name = "nFornitoreTextBox";
            nFornitoreTextBox.Size = new System.Drawing.Size(106, 20);
            nFornitoreTextBox.TabIndex = 5;
            // 
            // nddtTextBox
            // 
            nddtTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Nddt", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            nddtTextBox.Location = new System.Drawing.Point(516, 35);
            nddtTextBox.Name = "nddtTextBox";
            nddtTextBox.Size = new System.Drawing.Size(106, 20);
            nddtTextBox.TabIndex = 3;
            // 
            // dataFornitoreDateTimePicker
            // 
            dataFornitoreDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataFornitore", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            dataFornitoreDateTimePicker.Location = new System.Drawing.Point(112, 13);
            dataFornitoreDateTimePicker.Name = "dataFornitoreDateTimePicker";
            dataFornitoreDateTimePicker.Size = new System.Drawing.Size(213, 20);
            dataFornitoreDateTimePicker.TabIndex = 1;
            // 
            // tabPage9
            // 
            tabPage9.Controls.Add(label35);
            tabPage9.Controls.Add(txtNcolli);
            tabPage9.Controls.Add(label34);
            tabPage9.Controls.Add(txtDataTrasporto);
            tabPage9.Controls.Add(label32);
            tabPage9.Controls.Add(cboTrasporto);
            tabPage9.Controls.Add(cboAspetto);
            tabPage9.Controls.Add(label33);
            tabPage9.Controls.Add(label30);
            tabPage9.Controls.Add(cboCausale);
            tabPage9.Controls.Add(cboPorto);
            tabPage9.Controls.Add(label31);
            tabPage9.Controls.Add(label28);
            tabPage9.Controls.Add(txtCap);
            tabPage9.Controls.Add(label27);
            tabPage9.Controls.Add(txtPR);
            tabPage9.Controls.Add(label26);
            tabPage9.Controls.Add(txtLocalita);
            tabPage9.Controls.Add(label25);
            tabPage9.Controls.Add(txtIndirizzo);
            tabPage9.Location = new System.Drawing.Point(4, 22);
            tabPage9.Name = "tabPage9";
            tabPage9.Padding = new System.Windows.Forms.Padding(3);
            tabPage9.Size = new System.Drawing.Size(766, 115);
            tabPage9.TabIndex = 5;
            tabPage9.Text = "Destinazione/Trasporto";
            tabPage9.UseVisualStyleBackColor = true;
            // 
            // txtNcolli
            // 
            txtNcolli.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NColli", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtNcolli.Location = new System.Drawing.Point(295, 86);
            txtNcolli.Name = "txtNcolli";
            txtNcolli.Size = new System.Drawing.Size(72, 20);
            txtNcolli.TabIndex = 322;
            // 
            // txtDataTrasporto
            // 
            txtDataTrasporto.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "DataOraInizio", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDataTrasporto.Location = new System.Drawing.Point(90, 88);
            txtDataTrasporto.Name = "txtDataTrasporto";
            txtDataTrasporto.Size = new System.Drawing.Size(139, 20);
            txtDataTrasporto.TabIndex = 320;
            // 
            // cboTrasporto
            // 
            cboTrasporto.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdIncaricato", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboTrasporto.FormattingEnabled = true;
            cboTrasporto.Location = new System.Drawing.Point(496, 59);
            cboTrasporto.Name = "cboTrasporto";
            cboTrasporto.Size = new System.Drawing.Size(245, 21);
            cboTrasporto.TabIndex = 315;
            // 
            // cboAspetto
            // 
            cboAspetto.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdAspetto", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboAspetto.FormattingEnabled = true;
            cboAspetto.Location = new System.Drawing.Point(496, 86);
            cboAspetto.Name = "cboAspetto";
            cboAspetto.Size = new System.Drawing.Size(245, 21);
            cboAspetto.TabIndex = 316;
            // 
            // cboCausale
            // 
            cboCausale.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdCausale", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboCausale.FormattingEnabled = true;
            cboCausale.Location = new System.Drawing.Point(496, 6);
            cboCausale.Name = "cboCausale";
            cboCausale.Size = new System.Drawing.Size(245, 21);
            cboCausale.TabIndex = 311;
            // 
            // cboPorto
            // 
            cboPorto.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "IdPorto", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboPorto.FormattingEnabled = true;
            cboPorto.Location = new System.Drawing.Point(496, 33);
            cboPorto.Name = "cboPorto";
            cboPorto.Size = new System.Drawing.Size(245, 21);
            cboPorto.TabIndex = 312;
            // 
            // txtCap
            // 
            txtCap.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "FCap", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCap.Location = new System.Drawing.Point(295, 62);
            txtCap.Name = "txtCap";
            txtCap.Size = new System.Drawing.Size(72, 20);
            txtCap.TabIndex = 29;
            // 
            // txtPR
            // 
            txtPR.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "FProvincia", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtPR.Location = new System.Drawing.Point(90, 62);
            txtPR.Name = "txtPR";
            txtPR.Size = new System.Drawing.Size(139, 20);
            txtPR.TabIndex = 27;
            // 
            // txtLocalita
            // 
            txtLocalita.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "FLocalita", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtLocalita.Location = new System.Drawing.Point(90, 37);
            txtLocalita.Name = "txtLocalita";
            txtLocalita.Size = new System.Drawing.Size(277, 20);
            txtLocalita.TabIndex = 25;
            // 
            // txtIndirizzo
            // 
            txtIndirizzo.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "FIndirizzo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtIndirizzo.Location = new System.Drawing.Point(90, 12);
            txtIndirizzo.Name = "txtIndirizzo";
            txtIndirizzo.Size = new System.Drawing.Size(277, 20);
            txtIndirizzo.TabIndex = 23;
            // 
            // tabPage6
            // 
            tabPage6.AutoScroll = true;
            tabPage6.Controls.Add(label5);
            tabPage6.Controls.Add(descr2TextBox);
            tabPage6.Controls.Add(noteLabel);
            tabPage6.Controls.Add(noteTextBox);
            tabPage6.Location = new System.Drawing.Point(4, 22);
            tabPage6.Name = "tabPage6";
            tabPage6.Size = new System.Drawing.Size(766, 115);
            tabPage6.TabIndex = 2;
            tabPage6.Text = "Note";
            tabPage6.UseVisualStyleBackColor = true;
            // 
            // descr2TextBox
            // 
            descr2TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Descr2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            descr2TextBox.Location = new System.Drawing.Point(415, 21);
            descr2TextBox.Multiline = true;
            descr2TextBox.Name = "descr2TextBox";
            descr2TextBox.Size = new System.Drawing.Size(322, 78);
            descr2TextBox.TabIndex = 3;
            // 
            // noteTextBox
            // 
            noteTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Note", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            noteTextBox.Location = new System.Drawing.Point(62, 21);
            noteTextBox.Multiline = true;
            noteTextBox.Name = "noteTextBox";
            noteTextBox.Size = new System.Drawing.Size(283, 78);
            noteTextBox.TabIndex = 1;
            // 
            // tabPage7
            // 
            tabPage7.AutoScroll = true;
            tabPage7.Controls.Add(button5);
            tabPage7.Controls.Add(button4);
            tabPage7.Controls.Add(txtUnivocoXML);
            tabPage7.Controls.Add(label37);
            tabPage7.Controls.Add(idFatturaLabel);
            tabPage7.Controls.Add(idFatturaTextBox);
            tabPage7.Controls.Add(cboUtente);
            tabPage7.Controls.Add(label36);
            tabPage7.Controls.Add(label8);
            tabPage7.Controls.Add(txtCausaPag);
            tabPage7.Controls.Add(label7);
            tabPage7.Controls.Add(cboTipoRitenuta);
            tabPage7.Controls.Add(data_ModificaDateTimePicker);
            tabPage7.Controls.Add(impRataLabel);
            tabPage7.Controls.Add(impRitenutaTextBox1);
            tabPage7.Controls.Add(ritenutaAccontoLabel);
            tabPage7.Controls.Add(ritenutaAccontoTextBox);
            tabPage7.Location = new System.Drawing.Point(4, 22);
            tabPage7.Name = "tabPage7";
            tabPage7.Size = new System.Drawing.Size(766, 115);
            tabPage7.TabIndex = 3;
            tabPage7.Text = "Ritenuta/Altro";
            tabPage7.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            button5.Location = new System.Drawing.Point(365, 45);
            button5.Name = "button5";
            button5.Size = new System.Drawing.Size(115, 23);
            button5.TabIndex = 328;
            button5.Text = "EDIT DATAGRID";
            button5.UseVisualStyleBackColor = true;
            button5.Click += button5_Click;
            // 
            // button4
            // 
            button4.Location = new System.Drawing.Point(365, 14);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(115, 23);
            button4.TabIndex = 327;
            button4.Text = "Reinvia alla Cassa";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // txtUnivocoXML
            // 
            txtUnivocoXML.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "UnivocoXML", true));
            txtUnivocoXML.Enabled = false;
            txtUnivocoXML.Location = new System.Drawing.Point(658, 68);
            txtUnivocoXML.Name = "txtUnivocoXML";
            txtUnivocoXML.Size = new System.Drawing.Size(102, 20);
            txtUnivocoXML.TabIndex = 326;
            // 
            // idFatturaTextBox
            // 
            idFatturaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "IdFattura", true));
            idFatturaTextBox.Enabled = false;
            idFatturaTextBox.Location = new System.Drawing.Point(658, 42);
            idFatturaTextBox.Name = "idFatturaTextBox";
            idFatturaTextBox.Size = new System.Drawing.Size(102, 20);
            idFatturaTextBox.TabIndex = 316;
            // 
            // cboUtente
            // 
            cboUtente.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "idUtente", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboUtente.Enabled = false;
            cboUtente.FormattingEnabled = true;
            cboUtente.Location = new System.Drawing.Point(658, 11);
            cboUtente.Name = "cboUtente";
            cboUtente.Size = new System.Drawing.Size(102, 21);
            cboUtente.TabIndex = 22;
            // 
            // txtCausaPag
            // 
            txtCausaPag.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CausaleRitenuta", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCausaPag.Location = new System.Drawing.Point(127, 90);
            txtCausaPag.Name = "txtCausaPag";
            txtCausaPag.Size = new System.Drawing.Size(113, 20);
            txtCausaPag.TabIndex = 19;
            // 
            // cboTipoRitenuta
            // 
            cboTipoRitenuta.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", tab_testaBindingSource, "TipoRitenuta", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboTipoRitenuta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboTipoRitenuta.FormattingEnabled = true;
            cboTipoRitenuta.Location = new System.Drawing.Point(127, 12);
            cboTipoRitenuta.Name = "cboTipoRitenuta";
            cboTipoRitenuta.Size = new System.Drawing.Size(113, 21);
            cboTipoRitenuta.TabIndex = 16;
            // 
            // data_ModificaDateTimePicker
            // 
            data_ModificaDateTimePicker.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "Data_Modifica", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            data_ModificaDateTimePicker.Enabled = false;
            data_ModificaDateTimePicker.Location = new System.Drawing.Point(249, 90);
            data_ModificaDateTimePicker.Name = "data_ModificaDateTimePicker";
            data_ModificaDateTimePicker.Size = new System.Drawing.Size(223, 20);
            data_ModificaDateTimePicker.TabIndex = 15;
            // 
            // impRitenutaTextBox1
            // 
            impRitenutaTextBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ImpRitenuta", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            impRitenutaTextBox1.Enabled = false;
            impRitenutaTextBox1.Location = new System.Drawing.Point(127, 64);
            impRitenutaTextBox1.Name = "impRitenutaTextBox1";
            impRitenutaTextBox1.Size = new System.Drawing.Size(113, 20);
            impRitenutaTextBox1.TabIndex = 3;
            // 
            // ritenutaAccontoTextBox
            // 
            ritenutaAccontoTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "RitenutaAcconto", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ritenutaAccontoTextBox.Location = new System.Drawing.Point(127, 38);
            ritenutaAccontoTextBox.Name = "ritenutaAccontoTextBox";
            ritenutaAccontoTextBox.Size = new System.Drawing.Size(113, 20);
            ritenutaAccontoTextBox.TabIndex = 1;
            // 
            // tabPage8
            // 
            tabPage8.Controls.Add(label29);
            tabPage8.Controls.Add(cboEsigibilita);
            tabPage8.Controls.Add(label20);
            tabPage8.Controls.Add(txtCUP2);
            tabPage8.Controls.Add(label21);
            tabPage8.Controls.Add(txtDataInfoDoc2);
            tabPage8.Controls.Add(label22);
            tabPage8.Controls.Add(txtCIG2);
            tabPage8.Controls.Add(label23);
            tabPage8.Controls.Add(txtDatiN2);
            tabPage8.Controls.Add(label24);
            tabPage8.Controls.Add(cboInfo2);
            tabPage8.Controls.Add(label15);
            tabPage8.Controls.Add(txtCUP1);
            tabPage8.Controls.Add(label16);
            tabPage8.Controls.Add(txtDataInfoDoc1);
            tabPage8.Controls.Add(label17);
            tabPage8.Controls.Add(txtCIG1);
            tabPage8.Controls.Add(label18);
            tabPage8.Controls.Add(txtDatiN1);
            tabPage8.Controls.Add(label19);
            tabPage8.Controls.Add(cboInfo1);
            tabPage8.Controls.Add(label14);
            tabPage8.Controls.Add(txtCUP);
            tabPage8.Controls.Add(label13);
            tabPage8.Controls.Add(txtDataInfoDoc);
            tabPage8.Controls.Add(label12);
            tabPage8.Controls.Add(txtCIG);
            tabPage8.Controls.Add(label11);
            tabPage8.Controls.Add(txtDatiN);
            tabPage8.Controls.Add(label10);
            tabPage8.Controls.Add(cboInfo);
            tabPage8.Controls.Add(txtImpBollo);
            tabPage8.Controls.Add(ckeBollo);
            tabPage8.Controls.Add(label9);
            tabPage8.Controls.Add(txtCausale);
            tabPage8.Location = new System.Drawing.Point(4, 22);
            tabPage8.Name = "tabPage8";
            tabPage8.Padding = new System.Windows.Forms.Padding(3);
            tabPage8.Size = new System.Drawing.Size(766, 115);
            tabPage8.TabIndex = 4;
            tabPage8.Text = "Fattura elettronica";
            tabPage8.UseVisualStyleBackColor = true;
            // 
            // cboEsigibilita
            // 
            cboEsigibilita.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "EsigibilitaIVA", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboEsigibilita.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboEsigibilita.FormattingEnabled = true;
            cboEsigibilita.Items.AddRange(new object[] { "I : IVA ad esigibilità immediata", "D : IVA ad esigibilità differita", "S : scissione dei pagamenti" });
            cboEsigibilita.Location = new System.Drawing.Point(428, 14);
            cboEsigibilita.Name = "cboEsigibilita";
            cboEsigibilita.Size = new System.Drawing.Size(142, 21);
            cboEsigibilita.TabIndex = 337;
            // 
            // txtCUP2
            // 
            txtCUP2.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CUP2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCUP2.Location = new System.Drawing.Point(680, 93);
            txtCUP2.Name = "txtCUP2";
            txtCUP2.Size = new System.Drawing.Size(80, 20);
            txtCUP2.TabIndex = 336;
            // 
            // txtDataInfoDoc2
            // 
            txtDataInfoDoc2.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataDocFE2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDataInfoDoc2.Location = new System.Drawing.Point(382, 93);
            txtDataInfoDoc2.Name = "txtDataInfoDoc2";
            txtDataInfoDoc2.Size = new System.Drawing.Size(134, 20);
            txtDataInfoDoc2.TabIndex = 333;
            // 
            // txtCIG2
            // 
            txtCIG2.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CIG2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCIG2.Location = new System.Drawing.Point(559, 93);
            txtCIG2.Name = "txtCIG2";
            txtCIG2.Size = new System.Drawing.Size(80, 20);
            txtCIG2.TabIndex = 332;
            // 
            // txtDatiN2
            // 
            txtDatiN2.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NumDocFE2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDatiN2.Location = new System.Drawing.Point(270, 93);
            txtDatiN2.Name = "txtDatiN2";
            txtDatiN2.Size = new System.Drawing.Size(75, 20);
            txtDatiN2.TabIndex = 330;
            // 
            // cboInfo2
            // 
            cboInfo2.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "InfoDocFE2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboInfo2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboInfo2.FormattingEnabled = true;
            cboInfo2.Items.AddRange(new object[] { "Ordine acquisto", "Contratto", "Convenzione", "Ricezione", "Fattura collegata" });
            cboInfo2.Location = new System.Drawing.Point(145, 93);
            cboInfo2.Name = "cboInfo2";
            cboInfo2.Size = new System.Drawing.Size(91, 21);
            cboInfo2.TabIndex = 327;
            // 
            // txtCUP1
            // 
            txtCUP1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CUP1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCUP1.Location = new System.Drawing.Point(680, 67);
            txtCUP1.Name = "txtCUP1";
            txtCUP1.Size = new System.Drawing.Size(80, 20);
            txtCUP1.TabIndex = 326;
            // 
            // txtDataInfoDoc1
            // 
            txtDataInfoDoc1.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataDocFE1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDataInfoDoc1.Location = new System.Drawing.Point(382, 67);
            txtDataInfoDoc1.Name = "txtDataInfoDoc1";
            txtDataInfoDoc1.Size = new System.Drawing.Size(134, 20);
            txtDataInfoDoc1.TabIndex = 323;
            // 
            // txtCIG1
            // 
            txtCIG1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CIG1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCIG1.Location = new System.Drawing.Point(559, 67);
            txtCIG1.Name = "txtCIG1";
            txtCIG1.Size = new System.Drawing.Size(80, 20);
            txtCIG1.TabIndex = 322;
            // 
            // txtDatiN1
            // 
            txtDatiN1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NumDocFE1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDatiN1.Location = new System.Drawing.Point(270, 67);
            txtDatiN1.Name = "txtDatiN1";
            txtDatiN1.Size = new System.Drawing.Size(75, 20);
            txtDatiN1.TabIndex = 320;
            // 
            // cboInfo1
            // 
            cboInfo1.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "InfoDocFE1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboInfo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboInfo1.FormattingEnabled = true;
            cboInfo1.Items.AddRange(new object[] { "Ordine acquisto", "Contratto", "Convenzione", "Ricezione", "Fattura collegata" });
            cboInfo1.Location = new System.Drawing.Point(145, 67);
            cboInfo1.Name = "cboInfo1";
            cboInfo1.Size = new System.Drawing.Size(91, 21);
            cboInfo1.TabIndex = 317;
            // 
            // txtCUP
            // 
            txtCUP.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CUP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCUP.Location = new System.Drawing.Point(680, 42);
            txtCUP.Name = "txtCUP";
            txtCUP.Size = new System.Drawing.Size(80, 20);
            txtCUP.TabIndex = 316;
            // 
            // txtDataInfoDoc
            // 
            txtDataInfoDoc.DataBindings.Add(new System.Windows.Forms.Binding("Value", tab_testaBindingSource, "DataDocFE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDataInfoDoc.Location = new System.Drawing.Point(382, 42);
            txtDataInfoDoc.Name = "txtDataInfoDoc";
            txtDataInfoDoc.Size = new System.Drawing.Size(134, 20);
            txtDataInfoDoc.TabIndex = 313;
            // 
            // txtCIG
            // 
            txtCIG.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CIG", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCIG.Location = new System.Drawing.Point(559, 42);
            txtCIG.Name = "txtCIG";
            txtCIG.Size = new System.Drawing.Size(80, 20);
            txtCIG.TabIndex = 312;
            // 
            // txtDatiN
            // 
            txtDatiN.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NumDocFE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtDatiN.Location = new System.Drawing.Point(270, 42);
            txtDatiN.Name = "txtDatiN";
            txtDatiN.Size = new System.Drawing.Size(75, 20);
            txtDatiN.TabIndex = 310;
            // 
            // cboInfo
            // 
            cboInfo.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "InfoDocFE", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            cboInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboInfo.FormattingEnabled = true;
            cboInfo.Items.AddRange(new object[] { "Ordine acquisto", "Contratto", "Convenzione", "Ricezione", "Fattura collegata" });
            cboInfo.Location = new System.Drawing.Point(145, 42);
            cboInfo.Name = "cboInfo";
            cboInfo.Size = new System.Drawing.Size(91, 21);
            cboInfo.TabIndex = 307;
            // 
            // txtImpBollo
            // 
            txtImpBollo.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ImportoBollo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtImpBollo.Enabled = false;
            txtImpBollo.Location = new System.Drawing.Point(680, 14);
            txtImpBollo.Name = "txtImpBollo";
            txtImpBollo.Size = new System.Drawing.Size(80, 20);
            txtImpBollo.TabIndex = 306;
            // 
            // ckeBollo
            // 
            ckeBollo.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", tab_testaBindingSource, "Bollo", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ckeBollo.Location = new System.Drawing.Point(583, 14);
            ckeBollo.Name = "ckeBollo";
            ckeBollo.Size = new System.Drawing.Size(105, 24);
            ckeBollo.TabIndex = 304;
            ckeBollo.Text = "Bollo virtuale:";
            ckeBollo.UseVisualStyleBackColor = true;
            ckeBollo.CheckedChanged += ckeBollo_CheckedChanged;
            // 
            // txtCausale
            // 
            txtCausale.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "Causale", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            txtCausale.Location = new System.Drawing.Point(64, 14);
            txtCausale.Name = "txtCausale";
            txtCausale.Size = new System.Drawing.Size(298, 20);
            txtCausale.TabIndex = 21;
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(button6);
            tabPage3.Controls.Add(txtProgDC);
            tabPage3.Controls.Add(ckeInsertdaPalm);
            tabPage3.Controls.Add(button3);
            tabPage3.Controls.Add(label43);
            tabPage3.Controls.Add(label42);
            tabPage3.Controls.Add(label41);
            tabPage3.Controls.Add(label40);
            tabPage3.Controls.Add(txtStatosdi);
            tabPage3.Controls.Add(txtDescSdi);
            tabPage3.Controls.Add(linkLabel2);
            tabPage3.Controls.Add(txtidtrx);
            tabPage3.Controls.Add(txtLotteria);
            tabPage3.Controls.Add(label39);
            tabPage3.Controls.Add(lotteriaLabel);
            tabPage3.Location = new System.Drawing.Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(3);
            tabPage3.Size = new System.Drawing.Size(766, 115);
            tabPage3.TabIndex = 6;
            tabPage3.Text = "SDI";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            button6.Location = new System.Drawing.Point(342, 64);
            button6.Name = "button6";
            button6.Size = new System.Drawing.Size(52, 23);
            button6.TabIndex = 332;
            button6.Text = "Stampa";
            button6.UseVisualStyleBackColor = true;
            // 
            // txtProgDC
            // 
            txtProgDC.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "ProgDC", true));
            txtProgDC.Enabled = false;
            txtProgDC.Location = new System.Drawing.Point(66, 53);
            txtProgDC.Name = "txtProgDC";
            txtProgDC.Size = new System.Drawing.Size(189, 20);
            txtProgDC.TabIndex = 319;
            // 
            // ckeInsertdaPalm
            // 
            ckeInsertdaPalm.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", tab_testaBindingSource, "InsertDaPalm", true));
            ckeInsertdaPalm.Location = new System.Drawing.Point(158, 19);
            ckeInsertdaPalm.Name = "ckeInsertdaPalm";
            ckeInsertdaPalm.Size = new System.Drawing.Size(168, 36);
            ckeInsertdaPalm.TabIndex = 331;
            ckeInsertdaPalm.Text = "DC da Stampare(spunta per inviare nuovamente)";
            ckeInsertdaPalm.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            button3.Location = new System.Drawing.Point(261, 64);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(75, 23);
            button3.TabIndex = 330;
            button3.Text = "Salva File";
            button3.UseVisualStyleBackColor = true;
            button3.Click += button3_Click;
            // 
            // txtStatosdi
            // 
            txtStatosdi.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "StatoSdi", true));
            txtStatosdi.Location = new System.Drawing.Point(454, 41);
            txtStatosdi.Name = "txtStatosdi";
            txtStatosdi.Size = new System.Drawing.Size(306, 20);
            txtStatosdi.TabIndex = 322;
            // 
            // txtDescSdi
            // 
            txtDescSdi.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "DescrEsitoSdi", true));
            txtDescSdi.Location = new System.Drawing.Point(400, 66);
            txtDescSdi.Multiline = true;
            txtDescSdi.Name = "txtDescSdi";
            txtDescSdi.Size = new System.Drawing.Size(360, 46);
            txtDescSdi.TabIndex = 321;
            // 
            // linkLabel2
            // 
            linkLabel2.AutoSize = true;
            linkLabel2.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "NomeFileDC", true));
            linkLabel2.Location = new System.Drawing.Point(187, 90);
            linkLabel2.Name = "linkLabel2";
            linkLabel2.Size = new System.Drawing.Size(32, 13);
            linkLabel2.TabIndex = 320;
            linkLabel2.TabStop = true;
            linkLabel2.Text = "_File:";
            linkLabel2.LinkClicked += linkLabel2_LinkClicked;
            // 
            // txtidtrx
            // 
            txtidtrx.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "idtrx", true));
            txtidtrx.Enabled = false;
            txtidtrx.Location = new System.Drawing.Point(66, 27);
            txtidtrx.Name = "txtidtrx";
            txtidtrx.Size = new System.Drawing.Size(86, 20);
            txtidtrx.TabIndex = 318;
            // 
            // txtLotteria
            // 
            txtLotteria.DataBindings.Add(new System.Windows.Forms.Binding("Text", tab_testaBindingSource, "CodLotteria", true));
            txtLotteria.Enabled = false;
            txtLotteria.Location = new System.Drawing.Point(66, 80);
            txtLotteria.Name = "txtLotteria";
            txtLotteria.Size = new System.Drawing.Size(106, 20);
            txtLotteria.TabIndex = 317;
            // 
            // statusStrip
            // 
            statusStrip.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabel });
            statusStrip.Location = new System.Drawing.Point(0, 504);
            statusStrip.Name = "statusStrip";
            statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 15, 0);
            statusStrip.Size = new System.Drawing.Size(1030, 22);
            statusStrip.TabIndex = 38;
            statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            toolStripStatusLabel.Name = "toolStripStatusLabel";
            toolStripStatusLabel.Size = new System.Drawing.Size(34, 17);
            toolStripStatusLabel.Text = "Stato";
            // 
            // toolStampa80
            // 
            toolStampa80.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStampa80.Image = (System.Drawing.Image)resources.GetObject("toolStampa80.Image");
            toolStampa80.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStampa80.Name = "toolStampa80";
            toolStampa80.Size = new System.Drawing.Size(24, 24);
            toolStampa80.Text = "Stampa in formato 80x80";
            toolStampa80.Click += toolStampa80_Click;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
            // 
            // frmDocumento
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoSize = true;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            ClientSize = new System.Drawing.Size(1030, 526);
            Controls.Add(statusStrip);
            Controls.Add(tabControl2);
            Controls.Add(groupBox2);
            Controls.Add(Pagamenti);
            Controls.Add(tab_testaBindingNavigator);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "frmDocumento";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Gestione Documenti";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            Load += frmDocumento_Load;
            KeyDown += frmDocumento_KeyDown;
            ((System.ComponentModel.ISupportInitialize)(tab_testaBindingNavigator)).EndInit();
            tab_testaBindingNavigator.ResumeLayout(false);
            tab_testaBindingNavigator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(tab_testaBindingSource)).EndInit();
            Pagamenti.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(tab_DettagliDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tab_DettagliBindingSource)).EndInit();
            tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvInformation)).EndInit();
            tabPage10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(ratesDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)ratesBindingSource).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tabControl2.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            tabPage5.ResumeLayout(false);
            tabPage5.PerformLayout();
            tabPage9.ResumeLayout(false);
            tabPage9.PerformLayout();
            tabPage6.ResumeLayout(false);
            tabPage6.PerformLayout();
            tabPage7.ResumeLayout(false);
            tabPage7.PerformLayout();
            tabPage8.ResumeLayout(false);
            tabPage8.PerformLayout();
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
