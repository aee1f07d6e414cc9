using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GestioneRistorante;
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using Xunit;

// The outgoing jobs MainWindow's timers and the articles window run: the department run queues the
// ticket mail, the queue sender delivers it to the mail stand-in; the online menu goes to a loopback receiver.
[Collection("RistoranteDb")]
public class InviiTests : IClassFixture<MailFixture>
{
    readonly MailFixture posta;
    readonly RistoranteDb banco;

    public InviiTests(RistoranteDb banco, MailFixture posta)
    {
        this.posta = posta;
        this.banco = banco;
        banco.Avvia();
        banco.Esegui("DELETE FROM dbo.Azienda; INSERT INTO dbo.Azienda (Ragione, PIva, Mail, SMTP, Pwd, PortaSMTP, MailSSL) VALUES ('Trattoria', 'IT 01234567890', 'cassa@trattoria.test', '"
            + posta.Host + "', 'x', " + posta.SmtpPort + ", 1)");
    }

    [Fact]
    public void ComandaDelRepartoViaEmail()
    {
        var archivio = new RistoranteRepository();
        archivio.SalvaStampanteComanda(new StampanteComanda { NomeStampante = "Monitor", IdMarca = banco.IdMarca, NomeMarca = banco.NomeMarca, Email = "cucina@trattoria.test", InviaEmail = true });
        int idOrdine = banco.SalvaComanda(2);

        Assert.Empty(InvioComandeReparti.InviaPendenti(archivio));
        InvioEmailComanda.InviaPendenti();

        Assert.DoesNotContain(idOrdine, archivio.LeggiOrdiniConRigheDaStampare());
        string mail = posta.Received().Last();
        Assert.Contains("cucina@trattoria.test", mail);
        Assert.Contains("COMANDA - " + banco.NomeMarca, mail);
    }

    [Fact]
    public void MenuPubblicatoConLaChiave()
    {
        var ascolto = new TcpListener(IPAddress.Loopback, 0); ascolto.Start();
        int porta = ((IPEndPoint)ascolto.LocalEndpoint).Port; ascolto.Stop();
        var ricevitore = new HttpListener(); ricevitore.Prefixes.Add("http://127.0.0.1:" + porta + "/"); ricevitore.Start();
        var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
        config.AppSettings.Settings.Remove("UrlPubblicazioneMenu");
        config.AppSettings.Settings.Add("UrlPubblicazioneMenu", "http://127.0.0.1:" + porta + "/menudigitale/pubblica-menu.php");
        config.Save();
        System.Configuration.ConfigurationManager.RefreshSection("appSettings");
        var richiesta = Task.Run(() =>
        {
            var contesto = ricevitore.GetContext();
            string corpo = new StreamReader(contesto.Request.InputStream, Encoding.UTF8).ReadToEnd();
            byte[] ok = Encoding.UTF8.GetBytes("{\"ok\":true}");
            contesto.Response.OutputStream.Write(ok, 0, ok.Length); contesto.Response.Close();
            return contesto.Request.Headers["X-Menu-Key"] + "|" + corpo;
        });

        PubblicatoreMenuOnline.Pubblica();

        string ricevuto = richiesta.Result;
        ricevitore.Stop();
        Assert.StartsWith(ImpostazioniProgramma.ChiaveMenuOnline + "|", ricevuto);
        Assert.Contains("\"partitaIva\":\"01234567890\"", ricevuto);
        Assert.Contains(banco.NomeArticolo, ricevuto);
    }
}
