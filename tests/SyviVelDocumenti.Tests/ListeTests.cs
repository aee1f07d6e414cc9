using System;
using System.Linq;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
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

    // In the program: the document list opened from the main window's menu, its type column widened to Dato, closed
    // and opened again; gives back the width it opens with and the messages shown (the year has no document).
    static void Riapri()
    {
        new RegSettings().ColTipoDocLista = 100;
        int larghezza = 0;
        string messaggio = Schermo(() =>
        {
            using (var main = new frmMain())
            {
                main.Show();
                var voce = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.Find("mnuDocumenti", false)).Single();
                voce.PerformClick();
                var lista = main.MdiChildren.OfType<frmListaDocumenti>().Single();
                Campo<DataGridView>(lista, "dtgridDocument").Columns[2].Width = (int)Dato();
                lista.Close();
                voce.PerformClick();
                larghezza = Campo<DataGridView>(main.MdiChildren.OfType<frmListaDocumenti>().Single(), "dtgridDocument").Columns[2].Width;
            }
        });
        Esito(new object[] { larghezza, messaggio });
    }

    [Fact]
    public void Document_list_keeps_its_column_width_when_closed_and_opened_again()
    {
        Assert.Equal(new object[] { 160, "Nessun risultato\nNessun risultato\n" }, archivio.Esegui(Riapri, 160));
    }
}
