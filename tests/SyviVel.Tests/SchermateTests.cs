/*
 * Drives the program's screens inside the shared Programma domain and checks what they store. Each
 * test builds a form, types into controls found by Trova and presses its buttons. Timers answer
 * message boxes, or find FormAppuntamento and fill it in. Results come back either through Esito
 * or by querying the database with p.Sql after Esegui returns. All tests share one database and
 * one domain, so some of them undo what they change, such as a setting or an appointment.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Analytics.Data;
using SyviVel.Classi;
using SyviVel.Utili;
using Xunit;

[Collection("SyviVel")]
public class SchermateTests
{
    readonly Programma p;
    public SchermateTests(Programma p) { this.p = p; }

    [Fact]
    public void Settings_saves_the_user_settings()
    {
        Assert.Equal("True|45", p.Esegui(() =>
        {
            using (var impostazioni = new frmSettings())
            using (var messaggi = new Timer { Interval = 200 })
            {
                // The 200 ms ticks close whatever message box the save raises with OK, so the
                // click does not wait on the user.
                messaggi.Tick += (s, e) => Programma.Risposta(DialogResult.OK);
                messaggi.Start();
                impostazioni.Show();
                Programma.Trova<CheckBox>(impostazioni, "ckeRisto").Checked = true;
                Programma.Trova<TextBox>(impostazioni, "txtGiorniScade").Text = "45";
                Programma.Trova<Button>(impostazioni, "button1").PerformClick();
            }
            // A fresh RegSettings reads the values back from storage rather than from the form.
            var rs = new RegSettings();
            Programma.Esito(rs.ViewRistoMAIN + "|" + rs.GiorniScadenza);
            // Put back to false after reading, so later tests in the same domain do not start with
            // it on.
            rs.ViewRistoMAIN = false;
        }));
    }

    [Fact]
    public void Settings_saves_the_company_name_and_note_leaving_the_empty_date_NULL()
    {
        p.Esegui(() =>
        {
            using (var impostazioni = new frmSettings())
            using (var messaggi = new Timer { Interval = 200 })
            {
                messaggi.Tick += (s, e) => Programma.Risposta(DialogResult.OK);
                messaggi.Start();
                impostazioni.Show();
                // The note lives on tab 4 and the company name on tab 2; each tab is opened before
                // its field is typed.
                impostazioni.OpenTab(4);
                Programma.Trova<TextBox>(impostazioni, "noteTextBox").Text = "Sede unica";
                impostazioni.OpenTab(2);
                Programma.Trova<TextBox>(impostazioni, "txtRagione").Text = "Syvi Srl";
                Programma.Trova<Button>(impostazioni, "button1").PerformClick();
            }
        });
        // The row matches only if the untouched CambioPWDAde is still NULL. The concatenation is
        // NULL if either text is NULL, so a missing value also fails the comparison.
        Assert.Equal("Syvi Srl|Sede unica", p.Sql("SELECT Ragione + '|' + NoteAzienda FROM Azienda WHERE ID = 1 AND CambioPWDAde IS NULL"));
    }

    [Fact]
    public void Iva_saves_new_VAT_codes_typed_in_the_new_row()
    {
        p.Esegui(() =>
        {
            using (var iva = new frm_Iva())
            {
                iva.Show();
                var griglia = Programma.Trova<DataGridView>(iva, "dataGridView1");
                // Each call types three column and value pairs into the row given as -1. The two
                // calls add the codes in the order 10, then 5.
                Griglia.Digita(griglia, -1, "CodiceIva", "10", "Aliquota", "10", "DescrIva", "Aliquota ridotta 10%");
                Griglia.Digita(griglia, -1, "CodiceIva", "5", "Aliquota", "5", "DescrIva", "Aliquota ridotta 5%");
                Programma.Trova<Button>(iva, "button1").PerformClick();
            }
        });
        // FOR XML PATH joins the matching rows in IdCodIva order, each prefixed with ';'. STUFF
        // then removes the first character. This yields the two rows in insert order.
        Assert.Equal("10|Aliquota ridotta 10%;5|Aliquota ridotta 5%", p.Sql("SELECT STUFF((SELECT ';' + CAST(Aliquota AS varchar(10)) + '|' + DescrIva FROM Tab_Iva WHERE CodiceIva IN ('10', '5') ORDER BY IdCodIva FOR XML PATH('')), 1, 1, '')"));
    }

    [Fact]
    public void Planning_adds_edits_and_deletes_an_appointment()
    {
        // The three steps depend on Appuntamenti starting empty: each query reads the only row,
        // and the last one expects none.
        p.Esegui(() => Agenda("Aggiungi", "button1", "Taglio"));
        Assert.Equal("Taglio", p.Sql("SELECT Titolo FROM Appuntamenti"));
        p.Esegui(() => Agenda("Modificia", "button1", "Taglio e piega"));
        Assert.Equal("Taglio e piega", p.Sql("SELECT Titolo FROM Appuntamenti"));
        // In the dialog of the selected appointment, button2 deletes it.
        p.Esegui(() => Agenda("Modificia", "button2", null));
        Assert.Equal(0, p.Sql("SELECT COUNT(*) FROM Appuntamenti"));
    }

    [Fact]
    public void Delete_in_a_new_appointment_adds_nothing()
    {
        // Pressing button2 in the dialog opened by Aggiungi must not leave the typed title in the
        // table.
        p.Esegui(() => Agenda("Aggiungi", "button2", "Mai salvato"));
        Assert.Equal(0, p.Sql("SELECT COUNT(*) FROM Appuntamenti WHERE Titolo = 'Mai salvato'"));
    }

    [Fact]
    public void Planner_shows_an_appointment_added_yesterday_in_yesterdays_block()
    {
        var ieri = (string)p.Esegui(() =>
        {
            using (var planner = new frmPlanner())
            using (var dialogo = new Timer { Interval = 100 })
            {
                planner.Show();
                var timeline = Programma.Trova<Panel>(planner, "pnlTimeline");
                dialogo.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<FormAppuntamento>().FirstOrDefault();
                    if (f == null) return;
                    // Stopped before acting, so a later tick cannot fill a second dialog.
                    dialogo.Stop();
                    Programma.Trova<TextBox>(f, "txtTitolo").Text = "Colore";
                    Programma.Trova<Button>(f, "button1").PerformClick();
                };
                dialogo.Start();
                // The first day's "+" button.
                timeline.Controls.OfType<Button>().First().PerformClick();
                // The first three controls are expected to be the block's date heading, its "+"
                // button and the new appointment's text.
                Programma.Esito(string.Join("|", timeline.Controls.Cast<Control>().Take(3).Select(c => c.Text)));
            }
        });
        // Removed here because the Planning tests expect Appuntamenti to be empty.
        p.Sql("DELETE FROM Appuntamenti WHERE Titolo = 'Colore'");
        // The first block is expected to be yesterday, with the date written in Italian as in the
        // program's culture.
        Assert.Equal(DateTime.Today.AddDays(-1).ToString("dddd dd MMMM yyyy", new System.Globalization.CultureInfo("it-IT")) + "|+|00:00 - Colore     -    ", ieri);
    }

    // Opens today's agenda, selects its first appointment, presses the button and, in the appointment
    // dialog, writes the title (if any) and presses the dialog's button.
    static void Agenda(string pulsante, string pulsanteDialogo, string titolo)
    {
        using (var agenda = new frmPlanning())
        using (var dialogo = new Timer { Interval = 100 })
        {
            agenda.Show();
            var lista = Programma.Trova<ListBox>(agenda, "lstAppuntamenti");
            // Only a non-empty list gets a selection, so Aggiungi works on an empty agenda and
            // Modificia acts on the first entry.
            if (lista.Items.Count > 0) lista.SelectedIndex = 0;
            dialogo.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<FormAppuntamento>().FirstOrDefault();
                if (f == null) return;
                // Stopped before acting, so the dialog is handled once.
                dialogo.Stop();
                if (titolo != null) Programma.Trova<TextBox>(f, "txtTitolo").Text = titolo;
                Programma.Trova<Button>(f, pulsanteDialogo).PerformClick();
            };
            dialogo.Start();
            // The timer is already running, so the dialog this press opens is handled by its
            // ticks.
            Programma.Trova<Button>(agenda, pulsante).PerformClick();
        }
    }

    [Fact]
    public void Analyzer_runs_a_saved_analysis_through_the_grid()
    {
        // The JSON goes in as @p0, so its quotes need no escaping in the SQL text.
        p.Sql("INSERT INTO dbo.AnalisiSalvate (Nome, QuerySql, ConfigurazioneJson) VALUES ('Aliquote', 'SELECT CodiceIva, Aliquota FROM Tab_Iva', @p0)",
            "{\"Groups\":[],\"Aggregates\":[{\"ColumnName\":\"Aliquota\",\"AggregateType\":0}]}");
        var celle = (string)p.Esegui(() =>
        {
            using (var analisi = new AnalyzerForm())
            {
                analisi.Show();
                // Pending messages are processed before the run button is pressed.
                Application.DoEvents();
                Programma.Trova<Button>(analisi, "_runButton").PerformClick();
                // Every DataGridView inside the control named _grid is read, and all their cells
                // are flattened into one list.
                var griglie = analisi.Controls.Find("_grid", true).Single().Controls.OfType<DataGridView>();
                Programma.Esito(string.Join("|", griglie.SelectMany(g => g.Rows.Cast<DataGridViewRow>()).SelectMany(r => r.Cells.Cast<DataGridViewCell>()).Select(c => Convert.ToString(c.Value))));
            }
        });
        // Only membership is checked, so the grid's layout and any aggregate rows do not matter.
        Assert.Contains("22", celle.Split('|'));
    }

    [Fact]
    public void InitSum_counts_NULL_cells_as_zero()
    {
        Assert.Equal(12.5m, p.Esegui(() =>
        {
            var tabella = new DataTable();
            tabella.Columns.Add("EC", typeof(decimal));
            tabella.Rows.Add(12.5m);
            tabella.Rows.Add(DBNull.Value);
            // The grid is put on a shown form, so its rows are built from the DataSource before
            // InitSum reads them.
            using (var f = new Form())
            {
                var griglia = new DataGridView { DataSource = tabella };
                f.Controls.Add(griglia);
                f.Show();
                // With 12.5 and DBNull in column EC, a sum of 12.5 means the NULL cell added
                // nothing.
                Programma.Esito(griglia.InitSum("EC"));
            }
        }));
    }

    [Fact]
    public void Licence_date_is_kept_encrypted_in_SQLData_and_cleared_with_an_empty_value()
    {
        string data = DateTime.Today.ToString("dd/MM/yyyy");
        Assert.Equal(data + "|", p.Esegui(() =>
        {
            var rs = new RegSettings();
            // The date comes in through Programma.Dato, passed as the second argument of Esegui.
            rs.SetDataLicenza = (string)Programma.Dato();
            // A new instance reads the value from storage, not from the one that set it.
            string letta = new RegSettings().SetDataLicenza;
            // If the value read back appears as plain text in SyviVel.exe.config, it becomes "in
            // chiaro" and the comparison fails.
            if (System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyviVel.exe.config")).Contains(letta)) letta = "in chiaro";
            // An empty value must clear the date, so the second read gives "".
            rs.SetDataLicenza = "";
            Programma.Esito(letta + "|" + new RegSettings().SetDataLicenza);
        }, data));
    }
    [Fact]
    public void Licence_button_sends_the_PC_id_and_company_name_and_shows_the_refusal()
    {
        var schermo = ((string)p.Esegui(() =>
        {
            using (var impostazioni = new frmSettings())
            {
                impostazioni.Show();
                impostazioni.OpenTab(2);
                Programma.Trova<TextBox>(impostazioni, "txtRagione").Text = "Syvi Srl";
                impostazioni.OpenTab(3);
                Programma.Trova<Button>(impostazioni, "btnLicenza").PerformClick();
                // The three texts are joined with '|' and split again below, so none of them may
                // contain '|'.
                Programma.Esito(Programma.Trova<TextBox>(impostazioni, "txtLicenza").Text + "|" + impostazioni.Text + "|" + new RegSettings().SetDataLicenza);
            }
        })).Split('|');
        Assert.Equal("licenza=" + schermo[0] + " cliente=Syvi Srl", p.Licenze.Ricevuta());
        // The form's caption must carry the 403 refusal, and the licence date must stay empty.
        Assert.Contains("(403)", schermo[1]);
        Assert.Equal("", schermo[2]);
    }

    [Fact]
    public void Restaurant_statistics_sum_the_documents_003_writes()
    {
        // Two cash-desk documents as 003 writes them: cash 12,20 (2 x 5,00 + VAT, cost 1,50 each) and card 6,10.
        foreach (var d in new[] { new object[] { 1, 12.2m, 10m, 2.2m, 2f }, new object[] { 2, 6.1m, 5m, 1.1m, 1f } })
            p.Sql(@"INSERT INTO dbo.Tab_testa (Nfattura,IdTab_TipoPagamento,DataFattura,Data_Modifica,TipoDoc,NDocumento,Causale,idUtente,ImpRata,Anno,TotImponibile,TotIVA,Stampato)
VALUES (@p0,@p0,GETDATE(),GETDATE(),'R','R','R',1,@p1,YEAR(GETDATE()),@p2,@p3,0);
INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura,CodArt,Descrizione,Quantita,Unitario,Acquisto,Iva,Importo,Sconto,Sconto1,Sconto2,UnitarioIva,ImportoIva,UnitarioIvato,ComponenteCombo,ImportoStatistico)
VALUES (SCOPE_IDENTITY(),'PIZ','Margherita',@p4,5,1.5,'22',@p2,0,0,0,6.1,@p3,6.1,0,0)", d[0], d[1], d[2], d[3], d[4]);
        // Expected figures: 18,30 in total; IMPONIBILE 15 from 10 + 5; COSTI 4,50 from 3 items at
        // 1,50; MARGINE 10,50 from 15 − 4,50. Payment type 1 gives 12,20 in cash and type 2 gives
        // 6,10 electronic.
        string testi = (string)p.Esegui(() =>
        {
            using (var menu = new frmMain())
            using (var messaggi = new Timer { Interval = 200 })
            {
                messaggi.Tick += (s, e) => Programma.Risposta(DialogResult.OK);
                messaggi.Start();
                menu.Show();
                // The statistics item is searched among all drop-down items, and the form it opens
                // is then taken from OpenForms.
                menu.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.OfType<ToolStripItem>()).Single(v => v.Name == "mnuStatRistorante").PerformClick();
                var f = Application.OpenForms.OfType<StatisticheRistoranteForm>().Single();
                // The product grid is the first grid with both Articolo and Costi columns; its
                // first row is Margherita.
                var prodotti = Tutti(f).OfType<DataGridView>().First(g => g.Columns.Contains("Articolo") && g.Columns.Contains("Costi"));
                Programma.Esito(string.Join("|", Tutti(f).OfType<Label>().Select(l => l.Text)) + "#" +
                    string.Join("|", prodotti.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))));
            }
        });
        Func<decimal, string> euro = v => v.ToString("C2", new System.Globalization.CultureInfo("it-IT"));
        // Each expected piece is only searched for, so other labels and their order do not matter.
        // "DOCUMENTI|2|" needs the count label right after its title.
        foreach (var atteso in new[] { "DOCUMENTI|2|", euro(18.3m), "Contanti: " + euro(12.2m), "Elettronico: " + euro(6.1m), "IMPONIBILE|" + euro(15), "COSTI|" + euro(4.5m), "MARGINE|" + euro(10.5m), "#Margherita|3|15,0000|4,5" })
            Assert.True(testi.Contains(atteso), testi);
    }

    /// <summary>
    /// Walks depth-first and yields each control before its descendants.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Tutti(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Tutti(x)));
}
