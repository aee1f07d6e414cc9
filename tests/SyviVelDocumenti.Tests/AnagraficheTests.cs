/*
 * Runs the customer, article, maintenance-job, serial-number and bill-of-materials forms in xUnit
 * tests. Each test passes a static scenario to archivio.Esegui, with any data the scenario reads
 * back through Dato, and compares the result against what the scenario hands to Esito. It then
 * checks the stored rows with Sql. Scenarios find controls by name with Campo, press buttons with
 * Clic and type grid cells with Digita, all inside Schermo, whose text the scenarios treat as the
 * messages shown. IClassFixture gives every test in the class the same Archivio instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
using Xunit;
using static Archivio;
using static Griglia;

public class AnagraficheTests : IClassFixture<Archivio>
{
    readonly Archivio archivio;

    public AnagraficheTests(Archivio archivio) { this.archivio = archivio; }

    // In the program: a new customer typed into frmClienti (Dato: name, fiscal code), the fiscal code checked on
    // leaving its box, saved with the card's Save after setting the licence date; gives back the messages shown.
    static void NuovoCliente()
    {
        // The array is the second argument given to Esegui, with the name first and the fiscal
        // code second.
        var dati = (string[])Dato();
        new RegSettings().SetDataLicenza = DateTime.Now.ToString();
        Esito(Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.Show();
                foreach (var (campo, valore) in new[] { ("txtRagione", dati[0]), ("txtIndirizzo", "Via Po 2"), ("txtLocalita", "Torino"), ("txtProvincia", "TO"), ("txtCap", "10100"), ("txtCF", dati[1]) })
                    Campo<TextBox>(frm, campo).Text = valore;
                // txtCF_Leave is private, so it is reached through reflection with NonPublic. It
                // gets a null sender, because the check is triggered directly and not by moving
                // focus.
                typeof(frmClienti).GetMethod("txtCF_Leave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, EventArgs.Empty });
                Clic(frm, "button2");
            }
        }));
    }

    [Fact]
    public void Customer_is_saved_after_the_fiscal_code_check_and_refused_past_the_demo_cap_without_VAT_number()
    {
        // The expected text holds the invalid-code message followed by the completion message, so
        // a failed fiscal code check does not stop the save.
        Assert.Equal("Codice fiscale non valido\nRegistrazione completata.\n", archivio.Esegui(NuovoCliente, new[] { "Bianchi Srl", "RSSMRA85T10A562X" }));
        Assert.Equal("Registrazione completata.\n", archivio.Esegui(NuovoCliente, new[] { "Verdi Mario", "RSSMRA85T10A562S" }));
        Assert.Equal("RSSMRA85T10A562S", Sql("SELECT CodFiscale FROM Tab_Clienti WHERE Ragione = 'Verdi Mario'"));

        while ((int)Sql("SELECT MAX(IdCliente) FROM Tab_Clienti") < 50) Sql("INSERT INTO Tab_Clienti (Ragione) VALUES ('Riempimento')");
        // A null result and no saved row, checked on the next line, are what this case expects.
        Assert.Null(archivio.Esegui(NuovoCliente, new[] { "Oltre il limite", "" }));
        Assert.Equal(0, Sql("SELECT COUNT(*) FROM Tab_Clienti WHERE Ragione = 'Oltre il limite'"));
    }

    // In the program: a VAT number typed into frmClienti, the country left empty, its VIES button; gives back the name,
    // street and locality filled in and the messages shown.
    static void Vies()
    {
        string campi = null;
        string messaggi = Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.Show();
                // No country is typed, so the request path checked after the listener closes shows
                // which country the form uses by default.
                Campo<TextBox>(frm, "txtPiva").Text = "01234567897";
                Clic(frm, "VIES");
                campi = string.Join("|", new[] { "txtRagione", "txtIndirizzo", "txtLocalita" }.Select(c => Campo<TextBox>(frm, c).Text));
            }
        });
        // When Schermo returns nothing, the string ends in a bare separator, which is the trailing
        // bar the test expects.
        Esito(campi + "|" + messaggi);
    }

    [Fact]
    public void VIES_fills_the_name_and_address_of_an_Italian_VAT_number()
    {
        string chiesto = null;
        using (var vies = new HttpListener())
        {
            // The listener answers every request on ViesUrl with the same JSON and records the
            // path it was asked for.
            vies.Prefixes.Add(ViesUrl); vies.Start();
            new Thread(() =>
            {
                try
                {
                    // The loop ends only when GetContext throws, which happens once the using
                    // block disposes the listener. The empty catch lets the background thread end
                    // quietly.
                    while (true)
                    {
                        var c = vies.GetContext();
                        chiesto = c.Request.Url.AbsolutePath;
                        // The newline in the address separates the street from the postcode and
                        // town, which land in txtIndirizzo and txtLocalita.
                        byte[] risposta = Encoding.UTF8.GetBytes("{\"isValid\":true,\"name\":\"ROSSI IMPIANTI SRL\",\"address\":\"VIA ROMA 1\\n00100 ROMA RM\"}");
                        c.Response.OutputStream.Write(risposta, 0, risposta.Length); c.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            Assert.Equal("ROSSI IMPIANTI SRL|VIA ROMA 1|00100 ROMA RM|", archivio.Esegui(Vies));
        }
        // chiesto is set on the listener thread and read only after the listener is disposed, once
        // the form's request has been answered.
        Assert.Equal("/ms/IT/vat/01234567897", chiesto);
    }

    // In the program: a new article typed into frmArticolo and saved with its Save button.
    static void NuovoArticolo()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmArticolo())
            {
                frm.Show();
                // The list price is typed with a comma as the decimal separator and is stored as
                // 25.5, as the check below expects.
                foreach (var (campo, valore) in new[] { ("txtNome", "Valvola termostatica"), ("txtCod", "VT1"), ("txtListinoA", "25,5"), ("txtListinoB", "24"), ("txtListinoC", "23"), ("txtPrezzoForn", "12") })
                    Campo<TextBox>(frm, campo).Text = valore;
                Campo<ComboBox>(frm, "cboIVA").SelectedValue = "22";
                Clic(frm, "button2");
            }
        }));
    }

    [Fact]
    public void Article_is_saved()
    {
        Assert.Equal("Registrazione completata.\n", archivio.Esegui(NuovoArticolo));
        Assert.Equal(new object[] { "Valvola termostatica", "22", 25.5m, 12m }, new[] { "DescrArt", "ArtIva", "ListA", "PrezzoForn" }.Select(c => Sql("SELECT " + c + " FROM Tab_Articoli WHERE Cod = 'VT1'")).ToArray());
    }

    // In the program: customer 1's card, its maintenance tab, the first job selected and cloned ("Clona").
    static void ClonaLavorazione()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmClienti())
            {
                frm.LoadOrders(1);
                frm.Show();
                Campo<TabControl>(frm, "tabControl1").SelectedIndex = 2;
                var griglia = Campo<DataGridView>(frm, "dataGridLav");
                griglia.Rows[0].Selected = true;
                Clic(frm, "btnClonaManut");
            }
        }));
    }

    [Fact]
    public void Cloned_maintenance_job_keeps_customer_type_frequency_make_and_flags()
    {
        // The job's ids for type, frequency and make (2, 1, 3) all differ, so a clone that swapped
        // any of them would fail its count.
        Sql("INSERT INTO Tab_Mansione (DescrMansione) VALUES ('Caldaie'), ('Condizionatori');" +
            "INSERT INTO Tab_Cadenze (Descrizione) VALUES ('Annuale');" +
            "INSERT INTO Tab_Marche (NomeMarca) VALUES ('A'), ('B'), ('C');" +
            "INSERT INTO Tab_Lavorazione (IdCliente, IdMansione, IdCadenza, IdMarca, DescrLavora, NoteLavora, IndirizzoLav, LocalitaLav, PRLav, CAPLav, Stop, Altro, ConContratto) " +
            "VALUES (1, 2, 1, 3, 'Manutenzione', 'M-1', 'Via Roma 1', 'Roma', 'RM', '00100', 0, 'piano 2', 1)");

        Assert.Null(archivio.Esegui(ClonaLavorazione));
        // Each count is 2 because the original row and its clone must both match every condition.
        Assert.Equal(new object[] { 2, 2, 2, 2, 2 }, Array.ConvertAll(new[] { "IdCliente = 1", "IdMansione = 2", "IdCadenza = 1", "IdMarca = 3", "Altro = 'piano 2' AND ConContratto = 1 AND Stop = 0" }, w => Sql("SELECT COUNT(*) FROM Tab_Lavorazione WHERE " + w)));
    }

    // In the program: the serial numbers of article 1 (its "Matricole" button), two typed in the new row and saved.
    static void Matricole()
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmMatricoleART(1))
            {
                frm.Show();
                foreach (string matricola in new[] { "SN-001", "SN-002" }) Digita(Campo<DataGridView>(frm, "griglia"), -1, "Matricola", matricola);
                ((Button)frm.Controls.Find("btnSalva", false)[0]).PerformClick();
            }
        }));
    }

    // In the program: article 1's bill of materials (tab Distinta base) changed in its grid, then saved.
    static void SalvaDistinta(Action<Form, DataGridView> modifica)
    {
        Esito(Schermo(() =>
        {
            using (var frm = new frmArticolo())
            {
                frm.LoadArt(1);
                frm.Show();
                // The bill-of-materials page is selected before its grid is edited and saved.
                Campo<TabControl>(frm, "tabControl1").SelectedTab = Campo<TabPage>(frm, "tabPage4");
                modifica(frm, Campo<DataGridView>(frm, "dtgDistinta"));
                Clic(frm, "btnSalvaDistinta");
            }
        }));
    }

    // A line added, the component Dato picked in its list cell, a quantity of 2 typed.
    static void Distinta() => SalvaDistinta((frm, griglia) =>
    {
        Clic(frm, "btnAggiungiDistinta");
        // Dato supplies the component name shown in the list cell, here the article inserted by
        // the test.
        Digita(griglia, 0, "IdArticoloDistinta", (string)Dato(), "Quantita", "2");
    });

    // The first line selected and removed.
    static void RimuoviDistinta() => SalvaDistinta((frm, griglia) =>
    {
        // The first visible cell is used because DataGridView refuses a hidden cell as the current
        // cell.
        griglia.CurrentCell = griglia.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        Clic(frm, "btnRimuoviDistinta");
    });

    [Fact]
    public void Bill_of_materials_line_picked_and_typed_is_saved()
    {
        // The component must exist in Tab_Articoli for the picker cell to offer it by its
        // description.
        Sql("INSERT INTO Tab_Articoli (Cod, DescrArt, ArtIva, ListA) VALUES ('BRU1', 'Bruciatore', '22', 80)");

        Assert.Equal("Distinta base salvata.\n", archivio.Esegui(Distinta, "Bruciatore"));
        // The quantity is cast to int before concatenation, so 2 is compared as "2" and not as a
        // decimal with places.
        Assert.Equal("Bruciatore|2", Sql("SELECT d.Descrizione + '|' + CAST(CAST(d.Quantita AS int) AS varchar(10)) FROM Tab_Distinte d JOIN Tab_Articoli a ON a.IdArticolo = d.IdArticoloDistinta WHERE d.IdArticolo = 1 AND a.Cod = 'BRU1'"));
        // This step depends on the line saved just above, and it runs in the same test so the
        // order is fixed.
        Assert.Equal("Distinta base salvata.\n", archivio.Esegui(RimuoviDistinta));
        // A count of 0 means the removed line was the only one article 1 had.
        Assert.Equal(0, Sql("SELECT COUNT(*) FROM Tab_Distinte WHERE IdArticolo = 1"));
    }

    [Fact]
    public void Article_serial_numbers_are_saved()
    {
        Assert.Null(archivio.Esegui(Matricole));
        // LIKE 'SN-00%' matches both typed serials, so 2 confirms each one was saved.
        Assert.Equal(2, Sql("SELECT COUNT(*) FROM Tab_Matricole WHERE IdArticolo = 1 AND Matricola LIKE 'SN-00%'"));
    }
}
