using System;
using System.Configuration;
using System.Data.Common;
using System.Data.SqlClient;

namespace SyviVel
{
    /// <summary>
    /// Connessione dell'azienda in uso: la stringa SyviVel.Properties.Settings.ConnectionString del file di
    /// configurazione del programma (SyviVel.exe.Config).
    /// </summary>
    public static class GestioneConnessioneAziende
    {
        private const string NomeConnessione = "SyviVel.Properties.Settings.ConnectionString";

        /// <summary>
        /// Scrive la connessione nel file di configurazione in uso e ricarica la sezione; restituisce false se
        /// il file aveva già quella stringa (e non lo riscrive).
        /// </summary>
        public static bool ApplicaConnessione(string connessione)
        {
            ExeConfigurationFileMap mappa = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(mappa, ConfigurationUserLevel.None);
            ConnectionStringSettings voce = config.ConnectionStrings.ConnectionStrings[NomeConnessione];
            if (voce != null && voce.ConnectionString == connessione) return false;
            if (voce == null) config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(NomeConnessione, connessione, "System.Data.SqlClient"));
            else voce.ConnectionString = connessione;
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("connectionStrings");
            return true;
        }

        /// <summary>
        /// Restituisce una stringa per SqlClient. Una stringa OLE DB (Provider=SQLOLEDB / SQLNCLI11) perde il
        /// Provider e le parole chiave che SqlClient non conosce; "MARS Connection", "Use Encryption for Data" e
        /// "Initial File Name" passano ai loro nomi SqlClient. Con la stringa vuota la connessione si compone
        /// da server, database e credenziali (integrata: autenticazione Windows).
        /// </summary>
        public static string CreaConnessioneSql(string connessione, string server, string database, string utente, string password, bool integrata)
        {
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
            if (string.IsNullOrWhiteSpace(connessione))
            {
                b.DataSource = server;
                b.InitialCatalog = database;
                b.IntegratedSecurity = integrata;
                if (!integrata) { b.UserID = utente; b.Password = password; }
                return b.ConnectionString;
            }
            DbConnectionStringBuilder origine = new DbConnectionStringBuilder { ConnectionString = connessione };
            foreach (string chiave in origine.Keys)
            {
                object valore = origine[chiave];
                switch (chiave.ToLowerInvariant())
                {
                    case "provider": continue;
                    case "mars connection": b.MultipleActiveResultSets = Convert.ToBoolean(valore); continue;
                    case "use encryption for data": b.Encrypt = Convert.ToBoolean(valore); continue;
                    case "initial file name": b.AttachDBFilename = Convert.ToString(valore); continue;
                }
                try { b[chiave] = valore; }
                catch (ArgumentException) { }
                catch (FormatException) { }
            }
            return b.ConnectionString;
        }
    }
}
