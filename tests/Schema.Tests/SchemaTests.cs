/*
 * Checks the schema that SchemaDb builds by running the application's update scripts. It covers
 * the version table, seeded reference rows, the BeautySalon repository's timeline and cash-desk
 * registration, and stored procedures for discounts, document inclusion and final prices. All
 * tests share one database through the class fixture, so each one creates its own rows and reads
 * them back by the identities Id returns. Repository builds a BeautyRepository on that database,
 * and Seduta inserts a customer, a session and one treatment line.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using BeautySalon.Data;
using Xunit;

public class SchemaTests : IClassFixture<SchemaDb>
{
    readonly SchemaDb db;
    public SchemaTests(SchemaDb db) { this.db = db; }

    [Fact]
    public void Every_script_applies_once_on_an_empty_database()
    {
        // successo is looked for in the text of the updater's final message box.
        Assert.Contains("successo", db.Messaggio);
        // DBVersion must hold exactly one row per script, and in Id order the rows must match the
        // sorted file names.
        Assert.Equal(string.Join(",", db.Scripts), db.Scalar("SELECT STUFF((SELECT ',' + ScriptName FROM DBVersion ORDER BY Id FOR XML PATH('')), 1, 1, '')"));
        // The Identificativo values of Documenti, joined in ID order, must give exactly this
        // string.
        Assert.Equal("RFPBDOAZ", db.Scalar("SELECT (SELECT Identificativo + '' FROM Documenti ORDER BY ID FOR XML PATH(''))"));
        // All five payment types with ids 1 to 5 must exist.
        Assert.Equal(5, (int)db.Scalar("SELECT COUNT(*) FROM Tab_TipoPag WHERE IDTipoPag BETWEEN 1 AND 5"));
    }

    /// <summary>
    /// ClientiSql aliases IdCliente and Ragione as Id and Nome.
    /// </summary>
    BeautyRepository Repository() => new BeautyRepository(new Settings { ConnectionString = db.ConnectionString, ClientiSql = "SELECT IdCliente AS Id, Ragione AS Nome FROM dbo.Tab_Clienti" });

    int Seduta(int operatore, int articolo, DateTime inizio, DateTime? fine, decimal durata)
    {
        // The inner Id call runs first, so every session gets a new customer, passed as @p0.
        // operatore, inizio and fine follow as @p1 to @p3, and a null end is sent as DBNull.
        int id = db.Id("INSERT INTO dbo.Beauty_Sedute (IdCliente, IdUtente, DataOraInizio, DataOraFine, Stato, Totale, TotaleIvato) VALUES (@p0, @p1, @p2, @p3, 'Prenotato', 20, 24.40)",
            db.Id("INSERT INTO dbo.Tab_Clienti (Ragione) VALUES ('Rossi Anna')"), operatore, inizio, fine);
        db.Scalar("INSERT INTO dbo.Beauty_SeduteDettagli (IdSeduta, IdArticolo, Quantita, Prezzo, Durata, Ordine, AliquotaIva, Sconto, Importo) VALUES (@p0, @p1, 1, 20, @p2, 0, 22, 0, 24.40)", id, articolo, durata);
        return id;
    }

    [Fact]
    public async Task Timeline_returns_the_sessions_overlapping_the_period()
    {
        int op = db.Id("INSERT INTO dbo.Utenti (Username, Nome) VALUES ('giulia', 'Giulia')");
        int piega = db.Id("INSERT INTO dbo.Tab_Articoli (DescrArt, ArtIva, ListA, Durata) VALUES ('Piega', '22', 20, 30)");
        DateTime giorno = new DateTime(2030, 1, 10);
        int prima = Seduta(op, piega, giorno.AddHours(-1), giorno.AddHours(1), 30);
        int dentro = Seduta(op, piega, giorno.AddHours(10), giorno.AddHours(11), 30);
        int senzaFine = Seduta(op, piega, giorno.AddHours(12), null, 0);
        Seduta(op, piega, giorno.AddDays(1), giorno.AddDays(1).AddHours(1), 30);

        // The period is the whole of 10 January 2030.
        var sedute = (await Repository().PeriodoAsync(giorno, giorno.AddDays(1))).Sedute;

        // The session from 23:00 the day before to 01:00 overlaps the start and is included, as is
        // the open session starting at 12:00. The one starting exactly at the period's end, on 11
        // January, is left out. The three come back in this order.
        Assert.Equal(new[] { prima, dentro, senzaFine }, sedute.Select(s => s.IdSeduta).ToArray());
        Assert.Equal("Piega", sedute[1].Trattamenti);
        Assert.Equal("", sedute[2].Trattamenti);
        // The session without an end comes back with Fine equal to Inizio and with empty treatment
        // text.
        Assert.Equal(sedute[2].Inizio, sedute[2].Fine);
    }

    [Fact]
    public async Task Bill_discount_goes_on_the_highest_rate_and_passes_the_cash_desk_read_back()
    {
        // Adds the 10% rate only if its code is missing, since the shared database may already
        // hold it.
        db.Scalar("IF NOT EXISTS (SELECT 1 FROM dbo.Tab_Iva WHERE CodiceIva = '10') INSERT INTO dbo.Tab_Iva (CodiceIva, Aliquota, DescrIva, PLU, Natura) VALUES ('10', 10, 'Aliquota 10%', 2, 1)");
        int op = db.Id("INSERT INTO dbo.Utenti (Username) VALUES ('marta')");
        int piega = db.Id("INSERT INTO dbo.Tab_Articoli (DescrArt, ArtIva, ListA, Durata) VALUES ('Piega', '22', 20, 30)");
        int shampoo = db.Id("INSERT INTO dbo.Tab_Articoli (DescrArt, ArtIva, ListA) VALUES ('Shampoo', '10', 9)");
        int seduta = Seduta(op, piega, new DateTime(2030, 1, 20, 9, 0, 0), new DateTime(2030, 1, 20, 9, 30, 0), 30);
        db.Scalar("INSERT INTO dbo.Beauty_SeduteDettagli (IdSeduta, IdArticolo, Quantita, Prezzo, Durata, Ordine, AliquotaIva, Sconto, Importo) VALUES (@p0, @p1, 1, 9, 0, 1, 10, 0, 9.90)", seduta, shampoo);
        var repository = Repository();

        // The bill is Piega 24.40 at 22% plus Shampoo 9.90 at 10%, 34.30 in all. The 5.00 discount
        // goes on the 22% group, so its line is net -4.10 and VAT -0.90 (5 / 1.22 ≈ 4.10). That
        // gives ImpRata 29.30, TotImponibile 20 + 9 - 4.10 = 24.90 and TotIVA 4.40 + 0.90 - 0.90 =
        // 4.40.
        var documento = await repository.RegistraCassaAsync(await repository.ContoSedutaAsync(seduta), 'P', null, null, 5m, false);

        using (var c = new SqlConnection(db.ConnectionString))
        using (var cmd = new SqlCommand("SELECT RTRIM(d.Iva), d.Importo, d.ImportoIva, t.ImpRata, t.TotImponibile, t.TotIVA FROM dbo.Tab_Dettagli d JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura WHERE d.IdTab_Fattura = @Id AND d.Descrizione = 'Sconto conto'", c))
        {
            cmd.Parameters.AddWithValue("@Id", documento.Id);
            c.Open();
            using (var r = cmd.ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(new object[] { "22", -4.10m, -0.90m, 29.30m, 24.90m, 4.40m }, Enumerable.Range(0, 6).Select(i => r.GetValue(i)).ToArray());
            }
        }
    }

    [Fact]
    public void Discount_larger_than_every_VAT_group_is_refused()
    {
        // A document whose only line is at 22%, gross 12.20.
        int doc = db.Id("INSERT INTO dbo.Tab_testa (Nfattura, TipoDoc, ImpRata) VALUES (1, 'R', 12.20)");
        db.Scalar("INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, Descrizione, Quantita, Unitario, Importo, ImportoIva, Iva) VALUES (@p0, 'Caffè', 1, 10, 10, 2.20, '22')", doc);

        // The discount asked for equals the whole 12.20 of the only VAT group, and the procedure
        // refuses it with an error.
        var ex = Assert.Throws<SqlException>(() => db.Scalar("EXEC dbo.ApplicaScontoDocumentoAliquotaMassima @p0, @p1, @p2", doc, 12.20m, "Sconto conto"));

        Assert.Contains("aliquota", ex.Message);
        // No discount line was added: the document still has its single line.
        Assert.Equal(1, (int)db.Scalar("SELECT COUNT(*) FROM dbo.Tab_Dettagli WHERE IdTab_Fattura = @p0", doc));
    }

    [Fact]
    public void INSERTINDOC_copies_the_lines_of_the_included_documents_and_closes_them()
    {
        int ddt1 = db.Id("INSERT INTO dbo.Tab_testa (Nfattura, TipoDoc, DataFattura) VALUES (7, 'D', '20300105')");
        int ddt2 = db.Id("INSERT INTO dbo.Tab_testa (Nfattura, TipoDoc, DataFattura) VALUES (8, 'D', '20300106')");
        int fattura = db.Id("INSERT INTO dbo.Tab_testa (Nfattura, TipoDoc, DataFattura) VALUES (3, 'F', '20300110')");
        // DDT 7 has two lines and DDT 8 has one, 10 + 10 + 6 = 26 in all.
        db.Scalar("INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, Descrizione, Quantita, Unitario, Importo, Iva) VALUES (@p0, 'Viti', 10, 1, 10, '22'), (@p0, 'Dadi', 5, 2, 10, '22'), (@p1, 'Rondelle', 2, 3, 6, '22')", ddt1, ddt2);

        // As 007 frmIncludiDoc calls it (MagazzinoDocOriginale off).
        using (var c = new SqlConnection(db.ConnectionString))
        using (var cmd = new SqlCommand("INSERTINDOC", c) { CommandType = CommandType.StoredProcedure })
        {
            // The ids are passed as a comma-separated string with DDT 8 first, yet the result
            // lists DDT 7 first.
            cmd.Parameters.Add("@IdDocumentiString", SqlDbType.NVarChar).Value = ddt2 + "," + ddt1;
            cmd.Parameters.Add("@IDfatturaDestinazione", SqlDbType.Int).Value = fattura;
            cmd.Parameters.Add("@Descr", SqlDbType.NVarChar).Value = "-->Fattura n° 3 del 10/01/2030";
            cmd.Parameters.Add("@ConvertDoc", SqlDbType.Bit).Value = false;
            c.Open();
            cmd.ExecuteScalar();
        }

        // Each included document contributes a reference line with its number and date, followed
        // by its own lines.
        Assert.Equal("Rif. DDT n° 7 del 05/01/2030|Viti|Dadi|Rif. DDT n° 8 del 06/01/2030|Rondelle",
            db.Scalar("SELECT STUFF((SELECT '|' + Descrizione FROM dbo.Tab_Dettagli WHERE IdTab_Fattura = @p0 ORDER BY IdDettaglioFattura FOR XML PATH(''), TYPE).value('.', 'nvarchar(max)'), 1, 1, '')", fattura));
        Assert.Equal(26m, db.Scalar("SELECT SUM(Importo) FROM dbo.Tab_Dettagli WHERE IdTab_Fattura = @p0", fattura));
        // Both DDTs point to the invoice through IdInseritoIn, carry the @Descr text as Note, and
        // are marked Evasa, NonImportabile and ConvertInFatt.
        Assert.Equal(2, (int)db.Scalar("SELECT COUNT(*) FROM dbo.Tab_testa WHERE IdInseritoIn = @p0 AND Evasa = 1 AND NonImportabile = 1 AND ConvertInFatt = 1 AND Note = '-->Fattura n° 3 del 10/01/2030'", fattura));
    }

    [Fact]
    public void Final_price_takes_the_customers_price_list_and_discount()
    {
        int articolo = db.Id("INSERT INTO dbo.Tab_Articoli (DescrArt, ArtIva, ListA, ListB) VALUES ('Trapano', '22', 60, 50)");
        int cliente = db.Id("INSERT INTO dbo.Tab_Clienti (Ragione, ListinoAbituale, Sconto) VALUES ('Ferramenta Bianchi', 1, 10)");

        // 45 is ListB's 50 less the customer's 10%, and 54.90 is that plus 22% VAT. With customer
        // 0 the price is ListA's 60, or 73.20 with VAT.
        Assert.Equal(new[] { 45m, 54.90m }, PrezzoFinale(cliente, articolo));
        Assert.Equal(new[] { 60m, 73.20m }, PrezzoFinale(0, articolo));
    }

    // As 007 Utility.GetPrezzoFinale calls it and reads it.
    decimal[] PrezzoFinale(int idCliente, int idArticolo)
    {
        // Reads only the first row, with column 0 as the price and column 1 as the price with VAT.
        using (var c = new SqlConnection(db.ConnectionString))
        using (var cmd = new SqlCommand("sp_CalcolaPrezzoFinale", c) { CommandType = CommandType.StoredProcedure })
        {
            cmd.Parameters.AddWithValue("@IdCliente", idCliente);
            cmd.Parameters.AddWithValue("@IdArticolo", idArticolo);
            c.Open();
            using (var reader = cmd.ExecuteReader())
            {
                Assert.True(reader.Read());
                return new[] { reader.GetDecimal(0), reader.GetDecimal(1) };
            }
        }
    }
}
