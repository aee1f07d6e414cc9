/*
 * Holds shared database state and helpers. It keeps one application-wide SqlConnection built from
 * the configured connection string and one SqlCommand bound to it. RicavaValoreIntero and both
 * RicavaNumero overloads reuse that command, replacing its text and parameters on each call.
 * CreateDocumenti fills static lists of document types and company data from the database, and
 * logs any error without rethrowing it. Log appends timestamped lines to one file per day under
 * the application's Logs folder. The remaining methods format values for SQL text and display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LormeVan.Classi;
using System.Data.SqlClient;
using LormeVan.DC;
using System.IO;

namespace LormeVan
{
    class Utility
    {

        /// <summary>
        /// Filled by CreateDocumenti, which only appends, so each call adds the same rows again.
        /// </summary>
        private static List<TipiDocumenti> arrayDocumenti = new List<TipiDocumenti>();

        /// <summary>
        /// Filled from the Azienda row with ID 1, with the agency PIN and password decrypted, so
        /// the first entry comes from the first load.
        /// </summary>
        public static List<AziendaInUso> ArrayAziendaInUso = new List<AziendaInUso>();

        /// <summary>
        /// Read when the class is first used. A missing connection string entry makes that first
        /// use fail with a TypeInitializationException.
        /// </summary>
        public static string ConString = System.Configuration.ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString;

        /// <summary>
        /// Created but not opened here. Methods that call ExecuteScalar or ExecuteReader on it need
        /// it to be open already.
        /// </summary>
        public static SqlConnection ConnSQL = new SqlConnection(Utility.ConString);

        public static SqlCommand command = new SqlCommand() { Connection = ConnSQL };

        

        public static int idUtenteConnesso = 0;

        public static string Piva = "";

        public static string CF = "";

        /// <summary>
        /// SqlDataAdapter.Fill opens a closed connection and closes it again, so this method works
        /// with ConnSQL open or closed. A DBNull in a bool column makes Field&lt;bool&gt; throw,
        /// which ends the load with the lists partly filled.
        /// </summary>
        public static void CreateDocumenti(SqlConnection ConnessioneSQL)
        {
            try
            {
                var adapter = new SqlDataAdapter("Select Identificativo,TipiFatture,Numerazione,LetteraNum,dare From Documenti order by ID", ConnessioneSQL);
                var cmb = new SqlCommandBuilder(adapter);
                var dataset = new DataTable();
                adapter.Fill(dataset);
                TipiDocumenti t;


                foreach (System.Data.DataRow dataRow in dataset.Rows)
                {

                    t = new TipiDocumenti();
                    t.Identificativo = dataRow.Field<string>("Identificativo");
                    t.TipiFatture = dataRow.Field<string>("TipiFatture");
                    t.Numerazione = dataRow.Field<string>("Numerazione");
                    t.LetteraNum = dataRow.Field<string>("LetteraNum");
                    t.Dare = dataRow.Field<bool>("dare");
                    arrayDocumenti.Add(t);
                }

                //Azienda
                adapter = new SqlDataAdapter("SELECT * FROM Azienda where ID = 1", ConnessioneSQL);
                cmb = new SqlCommandBuilder(adapter);
                dataset = new DataTable();
                adapter.Fill(dataset);
                AziendaInUso a;
                foreach (DataRow dataRow in dataset.Rows)
                {
                    a = new AziendaInUso();
                    a.Ragione = dataRow.Field<string>("Ragione");
                    a.CAP = dataRow.Field<string>("CAP");
                    a.Indirizzo = dataRow.Field<string>("Indirizzo");
                    a.Localita = dataRow.Field<string>("Localita");
                    a.PR = dataRow.Field<string>("PR");
                    a.NCivico = dataRow.Field<string>("NCivico");
                    // The stored PIN and password are decrypted at load time and trimmed, so
                    // AziendaInUso holds them readable.
                    a.PinAgenzia = LormeVan.Classi.SicurezzaPaasword.Decrypt(dataRow.Field<string>("PinAgenzia")).Trim();
                    a.PwdAgenzia = LormeVan.Classi.SicurezzaPaasword.Decrypt(dataRow.Field<string>("PwdAgenzia")).Trim();
                    a.EnableDC = dataRow.Field<bool>("EnableDC");
                    a.StampaDCPDF = dataRow.Field<bool>("StampaDCPDF");
                    ArrayAziendaInUso.Add(a);
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged. Callers can only see a failure by finding the static
                // lists empty or incomplete.
                Log("ERRORE: " + ex.ToString());
            }

        }


        #region GestioneLog

        /// <summary>
        /// Scrive nei log del gestionale.
        /// </summary>
        /// <param name="message">Messaggio da scrivere nei log</param>
        public static void Log(string message)
        { 
            // Each call reopens the day's file and appends to it, so separate runs on the same day
            // write to the same file.
            try
            {
                // Determina la cartella dei log
                string logFolder = GetLogFolder();

                // Crea la cartella se non esiste
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);

                // Nome file: log_YYYYMMDD.txt
                string logFile = Path.Combine(logFolder, "log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");

                // Scrive il messaggio con timestamp
                File.AppendAllText(logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " + message + Environment.NewLine);

            }
            catch
            {
                // Ignora errori di scrittura dei log
            }


        }

        /// <summary>
        /// Determina la cartella dei log.
        /// </summary>
        /// <returns>Percorso assoluto della cartella dei log</returns>
        private static string GetLogFolder()
        {
            // Cartella base dell'applicazione
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
        }

        #endregion

        #region dc
        /// <summary>
        /// Returns the rate as text when Aliquota is above zero, otherwise the class's NaturaDC
        /// code. Returns null when the code matches no row or the selected value is NULL.
        /// </summary>
        public static string GetAliquotaONatura(string codiceIva)
        {
            string query = @"
                SELECT 
                    CASE 
                        WHEN i.Aliquota > 0 
                            THEN CAST(i.Aliquota AS VARCHAR(10))
                        ELSE c.NaturaDC
                    END
                FROM dbo.Tab_ClasseIva c
                INNER JOIN dbo.Tab_Iva i 
                    ON c.idClasse = i.Natura
                WHERE i.CodiceIva = @CodiceIva";

            using (SqlCommand cmd = new SqlCommand(query, ConnSQL))
            {
                cmd.Parameters.AddWithValue("@CodiceIva", codiceIva);

                object result = cmd.ExecuteScalar();

                if (result == null || result == DBNull.Value)
                    return null;

                return result.ToString();
            }


        }
        #endregion

        /// <summary>
        /// The (int) cast only works when the scalar is an Int32. No rows, NULL, bigint or decimal
        /// results, and any query error, all give 0, so 0 cannot be told apart from a failure.
        /// </summary>
        public static int RicavaValoreIntero(string SqlStringa)
        {
            try
            {
                command.CommandText = SqlStringa;
                return (int)command.ExecuteScalar();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Next number for a series within the year of DataInserimento: MAX(Nfattura) + 1. For
        /// example, existing numbers 1 to 7 give 8. An empty series gives 0. Nfattura must come
        /// back as an Int32 for the cast.
        /// </summary>
        public static int RicavaNumero(string ParametroNumerazione, DateTime DataInserimento)
        {
            try
            {
                int Anno = DataInserimento.Year;
                if (ParametroNumerazione.Length == 0)
                    return 0;
                //isoliamo il tipo doc  es FA provvisorio
                command.Parameters.Clear();
                command.CommandText = "Select Max(Nfattura) as Conteggio From Tab_Testa where Anno = " + Anno + " AND NDocumento =  @NDocumento ";
                command.Parameters.AddWithValue("@NDocumento", ParametroNumerazione);
                // MAX over no rows returns NULL, so the first document of a year or series gets 1.
                object risultato = command.ExecuteScalar();
                if (risultato == null || risultato == DBNull.Value)
                    return 1;
                return (int)risultato + 1;
            }
            catch (Exception ex)
            {
                // Query errors are logged and passed on to the caller.
                Log("ERRORE: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same numbering as the overload above, but the shared command joins Trans, so the MAX
        /// also counts rows that transaction has already inserted. Trans stays assigned to the
        /// command after the call.
        /// </summary>
        public static int RicavaNumero(string ParametroNumerazione, DateTime DataInserimento, System.Data.SqlClient.SqlTransaction Trans)
        {
            try
            {
                int Anno = DataInserimento.Year;
                if (ParametroNumerazione.Length == 0)
                    return 0;
                //isoliamo il tipo doc  es FA provvisorio
                command.Parameters.Clear();
                command.CommandText = "Select Max(Nfattura) as Conteggio From Tab_Testa where Anno = " + Anno + " AND NDocumento =  @NDocumento ";
                command.Parameters.AddWithValue("@NDocumento", ParametroNumerazione);
                command.Transaction = Trans;
                object risultato = command.ExecuteScalar();
                if (risultato == null || risultato == DBNull.Value)
                    return 1;
                return (int)risultato + 1;
            }
            catch (Exception ex)
            {
                Log("ERRORE: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Formats with two decimals in the current culture, then removes ".00". For example, 12
        /// gives "12" and 12.5 gives "12.50". Where the decimal separator is a comma, "12,00" is
        /// left unchanged.
        /// </summary>
        public static string DoFormat(decimal myNumber)
        {
            var s = string.Format("{0:0.00}", myNumber);

            return s.Replace(".00", "");
        }


        /// <summary>
        /// Rounds to a whole number, so 12.4 gives "12". The result has no decimal part.
        /// </summary>
        public static string DoFormatNoDecimal(decimal myNumber)
        {
            var s = string.Format("{0:0}", myNumber);

            return s.Replace(".00", "");
        }

        /// <summary>
        /// Codifica una stringa per Sql e rimappa tutti gli apici in 2 apici (es: L'aquila::L''aquila)
        /// </summary>
        /// <param name="sText">stringa da codificare es: (L'aquila)</param>
        /// <returns></returns>

        public static string SQLEncrypt(string sText)
        {
            // Null input gives an empty string, so the SQL literal becomes '' and never NULL.
            string toReturn = "";

            if (sText != null)
                toReturn = sText.Replace("'", "''");

            return toReturn;
        }

        /// <summary>
        /// Ricava la data dalla stringa impostata nei filtri
        /// </summary>
        /// <param name="data">Data da convertire</param>
        /// <param name="Return24">Imposta Numerazione a 24 ore es: CONVERT(DATETIME, '2004-05-06 12:0:0 PM',102)</param>
        /// <param name="Small">Ritorna solo la data Senza orario tipo :'2004-05-06'</param>
        public static string ConvertDataSql(DateTime data, bool Return24 = false, bool Small = false)
        {
            // The date parts are not zero-padded, so day 5 and month 3 give "-3-5". Small is
            // checked before Return24 and drops the time. Return24 replaces the real time with
            // noon.
            string g = data.Day.ToString();
            string m = data.Month.ToString();
            string a = data.Year.ToString();

            string h = data.Hour.ToString();
            string mt = data.Minute.ToString();
            string s = data.Second.ToString();
            if (Small)
            {
                return "CONVERT(DATETIME, '" + a + "-" + m + "-" + g + "',102)";
            }
            else if (Return24)
            {
                return "CONVERT(DATETIME, '" + a + "-" + m + "-" + g + " 12:0:0 PM',102)";
            }
            else
            {
                return "CONVERT(DATETIME, '" + a + "-" + m + "-" + g + " " + h + ":" + mt + ":" + s + "',102)";
            }

        }

        /// <summary>
        /// Dato il mese ricava i giorni
        /// </summary>
        /// <param name="mese">Nome del mese</param>
        /// <param name="Anno">Anno Bisestile</param>
        public static int GiorniMese(string mese, int Anno)
        {
            // Expects Italian month names with exact capitals. Empty or unknown names give 0.
            // Febbraio uses DaysInMonth, so leap years give 29, and an Anno outside 1 to 9999
            // throws only for that month.
            if (mese == "")
                return 0;
            int giorni = 0;
            switch (mese)
            {
                case "Gennaio":
                    giorni = 31;
                    break;
                case "Febbraio":
                    giorni = DateTime.DaysInMonth(Anno, 2);    //Nei febbrai bisestili                          
                    break;
                case "Marzo":
                    giorni = 31;
                    break;
                case "Aprile":
                    giorni = 30;
                    break;
                case "Maggio":
                    giorni = 31;
                    break;
                case "Giugno":
                    giorni = 30;
                    break;
                case "Luglio":
                    giorni = 31;
                    break;
                case "Agosto":
                    giorni = 31;
                    break;
                case "Settembre":
                    giorni = 30;
                    break;
                case "Ottobre":
                    giorni = 31;
                    break;
                case "Novembre":
                    giorni = 30;
                    break;
                case "Dicembre":
                    giorni = 31;
                    break;
            }

            return giorni;
        }

        /// <summary>
        /// Static holder shared by every caller, so each GetPrezzoFinale call overwrites the
        /// previous result.
        /// </summary>
        public static class PrezzoResult
        {
            public static decimal PrezzoFinale { get; set; }
            public static decimal PrezzoFinaleIvato { get; set; }
        }

        /// <summary>
        /// Writes the stored procedure's first row into PrezzoResult. With no rows, both are 0.
        /// A NULL in either column throws from GetDecimal.
        /// </summary>
        public static void GetPrezzoFinale(int idCliente, int idArticolo)
        {
            using (SqlCommand cmd = new SqlCommand("sp_CalcolaPrezzoFinale", ConnSQL))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@IdCliente", idCliente);
                cmd.Parameters.AddWithValue("@IdArticolo", idArticolo);

                // The values are reset before the query, so if ExecuteReader throws both stay 0
                // rather than keeping the previous article's price.
                PrezzoResult.PrezzoFinale = PrezzoResult.PrezzoFinaleIvato = 0;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // GetDecimal needs decimal or money columns. A float column throws
                        // InvalidCastException.
                        PrezzoResult.PrezzoFinale = reader.GetDecimal(0);
                        PrezzoResult.PrezzoFinaleIvato = reader.GetDecimal(1);
                    }
                }
            }
        }

        /// <summary>
        /// Goes through ToString before parsing, so 12 and "12" give 12, while 12.0m gives "12.0"
        /// and therefore 0. Values outside the int range also give 0.
        /// </summary>
        public static int SafeToInt(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;

            int result;
            if (int.TryParse(value.ToString(), out result))
                return result;

            return 0;
        }

        /// <summary>
        /// Mirrors the Documenti columns read by CreateDocumenti. Acquisto is not set there, so it
        /// stays false.
        /// </summary>
        private class TipiDocumenti
        {
            public string Identificativo { get; set; }

            public string TipiFatture { get; set; }

            public string Numerazione { get; set; }

            public string LetteraNum { get; set; }

            public bool Dare { get; set; }

            public bool Acquisto { get; set; }

        }

        /// <summary>
        /// One company record. PinAgenzia and PwdAgenzia hold the decrypted values, and EnableDC
        /// and StampaDCPDF are flags read from the Azienda table.
        /// </summary>
        public class AziendaInUso
        {
            public string Ragione { get; set; }

            public string Indirizzo { get; set; }

            public string Localita { get; set; }

            public string CAP { get; set; }

            public string PR { get; set; }

            public string NCivico { get; set; }

            public string PinAgenzia { get; set; }

            public string PwdAgenzia { get; set; }

            public bool EnableDC { get; set; }

            public bool StampaDCPDF { get; set; }
        }


        //Funzioni di estensioni
        public static string Acapo = System.Environment.NewLine;

    }
}
