/*
 * Drives the program's electronic-invoice flows in the test host's own domain: PEC receipts and
 * supplier invoices read from the mailbox, imports from a folder or zip, an invoice sent by PEC
 * from frmDocumento, and the warning about rejected invoices when the main window starts. The Sdi
 * fixture creates the database and repoints the already loaded connection strings at it by
 * reflection. It then runs the schema scripts, opens the program's shared connection and writes
 * the mailbox settings into the company row. SdiTests reads and writes through that same
 * connection. Esegui runs each async program call on a Windows Forms synchronization context,
 * pumping messages and answering dialogs from a timer. The message texts it collects go into the
 * static messaggi, and the tests assert on that field.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
using SyviVel.SDI;
using Updater;
using Xunit;

// The SyviVel archive on the SQL stand-in (schema of 007_SyviVel/Sql) and the PEC mailbox on the mail stand-in, set in
// the company row as the program reads them; the program's shared connection open as after its start.
public class Sdi : IDisposable
{
    public readonly SqlServerFixture Server = new SqlServerFixture();
    public readonly MailFixture Mail = new MailFixture();

    /// <summary>
    /// The it-IT culture is set on this thread and as the default for new threads before anything
    /// else runs.
    /// </summary>
    public Sdi()
    {
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
        string cs = Server.NewDatabase("SyviVel");
        // The test host has read App.config already: its two connection strings are pointed at the new database here.
        foreach (ConnectionStringSettings c in ConfigurationManager.ConnectionStrings)
        {
            // Elements of a loaded configuration section are read-only, and setting
            // ConnectionString on them would throw, so the private readOnly flag is cleared first.
            typeof(ConfigurationElement).GetField("readOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, false);
            // The pattern replaces everything from "Data Source=" up to the next double quote, or
            // to the end, with the new string. In the entity string the quoted provider part is
            // swapped while its metadata prefix and closing quote stay in place.
            c.ConnectionString = Regex.Replace(c.ConnectionString, "Data Source=[^\"]*", cs);
        }
        try
        {
            // Ordinal sorting of the file names runs the numbered scripts in order.
            foreach (string script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
                ScriptRunner.ExecuteSqlScript(cs, script);
            Avvio();
        }
        catch { Mail.Dispose(); Server.Dispose(); throw; }
    }

    // Apart from the constructor, so that Mono initialises Utility (reading the connection string) only now.
    void Avvio()
    {
        // SdiTests.Sql runs on this shared connection, so it has to stay open until Dispose.
        Utility.ConnSQL.Open();
        Utility.CreateDocumenti();
        // The receipts built in the tests name files with this code after "IT", so they match the
        // file names the program produces.
        Utility.Piva = Utility.CF = "01234567897";
        // The IMAP and SMTP ports and the password come from the mail fixture. The SDI recipient
        // is the same address as the test's Sdi constant, which is also the sender of every mail
        // put into the inbox.
        SdiTests.Sql("UPDATE Azienda SET Ragione = 'Rossi srl', PIva = '01234567897', CodFiscale = '01234567897', ImapPec = 'localhost', PortaIMAP = @p0, PEC = 'pec@localhost', PwdPEC = @p1, " +
            "SMTPPEC = 'localhost', PortaSMTPPEC = @p2, destinatarioXMLADE = 'sdi01@pec.fatturapa.it' WHERE ID = 1", Mail.ImapsPort, Mail.ImapPassword, Mail.SmtpPort);
    }

    /// <summary>
    /// The shared connection is closed before the database is dropped.
    /// </summary>
    public void Dispose() { Utility.ConnSQL.Close(); Mail.Dispose(); Server.Dispose(); }
}

public class SdiTests : IClassFixture<Sdi>
{
    const string Sdi = "sdi01@pec.fatturapa.it";
    readonly Sdi archivio;
    /// <summary>
    /// These are static because the timer's handler, the jobs that poll for a message, and the
    /// tests reading results after Esegui all share them. cartella must be set before a job opens a
    /// folder dialog.
    /// </summary>
    static string cartella, messaggi;

    public SdiTests(Sdi archivio) { this.archivio = archivio; }

    public static object Sql(string sql, params object[] valori)
    {
        using (var cmd = new SqlCommand(sql, Utility.ConnSQL))
        {
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            return cmd.ExecuteScalar();
        }
    }

    // Runs a job on this thread as the program's window thread would (awaits come back here); message boxes are closed
    // and their texts returned, a folder dialog is answered with `cartella`.
    static string Esegui(Func<Task> lavoro)
    {
        // Cleared so that each run reports only its own messages.
        messaggi = "";
        var contesto = SynchronizationContext.Current;
        // With this context installed, awaits inside the job resume on this thread through the
        // message queue that DoEvents pumps. The previous context is put back in finally.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        // A Windows Forms timer ticks only while messages are pumped, either by the loop below or
        // by a modal dialog's own loop, so a message box opened inside the job still gets
        // answered.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // A folder dialog shows up as a modal form whose private owner field holds the
                // FolderBrowserDialog. It is answered by setting cartella as the path and clicking
                // its private OK button.
                if (f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) is FolderBrowserDialog dialogo)
                {
                    dialogo.SelectedPath = cartella;
                    ((Button)typeof(FolderBrowserDialog).GetField("okButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialogo)).PerformClick();
                    continue;
                }
                // The box's text is taken from its private msgbox_text field, falling back to the
                // form's title. The box is then closed rather than answered Yes.
                messaggi += (f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string ?? f.Text) + "\n";
                f.Close();
            }
        };
        timer.Start();
        try
        {
            Task t = lavoro();
            // Pumps for at most 60 seconds, with 20 ms between passes. GetResult then rethrows any
            // exception from the job without an AggregateException wrapper.
            for (var fine = DateTime.Now.AddSeconds(60); !t.IsCompleted && DateTime.Now < fine; Thread.Sleep(20)) Application.DoEvents();
            t.GetAwaiter().GetResult();
        }
        finally { timer.Dispose(); SynchronizationContext.SetSynchronizationContext(contesto); }
        return messaggi;
    }

    /// <summary>
    /// Inserts a type F header dated twelve days before today and not marked as sent. EsitoSdi is
    /// NULL when esito is null. SCOPE_IDENTITY is numeric, hence Convert.ToInt32.
    /// </summary>
    static int Fattura(int numero, string esito = null) =>
        Convert.ToInt32(Sql("INSERT INTO Tab_testa (Nfattura, TipoDoc, EsitoSdi, DataFattura, XMLInviato) VALUES (@p0, 'F', @p1, @p2, 0); SELECT SCOPE_IDENTITY()",
            numero, (object)esito ?? DBNull.Value, DateTime.Today.AddDays(-12)));

    /// <summary>
    /// A receipt whose root name is radice, with a fixed SdI identifier; the file name it travels
    /// under is chosen by the caller.
    /// </summary>
    static byte[] Ricevuta(string radice, string corpo) => Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
        $"<ns3:{radice} xmlns:ns3=\"http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.0\" versione=\"1.0\"><IdentificativoSdI>9</IdentificativoSdI>{corpo}</ns3:{radice}>");

    // A supplier invoice as SDI delivers it (prefixed root, unqualified children); `numero` null leaves the number out.
    static byte[] FatturaPassiva(string numero) => Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
        "<p:FatturaElettronica versione=\"FPR12\" xmlns:p=\"http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2\"><FatturaElettronicaHeader><CedentePrestatore>" +
        "<DatiAnagrafici><IdFiscaleIVA><IdPaese>IT</IdPaese><IdCodice>09876543210</IdCodice></IdFiscaleIVA><Anagrafica><Denominazione>Idraulica Bianchi srl</Denominazione></Anagrafica></DatiAnagrafici>" +
        "<Sede><Indirizzo>Via Milano</Indirizzo><NumeroCivico>5</NumeroCivico><CAP>20100</CAP><Comune>Milano</Comune><Provincia>MI</Provincia><Nazione>IT</Nazione></Sede>" +
        "</CedentePrestatore></FatturaElettronicaHeader><FatturaElettronicaBody><DatiGenerali><DatiGeneraliDocumento><TipoDocumento>TD01</TipoDocumento><Divisa>EUR</Divisa>" +
        "<Data>2026-11-20</Data>" + (numero == null ? "" : "<Numero>" + numero + "</Numero>") + "<ImportoTotaleDocumento>183.00</ImportoTotaleDocumento></DatiGeneraliDocumento></DatiGenerali><DatiBeniServizi>" +
        "<DettaglioLinee><NumeroLinea>1</NumeroLinea><CodiceArticolo><CodiceTipo>INT</CodiceTipo><CodiceValore>TUB20</CodiceValore></CodiceArticolo><Descrizione>Tubo rame</Descrizione>" +
        "<Quantita>10.00</Quantita><UnitaMisura>PZ</UnitaMisura><PrezzoUnitario>12.50</PrezzoUnitario><PrezzoTotale>125.00</PrezzoTotale><AliquotaIVA>22.00</AliquotaIVA></DettaglioLinee>" +
        "<DettaglioLinee><NumeroLinea>2</NumeroLinea><Descrizione>Raccordi</Descrizione><Quantita>1.00</Quantita><PrezzoUnitario>25.00</PrezzoUnitario><PrezzoTotale>25.00</PrezzoTotale>" +
        "<AliquotaIVA>22.00</AliquotaIVA></DettaglioLinee><DatiRiepilogo><AliquotaIVA>22.00</AliquotaIVA><ImponibileImporto>150.00</ImponibileImporto><Imposta>33.00</Imposta></DatiRiepilogo>" +
        "</DatiBeniServizi></FatturaElettronicaBody></p:FatturaElettronica>");

    /// <summary>
    /// Produces one space-separated line for the purchase document with the given supplier number:
    /// type, counterpart name, supplier flag, taxable amount, total, row count, sum of row amounts
    /// and lowest rate. For FatturaPassiva this gives 10 × 12.50 = 125 plus 25 = 150 taxable and
    /// 150 + 33 = 183 total over 2 rows. If no header matches, the scalar is null and the result is
    /// "".
    /// </summary>
    static string Documento(string nFornitore) => Convert.ToString(Sql("SELECT t.TipoDoc + ' ' + c.Ragione + ' ' + CAST(c.Fornitore AS nvarchar(30)) + ' ' + CAST(t.TotImponibile AS nvarchar(30)) + ' ' + " +
        "CAST(t.ImpRata AS nvarchar(30)) + ' ' + CAST(COUNT(d.IdDettaglioFattura) AS nvarchar(30)) + ' ' + CAST(SUM(d.Importo) AS nvarchar(30)) + ' ' + MIN(d.Iva) FROM Tab_testa t JOIN Tab_Clienti c ON c.IdCliente = t.IdTab_Cliente " +
        "JOIN Tab_Dettagli d ON d.IdTab_Fattura = t.IdFattura WHERE t.NFornitore = @p0 GROUP BY t.TipoDoc, c.Ragione, c.Fornitore, t.TotImponibile, t.ImpRata", nFornitore));

    [Fact]
    public void Receipts_in_the_PEC_mailbox_set_the_invoices_SDI_state()
    {
        // Each receipt's file name and NomeFile carry the id of the invoice it belongs to.
        int consegnata = Fattura(101), scartata = Fattura(102), mancata = Fattura(103);
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Ricevuta di consegna", $"IT01234567897_{consegnata}_RC_001.xml", Ricevuta("RicevutaConsegna", $"<NomeFile>IT01234567897_{consegnata}.xml</NomeFile>"));
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Notifica di scarto", $"IT01234567897_{scartata}_NS_001.xml",
            Ricevuta("NotificaScarto", "<ListaErrori><Errore><Codice>00404</Codice><Descrizione>Fattura duplicata</Descrizione></Errore></ListaErrori>"));
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Mancata consegna", $"IT01234567897_{mancata}_MC_001.xml", Ricevuta("NotificaMancataConsegna", "<Descrizione>Casella piena</Descrizione>"));

        // SoloEsiti handles receipts only. The empty result means no message box appeared.
        string messaggi = Esegui(() => SDIADE.ProcessaPecCompleteAsync(SDIADE.FiltroPec.SoloEsiti));

        Assert.Equal("", messaggi);
        Assert.Equal("CONSEGNATA RC", Sql("SELECT StatoSdi + ' ' + EsitoSdi FROM Tab_testa WHERE IdFattura = @p0", consegnata));
        // The rejection description is built from the error code in brackets followed by the error
        // text.
        Assert.Equal("SCARTATA NS SCARTO: [00404] Fattura duplicata", Sql("SELECT StatoSdi + ' ' + EsitoSdi + ' ' + DescrEsitoSdi FROM Tab_testa WHERE IdFattura = @p0", scartata));
        Assert.Equal("MANCATA CONSEGNA MC", Sql("SELECT StatoSdi + ' ' + EsitoSdi FROM Tab_testa WHERE IdFattura = @p0", mancata));
        // All three mails are moved out of INBOX into the Esiti folder.
        Assert.Equal(3, archivio.Mail.Mailbox("Esiti").Length);
        Assert.Empty(archivio.Mail.Mailbox("INBOX"));
    }

    [Fact]
    public void A_supplier_invoice_mail_becomes_a_purchase_document()
    {
        // Only the setter's effect is used; the instance itself is dropped.
        new RegSettings { DownloadFattXML = true };
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Invio File 4242", "IT09876543210_A0001.xml", FatturaPassiva("FV/77"));

        string messaggi = Esegui(() => SDIADE.ProcessaPecCompleteAsync(SDIADE.FiltroPec.SoloPassive));

        Assert.Equal("", messaggi);
        Assert.Equal("A Idraulica Bianchi srl 1 150.00 183.00 2 150.00 22", Documento("FV/77"));
        // The mail is moved to Passive, and the XML is kept under Fatture_PEC/Elaborati/Passive
        // beside the binaries.
        Assert.Single(archivio.Mail.Mailbox("Passive"));
        Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fatture_PEC", "Elaborati", "Passive", "IT09876543210_A0001.xml")));
    }

    [Fact]
    public void An_invoice_without_number_lands_in_ErrXMLPassive_and_the_mail_in_ERRORI()
    {
        new RegSettings { DownloadFattXML = true };
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Invio File 4243", "IT09876543210_A0002.xml", FatturaPassiva(null));

        string messaggi = Esegui(() => SDIADE.ProcessaPecCompleteAsync(SDIADE.FiltroPec.SoloPassive));

        Assert.Contains("non contiene una fattura elettronica valida", messaggi);
        // The refused file is logged in ErrXMLPassive by name, and frmErroriPassive lists it from
        // there.
        Assert.Equal("IT09876543210_A0002.xml", Sql("SELECT NomeFile FROM ErrXMLPassive WHERE MessaggioErrore LIKE '%fattura elettronica valida%'"));
        Assert.Single(archivio.Mail.Mailbox("ERRORI"));
        using (var frm = new frmErroriPassive())
        {
            frm.Show();
            Assert.Contains("IT09876543210_A0002.xml", ((DataGridView)frm.Controls.Find("dataGridView1", true)[0]).Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["NomeFile"].Value)));
        }
    }

    [Fact]
    public void Import_from_a_folder_unpacks_zip_files_and_reads_prefixed_roots()
    {
        new RegSettings { DownloadFattXML = true };
        // A receipt lies loose in the folder, while the supplier invoice sits inside a zip.
        int fattura = Fattura(104);
        cartella = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cartella);
        File.WriteAllBytes(Path.Combine(cartella, $"IT01234567897_{fattura}_RC_001.xml"), Ricevuta("RicevutaConsegna", $"<NomeFile>IT01234567897_{fattura}.xml</NomeFile>"));
        using (var zip = ZipFile.Open(Path.Combine(cartella, "fatture.zip"), ZipArchiveMode.Create))
        using (var voce = zip.CreateEntry("IT09876543210_A0003.xml").Open())
            voce.Write(FatturaPassiva("FV/78"), 0, FatturaPassiva("FV/78").Length);

        // The menu click returns before the import ends, so the job keeps polling until the final
        // summary box has been captured. The folder dialog it opens is answered with cartella.
        using (var main = new frmMain())
            Esegui(async () =>
            {
                main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.OfType<ToolStripItem>()).First(v => v.Name == "mnuXmlCartella").PerformClick();
                while (!messaggi.Contains("File elaborati")) await Task.Delay(50);
            });

        // The count is 2: the receipt plus the invoice taken from the zip.
        Assert.Equal("File elaborati: 2\n", messaggi);
        Assert.Equal("CONSEGNATA", Sql("SELECT StatoSdi FROM Tab_testa WHERE IdFattura = @p0", fattura));
        Assert.Equal("A Idraulica Bianchi srl 1 150.00 183.00 2 150.00 22", Documento("FV/78"));
    }

    [Fact]
    public void The_same_supplier_invoice_imported_twice_is_refused_the_second_time()
    {
        new RegSettings { DownloadFattXML = true };
        cartella = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cartella);
        File.WriteAllBytes(Path.Combine(cartella, "IT09876543210_A0004.xml"), FatturaPassiva("FV/79"));
        // Both files carry the same supplier number, so the second one is refused as already
        // imported.
        File.WriteAllBytes(Path.Combine(cartella, "IT09876543210_A0005.xml"), FatturaPassiva("FV/79"));

        Esegui(() => SDIADE.ImportaCartellaDaPcAsync(SDIADE.FiltroPec.Tutto));

        Assert.EndsWith("File elaborati: 1\n", messaggi);
        Assert.Contains("già importata", messaggi);
        Assert.Equal(1, Sql("SELECT COUNT(*) FROM Tab_testa WHERE NFornitore = 'FV/79'"));
    }

    // The invoice is made in frmDocumento (customer, type, payment, a line typed) and saved; then sent from the same form,
    // and SDI's delivery receipt for the file sent read from the mailbox.
    [Fact]
    public void An_invoice_saved_and_sent_by_PEC_reaches_the_mail_server_with_its_XML_and_its_receipt_finds_it()
    {
        // Returns the id as a numeric scalar, which is why Convert.ToInt32 is used.
        int cliente = Convert.ToInt32(Sql("INSERT INTO Tab_Clienti (Ragione, Indirizzo, Localita, Provincia, Cap, PIva, CodiceCliFE) VALUES ('Verdi spa', 'Via Po 3', 'Torino', 'TO', '10100', '07643520567', '0000000'); SELECT SCOPE_IDENTITY()"));
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        cartella = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cartella);

        string segnata;
        int id = 0;
        using (var frm = new frmDocumento())
        {
            // Reads a private field of the form by name.
            Func<string, object> campo = n => typeof(frmDocumento).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
            Esegui(async () =>
            {
                frm.Show();
                ((ComboBox)campo("tipoDocComboBox")).SelectedValue = "F";
                // The document type is picked first, then a new document is loaded for the
                // customer.
                frm.LoadDocument(0, 0, cliente);
                ((ComboBox)campo("idTab_TipoPagamentoComboBox")).SelectedValue = 1;
                // Row index -1 means the grid's new row.
                Griglia.Digita((DataGridView)campo("tab_DettagliDataGridView"), -1, "Descrizione", "Consulenza", "Quantita", "1", "Unitario", "100", "Iva", "22");
                ((ToolStripButton)campo("tab_testaBindingNavigatorSaveItem")).PerformClick();
                // The id is read from the binding source's current header after Save.
                id = ((clsDB.Tab_testa)((BindingSource)campo("tab_testaBindingSource")).Current).IdFattura;
                // Awaiting inside the job makes Esegui wait for the send to finish.
                await frm.EseguiElaborazioneXMLINVIO();
            });
            // The sent mark as the form keeps it.
            segnata = ((CheckBox)campo("ckeXMLInviato")).CheckState + " " + ((Control)campo("txtStatosdi")).Text;
        }

        Assert.Equal("Fattura inviata correttamente tramite PEC.\n", messaggi);
        var mail = MimeKit.MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(archivio.Mail.Received().Last())));
        Assert.Equal("sdi01@pec.fatturapa.it", mail.To.Mailboxes.Single().Address);
        var allegato = (MimeKit.MimePart)mail.Attachments.Single();
        // The attachment is named after the invoice id, not its number.
        Assert.Equal("IT01234567897_" + id + ".xml", allegato.FileName);
        // The attachment is decoded from its transfer encoding before its text is searched.
        using (var xml = new MemoryStream()) { allegato.Content.DecodeTo(xml); Assert.Contains("<Descrizione>Consulenza</Descrizione>", Encoding.UTF8.GetString(xml.ToArray())); }
        Assert.Equal("Checked INVIATA", segnata);
        Assert.Equal("INVIATA", Sql("SELECT StatoSdi FROM Tab_testa WHERE IdFattura = @p0 AND XMLInviato = 1", id));

        // The delivery receipt for the attachment's own name checks that the program finds the
        // sent invoice from that name.
        archivio.Mail.PutInInbox(Sdi, "POSTA CERTIFICATA: Ricevuta di consegna", allegato.FileName.Replace(".xml", "_RC_001.xml"), Ricevuta("RicevutaConsegna", "<NomeFile>" + allegato.FileName + "</NomeFile>"));
        Assert.Equal("", Esegui(() => SDIADE.ProcessaPecCompleteAsync(SDIADE.FiltroPec.SoloEsiti)));
        Assert.Equal("CONSEGNATA RC", Sql("SELECT StatoSdi + ' ' + EsitoSdi FROM Tab_testa WHERE IdFattura = @p0", id));
    }

    [Fact]
    public void A_sent_invoice_reopened_asks_before_sending_it_again_and_saves_the_box_unticked()
    {
        int cliente = Convert.ToInt32(Sql("INSERT INTO Tab_Clienti (Ragione, Indirizzo, Localita, Provincia, Cap, PIva) VALUES ('Neri srl', 'Via Po 4', 'Torino', 'TO', '10100', '07643520567'); SELECT SCOPE_IDENTITY()"));
        // This invoice is already marked as sent, so sending it again raises a question.
        int id = Convert.ToInt32(Sql("INSERT INTO Tab_testa (Nfattura, TipoDoc, IdTab_Cliente, IdTab_TipoPagamento, XMLInviato) VALUES (8, 'F', @p0, 1, 1); SELECT SCOPE_IDENTITY()", cliente));
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        // cartella is set only in case a folder dialog appears.
        cartella = Path.GetTempPath();

        using (var frm = new frmDocumento())
        {
            Func<string, object> campo = n => typeof(frmDocumento).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
            Esegui(async () =>
            {
                frm.LoadDocument(id, 0, 0);
                frm.Show();
                await frm.EseguiElaborazioneXMLINVIO();
                // Then unticked by the user's click (the box takes the focus) and saved with the toolbar's Save.
                frm.ActiveControl = (CheckBox)campo("ckeXMLInviato");
                ((CheckBox)campo("ckeXMLInviato")).Checked = false;
                ((ToolStripButton)campo("tab_testaBindingNavigatorSaveItem")).PerformClick();
            });
        }

        // The question is the only message, so nothing was sent once it was closed.
        Assert.Equal("Fattura già inviata allo SDI. Reinviare?\n", messaggi);
        Assert.Equal(false, Sql("SELECT XMLInviato FROM Tab_testa WHERE IdFattura = @p0", id));
    }

    [Fact]
    public void At_start_the_main_window_lists_invoices_rejected_ten_days_ago_and_not_sent_again()
    {
        // The invoice is rejected and dated twelve days back. When shown, the main window reports
        // it, and the job waits until that message is captured.
        Fattura(105, "NS");
        using (var main = new frmMain())
            Esegui(async () => { main.Show(); while (!messaggi.Contains("Fatture scartate")) await Task.Delay(50); });

        Assert.Contains("n° 105 del " + DateTime.Today.AddDays(-12).ToString("dd/MM/yyyy"), messaggi);
    }
}
