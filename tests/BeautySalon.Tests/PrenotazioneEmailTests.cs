/*
 * Checks that InviaConfermaAsync mails a booking confirmation to the client's address through the
 * SMTP server stored in the company row, with MailSSL on, by reading the single message the
 * MailFixture server received.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[Collection("Salone")]
public class PrenotazioneEmailTests : IClassFixture<MailFixture>
{
    readonly Salone salone;
    readonly MailFixture posta;
    public PrenotazioneEmailTests(SqlServerFixture server, MailFixture posta) { salone = new Salone(server); this.posta = posta; }

    [Fact]
    public async Task Booking_confirmation_goes_to_the_client_through_the_company_smtp_with_starttls()
    {
        // The host and port point at the fixture's STARTTLS port. The fixture accepts any
        // credentials, so the password only needs to be present.
        salone.Valore("UPDATE dbo.Azienda SET Ragione=@p0, Mail=@p1, SMTP=@p2, Pwd=@p3, PortaSMTP=@p4, MailSSL=1 WHERE ID=1", "Salone Bella", "salone@example.it", posta.Host, "segreta", posta.SmtpPort);
        int id = await salone.Prenota(salone.Anna, salone.Domani.AddHours(10));

        await salone.Repository.InviaConfermaAsync(await salone.Repository.LeggiAsync(id), "Rossi Maria", "Anna Rossi");

        string messaggio = posta.Received().Single();
        Assert.Contains("maria@example.it", messaggio);
        // The confirmation carries the day as dd/MM/yyyy and the 10:00 start.
        Assert.Contains("Conferma prenotazione " + salone.Domani.ToString("dd/MM/yyyy") + " 10:00", messaggio);
    }
}
