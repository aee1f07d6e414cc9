/*
 * Exports one commercial document as a text file in the XON/XOFF layout: one quoted line per item,
 * then a closing payment line. The one-argument Genera reads the destination folder from a local
 * settings file and delegates to the main Genera. The main Genera validates its inputs, opens its
 * own connection, reads the payment type and the rows, and only then overwrites FileXONXOFF.log
 * and returns its path. Any failed check throws before the file is written, so the previous file
 * stays in place.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace SyviVel.Classi
{
    public static class GeneratoreFileXonXoffDocumento
    {
        public static string Genera(int idFattura)
        {
            string percorsoConfigurazione = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "GestioneRistorante",
                    "impostazioni.cfg");
            // Takes the text after the first line starting with PercorsoXonXoff=. With no such
            // line the folder is null and the other overload throws DirectoryNotFoundException; a
            // missing settings file makes File.ReadLines throw FileNotFoundException.
            string cartellaDestinazione = File.ReadLines(percorsoConfigurazione)
                    .Where(r => r.StartsWith("PercorsoXonXoff="))
                    .Select(r => r.Substring("PercorsoXonXoff=".Length))
                    .FirstOrDefault();
            // The configured string, not the one of the shared connection: once that connection has
            // been opened it no longer holds the SQL login's password.
            return Genera(Utility.ConString, idFattura, cartellaDestinazione);
        }

        public static string Genera(string connectionString, int idFattura, string cartellaDestinazione)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentException("La connessione al database non è valorizzata.", nameof(connectionString));
            if (idFattura <= 0)
                throw new ArgumentException("Seleziona prima un documento commerciale valido.", nameof(idFattura));
            if (string.IsNullOrWhiteSpace(cartellaDestinazione) || !Directory.Exists(cartellaDestinazione))
                throw new DirectoryNotFoundException("La cartella XON/XOFF non è disponibile.");

            using (SqlConnection connessione = new SqlConnection(connectionString))
            {
                connessione.Open();
                int idPagamento = LeggiPagamentoDocumento(connessione, idFattura);
                StringBuilder righe = LeggiRigheDocumento(connessione, idFattura);
                // The closing line is 0H, the mapped payment code and T; payment type 2, for
                // example, gives 0H3T.
                righe.Append("0H").Append(CodicePagamento(idPagamento)).Append('T');

                string nomeFile = Path.Combine(cartellaDestinazione, "FileXONXOFF.log");
                // Encoding.Default is the system's ANSI code page, so accented characters are
                // written in that code page, not UTF-8.
                File.WriteAllText(nomeFile, righe.ToString(), Encoding.Default);
                return nomeFile;
            }
        }

        private static int LeggiPagamentoDocumento(SqlConnection connessione, int idFattura)
        {
            // Only a header whose trimmed TipoDoc and NDocumento are both R qualifies.
            // ExecuteScalar returns null when no row matches, and that case and a NULL payment
            // type both become the exception below.
            using (SqlCommand comando = new SqlCommand(@"SELECT IdTab_TipoPagamento
                                 FROM dbo.Tab_testa
                                 WHERE IdFattura=@IdFattura
                                   AND LTRIM(RTRIM(TipoDoc))='R'
                                   AND LTRIM(RTRIM(NDocumento))='R'", connessione))
            {
                comando.Parameters.AddWithValue("@IdFattura", idFattura);
                object risultato = comando.ExecuteScalar();
                if (risultato == null || risultato == DBNull.Value)
                    throw new InvalidOperationException("Il documento selezionato non è un documento commerciale oppure non ha un pagamento impostato.");
                return Convert.ToInt32(risultato);
            }
        }

        private static StringBuilder LeggiRigheDocumento(SqlConnection connessione, int idFattura)
        {
            StringBuilder righe = new StringBuilder();
            // The price with VAT is computed in SQL and rounded to two decimals: Unitario 10 with
            // Aliquota 22 gives 12.20. The inner join leaves out rows whose Iva code has no
            // Tab_Iva entry, and ORDER BY keeps entry order.
            using (SqlCommand comando = new SqlCommand(@"SELECT CAST(d.Descrizione AS nvarchar(1000)) AS Descrizione, d.CodArt,
                                        d.Quantita,
                                        ROUND(d.Unitario * (1 + CAST(i.Aliquota AS decimal(18,4)) / 100), 2) AS PrezzoIvato,
                                        i.PLU
                                 FROM dbo.Tab_Dettagli d
                                 INNER JOIN dbo.Tab_Iva i ON i.CodiceIva=d.Iva
                                 WHERE d.IdTab_Fattura=@IdFattura
                                 ORDER BY d.IdDettaglioFattura", connessione))
            {
                comando.Parameters.AddWithValue("@IdFattura", idFattura);
                using (SqlDataReader lettore = comando.ExecuteReader())
                {
                    while (lettore.Read())
                    {
                        decimal quantita = lettore.IsDBNull(2) ? 0m : Convert.ToDecimal(lettore.GetValue(2));
                        decimal prezzoIvato = lettore.IsDBNull(3) ? 0m : Convert.ToDecimal(lettore.GetValue(3));
                        // Rows with zero or negative quantity, or a zero price, are left out of
                        // the file rather than rejected.
                        if (quantita <= 0m || prezzoIvato == 0m)
                            continue;
                        if (lettore.IsDBNull(4))
                            throw new InvalidOperationException("Manca il PLU dell'IVA per la riga '" + Convert.ToString(lettore.GetValue(0)) + "'.");

                // Un CodArt uguale a SCONTO oppure il segno negativo del prezzo ivato diventa riga M nel file XON/XOFF.
                string descrizione = PulisciDescrizione(lettore.IsDBNull(0) ? string.Empty : lettore.GetString(0));
                string codArt = lettore.IsDBNull(1) ? string.Empty : Convert.ToString(lettore.GetValue(1)).Trim();
                int plu = Convert.ToInt32(lettore.GetValue(4));
                bool sconto = prezzoIvato < 0m || string.Equals(codArt, "SCONTO", StringComparison.OrdinalIgnoreCase);
                // Prices lose their decimal point while the quantity keeps it: quantity 2 at 12.20
                // with PLU 1 gives "Pizza"2.00*1220H1R. A discount line at -3.50 on quantity 1
                // writes the absolute line total instead: "Sconto"350H1M.
                string prezzoIvatoUnitario = Math.Abs(prezzoIvato).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", String.Empty);
                string prezzoIvatoRiga = Math.Abs(prezzoIvato * quantita).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", String.Empty);
                righe.Append('"').Append(descrizione).Append('"')
                    .Append(sconto ? prezzoIvatoRiga : quantita.ToString("0.00", CultureInfo.InvariantCulture) + "*" + prezzoIvatoUnitario)
                    .Append('H').Append(plu).Append(sconto ? 'M' : 'R').Append(Environment.NewLine);
                    }
                }
            }

            if (righe.Length == 0)
                throw new InvalidOperationException("Il documento commerciale non contiene righe esportabili.");
            return righe;
        }

        private static string PulisciDescrizione(string valore)
        {
            // Double quotes become single quotes and line breaks become spaces, so a description
            // cannot end its quoted field early or split one item across lines.
            return (valore ?? string.Empty).Replace('"', '\'').Replace('\r', ' ').Replace('\n', ' ').Trim();
        }

        /// <summary>
        /// Payment types 1 to 5 map to codes 1, 3, 4, 5 and 2, and any other type throws before the
        /// file is written.
        /// </summary>
        private static int CodicePagamento(int idPagamento)
        {
            if (idPagamento == 1)
                return 1;
            if (idPagamento == 2)
                return 3;
            if (idPagamento == 3)
                return 4;
            if (idPagamento == 4)
                return 5;
            if (idPagamento == 5)
                return 2;
            throw new InvalidOperationException("Pagamento non supportato dal tracciato XON/XOFF.");
        }

    }
}
