/*
 * Builds one database for a test class the way the application's start does. It gathers the .sql
 * files of both project folders into a fresh temporary folder, records their sorted names, creates
 * a database on its own server fixture and runs DatabaseUpdater over the folder on a separate STA
 * thread. The updater ends with a modal message box, so a WinForms timer on that thread captures
 * the box's text into Messaggio and closes it. The constructor throws if the thread runs past five
 * minutes or no message appeared. Scalar and Id then run parameterised SQL against the result, and
 * Dispose releases the server fixture.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// An empty stand-in database brought to the schema as SyviVel's start does: DatabaseUpdater over the Sql folder
// beside SyviVel.exe, which holds 007_SyviVel/Sql and (linked by SyviVel.csproj) 008_BeautySalon/Sql.
public sealed class SchemaDb : IDisposable
{
    readonly SqlServerFixture server = new SqlServerFixture();
    public string ConnectionString { get; }
    public string[] Scripts { get; }
    public string Messaggio { get; private set; }

    public SchemaDb()
    {
        // Climbs from the output folder until it finds a directory containing 007_SyviVel/Sql.
        var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!Directory.Exists(Path.Combine(root.FullName, "007_SyviVel", "Sql"))) root = root.Parent;
        // A new folder for each instance. File.Copy throws if both source folders hold a script
        // with the same name, so names must be unique across them.
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "schema-" + Guid.NewGuid().ToString("N"))).FullName;
        foreach (var f in Directory.GetFiles(Path.Combine(root.FullName, "007_SyviVel", "Sql"), "*.sql")
                 .Concat(Directory.GetFiles(Path.Combine(root.FullName, "008_BeautySalon", "Sql"), "*.sql")))
            File.Copy(f, Path.Combine(folder, Path.GetFileName(f)));
        // Names are sorted so they can be compared with the order DBVersion records.
        Scripts = Directory.GetFiles(folder, "*.sql").Select(Path.GetFileName).OrderBy(n => n).ToArray();
        ConnectionString = server.NewDatabase("Schema");

        // AggiornaDatabase ends with a modal MessageBox (success or error): a timer on the same UI thread
        // reads its text and closes it.
        var t = new Thread(() =>
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Mono's MessageBoxForm keeps the text in msgbox_text.
                    Messaggio = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string ?? form.Text;
                    form.Close(); timer.Stop(); break;
                }
            };
            timer.Start();
            // Blocks in the message box's modal loop, and that loop is what lets the timer's Tick
            // run on this thread.
            Updater.DatabaseUpdater.AggiornaDatabase(ConnectionString, folder);
            timer.Dispose();
        });
        // WinForms forms and message boxes need a single-threaded apartment on this thread.
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        // Join waits at most 300000 ms, that is five minutes.
        if (!t.Join(300000)) throw new TimeoutException("DatabaseUpdater did not end");
        if (Messaggio == null) throw new InvalidOperationException("DatabaseUpdater showed no message (is DISPLAY set?)");
    }

    public object Scalar(string sql, params object[] valori)
    {
        using (var c = new SqlConnection(ConnectionString))
        using (var cmd = new SqlCommand(sql, c))
        {
            // Parameters are named @p0, @p1 and so on in argument order; a null argument is sent
            // as DBNull.
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i] ?? DBNull.Value);
            c.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>
    /// Appends SCOPE_IDENTITY to the insert in the same batch, so it returns the identity that
    /// insert created, for example 1 for the first row of a new table.
    /// </summary>
    public int Id(string insert, params object[] valori) => Convert.ToInt32(Scalar(insert + "; SELECT CAST(SCOPE_IDENTITY() AS int)", valori));

    public void Dispose() => server.Dispose();
}
