using System;
using System.IO;
using SyviVel;
using SyviVel.Classi;
using Xunit;
using static Archivio;

public class BancoTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public BancoTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: a counter sale of the article read twice by its barcode, closed and saved, then sent to the cash
    // register's XON/XOFF folder (Dato) as "Reinvia alla Cassa" does; gives back the document id and the messages.
    static void VenditaBanco()
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        new RegSettings().StampaDocuin80x80 = false;
        int id = 0;
        string messaggi = Schermo(() =>
        {
            using (var banco = new Banco())
            {
                banco.Show();
                for (int i = 0; i < 2; i++) { banco.txtBarcode.Text = "8001234567890"; banco.AvvioSearchBarcode(); }
                id = banco.ChiudiVendita();
            }
            GeneratoreFileXonXoffDocumento.Genera(Utility.ConString, id, (string)Dato());
        });
        Esito(new object[] { id, messaggi });
    }

    [Fact]
    public void Counter_sale_is_saved_as_a_receipt_and_sent_to_the_cash_register()
    {
        string cassa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(cassa);

        var esito = (object[])archivio.Esegui(VenditaBanco, cassa);

        Assert.Null(esito[1]);
        Assert.Equal(new object[] { "R", 1, 1000m, 220m, 1220m }, Array.ConvertAll(new[] { "TipoDoc", "Nfattura", "TotImponibile", "TotIVA", "ImpRata" }, c => Sql("SELECT " + c + " FROM Tab_testa WHERE IdFattura = @p0", esito[0])));
        Assert.Equal("\"Caldaia murale\"2.00*61000H1R" + Environment.NewLine + "0H1T", File.ReadAllText(Path.Combine(cassa, "FileXONXOFF.log")));
    }
}
