/*
 * Tests that the company credentials saved by frmCredenzialiADE can be read back by LormeVan's
 * repository. Each test instance builds its own database and points the test host's already loaded
 * connection string at it. It then runs every SQL script in name order. The form is driven in the
 * test's own domain and the result is checked with direct SQL.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyviVel.DC;
using Updater;
using Xunit;

public class CredenzialiAdeTests : IDisposable
{
    readonly SqlServerFixture server = new SqlServerFixture();
    readonly string cs;

    public CredenzialiAdeTests()
    {
        // Set before anything else, so the forms and scripts run with Italian formatting.
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
        cs = server.NewDatabase("SyviVel");
        // The test host has read App.config already: the connection string is pointed at the new database here.
        var c = ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"];
        // Connection strings loaded from configuration are read-only. Clearing the private flag
        // lets the next line change the value without an exception.
        typeof(ConfigurationElement).GetField("readOnly", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, false);
        c.ConnectionString = cs;
        // Ordinal order keeps the scripts in name order whatever the culture set above.
        foreach (string script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            ScriptRunner.ExecuteSqlScript(cs, script);
    }

    [Fact]
    public void Credentials_saved_by_the_form_are_read_back_by_LormeVan()
    {
        // The instance is not kept; only what its setters store matters to the form.
        new SyviVel.Classi.RegSettings { EnableDC = true, AutoLormeVan = false };
        using (var form = new frmCredenzialiADE())
        {
            form.Show();
            // Typed in each field, as the user does before pressing Salva.
            foreach (var (nome, valore) in new[] { ("txtCodFiscale", "RSSMRA80A01H501U"), ("txtPiva", "01234567897"), ("txtPinAde", "1234567890"), ("txtPWDADE", "Segreta.1") })
                ((TextBox)form.Controls.Find(nome, true).Single()).Text = valore;
            ((CheckBox)form.Controls.Find("ckeSocieta", true).Single()).Checked = true;
            ((Button)form.Controls.Find("button1", true).Single()).PerformClick();
        }

        using (var cn = new System.Data.SqlClient.SqlConnection(cs))
        {
            cn.Open();
            // The last company read back is expected to be the one the form saved.
            var a = new LormeVan.Classi.AziendaRepository(cn).LeggiAziende().Last();
            // The repository must return the typed values, the password included, with the
            // checkbox read as SocietaADE.
            Assert.Equal("RSSMRA80A01H501U|01234567897|1234567890|Segreta.1|True", string.Join("|", a.CodFiscale, a.PIva, a.PinAgenzia, a.PwdAgenzia, a.SocietaADE));
            // Stored encrypted, not as typed.
            using (var cmd = new System.Data.SqlClient.SqlCommand("SELECT PwdAgenzia FROM Azienda WHERE ID = 1", cn))
                Assert.NotEqual("Segreta.1", cmd.ExecuteScalar());
        }
    }

    public void Dispose() => server.Dispose();
}
