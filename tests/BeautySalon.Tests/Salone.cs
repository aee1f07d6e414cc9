/*
 * Gives the BeautySalon tests a seeded database and a repository over it. SaloneCollection makes
 * every class of the "Salone" collection share one SqlServerFixture, while each Salone creates its
 * own catalog on that server. After running the schema scripts, the constructor seeds the
 * operators, articles, client and weekly hours. The tests then use Repository, raw SQL through
 * Inserisci and Valore, and Prenota for the standard booking. The static Radice is set up before
 * the first Salone, so the per-user data folder is already redirected by then.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BeautySalon.Data;
using BeautySalon.Models;
using Xunit;

[CollectionDefinition("Salone")]
public class SaloneCollection : ICollectionFixture<SqlServerFixture> { }

// A fresh stand-in database per test, brought to the schema by 002's script runner (SyviVel's tables, then
// 008's scripts), with two operators working 08:00-20:00 every day, Piega (30'), Taglio (45') and Shampoo (product)
// at 22% and one client: as the agenda's own windows save them.
public sealed class Salone
{
    /// <summary>
    /// Being static, this runs once, before any Salone is built, so the data folder variable is
    /// already set for the code under test.
    /// </summary>
    public static readonly string Radice = TrovaRadice();
    public readonly string Connessione;
    public readonly BeautyRepository Repository;
    public int Anna, Bea, Cliente;
    /// <summary>
    /// Midnight of tomorrow; tests add hours to it for their bookings.
    /// </summary>
    public DateTime Domani = DateTime.Today.AddDays(1);

    static string TrovaRadice()
    {
        // The program's per-user files (settings, calendar queue) go to a folder of the test run.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "beauty-" + Guid.NewGuid().ToString("N")));
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
        return dir.FullName;
    }

    public Salone(SqlServerFixture server)
    {
        // The thread takes the it-IT culture before the scripts run and the repository is built.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        Connessione = server.NewDatabase("Beauty");
        // All of 007's scripts run before 008's, and within each folder in file-name order.
        foreach (var parte in new[] { "007_SyviVel", "008_BeautySalon" })
            foreach (string script in Directory.GetFiles(Path.Combine(Radice, parte, "Sql"), "*.sql").OrderBy(f => f))
                Updater.ScriptRunner.ExecuteSqlScript(Connessione, script);
        Anna = Inserisci("INSERT INTO dbo.Utenti (Username, Nome, Cognome) VALUES (@p0, @p1, @p2)", "anna", "Anna", "Rossi");
        Bea = Inserisci("INSERT INTO dbo.Utenti (Username, Nome, Cognome) VALUES (@p0, @p1, @p2)", "bea", "Bea", "Verdi");
        // @p0 fills both the code and the description. Shampoo gets a NULL duration where the
        // treatments get minutes.
        foreach (var a in new object[][] { new object[] { "Piega", 20m, 30m }, new object[] { "Taglio", 30m, 45m }, new object[] { "Shampoo", 9m, DBNull.Value } })
            Inserisci("INSERT INTO dbo.Tab_Articoli (Cod, DescrArt, ArtIva, ListA, Durata, PrezzoForn) VALUES (@p0, @p0, '22', @p1, @p2, 2)", a);
        // ClientiSql comes from the test project's app config, and Anna is the audit user for
        // every change.
        Repository = new BeautyRepository(new Settings { ConnectionString = Connessione, ClientiSql = ConfigurationManager.AppSettings["ClientiSql"], IdUtenteAudit = Anna });
        Cliente = Repository.SalvaCliente(new ClienteScheda { Ragione = "Rossi Maria", ClienteAttivo = true, Mail = "maria@example.it" });
        // Each save of the hours passes the version just read for that operator. The calls block
        // because the constructor cannot await.
        foreach (int operatore in new[] { Anna, Bea })
            Repository.SalvaOrariAsync(operatore, Enumerable.Range(1, 7).Select(g => new OrarioSettimanale { IdUtente = operatore, Giorno = g, Inizio = TimeSpan.FromHours(8), Fine = TimeSpan.FromHours(20) }).ToList(),
                Repository.OrariAsync(operatore).Result.Versione).Wait();
    }

    /// <summary>
    /// Appends a SCOPE_IDENTITY select to the statement, so the identity of the row just inserted
    /// comes back as an int.
    /// </summary>
    public int Inserisci(string sql, params object[] valori) => Convert.ToInt32(Valore(sql + "; SELECT CAST(SCOPE_IDENTITY() AS int)", valori));

    public object Valore(string sql, params object[] valori)
    {
        using (var c = new SqlConnection(Connessione))
        using (var cmd = new SqlCommand(sql, c))
        {
            // Values bind by position: the first is @p0, the second @p1, and so on.
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            c.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>A session of the treatments, saved as the session window saves it.</summary>
    public async Task<int> Prenota(int operatore, DateTime inizio)
    {
        var seduta = new BeautySeduta { IdCliente = Cliente, IdUtente = operatore, DataOraInizio = inizio };
        foreach (var a in (await Repository.ArticoliAsync()).Where(a => a.IsTrattamento))
            seduta.Dettagli.Add(new BeautySedutaDettaglio { IdArticolo = a.Id, Descrizione = a.Descrizione, Prezzo = a.Prezzo, Durata = a.Durata, AliquotaIva = a.AliquotaIva });
        // Returns the new session's id. With the seeded articles that is Piega plus Taglio, 75' in
        // all.
        return await Repository.SalvaAsync(seduta);
    }
}
