/*
 * Event handlers of the document form that print, send and export the open document, edit its
 * detail and instalment grids, and delete it. Most handlers first check IDDocumento or the
 * document id text box, so a document must be saved before they act. The electronic invoice flow
 * picks a folder or, for public administrations, a signed file; it builds the XML with clsXMLPA,
 * sends it with CreateTestMessageAsync and on success marks the header as sent and saves it
 * through the shared _context. Other handlers run raw SQL through Extension and Utility helpers to
 * look up VAT rates and barcodes, write article prices back or delete the header, and use SMTP
 * settings from RegSettings to mail the exported PDF.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Data.Entity;                  // per SaveChanges()
using System.Data.Entity.Infrastructure;
using clsDB;                             // contiene proveEntities e Tab_testa
using System.Diagnostics;
using SyviVel.Report;
using SyviVel.Classi;
using System.IO; // in alto nel file

namespace SyviVel
{
    public partial class frmDocumento : Form
    {
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            // The && short-circuit keeps int.Parse from running on an empty box; an id of 0 or
            // less means the document has not been saved yet.
            if (idFatturaTextBox.Text != "" && int.Parse(idFatturaTextBox.Text) > 0)
            {
                string idDocumento = idFatturaTextBox.Text;
                // The last argument is false here, while the mail handler passes true before it
                // looks for an exported PDF.
                Form frmrep = new frmreport(idDocumento, frmreport.TypeReport.rptDocumento, "", false);
                frmrep.Show();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            frmListaClienti frmlist = new frmListaClienti();
            try
            {
                // The combo box is passed by ref together with this form, so the client list can
                // write the chosen client back into the document.
                frmlist.SelectClienteDaDoc(ref ragioneComboBox, this);
                frmlist.ShowDialog(this);
            }
            catch (System.NullReferenceException n)
            {
                MessageBox.Show(n.Message);
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // SelectedValue holds the client id; the client form opens only for a chosen client
            // with a positive id.
            if (ragioneComboBox.Text != "" && int.Parse(ragioneComboBox.SelectedValue.ToString()) > 0)
            {
                frmClienti f = new frmClienti();
                f.LoadOrders(int.Parse(ragioneComboBox.SelectedValue.ToString()));
                f.ShowDialog(this);
            }
        }

        private void ckeBollo_CheckedChanged(object sender, EventArgs e)
        {
            // The stamp amount box can be edited only while the stamp check box is ticked.
            txtImpBollo.Enabled = ckeBollo.Checked;
        }

        /// <summary>
        /// Reloads the header from a fresh context. Pending edits are saved first, because the old
        /// context and its tracked changes are dropped on the next lines; balance and save run
        /// again at the end so totals match the reloaded data.
        /// </summary>
        public void RefreshContext()
        {
            if (IDDocumento > 0)
            {
                UpdateBalance();
                SaveData(false);
                _context = new clsDB.proveEntities();
                EnableDisable(false);
                // Aggiorno la testata
                var riga = _context.Tab_testa.FirstOrDefault(a => a.IdFattura == IDDocumento);
                // Marking the entity Modified makes the next SaveChanges write the whole header
                // even if no field changes afterwards.
                _context.Entry(riga).State = System.Data.Entity.EntityState.Modified;
                tab_testaBindingSource.DataSource = riga;
                // Reloads the client details from the client currently chosen in the combo box.
                SelezionaCliente(Convert.ToInt32(ragioneComboBox.SelectedValue.ToString())); // refresh informazioni cliente
                UpdateBalance();
                SaveData(false);
            }
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            //DDT
            frmIncludiDoc frmInclui = new frmIncludiDoc();
            if (ragioneComboBox.Text != "" && IDDocumento > 0)
            {
                // The last argument is a reference text such as "-->Fattura n° 12 del 03/05/2024",
                // built from the document type, number and date shown on the form, passed along
                // with the client id, type code and document id.
                frmInclui.InsertDoc(this, Convert.ToInt32(ragioneComboBox.SelectedValue.ToString()), tipoDocComboBox.SelectedValue.ToString(), IDDocumento, "-->" + tipoDocComboBox.Text + " n° " + nfatturaTextBox.Text + " del " + dataFatturaDateTimePicker.Value.ToShortDateString());
                frmInclui.ShowDialog(this);
            }
            else
            {
                MessageBox.Show("REGISTRARE IL DOCUMENTO PRIMA DI RICHIAMARNE UNO!");
            }
        }

        private void toolStripButton4_Click(object sender, EventArgs e) // 16/05/24 INVIO XML
        {
            // A payment type is needed before any XML is built; without it only a warning is
            // shown.
            if (idTab_TipoPagamentoComboBox.Text != "")
            {
                string percorso, nomeFile;
                RegSettings regsett = new RegSettings();

                // Starts the folder dialog at the last XML folder stored in the settings.
                folderBrowserDialogXML.SelectedPath = regsett.UltimaPathXML;

                DialogResult result = folderBrowserDialogXML.ShowDialog();
                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialogXML.SelectedPath))
                {
                    percorso = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToString() + "/";
                    nomeFile = "DemoFatturaElettronica.xml";

                    // The chosen folder gets "/" appended; the last argument is false here, while
                    // the sending flow passes true.
                    Classi.clsXMLPA fattXML = new Classi.clsXMLPA(IDDocumento, folderBrowserDialogXML.SelectedPath.ToString() + "/", nomeFile, false);

                    // Stores the chosen folder so the next XML dialog opens there.
                    regsett.UltimaPathXML = folderBrowserDialogXML.SelectedPath;
                }
            }
            else
            {
                MessageBox.Show("ATTENZIONE: Inserire tipologia pagamento.");
            }
        }

        private void toolStripButton5_Click(object sender, EventArgs e) // 27/06/22 creo rigo con la percentuale del totale imponibile
        {
            string perc = "0";
            // perc starts at "0" and receives the user's text; nothing happens on Cancel, on
            // non-numeric input or for an unsaved document.
            if (Classi.inputbox.InputBox("Inserire la percentuale da calcolare", "Aggiunta %", ref perc) == DialogResult.OK)
            {
                if (perc.IsNumeric())
                {
                    if (IDDocumento > 0)
                    {
                        // Example: a taxable total of 1000 and a percentage of 10 give 1000 * 10 /
                        // 100 = 100. Both values are parsed with the current culture.
                        decimal importo = decimal.Parse(totImponibileTextBox.Text) * decimal.Parse(perc) / 100;
                        // Ends any edit in progress on the current detail row without keeping it
                        // before the new row is appended.
                        tab_DettagliBindingSource.CancelEdit();
                        // The new row has quantity 1 and unit price equal to the amount, so its
                        // total equals the computed percentage; the description is a placeholder
                        // for the user to overwrite.
                        tab_DettagliBindingSource.Add(new Tab_Dettagli
                        {
                            Descrizione = "[ INSERIRE DESCRIZIONE ]",
                            Iva = "0",
                            Quantita = 1,
                            Unitario = importo,
                            Acquisto = 0,
                            Importo = importo,
                            Mag = true,
                            Caricato = false,
                            idMag = 1,
                            Unitam = "PZ"
                        });
                        // Recomputes the document totals so they include the new row.
                        UpdateBalance();
                    }
                }
            }
        }

        /// <summary>
        /// Builds or picks the electronic invoice and sends it. Returns without changes when a
        /// dialog is cancelled, the user declines a resend or sending fails; only a successful send
        /// sets the status to INVIATA, ticks the sent flag and saves the header.
        /// </summary>
        public async Task EseguiElaborazioneXMLINVIO()
        {
            if (IDDocumento > 0)
            {
                if (idTab_TipoPagamentoComboBox.Text != "")
                {
                    string path = "";
                    bool xmlGiaFirmato = false;
                    RegSettings regsett = new RegSettings();

                    // --- PA: chiedi subito il file firmato e NON generare nulla ---
                    if (PubblicaAmministrazione)
                    {
                        // For a public administration no XML is generated: the user must supply a
                        // file that is already signed.
                        System.Windows.Forms.MessageBox.Show(
                            "Il soggetto è una Pubblica Amministrazione.\n\n" +
                            "Selezionare il file XML già firmato.");

                        using (OpenFileDialog ofd = new OpenFileDialog())
                        {
                            ofd.Title = "Seleziona la fattura elettronica firmata";
                            ofd.InitialDirectory = regsett.UltimaPathXML; // stessa cartella degli altri
                                                                          // p7m + xml (consentiti entrambi)
                            ofd.Filter = "Fatture firmate (*.xml.p7m;*.p7m)|*.xml.p7m;*.p7m|File XML (*.xml)|*.xml";

                            if (ofd.ShowDialog() != DialogResult.OK)
                                return; // annullato: esci senza fare niente

                            path = ofd.FileName;

                            // aggiorna la stessa chiave di persistenza
                            regsett.UltimaPathXML = Path.GetDirectoryName(ofd.FileName);

                            // Skips the generation step below, so path stays the file picked by
                            // the user.
                            xmlGiaFirmato = true;
                        }
                    }
                    else
                    {
                        // scegli la cartella (stesso dialog degli altri flussi)
                        folderBrowserDialogXML.SelectedPath = regsett.UltimaPathXML;
                        // Cancelling or an empty folder ends the method with nothing generated or
                        // sent.
                        if (folderBrowserDialogXML.ShowDialog() != DialogResult.OK ||
                            string.IsNullOrWhiteSpace(folderBrowserDialogXML.SelectedPath)) return;

                        // persisti l’ultima cartella per tutti i flussi
                        regsett.UltimaPathXML = folderBrowserDialogXML.SelectedPath;
                    }

                    // The resend question is asked after the folder or file has been chosen;
                    // answering No ends the method.
                    if (ckeXMLInviato.CheckState == CheckState.Checked)
                    {
                        if (MessageBox.Show("Fattura già inviata allo SDI. Reinviare?", "Conferma!", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            return;
                    }

                    // 1) Generazione del messaggio solo se NON è già firmato
                    if (!xmlGiaFirmato)
                    {
                        string nomeFile = "DemoFatturaElettronica.xml";    // solo qui
                        // The last argument is true here, and the path below expects a file named
                        // IT plus the company tax code, an underscore and the recipient code from
                        // txtUnivocoXML.
                        Classi.clsXMLPA fattXML = new Classi.clsXMLPA(
                            IDDocumento,
                            folderBrowserDialogXML.SelectedPath + "\\",
                            nomeFile,
                            true
                        );
                        // Example: tax code 01234567890 and recipient code ABC1234 give
                        // <folder>\IT01234567890_ABC1234.xml.
                        path = folderBrowserDialogXML.SelectedPath
                             + "\\IT" + Utility.CF + "_" + txtUnivocoXML.Text + ".xml";
                    }

                    // 2) Invio
                    bool esito = await Classi.clsXMLPA.CreateTestMessageAsync(path);

                    // A failed send leaves the sent flag, the status text and the database
                    // untouched.
                    if (!esito) return;

                    // This only changes a check box that is not Checked, so an indeterminate state
                    // is cleared here before the box is ticked below.
                    if (ckeXMLInviato.CheckState != CheckState.Checked)
                        ckeXMLInviato.CheckState = CheckState.Unchecked;

                    // Tab index 6 is selected before the status text is written and tab 0
                    // afterwards; Thread.Sleep blocks the UI thread for half a second each time.
                    tabControl2.SelectTab(6);
                    System.Threading.Thread.Sleep(500);
                    txtStatosdi.Text = "INVIATA";
                    tabControl2.SelectTab(0);
                    // re-spunta dopo l’invio
                    if (ckeXMLInviato.CheckState != CheckState.Checked)
                        ckeXMLInviato.CheckState = CheckState.Checked;

                    // tick XML
                    System.Threading.Thread.Sleep(500);
                    // The controls are written back, the binding edit is committed and SaveChanges
                    // stores the header with its new status and sent flag.
                    tab_testaBindingSource.ScriviControlli();
                    tab_testaBindingSource.EndEdit();
                    _context.SaveChanges();
                }
                else
                {
                    MessageBox.Show("ATTENZIONE: Inserire tipologia pagamento.");
                }
            }
        }


        private async void toolStripButton6_Click(object sender, EventArgs e)
        {
            // async void handler: the method awaits the sending flow so its dialogs and form
            // updates run on the UI thread.
            await EseguiElaborazioneXMLINVIO();

        }
        private async void toolStripButton6_Click2old(object sender, EventArgs e)
        {
            // This variant refuses public administrations outright and tells the user the XML must
            // be signed or sent by other means.
            if (PubblicaAmministrazione)
            {
                MessageBox.Show("ATTENZIONE: Il soggetto interessato è una pubblica amministrazione e quindi la fattura XML deve essere firmata oppure inviata dalla funzionalità importa dal cassetto fiscale(Fatture e corrispettivi)");
                return;
            }

            if (IDDocumento > 0)
            {
                if (idTab_TipoPagamentoComboBox.Text != "")
                {

                    RegSettings regsett = new RegSettings();
                    folderBrowserDialogXML.SelectedPath = regsett.UltimaPathXML;

                    DialogResult result = folderBrowserDialogXML.ShowDialog();
                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(folderBrowserDialogXML.SelectedPath))
                    {
                        regsett.UltimaPathXML = folderBrowserDialogXML.SelectedPath;
                        // dir and the file name are set here but the generated file path below is
                        // built from the chosen folder.
                        var dir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToString() + "\\";
                        var nomeFile = "DemoFatturaElettronica.xml";

                        //Routine per fattura normale verso privati

                        if (ckeXMLInviato.CheckState == CheckState.Checked)
                        {
                            // Both branches generate and send the same file; the resend branch
                            // runs only after the user confirms.
                            if (MessageBox.Show("Fattura già inviata allo SDI. Reinviare?", "Conferma!", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                var fattXML2 = new Classi.clsXMLPA(
                                    IDDocumento,
                                    folderBrowserDialogXML.SelectedPath.ToString() + "\\",
                                    nomeFile,
                                    true
                                );

                                var path = folderBrowserDialogXML.SelectedPath.ToString() + "\\IT" + Utility.CF + "_" + txtUnivocoXML.Text + ".xml";
                                bool esito = await Classi.clsXMLPA.CreateTestMessageAsync(path);
                                // On success the status text is set and the header saved; the sent
                                // check box is not touched in this branch.
                                if (esito)
                                {
                                    tabControl2.SelectTab(6);
                                    System.Threading.Thread.Sleep(500);
                                    tabControl2.SelectTab(0);
                                    txtStatosdi.Text = "INVIATA";
                                    System.Threading.Thread.Sleep(500);
                                    tab_testaBindingSource.EndEdit();
                                    _context.SaveChanges();
                                }
                            }
                        }
                        else
                        {
                            var fattXML = new Classi.clsXMLPA(
                                IDDocumento,
                                folderBrowserDialogXML.SelectedPath.ToString() + "\\",
                                nomeFile,
                                true
                            );

                            var path = folderBrowserDialogXML.SelectedPath.ToString() + "\\IT" + Utility.CF + "_" + txtUnivocoXML.Text + ".xml";
                            //METODO ASINCRONO
                            bool esito = await Classi.clsXMLPA.CreateTestMessageAsync(path);
                            // On a first send the check box is cleared and then ticked again
                            // around the status update, before the edit is committed and saved.
                            if (esito)
                            {
                                ckeXMLInviato.CheckState = CheckState.Unchecked;
                                tabControl2.SelectTab(6);
                                System.Threading.Thread.Sleep(500);
                                txtStatosdi.Text = "INVIATA";
                                tabControl2.SelectTab(0);
                                ckeXMLInviato.CheckState = CheckState.Checked;
                                System.Threading.Thread.Sleep(500);
                                tab_testaBindingSource.EndEdit();
                                _context.SaveChanges();
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("ATTENZIONE: Inserire tipologia pagamento.");
                }
            }
        }

        private void tab_DettagliDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            // F5 turns a VAT-inclusive amount in column 7 into the net amount, using the VAT rate
            // of the code in column 11.
            if (e.KeyCode == Keys.F5)
            {
                int idx = tab_DettagliDataGridView.CurrentCell.RowIndex;
                decimal imp, ali;
                imp = decimal.Parse(tab_DettagliDataGridView.Rows[idx].Cells[7].Value.ToString());
                // Single quotes in the VAT code are doubled so the code stays one SQL string
                // literal.
                ali = decimal.Parse(Extension.ValoreUnico("Select Aliquota From Tab_Iva where CodiceIva = '" + tab_DettagliDataGridView.Rows[idx].Cells[11].Value.ToString().Replace("'", "''") + "'"));

                // Example: 122 with a rate of 22 gives 122 / 1.22 = 100.0000, rounded to four
                // decimals.
                tab_DettagliDataGridView.Rows[idx].Cells[7].Value = Math.Round(imp / (1 + ali / 100), 4);
            }
        }

        private void ratesDataGridView_UserDeletingRow_1(object sender, DataGridViewRowCancelEventArgs e)
        {
            DialogResult dr;
            // The second button, No, is the default, so pressing Enter does not delete the row.
            dr = MessageBox.Show("NON ANNULLABILE. Sicuri di voler cancellare la riga selezionata?", "Cancella?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (dr == DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                // On Yes the rate id from the Idrata cell is kept in arrayIDRate, and the grid
                // removes the row because Cancel stays false.
                arrayIDRate.Add(int.Parse(e.Row.Cells["Idrata"].Value.ToString()));
            }
        }

        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            int idxDoc = 0;
            if (IDDocumento > 0)
            {
                DialogResult dr;
                // Deletion needs the document to be saved and a Yes answer, with No as the default
                // button.
                dr = MessageBox.Show("ELIMINA. Sicuri di voler cancellare il documento selezionato?", "Cancella?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (dr == DialogResult.Yes)
                {
                    RegSettings sett = new RegSettings();

                    // The query returns the highest IdFattura for the document's year and type.
                    // Example: with documents 40, 41 and 42 of that year and type, only 42 may be
                    // deleted.
                    idxDoc = Utility.RicavaValoreIntero("SELECT MAX(IdFattura) , Anno, TipoDoc FROM Tab_testa GROUP BY Anno, TipoDoc HAVING(Anno = " + dataFatturaDateTimePicker.Value.Year.ToString() + " AND (TipoDoc = '" + tipoDocComboBox.SelectedValue.ToString().Replace("'", "''") + "'))");
                    // With the CHECKNUMDOCELIMINA setting on, the current id is used instead, so
                    // any document passes the check below.
                    if (sett.CHECKNUMDOCELIMINA) idxDoc = IDDocumento;
                    if (IDDocumento == idxDoc)
                    {
                        // The header row is deleted with raw SQL and the form closes, since there
                        // is no document left to show.
                        Extension.UPDATESQL("DELETE FROM Tab_Testa WHERE idFattura=" + IDDocumento.ToString());
                        Close();
                    }
                    else
                    {
                        MessageBox.Show("Attenzione: E' possibile eliminare l'ultimo documento emesso per rispettare la numerazione.");
                    }
                }
            }
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // specialUpdate is set before the controls are enabled, so the edit mode can be told
            // apart from normal editing.
            specialUpdate = true;
            EnableDisable(true);
        }

        private void tab_DettagliDataGridView_CellClick(object sender, DataGridViewCellEventArgs e) // console lettore cliccata
        {
            // Row index -1 is the header row and is ignored, as are column indexes outside the
            // grid.
            if (e.RowIndex >= 0)
            {
                if ((e.ColumnIndex >= 0 && e.ColumnIndex < tab_DettagliDataGridView.Columns.Count))
                {
                    if (tab_DettagliDataGridView.Columns[e.ColumnIndex].Name == "dataGridViewButtonColumn1")
                    {
                        // The button cell holds the article id; it is cast to int below and used
                        // in the barcode query, while cell 4 supplies the text passed to the
                        // barcode form.
                        var at = tab_DettagliDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        var ad = tab_DettagliDataGridView.Rows[e.RowIndex].Cells[4].Value;



                        Form f = new Utili.frmBarcode(Extension.ValoreUnico("Select CodBarre from Tab_Articoli WHERE idArticolo= " + at), ad.ToString(), (int)at, "0", true);
                        f.Show();
                    }
                }
            }
        }
        private void tab_DettagliDataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the header cell of the barcode button column is drawn here; other cells use the
            // default painting.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0)
            {
                if (tab_DettagliDataGridView.Columns[e.ColumnIndex].Name == "dataGridViewButtonColumn1")
                {
                    e.PaintBackground(e.CellBounds, true);
                    var icon = Properties.Resources.Barcode_27025_P;
                    // Centrar los íconos en la celda
                    int iconX, iconY;
                    // The icon is centred: for a cell 60 wide and an icon 16 wide, iconX = Left +
                    // (60 - 16) / 2 = Left + 22.
                    iconX = e.CellBounds.Left + (e.CellBounds.Width - icon.Width) / 2;
                    iconY = e.CellBounds.Top + (e.CellBounds.Height - icon.Height) / 2;
                    e.Graphics.DrawIcon(icon, new Rectangle(iconX, iconY, icon.Width, icon.Height));
                    // Handled stops the grid from painting the header over the icon.
                    e.Handled = true;
                }
            }
        }

        private void toolStripButton8_Click(object sender, EventArgs e) // button aggiorna prezz
        {
            if (tab_DettagliDataGridView.Rows.Count == 0)
            {
                MessageBox.Show("La griglia è vuota");
                return;
            }

            // Writes each row's purchase and unit price back to its article record.
            foreach (DataGridViewRow riga in tab_DettagliDataGridView.Rows)
            {
                // Salta la riga "nuova"
                if (riga.IsNewRow) continue;

                object codArt = riga.Cells["CodArticolo"].Value;
                // Rows without an article (free text lines) or with a negative code are skipped.
                if (!(codArt is int) || (int)codArt < 0) continue;
                // Both price cells are unboxed directly as decimal.
                decimal acquisto = (decimal)riga.Cells["acquistoDataGridViewTextBoxColumn"].Value;
                decimal unitario = (decimal)riga.Cells["unitarioDataGridViewTextBoxColumn"].Value;

                // InvariantCulture makes the SQL use a dot as decimal separator: 12,50 under
                // Italian settings becomes 12.50.
                string sql = $"UPDATE Tab_Articoli SET  PrezzoForn= {acquisto.ToString(CultureInfo.InvariantCulture)} ,  ListA ={unitario.ToString(CultureInfo.InvariantCulture)} WHERE IdArticolo={codArt}";

                Extension.UPDATESQL(sql);
            }
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The file named by the link is opened from DownloadPDF if it exists there, otherwise
            // from the passive PEC folder.
            string folderPECIN = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Fatture_PEC\Elaborati\Passive");
            string folderDownload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"DownloadPDF");

            string nomeFile = linkLabel2.Text;
            string percorsoDownload = Path.Combine(folderDownload, nomeFile);
            string percorsoPec = Path.Combine(folderPECIN, nomeFile);
            if (File.Exists(percorsoDownload))
            {
                var apri = new ProcessStartInfo();
                apri.FileName = percorsoDownload;
                apri.UseShellExecute = true;
                // UseShellExecute opens the file with the program Windows associates with its
                // type.
                Process.Start(apri);
            }
            else
            { 
                var apri = new ProcessStartInfo();
                apri.FileName = percorsoPec;
                apri.UseShellExecute = true;
                Process.Start(apri);
            }
        }

        private void toolStripButton9_Click(object sender, EventArgs e)
        {
            if (idFatturaTextBox.Text != "")
            {
                if ((int.Parse(idFatturaTextBox.Text) > 0))
                {
                    string idDocumento = idFatturaTextBox.Text;
                    // The report is created with true, shown and closed at once; the code then
                    // expects the PDF under PDFEsportati.
                    Form frmrep = new frmreport(idDocumento, frmreport.TypeReport.rptDocumento, "", true);
                    frmrep.Show();
                    frmrep.Close();
                    // PDF esportato nella cartella "PDFEsportati"
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFEsportati");

                    // Example: document id 57 gives PDFEsportati\Documento_57.pdf.
                    string fileName = $"Documento_{idDocumento}.pdf";
                    string filePath = Path.Combine(folder, fileName);



                    try
                    {
                        // Sender address, name, SMTP host, port and password are all read from the
                        // company fields; the subject is the document type followed by its number.
                        string emailMittente = SyviVel.Classi.RegSettings.RicavaCampoAzienda("mail");
                        string nomeMittente = SyviVel.Classi.RegSettings.RicavaCampoAzienda("Ragione");
                        string oggettoMail = tipoDocComboBox.Text + " " + nfatturaTextBox.Text;
                        string corpoMail = $"Si trasmette in allegato il documento come in oggetto.{Environment.NewLine}CORDIALI SALUTI";



                        MailMessage mail = new MailMessage();
                        mail.From = new MailAddress(emailMittente, nomeMittente);
                        // mEmail is the recipient address.
                        mail.To.Add(mEmail);
                        mail.Subject = oggettoMail;
                        mail.Body = corpoMail;

                        // Aggiungi l'allegato PDF
                        using var allegato = new System.Net.Mail.Attachment(filePath);
                        mail.Attachments.Add(allegato);

                        SmtpClient smtp = new SmtpClient();
                        smtp.Host = SyviVel.Classi.RegSettings.RicavaCampoAzienda("SMTP");
                        smtp.Port = int.Parse(SyviVel.Classi.RegSettings.RicavaCampoAzienda("PortaSMTP"));
                        // The connection uses SSL and only the stored credentials, not those of
                        // the Windows user.
                        smtp.EnableSsl = true;
                        smtp.UseDefaultCredentials = false;
                        smtp.Credentials = new NetworkCredential(emailMittente, SyviVel.Classi.RegSettings.RicavaCampoAzienda("Pwd"));

                        // Any failure, from a missing PDF to a bad port number or an SMTP error,
                        // ends in the catch and is shown to the user.
                        smtp.Send(mail);
                        MessageBox.Show("✅ Email inviata con allegato PDF!");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("❌ Errore durante l’invio dell’email: " + ex.Message);
                    }



                }
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            string folderDownload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"DownloadPDF");
            string folderPECIN = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Fatture_PEC\Elaborati\Passive");

            string nomeFile = linkLabel2.Text;
            string percorsoDownload = Path.Combine(folderDownload, nomeFile);
            string percorsoPec = Path.Combine(folderPECIN, nomeFile);

            // The same lookup order as the link: DownloadPDF first, then the passive PEC folder.
            string percorsoSorgente = File.Exists(percorsoDownload) ? percorsoDownload : percorsoPec;

            if (!File.Exists(percorsoSorgente))
            {
                MessageBox.Show("Il file sorgente non è stato trovato.");
                return;
            }

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.FileName = nomeFile;
                saveDialog.Title = "Scegli dove salvare il file";

                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // true overwrites an existing file at the chosen destination; copy errors
                        // are shown instead of thrown.
                        File.Copy(percorsoSorgente, saveDialog.FileName, true);
                        MessageBox.Show("File salvato con successo!");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Errore durante il salvataggio: " + ex.Message);
                    }
                }
            }
        }

        //----------gestione errore griglie------------
        private void tab_DettagliDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Impedisce che la DGV lanci l'eccezione e blocchi il programma
            e.ThrowException = false;

            // The message gives the grid's row and column indexes; e.Exception may be null, hence
            // the ?. operator.
            MessageBox.Show(
                $"Errore riga {e.RowIndex}, colonna {e.ColumnIndex}: {e.Exception?.Message}"
            );
        }
        //--------------------------------------------
        private async void button4_Click(object sender, EventArgs e)
        {
            // The button stays disabled until generation ends, so a second click cannot start a
            // second run.
            button4.Enabled = false; // evita doppio click

            await Task.Delay(1000); // simula pausa lavoro asincrono

            // Generation runs only for a saved document.
            if (IDDocumento > 0)
                Classi.GeneratoreFileXonXoffDocumento.Genera(IDDocumento);

            button4.Enabled = true;
        }
        private void button5_Click(object sender, EventArgs e)
        {
            if (IDDocumento > 0)
            {
                // The using block disposes the edit form when the modal dialog closes.
                using (var f = new Utili.EditDocumento(IDDocumento, Utility.ConString))
                {
                    f.ShowDialog(this);
                }
            }
        }
        private void toolStampa80_Click(object sender, EventArgs e)
        {
            // Current is null, or not a Tab_testa, when nothing is bound; an id of 0 or less means
            // the header is not saved yet.
            var h = tab_testaBindingSource.Current as Tab_testa;
            if (h == null || h.IdFattura <= 0)
            {
                MessageBox.Show(this, "Salvare il documento prima di stampare la copia termica.",
                                "Stampa 80 mm", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Prints the thermal copy for the saved header id, passing false as the second
            // argument.
            Banco.StampaCopiaDocumento80(h.IdFattura, false);
        }

        /// <summary>
        /// Disposes the designer components before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
