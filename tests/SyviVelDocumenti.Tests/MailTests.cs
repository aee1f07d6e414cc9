using System.Linq;
using System.Windows.Forms;
using SyviVel;
using Xunit;
using static Archivio;

// The two mails sent with the company's SMTP settings (STARTTLS), each with the PDF its report exports.
public class MailTests : IClassFixture<Archivio>, IClassFixture<MailFixture>
{
    readonly Archivio archivio;
    readonly MailFixture posta;

    public MailTests(Archivio archivio, MailFixture posta)
    {
        this.archivio = archivio;
        this.posta = posta;
        Sql("UPDATE Azienda SET Ragione = 'Idraulica Sud', Mail = 'ditta@localhost', SMTP = @p0, PortaSMTP = @p1, Pwd = 'segreta' WHERE ID = 1", posta.Host, posta.SmtpPort);
    }

    // In the program: the document Dato opened and sent twice with the toolbar's mail button; gives back the messages.
    static void InviaDocumento() => Esito(Schermo(() =>
    {
        using (var frm = new frmDocumento())
        {
            frm.LoadDocument((int)Dato());
            frm.Show();
            Clic(frm, "toolStripButton9");
            Clic(frm, "toolStripButton9");
        }
    }));

    [Fact]
    public void Document_goes_to_the_customer_as_PDF()
    {
        Sql("UPDATE Tab_Clienti SET Mail = 'rossi@localhost' WHERE IdCliente = 1");
        int id = (int)Sql("INSERT INTO Tab_testa (Nfattura, IdTab_Cliente, DataFattura, TipoDoc, Anno) VALUES (9, 1, '20260310', 'F', 2026); SELECT CAST(SCOPE_IDENTITY() AS int)");

        // Sent twice: the PDF of the first mail is not held open, so the second one is exported anew.
        Assert.Equal("✅ Email inviata con allegato PDF!\n✅ Email inviata con allegato PDF!\n", archivio.Esegui(InviaDocumento, id));

        string mail = posta.Received().Last();
        Assert.Contains("rossi@localhost", mail);
        Assert.Contains($"Documento_{id}.pdf", mail);
        Assert.Contains("JVBERi0", mail);
    }

    // In the program: the due maintenance of the technician Dato searched in frmLavorazioni and mailed to him.
    static void InviaLavorazioni() => Esito(Schermo(() =>
    {
        using (var frm = new frmLavorazioni())
        {
            frm.Show();
            Campo<ComboBox>(frm, "cboAgente").SelectedValue = (int)Dato();
            Clic(frm, "btnRicerca");
            Clic(frm, "button4");
        }
    }));

    [Fact]
    public void Maintenance_list_goes_to_the_technician_as_PDF()
    {
        int agente = (int)Sql("INSERT INTO Tab_Agenti (RagioneA, MailA) VALUES ('Bianchi', 'tecnico@localhost'); SELECT CAST(SCOPE_IDENTITY() AS int)");
        Sql("UPDATE Tab_Clienti SET IdAgente = @p0 WHERE IdCliente = 1;" +
            "INSERT INTO Tab_Lavorazione (IdCliente, DescrLavora) VALUES (1, 'Revisione caldaia');" +
            "INSERT INTO Tab_Lavorazione_Eseguita (idLavorazione, DataScadenza) VALUES (SCOPE_IDENTITY(), '20260401')", agente);

        Assert.Equal("✅ Email inviata con allegato PDF!\n", archivio.Esegui(InviaLavorazioni, agente));

        string mail = posta.Received().Last();
        Assert.Contains("tecnico@localhost", mail);
        Assert.Contains("Lavorazione.pdf", mail);
        Assert.Contains("JVBERi0", mail);
    }
}
