/*
 * Drives SyviVel's report and Prima nota screens against a database the fixture provides. The
 * constructor sets the Italian culture on the test thread. Only for the first instance, it also
 * points the program's static connection at that database, runs the schema scripts and seeds one
 * set of rows. Every test wraps its UI work in Schermo, which closes modal windows with a timer
 * and keeps their text, or any unhandled UI exception, in messaggio. A null messaggio therefore
 * means the screen ran quietly. Results are checked in exported PDF files, bound grid rows, text
 * boxes or rows read back with SQL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
using SyviVel.Report;
using SyviVel.Tabelle;
using Updater;
using Xunit;

// SyviVel's reports (Report/frmreport as its screens open it) and the Prima nota screen, on the SQL Server stand-in
// brought to the schema of 007_SyviVel/Sql, with one customer, article, invoice with an instalment, bank movement and job.
public class ReportTests : IClassFixture<SqlServerFixture>
{
    static string cs;
    string messaggio;

    public ReportTests(SqlServerFixture db)
    {
        // This is set for every test instance. it-IT decides dates such as 10/04/2026 in the PDFs,
        // the comma in typed amounts such as 98,40, and the currency format of the totals.
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
        // cs is static, so the scripts and seed rows run once per process. Later tests see the
        // same database, including rows earlier tests added, such as invoice 31 or new Prima nota
        // movements.
        if (cs != null) return;
        cs = db.ConnectionString;
        // The program's connection (Utility, read once from the configuration) points at this test's database.
        Type utility = typeof(frmreport).Assembly.GetType("SyviVel.Utility");
        utility.GetField("ConString").SetValue(null, cs);
        ((SqlConnection)utility.GetField("ConnSQL").GetValue(null)).ConnectionString = cs;
        // Climbs to the folder holding Enterprise.sln. TrimEnd drops a trailing slash; without it
        // GetDirectoryName would return the same folder and the loop would not move up.
        var dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        // Scripts run one by one in file-name order through ScriptRunner.
        foreach (var f in Directory.GetFiles(Path.Combine(dir, "007_SyviVel", "Sql"), "*.sql").OrderBy(f => f)) ScriptRunner.ExecuteSqlScript(cs, f);
        // Every table starts empty, so the first row of each gets identity 1, and the filters
        // below rely on customer, article, invoice, bank, job and execution ids of 1. The
        // instalment of 1220 with 200 paid leaves 1020 open.
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand(@"INSERT INTO Tab_Clienti (Ragione, Localita) VALUES ('Rossi Impianti', 'Roma');
INSERT INTO Tab_Articoli (Cod, DescrArt, ArtIva) VALUES ('CAL1', 'Caldaia murale', '22');
INSERT INTO Tab_testa (Nfattura, IdTab_Cliente, DataFattura, TipoDoc, Anno, ImpRata, TotImponibile, TotIVA, ConvertInFatt) VALUES (7, 1, '20260310', 'F', 2026, 1220, 1000, 220, 0);
INSERT INTO Tab_Dettagli (IdTab_Fattura, CodArticolo, Descrizione, Quantita, Unitario, Importo, Iva) VALUES (1, 1, 'Caldaia murale', 1, 1000, 1000, '22');
INSERT INTO Rate (IdTabTesta, ImportoRata, ImportoPagato, DataScadenza, NRata) VALUES (1, 1220, 200, '20260410', 1);
INSERT INTO Tab_Banche (NomeBanca) VALUES ('Banca Etica');
INSERT INTO PNota (IdBanca, NOperazione, Data, DescrPN, EB) VALUES (1, '1', '20260311', 'Incasso fattura 7', 200);
INSERT INTO PNota (IdBanca, NOperazione, Data, DescrPN, UB) VALUES (1, '2', '20260320', 'Affitto marzo', 300);
INSERT INTO Tab_Lavorazione (IdCliente, DescrLavora, DataInizio) VALUES (1, 'Manutenzione caldaia', '20250401');
INSERT INTO Tab_Lavorazione_Eseguita (idLavorazione, DataScadenza) VALUES (1, '20260401');", c))
        {
            c.Open();
            cmd.ExecuteNonQuery();
        }
    }

    // Runs a screen; a message box it shows is closed and its text, or an error it does not handle, kept in messaggio.
    void Schermo(Action azione)
    {
        // A Windows Forms timer ticks on the thread running the action, even inside a modal
        // dialog's message loop, so every 200 ms it can find and close any modal form the screen
        // opened.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // ToList copies the modal forms first, because closing one changes
            // Application.OpenForms while it is being enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // Mono's message box form keeps its text in a private msgbox_text field; any other
                // modal form is recorded by its title. If several forms close in one tick, only
                // the last text stays.
                messaggio = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string ?? f.Text;
                f.Close();
            }
        };
        // ThreadException receives exceptions thrown in UI event handlers, so a failure inside the
        // screen ends up in messaggio instead of stopping the run.
        ThreadExceptionEventHandler errore = (s, e) => messaggio = e.Exception.ToString();
        Application.ThreadException += errore;
        timer.Start();
        // The finally disposes the timer and detaches the handler even if the action throws, so
        // neither outlives this screen.
        try { azione(); } finally { timer.Dispose(); Application.ThreadException -= errore; }
    }

    /// <summary>
    /// Windows-1252 maps each byte to one character, so the whole PDF reads as text and plain
    /// strings in it, such as %PDF- or a customer name, can be searched.
    /// </summary>
    static string Pdf(string path) => File.ReadAllText(path, Encoding.GetEncoding(1252));

    /// <summary>
    /// Each row gives the report type, the filter text and extra data passed to frmreport, and a
    /// string the PDF must contain. 1020 is the seeded instalment's 1220 less 200 paid, and
    /// 10/04/2026 is its due date in it-IT format.
    /// </summary>
    [Theory]
    [InlineData(frmreport.TypeReport.rptListaClienti, " AND IdCliente=1", "", "Rossi Impianti")]
    [InlineData(frmreport.TypeReport.rptContoCliente, "WHERE IdTab_Cliente=1", "Rossi Impianti", "ragione: Rossi Impianti")]
    [InlineData(frmreport.TypeReport.rptArticolo, "WHERE IdArticolo=1", "", "Caldaia murale")]
    [InlineData(frmreport.TypeReport.rptScadenze, " AND IdTab_Cliente=1", "", "1020")]
    [InlineData(frmreport.TypeReport.rptScadenzeRate, " AND IdTab_Cliente=1", "", "10/04/2026")]
    [InlineData(frmreport.TypeReport.rptScadenzeClientiGroup, " AND IdTab_Cliente=1", "", "Rossi Impianti")]
    [InlineData(frmreport.TypeReport.rptArtMovimenti, "1", "", "Rossi Impianti")]
    [InlineData(frmreport.TypeReport.RiepilogoDoc, " AND IdTab_Cliente=1", "", "Fattura")]
    [InlineData(frmreport.TypeReport.pnota, "WHERE IDPN > 0 ", "", "Incasso fattura 7")]
    public void Report_shows_its_rows_and_exports_them_as_pdf(frmreport.TypeReport tipo, string filtro, string altriDati, string atteso)
    {
        // A new file name per row, so no row ever reads another row's output.
        string pdf = Path.Combine(Path.GetTempPath(), "rpt-" + Guid.NewGuid().ToString("N") + ".pdf");
        Schermo(() =>
        {
            using (var frm = new frmreport(filtro, tipo, altriDati))
            {
                frm.Show();
                // The form's first control is the Crystal viewer, and its ReportSource is the
                // loaded ReportDocument, exported here to the temporary file as PDF.
                var report = (ReportDocument)((CrystalReportViewer)frm.Controls[0]).ReportSource;
                report.ExportToDisk(ExportFormatType.PortableDocFormat, pdf);
            }
        });
        // Null means no message box appeared and no UI exception was raised while the report
        // loaded.
        Assert.Null(messaggio);
        Assert.StartsWith("%PDF-", Pdf(pdf));
        Assert.Contains(atteso, Pdf(pdf));
    }

    /// <summary>
    /// Both the supplier invoice inserted here and invoice 7 fall in March 2026. The new row stays
    /// in the shared database afterwards.
    /// </summary>
    [Fact]
    public void Riepilogo_shows_the_documents_of_every_ticked_group_also_up_to_a_picked_end_date()
    {
        // A supplier invoice (group A) beside the fixture's invoice (group V).
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand("INSERT INTO Tab_testa (Nfattura, DataFattura, TipoDoc, Anno, ImpRata, TotImponibile, TotIVA, ConvertInFatt) VALUES (31, '20260315', 'A', 2026, 610, 500, 110, 0)", c))
        {
            c.Open();
            cmd.ExecuteNonQuery();
        }
        // Collects TipiFatture and Nfattura for each row of each report, with a | after each
        // report.
        string righe = "";
        Schermo(() =>
        {
            using (var frm = new frmRiepilogo())
            {
                // The first button2 click uses only the year. The second repeats it after the end
                // date is set to 31 March, so two report forms are still open when frmRiepilogo is
                // disposed.
                frm.Show();
                ((TextBox)frm.Controls.Find("txtAnno", true)[0]).Text = "2026";
                ((CheckBox)frm.Controls.Find("ckeFatture", true)[0]).Checked = true;
                ((CheckBox)frm.Controls.Find("ckeFattAcq", true)[0]).Checked = true;
                ((Button)frm.Controls.Find("button2", true)[0]).PerformClick();
                ((DateTimePicker)frm.Controls.Find("dataAl", true)[0]).Value = new DateTime(2026, 3, 31);
                ((Button)frm.Controls.Find("button2", true)[0]).PerformClick();
            }
            // The opened reports outlive frmRiepilogo. ToList copies them first, because disposing
            // each one changes OpenForms.
            foreach (var report in Application.OpenForms.OfType<frmreport>().ToList())
                using (report)
                {
                    // Each report's first control holds a single DataGridView bound to
                    // DataRowViews, whose columns are read by name.
                    foreach (DataGridViewRow riga in report.Controls[0].Controls.OfType<DataGridView>().Single().Rows)
                        righe += ((DataRowView)riga.DataBoundItem)["TipiFatture"] + " " + ((DataRowView)riga.DataBoundItem)["Nfattura"] + ";";
                    righe += "|";
                }
        });
        Assert.Null(messaggio);
        // Both runs list invoice 7 (10 March) and supplier invoice 31 (15 March): once for the
        // year alone, and once with the 31 March end date.
        Assert.Equal("Fattura 7;Fattura fornitore 31;|Fattura 7;Fattura fornitore 31;|", righe);
    }

    [Theory]
    [InlineData(false, "(Attestato)")]
    [InlineData(true, "(Attestato PA)")]
    public void Attestato_uses_the_PA_layout_for_a_public_administration_customer(bool pa, string titolo)
    {
        // Sets the PA flag of the seeded customer before the report reads it. The flag keeps
        // whatever value the last row left.
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand("UPDATE Tab_Clienti SET PA = @pa WHERE IdCliente = 1", c))
        {
            cmd.Parameters.AddWithValue("@pa", pa);
            c.Open();
            cmd.ExecuteNonQuery();
        }
        string pdf = Path.Combine(Path.GetTempPath(), "rpt-" + Guid.NewGuid().ToString("N") + ".pdf");
        Schermo(() =>
        {
            // As frmLavorazioni opens it for the clicked execution.
            using (var frm = new frmreport(" WHERE idLavoriEseguiti=1", frmreport.TypeReport.Attestato, "", false))
            {
                frm.Show();
                ((ReportDocument)((CrystalReportViewer)frm.Controls[0]).ReportSource).ExportToDisk(ExportFormatType.PortableDocFormat, pdf);
            }
        });
        Assert.Null(messaggio);
        Assert.Contains("Manutenzione caldaia", Pdf(pdf));
        // The title text in the PDF tells which layout was used.
        Assert.Contains(titolo, Pdf(pdf));
    }

    [Fact]
    public void Document_for_mail_is_exported_to_PDFEsportati()
    {
        // With its last argument true, frmreport writes the PDF itself into PDFEsportati beside
        // the test binaries; for filter 1 the expected file is Documento_1.pdf.
        string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFEsportati", "Documento_1.pdf");
        Schermo(() => { using (var frm = new frmreport("1", frmreport.TypeReport.rptDocumento, "", true)) frm.Show(); });
        Assert.Null(messaggio);
        Assert.Contains("Caldaia murale", Pdf(pdf));
    }

    [Fact]
    public void Job_deadlines_for_mail_are_exported_in_landscape()
    {
        string pdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFEsportati", "Lavorazione.pdf");
        Schermo(() => { using (var frm = new frmreport(" AND idCliente=1 order by DataScadenza", frmreport.TypeReport.rptScadeLav, "", true)) frm.Show(); });
        Assert.Null(messaggio);
        // A MediaBox 842 wide and 595 high is wider than it is tall, so the page is landscape.
        Assert.Contains("/MediaBox [0 0 842 595]", Pdf(pdf));
        Assert.Contains("Manutenzione caldaia", Pdf(pdf));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(40, 0)]
    public void PrimaNota_saves_a_new_movement_only_while_the_licence_is_recent(int giorniLicenza, int salvati)
    {
        // The licence date is written through RegSettings as 1 or 40 days ago, formatted in the
        // current it-IT culture.
        new RegSettings().SetDataLicenza = DateTime.Now.AddDays(-giorniLicenza).ToString();
        string descrizione = "Versamento " + giorniLicenza;
        Schermo(() =>
        {
            using (var frm = new frmPnota())
            {
                frm.Show();
                // Griglia.Digita gets the grid, -1 and pairs of column name and value; the bank is
                // given by its name, not its id.
                Griglia.Digita((DataGridView)frm.Controls.Find("dataGridView1", true)[0], -1, "DescrPN", descrizione, "IdBanca", "Banca Etica", "EB", "500");
                ((Button)frm.Controls.Find("button1", true)[0]).PerformClick();
            }
        });
        Assert.Null(messaggio);
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand("SELECT COUNT(*) FROM PNota WHERE DescrPN = @d", c))
        {
            cmd.Parameters.AddWithValue("@d", descrizione);
            c.Open();
            // One row is saved with a recent licence and none with an old one. Each row's
            // descrizione is unique, so rows saved by other tests are not counted.
            Assert.Equal(salvati, (int)cmd.ExecuteScalar());
        }
    }

    [Fact]
    public void PrimaNota_search_shows_the_movements_filtered_by_a_picked_bank_and_their_totals()
    {
        string righe = "", totali = null, banca = null;
        Schermo(() =>
        {
            using (var frm = new frmPnota())
            {
                frm.Show();
                ((TextBox)frm.Controls.Find("txtAnno", true)[0]).Text = "2026";
                ((TextBox)frm.Controls.Find("txtDescr", true)[0]).Text = "Incasso";
                var banche = (ComboBox)frm.Controls.Find("cboBanche", true)[0];
                // Index 0 is the first bank in the combo, and the seed has only one, Banca Etica.
                banche.SelectedIndex = 0;
                banca = banche.Text;
                ((Button)frm.Controls.Find("button3", true)[0]).PerformClick();
                // The grid's new-row placeholder has no bound item, so it is skipped.
                foreach (DataGridViewRow riga in ((DataGridView)frm.Controls.Find("dataGridView1", true)[0]).Rows)
                    if (!riga.IsNewRow) righe += ((DataRowView)riga.DataBoundItem)["DescrPN"] + ";";
                totali = frm.Controls.Find("txtTotEB", true)[0].Text + " " + frm.Controls.Find("txtTotUB", true)[0].Text;
            }
        });
        Assert.Null(messaggio);
        Assert.Equal("Banca Etica", banca);
        Assert.Equal("Incasso fattura 7;", righe);
        // Only 'Incasso fattura 7' matches the description filter, so the EB total is its 200 and
        // the UB total is 0, since the 300 of 'Affitto marzo' is filtered out. Both totals are in
        // it-IT currency format.
        Assert.Equal(200m.ToString("C2") + " " + 0m.ToString("C2"), totali);
    }

    [Fact]
    public void PrimaNota_keeps_movements_typed_in_the_new_row_and_shows_their_bank_by_name()
    {
        // The licence is dated now, so saving is allowed.
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        string banca = null;
        Schermo(() =>
        {
            using (var frm = new frmPnota())
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dataGridView1", true)[0];
                // 98,40 uses the it-IT decimal comma. This movement has no bank.
                Griglia.Digita(grid, -1, "DescrPN", "Versamento contanti", "EC", "98,40");
                ((Button)frm.Controls.Find("button1", true)[0]).PerformClick();
                ((Button)frm.Controls.Find("button3", true)[0]).PerformClick();
                // After saving and searching again, a second movement with a bank is typed into
                // the new row of the refreshed grid.
                Griglia.Digita(grid, -1, "DescrPN", "Bonifico fornitore", "IdBanca", "Banca Etica", "UB", "50");
                ((Button)frm.Controls.Find("button1", true)[0]).PerformClick();
            }
            using (var frm = new frmPnota())
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dataGridView1", true)[0];
                // Cell 4 holds the description and cell 1 the bank. FormattedValue shows the
                // bank's name rather than the stored id 1.
                banca = grid.Rows.Cast<DataGridViewRow>().Single(r => "Bonifico fornitore".Equals(r.Cells[4].Value)).Cells[1].FormattedValue.ToString();
            }
        });
        Assert.Null(messaggio);
        Assert.Equal("Banca Etica", banca);
        // Joins each saved movement as description|EC|UB|IdBanca, with '-' for null, then # and
        // the number of rows with no description. The expected 0 there shows that no empty new row
        // was saved.
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand(@"SELECT STUFF((SELECT ';' + DescrPN + '|' + ISNULL(CAST(EC AS varchar(20)), '-') + '|' + ISNULL(CAST(UB AS varchar(20)), '-') + '|' + ISNULL(CAST(IdBanca AS varchar(10)), '-')
FROM PNota WHERE NOperazione IS NOT NULL AND DescrPN IN ('Versamento contanti', 'Bonifico fornitore') ORDER BY IDPN FOR XML PATH('')), 1, 1, '') + '#' + CAST((SELECT COUNT(*) FROM PNota WHERE DescrPN IS NULL) AS varchar(10))", c))
        {
            c.Open();
            Assert.Equal("Versamento contanti|98.40|-|-;Bonifico fornitore|-|50.00|1#0", cmd.ExecuteScalar());
        }
    }
}
