using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Updater;
using Xunit;

// The tests share the program's configuration file and one SQL Server stand-in: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh SyviVel archive on the stand-in, brought to the schema by the suite's script runner (007_SyviVel/Sql),
// in the it-IT culture and with the X display the program runs with.
static class Archivio
{
    public static string Nuovo(SqlServerFixture server)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
        string cs = server.NewDatabase("SyviVel");
        foreach (string script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            ScriptRunner.ExecuteSqlScript(cs, script);
        return cs;
    }

    public static object Esegui(string cs, string sql, params object[] valori)
    {
        using (var cn = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, cn))
        {
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            cn.Open();
            return cmd.ExecuteScalar();
        }
    }

    // The program after a restart: a new AppDomain reading its own copy of the configuration file (Mono's
    // ConfigurationManager does not reread a section it has loaded; the program restarts after changing company).
    public static AppDomain Riavvio(string config, string dato, object valore)
    {
        if (!File.Exists(config)) File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, config);
        var dominio = AppDomain.CreateDomain("SyviVel", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        dominio.SetData(dato, valore);
        return dominio;
    }

    public static DataRow Riga(string cs, string sql)
    {
        var tabella = new DataTable();
        using (var da = new SqlDataAdapter(sql, cs)) da.Fill(tabella);
        return tabella.Rows.Cast<DataRow>().Single();
    }

    public static T Trova<T>(Control form, string nome) where T : Control => (T)form.Controls.Find(nome, true).Single();
}
