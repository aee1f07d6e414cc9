/*
 * Runs the tray's private send cycle once per test, in a separate application domain whose config
 * points at the test database and the tax portal fixture. It then checks what the portal recorded,
 * the receipt row, the printed copy and the downloaded PDF. The constructor loads the schema once
 * per database, resets settings, moves into an empty working folder and fills the company record
 * with encrypted portal credentials. Scontrino inserts a pending receipt, Ciclo runs the cycle and
 * Riga reads back the send columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using LormeVan;
using LormeVan.Classi;
using Newtonsoft.Json.Linq;
using Updater;
using Xunit;

// LormeVan's tray cycle (TrayApplicationContext.EseguiCiclo, as the timer runs it) against the SQL Server
// and tax agency portal stand-ins, with the browser login in headless chromium.
public class CicloTrayTests : IClassFixture<SqlServerFixture>, IClassFixture<AdePortalFixture>
{
    const string Piva = "01234567890";
    readonly AdePortalFixture ade;
    readonly string cs;
    /// <summary>
    /// Shared by every instance so the SQL scripts run only once per connection string. The lock
    /// covers constructors that run at the same time.
    /// </summary>
    static readonly HashSet<string> Schema = new HashSet<string>();

    public CicloTrayTests(SqlServerFixture db, AdePortalFixture ade)
    {
        this.ade = ade;
        cs = db.ConnectionString;
        lock (Schema)
            if (Schema.Add(cs))
            {
                var dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "Enterprise.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                // Scripts run in file-name order.
                foreach (var f in Directory.GetFiles(Path.Combine(dir, "007_SyviVel", "Sql"), "*.sql").OrderBy(f => f)) ScriptRunner.ExecuteSqlScript(cs, f);
            }
        // The object is discarded; only what its property setters do counts.
        new RegSettings { EnableDC = true, CaricaDC_DaWEB = true, ConfermaPRT = false, ForzaChromeLocaleFactoryDC = false };
        // The cookie file is relative to the working folder: each test starts without one.
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lormevan-" + Guid.NewGuid().ToString("N"))).FullName;
        // Clearing InsertDaPalm on existing receipts leaves this test's Scontrino as the only
        // pending receipt for the cycle.
        Esegui(@"UPDATE Azienda SET Ragione = 'Pizzeria Sole srl', Indirizzo = 'Via Roma', NCivico = '1', CAP = '00100', Localita = 'Roma', PR = 'RM',
CodFiscale = @cf, PIva = @piva, PinAgenzia = @pin, PwdAgenzia = @pwd, SocietaADE = 1, EnableDC = 1 WHERE ID = 1;
UPDATE Tab_Testa SET InsertDaPalm = 0;",
            ("@cf", ade.Cf), ("@piva", Piva), ("@pin", SicurezzaPaasword.Encrypt(ade.Pin)), ("@pwd", SicurezzaPaasword.Encrypt(ade.Password)));
    }

    void Esegui(string sql, params (string, object)[] parametri)
    {
        using (var conn = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, conn))
        {
            conn.Open();
            foreach (var p in parametri) cmd.Parameters.AddWithValue(p.Item1, p.Item2);
            cmd.ExecuteNonQuery();
        }
    }

    // A pending receipt as 003/008 write it: one line of 10,00 + 22% VAT, paid ImpRata.
    int Scontrino(decimal impRata)
    {
        using (var conn = new SqlConnection(cs))
        using (var cmd = new SqlCommand(@"INSERT INTO Tab_Testa (TipoDoc, NFattura, DataFattura, IdTab_TipoPagamento, ImpRata, TotImponibile, TotIva, InsertDaPalm)
VALUES ('R', 7, GETDATE(), 1, @imp, 10, 2.2, 1);
DECLARE @id int = SCOPE_IDENTITY();
INSERT INTO Tab_Dettagli (IdTab_Fattura, Descrizione, Quantita, Unitario, UnitarioIva, Sconto, ImportoIVA, Iva, Importo)
VALUES (@id, 'Pizza margherita', 1, 10, 12.2, 0, 2.2, '22', 10);
SELECT @id;", conn))
        {
            conn.Open();
            // 10,00 net plus 2,20 VAT is 12,20, so 12,20 matches the line and any other amount
            // disagrees with it.
            cmd.Parameters.AddWithValue("@imp", impRata);
            return Convert.ToInt32(cmd.ExecuteScalar());
        }
    }

    object[] Riga(int id)
    {
        using (var conn = new SqlConnection(cs))
        using (var cmd = new SqlCommand("SELECT StatoSdi, idtrx, ProgDC, nomeFileDC, DescrEsitoSdi FROM Tab_Testa WHERE IdFattura = @id", conn))
        {
            conn.Open();
            cmd.Parameters.AddWithValue("@id", id);
            // Returns the five columns in SELECT order, with DBNull where a column is empty.
            using (var rd = cmd.ExecuteReader()) { rd.Read(); var v = new object[5]; rd.GetValues(v); return v; }
        }
    }

    // One cycle in an application domain of its own, whose config file is LormeVan.exe.config pointing at the stand-ins.
    void Ciclo()
    {
        // The config is written in the test's own working folder, so each test's cycle reads its
        // own config.
        string config = Path.GetFullPath("LormeVan.exe.config");
        File.WriteAllText(config, $@"<configuration><connectionStrings><add name=""SyviVel.Properties.Settings.ConnectionString"" connectionString=""{cs}"" /></connectionStrings>
<appSettings><add key=""AdeIvaServiziUrl"" value=""{ade.Url}"" /><add key=""AdePortaleUrl"" value=""{ade.Url}"" /></appSettings></configuration>");
        // A new domain lets the cycle read a different config file. Unloading it in finally drops
        // the domain even when the cycle throws.
        var dominio = AppDomain.CreateDomain("LormeVan", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        try { dominio.DoCallBack(EseguiCiclo); }
        finally { AppDomain.Unload(dominio); }
    }

    /// <summary>
    /// Static so that DoCallBack can run it inside the other domain. The culture is set there so
    /// amounts format as 12,20 in the copy.
    /// </summary>
    static void EseguiCiclo()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        // EseguiCiclo is private, so it is found by reflection and invoked with true on a new
        // context.
        typeof(TrayApplicationContext).GetMethod("EseguiCiclo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new TrayApplicationContext(), new object[] { true });
    }

    [Fact]
    public void CicloInviaLoScontrinoEMarcaInviato()
    {
        // Enables the printed copy and sends it to the printer named PDF.
        new RegSettings { ConfermaPRT = true, PRTPREDEFINITADC = "PDF" };
        DateTime inizio = DateTime.Now.AddSeconds(-1);
        int id = Scontrino(12.2m);
        Ciclo();
        // The portal fixture's state lists the documents it received; the last one is this
        // receipt.
        var doc = (JObject)JObject.Parse(ade.Stato())["documenti"].Last;
        // The printer stand-in (stubs/Printers) turns the 40-column copy into a PDF in $HOME/PDF.
        string cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"), copia = null;
        // Polls up to 60 times, every 500 ms, for a PDF newer than inizio that carries the
        // portal's progressive number.
        for (int i = 0; i < 60 && (copia = Directory.GetFiles(cartella, "*.pdf").Where(f => File.GetLastWriteTime(f) >= inizio).Select(TestoPdf)
                 .FirstOrDefault(t => t.Contains((string)doc["progressivo"]))) == null; i++)
            Thread.Sleep(500);
        Assert.NotNull(copia);
        Assert.Contains("DOCUMENTO COMMERCIALE", copia);
        Assert.Contains("PIZZA MARGHERITA   22 12,20", copia);
        Assert.Contains("Totale Complessivo: € 12,20", copia);
        // A sent receipt stores the portal's idtrx and progressive, a DC_ file name built from
        // idtrx, and the success message.
        Assert.Equal(new object[] { "INVIATO", (string)doc["idtrx"], (string)doc["progressivo"], "DC_" + doc["idtrx"] + ".pdf", "Documento inviato correttamente." }, Riga(id));
        Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadPDF", "DC_" + doc["idtrx"] + ".pdf")));
        Assert.Equal("Pizza margherita", (string)doc["documento"]["documentoCommerciale"]["elementiContabili"][0]["descrizioneProdotto"]);
    }

    static string TestoPdf(string file)
    {
        // -layout keeps the column alignment the line asserts rely on, and UTF-8 keeps the euro
        // sign readable.
        var pdftotext = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-enc UTF-8 -layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 });
        string testo = pdftotext.StandardOutput.ReadToEnd();
        pdftotext.WaitForExit();
        return testo;
    }

    [Fact]
    public void DocumentoRifiutatoTornaDaInviareConLErroreDelPortale()
    {
        // 15,00 is paid against a 12,20 line total, so the portal rejects it.
        int id = Scontrino(15m);
        Ciclo();
        var riga = Riga(id);
        // A rejected receipt goes back to DA_INVIARE with no idtrx and keeps the portal's DC007
        // message.
        Assert.Equal("DA_INVIARE", riga[0]);
        Assert.Equal(DBNull.Value, riga[1]);
        Assert.StartsWith("DC007 Totale degli elementi (12.2", (string)riga[4]);
    }

    [Fact]
    public void SessioneScadutaRifaIlLoginUnaVoltaComeSocieta()
    {
        // An expired session cookie in the working folder makes the cycle log in again.
        File.WriteAllText("cookie_ade.json", "[{\"Name\":\"JSESSIONID\",\"Value\":\"scaduto\",\"Domain\":\"127.0.0.1\",\"Path\":\"/\"}]");
        // Records the login count before the cycle; it has to rise by exactly one.
        int login = (int)JObject.Parse(ade.Stato())["login"];
        int id = Scontrino(12.2m);
        Ciclo();
        var stato = JObject.Parse(ade.Stato());
        Assert.Equal(login + 1, (int)stato["login"]);
        Assert.Equal("INVIATO", Riga(id)[0]);
        // Azienda.SocietaADE is set: the session acts for the company, not for the person.
        Assert.Equal("incaricato|" + Piva, stato["sessioni"].Last["Tipo"] + "|" + stato["sessioni"].Last["Piva"]);
    }
}
