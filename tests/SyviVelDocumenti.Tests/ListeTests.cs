using System;
using System.Linq;
using System.Windows.Forms;
using SyviVel;
using Xunit;
using static Archivio;

public class ListeTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public ListeTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: the document list searched by year, type and open documents (Dato: year); gives back the
    // numbers of the rows found, in the list's order.
    static void Cerca()
    {
        string numeri = "";
        Schermo(() =>
        {
            using (var frm = new frmListaDocumenti())
            {
                frm.Show();
                Campo<TextBox>(frm, "txtAnno").Text = (string)Dato();
                Campo<ComboBox>(frm, "tipoDocComboBox").SelectedValue = "F";
                Campo<CheckBox>(frm, "ckeOpen").Checked = true;
                Clic(frm, "btnRicerca");
                foreach (DataGridViewRow riga in Campo<DataGridView>(frm, "dtgridDocument").Rows)
                    if (!riga.IsNewRow) numeri += ((System.Data.DataRowView)riga.DataBoundItem)["Nfattura"] + " ";
            }
        });
        Esito(numeri);
    }

    [Fact]
    public void Document_list_filters_by_year_type_and_open()
    {
        Sql("INSERT INTO Tab_testa (Nfattura, IdTab_Cliente, DataFattura, TipoDoc, NDocumento, Anno, Evasa) VALUES " +
            "(1, 1, '20190110', 'F', 'F', 2019, 0), (2, 1, '20190220', 'F', 'F', 2019, NULL), (3, 1, '20190301', 'F', 'F', 2019, 1), (1, 1, '20190115', 'D', 'D', 2019, 0), (1, 1, '20180110', 'F', 'F', 2018, 0)");

        Assert.Equal("2 1 ", archivio.Esegui(Cerca, "2019"));
    }
}
