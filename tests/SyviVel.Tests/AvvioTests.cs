/*
 * Drives the program's start in the shared Programma domain. It checks that LoadingForm applied
 * the SQL scripts and opened the connection, logs in through frmLogin, runs Program.Main with a
 * timer answering its windows, and opens a menu screen in frmMain. Each job hands its result back
 * through Programma.Esito as a pipe-joined string.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyviVel;
using Xunit;

[Collection("SyviVel")]
public class AvvioTests
{
    readonly Programma p;
    public AvvioTests(Programma p) { this.p = p; }

    [Fact]
    public void LoadingForm_brings_the_empty_archive_to_the_schema_and_loads_the_document_types()
    {
        // One DBVersion row is expected per .sql file in the Sql folder, so a script that was not
        // applied makes the counts differ.
        int script = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"), "*.sql").Length;
        Assert.Equal(script, p.Sql("SELECT COUNT(*) FROM DBVersion"));
        Assert.Equal("Fattura|True", p.Esegui(() => Programma.Esito(
            Utility.RicavaParametriDoc("F", Utility.DocumentiEnumParametri.TipiFatture) + "|" + (Utility.ConnSQL.State == System.Data.ConnectionState.Open))));
    }

    [Fact]
    public void Login_accepts_a_stored_user_and_refuses_a_wrong_password()
    {
        // OUTPUT INSERTED.idUtente returns the new key, which an accepted login must leave in
        // Utility.idUtenteConnesso.
        int id = Convert.ToInt32(p.Sql("INSERT INTO dbo.Utenti (Username, Password) OUTPUT INSERTED.idUtente VALUES ('mario', 'Pwd-1')"));
        // A wrong password shows the error text, leaves the id at 0 and keeps the form visible.
        // The right one clears the text, sets the id and hides the form.
        Assert.Equal("Utente o password errati.|0|True", p.Esegui(() => Programma.Esito(Accedi("mario", "Pwd-2"))));
        Assert.Equal("|" + id + "|False", p.Esegui(() => Programma.Esito(Accedi("mario", "Pwd-1"))));
    }

    static string Accedi(string utente, string password)
    {
        // Reset first, so an id left by an earlier login cannot make a refused attempt look
        // accepted.
        Utility.idUtenteConnesso = 0;
        using (var login = new frmLogin())
        {
            login.Show();
            var errore = Programma.Trova<Label>(login, "lblErrore");
            Programma.Trova<TextBox>(login, "txtUtente").Text = utente;
            Programma.Trova<TextBox>(login, "txtPassword").Text = password;
            Programma.Trova<Button>(login, "btnAccedi").PerformClick();
            return errore.Text + "|" + Utility.idUtenteConnesso + "|" + login.Visible;
        }
    }

    // Program.Main from the start: the updater's message box answered, the login's Esci pressed once (a login still
    // there afterwards is closed), a main window closed; gives back the windows met.
    [Fact]
    public void Esci_ends_the_login_and_the_program_opens_no_main_window()
    {
        Assert.Equal("frmLogin", p.Esegui(() =>
        {
            Utility.idUtenteConnesso = 0;
            string aperte = "";
            // This Windows Forms timer ticks inside the message loop that Main runs, so it can act
            // while Invoke is still blocked.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    Programma.Risposta(DialogResult.OK);
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is frmLogin || f is frmMain).ToList())
                    {
                        // Only the first login met gets Esci. Once aperte is no longer empty, any
                        // later login or frmMain is simply closed.
                        if (f is frmLogin && aperte == "") Programma.Trova<Button>(f, "btnEsci").PerformClick(); else f.Close();
                        aperte += f.GetType().Name + " ";
                    }
                };
                timer.Start();
                // Main is static and non-public, so it is reached by reflection. Invoke returns
                // only when Main does.
                typeof(frmLogin).Assembly.GetType("SyviVel.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            Programma.Esito(aperte.Trim());
        }));
    }

    [Fact]
    public void FrmMain_opens_a_screen_of_its_menu_as_an_MDI_child()
    {
        Assert.Equal("frm_Iva", p.Esegui(() =>
        {
            using (var main = new frmMain())
            {
                main.Show();
                // Searches the drop-down of every top-level menu for mnuIva. Single throws if the
                // item is missing or repeated.
                main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(v => v.DropDownItems.Find("mnuIva", false)).Single().PerformClick();
                Programma.Esito(main.MdiChildren.Single().Name);
            }
        }));
    }
}
