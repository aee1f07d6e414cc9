/*
 * Edits the program's settings in one form: options kept through RegSettings, and the company
 * record, which is row ID 1 of the Azienda table. On load the RegSettings values fill the controls
 * and the installed printers fill both printer lists. ConnessioneAzienda then fills the shared
 * adapter, table and BindingSource and binds the company controls to that row, with the PIN and
 * passwords going through encrypt and decrypt handlers. Apply checks the numeric boxes, assigns
 * RegSettings, updates the LormeVan Run entry, saves the bound row and closes. Other handlers pick
 * file paths, open web pages, register the hardware ID with a licence server, and run the agency
 * password change on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyviVel.Analytics;
using SyviVel.Classi;
using Microsoft.Win32;

namespace SyviVel
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// ConnessioneAzienda creates these four together. The Apply handler and button7 both use
        /// them to push the edited company row back through the same adapter, so neither should run
        /// before a successful load.
        /// </summary>
        SqlDataAdapter da1;
        SqlCommandBuilder cmdBuilder;
        BindingSource bindingSource;
        DataTable dt;
        public frmSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes a zero-based tab position, not a name. 0 is Generale, 1 Documenti, 2 Azienda, 3
        /// Varie and 4 DC On-Line / Banco, in the order the pages were added to tabControl1.
        /// </summary>
        public void OpenTab(int tabName)
        {
            tabControl1.SelectedIndex = tabName;
        }
        private void button1_Click(object sender, EventArgs e)
        {

            // Empty or non-numeric text is reported before anything is saved. This happens
            // before both the registry step and the database update.
            int giorni, ultimaTrasm, caratteri, larghezza, altezza;
            // TryParse accepts only whole numbers with optional sign and surrounding spaces. "30"
            // and " -5 " pass, while "30 gg", "12,5" and "" fail. No range is checked, so a
            // negative day count reaches RegSettings unchanged.
            if (!Int32.TryParse(txtGiorniScade.Text, out giorni) || !Int32.TryParse(txtUltimaTrasm.Text, out ultimaTrasm)
                || !Int32.TryParse(txtCaratteriDescrScontr.Text, out caratteri) || !Int32.TryParse(txtLarghezza.Text, out larghezza)
                || !Int32.TryParse(txtAltezza.Text, out altezza))
            {
                MessageBox.Show("Inserire un valore numerico valido."); return;
            }
            // Each property assigned here is read back into its control by frmSettings_Load from a
            // new RegSettings, so adding a setting needs a line in both handlers.
            RegSettings rs = new RegSettings();
            rs.MagazzinoDocOriginale = ckeMagazzinoDestinazione.Checked;
            rs.GiorniScadenza = giorni;
            rs.GiorniScadenzaUltimaTrasm = ultimaTrasm;
            rs.AvvioScadeLav = ckeScadeLav.Checked;
            rs.AvvioScadeFatt = ckeScadeFatture.Checked;
            rs.AvvioAppunta = ckeAppunta.Checked;

            rs.CaratteriDescrScontrino = caratteri;
            rs.PercorsoFileScontrino = txtPercorsoScontrino.Text;
            rs.AvvioBanco = ckeBanco.Checked;
            rs.LarghezzaBancoTasto = larghezza;
            rs.AltezzaBancoTasto = altezza;

            // The combo boxes use the default editable style, so Text can hold a printer name
            // typed by hand or one kept from before that is no longer installed.
            rs.PRTPREDEFINITADC = cmbPrinter.Text;
            rs.PRTPRBARCODE = cmbPrinters.Text;
            rs.CHECKNUMDOCELIMINA = ckeEliminaDoc.Checked;
            rs.AvvioWizard = ckeWizard.Checked;
            rs.ConnettiAuto = ckeConnectAuto.Checked;
            rs.EnableDC = ckeAbilitaDC.Checked;
            rs.StampaDCPDF = ckeDCPDF.Checked;
            rs.ConfermaPRT = ckeConfermaPRT.Checked;
            rs.DownloadFattXML = ckeDownloadXML.Checked;
            rs.AbilitaIMAP = ckeIMAP.Checked;
            rs.StampaDocuin80x80 = ckeDocuin80.Checked;
            rs.DownloadPecgiaLette = ckeMessaggiAperti.Checked;
            rs.ForzaChromeLocaleFactoryDC = ckeChromeLocaleFactory.Checked;
            rs.AutoLormeVan = ckeAutoLormeVan.Checked;
            rs.CaricaDC_DaWEB = ckeInvioAutoDC.Checked;
            rs.ViewLaboratorioMAIN = ckeLaboratorio.Checked;
            rs.ViewRistoMAIN = ckeRisto.Checked;


            #region Avvio automatico
            string appName = "LormeVan";
            string appPath = Application.StartupPath + "\\LormeVan.exe";
            // The value is written under the current user's Run key, so Windows starts
            // LormeVan.exe at that user's next logon. Passing false to DeleteValue means no
            // exception is thrown when the value is not there. CreateSubKey opens the key, or makes it
            // where it is missing (Mono's registry).
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");

            // This runs before the database save, so the Run entry changes even when the update
            // below fails and the form stays open.
            if (ckeAutoLormeVan.Checked)
            {
                key.SetValue(appName, appPath);
            }
            else
            {
                key.DeleteValue(appName, false);
            }

            #endregion

            try
            {
                // EndEdit commits the pending edit on the current row view, so its values are in
                // dt before Update. The builder made in ConnessioneAzienda supplies the UPDATE
                // command. On any error the message is shown and the form stays open with its
                // edits.
                bindingSource.ScriviControlli();
                bindingSource.EndEdit();
                da1.Update(dt);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message); return;
            }

        }

        private void frmSettings_Load(object sender, EventArgs e)
        {
            // Values are copied in before ConnessioneAzienda, so an error there leaves these
            // controls filled and only the company fields empty.
            RegSettings rs = new RegSettings();
            ckeMagazzinoDestinazione.Checked = rs.MagazzinoDocOriginale;
            txtGiorniScade.Text = rs.GiorniScadenza.ToString();
            txtUltimaTrasm.Text = rs.GiorniScadenzaUltimaTrasm.ToString();
            ckeScadeLav.Checked = rs.AvvioScadeLav;
            ckeScadeFatture.Checked = rs.AvvioScadeFatt;
            ckeBanco.Checked = rs.AvvioBanco;
            ckeAppunta.Checked = rs.AvvioAppunta;
            txtCaratteriDescrScontr.Text = rs.CaratteriDescrScontrino.ToString();
            txtPercorsoScontrino.Text = rs.PercorsoFileScontrino;
            txtLarghezza.Text = rs.LarghezzaBancoTasto.ToString();
            txtAltezza.Text = rs.AltezzaBancoTasto.ToString();

            ckeEliminaDoc.Checked = rs.CHECKNUMDOCELIMINA;
            ckeWizard.Checked = rs.AvvioWizard;
            ckeConnectAuto.Checked = rs.ConnettiAuto;
            ckeAbilitaDC.Checked = rs.EnableDC;
            ckeDCPDF.Checked = rs.StampaDCPDF;
            ckeConfermaPRT.Checked = rs.ConfermaPRT;
            ckeDownloadXML.Checked = rs.DownloadFattXML;
            ckeIMAP.Checked = rs.AbilitaIMAP;
            ckeMessaggiAperti.Checked = rs.DownloadPecgiaLette;
            ckeChromeLocaleFactory.Checked = rs.ForzaChromeLocaleFactoryDC;
            ckeAutoLormeVan.Checked = rs.AutoLormeVan;
            ckeInvioAutoDC.Checked = rs.CaricaDC_DaWEB;
            ckeLaboratorio.Checked = rs.ViewLaboratorioMAIN;
            ckeRisto.Checked = rs.ViewRistoMAIN;
            ckeDocuin80.Checked = rs.StampaDocuin80x80;
            // FilterIndex is one-based, so 2 selects "All files". The preset FileName is only the
            // first suggestion, because after any pick the shared dialog keeps the last chosen
            // path for the next button.
            openFileDialog1.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            openFileDialog1.Filter = "File image (*.jpg)|*.jpg|All files (*.*)|*.*";
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.FileName = "Logo.jpg";

            // Both lists get the same installed printers in the same order. Text is set after
            // filling, so a saved name that matches an item shows that item.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                cmbPrinter.Items.Add(PrinterSettings.InstalledPrinters[i]);
                cmbPrinters.Items.Add(PrinterSettings.InstalledPrinters[i]);
            }
            cmbPrinter.Text = rs.PRTPREDEFINITADC;
            cmbPrinters.Text = rs.PRTPRBARCODE;

            ConnessioneAzienda();
            // Both boxes are bound with OnPropertyChanged, so these values are written into the
            // Azienda row after its AcceptChanges. If they differ from the stored ones, the row
            // counts as changed and Apply saves them.
            txtPiva.Text = Utility.Piva;
            txtCodFiscale.Text= Utility.CF;



            // Shows SetDataLicenza as it is now. It is not refreshed when button6 or the fiscal
            // code box clears it while the form is open.
            lblData.Text = rs.SetDataLicenza;
        }

        /// <summary>
        /// Loads the single company row and the regime list, then binds the company controls. Every
        /// failure is caught and shown, and da1, dt and bindingSource stay unset from the failing
        /// step onward.
        /// </summary>
        void ConnessioneAzienda()
        {
            string qry, qry1;


            try
            {
                qry = "SELECT * FROM Azienda where ID=1";
                // SqlCommandBuilder derives UPDATE commands from this SELECT, which needs the
                // Azienda result to include a primary key or unique column for da1.Update to work.
                da1 = new SqlDataAdapter(qry,Utility.ConnSQL);
                cmdBuilder = new SqlCommandBuilder(da1);
                dt = new DataTable("Azienda");
                // Maps the default source name "Table" to Azienda, so Fill keeps filling the table
                // created with that name.
                da1.TableMappings.Add("Table", "Azienda");
                da1.Fill(dt);
                bindingSource = new BindingSource();
                bindingSource.DataSource = dt;

                // The display text joins name and code, for example name "Ordinario" with code
                // "RF01" shows "Ordinario - RF01". CodiceRegime alone is the value stored in
                // RegimeFiscale.
                qry1 = "SELECT NomeRegime + ' - ' + CodiceRegime as NomeRegime,CodiceRegime FROM Tab_ClasseRegime";
                SqlDataAdapter da2 = new SqlDataAdapter(qry1, Utility.ConnSQL);
                DataTable dt2 = new DataTable();
                da2.Fill(dt2);
                BindingSource bnd = new BindingSource();
                bnd.DataSource = dt2;
                // The list source and ValueMember are set before SelectedValue is bound below, so
                // the stored code can select its item when the binding first formats.
                cmoRegime.DataSource = bnd;
                cmoRegime.ValueMember = "CodiceRegime";
                cmoRegime.DisplayMember = "NomeRegime";
                cmoRegime.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cmoRegime.AutoCompleteSource = AutoCompleteSource.ListItems;

                // A control property can hold only one binding, and adding a second throws.
                // Clearing first lets this method run again on the same form.
                cmoRegime.DataBindings.Clear(); txtRagione.DataBindings.Clear(); txtCAP.DataBindings.Clear();
                txtPR.DataBindings.Clear(); txtIndirizzo.DataBindings.Clear(); txtLocalita.DataBindings.Clear();

                txtPiva.DataBindings.Clear(); txtCodFiscale.DataBindings.Clear(); txtTel.DataBindings.Clear(); txtCell.DataBindings.Clear();
                txtMail.DataBindings.Clear(); txtPEC.DataBindings.Clear(); txtWeb.DataBindings.Clear(); txtLogo.DataBindings.Clear();
                txtCodTrasmittente.DataBindings.Clear(); txtCausaleRit.DataBindings.Clear(); txtRifAmm.DataBindings.Clear();
                txtTipoRitenuta.DataBindings.Clear(); txtCartellaServer.DataBindings.Clear();
                txtMessage.DataBindings.Clear(); txtSMTP.DataBindings.Clear(); txtPassword.DataBindings.Clear(); txtPorta.DataBindings.Clear();
                txtLogoAllegato.DataBindings.Clear(); txtMailAmmi.DataBindings.Clear(); cboSSL.DataBindings.Clear(); 

                txtPinAde.DataBindings.Clear(); txtPWDADE.DataBindings.Clear();txtPWDIniziale.DataBindings.Clear();
                txtCivico.DataBindings.Clear();noteTextBox.DataBindings.Clear();txtFolderXML.DataBindings.Clear();
                txtPortaPec.DataBindings.Clear();ckeSSLPec.DataBindings.Clear();SMTPPec.DataBindings.Clear();txtPwdPEC.DataBindings.Clear();
                txtMailADE.DataBindings.Clear();txtDataChange.DataBindings.Clear();
                txtUnivoco.DataBindings.Clear();ckeAbbinaXML.DataBindings.Clear();ckeSocieta.DataBindings.Clear();
                txtImap.DataBindings.Clear(); txtPortaImap.DataBindings.Clear();
                // Property names are matched without regard to case, so "text" and "Text" both
                // bind Text. OnPropertyChanged writes each change into the row as soon as the
                // property changes.
                cmoRegime.DataBindings.Add("SelectedValue", bindingSource, "RegimeFiscale", false, DataSourceUpdateMode.OnPropertyChanged);
                txtRagione.DataBindings.Add("text", bindingSource, "Ragione", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCAP.DataBindings.Add("text", bindingSource, "Cap", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPR.DataBindings.Add("text", bindingSource, "PR", false, DataSourceUpdateMode.OnPropertyChanged);
                txtIndirizzo.DataBindings.Add("text", bindingSource, "Indirizzo", false, DataSourceUpdateMode.OnPropertyChanged);
                txtLocalita.DataBindings.Add("text", bindingSource, "Localita", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPiva.DataBindings.Add("text", bindingSource, "PIva", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCodFiscale.DataBindings.Add("text", bindingSource, "CodFiscale", false, DataSourceUpdateMode.OnPropertyChanged);
                txtTel.DataBindings.Add("text", bindingSource, "Tel", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCell.DataBindings.Add("text", bindingSource, "Cell", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMail.DataBindings.Add("text", bindingSource, "Mail", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPEC.DataBindings.Add("text", bindingSource, "PEC", false, DataSourceUpdateMode.OnPropertyChanged);
                txtWeb.DataBindings.Add("text", bindingSource, "Web", false, DataSourceUpdateMode.OnPropertyChanged);
                txtLogo.DataBindings.Add("text", bindingSource, "Logo", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCodTrasmittente.DataBindings.Add("text", bindingSource, "CodTrasmittente", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCausaleRit.DataBindings.Add("text", bindingSource, "CausaleRitenuta", false, DataSourceUpdateMode.OnPropertyChanged);
                txtRifAmm.DataBindings.Add("text", bindingSource, "RifAmministrazione", false, DataSourceUpdateMode.OnPropertyChanged);
                txtTipoRitenuta.DataBindings.Add("text", bindingSource, "TipoRitenuta", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCartellaServer.DataBindings.Add("text", bindingSource, "cartellaserver", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMessage.DataBindings.Add("text", bindingSource, "Message", false, DataSourceUpdateMode.OnPropertyChanged);
                txtSMTP.DataBindings.Add("text", bindingSource, "SMTP", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPassword.DataBindings.Add("text", bindingSource, "Pwd", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPorta.DataBindings.Add("text", bindingSource, "PortaSMTP", false, DataSourceUpdateMode.OnPropertyChanged);
                txtLogoAllegato.DataBindings.Add("text", bindingSource, "LogoAllegato", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMailAmmi.DataBindings.Add("text", bindingSource, "EmailAmministra", false, DataSourceUpdateMode.OnPropertyChanged);
                cboSSL.DataBindings.Add("Checked", bindingSource, "MailSSL", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPortaImap.DataBindings.Add("text", bindingSource, "PortaIMAP", false, DataSourceUpdateMode.OnPropertyChanged);
                txtImap.DataBindings.Add("text", bindingSource, "ImapPec", false, DataSourceUpdateMode.OnPropertyChanged);
                ckeSocieta.DataBindings.Add("Checked", bindingSource, "SocietaADE", false, DataSourceUpdateMode.OnPropertyChanged);


                // These three use OnValidation, so a value reaches the row only when the box
                // validates, such as when focus leaves it. The Parse handler then encrypts it once
                // per edit rather than once per keystroke.
                var bindingPin = txtPinAde.DataBindings.Add("text", bindingSource, "PinAgenzia", false, DataSourceUpdateMode.OnValidation);
                var bindingPWD = txtPWDADE.DataBindings.Add("text", bindingSource, "PwdAgenzia", false, DataSourceUpdateMode.OnValidation);
                var bindingNuova = txtPWDIniziale.DataBindings.Add("text", bindingSource, "PwdInizialeAgenzia", false, DataSourceUpdateMode.OnValidation);
                // EVENTO PER CRYPTARE/DECRYPTARE
                EseguiBindingCrypto(bindingPin);
                EseguiBindingCrypto(bindingPWD);
                EseguiBindingCrypto(bindingNuova);

                txtCivico.DataBindings.Add("text", bindingSource, "NCivico", false, DataSourceUpdateMode.OnPropertyChanged);
                noteTextBox.DataBindings.Add("text", bindingSource, "NoteAzienda", false, DataSourceUpdateMode.OnPropertyChanged);
                txtFolderXML.DataBindings.Add("text", bindingSource, "PercorsoXML", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPortaPec.DataBindings.Add("text", bindingSource, "PortaSMTPPEC", false, DataSourceUpdateMode.OnPropertyChanged);
                ckeSSLPec.DataBindings.Add("Checked", bindingSource, "MailSSLPEC", false, DataSourceUpdateMode.OnPropertyChanged);
                SMTPPec.DataBindings.Add("text", bindingSource, "SMTPPEC", false, DataSourceUpdateMode.OnPropertyChanged);
                txtPwdPEC.DataBindings.Add("text", bindingSource, "PwdPEC", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMailADE.DataBindings.Add("text", bindingSource, "destinatarioXMLADE", false, DataSourceUpdateMode.OnPropertyChanged);
                txtDataChange.DataBindings.Add("text", bindingSource, "CambioPWDAde", false, DataSourceUpdateMode.OnPropertyChanged);
                txtUnivoco.DataBindings.Add("Text", bindingSource, "Univoco", false, DataSourceUpdateMode.OnPropertyChanged);
                ckeAbbinaXML.DataBindings.Add("Checked", bindingSource, "AbbinamentoManualeArticoliXML", false, DataSourceUpdateMode.OnPropertyChanged);
                bindingSource.ScriviDigitando();



                // Marks the loaded row as unchanged, so changes made while binding are not sent.
                // da1.Update later sends only edits made after this point.
                dt.AcceptChanges();


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message); return;
            }

        }

        /// <summary>
        /// Format runs when the row value is shown and turns stored text into readable text. Parse
        /// runs when the box value is written back and turns it into stored text again.
        /// </summary>
        private void EseguiBindingCrypto(Binding binding)
        {
            binding.Parse += (s, e) =>
            {
                // Any non-null text is encrypted, an empty box included, so the column then holds
                // the encrypted form of the empty text.
                if (e.Value != null)
                {
                    e.Value = SicurezzaPaasword.Encrypt(e.Value.ToString());
                }
            };

            binding.Format += (s, e) =>
            {
                // DBNull is left as is for display. Text that fails to decrypt is shown as an
                // empty box, and that empty box is written back encrypted only if the box is
                // edited and validated.
                if (e.Value != null && e.Value != DBNull.Value)
                {
                    try
                    {
                        e.Value = SicurezzaPaasword.Decrypt(e.Value.ToString());
                    }
                    catch
                    {
                        e.Value = "";
                    }
                }
            };
        }       

        /// <summary>
        /// button2, button4 and button5 share openFileDialog1 and differ only in which box gets the
        /// chosen path. A cancelled dialog leaves the box unchanged.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // txtLogo is bound with OnPropertyChanged, so the chosen path goes straight
                    // into the Logo column. The path in txtLogoAllegato behaves the same way.
                    txtLogo.Text = openFileDialog1.FileName;
                }
                catch
                {
                    MessageBox.Show("ERROR! Please check passphrase and do not attempt to edit cipher text");
                }
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    txtLogoAllegato.Text = openFileDialog1.FileName;
                }
                catch
                {
                    MessageBox.Show("ERROR! Please check passphrase and do not attempt to edit cipher text");
                }
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // txtPercorsoScontrino is not data-bound. Its path is kept only when Apply
                    // assigns it to RegSettings.
                    txtPercorsoScontrino.Text = openFileDialog1.FileName;
                }
                catch
                {
                    MessageBox.Show("ERROR! Please check passphrase and do not attempt to edit cipher text");
                }
            }
        }

        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://telematici.agenziaentrate.gov.it/Abilitazione/RipristinaPassword/IRipristinaPassword.jsp");
        }

        private void txtPWDADE_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Assigns an empty value to SetDataLicenza, which the load handler shows in lblData.
        /// txtCodFiscale_KeyUp does the same.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {

            RegSettings rs = new RegSettings();
            rs.SetDataLicenza = "";
        }

        private void button7_Click(object sender, EventArgs e)
        {
            // The row is saved first, on the UI thread, so the repository read on the pool thread
            // sees the current PIN and passwords in the database.
            bindingSource.EndEdit();
            da1.Update(dt);
            button7.Enabled = false;
            // txtDataChange is bound to CambioPWDAde, so this timestamp, in the current culture's
            // format, enters the row after the Update above. It is saved by the next Apply.
            txtDataChange.Text=DateTime.Now.ToString();


            // Runs off the UI thread so the form stays responsive. button7 stays disabled until
            // the result is shown, which prevents a second overlapping run.
            ThreadPool.QueueUserWorkItem(state =>
            {
                string message;

                try
                {
                    AziendaRepository azRep = new AziendaRepository(Utility.ConnSQL);
                    List<AziendaModel> azienda = azRep.LeggiAziende();
                    // CredenzialiADE is filled through static members, so each company's values
                    // overwrite the previous ones before its operation runs. The loop runs one
                    // company at a time.
                    foreach (var item in azienda)
                    {
                        CredenzialiADE.codFisc = item.CodFiscale;
                        CredenzialiADE.pincode = item.PinAgenzia;
                        CredenzialiADE.oldpw = item.PwdInizialeAgenzia;
                        CredenzialiADE.newpw = item.PwdAgenzia;
                        CredenzialiADE.newpwf = item.PwdAgenzia;
                        // GetResult blocks this pool thread until the operation ends and rethrows
                        // its exception directly. The first failing company stops the loop, and
                        // the companies after it are skipped.
                        CredenzialiADE.EseguiOperazioneAsync().GetAwaiter().GetResult();
                    }

                    message = "✅ Operazione completata!";
                }
                catch (Exception ex)
                {
                    message = "❌ Errore: " + ex.Message;
                }

                // MessageBox and the button have to be used on the UI thread. If the form is
                // closed before the work finishes, the result is not shown.
                try
                {
                    if (!this.IsDisposed)
                    {
                        this.Invoke(new Action(() =>
                        {
                            button7.Enabled = true;
                            MessageBox.Show(message);
                        }));
                    }
                }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            });
        }

        /// <summary>
        /// Fires on every key released in the fiscal code box, arrows included, and each time
        /// assigns the same empty value to SetDataLicenza as button6.
        /// </summary>
        private void txtCodFiscale_KeyUp(object sender, KeyEventArgs e)
        {
            RegSettings rs = new RegSettings();
            rs.SetDataLicenza = "";
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://myaccount.google.com/apppasswords");
        }

        private void btnLicenza_Click(object sender, EventArgs e)
        {
            try
            {
                // Switches to the Azienda tab (index 2) first. If the request fails, the user
                // stays on the page holding the company name that was sent.
                tabControl1.SelectedIndex = 2;
                txtLicenza.Text = HardwareId.GetPCID();

                // 🔹 Valori da inviare (puoi personalizzarli)
                string licenza = HardwareId.GetPCID();
                string cliente = txtRagione.Text;

                // 🔹 Endpoint reale del tuo sito
                string url = (ConfigurationManager.AppSettings["LicenzaServerUrl"] ?? "https://www.vendor.example") + "/Api/register_client.php";

                // 🔹 Chiamata GET
                string fullUrl = url + "?licenza=" + Uri.EscapeDataString(licenza) +
                                      "&cliente=" + Uri.EscapeDataString(cliente);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fullUrl);
                request.Method = "GET";
                request.UserAgent = "LicensingClient/1.0";
                // Timeout is in milliseconds, so 15000 allows 15 seconds for the response.
                request.Timeout = 15000;

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string result;

                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    result = reader.ReadToEnd();
                }

                // Reached only when the response was read without error. It then selects the Varie
                // tab (index 3), which holds the ID box and the copy button.
                tabControl1.SelectedIndex = 3;
            }
            catch (Exception ex)
            {
                // Errors, including timeouts and non-success HTTP status codes, which GetResponse
                // raises as exceptions, are shown in the window title, not in a message box.
                this.Text = ex.Message;
            }





        }

        private void button8_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so the copy runs only when an ID has
            // been filled in by btnLicenza.
            if(txtLicenza.Text!="")System.Windows.Forms.Clipboard.SetText(txtLicenza.Text);
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
              // The message is modal, so the browser opens only after the user closes it.
              MessageBox.Show("Scompattare il file .zip nella directory del software dopo il download. C:\\ExampleSoft\\Fattost.NET");
            System.Diagnostics.Process.Start("https://www.vendor.example/ftp/Chrome.zip");
        }
    }
}
