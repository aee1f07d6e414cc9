using System;
using System.Globalization;
using System.IO;
using System.Threading;

// The program keeps its state in statics (connection, licence flag, settings): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the program's settings file in a folder of its own and the it-IT culture the program sets at start.
static class Ambiente
{
    static Ambiente()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "ristorante-" + Guid.NewGuid().ToString("N")));
    }

    public static void Prepara()
    {
        Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
    }

    /// <summary>
    /// The management program's config that SyviVel passes with --syvivel-config: its connection
    /// and, when given, the licence value SQLData.
    /// </summary>
    public static string ConfigurazioneSyviVel(string sqlData, string connessione = "Data Source=127.0.0.1,1;Initial Catalog=SyviVel")
    {
        string percorso = Path.Combine(Path.GetTempPath(), "syvivel-" + Guid.NewGuid().ToString("N") + ".config");
        File.WriteAllText(percorso, "<?xml version=\"1.0\"?><configuration><connectionStrings><add name=\"SyviVel.Properties.Settings.ConnectionString\" connectionString=\""
            + connessione + "\"/></connectionStrings><appSettings>"
            + (sqlData == null ? string.Empty : "<add key=\"SQLData\" value=\"" + sqlData + "\"/>") + "</appSettings></configuration>");
        return percorso;
    }
}
