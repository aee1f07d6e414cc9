using System;
using System.Windows.Forms;
using clsDB;
using SyviVel;
using SyviVel.Classi;
using Xunit;
using static Archivio;

public class DocumentiTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public DocumentiTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: a new document of type (tipo, date) for customer 1 through frmDocumento, with the lines and
    // instalments of the job, saved with the toolbar's Save after setting the licence date; gives back the saved id
    // and the messages shown.
    static void NuovoDocumento(string tipo, DateTime data, Tab_Dettagli[] righe, Rate[] rate)
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        int id = 0;
        string messaggio = Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.Show();
                Campo<DateTimePicker>(frm, "dataFatturaDateTimePicker").Value = data;
                Campo<ComboBox>(frm, "tipoDocComboBox").SelectedValue = tipo;
                frm.LoadDocument(0, 0, 1);
                Aggiungi(frm, "tab_DettagliDataGridView", "tab_DettagliBindingSource", righe);
                Aggiungi(frm, "ratesDataGridView", "ratesBindingSource", rate);
                Clic(frm, "tab_testaBindingNavigatorSaveItem");
                id = ((Tab_testa)Campo<BindingSource>(frm, "tab_testaBindingSource").Current).IdFattura;
            }
        });
        Esito(new object[] { id, messaggio });
    }

    // Adds rows to a grid's source with the grid unbound, then binds it again on the first row (Mono's grid loses
    // its current row when told of each one).
    static void Aggiungi(Form frm, string griglia, string origine, object[] righe)
    {
        var grid = Campo<DataGridView>(frm, griglia);
        var bs = Campo<BindingSource>(frm, origine);
        grid.DataSource = null;
        foreach (var r in righe) bs.Add(r);
        bs.Position = 0;
        grid.DataSource = bs;
    }

    static object[] Testata(int id, params string[] colonne) => Array.ConvertAll(colonne, c => Sql("SELECT " + c + " FROM Tab_testa WHERE IdFattura = @p0", id));

    [Fact]
    public void Invoice_with_lines_discount_and_instalments_is_saved_and_read_back()
    {
        var esito = (object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2026, 3, 10),
            new[] { new Tab_Dettagli { CodArt = "CAL1", CodArticolo = 1, Descrizione = "Caldaia murale", Quantita = 2, Unitario = 500, Sconto = 10, Iva = "22", Mag = true },
                    new Tab_Dettagli { Descrizione = "Installazione", Quantita = 1, Unitario = 100, Iva = "22" } },
            new[] { new Rate { NRata = 1, ImportoRata = 610, DataScadenza = new DateTime(2026, 4, 10), IdPagamento = 1 },
                    new Rate { NRata = 2, ImportoRata = 610, DataScadenza = new DateTime(2026, 5, 10), IdPagamento = 1 } }));
        int id = (int)esito[0];

        Assert.Null(esito[1]);
        Assert.True(id > 0);
        Assert.Equal(new object[] { "F", 1, 2026, 1, "Via Roma 1", 1000m, 220m, 1220m }, Testata(id, "TipoDoc", "Nfattura", "Anno", "IdTab_Cliente", "FIndirizzo", "TotImponibile", "TotIVA", "ImpRata"));
        Assert.Equal(900m, Sql("SELECT Importo FROM Tab_Dettagli WHERE IdTab_Fattura = @p0 AND CodArticolo = 1", id));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Rate WHERE IdTabTesta = @p0 AND ImportoRata = 610", id));
    }
}
