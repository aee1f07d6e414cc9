/*
 * Runs the department ticket job, the mail queue sender and the menu publisher against the shared
 * restaurant database, a class-wide mail fixture and a local HTTP listener. The constructor redoes
 * the licence start and points the company's SMTP settings at the mail fixture. That way each job
 * finds a connection, a valid licence and a reachable server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using GestioneRistorante;
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using Xunit;

// The outgoing jobs MainWindow's timers and the articles window run: the department run prints the ticket
// on the printer stand-in and queues its mail, the queue sender delivers the mail to the mail stand-in; the
// online menu goes to a loopback receiver.
[Collection("RistoranteDb")]
public class InviiTests : IClassFixture<MailFixture>
{
    readonly MailFixture posta;
    readonly RistoranteDb banco;

    public InviiTests(RistoranteDb banco, MailFixture posta)
    {
        this.posta = posta;
        this.banco = banco;
        // Other tests can change the static connection and licence, so Avvia restores both before
        // each test.
        banco.Avvia();
        banco.Esegui("UPDATE dbo.Azienda SET Ragione='Trattoria', PIva='IT 01234567890', Mail='cassa@trattoria.test', SMTP=@p0, Pwd='x', PortaSMTP=@p1, MailSSL=1 WHERE ID=1",
            posta.Host, posta.SmtpPort);
    }

    [Fact]
    public void ComandaDelRepartoViaEmail()
    {
        var archivio = new RistoranteRepository();
        archivio.SalvaStampanteComanda(new StampanteComanda { NomeStampante = "Monitor", IdMarca = banco.IdMarca, NomeMarca = banco.NomeMarca, Email = "cucina@trattoria.test", InviaEmail = true });
        int idOrdine = banco.SalvaComanda(2);

        // The department run only queues the mail. The email queue's InviaPendenti has to follow
        // to deliver it.
        Assert.Empty(InvioComandeReparti.InviaPendenti(archivio));
        InvioEmailComanda.InviaPendenti();

        // Once the order is handled, it leaves the list of orders that still have rows to print.
        Assert.DoesNotContain(idOrdine, archivio.LeggiOrdiniConRigheDaStampare());
        // The mail fixture is shared across the class, so the newest message is the one taken.
        string mail = posta.Received().Last();
        Assert.Contains("cucina@trattoria.test", mail);
        Assert.Contains("COMANDA - " + banco.NomeMarca, mail);
    }

    [Fact]
    public void ComandaStampataSullaStampanteDelReparto()
    {
        var archivio = new RistoranteRepository();
        archivio.SalvaStampanteComanda(new StampanteComanda { NomeStampante = "PDF", IdMarca = banco.IdMarca, NomeMarca = banco.NomeMarca, InviaStampa = true });
        int idOrdine = banco.SalvaComanda(1);
        // Going one second back keeps a PDF written in the same second from being filtered out by
        // its timestamp.
        DateTime inizio = DateTime.Now.AddSeconds(-1);

        Assert.Empty(InvioComandeReparti.InviaPendenti(archivio));

        // The printer stand-in (stubs/Printers) turns the job into a PDF in $HOME/PDF.
        string intestazione = "n. " + archivio.LeggiNumeroOrdine(idOrdine) + " - ";
        string cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // Polls up to 60 times, every 500 ms (about 30 s), until a PDF newer than inizio holds the
        // brand name in capitals and this order's number.
        for (int i = 0; i < 60 && !Directory.GetFiles(cartella, "*.pdf").Where(f => File.GetLastWriteTime(f) >= inizio).Select(TestoPdf)
                 .Any(t => t.Contains("---- " + banco.NomeMarca.ToUpperInvariant()) && t.Contains(intestazione)); i++)
            System.Threading.Thread.Sleep(500);
        Assert.Contains(Directory.GetFiles(cartella, "*.pdf").Where(f => File.GetLastWriteTime(f) >= inizio).Select(TestoPdf), t => t.Contains(intestazione));
        Assert.DoesNotContain(idOrdine, archivio.LeggiOrdiniConRigheDaStampare());
    }

    static string TestoPdf(string file)
    {
        var pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        string testo = pdftotext.StandardOutput.ReadToEnd();
        // Reading all output before WaitForExit keeps a full pipe from blocking the child process.
        pdftotext.WaitForExit();
        return testo;
    }

    [Fact]
    public void MenuPubblicatoConLaChiave()
    {
        var ricevitore = new HttpListener();
        // The publisher has to post to this fixed address for the test to pass. The listener
        // answers a single request.
        ricevitore.Prefixes.Add("http://127.0.0.1:18093/");
        ricevitore.Start();
        var richiesta = Task.Run(() =>
        {
            var contesto = ricevitore.GetContext();
            string corpo = new StreamReader(contesto.Request.InputStream, Encoding.UTF8).ReadToEnd();
            byte[] ok = Encoding.UTF8.GetBytes("{\"ok\":true}");
            contesto.Response.OutputStream.Write(ok, 0, ok.Length); contesto.Response.Close();
            return contesto.Request.Headers["X-Menu-Key"] + "|" + corpo;
        });

        PubblicatoreMenuOnline.Pubblica();

        // Result blocks until the listener task has answered its one request.
        string ricevuto = richiesta.Result;
        ricevitore.Stop();
        Assert.StartsWith(ImpostazioniProgramma.ChiaveMenuOnline + "|", ricevuto);
        // The VAT number was stored as 'IT 01234567890' and has to be published as the bare
        // digits.
        Assert.Contains("\"partitaIva\":\"01234567890\"", ricevuto);
        Assert.Contains(banco.NomeArticolo, ricevuto);
    }
}
