using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using SyviVel;
using SyviVel.Classi;
using Updater;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A SyviVel archive on the stand-in brought to the schema of 007_SyviVel/Sql, with one customer and one article, and
// the program running in an AppDomain of its own whose configuration points both connection strings at it (the
// program reads them once; Mono does not reload a configuration section). In there the start of LoadingForm has
// run: shared connection open, document types and the company's VAT number loaded, it-IT culture. The program's VIES
// service (appSetting ViesUrl) is a free loopback address, ViesUrl, that a test answers on.
public class Archivio : IDisposable
{
    public static string Cs, ViesUrl;
    readonly SqlServerFixture server = new SqlServerFixture();
    readonly AppDomain programma;

    public Archivio()
    {
        Cs = server.NewDatabase("SyviVel");
        foreach (string script in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
            ScriptRunner.ExecuteSqlScript(Cs, script);
        Sql("INSERT INTO Tab_Clienti (Ragione, Indirizzo, Localita, Provincia, Cap, PIva) VALUES ('Rossi Impianti', 'Via Roma 1', 'Roma', 'RM', '00100', '01234567897');" +
            "INSERT INTO Tab_Articoli (Cod, DescrArt, ArtIva, ListA, PrezzoForn, CodBarre) VALUES ('CAL1', 'Caldaia murale', '22', 500, 300, '8001234567890')");
        var porta = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0); porta.Start();
        ViesUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)porta.LocalEndpoint).Port + "/"; porta.Stop();
        string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
        File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("<configuration>", "<configuration><connectionStrings>" +
            "<add name=\"SyviVel.Properties.Settings.ConnectionString\" providerName=\"System.Data.SqlClient\" connectionString=\"" + SecurityElement.Escape(Cs) + "\" />" +
            "<add name=\"proveEntities\" providerName=\"System.Data.EntityClient\" connectionString=\"" + SecurityElement.Escape("metadata=res://*/proveModel.csdl|res://*/proveModel.ssdl|res://*/proveModel.msl;provider=System.Data.SqlClient;provider connection string=\"" + Cs + "\"") + "\" />" +
            "</connectionStrings><appSettings><add key=\"ViesUrl\" value=\"" + ViesUrl + "\" /></appSettings>"));
        programma = AppDomain.CreateDomain("SyviVel", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
        programma.DoCallBack(Avvio);
    }

    static void Cultura() => Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");

    static void Avvio()
    {
        Cultura();
        Utility.ConnSQL.Open();
        Utility.CreateDocumenti();
        string[] sSplit = RegSettings.RicavaCFPIVA(Utility.ConnSQL).Split(' ');
        Utility.Piva = sSplit[0];
        Utility.CF = sSplit[1];
    }

    public void Dispose() { AppDomain.Unload(programma); server.Dispose(); }

    // Runs a job in the program with the given value (Dato() in there) and returns what the job gave back.
    public object Esegui(CrossAppDomainDelegate lavoro, object dato = null, object anno = null)
    {
        programma.SetData("dato", dato);
        programma.SetData("anno", anno);
        programma.SetData("esito", null);
        programma.DoCallBack(Cultura);
        programma.DoCallBack(lavoro);
        return programma.GetData("esito");
    }

    public static object Dato() => AppDomain.CurrentDomain.GetData("dato");
    public static void Esito(object valore) => AppDomain.CurrentDomain.SetData("esito", valore);

    public static object Sql(string sql, params object[] valori)
    {
        using (var cn = new SqlConnection(Cs))
        using (var cmd = new SqlCommand(sql, cn))
        {
            for (int i = 0; i < valori.Length; i++) cmd.Parameters.AddWithValue("@p" + i, valori[i]);
            cn.Open();
            return cmd.ExecuteScalar();
        }
    }

    // Runs a screen; each message box it shows is answered Yes (or closed) and its text kept (null: none). A dialog that
    // Dialogo takes (returns true for) is left to it.
    public static Func<Form, bool> Dialogo;

    public static string Schermo(Action azione)
    {
        string messaggio = null;
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                if (Dialogo != null && Dialogo(f)) continue;
                messaggio += (f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string ?? f.Text) + "\n";
                var si = f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                if (si != null) si.PerformClick(); else f.Close();
            }
        };
        System.Threading.ThreadExceptionEventHandler errore = (s, e) => messaggio += e.Exception + "\n";
        Application.ThreadException += errore;
        timer.Start();
        try { azione(); }
        catch (Exception ex) when (messaggio != null) { throw new Exception(messaggio, ex); }
        finally { timer.Dispose(); Application.ThreadException -= errore; }
        return messaggio;
    }

    public static T Campo<T>(object oggetto, string nome) => (T)oggetto.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oggetto);

    public static void Clic(object oggetto, string nome) => ((dynamic)Campo<object>(oggetto, nome)).PerformClick();
}
