/*
 * Checks that CalendarioOnline posts the agenda over HTTPS to the configured calendar URL and then
 * reports the push as confirmed. The test plays the receiving server itself. It uses an
 * HttpListener on a free loopback port whose certificate files openssl has written where Mono's
 * listener expects them. The listener answers the one request by echoing the installation id and
 * revision it was sent. The test then checks the request path, the bearer header and the posted
 * data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using BeautySalon.Payment;
using BeautySalon.Services;
using Xunit;

[Collection("Salone")]
public class CalendarioTests
{
    readonly Salone salone;
    public CalendarioTests(SqlServerFixture server) { salone = new Salone(server); }

    // An HTTPS receiver on loopback with the mail stand-in's certificate (stubs/Mail/setup.sh: localhost/127.0.0.1,
    // trusted by Mono), which Mono's HttpListener takes from <port>.cer/.pvk in ~/.config/.mono/httplistener.
    static readonly string cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");

    /// <summary>
    /// The listener looks up its certificate by port number, so the port is chosen first and both
    /// files are written before Start.
    /// </summary>
    static HttpListener Ricevitore(out int porta)
    {
        // Binding to port 0 lets the system pick a free loopback port, which is read and released
        // for the listener.
        var libero = new TcpListener(IPAddress.Loopback, 0); libero.Start(); porta = ((IPEndPoint)libero.LocalEndpoint).Port; libero.Stop();
        Directory.CreateDirectory(cartella);
        Process.Start("openssl", $"x509 -in /etc/ssl/mailstub/localhost.crt -outform DER -out {cartella}/{porta}.cer").WaitForExit();
        // The key is written as PVK with -pvk-none, so no password is needed to load it.
        Process.Start("openssl", $"rsa -in /etc/ssl/mailstub/localhost.key -outform PVK -pvk-none -out {cartella}/{porta}.pvk").WaitForExit();
        var ricevitore = new HttpListener();
        ricevitore.Prefixes.Add($"https://127.0.0.1:{porta}/");
        ricevitore.Start();
        return ricevitore;
    }

    [Fact]
    public async Task Push_posts_the_agenda_to_the_configured_url_and_is_confirmed_by_the_echoed_acknowledgement()
    {
        // The VAT number is stored with its IT prefix. The assertion on idAzienda below expects
        // only the digits.
        salone.Valore("UPDATE dbo.Azienda SET PIva=@p0 WHERE ID=1", "IT01234567890");
        int id = await salone.Prenota(salone.Anna, salone.Domani.AddHours(10));
        var json = new JavaScriptSerializer();
        var ricevitore = Ricevitore(out int porta);
        // GetContext blocks until a request arrives, so the receiver runs on its own task while
        // the calendar is started.
        var ricevuto = Task.Run(() =>
        {
            var contesto = ricevitore.GetContext();
            var richiesta = json.Deserialize<Dictionary<string, object>>(new StreamReader(contesto.Request.InputStream).ReadToEnd());
            // The acknowledgement copies the installationId and revision from the request.
            // Matching values are what let the status turn to confirmed.
            var risposta = Encoding.UTF8.GetBytes(json.Serialize(new { installationId = richiesta["installationId"], revision = richiesta["revision"] }));
            contesto.Response.ContentType = "application/json";
            contesto.Response.OutputStream.Write(risposta, 0, risposta.Length);
            contesto.Response.Close();
            return Tuple.Create(contesto.Request.Url.AbsolutePath, contesto.Request.Headers["Authorization"], (Dictionary<string, object>)richiesta["data"]);
        });
        // The token given here comes back in the Authorization header as "Bearer chiave-di-prova".
        ImpostazioniProgramma.Salva(true, false, "", 10, "Nessuno", "", calendarioAttivo: true, calendarioUrl: $"https://127.0.0.1:{porta}/api.ashx", calendarioToken: "chiave-di-prova");

        using (var calendario = new CalendarioOnline(salone.Repository, new SqlConnectionStringBuilder(salone.Connessione).DataSource + "|" + new SqlConnectionStringBuilder(salone.Connessione).InitialCatalog))
        {
            calendario.Avvia();
            // The status is polled every 100 ms for at most 300 rounds, about 30 seconds. The
            // calendar is disposed when the block ends.
            for (int i = 0; i < 300 && !CalendarioOnline.Stato.StartsWith("Ultimo invio confermato"); i++) await Task.Delay(100);
        }
        ricevitore.Stop();
        // The certificate files named after the port are removed so they do not stay in the user's
        // Mono folder.
        foreach (string file in Directory.GetFiles(cartella, porta + ".*")) File.Delete(file);

        Assert.StartsWith("Ultimo invio confermato", CalendarioOnline.Stato);
        var (percorso, autorizzazione, dati) = ricevuto.Result;
        Assert.Equal("/api.ashx", percorso);
        Assert.Equal("Bearer chiave-di-prova", autorizzazione);
        Assert.Equal("01234567890", dati["idAzienda"]);
        var seduta = (Dictionary<string, object>)((ArrayList)dati["sedute"])[0];
        // The start time is posted as local time in "yyyy-MM-ddTHH:mm:ss" form, with no offset.
        Assert.Equal(new object[] { id, salone.Anna, salone.Domani.AddHours(10).ToString("yyyy-MM-ddTHH:mm:ss") }, new[] { seduta["id"], seduta["op"], seduta["ini"] });
    }
}
