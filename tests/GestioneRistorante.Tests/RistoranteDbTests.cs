/*
 * Exercises the restaurant repository on the collection-wide database: login, saving an order,
 * billing with a discount, bookings, daily statistics, QR pairing and evening closure. The
 * database persists across tests, so checks either read rows the test itself created or compare
 * totals before and after. Each test calls Avvia first to restore the static connection and
 * licence, and SalvaComanda supplies a fresh order for each scenario.
 */
using System;
using System.IO;
using System.Linq;
using GestioneRistorante;
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using Xunit;

// The program's jobs over the SQL Server stand-in, each run begun behind the licence check.
[Collection("RistoranteDb")]
public class RistoranteDbTests
{
    readonly RistoranteDb db;
    readonly RistoranteRepository archivio = new RistoranteRepository();

    public RistoranteDbTests(RistoranteDb db)
    {
        this.db = db;
        db.Avvia();
    }

    [Fact]
    public void LoginUtenteRistorante()
    {
        // A wrong password yields null rather than throwing.
        Assert.Equal(db.IdUtente, archivio.AutenticaUtente("anna", "segreta").IdUtente);
        Assert.Null(archivio.AutenticaUtente("anna", "sbagliata"));
        Assert.Equal("Anna Rossi", archivio.LeggiUtenteRistorante(db.IdUtente).NomeCompleto);
    }

    [Fact]
    public void ComandaSalvataOccupaIlTavoloEPreparaLeRigheDelReparto()
    {
        int idOrdine = db.SalvaComanda(2);

        // The fixture's room holds exactly one table, so Single picks it.
        Tavolo tavolo = archivio.LeggiTavoli(db.IdSala, DateTime.Today).Single();
        Assert.True(tavolo.Occupato);
        Assert.Contains(idOrdine, archivio.LeggiOrdiniConRigheDaStampare());
        // One article in the order gives one row to print, tagged with that article's department.
        RigaStampaComanda riga = archivio.LeggiRigheDaStampare(idOrdine).Single();
        Assert.Equal(db.IdMarca, riga.IdMarca);
        Assert.Equal(2f, riga.Quantita);
    }

    [Fact]
    public void ContoConScontoDiventaDocumentoEFileDelRegistratore()
    {
        int idOrdine = db.SalvaComanda(2);
        var righe = archivio.LeggiRigheContoParziale(idOrdine);
        // Selects every row not yet on a document, with all of its remaining quantity.
        foreach (var r in righe) { r.QuantitaDaDocumentare = r.QuantitaResidua; r.Selezionata = !r.Documentata; }

        // The article costs 10,00 net; with 10% VAT that is 11,00 gross. Two of them make 22,00,
        // and the 2,00 discount leaves the 20,00 that ImpRata holds.
        int numero = archivio.ConvertiRigheInDocumento(idOrdine, righe, 'R', 1, null, null, db.IdUtente, 2m, db.IdUtente);

        // MAX picks the newest document if the same number and type appear more than once.
        int idFattura = Convert.ToInt32(db.Valore("SELECT MAX(IdFattura) FROM dbo.Tab_testa WHERE Nfattura=@Id AND TipoDoc='R'", numero));
        Assert.Equal(20m, Convert.ToDecimal(db.Valore("SELECT ImpRata FROM dbo.Tab_testa WHERE IdFattura=@Id", idFattura)));
        Assert.True(archivio.LeggiRigheContoParziale(idOrdine).All(r => r.Documentata));
        string cartella = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xon-" + Guid.NewGuid().ToString("N"))).FullName;
        string file = File.ReadAllText(GeneratoreFileXonXoffDocumento.Genera(db.Connessione, idFattura, cartella));
        // In the register file, 11,00 becomes 1100 and the 2,00 discount becomes 200, both in
        // cents.
        Assert.Equal("\"" + db.NomeArticolo + "\"2.00*1100H2R" + Environment.NewLine + "\"Sconto conto\"200H2M" + Environment.NewLine + "0H1T", file);
    }

    [Fact]
    public void PrenotazioneSegnaIlTavoloFinoAllAnnullamento()
    {
        DateTime sera = DateTime.Today.AddHours(20);
        archivio.CreaPrenotazione(new Prenotazione { IdTav = db.IdTavolo, DataOraInizio = sera, DataOraFine = sera.AddHours(2), NumeroPersone = 4, Nominativo = "Bianchi" });
        // The 21:00-23:00 request overlaps the 20:00-22:00 booking on the same table, so it is
        // refused.
        Assert.Throws<InvalidOperationException>(() => archivio.CreaPrenotazione(new Prenotazione { IdTav = db.IdTavolo, DataOraInizio = sera.AddHours(1), DataOraFine = sera.AddHours(3), NumeroPersone = 2, Nominativo = "Verdi" }));

        Tavolo tavolo = archivio.LeggiTavoli(db.IdSala, DateTime.Today).Single();
        Assert.True(tavolo.Prenotato);
        Assert.Equal(4, tavolo.PersonePrenotate);
        // The table's IdPrenotazione points at its active booking, here the one for Bianchi.
        archivio.AnnullaPrenotazione(tavolo.IdPrenotazione.Value);
        Assert.False(archivio.LeggiTavoli(db.IdSala, DateTime.Today).Single().Prenotato);

        // The cancelled booking no longer holds the table: the same time is booked again, then moved onto it.
        archivio.CreaPrenotazione(new Prenotazione { IdTav = db.IdTavolo, DataOraInizio = sera.AddHours(1), DataOraFine = sera.AddHours(3), NumeroPersone = 2, Nominativo = "Verdi" });
        int verdi = archivio.LeggiTavoli(db.IdSala, DateTime.Today).Single().IdPrenotazione.Value;
        archivio.AggiornaPrenotazione(new Prenotazione { IdPrenotazione = verdi, IdTav = db.IdTavolo, DataOraInizio = sera, DataOraFine = sera.AddHours(2), NumeroPersone = 2, Nominativo = "Verdi" });
        // Only the booking for Verdi is listed for today, now starting at 20:00; the cancelled one
        // is not listed.
        Assert.Equal(sera, archivio.LeggiPrenotazioni(DateTime.Today).Single().DataOraInizio);
    }

    [Fact]
    public void StatisticheDelGiorno()
    {
        // Totals are read first because the shared database already holds other tests' documents.
        var prima = archivio.LeggiRiepilogoStatistiche(DateTime.Today, DateTime.Today);
        int idOrdine = db.SalvaComanda(1);
        var righe = archivio.LeggiRigheContoParziale(idOrdine);
        foreach (var r in righe) { r.QuantitaDaDocumentare = r.QuantitaResidua; r.Selezionata = true; }
        // Payment 2 counts as electronic. One Carbonara adds 11,00 of gross takings and 3,00 of
        // cost.
        archivio.ConvertiRigheInDocumento(idOrdine, righe, 'R', 2, null, null, db.IdUtente);

        var dopo = archivio.LeggiRiepilogoStatistiche(DateTime.Today, DateTime.Today);
        Assert.Equal(prima.NumeroDocumenti + 1, dopo.NumeroDocumenti);
        Assert.Equal(prima.IncassoElettronico + 11m, dopo.IncassoElettronico);
        Assert.Equal(prima.Costi + 3m, dopo.Costi);
    }

    [Fact]
    public void QrDelTavoloSiAbbinaAUnaSolaComanda()
    {
        int idOrdine = db.SalvaComanda(1);
        Guid uid = archivio.CreaQrConto(db.IdTavolo, out int progressivo);
        Assert.Equal(db.IdTavolo, archivio.LeggiTavoloQrMenuDaAbbinare(uid).IdTavolo);

        archivio.AbbinaQrMenuAComanda(uid, idOrdine);

        Assert.Equal(idOrdine, archivio.LeggiComandaDaQrConto(uid).IdOrdine);
        // Once paired, the QR no longer offers its table for pairing, and pairing a second order
        // is refused.
        Assert.Null(archivio.LeggiTavoloQrMenuDaAbbinare(uid));
        Assert.Throws<InvalidOperationException>(() => archivio.AbbinaQrMenuAComanda(uid, db.SalvaComanda(1)));
    }

    [Fact]
    public void ChiusuraCassaEliminaIDocumentiNonStampati()
    {
        string cartella = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xon-" + Guid.NewGuid().ToString("N"))).FullName;
        ImpostazioniProgramma.ProduttoreRegistratore = "XON/XOFF";
        ImpostazioniProgramma.PercorsoXonXoff = cartella;
        // Two orders are documented the same way; only the first is marked printed.
        int stampato = db.SalvaComanda(1), nonStampato = db.SalvaComanda(1);
        foreach (int idOrdine in new[] { stampato, nonStampato })
        {
            var righe = archivio.LeggiRigheContoParziale(idOrdine);
            foreach (var r in righe) { r.QuantitaDaDocumentare = r.QuantitaResidua; r.Selezionata = true; }
            archivio.ImpostaDocumentoStampato(archivio.ConvertiRigheInDocumento(idOrdine, righe, 'R', 1, null, null, db.IdUtente), 'R', idOrdine == stampato);
        }

        // Closure runs before the deletion. With the XON/XOFF register, its whole output is 1F.
        RegistratoreCassaFactory.Crea().ChiusuraSerale();
        archivio.EliminaDocumentiCommercialiNonStampati();

        Assert.Equal("1F", File.ReadAllText(Path.Combine(cartella, "FileXONXOFF.log")));
        Assert.True(archivio.LeggiRigheContoParziale(stampato).All(r => r.Documentata));
        // Deleting the unprinted document returns its rows to undocumented, while the printed
        // document keeps its rows.
        Assert.False(archivio.LeggiRigheContoParziale(nonStampato).Any(r => r.Documentata));
    }
}
