/*
 * Drives the checkout for a booked session. The session's bill is recorded as a receipt or a
 * quote. The receipt is printed through the register driver the settings select, and the database
 * rows, the register log, the session state and the statistics are checked. The constructor saves
 * settings that pick "XON/XOFF" with a temporary folder, so the register writes FileXONXOFF.log
 * there for the test to read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BeautySalon.Payment;
using BeautySalon.Services;
using Xunit;

[Collection("Salone")]
public class CassaTests
{
    readonly Salone salone;
    /// <summary>
    /// A new folder for each test instance, so the log holds only the lines of that one test.
    /// </summary>
    readonly string cartellaXonXoff = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xonxoff-" + Guid.NewGuid().ToString("N"))).FullName;

    public CassaTests(SqlServerFixture server)
    {
        salone = new Salone(server);
        ImpostazioniProgramma.Salva(true, true, "", 10, "XON/XOFF", cartellaXonXoff);
    }

    /// <summary>
    /// The two cases differ only in the change amount. It appears in cents before "H1T": 13.40
    /// gives 1340, and none gives 0.
    /// </summary>
    [Theory]
    [InlineData(0, "0H1T")]
    [InlineData(13.4, "1340H1T")]
    public async Task Receipt_with_a_bill_discount_is_recorded_sent_to_the_register_and_closes_the_session(decimal resto, string ultimaRiga)
    {
        var repository = salone.Repository;
        int id = await salone.Prenota(salone.Anna, salone.Domani.AddHours(10));
        var conto = await repository.ContoSedutaAsync(id);
        // The bill lines are Piega at 24.40 and Taglio at 36.60, which total 61.
        Assert.Equal(61m, conto.Righe.Sum(r => r.Totale));

        // The bill is recorded as receipt 'R' with payment 1 and a bill discount of 1, which
        // leaves 60.
        var documento = await repository.RegistraCassaAsync(conto, 'R', 1, null, 1m, false);
        // What DocumentoWindow.Richiesta sends to the register for this bill (cash, discount on PLU 3), with no change
        // or with the change of 73,40 received.
        var richiesta = new RichiestaRegistratoreCassa { Pagamento = 1, Resto = resto, ScontoLordo = 1m, PluSconto = 3 };
        foreach (var riga in conto.Righe)
            richiesta.Righe.Add(new RigaRegistratoreCassa { Descrizione = riga.Descrizione, Quantita = riga.Quantita, PrezzoUnitarioIvato = riga.PrezzoOriginaleIvato, ScontoRigaLordo = PrezziRules.TotaleRiga(riga.Quantita, riga.PrezzoOriginaleIvato, 0) - riga.Totale, Plu = conto.Plu[riga.Iva] });
        RegistratoreCassaFactory.Crea().EmettiDocumentoCommerciale(richiesta);

        Assert.Equal(1, documento.Numero);
        // ImpRata holds the 61 less the 1 discount, and the detail rows' amounts plus VAT add up
        // to the same 60.
        Assert.Equal(60m, Convert.ToDecimal(salone.Valore("SELECT ImpRata FROM dbo.Tab_testa WHERE IdFattura=@p0 AND TipoDoc='R' AND InsertDaPalm=1", documento.Id)));
        Assert.Equal(60m, Convert.ToDecimal(salone.Valore("SELECT SUM(Importo+ImportoIva) FROM dbo.Tab_Dettagli WHERE IdTab_Fattura=@p0", documento.Id)));
        // Amounts appear in cents: 24.40 as 2440, 36.60 as 3660 and the 1.00 discount as 100 on
        // PLU 3. The expected line ends follow the platform's newline.
        Assert.Equal("\"Piega\"1.00*2440H1R\r\n\"Taglio\"1.00*3660H1R\r\n\"Sconto\"100H3M\r\n".Replace("\r\n", Environment.NewLine) + ultimaRiga,
            File.ReadAllText(Path.Combine(cartellaXonXoff, "FileXONXOFF.log")));
        Assert.Equal("Completato", (await repository.LeggiAsync(id)).Stato);
        // Once the receipt has closed the session, asking for its bill again is refused.
        await Assert.ThrowsAsync<InvalidOperationException>(() => repository.ContoSedutaAsync(id));
    }

    [Fact]
    public async Task Quote_is_numbered_apart_and_left_out_of_the_statistics()
    {
        var repository = salone.Repository;
        // The receipt uses payment 2. The quote below uses 'P', no payment and a note.
        var ricevuta = await repository.RegistraCassaAsync(await repository.ContoSedutaAsync(await salone.Prenota(salone.Anna, salone.Domani.AddHours(9))), 'R', 2, null, 0m, false);
        var preventivo = await repository.RegistraCassaAsync(await repository.ContoSedutaAsync(await salone.Prenota(salone.Bea, salone.Domani.AddHours(9))), 'P', null, "Da confermare", 0m, false);

        // Receipts and quotes are numbered apart, so each is number 1.
        Assert.Equal(new[] { 1, 1 }, new[] { ricevuta.Numero, preventivo.Numero });
        Assert.Equal("P", salone.Valore("SELECT TipoDoc FROM dbo.Tab_testa WHERE IdFattura=@p0 AND Note='Da confermare' AND IdTab_TipoPagamento IS NULL", preventivo.Id));

        // Documents are counted on today's date, even though both sessions are booked for
        // tomorrow.
        var statistiche = await repository.StatisticheAsync(DateTime.Today, DateTime.Today);
        // Only the receipt counts: one document taking 61, all of it electronic with payment 2.
        // The quote is left out.
        Assert.Equal(1, statistiche.Riepilogo.NumeroDocumenti);
        Assert.Equal(61m, statistiche.Riepilogo.Incasso);
        Assert.Equal(61m, statistiche.Riepilogo.IncassoElettronico);
        Assert.Equal(new[] { "Piega", "Taglio" }, statistiche.Articoli.Select(a => a.Descrizione).OrderBy(d => d));
    }
}
