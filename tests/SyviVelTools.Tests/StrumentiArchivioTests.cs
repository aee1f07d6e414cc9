/*
 * Drives two archive tools on a fresh database without a message loop. Each test finds controls by
 * name, edits them, clicks with PerformClick, and reads the result from the database or from the
 * form's own controls.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SyviVel;
using Xunit;

public class StrumentiArchivioTests : IClassFixture<SqlServerFixture>
{
    readonly SqlServerFixture server;
    public StrumentiArchivioTests(SqlServerFixture server) { this.server = server; }

    [Fact]
    public void ProprietaDocumenti_saves_a_changed_property()
    {
        string cs = Archivio.Nuovo(server);
        using (var form = new ProprietaDocumentiForm(cs))
        {
            form.Show();
            // The test edits the DataTable behind the grid rather than the grid cells, so the save
            // must take its changes from that table.
            var documenti = (DataTable)Archivio.Trova<DataGridView>(form, "griglia").DataSource;
            // Single requires the schema to hold exactly one document with Identificativo 'P'.
            documenti.Rows.Cast<DataRow>().Single(r => (string)r["Identificativo"] == "P")["NomeReport"] = "rptPreventivo.rpt";
            Archivio.Trova<Button>(form, "btnSalva").PerformClick();
        }
        Assert.Equal("rptPreventivo.rpt", Archivio.Esegui(cs, "SELECT NomeReport FROM Documenti WHERE Identificativo = 'P'"));
    }

    [Fact]
    public void QueryAnalyzer_shows_the_rows_of_the_query_and_the_count_of_a_change()
    {
        string cs = Archivio.Nuovo(server);
        using (var form = new QueryAnalyzerForm(cs))
        {
            form.Show();
            var testo = Archivio.Trova<TextBox>(form, "txtQuery");
            var esito = Archivio.Trova<Label>(form, "lblEsito");
            testo.Text = "UPDATE Documenti SET NomeReport = 'rptFornitore.rpt' WHERE Acquisto = 1";
            Archivio.Trova<Button>(form, "btnEsegui").PerformClick();
            // For a statement that returns no rows, the label reports the affected count, here the
            // two documents with Acquisto = 1.
            Assert.Equal("Righe interessate: 2", esito.Text);

            testo.Text = "SELECT Identificativo, TipiFatture FROM Documenti WHERE NomeReport = 'rptFornitore.rpt' ORDER BY Identificativo";
            Archivio.Trova<Button>(form, "btnEsegui").PerformClick();
            Assert.Equal("Righe: 2", esito.Text);
            // In Identificativo order, row 1 is expected to be the supplier credit note, one of
            // the two documents changed by the update above.
            Assert.Equal("Nota di credito fornitore", Archivio.Trova<DataGridView>(form, "griglia").Rows[1].Cells["TipiFatture"].Value);
        }
    }
}
