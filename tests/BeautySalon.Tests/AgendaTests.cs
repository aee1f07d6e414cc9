/*
 * Exercises the agenda side of BeautyRepository on a freshly seeded database: a session with both
 * treatments is booked, read back, listed, moved to another operator and refused where an absence
 * covers it. Weekly hours and absences that would leave a booking outside working time are refused
 * too. Clients linked to a session are kept, and a session with no detail lines can still be
 * opened. Each test builds its own Salone, so every test starts with no sessions.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BeautySalon.Models;
using Xunit;

[Collection("Salone")]
public class AgendaTests
{
    readonly Salone salone;
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own catalog from the one
    /// shared server.
    /// </summary>
    public AgendaTests(SqlServerFixture server) { salone = new Salone(server); }

    [Fact]
    public async Task Session_with_two_treatments_is_saved_moved_and_refused_where_the_operator_is_away()
    {
        var repository = salone.Repository; var giorno = salone.Domani;
        // Prenota adds every treatment article. Here those are Piega (30') and Taglio (45'), so
        // the session runs from 10:00 to 11:15.
        int id = await salone.Prenota(salone.Anna, giorno.AddHours(10));

        var letta = await repository.LeggiAsync(id);
        Assert.Equal(new[] { "Piega", "Taglio" }, letta.Dettagli.Select(d => d.Descrizione));
        // 10:00 plus 30' plus 45' is 11:15, which is 11.25 hours after midnight.
        Assert.Equal(giorno.AddHours(11.25), letta.DataOraFine);
        // The list prices are 20 + 30 = 50. With 22% VAT that gives 61.
        Assert.Equal(61m, letta.TotaleIvato);
        var seduta = (await repository.PeriodoAsync(giorno, giorno.AddDays(1))).Sedute.Single();
        // The period listing joins the treatment descriptions with ", " into one string.
        Assert.Equal("Piega, Taglio", seduta.Trattamenti);

        // The move keeps the 75' length: at 14:00 for Bea the session ends at 15:15.
        await repository.SpostaAsync(seduta, giorno.AddHours(14), salone.Bea);
        var spostata = (await repository.PeriodoAsync(giorno, giorno.AddDays(1))).Sedute.Single();
        Assert.Equal(new object[] { salone.Bea, giorno.AddHours(14), giorno.AddHours(15.25) }, new object[] { spostata.IdUtente, spostata.Inizio, spostata.Fine });

        // The 09:00-12:00 permit is accepted because Anna's booking has already moved to Bea.
        await repository.AggiungiEccezioneAsync(new TurnoUtente { IdUtente = salone.Anna, Inizio = giorno.AddHours(9), Fine = giorno.AddHours(12), Tipo = "Permesso" });
        // Moving the session back to Anna at 10:00 would fall inside her permit, so the move is
        // refused.
        var errore = await Assert.ThrowsAsync<InvalidOperationException>(() => repository.SpostaAsync(spostata, giorno.AddHours(10), salone.Anna));
        Assert.Contains("assenza", errore.Message);
    }

    [Fact]
    public async Task Weekly_hours_and_absences_that_would_leave_a_booking_uncovered_are_refused()
    {
        var repository = salone.Repository; var giorno = salone.Domani;
        await salone.Prenota(salone.Anna, giorno.AddHours(10));
        // Salone saved one row per weekday for each operator, so seven rows come back.
        var orari = await repository.OrariAsync(salone.Anna);
        Assert.Equal(7, orari.Fasce.Count);

        // Starting every day at 14:00 would leave the 10:00-11:15 booking outside Anna's hours.
        // The version read with the hours goes back with the save.
        var pomeriggio = orari.Fasce.Select(f => new OrarioSettimanale { IdUtente = f.IdUtente, Giorno = f.Giorno, Inizio = TimeSpan.FromHours(14), Fine = f.Fine }).ToList();
        await Assert.ThrowsAsync<InvalidOperationException>(() => repository.SalvaOrariAsync(salone.Anna, pomeriggio, orari.Versione));
        // A full-day holiday over the booked day covers the booking as well, so it is refused.
        await Assert.ThrowsAsync<InvalidOperationException>(() => repository.AggiungiEccezioneAsync(new TurnoUtente { IdUtente = salone.Anna, Inizio = giorno, Fine = giorno.AddDays(1), Tipo = "Ferie" }));

        // 16:00-17:00 does not touch the 10:00 booking, so this pause is stored together with its
        // note.
        await repository.AggiungiEccezioneAsync(new TurnoUtente { IdUtente = salone.Anna, Inizio = giorno.AddHours(16), Fine = giorno.AddHours(17), Tipo = "Pausa", Note = "Dentista" });
        var pausa = (await repository.EccezioniAsync(salone.Anna, giorno, giorno.AddDays(1))).Single();
        Assert.Equal("Dentista", pausa.Note);
        await repository.EliminaEccezioneAsync(pausa);
        Assert.Empty(await repository.EccezioniAsync(salone.Anna, giorno, giorno.AddDays(1)));
    }

    [Fact]
    public async Task Client_in_use_is_not_deleted_an_unused_one_is()
    {
        var repository = salone.Repository;
        await salone.Prenota(salone.Anna, salone.Domani.AddHours(10));
        repository.SalvaCliente(new ClienteScheda { Ragione = "Bianchi Luca", ClienteAttivo = true });

        // An empty filter lists every client, in name order.
        var clienti = repository.LeggiClientiGestione("");
        Assert.Equal(new[] { "Bianchi Luca", "Rossi Maria" }, clienti.Select(c => c.Ragione));
        // Rossi Maria has the booked session and is kept (false). Bianchi Luca has none and is
        // deleted (true).
        Assert.False(repository.EliminaCliente(clienti[1]));
        Assert.True(repository.EliminaCliente(clienti[0]));
        Assert.Equal("Rossi Maria", repository.LeggiClientiGestione("").Single().Ragione);
    }

    [Fact]
    public async Task Session_without_lines_can_be_opened()
    {
        // The raw INSERT leaves the session with no Beauty detail rows. Inserisci returns its new
        // identity.
        int id = salone.Inserisci("INSERT INTO dbo.Beauty_Sedute (IdCliente, IdUtente, DataOraInizio, Stato) VALUES (@p0, @p1, @p2, 'Prenotato')", salone.Cliente, salone.Anna, salone.Domani.AddHours(9));

        var seduta = await salone.Repository.LeggiAsync(id);

        Assert.Empty(seduta.Dettagli);
        // A version value is read even when the session has no detail lines.
        Assert.NotEmpty(seduta.VersioneOriginale);
    }
}
