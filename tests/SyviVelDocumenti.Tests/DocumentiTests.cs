/*
 * Exercises the document windows of the program end to end. Each test hands a helper or lambda to
 * the shared Archivio's Esegui, and the helper opens real forms such as frmDocumento or
 * frmScadenze, types into their grids and clicks their toolbar items. The helper then passes what
 * it observed to Esito, and the test reads that back as Esegui's result. Extra arguments given to
 * Esegui are read inside the helper through Dato(). Afterwards each test checks the stored rows
 * directly with Sql queries that bind the id as @p0.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using clsDB;
using SyviVel;
using SyviVel.Classi;
using SyviVel.Report;
using Xunit;
using static Archivio;
using static Griglia;

/// <summary>
/// Because of IClassFixture, xUnit creates one Archivio and injects that same instance into every
/// test of this class.
/// </summary>
public class DocumentiTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public DocumentiTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: a new document of type (tipo, date) for customer 1 through frmDocumento, with the lines and
    // instalments the user enters (righe), saved with the toolbar's Save after setting the licence date; gives back the
    // saved id and the messages shown.
    static void NuovoDocumento(string tipo, DateTime data, Action<frmDocumento> righe)
    {
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        int id = 0;
        // Schermo runs the form work and yields the text of the messages shown during it; id is
        // captured from inside so both reach Esito together, and tests treat a null message as
        // nothing shown.
        string messaggio = Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.Show();
                // Date and type are set before LoadDocument(0, 0, 1) starts the new document, so
                // numbering and the year come from these values.
                Campo<DateTimePicker>(frm, "dataFatturaDateTimePicker").Value = data;
                Campo<ComboBox>(frm, "tipoDocComboBox").SelectedValue = tipo;
                frm.LoadDocument(0, 0, 1);
                righe(frm);
                Clic(frm, "tab_testaBindingNavigatorSaveItem");
                // The id is read from the binding source's current Tab_testa after Save; the first
                // test expects it to be positive for a stored document.
                id = ((Tab_testa)Campo<BindingSource>(frm, "tab_testaBindingSource").Current).IdFattura;
            }
        });
        Esito(new object[] { id, messaggio });
    }

    // The lines grid, and the instalments grid on the Pagamenti tab clicked open.
    static DataGridView Righe(Form frm) => Campo<DataGridView>(frm, "tab_DettagliDataGridView");

    static DataGridView Rate(Form frm)
    {
        // The grid is assumed to sit directly on a TabPage inside a TabControl, and the casts
        // throw if the layout differs; that page is selected before the grid is returned for
        // typing.
        var griglia = Campo<DataGridView>(frm, "ratesDataGridView");
        ((TabControl)griglia.Parent.Parent).SelectedTab = (TabPage)griglia.Parent;
        return griglia;
    }

    // A free-text line of one piece at the given price, 22% VAT, typed in the new row.
    static void Riga(Form frm, string descrizione, string unitario) => Digita(Righe(frm), -1, "Descrizione", descrizione, "Quantita", "1", "Unitario", unitario, "Iva", "22");

    // The toolbar's "Ricerca articolo": in its list the article with that code double-clicked, then the list closed.
    static void Scegli(Form frm, string codice)
    {
        // Dialogo is set just before the toolbar click and cleared right after it, so only dialogs
        // opened by this click reach the handler, which returns false for any form that is not the
        // article list.
        Dialogo = f =>
        {
            if (!(f is frmListaArticoli lista)) return false;
            var griglia = Campo<DataGridView>(lista, "dtgArticoli");
            // First throws if no row has that code in the cod column, failing the test instead of
            // picking another article.
            griglia.CurrentCell = griglia.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["cod"].Value == codice).Cells["cod"];
            // DataGridView offers no public way to raise a cell double-click, so the protected
            // OnCellDoubleClick is invoked by reflection on the current cell, running the list's
            // handlers as a user double-click would.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(griglia, new object[] { new DataGridViewCellEventArgs(griglia.CurrentCell.ColumnIndex, griglia.CurrentCell.RowIndex) });
            lista.Close();
            return true;
        };
        Clic(frm, "toolStripButton1");
        Dialogo = null;
    }

    static object[] Testata(int id, params string[] colonne) => Array.ConvertAll(colonne, c => Sql("SELECT " + c + " FROM Tab_testa WHERE IdFattura = @p0", id));

    [Fact]
    public void Invoice_with_lines_discount_and_instalments_is_saved_and_read_back()
    {
        // The expected values fit a CAL1 price of 500: taken twice with a 10% discount it gives 2
        // × 500 × 0.9 = 900, plus the 100 installation line makes 1000 taxable, 220 VAT at 22% and
        // 1220 total, which two instalments of 610 cover exactly.
        var esito = (object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2026, 3, 10), frm =>
        {
            Scegli(frm, "CAL1");
            // Row 0 is the line Scegli has just added from the article list.
            Digita(Righe(frm), 0, "Quantita", "2", "Sconto", "10");
            Riga(frm, "Installazione", "100");
            Digita(Rate(frm), -1, "IdPagamento", "CONTANTE", "ImportoRata", "610", "DataScadenza", "10/04/2026");
            Digita(Rate(frm), -1, "IdPagamento", "CONTANTE", "ImportoRata", "610", "DataScadenza", "10/05/2026");
        }));
        int id = (int)esito[0];

        Assert.Null(esito[1]);
        Assert.True(id > 0);
        // Number 1 is expected as the first F of 2026, with customer 1's address copied into
        // FIndirizzo.
        Assert.Equal(new object[] { "F", 1, 2026, 1, "Via Roma 1", 1000m, 220m, 1220m }, Testata(id, "TipoDoc", "Nfattura", "Anno", "IdTab_Cliente", "FIndirizzo", "TotImponibile", "TotIVA", "ImpRata"));
        Assert.Equal(900m, Sql("SELECT Importo FROM Tab_Dettagli WHERE IdTab_Fattura = @p0 AND CodArticolo = 1", id));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Rate WHERE IdTabTesta = @p0 AND ImportoRata = 610", id));
        Assert.Equal(new DateTime(2026, 5, 10), Sql("SELECT MAX(DataScadenza) FROM Rate WHERE IdTabTesta = @p0", id));
    }

    [Fact]
    public void Article_without_a_purchase_price_is_added_from_Ricerca_articolo_at_cost_0()
    {
        // The article gets a list price in ListA but no purchase price, and the line taken from it
        // is expected to store Acquisto as 0.
        Sql("INSERT INTO Tab_Articoli (Cod, DescrArt, ArtIva, ListA) VALUES ('KIT1', 'Kit fumi', '22', 50)");
        int id = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2018, 6, 1), frm => Scegli(frm, "KIT1"))))[0];

        Assert.Equal(0m, Sql("SELECT Acquisto FROM Tab_Dettagli WHERE IdTab_Fattura = @p0 AND CodArt = 'KIT1'", id));
    }

    [Fact]
    public void Numbers_run_per_document_type_and_year()
    {
        var numeri = new object[4];
        int i = 0;
        // Expected numbers are 1, 2, 1, 1: the second F of 2024 follows the first, while a D in
        // 2024 and an F in 2023 each start again at 1.
        foreach (var (tipo, anno) in new[] { ("F", 2024), ("F", 2024), ("D", 2024), ("F", 2023) })
        {
            int tipoAnno = anno;
            string t = tipo;
            // The lambda takes the type from Dato() and the year from the AppDomain data slot
            // "anno" rather than from the loop variables; t and tipoAnno are passed to Esegui as
            // its arguments instead.
            var esito = (object[])archivio.Esegui(() => NuovoDocumento((string)Dato(), new DateTime((int)AppDomain.CurrentDomain.GetData("anno"), 6, 1),
                frm => Riga(frm, "Riga", "10")), t, tipoAnno);
            Assert.Null(esito[1]);
            numeri[i++] = Sql("SELECT Nfattura FROM Tab_testa WHERE IdFattura = @p0", esito[0]);
        }
        Assert.Equal(new object[] { 1, 2, 1, 1 }, numeri);
    }

    // In the program: the open invoice includes the customer's DDT ticked in frmIncludiDoc, as its toolbar opens it
    // (Dato: invoice and DDT ids).
    static void Includi()
    {
        // Dato() holds the two ids as an int array, invoice first and DDT second.
        int fattura = ((int[])Dato())[0], ddt = ((int[])Dato())[1];
        Esito(Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                // Here an existing invoice is loaded by id before Show, unlike the new documents
                // above.
                frm.LoadDocument(fattura);
                frm.Show();
                using (var includi = new frmIncludiDoc())
                {
                    includi.InsertDoc(frm, 1, "F", fattura, "-->Fattura n° 1");
                    includi.Show();
                    var griglia = Campo<DataGridView>(includi, "dgvInformation");
                    // Every listed row whose IdFattura matches the DDT id gets its Seleziona cell
                    // ticked, and button1 then confirms the inclusion.
                    foreach (DataGridViewRow riga in griglia.Rows) if ((int)riga.Cells["IdFattura"].Value == ddt) riga.Cells["Seleziona"].Value = true;
                    Clic(includi, "button1");
                }
            }
        }));
    }

    [Fact]
    public void Invoice_includes_a_delivery_note_with_INSERTINDOC()
    {
        // The DDT gets a single CAL1 line by code and the invoice gets none, so any lines found on
        // the invoice afterwards come from the inclusion.
        var ddt = (object[])archivio.Esegui(() => NuovoDocumento("D", new DateTime(2025, 2, 1), frm => Digita(Righe(frm), -1, "CodArt", "CAL1")));
        var fattura = (object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2025, 2, 10), frm => { }));

        Assert.Null(archivio.Esegui(Includi, new[] { (int)fattura[0], (int)ddt[0] }));
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Tab_Dettagli WHERE IdTab_Fattura = @p0", fattura[0]));
        Assert.Equal(500m, Sql("SELECT Importo FROM Tab_Dettagli WHERE IdTab_Fattura = @p0 AND CodArticolo = 1", fattura[0]));
        // After inclusion the DDT is expected to be marked Evasa and to point at the invoice
        // through IdInseritoIn.
        Assert.Equal(new object[] { true, fattura[0] }, new[] { Sql("SELECT Evasa FROM Tab_testa WHERE IdFattura = @p0", ddt[0]), Sql("SELECT IdInseritoIn FROM Tab_testa WHERE IdFattura = @p0", ddt[0]) });
    }

    // In the program: the document Dato opened and deleted with the toolbar's Delete, confirmed; gives back the messages.
    static void Elimina()
    {
        new RegSettings().CHECKNUMDOCELIMINA = false;
        Esito(Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                // The document is loaded by the id passed as Dato before the Delete click.
                frm.LoadDocument((int)Dato());
                frm.Show();
                Clic(frm, "bindingNavigatorDeleteItem");
            }
        }));
    }

    [Fact]
    public void Only_the_last_document_of_its_type_and_year_is_deleted()
    {
        int primo = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2022, 5, 1), frm => Riga(frm, "Riga", "10"))))[0];
        int ultimo = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2022, 5, 2), frm => Riga(frm, "Riga", "10"))))[0];

        // Deleting the earlier of two F documents of 2022 must end with the numbering message and
        // leave its header in place; the later one is then deleted together with its lines.
        Assert.EndsWith("E' possibile eliminare l'ultimo documento emesso per rispettare la numerazione.\n", (string)archivio.Esegui(Elimina, primo));
        Assert.Equal(1, Sql("SELECT COUNT(*) FROM Tab_testa WHERE IdFattura = @p0", primo));
        archivio.Esegui(Elimina, ultimo);
        Assert.Equal(new object[] { 0, 0 }, new[] { Sql("SELECT COUNT(*) FROM Tab_testa WHERE IdFattura = @p0", ultimo), Sql("SELECT COUNT(*) FROM Tab_Dettagli WHERE IdTab_Fattura = @p0", ultimo) });
    }

    // In the program: the schedule by instalment ("Rate" ticked, then Ricerca and Stampa, then unticked again as it was);
    // gives back the amount and the residual of document Dato's row, and its residual in the printed report.
    static void ScadenzeRate()
    {
        object[] importi = null;
        Schermo(() =>
        {
            using (var frm = new frmScadenze())
            {
                frm.Show();
                Campo<CheckBox>(frm, "ckeRate").Checked = true;
                Clic(frm, "btnRicerca");
                // First throws when the document has no row in the list, so a missing document
                // fails the test.
                var riga = Campo<DataGridView>(frm, "dgvInformation").Rows.Cast<DataGridViewRow>().First(r => Convert.ToInt32(r.Cells["idFattura"].Value) == (int)Dato());
                Clic(frm, "button2");
                // Single throws unless exactly one frmreport is open after button2, and using
                // disposes it once the residual has been read from the DataRowView behind its grid
                // row.
                using (var stampa = Application.OpenForms.OfType<frmreport>().Single())
                    importi = new[] { riga.Cells["ImpRata"].Value, riga.Cells["Residuo"].Value, stampa.Controls[0].Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                        .Select(r => (DataRowView)r.DataBoundItem).First(r => (int)r["IdFattura"] == (int)Dato())["residuo"] };
                Campo<CheckBox>(frm, "ckeRate").Checked = false;
            }
        });
        Esito(importi);
    }

    [Fact]
    public void Schedule_by_instalment_leaves_the_whole_amount_to_pay_of_a_document_without_instalments()
    {
        int id = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2021, 11, 1), frm => Riga(frm, "Verifica fumi", "100"))))[0];

        // One line of 100 at 22% VAT gives 122, which with no instalments is expected unchanged as
        // the amount, the grid residual and the report residual.
        Assert.Equal(new object[] { 122m, 122m, 122m }, archivio.Esegui(ScadenzeRate, id));
    }

    // In the program: a new document for customer 1, its "Articoli Venduti" tab opened and the customer's earlier lines
    // with the descriptions Dato double-clicked in turn; gives back the lines of the new document and the messages shown.
    static void Storico()
    {
        string righe = null;
        string messaggio = Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.Show();
                frm.LoadDocument(0, 0, 1);
                // Index 1 of the Pagamenti control is the tab whose dgvInformation grid holds the
                // customer's earlier lines.
                Campo<TabControl>(frm, "Pagamenti").SelectedIndex = 1;
                var storico = Campo<DataGridView>(frm, "dgvInformation");
                // Each description is matched against DescrArt and double-clicked in column 1
                // through the protected OnCellDoubleClick, in the order given.
                foreach (string descrizione in (string[])Dato())
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(storico, new object[] { new DataGridViewCellEventArgs(1,
                        storico.Rows.Cast<DataGridViewRow>().First(r => descrizione.Equals(r.Cells["DescrArt"].Value)).Index) });
                // The new-row placeholder is skipped and the descriptions are joined with ';' so
                // the test compares a single string.
                righe = string.Join(";", Righe(frm).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => ((Tab_Dettagli)r.DataBoundItem).Descrizione));
            }
        });
        Esito(new object[] { righe, messaggio });
    }

    [Fact]
    public void Sold_article_double_clicked_in_the_history_is_added_and_a_free_text_line_is_not()
    {
        archivio.Esegui(() => NuovoDocumento("F", new DateTime(2022, 2, 1), frm => { Scegli(frm, "CAL1"); Riga(frm, "Sopralluogo", "50"); }));

        // The free-text Sopralluogo line is double-clicked first and must add nothing; only the
        // article line is expected, and no message.
        Assert.Equal(new object[] { "Caldaia murale", null }, archivio.Esegui(Storico, new[] { "Sopralluogo", "Caldaia murale" }));
    }

    // In the program: the schedule (frmScadenze) with the document Dato's row selected and "Salda Riga" chosen from its
    // right-click menu; gives back whether the row was listed.
    static void Salda()
    {
        bool trovata = false;
        Schermo(() =>
        {
            using (var frm = new frmScadenze())
            {
                frm.Show();
                var griglia = Campo<DataGridView>(frm, "dgvInformation");
                // When several rows match, the last one becomes current; if none matches, the menu
                // is left alone and false is returned.
                foreach (DataGridViewRow riga in griglia.Rows)
                    if (!riga.IsNewRow && Convert.ToInt32(riga.Cells["idFattura"].Value) == (int)Dato()) { griglia.CurrentCell = riga.Cells["idFattura"]; trovata = true; }
                // PerformClick runs the menu item's click handler on the row made current above.
                if (trovata) griglia.ContextMenuStrip.Items[1].PerformClick();
            }
        });
        Esito(trovata);
    }

    [Fact]
    public void Deadline_marked_paid_from_the_schedule()
    {
        int id = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2021, 9, 1), frm =>
        {
            Riga(frm, "Riga", "100");
            Digita(Rate(frm), -1, "IdPagamento", "CONTANTE", "ImportoRata", "122", "DataScadenza", "01/10/2021");
        })))[0];

        Assert.Equal(true, archivio.Esegui(Salda, id));
        // A single instalment of 122 covers the 100 + 22% line, and settling it is expected to
        // mark the document Evasa.
        Assert.Equal(true, Sql("SELECT Evasa FROM Tab_testa WHERE IdFattura = @p0", id));
    }

    // In the program: the document Dato opened and its line prices pushed to the articles ("Aggiorna prezzi").
    static void AggiornaPrezzi()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.LoadDocument((int)Dato());
                frm.Show();
                Clic(frm, "toolStripButton8");
            }
        }));
    }

    [Fact]
    public void Update_prices_skips_free_text_lines_and_updates_the_articles()
    {
        int id = (int)((object[])archivio.Esegui(() => NuovoDocumento("F", new DateTime(2020, 1, 15), frm =>
        {
            Riga(frm, "Trasferta", "30");
            Digita(Righe(frm), -1, "CodArt", "CAL1", "Unitario", "480", "Acquisto", "310");
        })))[0];

        Assert.Null(archivio.Esegui(AggiornaPrezzi, id));
        // Only the CAL1 line carries an article, so its unit price 480 and purchase price 310 are
        // expected in ListA and PrezzoForn of article 1, while the Trasferta line leaves nothing
        // to update.
        Assert.Equal(new object[] { 480m, 310m }, new[] { Sql("SELECT ListA FROM Tab_Articoli WHERE IdArticolo = 1"), Sql("SELECT PrezzoForn FROM Tab_Articoli WHERE IdArticolo = 1") });
    }

    [Fact]
    public void Supplier_invoice_without_the_supplier_number_is_not_saved()
    {
        // Type A with no supplier data filled in must show exactly this message and save no header
        // of type A.
        var esito = (object[])archivio.Esegui(() => NuovoDocumento("A", new DateTime(2019, 4, 1), frm => Riga(frm, "Ricambi", "50")));

        Assert.Equal("Inserire i dati acquisto - Fattura Fornitore\n", esito[1]);
        Assert.Equal(0, Sql("SELECT COUNT(*) FROM Tab_testa WHERE TipoDoc = 'A'"));
    }

    // In the program: a new document of 100 whose percentage discount box is left empty (its Leave handler runs).
    static void ScontoVuoto()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.Show();
                Campo<TextBox>(frm, "impRataTextBox").Text = "100";
                Campo<TextBox>(frm, "scontoDocTextBox1").Text = "";
                // Setting Text raises no Leave event, so the private handler is invoked by
                // reflection with a null sender; the test expects it to show no message.
                typeof(frmDocumento).GetMethod("scontoDocTextBox1_Leave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(frm, new object[] { null, EventArgs.Empty });
            }
        }));
    }

    [Fact]
    public void Leaving_an_empty_discount_box_computes_nothing()
    {
        Assert.Null(archivio.Esegui(ScontoVuoto));
    }

    // In the program: a new document window, as Documenti > Nuovo documento opens it, closed with the toolbar's Chiudi;
    // gives back whether it closed.
    static void Chiudi()
    {
        bool chiusa = false;
        Schermo(() =>
        {
            using (var frm = new frmDocumento())
            {
                frm.Show();
                Clic(frm, "BindingChiudi");
                // IsDisposed is read inside the using block, before Dispose runs, so true means
                // the Chiudi click itself closed the form.
                chiusa = frm.IsDisposed;
            }
        });
        Esito(chiusa);
    }

    [Fact]
    public void New_document_window_closes_with_Chiudi()
    {
        Assert.Equal(true, archivio.Esegui(Chiudi));
    }
}
