/*
 * Static helpers used across the program. String extensions parse numbers and booleans, returning
 * zero or false on failure. Query helpers build SQL text and run it on the shared Utility.ConnSQL,
 * which they never open themselves. StringFilter builds filter expressions from field/value pairs.
 * AliquotaIva and ScorporaIva look up a VAT rate in arrayIVA and remove VAT from an amount.
 * Padding and truncation helpers produce fixed-width text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using LormeVan;

namespace LormeVan
{
    public static class Extension
    {
        /// <summary>
        /// Two-column table: column 0 holds a VAT code and column 1 its rate as text. It must be
        /// assigned before AliquotaIva is called.
        /// </summary>
        public static string[,] arrayIVA;

        /// <summary>
        /// Uses float parsing with the current culture, so "3,5" counts as numeric only where the
        /// comma is the decimal separator. Null and empty give false.
        /// </summary>
        public static bool IsNumeric(this string s)
        {
            float output;
            return float.TryParse(s, out output);
        }

        /// <summary>
        /// Invalid, null or empty input gives 0. Valid input is rounded to four decimals with
        /// to-even rounding at the midpoint, so "1.00005" gives 1.0000.
        /// </summary>
        public static decimal ReturnDecimal(this string s)
        {
            decimal output;
            if (decimal.TryParse(s, out output))
            {
                return Math.Round(output, 4);
            }
            else
            {
                return 0.00M;
            }
        }

        /// <summary>
        /// Null, empty, non-integer text such as "3.5" and values outside the int range all give 0.
        /// </summary>
        public static int ReturnIntero(this string s)
        {
            int output;
            if (int.TryParse(s, out output))
            {
                return output;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Only "true" or "false" (any case, surrounding spaces allowed) parse. Text such as "1" or
        /// "si" gives false.
        /// </summary>
        public static bool ReturnBool(this string s)
        {
            bool output;
            if (bool.TryParse(s, out output))
            {
                return output;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Ricava la Lista Documenti da passare alla Griglia
        /// </summary>
        /// <param name="P_IdCli">IdCli Opzionale</param>
        /// <param name="P_Anno">Anno Opzionale</param>
        /// <param name="StringaSQL">Filtra sulle colonne, esempio:[' AND Ragione LIKE 'ROSSI%'']</param>
        /// <param name="DocAperti">Se true mostra anche i documenti incassati, se false solo quelli aperti</param>
        /// <param name="Raggruppa">Se true raggruppa i valori in un'unico record,utile se si vogliono visualizzare i crediti da clienti</param>
        /// <param name="ConRate">se imposto a False viene ricavato tutta la tabella documenti tipo per il reso</param>
        public static DataTable ListaDocumenti(int P_IdCli = 0, int P_Anno = 0, string StringaSQL = "", string tipoDoc = "", bool DocAperti = true, bool ConRate = true, bool Raggruppa = false)
        {

            // Filtro1 is a string of " AND ..." conditions appended after each query's WHERE
            // clause. For example, P_IdCli=5 adds " AND IdTab_Cliente= 5", and zero or negative
            // values add nothing.
            string Filtro1 = "";
            if (P_IdCli > 0)
            {
                Filtro1 = " AND IdTab_Cliente= " + P_IdCli;
            }
            if (P_Anno > 0)
            {
                Filtro1 = Filtro1 + " AND Anno= " + P_Anno;
            }
            // StringaSQL is appended as given, so it must start with its own AND. A null value
            // throws here.
            if (StringaSQL.Length > 0)
            {
                Filtro1 = Filtro1 + StringaSQL;
            }
            string STRSQL;

            //Ricava i Pagamenti per i Clienti
            if (Raggruppa)
            {
                // Raggruppa is checked first and overrides all other options. It sums open
                // installments per customer, skipping rows that are NonImportabile, outside the
                // scadenziario or already Evasa.
                STRSQL = "SELECT SUM(Doc_Scadenze_Riepilogo_Cli.ImpRata) AS impRata, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente " +
                    "FROM Doc_Scadenze_Riepilogo_Cli INNER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente = Tab_Clienti.IdCliente " +
                    "WHERE (Doc_Scadenze_Riepilogo_Cli.NonImportabile = 0 OR Doc_Scadenze_Riepilogo_Cli.NonImportabile IS NULL) AND(Doc_Scadenze_Riepilogo_Cli.NoScadenziario = 0) AND(Doc_Scadenze_Riepilogo_Cli.Evasa = 0 OR Doc_Scadenze_Riepilogo_Cli.Evasa IS NULL) " + Filtro1 + " GROUP BY Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente ";
            }
            else
            {

                //Fatture Sospese e Altri Documenti
                if (ConRate)
                {
                    // One row per installment. The amount is ImportoRata, or ImpRata when
                    // ImportoRata is 0; residuo subtracts ImportoPagato. For example, ImportoRata
                    // 0, ImpRata 100 and ImportoPagato 30 give 100 and 70.
                    STRSQL = "SELECT TotImponibile,TotIVA,TipoDoc, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END AS ImpRata, Nfattura, DataFattura,DataScadenza, ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END - ImportoPagato AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,dbo.Doc_Scadenze_Riepilogo.Note,StatoSdi" +
                            " FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE(Idfattura > 0) " + Filtro1 + "  Order By DataFattura ";
                }
                else
                {
                    // Only in this branch is tipoDoc used, through @TipoDoc. It lists importable
                    // documents of every other type, with a Type caption such as "Includi <type>
                    // N°  <number>". The inner joins drop rows with no matching customer or type.
                    if (tipoDoc.Length > 0)
                    {
                        STRSQL = "SELECT  'Includi ' + dbo.Documenti.TipiFatture + '   N°  ' + CONVERT(NvarChar(20), dbo.Tab_testa.Nfattura) AS Type,Tab_Testa.IdFattura, Tab_Testa.Nfattura, Tab_Testa.DataFattura,Tab_Testa.PrtCF,Tab_clienti.Ragione, Documenti.TipiFatture,Tab_testa.IdTab_Cliente,Tab_testa.note,StatoSdi,TipoDoc FROM (Tab_clienti INNER JOIN Tab_Testa ON Tab_clienti.IdCliente = Tab_Testa.IdTab_Cliente) INNER JOIN Documenti ON Tab_Testa.TipoDoc = Documenti.Identificativo where Documenti.Identificativo <> @TipoDoc AND Documenti.Importabile <> 0 " + Filtro1 + " AND (dbo.Tab_testa.NonImportabile IS NULL OR dbo.Tab_testa.NonImportabile = 0) Order By DataFattura";
                    }
                    else
                    {

                        // One row per document, with payments summed across installments.
                        // DocAperti true keeps every document; false keeps only those with a
                        // non-zero residuo. For example, ImpRata 200 with payments of 50 and 150
                        // is hidden when DocAperti is false.
                        STRSQL = DocAperti ? 
                            "SELECT TotImponibile,TotIVA, ImpRata, Nfattura, DataFattura, SUM(ImportoPagato) AS ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, ImpRata - SUM(ImportoPagato) AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,  Note,StatoSdi,TipoDoc  FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE(Idfattura > 0) " + Filtro1 +
                            " GROUP BY  TotImponibile,TotIVA,ImpRata, Nfattura, DataFattura, TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome, IdFattura,Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,  Note,StatoSdi,TipoDoc Order By DataFattura " :
                            "SELECT TotImponibile,TotIVA, ImpRata, Nfattura, DataFattura, SUM(ImportoPagato) AS ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, ImpRata - SUM(ImportoPagato) AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente, Note,StatoSdi,TipoDoc FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE(Idfattura > 0) " + Filtro1 +
                            " GROUP BY  TotImponibile,TotIVA,ImpRata, Nfattura, DataFattura, TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome, IdFattura,Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente, Note,StatoSdi,TipoDoc  HAVING (ImpRata - SUM(ImportoPagato) <> 0)   Order By DataFattura ";

                    }
                }
            }


            // @TipoDoc is always added, with null turned into an empty string, although only the
            // tipoDoc branch refers to it.
            SqlCommand cmd = new SqlCommand(STRSQL, Utility.ConnSQL);
            cmd.Parameters.AddWithValue("@TipoDoc", tipoDoc ?? "");
            SqlDataReader rdr = cmd.ExecuteReader();
            DataTable tb1 = new DataTable();
            tb1.Load(rdr);

            return tb1;
        }

        /// <summary>
        /// Returns the first column of the first row as text. No rows gives "0", while a SQL NULL
        /// comes back as DBNull and gives an empty string.
        /// </summary>
        public static string ValoreUnico(string STRSQL)
        {
            SqlCommand cmd = new SqlCommand(STRSQL, Utility.ConnSQL);


            object result = cmd.ExecuteScalar();

            // è possibile verificare il risultato
            if (result != null)
            {
                return result.ToString();
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Crea una strinaga che permette di filtrare le griglie su più valori
        /// </summary>
        /// <param name="strCampo">coppie campo/valore da filtrare</param>
        public static string StringFilter(string[,] strCampo)
        {
            // i counts only the conditions written so far, so the first one gets no AND. For
            // example, pairs (Ragione, RO'SSI), ("", x), (Attivo, true) give "[Ragione] LIKE
            // 'RO''SSI%' AND [Attivo] = 'true'".
            string stringa = "";
            int i = 0;
            for (int x = 0; x <= strCampo.GetUpperBound(0); x++)
            {
                //controlla se vi è il valore del campo da filtrare ( Ragione Sociale o altro da passare )
                if (!string.IsNullOrEmpty(strCampo[x, 0]))
                {
                    // Doubling ] keeps a field name containing a bracket inside its [ ]
                    // delimiters.
                    string campo = strCampo[x, 0].Replace("]", "]]");
                    // A null value becomes an empty string, so the LIKE becomes '%' and matches
                    // everything.
                    string valore = Utility.SQLEncrypt(strCampo[x, 1]);
                    if (i > 0)
                    {
                        if (strCampo[x, 1] == "true")
                        {
                            stringa = stringa + string.Format(" AND [{0}] = '{1}'", campo, valore);
                        }
                        else
                        {
                            stringa = stringa + string.Format(" AND [{0}] LIKE '{1}%'", campo, valore);
                        }
                    }
                    else
                    {
                        if (strCampo[x, 1] == "true")
                        {
                            stringa = stringa + string.Format("[{0}] = '{1}'", campo, valore);
                        }
                        else
                        {
                            stringa = stringa + string.Format("[{0}] LIKE '{1}%'", campo, valore);
                        }
                    }
                    i++;

                }
            }

            return stringa;
        }

        /// <summary>
        /// Length/2 is the row count of the two-column table. The first matching code wins. An
        /// unknown code gives 0, and a rate that cannot be parsed throws from decimal.Parse.
        /// </summary>
        public static decimal AliquotaIva(string CodiceIva)
        {
            for (int i = 0; i < arrayIVA.Length / 2; i++)
            {
                if (arrayIVA[i, 0] == CodiceIva)
                {
                    return decimal.Parse(arrayIVA[i, 1]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes VAT from a VAT-inclusive amount: imp / (1 + AIva/100), rounded to four decimals.
        /// For example, 122 at 22 gives 100.0000 and 100 at 22 gives 81.9672.
        /// </summary>
        public static decimal ScorporaIva(decimal imp, decimal AIva)
        {
            return Math.Round(((imp * 1) / ((1 + (AIva / 100)) * 1)), 4);
        }

        /// <summary>
        /// The odd leftover space goes on the right: "ABC" at width 8 gets 2 spaces on the left and
        /// 3 on the right. Strings as long as the width or longer are returned whole, not cut.
        /// </summary>
        public static string centeredString(this string s, int width = 40)
        {
            if (s.Length >= width)
            {
                return s;
            }

            int leftPadding = (width - s.Length) / 2;
            int rightPadding = width - s.Length - leftPadding;

            return new string(' ', leftPadding) + s + new string(' ', rightPadding);
        }

        /// <summary>
        /// Cuts to at most |maxLength| characters and then trims, so the result can be shorter than
        /// the limit. For example, "  ab  " with 10 gives "ab". Null and empty are returned
        /// unchanged.
        /// </summary>
        public static string Left(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength
                   ? value.Trim()
                   : value.Substring(0, maxLength).Trim());
        }

        /// <summary>
        /// Gives a fixed-width uppercase field: the text is trimmed, cut, uppercased and then
        /// padded with spaces on the right to exactly |maxLength|. For example, "ab" with 5 gives
        /// "AB   ", and " rossi mario" with 8 gives "ROSSI MA".
        /// </summary>
        public static string RetriveLeft(this string value, int maxLength)
        {
            string resto = "";
            if (string.IsNullOrEmpty(value)) return value;
            maxLength = Math.Abs(maxLength);


            value = Left(value.Trim(), maxLength).ToUpper();
            int lunghezza = value.Trim().Length;
            if (maxLength > lunghezza)
            {
                for (int i = 0; i < maxLength - lunghezza; i++)
                {
                    resto = resto + " ";
                }
            }

            return value + resto;
        }


    }
}
