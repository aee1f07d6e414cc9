/*
 * Runs the main form against a local HTTP server that serves an RT status page, then checks what
 * ends up in Tab_Lavorazione. A background thread answers every request with the same page: whole
 * for the path /ok, and with its closing tag cut for any other path. Two rows point at those two
 * URLs. Form1 runs in a separate AppDomain after ApplicaConnessione points it at the fresh
 * archive, and a timer ends its message loop. The /ok row must then hold the parsed fields, while
 * the truncated row keeps its earlier Stato.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SyviVel;
using Xunit;

public class StatoRtTests : IClassFixture<SqlServerFixture>
{
    readonly SqlServerFixture server;
    public StatoRtTests(SqlServerFixture server) { this.server = server; }

    // An RT device's status page in the layout RtPageParser reads: list items by position, then the POS links.
    static string Pagina()
    {
        // There are 26 filler items so that each field lands at the index the parser reads by
        // position; only the indices set below carry data.
        var li = Enumerable.Range(0, 26).Select(i => "voce " + i).ToArray();
        li[1] = "Stato: In servizio";
        li[13] = "Data ultima verificazione: 05/03/2021";
        li[15] = "Partita IVA laboratorio: 01234567890";
        li[18] = "Data ultima trasmissione: 12/01/2024";
        li[20] = "Data aggiornamento firmware: 2023-11-30";
        li[21] = "<strong>Firmware RT:</strong> 7.1.2";
        li[25] = "<strong>Firmware PR:</strong> AB 3.0";
        return "<html><body><div id=\"contenuto\"><ul class=\"file-info\">" + string.Concat(li.Select(t => "<li>" + t + "</li>"))
            + "<li>Elenco collegamenti attivi (1)</li><li>CF Acquirer - Terminal ID del POS</li><li>ABC123 - 00012345</li>"
            + "<li>Elenco matricole Qrcode visualizzati</li></ul></div></body></html>";
    }

    static void ScegliAziendaEApriStatoRt()
    {
        GestioneConnessioneAziende.ApplicaConnessione((string)AppDomain.CurrentDomain.GetData("cs"));
        var form = new Form1();
        // The timer polls every 200 ms and gives up after 60 s, so a form that never offers
        // "Riprova" still closes and Application.Run returns.
        var attesa = new System.Windows.Forms.Timer { Interval = 200 }; var fine = DateTime.Now.AddSeconds(60);
        // With a skipped page the form stays open offering "Riprova": the run is over.
        attesa.Tick += delegate { if (form.Controls.OfType<Button>().Any(b => b.Text == "Riprova" && b.Visible) || DateTime.Now > fine) form.Close(); };
        attesa.Start();
        Application.Run(form);
        attesa.Dispose();
    }

    [Fact]
    public void Form1_stores_the_state_read_from_the_page_and_skips_a_truncated_one()
    {
        string cs = Archivio.Nuovo(server);
        // Binding to port 0 lets the system choose a free port, which is read and then released so
        // HttpListener can take it.
        var listener = new TcpListener(IPAddress.Loopback, 0); listener.Start();
        int porta = ((IPEndPoint)listener.LocalEndpoint).Port; listener.Stop();
        string url = "http://127.0.0.1:" + porta + "/";
        using (var http = new HttpListener())
        {
            http.Prefixes.Add(url); http.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var c = http.GetContext();
                        string html = Pagina();
                        // Only /ok gets the full page; /troncata loses "</html>", which is the
                        // case the form is expected to skip.
                        byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/ok" ? html : html.Replace("</html>", ""));
                        c.Response.ContentType = "text/html; charset=utf-8";
                        c.Response.OutputStream.Write(body, 0, body.Length); c.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            // The second row starts with Stato 'Vecchio', so an unchanged value shows that the
            // truncated page wrote nothing.
            Archivio.Esegui(cs, "INSERT INTO Tab_Lavorazione (URLQRCODE) VALUES (@p0); INSERT INTO Tab_Lavorazione (URLQRCODE, Stato) VALUES (@p1, 'Vecchio')", url + "ok", url + "troncata");
            string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            var programma = Archivio.Riavvio(config, "cs", cs);
            programma.DoCallBack(ScegliAziendaEApriStatoRt);
            AppDomain.Unload(programma);
            File.Delete(config);
        }

        var rt = Archivio.Riga(cs, "SELECT * FROM Tab_Lavorazione WHERE URLQRCODE LIKE '%/ok'");
        // Dates are expected at 12:00 of the day shown, with 05/03/2021 read day first as 5 March.
        // The strong tags must be stripped from the firmware values, and PosCollega must take the
        // line after the "CF Acquirer" header.
        Assert.Equal(new object[] { "In servizio", new DateTime(2021, 3, 5, 12, 0, 0), "01234567890", new DateTime(2024, 1, 12, 12, 0, 0), new DateTime(2023, 11, 30, 12, 0, 0), "7.1.2", "AB 3.0", "ABC123 - 00012345" },
            new[] { "Stato", "DataUltimaVisita", "PivaLab", "DataUltimaTrasm", "DataUpdateFW", "FW", "FWProduttore", "PosCollega" }.Select(c => rt[c]));
        Assert.Equal("Vecchio", Archivio.Esegui(cs, "SELECT Stato FROM Tab_Lavorazione WHERE URLQRCODE LIKE '%/troncata'"));
    }
}
