using System.Data;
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
        Archivio.Esegui(cs, "INSERT INTO Documenti (Identificativo, TipiFatture, Numerazione, LetteraNum, dare) VALUES ('FT', 'Fattura', 'A', 'A', 1)");
        using (var form = new ProprietaDocumentiForm(cs))
        {
            form.Show();
            var griglia = Archivio.Trova<DataGridView>(form, "griglia");
            ((DataTable)griglia.DataSource).Rows[0]["TipiFatture"] = "Fattura immediata";
            Archivio.Trova<Button>(form, "btnSalva").PerformClick();
        }
        Assert.Equal("Fattura immediata", Archivio.Esegui(cs, "SELECT TipiFatture FROM Documenti WHERE Identificativo = 'FT'"));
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
            testo.Text = "INSERT INTO Documenti (Identificativo, TipiFatture, Numerazione, LetteraNum, dare) VALUES ('FT', 'Fattura', 'A', 'A', 1), ('NC', 'Nota di credito', 'A', 'N', 0)";
            Archivio.Trova<Button>(form, "btnEsegui").PerformClick();
            Assert.Equal("Righe interessate: 2", esito.Text);

            testo.Text = "SELECT Identificativo, TipiFatture FROM Documenti ORDER BY Identificativo";
            Archivio.Trova<Button>(form, "btnEsegui").PerformClick();
            Assert.Equal("Righe: 2", esito.Text);
            Assert.Equal("Nota di credito", Archivio.Trova<DataGridView>(form, "griglia").Rows[1].Cells["TipiFatture"].Value);
        }
    }
}
