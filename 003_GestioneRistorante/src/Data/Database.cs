/*
 * Holds the database connection string and a few configuration values for the rest of the program.
 * A connection read from an external configuration file by ImpostaConnessioneDaConfigurazione
 * takes precedence over the application's own RistoranteDb entry. That call must come before
 * ConnectionString is read for the override to apply. The SQLData path uses the same precedence
 * and otherwise falls back to SyviVel.exe.Config next to the executable, while the two numeric ids
 * come from the application's appSettings with fixed defaults.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;

namespace GestioneRistorante.Data
{
    public static class Database
    {
        /// <summary>
        /// Set only by ImpostaConnessioneDaConfigurazione; while it is empty, ConnectionString
        /// reads the application's own configuration instead.
        /// </summary>
        private static string connessioneEsterna;
        private static string sqlDataEsterno;
        /// <summary>
        /// A missing file or an absent or blank connection entry throws before either field is
        /// assigned, so the previously stored values stay in effect.
        /// </summary>
        public static void ImpostaConnessioneDaConfigurazione(string percorsoConfigurazione)
        {
            if (string.IsNullOrWhiteSpace(percorsoConfigurazione) || !File.Exists(percorsoConfigurazione))
                throw new ConfigurationErrorsException("Il file di configurazione del gestionale non è disponibile.");
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = percorsoConfigurazione;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            ConnectionStringSettings settings = config.ConnectionStrings.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"];
            if (settings == null || string.IsNullOrWhiteSpace(settings.ConnectionString))
                throw new ConfigurationErrorsException("Nel file del gestionale manca la connessione SyviVel.Properties.Settings.ConnectionString.");
            connessioneEsterna = settings.ConnectionString;
            KeyValueConfigurationElement percorso = config.AppSettings.Settings["SQLData"];
            // A missing SQLData key is stored as empty, so the SQLData property falls back to
            // SyviVel.exe.Config.
            sqlDataEsterno = percorso == null ? string.Empty : percorso.Value;
        }
        public static string ConnectionString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(connessioneEsterna)) return connessioneEsterna;
                ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["RistoranteDb"];
                if (settings == null || string.IsNullOrWhiteSpace(settings.ConnectionString))
                    throw new ConfigurationErrorsException("Manca la connessione 'RistoranteDb' nel file di configurazione.");
                return settings.ConnectionString;
            }
        }
        public static string SQLData
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(sqlDataEsterno)) return sqlDataEsterno;
                // Se non impostato, legge il valore dal .config di SyviVel nella cartella del programma.
                string percorso = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyviVel.exe.Config");
                // A missing file, a missing key and any error while reading the file all yield an
                // empty string, so callers get an empty value instead of an exception.
                if (!File.Exists(percorso)) return string.Empty;
                try
                {
                    ExeConfigurationFileMap map = new ExeConfigurationFileMap();
                    map.ExeConfigFilename = percorso;
                    Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                    KeyValueConfigurationElement elemento = config.AppSettings.Settings["SQLData"];
                    return elemento == null ? string.Empty : elemento.Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Opens and immediately closes a connection; any failure from Open or from
        /// ConnectionString reaches the caller, which is how a bad connection is reported.
        /// </summary>
        public static void VerificaConnessione()
        {
            using (SqlConnection connessione = new SqlConnection(ConnectionString))
            {
                connessione.Open();
            }
        }

        public static int IdStatoOrdineAperto
        {
            get
            {
                int id;
                // A missing or non-integer setting falls back to 3, and the value is read again on
                // every access rather than cached.
                return int.TryParse(ConfigurationManager.AppSettings["IdStatoOrdineAperto"], out id) ? id : 3;
            }
        }

        public static int IdArticoloCoperto
        {
            get
            {
                int id;
                // Same rule with a default of 0, e.g. a setting of "abc" returns 0.
                return int.TryParse(ConfigurationManager.AppSettings["IdArticoloCoperto"], out id) ? id : 0;
            }
        }
    }
}
