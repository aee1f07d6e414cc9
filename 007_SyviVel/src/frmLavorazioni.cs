/*
 * Shows work orders and visits by due date, and lets the user print, email or send that list on
 * WhatsApp. SearchDocument turns the filter controls into SQL AND-clauses, runs them against a
 * view on the shared Utility.ConnSQL connection and binds the result to the grid. It also stores
 * the clauses in selectQueryString, which the print and email handlers reuse. A search must
 * therefore run before either of them; Load runs one. Grid column widths 1 to 17 go through
 * RegSettings: they are read on load and written on closing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using SyviVel.Report;
using System.Data.SqlClient;
using System.IO;




namespace SyviVel
{
    public partial class frmLavorazioni : Form
    {
        /// <summary>
        /// Holds the filter clauses from the last SearchDocument call, each starting with " AND "
        /// and with no WHERE or ORDER BY. button2 and button4 add " order by DataScadenza" and pass
        /// it to frmreport.
        /// </summary>
        string selectQueryString;
        public frmLavorazioni()
        {
            InitializeComponent();
        }

   
        /// <summary>
        /// Sets the year box to the current year and blanks both date pickers. It fills the four
        /// combos; each Extension reader returns the combo, which is assigned back. It restores the
        /// saved widths and then runs the first search, so selectQueryString is set before any
        /// print or email.
        /// </summary>
        private void frmDipendenti_Load(object sender, EventArgs e)
        {

            SyviVel.Classi.RegSettings ClsRegistrySettings = new SyviVel.Classi.RegSettings();
            txtAnno.Text = System.DateTime.Now.Year.ToString(); ;
            dataDal.Format = DateTimePickerFormat.Custom;
            // A single-space custom format makes the picker's Text equal " ". SearchDocument reads
            // that as "no date picked", so the range starts open even though Value holds today's
            // date.
            dataDal.CustomFormat = " ";
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = " ";
            cboClienti = Extension.CboClientiReader(cboClienti, 0);
            cboMansione = Extension.CboMansioneReader(cboMansione);
            cboMarca= Extension.CboMarcaReader(cboMarca);
            cboAgente = Extension.CboAgenteReader(cboAgente);
            // These indices follow the designer's AddRange order, from Stampa (1) to idCliente
            // (17). The hidden id column 0 and Altro (18) keep their designer widths. The list
            // must stay in step with the one in FormClosing.
            dtgridDocument.Columns[1].Width = ClsRegistrySettings.Colonna1_Scadelav;
            dtgridDocument.Columns[2].Width = ClsRegistrySettings.Colonna2_Scadelav;
            dtgridDocument.Columns[3].Width = ClsRegistrySettings.Colonna3_Scadelav;
            dtgridDocument.Columns[4].Width = ClsRegistrySettings.Colonna4_Scadelav;
            dtgridDocument.Columns[5].Width = ClsRegistrySettings.Colonna5_Scadelav;
            dtgridDocument.Columns[6].Width = ClsRegistrySettings.Colonna6_Scadelav;
            dtgridDocument.Columns[7].Width = ClsRegistrySettings.Colonna7_Scadelav;
            dtgridDocument.Columns[8].Width = ClsRegistrySettings.Colonna8_Scadelav;
            dtgridDocument.Columns[9].Width = ClsRegistrySettings.Colonna9_Scadelav;
            dtgridDocument.Columns[10].Width = ClsRegistrySettings.Colonna10_Scadelav;
            dtgridDocument.Columns[11].Width = ClsRegistrySettings.Colonna11_Scadelav;
            dtgridDocument.Columns[12].Width = ClsRegistrySettings.Colonna12_Scadelav;
            dtgridDocument.Columns[13].Width = ClsRegistrySettings.Colonna13_Scadelav;
            dtgridDocument.Columns[14].Width = ClsRegistrySettings.Colonna14_Scadelav;
            dtgridDocument.Columns[15].Width = ClsRegistrySettings.Colonna15_Scadelav;
            dtgridDocument.Columns[16].Width = ClsRegistrySettings.Colonna16_Scadelav;
            dtgridDocument.Columns[17].Width = ClsRegistrySettings.Colonna17_Scadelav; 
            SearchDocument("V_Lavorazione");
        }

        private void frmLavorazioni_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved on closing: Mono disposes an MDI child, and its grid's columns, before FormClosed.
            SyviVel.Classi.RegSettings ClsRegistrySettings = new SyviVel.Classi.RegSettings();
            // Uses the same index-to-setting pairs as Load. Inserting or reordering a designer
            // column would store each width under another column's setting.
            ClsRegistrySettings.Colonna1_Scadelav = dtgridDocument.Columns[1].Width;
            ClsRegistrySettings.Colonna2_Scadelav = dtgridDocument.Columns[2].Width;
            ClsRegistrySettings.Colonna3_Scadelav = dtgridDocument.Columns[3].Width;
            ClsRegistrySettings.Colonna4_Scadelav = dtgridDocument.Columns[4].Width;
            ClsRegistrySettings.Colonna5_Scadelav = dtgridDocument.Columns[5].Width;
            ClsRegistrySettings.Colonna6_Scadelav = dtgridDocument.Columns[6].Width;
            ClsRegistrySettings.Colonna7_Scadelav = dtgridDocument.Columns[7].Width;
            ClsRegistrySettings.Colonna8_Scadelav = dtgridDocument.Columns[8].Width;
            ClsRegistrySettings.Colonna9_Scadelav = dtgridDocument.Columns[9].Width;
            ClsRegistrySettings.Colonna10_Scadelav = dtgridDocument.Columns[10].Width;
            ClsRegistrySettings.Colonna11_Scadelav = dtgridDocument.Columns[11].Width;
            ClsRegistrySettings.Colonna12_Scadelav = dtgridDocument.Columns[12].Width;
            ClsRegistrySettings.Colonna13_Scadelav = dtgridDocument.Columns[13].Width;
            ClsRegistrySettings.Colonna14_Scadelav = dtgridDocument.Columns[14].Width;
            ClsRegistrySettings.Colonna15_Scadelav = dtgridDocument.Columns[15].Width;
            ClsRegistrySettings.Colonna16_Scadelav = dtgridDocument.Columns[16].Width;
            ClsRegistrySettings.Colonna17_Scadelav = dtgridDocument.Columns[17].Width;
        }
   
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds two fragments. strWhere collects the field filters by appending. strWhereData
        /// holds one date filter, which is assigned, not appended, so a later source replaces an
        /// earlier one in this order: due soon, then the picked dates, then the month. For example,
        /// with "In scadenza" checked and cboMese set to Marzo, only the March range is kept.
        /// </summary>
        private void SearchDocument(string NomeView = "V_Lavorazione")
        {
            dtgridDocument.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
            SyviVel.Classi.RegSettings ClsRegistrySettings = new SyviVel.Classi.RegSettings();
            string strWhere = "";
            string strWhereData = "";
            // A combo adds a clause only when its text is non-empty and its SelectedValue is
            // numeric. Typed text that matches no item adds nothing.
            if (cboClienti.Text != "")
                if (cboClienti.SelectedValue != null && Extension.IsNumeric(cboClienti.SelectedValue.ToString()))
                    strWhere = strWhere + " AND IdCliente=" + cboClienti.SelectedValue;
            if (cboMansione.Text != "")
                if (cboMansione.SelectedValue != null && Extension.IsNumeric(cboMansione.SelectedValue.ToString()))
                    strWhere = strWhere + " AND IdMansione=" + cboMansione.SelectedValue;
            if (cboMarca.Text != "")
                if (cboMarca.SelectedValue != null && Extension.IsNumeric(cboMarca.SelectedValue.ToString()))
                    strWhere = strWhere + " AND IdMarca=" + cboMarca.SelectedValue;
            if (cboAgente.Text != "")
                if (cboAgente.SelectedValue != null && Extension.IsNumeric(cboAgente.SelectedValue.ToString()))
                    strWhere = strWhere + " AND IdAgente=" + cboAgente.SelectedValue;
            // Prefix match on NoteLavora, the column headed Matricola. Single quotes are doubled
            // so they stay inside the literal.
            if (txtMatricola.Text!="")
                strWhere = strWhere + " AND NoteLavora  like '" + txtMatricola.Text.Replace("'", "''") + "%' ";
            // One of the two DataEseguito clauses is always added, so the list shows either done
            // items or open items, never both.
            if (ckeEseguiti.Checked)
            {
                strWhere += " AND DataEseguito Is Not NULL";
            }
            else
            {
                strWhere += " AND DataEseguito Is NULL";
            }
        
            if (ckeContratto.Checked)
                strWhere = strWhere + " AND ConContratto = 1";

            if (ckeScadenza.Checked) {
                // The window runs from 6000 days back to GiorniScadenza days ahead. With
                // GiorniScadenza = 30, it covers today−6000 days to today+30.
                strWhereData = " AND DataScadenza between DATEADD(day,-6000, GETDATE()) AND DATEADD(day," + ClsRegistrySettings.GiorniScadenza.ToString() +
                   ", GETDATE()) AND DataEseguito is null";
            };
            // Each picked date bounds its own side of the range.
            if (dataDal.Text != " " || dataAl.Text != " ")
                strWhereData = (dataDal.Text != " " ? " AND DataScadenza >= " + Utility.ConvertDataSql(dataDal.Value, false,false) : "") + (dataAl.Text != " " ? " AND DataScadenza <= " + Utility.ConvertDataSql(dataAl.Value,false,false) : "") + " AND DataEseguito is null";
            // SelectedIndex+1 is the month number because the items run Gennaio to Dicembre. The
            // last day comes from Utility.GiorniMese. Febbraio with year 2024 gives '2024-2-01' up
            // to '2024-2-' plus that count. int.Parse throws if the year box is not a number.
            if (cboMese.Text.Trim()!="")
                strWhereData = " AND DataScadenza between CONVERT(DATE,'" + txtAnno.Text + "-"+ (cboMese.SelectedIndex +1).ToString () + "-01') AND CONVERT(DATE, '" + txtAnno.Text + "-" + (cboMese.SelectedIndex + 1).ToString() + "-" + Utility.GiorniMese(cboMese.Text, int.Parse(txtAnno.Text)).ToString() + "')  AND DataEseguito is null";

            if (txtLocalita.Text != "")
                strWhere = strWhere + " AND LocalitaLav like '" + txtLocalita.Text.Replace("'", "''") + "%' ";
            // Stored before the ORDER BY is added, so each caller can add its own ordering.
            selectQueryString = strWhere + strWhereData;
                
            // The view name comes from the caller: V_Lavorazione for the normal search and
            // V_LavorazioneAll for Completo. Both get the same filters, and the query needs the
            // shared connection to be open.
            SqlCommand cmd = new SqlCommand("SELECT *  FROM " + NomeView + "  WHERE IdCliente>0  "
                + strWhere + strWhereData + " order by DataScadenza", Utility.ConnSQL);
            SqlDataReader dr = cmd.ExecuteReader();
            // When there are no rows the grid is unbound. The status label is left alone, so it
            // still shows the previous count.
            if (dr.HasRows)
            {
                DataTable dt = new DataTable();
                dt.Load(dr);
                // Without generated columns, only the designer columns appear, each filled through
                // its DataPropertyName.
                dtgridDocument.AutoGenerateColumns = false;
                dtgridDocument.DataSource = dt;
                dr.Close();
                cmd.Dispose();
                toolStripStatusLabel.Text = "Documenti: " + dtgridDocument.RowCount.ToString();
                dtgridDocument.Focus();
            }
            else
            {
                // Closed here too: the shared connection takes no other command while a reader is open.
                dr.Close();
                dtgridDocument.DataSource = null;
            }
        }



        /// <summary>
        /// Opens the due-date report on the current filters, without modal ownership. It differs
        /// from the email path only by the final false argument.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            SyviVel.Classi.RegSettings ClsRegistrySettings = new SyviVel.Classi.RegSettings();
            Form f3 = new frmreport(selectQueryString + " order by DataScadenza", SyviVel.Report.frmreport.TypeReport.rptScadeLav,"",false);
            f3.Show();
        }

        /// <summary>
        /// Choosing a date replaces the blank format, so Text is no longer " " and this bound takes
        /// part in the next search.
        /// </summary>
        private void dataDal_ValueChanged(object sender, EventArgs e)
        {
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = "dd/MM/yyyy";
        }

        private void dataAl_ValueChanged(object sender, EventArgs e)
        {
            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = "dd/MM/yyyy";
        }

        private void btnRicerca_Click(object sender, EventArgs e)
        {
            SearchDocument("V_Lavorazione");
        }

        /// <summary>
        /// Dispatches on column index. The Stampa button (1) opens the Attestato report for the
        /// row. The URL link (2) launches the stored address. The Cliente link (3) opens that
        /// customer modally. Indices 2 and 3 are not checked against header clicks (RowIndex −1).
        /// Any exception is caught, and since the HResult branch is empty, every error ends
        /// silently.
        /// </summary>
        private void dtgridDocument_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView senderGrid = (DataGridView)sender;
            try
            {
                     if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
                        {
                            if (e.ColumnIndex == 1)
                            {
                              
                                string strfiltro = null;
                                 // Unlike selectQueryString, this filter carries its own WHERE and
                                 // picks one row by id. That row is taken from CurrentRow, not
                                 // from e.RowIndex.
                                 strfiltro =" WHERE idLavoriEseguiti=" + dtgridDocument.CurrentRow.Cells["idLavoriEseguiti"].Value.ToString() ;
                                Form f3 = new frmreport(strfiltro, SyviVel.Report.frmreport.TypeReport.Attestato, "", false);
                                f3.Show();
                            }                         
                        }
                if (e.ColumnIndex == 2)
                {
                    string StrUrl;
                    StrUrl = dtgridDocument.Rows[dtgridDocument.CurrentCell.RowIndex].Cells["URLQRCODE"].Value.ToString();
                    // Process.Start on a URL string hands it to the shell's default handler. An
                    // empty or invalid value throws, and the catch below swallows it.
                    Process.Start(StrUrl);
                }
                if (e.ColumnIndex == 3)
                {
                    frmClienti frmClienti= new frmClienti();
                    // int.Parse of the hidden idCliente cell. A null cell throws inside ToString
                    // and is swallowed by the catch.
                    frmClienti.LoadOrders(int.Parse( dtgridDocument.Rows[e.RowIndex].Cells["idCliente"].Value.ToString()));
                    frmClienti.ShowDialog(this);
                }


            }
            catch (Exception ex)
            {
                if (ex.HResult == -2146233086)
                {
                }
            }




        }

        /// <summary>
        /// Opens the executed-work table for the clicked row's idLavoriEseguiti as a modal editor.
        /// Header double-clicks give RowIndex −1 and are ignored.
        /// </summary>
        private void dtgridDocument_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && dtgridDocument.CurrentCell.RowIndex > -1 && dtgridDocument.CurrentCell.ColumnIndex > -1)
            {
                Form f3 = new Tabelle.frmTabelle("select idLavoriEseguiti,DataScadenza as Scadenza,UtilizzaDataAttuale as 'Utilizza la data attuale',DataEseguito as 'Data Eseguito',Noteeseguito as Note,DataIntervento as 'Data intervento' from Tab_Lavorazione_Eseguita WHERE idLavoriEseguiti=" + int.Parse(dtgridDocument.Rows[e.RowIndex].Cells["idLavoriEseguiti"].Value.ToString()), false);
                f3.Text = "Lavorazione/Visite";
                f3.ShowDialog(this);
            }
        }

        private void dataDal_KeyUp(object sender, KeyEventArgs e)
        {
            // Key code 46 puts the picker back to the blank format. Its Value stays the same, but
            // the next search drops this bound.
            if (e.KeyValue == 46)
            {
                dataDal.Format = DateTimePickerFormat.Custom;
                dataDal.CustomFormat = " ";
            }
        }

        private void dataAl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 46)
            {
                dataAl.Format = DateTimePickerFormat.Custom;
                dataAl.CustomFormat = " ";
            }
        }

        /// <summary>
        /// The customer list receives cboClienti by reference so it can set the selection, and is
        /// shown modally. A NullReferenceException from either step appears in a message box.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            frmListaClienti frmBuscaClienti = new frmListaClienti();
            try
            {
                frmBuscaClienti.SelectClienteDaLav(ref cboClienti, this);
                frmBuscaClienti.ShowDialog(this); ;
            }
            catch (NullReferenceException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }






        /// <summary>
        /// Does nothing unless the selected agent has a MailA address. Otherwise it opens the
        /// report with true as the last argument, closes it at once, and attaches
        /// PDFEsportati/Lavorazione.pdf from the application folder. The file must exist by then,
        /// or the Attachment constructor throws into the catch.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            string strLista = "";
            if (cboAgente.Text != "")
                if (cboAgente.SelectedValue != null && Extension.IsNumeric(cboAgente.SelectedValue.ToString()))
                    strLista = Extension.ValoreUnico("SELECT MailA From Tab_Agenti WHERE idAgente=" + Convert.ToInt32(cboAgente.SelectedValue.ToString()));

            string indirizzoEmail = strLista;

            string fileName = "Lavorazione.pdf";  // Nome del file
            string StrPath = System.AppDomain.CurrentDomain.BaseDirectory;
            string pdfFolder = Path.Combine(StrPath, "PDFEsportati");
            string filePath = Path.Combine(pdfFolder, fileName);
                if (strLista != "")
            {
                // Genera il PDF
                SyviVel.Classi.RegSettings ClsRegistrySettings = new SyviVel.Classi.RegSettings();
                Form f3 = new frmreport(selectQueryString + " order by DataScadenza", SyviVel.Report.frmreport.TypeReport.rptScadeLav, "",true);
                f3.Show();
                f3.Close();
                f3.Dispose();
                try
                {
                // 2. Crea il messaggio email
                string fromEmail = SyviVel.Classi.RegSettings.RicavaCampoAzienda("mail");
                string fromName = SyviVel.Classi.RegSettings.RicavaCampoAzienda("Ragione");
                    string subject = "Elenco lavorazioni";
                    string body = "Si trasmette in allegato elenco lavorazioni." + Environment.NewLine + "CORDIALI SALUTI";

                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage();
                mail.From = new System.Net.Mail.MailAddress(fromEmail, fromName);
                    mail.To.Add(indirizzoEmail);
                    mail.Subject = subject;
                    mail.Body = body;
                mail.Attachments.Add(new System.Net.Mail.Attachment(filePath));

                // 3. Configura SMTP
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                smtp.Host = SyviVel.Classi.RegSettings.RicavaCampoAzienda("SMTP");
                smtp.Port = int.Parse(SyviVel.Classi.RegSettings.RicavaCampoAzienda("PortaSMTP"));
                smtp.EnableSsl = true;                     // usa SSL
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(fromEmail,SyviVel.Classi.RegSettings.RicavaCampoAzienda("Pwd"));

                    // 4. Invia
                   

                    smtp.Send(mail);
                MessageBox.Show("✅ Email inviata con allegato PDF!");
                    // Disposing the message also disposes its attachment, which releases the
                    // handle on Lavorazione.pdf. These calls run only after a successful send.
                    smtp.Dispose();   // Chiude connessioni e risorse SMTP
                    mail.Dispose();   // Rilascia file e buffer
                    GC.Collect();     // Raccoglie eventuale memoria rimasta
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("❌ Errore durante l’invio dell’email: " + ex.Message);
                }
            }
             
        }

        /// <summary>
        /// Each agent change runs a new search at once, so the grid and selectQueryString always
        /// match the chosen agent.
        /// </summary>
        private void cboAgente_SelectedIndexChanged(object sender, EventArgs e)
        {
            SearchDocument("V_Lavorazione");
        }

        /// <summary>
        /// Runs the same filters against V_LavorazioneAll instead of V_Lavorazione.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            SearchDocument("V_LavorazioneAll");
        }

        private void button6_Click(object sender, EventArgs e)
        {
            string strLista = "";
            if (cboAgente.Text != "")
                if (cboAgente.SelectedValue != null && Extension.IsNumeric(cboAgente.SelectedValue.ToString()))
                    strLista = Extension.ValoreUnico("SELECT CellA From Tab_Agenti WHERE idAgente=" + Convert.ToInt32(cboAgente.SelectedValue.ToString()));

            if (strLista != "")
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("LISTA TECNICO: " + cboAgente.Text);

                foreach (DataGridViewRow row in dtgridDocument.Rows)
                {
                    if (row.IsNewRow) continue;

                    // Cells are looked up by column Name, not data field. "Cliente" holds Ragione
                    // and "Tipo" holds DescrMansione; FormattedValue gives the displayed text of
                    // the link cell.
                    string col1 = row.Cells["Cliente"].FormattedValue?.ToString();
                    string col2 = row.Cells["DataScadenza"].Value?.ToString();
                    string col3 = row.Cells["Tipo"].Value?.ToString();
                    string col4 = row.Cells["Fabbricante"].Value?.ToString();

                    sb.AppendLine($"• {col1}   |   {col2}   |   {col3}   |   {col4} ");
                }

                string text = sb.ToString();
                string encodedText = Uri.EscapeDataString(text); // Codifica UTF-8
                Process.Start("whatsapp://send?phone=" + strLista + "&text=" + encodedText);
            }
        }

    }
}
