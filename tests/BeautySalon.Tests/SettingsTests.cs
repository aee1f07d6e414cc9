/*
 * Checks Settings.Load's command-line handling. With --syvivel-config it takes the named SyviVel
 * connection string from that file and requires --utente as the audit user. Without it, it reads
 * BeautyDb and ClientiSql from the test app config. Parameter names match regardless of case,
 * accept "=value" or the next argument, and may appear only once.
 */
using System;
using System.Configuration;
using System.IO;
using BeautySalon.Data;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Each call writes a new temporary config that holds only that one connection string.
    /// </summary>
    static string SyviVelConfig()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
        File.WriteAllText(path, "<configuration><connectionStrings><add name=\"SyviVel.Properties.Settings.ConnectionString\" connectionString=\"Data Source=127.0.0.1,14330;Initial Catalog=Ditta2;User ID=sa;Password=x\" /></connectionStrings></configuration>");
        return path;
    }

    [Fact]
    public void Started_by_SyviVel_takes_its_connection_string_and_the_user()
    {
        var settings = Settings.Load(new[] { "--syvivel-config=" + SyviVelConfig(), "--utente", "7" });

        Assert.Equal("Data Source=127.0.0.1,14330;Initial Catalog=Ditta2;User ID=sa;Password=x", settings.ConnectionString);
        Assert.Equal(7, settings.IdUtenteAudit);
    }

    [Fact]
    public void Alone_it_reads_BeautyDb_and_ClientiSql_from_its_app_config()
    {
        // BEAUTY_SQL_CONNECTION is cleared first, so the expected string is the app config's
        // BeautyDb.
        Environment.SetEnvironmentVariable("BEAUTY_SQL_CONNECTION", null);

        var settings = Settings.Load(new string[0]);

        Assert.Equal(ConfigurationManager.ConnectionStrings["BeautyDb"].ConnectionString, settings.ConnectionString);
        Assert.Contains("127.0.0.1,14330", settings.ConnectionString);
        // With no --utente there is no audit user.
        Assert.Null(settings.IdUtenteAudit);
        Assert.StartsWith("SELECT IdCliente AS Id, Ragione AS Nome", settings.ClientiSql);
    }

    [Fact]
    public void Parameter_names_ignore_case_and_a_repeated_one_is_refused()
    {
        string config = SyviVelConfig();

        Assert.Equal(5, Settings.Load(new[] { "--SYVIVEL-CONFIG", config, "--UTENTE=5" }).IdUtenteAudit);
        // --utente=5 and --UTENTE=6 name the same parameter, so the second is refused as a
        // duplicate.
        var error = Assert.Throws<ConfigurationErrorsException>(() => Settings.Load(new[] { "--syvivel-config", config, "--utente=5", "--UTENTE=6" }));
        Assert.Contains("duplicato", error.Message);
    }

    [Fact]
    public void SyviVel_config_without_the_user_is_refused()
    {
        // A SyviVel config alone is refused, and the message names the missing --utente.
        var error = Assert.Throws<ConfigurationErrorsException>(() => Settings.Load(new[] { "--syvivel-config=" + SyviVelConfig() }));
        Assert.Contains("--utente", error.Message);
    }
}
