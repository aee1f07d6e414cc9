/*
 * Holds the program's shared SQL Server access and small helpers: one static connection, one
 * reusable command, lists of document types and company data, and formatting and date functions.
 * CreateDocumenti fills the two lists, so RicavaParametriDoc returns only empty strings until it
 * has run. RicavaValoreIntero and both RicavaNumero overloads go through the same static command,
 * whose text, parameters and transaction carry over from one call to the next. Methods that
 * execute commands directly need ConnSQL to be open already, while data adapters open and close it
 * by themselves.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using SyviVel.Classi;

namespace SyviVel
{
    class Utility
    {
        // Metodi
        #region METODI !!! NON DEVONO MAI MANCARE !!!

        #region SQL

        ///////// METODI SQL

        // Elenco dei tipi documento
        private static List<TipiDocumenti> arrayDocumenti = new List<TipiDocumenti>();

        // Dati dell'azienda in uso
        public static List<AziendaInUso> ArrayAziendaInUso = new List<AziendaInUso>();
        /// <summary>
        /// Read when Utility is first used; if the named entry is missing from the configuration,
        /// this throws during type initialization and no member of Utility can be used.
        /// </summary>
        public static string ConString = ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString;
        /// <summary>
        /// Shared by this class and the forms' adapters. Fill and Update open and close it when
        /// needed, but ExecuteScalar and ExecuteReader require it to be open already.
        /// </summary>
        public static SqlConnection ConnSQL = new SqlConnection(ConString);
        /// <summary>
        /// Never reset as a whole: RicavaValoreIntero keeps any Parameters left on it, and a
        /// Transaction set by the transactional RicavaNumero stays on it after that call.
        /// </summary>
        public static SqlCommand command = new SqlCommand { Connection = ConnSQL };
        public static int idUtenteConnesso;
        public static string Piva;
        public static string CF;

        // Metodo per popolare i dati
        public static void CreateDocumenti()
        {
            // Ordering by ID means that when two rows share an Identificativo, RicavaParametriDoc
            // returns the one with the lower ID.
            SqlDataAdapter adapter = new SqlDataAdapter("Select Identificativo,TipiFatture,Numerazione,LetteraNum,dare,Acquisto From Documenti order by ID", Utility.ConnSQL);
            SqlCommandBuilder cb = new SqlCommandBuilder(adapter);
            DataTable tabella = new DataTable();
            adapter.Fill(tabella);

            foreach (DataRow riga in tabella.Rows)
            {
                TipiDocumenti doc = new TipiDocumenti();
                // Field<string> turns NULL into null, but the Field<bool> calls below throw on
                // NULL, so dare and Acquisto must always have a value.
                doc.Identificativo = riga.Field<string>("Identificativo");
                doc.TipiFatture = riga.Field<string>("TipiFatture");
                doc.Numerazione = riga.Field<string>("Numerazione");
                doc.LetteraNum = riga.Field<string>("LetteraNum");
                doc.Dare = riga.Field<bool>("dare");
                doc.Acquisto = riga.Field<bool>("Acquisto");

                arrayDocumenti.Add(doc);
            }

            adapter = new SqlDataAdapter("SELECT * FROM Azienda where ID = 1", Utility.ConnSQL);
            cb = new SqlCommandBuilder(adapter);
            tabella = new DataTable();
            adapter.Fill(tabella);

            foreach (DataRow riga in tabella.Rows)
            {
                AziendaInUso azienda = new AziendaInUso();
                azienda.Ragione = riga.Field<string>("Ragione");
                azienda.CAP = riga.Field<string>("CAP");
                azienda.Indirizzo = riga.Field<string>("Indirizzo");
                azienda.Localita = riga.Field<string>("Localita");
                azienda.PR = riga.Field<string>("PR");
                azienda.NCivico = riga.Field<string>("NCivico");
                // Only the Azienda row with ID 1 is read. Trim needs a non-null result from
                // SicurezzaPaasword.Decrypt; otherwise the whole load stops here with an
                // exception.
                azienda.PinAgenzia = SicurezzaPaasword.Decrypt(riga.Field<string>("PinAgenzia")).Trim();
                azienda.PwdAgenzia = SicurezzaPaasword.Decrypt(riga.Field<string>("PwdAgenzia")).Trim();
                azienda.EnableDC = riga.Field<bool>("EnableDC");
                azienda.StampaDCPDF = riga.Field<bool>("StampaDCPDF");
                azienda.SocietaADE = riga.Field<bool>("SocietaADE");
                ArrayAziendaInUso.Add(azienda);
            }
        }

        // Metodo per ricavare un parametro del tipo documento
        public static string RicavaParametriDoc(string Identificativo, DocumentiEnumParametri indEnum)
        {
            // Null when the code is unknown or the list is still empty, and every case then
            // returns "". Bool values come back as "True" or "False".
            TipiDocumenti doc = arrayDocumenti.FirstOrDefault(x => x.Identificativo == Identificativo);

            switch (indEnum)
            {
                case DocumentiEnumParametri.Identificativo:
                    return (doc != null) ? doc.Identificativo : "";
                case DocumentiEnumParametri.LetteraNum:
                    return (doc != null) ? doc.LetteraNum : "";
                case DocumentiEnumParametri.Numerazione:
                    return (doc != null) ? doc.Numerazione : "";
                case DocumentiEnumParametri.TipiFatture:
                    return (doc != null) ? doc.TipiFatture : "";
                case DocumentiEnumParametri.Dare:
                    return (doc != null) ? doc.Dare.ToString() : "";
                case DocumentiEnumParametri.Acquisto:
                    return (doc != null) ? doc.Acquisto.ToString() : "";
                default:
                    return "";
            }
        }



        // Metodo per ricavare un valore dal database
        public static int RicavaValoreIntero(string SqlStringa)
        {
            // The scalar must be exactly an Int32. NULL, no row, a bigint or decimal result, or a
            // closed connection all reach the catch and give 0, which looks the same as a real
            // count of zero. Example: a Count(*) over 7 rows gives 7.
            try
            {
                command.CommandText = SqlStringa;
                return (int)command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        // Metodo per ricavare la numerazione
        public static int RicavaNumero(string ParametroNumerazione, DateTime DataInserimento)
        {
            int Anno = DataInserimento.Year;

            // An empty series gives 0 before any query runs; only the year of DataInserimento
            // affects the result.
            if (ParametroNumerazione.Length == 0) return 0;

            // Parameters left on the shared command would make adding @NDocumento a second time
            // fail.
            command.Parameters.Clear();
            // Max returns NULL when no row matches the year and series, and then 1 is
            // returned. That makes 1 the first number of a new year or series.
            // Example: Max 41 gives 42.
            command.CommandText = "Select Max(Nfattura) as Conteggio From Tab_Testa where Anno = " + Anno + " AND NDocumento =  @NDocumento ";
            command.Parameters.AddWithValue("@NDocumento", ParametroNumerazione);
            object result = command.ExecuteScalar();
            if (result == null || result == DBNull.Value) return 1;
            return (int)result + 1;
        }

        // Metodo per ricavare la numerazione
        public static int RicavaNumero(string ParametroNumerazione, DateTime DataInserimento, SqlTransaction Trans)
        {
            int Anno = DataInserimento.Year;

            if (ParametroNumerazione.Length == 0) return 0;

            command.Parameters.Clear();
            command.CommandText = "Select Max(Nfattura) as Conteggio From Tab_Testa where Anno = " + Anno + " AND NDocumento =  @NDocumento ";
            command.Parameters.AddWithValue("@NDocumento", ParametroNumerazione);
            // A command on a connection with a pending local transaction must carry that
            // transaction, so Trans must belong to ConnSQL. The read then also sees rows Trans has
            // inserted but not committed. Nfattura must be an int for the cast below.
            command.Transaction = Trans;

            object result = command.ExecuteScalar();
            if (result == null || result == DBNull.Value) return 1;
            return (int)result + 1;
        }


        // Metodo per le parametrizzazione delle fatture
        // Enum per gestire i parametri
        public enum DocumentiEnumParametri
        {
            Identificativo,
            TipiFatture,
            Numerazione,
            LetteraNum,
            Dare,
            Acquisto
        }

        // Classe per memorizzare i tipi di documenti
        private class TipiDocumenti
        {
            public string Identificativo { get; set; }
            public string TipiFatture { get; set; }
            public string Numerazione { get; set; }
            public string LetteraNum { get; set; }
            public bool Dare { get; set; }
            public bool Acquisto { get; set; }
        }

        // Classe per contenere i dati dell'azienda in uso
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
            public bool SocietaADE { get; set; }
        }

        #endregion


        #region Varie

        // Metodo per ricavare l'ALIQUOTA o la NATURA (es. N4)
        public static string GetAliquotaONatura(string codiceIva)
        {
            // Returns the rate as text when Aliquota is above 0, otherwise the NaturaDC of the
            // class joined on Natura = idClasse. An unknown code or a NULL result gives null, not
            // "".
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

            using (SqlCommand cmd = new SqlCommand(query, Utility.ConnSQL))
            {
                cmd.Parameters.AddWithValue("@CodiceIva", codiceIva);

                object result = cmd.ExecuteScalar();

                if (result == null || result == DBNull.Value)
                    return null;

                return result.ToString();
            }
        }

        // Metodo per stampare a 2 decimali
        public static string DoFormat(decimal myNumber)
        {
            // Formats with two decimals in the current culture and strips ".00": 12.5 gives
            // "12.50" and 12 gives "12". With a comma as the decimal separator, 12 stays "12,00"
            // because ".00" is not found.
            return string.Format("{0:0.00}", myNumber).Replace(".00", "");
        }

        public static string DoFormatNoDecimal(decimal myNumber)
        {
            return string.Format("{0:0}", myNumber).Replace(".00", "");
        }


        /// <summary>
        ///  Codifica una stringa sql per scrivere apici corretti.
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        public static string SQLEncrypt(string sText)
        {
            // Doubles every apostrophe for use inside a single-quoted SQL literal, so l'IVA
            // becomes l''IVA; null gives "".
            string sTemp = "";
            if (sText != null)
                sTemp = sText.Replace("'", "''");
            return sTemp;
        }

        // Metodo per convertire la data
        public static string ConvertDataSql(DateTime data, bool Return24 = false, bool Small = false)
        {
            // Parts are not zero-padded and the hour runs 0–23, so day 5 of month 3 at 9:07:03
            // gives '...-3-5 9:7:3'. Small drops the time and takes precedence over Return24,
            // which fixes the time at noon.
            string giorno = data.Day.ToString();
            string mese = data.Month.ToString();
            string anno = data.Year.ToString();
            string Ora = data.Hour.ToString();
            string Minuti = data.Minute.ToString();
            string Secondi = data.Second.ToString();

            if (Small)
            {
                return "CONVERT(DATETIME, '" + anno + "-" + mese + "-" + giorno + "',102)";
            }
            else if (Return24)
            {
                return "CONVERT(DATETIME, '" + anno + "-" + mese + "-" + giorno + " 12:0:0 PM',102)";
            }
            else
            {
                return "CONVERT(DATETIME, '" + anno + "-" + mese + "-" + giorno + " " + Ora + ":" + Minuti + ":" + Secondi + "',102)";
            }
        }

        // Metodo per calcolare i giorni di un mese
        public static int GiorniMese(string mese, int Anno)
        {
            // Needs the capitalised Italian month name; empty, null or any other text returns 0.
            if (mese == "") return 0;

            int giorni = 0;

            switch (mese)
            {
                case "Gennaio":
                case "Marzo":
                case "Maggio":
                case "Luglio":
                case "Agosto":
                case "Ottobre":
                case "Dicembre":
                    giorni = 31;
                    break;
                case "Aprile":
                case "Giugno":
                case "Settembre":
                case "Novembre":
                    giorni = 30;
                    break;
                case "Febbraio":
                    // Only February depends on Anno: 29 in leap years and 28 otherwise. An Anno
                    // outside 1–9999 throws.
                    giorni = System.DateTime.DaysInMonth(Anno, 2);
                    break;
            }

            return giorni;
        }

        /// <summary>
        /// The results live in static properties shared by all callers. If the procedure returns no
        /// row, both are 0.
        /// </summary>
        public static class PrezzoResult
        {
            public static decimal PrezzoFinale { get; set; }
            public static decimal PrezzoFinaleIvato { get; set; }
        }

        /// <summary>
        /// ConnSQL must be open. Both results are zeroed first, so a call that finds no row does
        /// not keep the previous article's prices. Only the first row is read, and GetDecimal
        /// throws on a NULL column.
        /// </summary>
        public static void GetPrezzoFinale(int idCliente, int idArticolo)
        {
            using (SqlCommand cmd = new SqlCommand("sp_CalcolaPrezzoFinale", ConnSQL))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IdCliente", idCliente);
                cmd.Parameters.AddWithValue("@IdArticolo", idArticolo);

                PrezzoResult.PrezzoFinale = PrezzoResult.PrezzoFinaleIvato = 0;
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        PrezzoResult.PrezzoFinale = reader.GetDecimal(0);
                        PrezzoResult.PrezzoFinaleIvato = reader.GetDecimal(1);
                    }
                }
            }
        }

        public static string Acapo = Environment.NewLine;

        /// <summary>
        /// 12 or "12" give 12; null, DBNull, "abc", 12.7 and values beyond the int range give 0.
        /// </summary>
        public static int SafeToInt(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            int i;
            if (int.TryParse(value.ToString(), out i)) return i;
            return 0;
        }
        #endregion

        #endregion

    }
}
