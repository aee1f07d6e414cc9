namespace SyviVel
{
    partial class frmSettings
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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.ckeRisto = new System.Windows.Forms.CheckBox();
            this.ckeLaboratorio = new System.Windows.Forms.CheckBox();
            this.ckeConnectAuto = new System.Windows.Forms.CheckBox();
            this.ckeWizard = new System.Windows.Forms.CheckBox();
            this.label50 = new System.Windows.Forms.Label();
            this.cmbPrinters = new System.Windows.Forms.ComboBox();
            this.ckeAppunta = new System.Windows.Forms.CheckBox();
            this.label48 = new System.Windows.Forms.Label();
            this.txtUltimaTrasm = new System.Windows.Forms.TextBox();
            this.ckeBanco = new System.Windows.Forms.CheckBox();
            this.ckeScadeFatture = new System.Windows.Forms.CheckBox();
            this.ckeScadeLav = new System.Windows.Forms.CheckBox();
            this.label27 = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.txtLogoAllegato = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtGiorniScade = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtCartellaServer = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ckeAbbinaXML = new System.Windows.Forms.CheckBox();
            this.ckeMessaggiAperti = new System.Windows.Forms.CheckBox();
            this.ckeDownloadXML = new System.Windows.Forms.CheckBox();
            this.ckeIMAP = new System.Windows.Forms.CheckBox();
            this.label53 = new System.Windows.Forms.Label();
            this.txtPortaImap = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.txtImap = new System.Windows.Forms.TextBox();
            this.ckeEliminaDoc = new System.Windows.Forms.CheckBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.txtMailADE = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.ckeSSLPec = new System.Windows.Forms.CheckBox();
            this.label37 = new System.Windows.Forms.Label();
            this.txtPortaPec = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.txtPwdPEC = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.SMTPPec = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.txtFolderXML = new System.Windows.Forms.TextBox();
            this.ckeMagazzinoDestinazione = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.button6 = new System.Windows.Forms.Button();
            this.txtTipoRitenuta = new System.Windows.Forms.TextBox();
            this.txtCodTrasmittente = new System.Windows.Forms.TextBox();
            this.txtUnivoco = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.txtCivico = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.txtMailAmmi = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtCausaleRit = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtRifAmm = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.cmoRegime = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.txtLogo = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtWeb = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtCodFiscale = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtPiva = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPEC = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtMail = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCell = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTel = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCAP = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPR = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLocalita = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtIndirizzo = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRagione = new System.Windows.Forms.TextBox();
            this.Varie = new System.Windows.Forms.TabPage();
            this.lblData = new System.Windows.Forms.Label();
            this.button8 = new System.Windows.Forms.Button();
            this.txtLicenza = new System.Windows.Forms.TextBox();
            this.btnLicenza = new System.Windows.Forms.Button();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.label35 = new System.Windows.Forms.Label();
            this.cboSSL = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtPorta = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtSMTP = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.ckeDocuin80 = new System.Windows.Forms.CheckBox();
            this.ckeInvioAutoDC = new System.Windows.Forms.CheckBox();
            this.ckeAutoLormeVan = new System.Windows.Forms.CheckBox();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.ckeChromeLocaleFactory = new System.Windows.Forms.CheckBox();
            this.ckeDCPDF = new System.Windows.Forms.CheckBox();
            this.label51 = new System.Windows.Forms.Label();
            this.txtPWDIniziale = new System.Windows.Forms.TextBox();
            this.button7 = new System.Windows.Forms.Button();
            this.label49 = new System.Windows.Forms.Label();
            this.cmbPrinter = new System.Windows.Forms.ComboBox();
            this.label45 = new System.Windows.Forms.Label();
            this.noteTextBox = new System.Windows.Forms.TextBox();
            this.txtDataChange = new System.Windows.Forms.TextBox();
            this.txtAltezza = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.txtLarghezza = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.ckeAbilitaDC = new System.Windows.Forms.CheckBox();
            this.label30 = new System.Windows.Forms.Label();
            this.txtPWDADE = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.txtPinAde = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.txtPercorsoScontrino = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.txtCaratteriDescrScontr = new System.Windows.Forms.TextBox();
            this.ckeConfermaPRT = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.button3 = new System.Windows.Forms.Button();
            this.ckeSocieta = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.Varie.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.Varie);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(1, 1);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(588, 381);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.ckeRisto);
            this.tabPage1.Controls.Add(this.ckeLaboratorio);
            this.tabPage1.Controls.Add(this.ckeConnectAuto);
            this.tabPage1.Controls.Add(this.ckeWizard);
            this.tabPage1.Controls.Add(this.label50);
            this.tabPage1.Controls.Add(this.cmbPrinters);
            this.tabPage1.Controls.Add(this.ckeAppunta);
            this.tabPage1.Controls.Add(this.label48);
            this.tabPage1.Controls.Add(this.txtUltimaTrasm);
            this.tabPage1.Controls.Add(this.ckeBanco);
            this.tabPage1.Controls.Add(this.ckeScadeFatture);
            this.tabPage1.Controls.Add(this.ckeScadeLav);
            this.tabPage1.Controls.Add(this.label27);
            this.tabPage1.Controls.Add(this.button4);
            this.tabPage1.Controls.Add(this.txtLogoAllegato);
            this.tabPage1.Controls.Add(this.label26);
            this.tabPage1.Controls.Add(this.txtGiorniScade);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.txtCartellaServer);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(580, 355);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Generale";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // ckeRisto
            // 
            this.ckeRisto.AutoSize = true;
            this.ckeRisto.Location = new System.Drawing.Point(304, 78);
            this.ckeRisto.Name = "ckeRisto";
            this.ckeRisto.Size = new System.Drawing.Size(148, 17);
            this.ckeRisto.TabIndex = 181;
            this.ckeRisto.Text = "Abilità gestione Ristorante";
            this.ckeRisto.UseVisualStyleBackColor = true;
            // 
            // ckeLaboratorio
            // 
            this.ckeLaboratorio.AutoSize = true;
            this.ckeLaboratorio.Location = new System.Drawing.Point(304, 55);
            this.ckeLaboratorio.Name = "ckeLaboratorio";
            this.ckeLaboratorio.Size = new System.Drawing.Size(275, 17);
            this.ckeLaboratorio.TabIndex = 180;
            this.ckeLaboratorio.Text = "Abilità lo scadenziario/gestione laboratorio Autonomo";
            this.ckeLaboratorio.UseVisualStyleBackColor = true;
            // 
            // ckeConnectAuto
            // 
            this.ckeConnectAuto.AutoSize = true;
            this.ckeConnectAuto.Location = new System.Drawing.Point(12, 148);
            this.ckeConnectAuto.Name = "ckeConnectAuto";
            this.ckeConnectAuto.Size = new System.Drawing.Size(258, 17);
            this.ckeConnectAuto.TabIndex = 179;
            this.ckeConnectAuto.Text = "Se \"ricorda Password\" connetti automaticamente";
            this.ckeConnectAuto.UseVisualStyleBackColor = true;
            // 
            // ckeWizard
            // 
            this.ckeWizard.AutoSize = true;
            this.ckeWizard.Location = new System.Drawing.Point(12, 184);
            this.ckeWizard.Name = "ckeWizard";
            this.ckeWizard.Size = new System.Drawing.Size(242, 17);
            this.ckeWizard.TabIndex = 178;
            this.ckeWizard.Text = "Non mostrare Wizard di configurazione iniziale";
            this.ckeWizard.UseVisualStyleBackColor = true;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(152, 233);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(174, 13);
            this.label50.TabIndex = 177;
            this.label50.Text = "Stampante predefinita per Barcode:";
            // 
            // cmbPrinters
            // 
            this.cmbPrinters.FormattingEnabled = true;
            this.cmbPrinters.Location = new System.Drawing.Point(340, 230);
            this.cmbPrinters.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPrinters.Name = "cmbPrinters";
            this.cmbPrinters.Size = new System.Drawing.Size(232, 21);
            this.cmbPrinters.TabIndex = 144;
            // 
            // ckeAppunta
            // 
            this.ckeAppunta.AutoSize = true;
            this.ckeAppunta.Location = new System.Drawing.Point(12, 125);
            this.ckeAppunta.Name = "ckeAppunta";
            this.ckeAppunta.Size = new System.Drawing.Size(180, 17);
            this.ckeAppunta.TabIndex = 143;
            this.ckeAppunta.Text = "Avvio Appuntamenti (Calendario)";
            this.ckeAppunta.UseVisualStyleBackColor = true;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(338, 284);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(178, 13);
            this.label48.TabIndex = 142;
            this.label48.Text = "Giorni scadenza Ultima trasmissione:";
            // 
            // txtUltimaTrasm
            // 
            this.txtUltimaTrasm.Location = new System.Drawing.Point(537, 280);
            this.txtUltimaTrasm.Name = "txtUltimaTrasm";
            this.txtUltimaTrasm.Size = new System.Drawing.Size(35, 20);
            this.txtUltimaTrasm.TabIndex = 141;
            // 
            // ckeBanco
            // 
            this.ckeBanco.AutoSize = true;
            this.ckeBanco.Location = new System.Drawing.Point(12, 102);
            this.ckeBanco.Name = "ckeBanco";
            this.ckeBanco.Size = new System.Drawing.Size(125, 17);
            this.ckeBanco.TabIndex = 140;
            this.ckeBanco.Text = "Avvio Vendita banco";
            this.ckeBanco.UseVisualStyleBackColor = true;
            // 
            // ckeScadeFatture
            // 
            this.ckeScadeFatture.AutoSize = true;
            this.ckeScadeFatture.Location = new System.Drawing.Point(12, 78);
            this.ckeScadeFatture.Name = "ckeScadeFatture";
            this.ckeScadeFatture.Size = new System.Drawing.Size(144, 17);
            this.ckeScadeFatture.TabIndex = 133;
            this.ckeScadeFatture.Text = "Avvio scadenze contabili";
            this.ckeScadeFatture.UseVisualStyleBackColor = true;
            // 
            // ckeScadeLav
            // 
            this.ckeScadeLav.AutoSize = true;
            this.ckeScadeLav.Location = new System.Drawing.Point(12, 55);
            this.ckeScadeLav.Name = "ckeScadeLav";
            this.ckeScadeLav.Size = new System.Drawing.Size(157, 17);
            this.ckeScadeLav.TabIndex = 98;
            this.ckeScadeLav.Text = "Avvio scadenze/lavorazioni";
            this.ckeScadeLav.UseVisualStyleBackColor = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(9, 18);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(131, 13);
            this.label27.TabIndex = 97;
            this.label27.Text = "Logo Allegato 1(800x344):";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(521, 13);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(45, 24);
            this.button4.TabIndex = 96;
            this.button4.Text = "Logo";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // txtLogoAllegato
            // 
            this.txtLogoAllegato.Location = new System.Drawing.Point(154, 16);
            this.txtLogoAllegato.Name = "txtLogoAllegato";
            this.txtLogoAllegato.Size = new System.Drawing.Size(359, 20);
            this.txtLogoAllegato.TabIndex = 95;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(438, 307);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(86, 13);
            this.label26.TabIndex = 70;
            this.label26.Text = "Giorni scadenza:";
            // 
            // txtGiorniScade
            // 
            this.txtGiorniScade.Location = new System.Drawing.Point(537, 304);
            this.txtGiorniScade.Name = "txtGiorniScade";
            this.txtGiorniScade.Size = new System.Drawing.Size(35, 20);
            this.txtGiorniScade.TabIndex = 69;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(9, 333);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(142, 13);
            this.label14.TabIndex = 67;
            this.label14.Text = "Cartella Condivisione Server:";
            // 
            // txtCartellaServer
            // 
            this.txtCartellaServer.Location = new System.Drawing.Point(166, 330);
            this.txtCartellaServer.Name = "txtCartellaServer";
            this.txtCartellaServer.Size = new System.Drawing.Size(405, 20);
            this.txtCartellaServer.TabIndex = 68;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.ckeAbbinaXML);
            this.tabPage2.Controls.Add(this.ckeMessaggiAperti);
            this.tabPage2.Controls.Add(this.ckeDownloadXML);
            this.tabPage2.Controls.Add(this.ckeIMAP);
            this.tabPage2.Controls.Add(this.label53);
            this.tabPage2.Controls.Add(this.txtPortaImap);
            this.tabPage2.Controls.Add(this.label52);
            this.tabPage2.Controls.Add(this.txtImap);
            this.tabPage2.Controls.Add(this.ckeEliminaDoc);
            this.tabPage2.Controls.Add(this.label29);
            this.tabPage2.Controls.Add(this.label41);
            this.tabPage2.Controls.Add(this.txtMailADE);
            this.tabPage2.Controls.Add(this.label40);
            this.tabPage2.Controls.Add(this.ckeSSLPec);
            this.tabPage2.Controls.Add(this.label37);
            this.tabPage2.Controls.Add(this.txtPortaPec);
            this.tabPage2.Controls.Add(this.label38);
            this.tabPage2.Controls.Add(this.txtPwdPEC);
            this.tabPage2.Controls.Add(this.label39);
            this.tabPage2.Controls.Add(this.SMTPPec);
            this.tabPage2.Controls.Add(this.label36);
            this.tabPage2.Controls.Add(this.label43);
            this.tabPage2.Controls.Add(this.txtFolderXML);
            this.tabPage2.Controls.Add(this.ckeMagazzinoDestinazione);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(580, 355);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Documenti";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ckeAbbinaXML
            // 
            this.ckeAbbinaXML.AutoSize = true;
            this.ckeAbbinaXML.Location = new System.Drawing.Point(111, 323);
            this.ckeAbbinaXML.Name = "ckeAbbinaXML";
            this.ckeAbbinaXML.Size = new System.Drawing.Size(279, 17);
            this.ckeAbbinaXML.TabIndex = 182;
            this.ckeAbbinaXML.Text = "Fatture XML Acquisto: Abbina gli articoli manualmente";
            this.ckeAbbinaXML.UseVisualStyleBackColor = true;
            // 
            // ckeMessaggiAperti
            // 
            this.ckeMessaggiAperti.AutoSize = true;
            this.ckeMessaggiAperti.Location = new System.Drawing.Point(111, 300);
            this.ckeMessaggiAperti.Name = "ckeMessaggiAperti";
            this.ckeMessaggiAperti.Size = new System.Drawing.Size(305, 17);
            this.ckeMessaggiAperti.TabIndex = 181;
            this.ckeMessaggiAperti.Text = "Verifica le mail della PEC (@pec.fatturapa.it) anche già letti.";
            this.ckeMessaggiAperti.UseVisualStyleBackColor = true;
            // 
            // ckeDownloadXML
            // 
            this.ckeDownloadXML.AutoSize = true;
            this.ckeDownloadXML.Location = new System.Drawing.Point(111, 277);
            this.ckeDownloadXML.Name = "ckeDownloadXML";
            this.ckeDownloadXML.Size = new System.Drawing.Size(236, 17);
            this.ckeDownloadXML.TabIndex = 180;
            this.ckeDownloadXML.Text = "Abilità download Fatture passive tramite PEC";
            this.ckeDownloadXML.UseVisualStyleBackColor = true;
            // 
            // ckeIMAP
            // 
            this.ckeIMAP.AutoSize = true;
            this.ckeIMAP.Location = new System.Drawing.Point(168, 179);
            this.ckeIMAP.Name = "ckeIMAP";
            this.ckeIMAP.Size = new System.Drawing.Size(83, 17);
            this.ckeIMAP.TabIndex = 179;
            this.ckeIMAP.Text = "Abilita IMAP";
            this.ckeIMAP.UseVisualStyleBackColor = true;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(436, 180);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(35, 13);
            this.label53.TabIndex = 178;
            this.label53.Text = "Porta:";
            // 
            // txtPortaImap
            // 
            this.txtPortaImap.Location = new System.Drawing.Point(473, 177);
            this.txtPortaImap.MaxLength = 50;
            this.txtPortaImap.Name = "txtPortaImap";
            this.txtPortaImap.Size = new System.Drawing.Size(81, 20);
            this.txtPortaImap.TabIndex = 177;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(263, 180);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(36, 13);
            this.label52.TabIndex = 176;
            this.label52.Text = "IMAP:";
            // 
            // txtImap
            // 
            this.txtImap.Location = new System.Drawing.Point(312, 177);
            this.txtImap.MaxLength = 50;
            this.txtImap.Name = "txtImap";
            this.txtImap.Size = new System.Drawing.Size(123, 20);
            this.txtImap.TabIndex = 175;
            // 
            // ckeEliminaDoc
            // 
            this.ckeEliminaDoc.AutoSize = true;
            this.ckeEliminaDoc.Location = new System.Drawing.Point(8, 91);
            this.ckeEliminaDoc.Name = "ckeEliminaDoc";
            this.ckeEliminaDoc.Size = new System.Drawing.Size(233, 17);
            this.ckeEliminaDoc.TabIndex = 174;
            this.ckeEliminaDoc.Text = "CONSENTI ELIMINAZIONE DOCUMENTO";
            this.ckeEliminaDoc.UseVisualStyleBackColor = true;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(270, 231);
            this.label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(114, 13);
            this.label29.TabIndex = 173;
            this.label29.Text = "sdi01@pec.fatturapa.it";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(47, 231);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(56, 13);
            this.label41.TabIndex = 172;
            this.label41.Text = "PEC ADE:";
            // 
            // txtMailADE
            // 
            this.txtMailADE.Location = new System.Drawing.Point(111, 228);
            this.txtMailADE.MaxLength = 50;
            this.txtMailADE.Name = "txtMailADE";
            this.txtMailADE.Size = new System.Drawing.Size(154, 20);
            this.txtMailADE.TabIndex = 171;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(12, 154);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(232, 13);
            this.label40.TabIndex = 170;
            this.label40.Text = "CONFIGURA PEC PER INVIO FATTURA XML:";
            // 
            // ckeSSLPec
            // 
            this.ckeSSLPec.AutoSize = true;
            this.ckeSSLPec.Location = new System.Drawing.Point(168, 205);
            this.ckeSSLPec.Name = "ckeSSLPec";
            this.ckeSSLPec.Size = new System.Drawing.Size(71, 17);
            this.ckeSSLPec.TabIndex = 169;
            this.ckeSSLPec.Text = "USA SSL";
            this.ckeSSLPec.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(67, 206);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(35, 13);
            this.label37.TabIndex = 168;
            this.label37.Text = "Porta:";
            // 
            // txtPortaPec
            // 
            this.txtPortaPec.Location = new System.Drawing.Point(111, 203);
            this.txtPortaPec.MaxLength = 50;
            this.txtPortaPec.Name = "txtPortaPec";
            this.txtPortaPec.Size = new System.Drawing.Size(51, 20);
            this.txtPortaPec.TabIndex = 167;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(435, 206);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(36, 13);
            this.label38.TabIndex = 166;
            this.label38.Text = "PWD:";
            // 
            // txtPwdPEC
            // 
            this.txtPwdPEC.Location = new System.Drawing.Point(473, 203);
            this.txtPwdPEC.MaxLength = 50;
            this.txtPwdPEC.Name = "txtPwdPEC";
            this.txtPwdPEC.PasswordChar = '*';
            this.txtPwdPEC.Size = new System.Drawing.Size(81, 20);
            this.txtPwdPEC.TabIndex = 165;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(263, 206);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(40, 13);
            this.label39.TabIndex = 164;
            this.label39.Text = "SMTP:";
            // 
            // SMTPPec
            // 
            this.SMTPPec.Location = new System.Drawing.Point(312, 203);
            this.SMTPPec.MaxLength = 50;
            this.SMTPPec.Name = "SMTPPec";
            this.SMTPPec.Size = new System.Drawing.Size(123, 20);
            this.SMTPPec.TabIndex = 163;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label36.Location = new System.Drawing.Point(9, 140);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(529, 13);
            this.label36.TabIndex = 162;
            this.label36.Text = "_______________________________________________________________________________________";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(5, 50);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(116, 13);
            this.label43.TabIndex = 149;
            this.label43.Text = "Percorso Fatture .XML:";
            // 
            // txtFolderXML
            // 
            this.txtFolderXML.Location = new System.Drawing.Point(132, 48);
            this.txtFolderXML.MaxLength = 50;
            this.txtFolderXML.Name = "txtFolderXML";
            this.txtFolderXML.Size = new System.Drawing.Size(444, 20);
            this.txtFolderXML.TabIndex = 148;
            // 
            // ckeMagazzinoDestinazione
            // 
            this.ckeMagazzinoDestinazione.AutoSize = true;
            this.ckeMagazzinoDestinazione.Location = new System.Drawing.Point(7, 25);
            this.ckeMagazzinoDestinazione.Name = "ckeMagazzinoDestinazione";
            this.ckeMagazzinoDestinazione.Size = new System.Drawing.Size(471, 17);
            this.ckeMagazzinoDestinazione.TabIndex = 0;
            this.ckeMagazzinoDestinazione.Text = "Nella converione-inserimento documenti passa il controllo magazzino al documento che eredita";
            this.ckeMagazzinoDestinazione.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ckeSocieta);
            this.tabPage3.Controls.Add(this.button6);
            this.tabPage3.Controls.Add(this.txtTipoRitenuta);
            this.tabPage3.Controls.Add(this.txtCodTrasmittente);
            this.tabPage3.Controls.Add(this.txtUnivoco);
            this.tabPage3.Controls.Add(this.label47);
            this.tabPage3.Controls.Add(this.label33);
            this.tabPage3.Controls.Add(this.txtCivico);
            this.tabPage3.Controls.Add(this.label28);
            this.tabPage3.Controls.Add(this.txtMailAmmi);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.txtCausaleRit);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.txtRifAmm);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.label15);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.cmoRegime);
            this.tabPage3.Controls.Add(this.button2);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.txtLogo);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.txtWeb);
            this.tabPage3.Controls.Add(this.label32);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.txtCodFiscale);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.txtPiva);
            this.tabPage3.Controls.Add(this.label8);
            this.tabPage3.Controls.Add(this.txtPEC);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Controls.Add(this.txtMail);
            this.tabPage3.Controls.Add(this.label6);
            this.tabPage3.Controls.Add(this.txtCell);
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.txtTel);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.txtCAP);
            this.tabPage3.Controls.Add(this.label4);
            this.tabPage3.Controls.Add(this.txtPR);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.txtLocalita);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Controls.Add(this.txtIndirizzo);
            this.tabPage3.Controls.Add(this.label1);
            this.tabPage3.Controls.Add(this.txtRagione);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(580, 355);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Azienda";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(527, 87);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(45, 24);
            this.button6.TabIndex = 113;
            this.button6.Text = "KEY";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // txtTipoRitenuta
            // 
            this.txtTipoRitenuta.Location = new System.Drawing.Point(143, 290);
            this.txtTipoRitenuta.MaxLength = 4;
            this.txtTipoRitenuta.Name = "txtTipoRitenuta";
            this.txtTipoRitenuta.Size = new System.Drawing.Size(142, 20);
            this.txtTipoRitenuta.TabIndex = 102;
            // 
            // txtCodTrasmittente
            // 
            this.txtCodTrasmittente.Location = new System.Drawing.Point(143, 264);
            this.txtCodTrasmittente.Name = "txtCodTrasmittente";
            this.txtCodTrasmittente.Size = new System.Drawing.Size(142, 20);
            this.txtCodTrasmittente.TabIndex = 98;
            // 
            // txtUnivoco
            // 
            this.txtUnivoco.BackColor = System.Drawing.SystemColors.Window;
            this.txtUnivoco.Location = new System.Drawing.Point(485, 214);
            this.txtUnivoco.Name = "txtUnivoco";
            this.txtUnivoco.Size = new System.Drawing.Size(86, 20);
            this.txtUnivoco.TabIndex = 84;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(410, 216);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(72, 13);
            this.label47.TabIndex = 112;
            this.label47.Text = "Cod Univoco:";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(498, 42);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(39, 13);
            this.label33.TabIndex = 110;
            this.label33.Text = "Civico:";
            // 
            // txtCivico
            // 
            this.txtCivico.Location = new System.Drawing.Point(538, 39);
            this.txtCivico.Name = "txtCivico";
            this.txtCivico.Size = new System.Drawing.Size(34, 20);
            this.txtCivico.TabIndex = 70;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(3, 336);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(113, 13);
            this.label28.TabIndex = 108;
            this.label28.Text = "Email Amministrazione:";
            // 
            // txtMailAmmi
            // 
            this.txtMailAmmi.Location = new System.Drawing.Point(126, 333);
            this.txtMailAmmi.Name = "txtMailAmmi";
            this.txtMailAmmi.Size = new System.Drawing.Size(446, 20);
            this.txtMailAmmi.TabIndex = 107;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label21.Location = new System.Drawing.Point(9, 312);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(529, 13);
            this.label21.TabIndex = 106;
            this.label21.Text = "_______________________________________________________________________________________";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(306, 293);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(91, 13);
            this.label16.TabIndex = 105;
            this.label16.Text = "Causale Ritenuta:";
            // 
            // txtCausaleRit
            // 
            this.txtCausaleRit.Location = new System.Drawing.Point(406, 290);
            this.txtCausaleRit.MaxLength = 2;
            this.txtCausaleRit.Name = "txtCausaleRit";
            this.txtCausaleRit.Size = new System.Drawing.Size(165, 20);
            this.txtCausaleRit.TabIndex = 104;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(67, 292);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(74, 13);
            this.label17.TabIndex = 103;
            this.label17.Text = "Tipo Ritenuta:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(292, 267);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(104, 13);
            this.label19.TabIndex = 101;
            this.label19.Text = "Rif. Amministrazione:";
            // 
            // txtRifAmm
            // 
            this.txtRifAmm.Location = new System.Drawing.Point(406, 264);
            this.txtRifAmm.Name = "txtRifAmm";
            this.txtRifAmm.Size = new System.Drawing.Size(165, 20);
            this.txtRifAmm.TabIndex = 100;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(9, 267);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(129, 13);
            this.label20.TabIndex = 99;
            this.label20.Text = "Codice Trasmittente XML:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label15.Location = new System.Drawing.Point(9, 238);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(529, 13);
            this.label15.TabIndex = 97;
            this.label15.Text = "_______________________________________________________________________________________";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(15, 217);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(46, 13);
            this.label18.TabIndex = 96;
            this.label18.Text = "Regime:";
            // 
            // cmoRegime
            // 
            this.cmoRegime.FormattingEnabled = true;
            this.cmoRegime.Location = new System.Drawing.Point(70, 214);
            this.cmoRegime.Name = "cmoRegime";
            this.cmoRegime.Size = new System.Drawing.Size(334, 21);
            this.cmoRegime.TabIndex = 83;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(527, 185);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(45, 24);
            this.button2.TabIndex = 82;
            this.button2.Text = "Logo";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(314, 191);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(34, 13);
            this.label13.TabIndex = 93;
            this.label13.Text = "Logo:";
            // 
            // txtLogo
            // 
            this.txtLogo.Location = new System.Drawing.Point(356, 188);
            this.txtLogo.Name = "txtLogo";
            this.txtLogo.Size = new System.Drawing.Size(164, 20);
            this.txtLogo.TabIndex = 81;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(26, 191);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 13);
            this.label12.TabIndex = 91;
            this.label12.Text = "WEB:";
            // 
            // txtWeb
            // 
            this.txtWeb.Location = new System.Drawing.Point(70, 188);
            this.txtWeb.Name = "txtWeb";
            this.txtWeb.Size = new System.Drawing.Size(215, 20);
            this.txtWeb.TabIndex = 80;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label32.Location = new System.Drawing.Point(7, 114);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(529, 13);
            this.label32.TabIndex = 89;
            this.label32.Text = "_______________________________________________________________________________________";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(282, 93);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 13);
            this.label10.TabIndex = 88;
            this.label10.Text = "Cod. Fisc.:";
            // 
            // txtCodFiscale
            // 
            this.txtCodFiscale.BackColor = System.Drawing.SystemColors.Window;
            this.txtCodFiscale.Location = new System.Drawing.Point(356, 90);
            this.txtCodFiscale.Name = "txtCodFiscale";
            this.txtCodFiscale.Size = new System.Drawing.Size(166, 20);
            this.txtCodFiscale.TabIndex = 75;
            this.txtCodFiscale.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCodFiscale_KeyUp);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(25, 94);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(37, 13);
            this.label11.TabIndex = 86;
            this.label11.Text = "P.IVA:";
            // 
            // txtPiva
            // 
            this.txtPiva.BackColor = System.Drawing.SystemColors.Window;
            this.txtPiva.Location = new System.Drawing.Point(70, 90);
            this.txtPiva.Name = "txtPiva";
            this.txtPiva.Size = new System.Drawing.Size(192, 20);
            this.txtPiva.TabIndex = 74;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(317, 166);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(31, 13);
            this.label8.TabIndex = 84;
            this.label8.Text = "PEC:";
            // 
            // txtPEC
            // 
            this.txtPEC.Location = new System.Drawing.Point(356, 162);
            this.txtPEC.Name = "txtPEC";
            this.txtPEC.Size = new System.Drawing.Size(215, 20);
            this.txtPEC.TabIndex = 79;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(26, 166);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 82;
            this.label9.Text = "Email:";
            // 
            // txtMail
            // 
            this.txtMail.Location = new System.Drawing.Point(70, 162);
            this.txtMail.Name = "txtMail";
            this.txtMail.Size = new System.Drawing.Size(215, 20);
            this.txtMail.TabIndex = 78;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(297, 140);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 80;
            this.label6.Text = "Cellulare:";
            // 
            // txtCell
            // 
            this.txtCell.BackColor = System.Drawing.SystemColors.Window;
            this.txtCell.Location = new System.Drawing.Point(356, 137);
            this.txtCell.Name = "txtCell";
            this.txtCell.Size = new System.Drawing.Size(215, 20);
            this.txtCell.TabIndex = 77;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 140);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 13);
            this.label7.TabIndex = 78;
            this.label7.Text = "Telefono:";
            // 
            // txtTel
            // 
            this.txtTel.Location = new System.Drawing.Point(70, 137);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(215, 20);
            this.txtTel.TabIndex = 76;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(464, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(31, 13);
            this.label5.TabIndex = 76;
            this.label5.Text = "CAP:";
            // 
            // txtCAP
            // 
            this.txtCAP.Location = new System.Drawing.Point(503, 65);
            this.txtCAP.Name = "txtCAP";
            this.txtCAP.Size = new System.Drawing.Size(68, 20);
            this.txtCAP.TabIndex = 73;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(294, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 74;
            this.label4.Text = "Provincia:";
            // 
            // txtPR
            // 
            this.txtPR.Location = new System.Drawing.Point(356, 65);
            this.txtPR.Name = "txtPR";
            this.txtPR.Size = new System.Drawing.Size(85, 20);
            this.txtPR.TabIndex = 72;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 72;
            this.label3.Text = "Località:";
            // 
            // txtLocalita
            // 
            this.txtLocalita.Location = new System.Drawing.Point(70, 65);
            this.txtLocalita.Name = "txtLocalita";
            this.txtLocalita.Size = new System.Drawing.Size(192, 20);
            this.txtLocalita.TabIndex = 71;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 69;
            this.label2.Text = "Indirizzo:";
            // 
            // txtIndirizzo
            // 
            this.txtIndirizzo.Location = new System.Drawing.Point(70, 39);
            this.txtIndirizzo.Name = "txtIndirizzo";
            this.txtIndirizzo.Size = new System.Drawing.Size(426, 20);
            this.txtIndirizzo.TabIndex = 69;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 67;
            this.label1.Text = "Ragione:";
            // 
            // txtRagione
            // 
            this.txtRagione.Location = new System.Drawing.Point(70, 14);
            this.txtRagione.Name = "txtRagione";
            this.txtRagione.Size = new System.Drawing.Size(426, 20);
            this.txtRagione.TabIndex = 68;
            // 
            // Varie
            // 
            this.Varie.Controls.Add(this.lblData);
            this.Varie.Controls.Add(this.button8);
            this.Varie.Controls.Add(this.txtLicenza);
            this.Varie.Controls.Add(this.btnLicenza);
            this.Varie.Controls.Add(this.linkLabel2);
            this.Varie.Controls.Add(this.label35);
            this.Varie.Controls.Add(this.cboSSL);
            this.Varie.Controls.Add(this.label25);
            this.Varie.Controls.Add(this.txtPorta);
            this.Varie.Controls.Add(this.label24);
            this.Varie.Controls.Add(this.txtPassword);
            this.Varie.Controls.Add(this.label23);
            this.Varie.Controls.Add(this.txtSMTP);
            this.Varie.Controls.Add(this.label22);
            this.Varie.Controls.Add(this.txtMessage);
            this.Varie.Location = new System.Drawing.Point(4, 22);
            this.Varie.Name = "Varie";
            this.Varie.Padding = new System.Windows.Forms.Padding(3);
            this.Varie.Size = new System.Drawing.Size(580, 355);
            this.Varie.TabIndex = 3;
            this.Varie.Text = "Varie";
            this.Varie.UseVisualStyleBackColor = true;
            // 
            // lblData
            // 
            this.lblData.AutoSize = true;
            this.lblData.Location = new System.Drawing.Point(339, 157);
            this.lblData.Name = "lblData";
            this.lblData.Size = new System.Drawing.Size(12, 13);
            this.lblData.TabIndex = 187;
            this.lblData.Text = "\"";
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(339, 173);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(91, 24);
            this.button8.TabIndex = 172;
            this.button8.Text = "Copia appunti";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // txtLicenza
            // 
            this.txtLicenza.BackColor = System.Drawing.SystemColors.Window;
            this.txtLicenza.Location = new System.Drawing.Point(118, 176);
            this.txtLicenza.Name = "txtLicenza";
            this.txtLicenza.ReadOnly = true;
            this.txtLicenza.Size = new System.Drawing.Size(215, 20);
            this.txtLicenza.TabIndex = 171;
            // 
            // btnLicenza
            // 
            this.btnLicenza.Location = new System.Drawing.Point(118, 155);
            this.btnLicenza.Name = "btnLicenza";
            this.btnLicenza.Size = new System.Drawing.Size(215, 24);
            this.btnLicenza.TabIndex = 170;
            this.btnLicenza.Text = "LICENZA";
            this.btnLicenza.UseVisualStyleBackColor = true;
            this.btnLicenza.Click += new System.EventHandler(this.btnLicenza_Click);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(115, 64);
            this.linkLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(241, 13);
            this.linkLabel2.TabIndex = 169;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "LINK GMAIL(Consigliato) IMPOSTA PASSWORD";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label35.Location = new System.Drawing.Point(6, 78);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(529, 13);
            this.label35.TabIndex = 136;
            this.label35.Text = "_______________________________________________________________________________________";
            // 
            // cboSSL
            // 
            this.cboSSL.AutoSize = true;
            this.cboSSL.Location = new System.Drawing.Point(175, 43);
            this.cboSSL.Name = "cboSSL";
            this.cboSSL.Size = new System.Drawing.Size(71, 17);
            this.cboSSL.TabIndex = 123;
            this.cboSSL.Text = "USA SSL";
            this.cboSSL.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(74, 44);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(35, 13);
            this.label25.TabIndex = 122;
            this.label25.Text = "Porta:";
            // 
            // txtPorta
            // 
            this.txtPorta.Location = new System.Drawing.Point(118, 42);
            this.txtPorta.MaxLength = 50;
            this.txtPorta.Name = "txtPorta";
            this.txtPorta.Size = new System.Drawing.Size(51, 20);
            this.txtPorta.TabIndex = 121;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(435, 44);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(36, 13);
            this.label24.TabIndex = 120;
            this.label24.Text = "PWD:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(480, 42);
            this.txtPassword.MaxLength = 50;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(81, 20);
            this.txtPassword.TabIndex = 119;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(270, 44);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(40, 13);
            this.label23.TabIndex = 118;
            this.label23.Text = "SMTP:";
            // 
            // txtSMTP
            // 
            this.txtSMTP.Location = new System.Drawing.Point(319, 42);
            this.txtSMTP.MaxLength = 50;
            this.txtSMTP.Name = "txtSMTP";
            this.txtSMTP.Size = new System.Drawing.Size(110, 20);
            this.txtSMTP.TabIndex = 117;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 18);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(89, 13);
            this.label22.TabIndex = 116;
            this.label22.Text = "Messaggio Email:";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(118, 16);
            this.txtMessage.MaxLength = 500;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(443, 20);
            this.txtMessage.TabIndex = 115;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.ckeDocuin80);
            this.tabPage4.Controls.Add(this.ckeInvioAutoDC);
            this.tabPage4.Controls.Add(this.ckeAutoLormeVan);
            this.tabPage4.Controls.Add(this.linkLabel3);
            this.tabPage4.Controls.Add(this.ckeChromeLocaleFactory);
            this.tabPage4.Controls.Add(this.ckeDCPDF);
            this.tabPage4.Controls.Add(this.label51);
            this.tabPage4.Controls.Add(this.txtPWDIniziale);
            this.tabPage4.Controls.Add(this.button7);
            this.tabPage4.Controls.Add(this.label49);
            this.tabPage4.Controls.Add(this.cmbPrinter);
            this.tabPage4.Controls.Add(this.label45);
            this.tabPage4.Controls.Add(this.noteTextBox);
            this.tabPage4.Controls.Add(this.txtDataChange);
            this.tabPage4.Controls.Add(this.txtAltezza);
            this.tabPage4.Controls.Add(this.label46);
            this.tabPage4.Controls.Add(this.txtLarghezza);
            this.tabPage4.Controls.Add(this.linkLabel1);
            this.tabPage4.Controls.Add(this.ckeAbilitaDC);
            this.tabPage4.Controls.Add(this.label30);
            this.tabPage4.Controls.Add(this.txtPWDADE);
            this.tabPage4.Controls.Add(this.label31);
            this.tabPage4.Controls.Add(this.txtPinAde);
            this.tabPage4.Controls.Add(this.label42);
            this.tabPage4.Controls.Add(this.label34);
            this.tabPage4.Controls.Add(this.button5);
            this.tabPage4.Controls.Add(this.txtPercorsoScontrino);
            this.tabPage4.Controls.Add(this.label44);
            this.tabPage4.Controls.Add(this.txtCaratteriDescrScontr);
            this.tabPage4.Controls.Add(this.ckeConfermaPRT);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage4.Size = new System.Drawing.Size(580, 355);
            this.tabPage4.TabIndex = 4;
            this.tabPage4.Text = "DC On-Line / Banco";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // ckeDocuin80
            // 
            this.ckeDocuin80.AutoSize = true;
            this.ckeDocuin80.Location = new System.Drawing.Point(78, 246);
            this.ckeDocuin80.Name = "ckeDocuin80";
            this.ckeDocuin80.Size = new System.Drawing.Size(168, 17);
            this.ckeDocuin80.TabIndex = 187;
            this.ckeDocuin80.Text = "Stampoa i documenti in 80x80";
            this.ckeDocuin80.UseVisualStyleBackColor = true;
            // 
            // ckeInvioAutoDC
            // 
            this.ckeInvioAutoDC.AutoSize = true;
            this.ckeInvioAutoDC.Location = new System.Drawing.Point(376, 102);
            this.ckeInvioAutoDC.Name = "ckeInvioAutoDC";
            this.ckeInvioAutoDC.Size = new System.Drawing.Size(197, 17);
            this.ckeInvioAutoDC.TabIndex = 186;
            this.ckeInvioAutoDC.Text = "Invio automatico DC inseriti da WEB";
            this.ckeInvioAutoDC.UseVisualStyleBackColor = true;
            // 
            // ckeAutoLormeVan
            // 
            this.ckeAutoLormeVan.AutoSize = true;
            this.ckeAutoLormeVan.Location = new System.Drawing.Point(194, 102);
            this.ckeAutoLormeVan.Name = "ckeAutoLormeVan";
            this.ckeAutoLormeVan.Size = new System.Drawing.Size(165, 17);
            this.ckeAutoLormeVan.TabIndex = 185;
            this.ckeAutoLormeVan.Text = "Avvio automatico LormeVan";
            this.ckeAutoLormeVan.UseVisualStyleBackColor = true;
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Location = new System.Drawing.Point(402, 86);
            this.linkLabel3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(146, 13);
            this.linkLabel3.TabIndex = 184;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Link Download Chrome Local";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
            // 
            // ckeChromeLocaleFactory
            // 
            this.ckeChromeLocaleFactory.AutoSize = true;
            this.ckeChromeLocaleFactory.Location = new System.Drawing.Point(194, 85);
            this.ckeChromeLocaleFactory.Name = "ckeChromeLocaleFactory";
            this.ckeChromeLocaleFactory.Size = new System.Drawing.Size(192, 17);
            this.ckeChromeLocaleFactory.TabIndex = 183;
            this.ckeChromeLocaleFactory.Text = "Forza utilizzo ChromeLocaleFactory";
            this.ckeChromeLocaleFactory.UseVisualStyleBackColor = true;
            // 
            // ckeDCPDF
            // 
            this.ckeDCPDF.AutoSize = true;
            this.ckeDCPDF.Location = new System.Drawing.Point(293, 246);
            this.ckeDCPDF.Name = "ckeDCPDF";
            this.ckeDCPDF.Size = new System.Drawing.Size(135, 17);
            this.ckeDCPDF.TabIndex = 182;
            this.ckeDCPDF.Text = "Attiva stampa DC .PDF";
            this.ckeDCPDF.UseVisualStyleBackColor = true;
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(8, 205);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(66, 13);
            this.label51.TabIndex = 181;
            this.label51.Text = "Pwd Iniziale:";
            // 
            // txtPWDIniziale
            // 
            this.txtPWDIniziale.Location = new System.Drawing.Point(78, 202);
            this.txtPWDIniziale.Name = "txtPWDIniziale";
            this.txtPWDIniziale.PasswordChar = '*';
            this.txtPWDIniziale.Size = new System.Drawing.Size(158, 20);
            this.txtPWDIniziale.TabIndex = 180;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(499, 202);
            this.button7.Margin = new System.Windows.Forms.Padding(2);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(68, 29);
            this.button7.TabIndex = 179;
            this.button7.Text = "Update";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(40, 62);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(149, 13);
            this.label49.TabIndex = 176;
            this.label49.Text = "Stampante predefinita per DC:";
            // 
            // cmbPrinter
            // 
            this.cmbPrinter.FormattingEnabled = true;
            this.cmbPrinter.Location = new System.Drawing.Point(194, 59);
            this.cmbPrinter.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPrinter.Name = "cmbPrinter";
            this.cmbPrinter.Size = new System.Drawing.Size(374, 21);
            this.cmbPrinter.TabIndex = 175;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(11, 143);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(408, 13);
            this.label45.TabIndex = 174;
            this.label45.Text = "PARAMETRI PER EMISSIONE DOCUMENTO COMMERCIALE ON-LINE(Scontrino)";
            // 
            // noteTextBox
            // 
            this.noteTextBox.Location = new System.Drawing.Point(42, 6);
            this.noteTextBox.Multiline = true;
            this.noteTextBox.Name = "noteTextBox";
            this.noteTextBox.Size = new System.Drawing.Size(526, 49);
            this.noteTextBox.TabIndex = 149;
            // 
            // txtDataChange
            // 
            this.txtDataChange.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDataChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.txtDataChange.Location = new System.Drawing.Point(78, 165);
            this.txtDataChange.Name = "txtDataChange";
            this.txtDataChange.Size = new System.Drawing.Size(178, 13);
            this.txtDataChange.TabIndex = 173;
            // 
            // txtAltezza
            // 
            this.txtAltezza.Location = new System.Drawing.Point(514, 322);
            this.txtAltezza.MaxLength = 50;
            this.txtAltezza.Name = "txtAltezza";
            this.txtAltezza.Size = new System.Drawing.Size(24, 20);
            this.txtAltezza.TabIndex = 171;
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(350, 325);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(156, 13);
            this.label46.TabIndex = 172;
            this.label46.Text = "Dimensioni icona articoli banco:";
            // 
            // txtLarghezza
            // 
            this.txtLarghezza.Location = new System.Drawing.Point(544, 322);
            this.txtLarghezza.MaxLength = 50;
            this.txtLarghezza.Name = "txtLarghezza";
            this.txtLarghezza.Size = new System.Drawing.Size(24, 20);
            this.txtLarghezza.TabIndex = 169;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(274, 205);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(207, 13);
            this.linkLabel1.TabIndex = 168;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Link Agenzia entrate cambio PASSWORD";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked_1);
            // 
            // ckeAbilitaDC
            // 
            this.ckeAbilitaDC.AutoSize = true;
            this.ckeAbilitaDC.Location = new System.Drawing.Point(499, 179);
            this.ckeAbilitaDC.Name = "ckeAbilitaDC";
            this.ckeAbilitaDC.Size = new System.Drawing.Size(72, 17);
            this.ckeAbilitaDC.TabIndex = 167;
            this.ckeAbilitaDC.Text = "Abilita DC";
            this.ckeAbilitaDC.UseVisualStyleBackColor = true;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(242, 180);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(81, 13);
            this.label30.TabIndex = 166;
            this.label30.Text = "Password ADE:";
            // 
            // txtPWDADE
            // 
            this.txtPWDADE.Location = new System.Drawing.Point(328, 178);
            this.txtPWDADE.Name = "txtPWDADE";
            this.txtPWDADE.PasswordChar = '*';
            this.txtPWDADE.Size = new System.Drawing.Size(165, 20);
            this.txtPWDADE.TabIndex = 165;
            this.txtPWDADE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPWDADE_KeyDown);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(23, 181);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(53, 13);
            this.label31.TabIndex = 164;
            this.label31.Text = "PIN ADE:";
            // 
            // txtPinAde
            // 
            this.txtPinAde.Location = new System.Drawing.Point(78, 178);
            this.txtPinAde.Name = "txtPinAde";
            this.txtPinAde.PasswordChar = '*';
            this.txtPinAde.Size = new System.Drawing.Size(158, 20);
            this.txtPinAde.TabIndex = 163;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label42.Location = new System.Drawing.Point(11, 149);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(529, 13);
            this.label42.TabIndex = 162;
            this.label42.Text = "_______________________________________________________________________________________";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(11, 8);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(33, 13);
            this.label34.TabIndex = 150;
            this.label34.Text = "Note:";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(446, 292);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(121, 24);
            this.button5.TabIndex = 144;
            this.button5.Text = "Percosro file cassa";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // txtPercorsoScontrino
            // 
            this.txtPercorsoScontrino.Location = new System.Drawing.Point(256, 295);
            this.txtPercorsoScontrino.Name = "txtPercorsoScontrino";
            this.txtPercorsoScontrino.Size = new System.Drawing.Size(192, 20);
            this.txtPercorsoScontrino.TabIndex = 143;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(6, 298);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(188, 13);
            this.label44.TabIndex = 142;
            this.label44.Text = "Caratteri descrizione stampa scontrino:";
            // 
            // txtCaratteriDescrScontr
            // 
            this.txtCaratteriDescrScontr.Location = new System.Drawing.Point(215, 295);
            this.txtCaratteriDescrScontr.Name = "txtCaratteriDescrScontr";
            this.txtCaratteriDescrScontr.Size = new System.Drawing.Size(35, 20);
            this.txtCaratteriDescrScontr.TabIndex = 141;
            // 
            // ckeConfermaPRT
            // 
            this.ckeConfermaPRT.AutoSize = true;
            this.ckeConfermaPRT.Location = new System.Drawing.Point(293, 269);
            this.ckeConfermaPRT.Name = "ckeConfermaPRT";
            this.ckeConfermaPRT.Size = new System.Drawing.Size(255, 17);
            this.ckeConfermaPRT.TabIndex = 140;
            this.ckeConfermaPRT.Text = "Attiva stampa DC Formato 80mm(Vendita banco)";
            this.ckeConfermaPRT.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(478, 388);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(106, 24);
            this.button1.TabIndex = 1;
            this.button1.Text = "APPLICA";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(6, 388);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(106, 24);
            this.button3.TabIndex = 2;
            this.button3.Text = "Chiudi";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // ckeSocieta
            // 
            this.ckeSocieta.AutoSize = true;
            this.ckeSocieta.Location = new System.Drawing.Point(499, 16);
            this.ckeSocieta.Name = "ckeSocieta";
            this.ckeSocieta.Size = new System.Drawing.Size(62, 17);
            this.ckeSocieta.TabIndex = 168;
            this.ckeSocieta.Text = "Società";
            this.ckeSocieta.UseVisualStyleBackColor = true;
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(590, 421);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.Varie.ResumeLayout(false);
            this.Varie.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox ckeMagazzinoDestinazione;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtCartellaServer;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtLogo;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtWeb;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtCodFiscale;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtPiva;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPEC;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtMail;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCell;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtTel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtCAP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPR;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtLocalita;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtIndirizzo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtRagione;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmoRegime;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtCausaleRit;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtTipoRitenuta;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtRifAmm;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtCodTrasmittente;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtGiorniScade;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox txtLogoAllegato;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtMailAmmi;
        private System.Windows.Forms.CheckBox ckeScadeLav;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtCivico;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox txtFolderXML;
        private System.Windows.Forms.CheckBox ckeScadeFatture;
        private System.Windows.Forms.TabPage Varie;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.CheckBox cboSSL;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtPorta;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtSMTP;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TextBox txtAltezza;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox txtLarghezza;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox ckeAbilitaDC;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtPWDADE;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtPinAde;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox noteTextBox;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.TextBox txtPercorsoScontrino;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox txtCaratteriDescrScontr;
        private System.Windows.Forms.CheckBox ckeConfermaPRT;
        private System.Windows.Forms.TextBox txtDataChange;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox txtMailADE;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.CheckBox ckeSSLPec;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox txtPortaPec;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox txtPwdPEC;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox SMTPPec;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.CheckBox ckeBanco;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox txtUnivoco;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox txtUltimaTrasm;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox cmbPrinter;
        private System.Windows.Forms.CheckBox ckeEliminaDoc;
        private System.Windows.Forms.CheckBox ckeAppunta;
        private System.Windows.Forms.ComboBox cmbPrinters;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox txtPWDIniziale;
        private System.Windows.Forms.CheckBox ckeWizard;
        private System.Windows.Forms.CheckBox ckeDCPDF;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.CheckBox ckeConnectAuto;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.TextBox txtLicenza;
        private System.Windows.Forms.Button btnLicenza;
        private System.Windows.Forms.Label lblData;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txtPortaImap;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtImap;
        private System.Windows.Forms.CheckBox ckeIMAP;
        private System.Windows.Forms.CheckBox ckeDownloadXML;
        private System.Windows.Forms.CheckBox ckeChromeLocaleFactory;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private System.Windows.Forms.CheckBox ckeAutoLormeVan;
        private System.Windows.Forms.CheckBox ckeInvioAutoDC;
        private System.Windows.Forms.CheckBox ckeMessaggiAperti;
        private System.Windows.Forms.CheckBox ckeLaboratorio;
        private System.Windows.Forms.CheckBox ckeRisto;
        private System.Windows.Forms.CheckBox ckeDocuin80;
        private System.Windows.Forms.CheckBox ckeAbbinaXML;
        private System.Windows.Forms.CheckBox ckeSocieta;
    }
}
