/*
 * Exercises the mail fixture's servers with real clients. One test sends a message with one
 * attachment through System.Net.Mail over STARTTLS and another through MailKit over implicit TLS.
 * It then parses what the fixture recorded and checks each attachment's name and decoded bytes in
 * send order. The other test seeds an unread message with the fixture, then over IMAPS searches,
 * fetches, creates a folder, flags the message and moves it, and finally asks the fixture which
 * mailbox holds it. Both tests share one fixture instance.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;
using Xunit;

public class MailTests : IClassFixture<MailFixture>
{
    readonly MailFixture mail;
    public MailTests(MailFixture mail) => this.mail = mail;

    [Fact]
    public void SmtpOnStartTlsAndImplicitTlsDeliversTheAttachments()
    {
        // EnableSsl on System.Net.Mail's SmtpClient upgrades the connection on the plain SMTP port
        // with STARTTLS.
        using (var client = new System.Net.Mail.SmtpClient(mail.Host, mail.SmtpPort) { EnableSsl = true, Credentials = new NetworkCredential("u", "p") })
        using (var msg = new System.Net.Mail.MailMessage("doc@localhost", "cliente@localhost", "Fattura 1", "testo"))
        {
            // The content is plain ASCII, so after delivery the decoded bytes can be compared as
            // text.
            msg.Attachments.Add(new System.Net.Mail.Attachment(new MemoryStream(Encoding.ASCII.GetBytes("PDF-1")), "fattura.pdf"));
            client.Send(msg);
        }
        using (var client = new MailKit.Net.Smtp.SmtpClient())
        {
            // The true flag asks MailKit for TLS from the first byte, so this message goes through
            // the implicit-TLS port rather than the STARTTLS one.
            client.Connect(mail.Host, mail.SmtpsPort, true);
            client.Authenticate("pec@localhost", "p");
            var body = new BodyBuilder { TextBody = "fattura elettronica" };
            body.Attachments.Add("IT01234567890_00001.xml", Encoding.ASCII.GetBytes("<xml/>"));
            client.Send(new MimeMessage(new[] { MailboxAddress.Parse("pec@localhost") }, new[] { MailboxAddress.Parse("sdi01@pec.fatturapa.it") }, "Invio", body.ToMessageBody()));
            client.Disconnect(true);
        }

        // Received gives raw messages as strings. Each is reparsed with MimeKit and must carry
        // exactly one attachment, and the asserted order puts the System.Net.Mail message first.
        var got = mail.Received().Select(m => (MimePart)MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(m))).Attachments.Single()).ToArray();
        Assert.Equal(new[] { "fattura.pdf", "IT01234567890_00001.xml" }, got.Select(a => a.FileName));
        // DecodeTo reverses the transfer encoding the senders applied, so the original bytes come
        // back and are compared as ASCII.
        Assert.Equal(new[] { "PDF-1", "<xml/>" }, got.Select(a => { var s = new MemoryStream(); a.Content.DecodeTo(s); return Encoding.ASCII.GetString(s.ToArray()); }));
    }

    [Fact]
    public void ImapSearchFetchCreateAndMoveWork()
    {
        mail.PutInInbox("sdi01@pec.fatturapa.it", "Invio File 42", "IT01234567890_00042.xml", Encoding.ASCII.GetBytes("<fattura/>"));
        using (var client = new ImapClient())
        {
            client.Connect(mail.Host, mail.ImapsPort, true);
            client.Authenticate("pec@localhost", mail.ImapPassword);
            client.Inbox.Open(FolderAccess.ReadWrite);
            // Single fails unless exactly one unseen message from that domain is in the inbox,
            // which is the one just seeded.
            var uid = client.Inbox.Search(SearchQuery.NotSeen.And(SearchQuery.FromContains("@pec.fatturapa.it"))).Single();
            var part = (MimePart)client.Inbox.GetMessage(uid).Attachments.Single();
            var s = new MemoryStream();
            part.Content.DecodeTo(s);
            Assert.Equal("<fattura/>", Encoding.ASCII.GetString(s.ToArray()));
            // The folder is created under the first personal namespace; true makes it a folder
            // that can hold messages.
            var root = client.GetFolder(client.PersonalNamespaces[0]);
            var folder = root.Create("IMPORTATE", true);
            Assert.Contains(root.GetSubfolders(false), f => f.Name == "IMPORTATE");
            client.Inbox.AddFlags(uid, MessageFlags.Seen, true);
            client.Inbox.MoveTo(uid, folder);
            client.Disconnect(true);
        }
        // The fixture's own view of the mailboxes confirms the move: INBOX is empty and IMPORTATE
        // holds the seeded subject.
        Assert.Empty(mail.Mailbox("INBOX"));
        Assert.Contains("Invio File 42", mail.Mailbox("IMPORTATE").Single());
    }
}
