using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using Xunit;

[CollectionDefinition("RistoranteDb")]
public class RistoranteDbCollection : ICollectionFixture<RistoranteDb> { }

// One stand-in database brought to the suite's schema by 002's script runner, with a restaurant
// configured as the Configurazioni window saves it: VAT 10% on PLU 2, one department, one room with one table,
// one article, one restaurant user.
public sealed class RistoranteDb : IDisposable
{
    readonly SqlServerFixture server = new SqlServerFixture();
    public string Connessione => server.ConnectionString;
    public int IdUtente, IdSala, IdTavolo, IdArticolo, IdMarca;
    public string NomeMarca = "Cucina", NomeArticolo = "Carbonara";

    public RistoranteDb()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
        foreach (string script in Directory.GetFiles(Path.Combine(dir.FullName, "007_SyviVel", "Sql"), "*.sql").OrderBy(f => f))
            Updater.ScriptRunner.ExecuteSqlScript(Connessione, script);
        Avvia();
        var archivio = new RistoranteRepository();
        Esegui("INSERT INTO dbo.Utenti (Nome, Cognome, Username, Password, Ruolo, Ristorante) VALUES ('Anna', 'Rossi', 'anna', 'segreta', 'Cameriere', 1)");
        IdUtente = Convert.ToInt32(Valore("SELECT idUtente FROM dbo.Utenti WHERE Username='anna'"));
        if (!archivio.LeggiIva().Any(i => i.Codice == "10"))
            archivio.SalvaIva(new Iva { Codice = "10", Aliquota = 10, Descrizione = "Iva 10%", Plu = 2, Natura = 0 });
        archivio.SalvaMarca(new Marca { Descrizione = NomeMarca, ConcorreTempoAsporto = true });
        IdMarca = archivio.LeggiMarche().Single(m => m.Descrizione == NomeMarca).IdMarca;
        archivio.SalvaSala(new Sala { Descrizione = "Sala Test" });
        IdSala = archivio.LeggiSale().Single(s => s.Descrizione == "Sala Test").IdSala;
        archivio.SalvaTavolo(new Tavolo { Descrizione = "T1", Posti = 4, IdSala = IdSala });
        IdTavolo = archivio.LeggiTavoli(IdSala, DateTime.Today).Single().IdTavolo;
        archivio.SalvaCategoria(new CategoriaArticolo { Descrizione = "Primi" });
        var articolo = new Articolo { Descrizione = NomeArticolo, Iva = "10", PrezzoNetto = 10m, PrezzoLordo = 11m, Costo = 3m, IdMarca = IdMarca, IdCategoria = archivio.LeggiCategorie().Single(c => c.Descrizione == "Primi").IdCategoria };
        archivio.SalvaArticolo(articolo);
        IdArticolo = articolo.IdArticolo;
    }

    /// <summary>
    /// The start as App and MainWindow make it when SyviVel starts the program: settings, then
    /// connection and licence from SyviVel's config (the licence date written there by the test
    /// itself), then the licence check.
    /// </summary>
    public void Avvia()
    {
        Ambiente.Prepara();
        GestioneRistorante.ImpostazioniProgramma.Carica();
        Database.ImpostaConnessioneDaConfigurazione(Ambiente.ConfigurazioneSyviVel(Sicurezza.Encrypt(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")), Connessione));
        StatoLicenza.Verifica();
        Assert.True(StatoLicenza.Valida);
    }

    public void Esegui(string sql, params object[] valori)
    {
        using (var cn = new SqlConnection(Connessione)) using (var cmd = new SqlCommand(sql, cn))
        {
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            cn.Open(); cmd.ExecuteNonQuery();
        }
    }

    public object Valore(string sql, int id = 0)
    {
        using (var cn = new SqlConnection(Connessione)) using (var cmd = new SqlCommand(sql, cn))
        { cmd.Parameters.AddWithValue("@Id", id); cn.Open(); return cmd.ExecuteScalar(); }
    }

    /// <summary>
    /// A table comanda as ComandaWindow saves it on "Invia": the order at the first save, then
    /// its rows priced as ComandaWindow.CreaRiga prices them.
    /// </summary>
    public int SalvaComanda(float quantita)
    {
        var archivio = new RistoranteRepository();
        Articolo articolo = archivio.LeggiArticolo(IdArticolo);
        decimal netto = decimal.Round(articolo.PrezzoNetto * (decimal)quantita, 2, MidpointRounding.AwayFromZero);
        decimal lordo = decimal.Round(articolo.PrezzoNetto * (1 + (decimal)articolo.Aliquota / 100), 2, MidpointRounding.AwayFromZero);
        decimal totale = decimal.Round(lordo * (decimal)quantita, 2, MidpointRounding.AwayFromZero);
        var riga = new DettaglioComanda
        {
            IdArticolo = articolo.IdArticolo, Descrizione = articolo.Descrizione, Quantita = quantita, PrezzoUnitario = articolo.PrezzoNetto,
            Totale = totale, ImportoIva = totale - netto, Costo = articolo.Costo, Iva = articolo.Iva, Codice = articolo.Codice,
            Aliquota = articolo.Aliquota, Priorita = 1, Nuova = true
        };
        int idOrdine = archivio.CreaOrdine(IdTavolo, 2, IdUtente, "Rossi");
        archivio.SalvaModificheRighe(idOrdine, new[] { riga }, true);
        return idOrdine;
    }

    public void Dispose() { server.Dispose(); }
}
