/*
 * Checks two connection helpers of the program. ApplicaConnessione runs twice in a separate
 * AppDomain that has its own copy of the configuration file. A second AppDomain on that same file
 * then reads the stored connection string back, as the program would after a restart.
 * CreaConnessioneSql is checked by parsing its result with SqlConnectionStringBuilder.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using SyviVel;
using Xunit;

public class ConnessioneAziendeTests
{
    static void Applica()
    {
        var dominio = AppDomain.CurrentDomain;
        string nuova = (string)dominio.GetData("cs");
        // The same string is applied twice: the first call is expected to return true and the
        // second, with nothing left to change, false.
        dominio.SetData("esiti", new[] { GestioneConnessioneAziende.ApplicaConnessione(nuova), GestioneConnessioneAziende.ApplicaConnessione(nuova) });
    }

    /// <summary>
    /// Runs inside the restarted domain and hands the string read from its configuration file back
    /// through the "cs" slot.
    /// </summary>
    static void Leggi() { AppDomain.CurrentDomain.SetData("cs", ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString); }

    [Fact]
    public void ApplicaConnessione_rewrites_the_configuration_only_when_the_string_changes()
    {
        string config = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
        string nuova = "Data Source=127.0.0.1,1;Initial Catalog=Azienda2;User ID=sa;Password=x";
        var programma = Archivio.Riavvio(config, "cs", nuova);
        programma.DoCallBack(Applica);
        Assert.Equal(new[] { true, false }, programma.GetData("esiti"));
        AppDomain.Unload(programma);

        // The config file now exists, so Riavvio reuses the file the first domain rewrote; null
        // leaves "cs" empty until Leggi fills it.
        var riavviato = Archivio.Riavvio(config, "cs", null);
        riavviato.DoCallBack(Leggi);
        Assert.Equal(nuova, riavviato.GetData("cs"));
        AppDomain.Unload(riavviato);
        File.Delete(config);
    }

    [Fact]
    public void CreaConnessioneSql_turns_an_oledb_string_into_a_sqlclient_one()
    {
        string sql = GestioneConnessioneAziende.CreaConnessioneSql("Provider=SQLNCLI11;Data Source=SRV\\SQL;Initial Catalog=Ditta;Integrated Security=SSPI;Auto Translate=True;MARS Connection=True", null, null, null, null, false);

        var b = new SqlConnectionStringBuilder(sql);
        // The parsed values must survive the conversion: SSPI must come out as IntegratedSecurity
        // true and MARS Connection as MultipleActiveResultSets true, while the OLE DB keywords
        // Provider and Auto Translate must be gone.
        Assert.Equal(new object[] { "SRV\\SQL", "Ditta", true, true }, new object[] { b.DataSource, b.InitialCatalog, b.IntegratedSecurity, b.MultipleActiveResultSets });
        Assert.DoesNotContain("Provider", sql);
        Assert.DoesNotContain("Auto Translate", sql);
    }
}
