/*
 * Checks the updater's two database paths on fresh databases. ScriptRunner.ExecuteSqlScript splits
 * a file at GO lines and runs the batches in order. DatabaseUpdater.AggiornaDatabase applies each
 * .sql file of a folder and records it in DBVersion. Because it ends in a modal message box, it
 * runs on an STA thread where a WinForms timer closes the first open form and hands back its
 * caption.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Updater;
using Xunit;

public class UpdaterDatabaseTests : IClassFixture<SqlServerFixture>
{
    readonly SqlServerFixture server;
    public UpdaterDatabaseTests(SqlServerFixture f) { server = f; }

    static object Scalar(string cs, string sql)
    {
        using (var c = new SqlConnection(cs)) { c.Open(); return new SqlCommand(sql, c).ExecuteScalar(); }
    }
    static string Temp(string name, string text)
    {
        // Each call gets a unique folder, so the scripts of different tests never mix; the folder
        // is returned, not the file.
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"))).FullName;
        File.WriteAllText(Path.Combine(dir, name), text);
        return dir;
    }

    [Fact]
    public void ScriptRunner_runs_update_sql_batch_by_batch_and_names_the_failing_batch()
    {
        var cs = server.NewDatabase("Upd");
        // The script uses three separator forms: a bare GO, GO followed by a comment, and
        // lowercase go. CREATE VIEW must be alone in its batch, so the view exists only if every
        // split happens.
        var dir = Temp("update.sql", "CREATE TABLE dbo.Tab_Nuova (Id int IDENTITY(1,1) PRIMARY KEY, Nome nvarchar(50) NOT NULL)\r\nGO\r\n" +
            "CREATE VIEW dbo.V_Nuova AS SELECT Id, UPPER(Nome) AS Nome FROM dbo.Tab_Nuova\r\nGO -- vista\r\nINSERT INTO dbo.Tab_Nuova (Nome) VALUES (N'uno')\r\ngo\r\n");
        ScriptRunner.ExecuteSqlScript(cs, Path.Combine(dir, "update.sql"));
        Assert.Equal("UNO", Scalar(cs, "SELECT Nome FROM dbo.V_Nuova"));

        File.WriteAllText(Path.Combine(dir, "bad.sql"), "SELECT 1\r\nGO\r\nINSERT INTO dbo.Manca VALUES (1)\r\nGO\r\n");
        var ex = Assert.Throws<Exception>(() => ScriptRunner.ExecuteSqlScript(cs, Path.Combine(dir, "bad.sql")));
        // Batches are counted from 1, so SELECT 1 is batch 1; the message must quote the failing
        // batch's own text after "n. 2:".
        Assert.Contains("n. 2:" + Environment.NewLine + "INSERT INTO dbo.Manca VALUES (1)", ex.Message);
        // 208 is SQL Server's invalid object name error, and the original SqlException must be
        // kept as the inner exception.
        Assert.Equal(208, ((SqlException)ex.InnerException).Number);
    }

    [Fact]
    public void AggiornaDatabase_applies_each_script_once_and_records_it_in_DBVersion()
    {
        var cs = server.NewDatabase("Upd");
        var dir = Temp("001_tabelle.sql", "CREATE TABLE Tab_Log (Id int IDENTITY(1,1) PRIMARY KEY, Testo nvarchar(100))");
        File.WriteAllText(Path.Combine(dir, "002_dati.sql"), "INSERT INTO Tab_Log (Testo) VALUES ('applicato')");
        // The folder is run twice and each run shows an "Updater" box. Tab_Log ending with one row
        // shows that the second run applied neither script again.
        Assert.Equal(new[] { "Updater", "Updater" }, new[] { RunClosingMessageBox(cs, dir), RunClosingMessageBox(cs, dir) });
        Assert.Equal(1, (int)Scalar(cs, "SELECT COUNT(*) FROM Tab_Log"));
        // FOR XML PATH joins the names in Id order, so the scripts must be recorded in file-name
        // order.
        Assert.Equal("001_tabelle.sql,002_dati.sql", Scalar(cs, "SELECT STUFF((SELECT ',' + ScriptName FROM DBVersion ORDER BY Id FOR XML PATH('')), 1, 1, '')"));
        Assert.Equal(0, (int)Scalar(cs, "SELECT COUNT(*) FROM DBVersion WHERE DataEsecuzione IS NULL"));
    }

    [Fact]
    public void AggiornaDatabase_runs_a_script_with_GO_lines_in_one_transaction_and_records_it()
    {
        var cs = server.NewDatabase("Upd");
        string script = "CREATE TABLE dbo.Tab_Voci (Id int IDENTITY(1,1) PRIMARY KEY, Nome nvarchar(50))\r\nGO\r\n" +
            "CREATE VIEW dbo.V_Voci AS SELECT Id, UPPER(Nome) AS Nome FROM dbo.Tab_Voci\r\nGO\r\nINSERT INTO dbo.Tab_Voce (Nome) VALUES (N'uno')\r\nGO\r\n";
        var dir = Temp("001_vista.sql", script);
        // The last batch names a missing table: nothing of the script is left and it is not recorded.
        Assert.Equal("Updater", RunClosingMessageBox(cs, dir));
        // Both counts are built into one string: sysobjects rows for the table and the view, then
        // DBVersion rows. "0|0" means even the committed-looking CREATE batches were undone.
        Assert.Equal("0|0", Scalar(cs, "SELECT CAST((SELECT COUNT(*) FROM sysobjects WHERE name IN ('Tab_Voci', 'V_Voci')) AS varchar(10)) + '|' + CAST((SELECT COUNT(*) FROM DBVersion) AS varchar(10))"));

        // The failing batch corrected: the next start applies the whole script.
        File.WriteAllText(Path.Combine(dir, "001_vista.sql"), script.Replace("Tab_Voce ", "Tab_Voci "));
        Assert.Equal("Updater", RunClosingMessageBox(cs, dir));
        Assert.Equal("001_vista.sql", Scalar(cs, "SELECT ScriptName FROM DBVersion"));
        Assert.Equal("UNO", Scalar(cs, "SELECT Nome FROM dbo.V_Voci"));
    }

    // AggiornaDatabase ends with a modal MessageBox: a timer on the same UI thread closes it and returns its caption.
    static string RunClosingMessageBox(string cs, string dir)
    {
        // The caption stays null if no form opened before AggiornaDatabase returned, which makes
        // the callers' asserts fail.
        string caption = null;
        var t = new Thread(() =>
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            // The loop breaks after the first open form and stops the timer, so one box is closed
            // per call.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) { caption = f.Text; f.Close(); timer.Stop(); break; } };
            timer.Start();
            DatabaseUpdater.AggiornaDatabase(cs, dir);
            timer.Dispose();
        });
        // The timer and the message box need an STA thread with a message loop, which the modal
        // box supplies.
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        // The 60 s bound turns a box that never closes into a test failure instead of a hang.
        Assert.True(t.Join(60000));
        return caption;
    }
}
