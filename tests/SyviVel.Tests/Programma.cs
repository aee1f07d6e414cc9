using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using SyviVel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// SyviVel started on an empty archive of the stand-in: the program runs in an AppDomain of its own whose configuration
// points the connection string at that archive (the program reads it once) and LicenzaServerUrl at the licence
// server stand-in, and LoadingForm has run there as Program.Main runs it. Jobs run in that domain (static methods);
// values cross through SetData/GetData.
public class Programma : IDisposable
{
    public string Cs;
    readonly SqlServerFixture server = new SqlServerFixture();
    public readonly LicenseServerFixture Licenze = new LicenseServerFixture();
    readonly AppDomain dominio;

    public Programma()
    {
        Cs = server.NewDatabase("SyviVel");
        string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
        File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("<configuration>", "<configuration><connectionStrings>" +
            "<add name=\"SyviVel.Properties.Settings.ConnectionString\" providerName=\"System.Data.SqlClient\" connectionString=\"" + SecurityElement.Escape(Cs) + "\" /></connectionStrings>" +
            "<appSettings><add key=\"LicenzaServerUrl\" value=\"" + Licenze.Url + "\" /></appSettings>"));
        dominio = AppDomain.CreateDomain("SyviVel", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        Esegui(Avvio);
    }

    // The start as Program.Main runs it, with the database updater's message boxes answered.
    static void Avvio()
    {
        using (var risposte = new System.Windows.Forms.Timer { Interval = 200 })
        {
            risposte.Tick += (s, e) => Risposta(DialogResult.OK);
            risposte.Start();
            Application.Run(new LoadingForm());
        }
    }

    // Closes the open message box or dialog, if any, with the given answer.
    public static void Risposta(DialogResult risposta)
    {
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
        {
            f.DialogResult = risposta;
            f.Close();
        }
    }

    public object Esegui(CrossAppDomainDelegate lavoro, object dato = null)
    {
        dominio.SetData("dato", dato);
        dominio.SetData("esito", null);
        dominio.DoCallBack(Cultura);
        dominio.DoCallBack(lavoro);
        return dominio.GetData("esito");
    }

    static void Cultura() => Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
    public static object Dato() => AppDomain.CurrentDomain.GetData("dato");
    public static void Esito(object valore) => AppDomain.CurrentDomain.SetData("esito", valore);
    public static T Trova<T>(Control form, string nome) where T : Control => (T)form.Controls.Find(nome, true).Single();

    public object Sql(string sql, params object[] valori)
    {
        using (var cn = new SqlConnection(Cs))
        using (var cmd = new SqlCommand(sql, cn))
        {
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            cn.Open();
            return cmd.ExecuteScalar();
        }
    }

    public void Dispose() { AppDomain.Unload(dominio); server.Dispose(); Licenze.Dispose(); }
}

[CollectionDefinition("SyviVel")]
public class ProgrammaCollection : ICollectionFixture<Programma> { }
