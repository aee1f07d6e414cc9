/*
 * Builds the runtime Settings from start-up arguments plus the application configuration, throwing
 * ConfigurationErrorsException for every invalid case. The connection string comes from one of two
 * sources. With --syvivel-config it is read from an external config file. Otherwise it comes from
 * the BEAUTY_SQL_CONNECTION environment variable, falling back to the BeautyDb entry. The audit
 * user is taken from --utente or from the IdUtenteAudit app setting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace BeautySalon.Data
{
    public class Settings
    {
        public string ConnectionString { get; set; }
        public string ClientiSql { get; set; }
        public bool TurniConTipo { get; set; }
        public int? IdUtenteAudit { get; set; }

        /// <summary>
        /// Equivalent to starting with no arguments, so only the environment and the application
        /// configuration are consulted.
        /// </summary>
        public static Settings Load()
        {
            return Load(new string[0]);
        }

        /// <summary>
        /// Only --syvivel-config and --utente are accepted, as "--key=value" or "--key value"; any
        /// other key throws. Quotes and spaces around the value are stripped.
        /// </summary>
        public static Settings Load(string[] args)
        {
            // Case-insensitive keys, so "--UTENTE" is accepted and also counts as a duplicate of
            // "--utente".
            var valori = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            args = args ?? new string[0];
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                var separatore = arg.IndexOf('=');
                var chiave = separatore >= 0 ? arg.Substring(0, separatore) : arg;
                if (!valori.Comparer.Equals(chiave, "--syvivel-config") && !valori.Comparer.Equals(chiave, "--utente"))
                    throw new ConfigurationErrorsException("Parametro di avvio non riconosciuto: " + chiave);

                // Without '=', the next argument is taken as the value unless it starts with "--".
                // For example, ["--utente", "5"] consumes both entries and skips the index past
                // "5". In ["--utente", "--syvivel-config=x"] the value is empty, so the next check
                // throws.
                var valore = separatore >= 0 ? arg.Substring(separatore + 1)
                    : i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "";
                valore = valore.Trim().Trim('"');
                // A key given twice is rejected even when both values are identical.
                if (string.IsNullOrWhiteSpace(valore) || valori.ContainsKey(chiave)) throw new ConfigurationErrorsException("Parametro mancante o duplicato: " + chiave);
                valori.Add(chiave, valore);
            }
            var haConfigurazionePortabile = valori.TryGetValue("--syvivel-config", out var syviVelConfig);
            int? idUtente = null;
            if (valori.TryGetValue("--utente", out var idUtenteTesto))
            {
                // Only positive integers pass: "0", "-3" or "abc" all throw.
                if (!int.TryParse(idUtenteTesto, out var id) || id <= 0) throw new ConfigurationErrorsException("Il parametro --utente deve contenere un identificativo valido.");
                idUtente = id;
            }
            else
            {
                // An external config file demands an explicit user. Without one, an unparsable or
                // non-positive IdUtenteAudit setting is silently ignored, leaving the user null.
                if (haConfigurazionePortabile) throw new ConfigurationErrorsException("Avviare BeautySalon da SyviVel specificando anche --utente.");
                if (int.TryParse(ConfigurationManager.AppSettings["IdUtenteAudit"], out var id) && id > 0) idUtente = id;
            }

            string connessione;
            if (haConfigurazionePortabile)
            {
                if (!File.Exists(syviVelConfig)) throw new ConfigurationErrorsException("Il file di configurazione SyviVel non è disponibile.");
                try
                {
                    // A relative path is resolved against the current working directory.
                    var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.GetFullPath(syviVelConfig) };
                    var configurazione = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                    var impostazioniSyviVel = configurazione.ConnectionStrings.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"];
                    // The bare exception only jumps to the catch below. That catch also turns any
                    // configuration error raised while opening the mapped file into the same
                    // single message.
                    if (impostazioniSyviVel == null || string.IsNullOrWhiteSpace(impostazioniSyviVel.ConnectionString)) throw new ConfigurationErrorsException();
                    connessione = impostazioniSyviVel.ConnectionString;
                }
                catch (ConfigurationErrorsException)
                {
                    throw new ConfigurationErrorsException("Impossibile leggere SyviVel.Properties.Settings.ConnectionString nel file di configurazione indicato.");
                }
            }
            else
            {
                var impostazioni = ConfigurationManager.ConnectionStrings["BeautyDb"];
                // A set environment variable takes precedence over the BeautyDb entry in the
                // configuration file.
                connessione = Environment.GetEnvironmentVariable("BEAUTY_SQL_CONNECTION") ?? (impostazioni == null ? null : impostazioni.ConnectionString);
            }
            // This one check covers both branches, including an empty BeautyDb value or no source
            // at all.
            if (string.IsNullOrWhiteSpace(connessione)) throw new ConfigurationErrorsException("Configurare BeautyDb oppure avviare BeautySalon con --syvivel-config e --utente.");

            // ClientiSql falls back to a built-in client query when not configured, and
            // TurniConTipo is always true.
            return new Settings
            {
                ConnectionString = connessione,
                ClientiSql = ConfigurationManager.AppSettings["ClientiSql"] ?? "SELECT IdCliente AS Id, Ragione AS Nome FROM dbo.Tab_Clienti ORDER BY Ragione",
                TurniConTipo = true, IdUtenteAudit = idUtente
            };
        }
    }
}
