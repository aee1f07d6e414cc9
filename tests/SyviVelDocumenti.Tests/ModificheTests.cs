using System;
using System.Linq;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
using Xunit;
using static Archivio;
using static Griglia;

// Customers and articles already saved, opened again and changed on their cards (an archive of its own, so that the
// demo cap the customer test fills does not stop these saves).
public class ModificheTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public ModificheTests(Archivio archivio) { this.archivio = archivio; }

    // Types the values into the card's boxes (name, text) and presses the button.
    static void Scrivi(Form frm, string pulsante, params (string, string)[] valori)
    {
        foreach (var (campo, valore) in valori) Campo<TextBox>(frm, campo).Text = valore;
        Clic(frm, pulsante);
    }

    // In the program: customer 1's card opened, its name and phone changed, then "Listino B" picked, saved with Registra.
    static void ModificaCliente()
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        Esito(Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.LoadOrders(1);
                frm.Show();
                Campo<TextBox>(frm, "txtRagione").Text = "Rossi Impianti srl";
                Campo<TextBox>(frm, "txtTel").Text = "06 1234567";
                Campo<ComboBox>(frm, "cmbListini").SelectedIndex = 1;
                Clic(frm, "button2");
            }
        }));
    }

    [Fact]
    public void Existing_customer_is_saved_with_what_was_typed_before_a_pick_and_keeps_its_registration_time()
    {
        var registrato = new DateTime(2025, 3, 4, 10, 20, 30);
        Sql("UPDATE Tab_Clienti SET DataRegistro = @p0 WHERE IdCliente = 1", registrato);
        Assert.Equal("Registrazione completata.\n", archivio.Esegui(ModificaCliente));
        Assert.Equal(new object[] { "Rossi Impianti srl", "06 1234567", 1, registrato }, new[] { "Ragione", "Tel", "ListinoAbituale", "DataRegistro" }.Select(c => Sql("SELECT " + c + " FROM Tab_Clienti WHERE IdCliente = 1")).ToArray());
    }

    // In the program: article 1's card opened, its description, list price and image file changed, saved (its withholding
    // box, ticked in the archive, left as it is).
    static void ModificaArticolo()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmArticolo())
            {
                frm.LoadArt(1);
                frm.Show();
                Scrivi(frm, "button2", ("txtNome", "Caldaia murale 24 kW"), ("txtListinoA", "550"), ("txtImmagine", "caldaia.jpg"));
            }
        }));
    }

    [Fact]
    public void Existing_article_is_saved_with_its_changes()
    {
        Sql("UPDATE Tab_Articoli SET ConRitAcc = 1 WHERE IdArticolo = 1");
        Assert.Equal("Registrazione completata.\n", archivio.Esegui(ModificaArticolo));
        Assert.Equal(new object[] { "Caldaia murale 24 kW", 550m, "caldaia.jpg", "CAL1", true }, new[] { "DescrArt", "ListA", "Immagine", "Cod", "ConRitAcc" }.Select(c => Sql("SELECT " + c + " FROM Tab_Articoli WHERE IdArticolo = 1")).ToArray());
    }

    // In the program: on one customer card and one article card, a record typed and saved, then Nuovo and a second one.
    static void DueNuovi()
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        Esito(Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.Show();
                foreach (string ragione in new[] { "Primo Cliente", "Secondo Cliente" })
                {
                    Scrivi(frm, "button2", ("txtRagione", ragione), ("txtIndirizzo", "Via Po 2"), ("txtLocalita", "Torino"), ("txtProvincia", "TO"), ("txtCap", "10100"));
                    Clic(frm, "btnAdd");
                }
            }
            using (var frm = new frmArticolo())
            {
                frm.Show();
                foreach (string cod in new[] { "PRIMO", "SECONDO" })
                {
                    Campo<ComboBox>(frm, "cboIVA").SelectedValue = "22";
                    Scrivi(frm, "button2", ("txtNome", "Articolo " + cod), ("txtCod", cod));
                    Clic(frm, "btnAdd");
                }
            }
        }));
    }

    [Fact]
    public void Nuovo_after_a_save_starts_another_customer_paying_cash_and_another_article()
    {
        Assert.Equal(string.Concat(Enumerable.Repeat("Registrazione completata.\n", 4)), archivio.Esegui(DueNuovi));
        Assert.Equal(new object[] { 1, 1, 1, 1 }, new[] { "Clienti WHERE Ragione = 'Primo Cliente'", "Clienti WHERE Ragione = 'Secondo Cliente' AND TabTipoPag = 1", "Articoli WHERE DescrArt = 'Articolo PRIMO'", "Articoli WHERE DescrArt = 'Articolo SECONDO'" }
            .Select(t => Sql("SELECT COUNT(*) FROM Tab_" + t)).ToArray());
    }

    // In the program: customer 1's card, its maintenance tab, a job typed in the new row (type, frequency and make picked
    // in their list cells, a description typed), saved with Registra after setting the licence date.
    static void NuovaLavorazione()
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        Esito(Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.LoadOrders(1);
                frm.Show();
                Campo<TabControl>(frm, "tabControl1").SelectedIndex = 2;
                Digita(Campo<DataGridView>(frm, "dataGridLav"), -1, "IdMansione", "Caldaie", "IdCadenza", "Biennale", "IdMarca", "Beta", "DescrLavora", "Caldaia a condensazione");
                Clic(frm, "button2");
            }
        }));
    }

    [Fact]
    public void Maintenance_job_typed_in_the_new_row_is_saved()
    {
        Sql("INSERT INTO Tab_Mansione (DescrMansione) VALUES ('Caldaie'); INSERT INTO Tab_Cadenze (Descrizione) VALUES ('Biennale'); INSERT INTO Tab_Marche (NomeMarca) VALUES ('Beta')");

        Assert.Equal("Registrazione completata.\n", archivio.Esegui(NuovaLavorazione));
        Assert.Equal(1, Sql("SELECT COUNT(*) FROM Tab_Lavorazione l JOIN Tab_Cadenze c ON c.IdCadenza = l.IdCadenza JOIN Tab_Marche m ON m.IdMarca = l.IdMarca " +
            "WHERE l.IdCliente = 1 AND l.DescrLavora = 'Caldaia a condensazione' AND c.Descrizione = 'Biennale' AND m.NomeMarca = 'Beta'"));
    }
}
