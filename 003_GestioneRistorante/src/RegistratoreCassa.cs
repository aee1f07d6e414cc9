/*
 * Produces the XON/XOFF text file that drives the cash register, either from an in-memory request
 * or from a commercial document already stored in the database. RegistratoreCassaFactory picks the
 * file-based register only when the configured manufacturer is XON/XOFF, otherwise one that drops
 * receipts and refuses the closing and drawer commands. Both paths write one line per item as a
 * quoted description, quantity, price in cents, H, VAT code and R, add M lines for discounts, and
 * end with a line whose last letter is T, carrying a mapped payment code. Every command overwrites
 * FileXONXOFF.log in the configured folder rather than appending to it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GestioneRistorante.Data;

namespace GestioneRistorante
{
    /// <summary>
    /// One item of a RichiestaRegistratoreCassa; each instance becomes one quoted line in the file.
    /// </summary>
    public class RigaRegistratoreCassa
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal PrezzoUnitarioIvato { get; set; }
        /// <summary>
        /// Codice IVA del registratore. In XON/XOFF e' indicato dopo il comando H.
        /// </summary>
        public int Plu { get; set; }
    }

    /// <summary>
    /// Input for RegistratoreXonXoff.EmettiDocumentoCommerciale; Righe starts empty and is filled
    /// by the caller, and Pagamento must be one of the codes 1 to 5 that CodicePagamentoXonXoff
    /// accepts.
    /// </summary>
    public class RichiestaRegistratoreCassa
    {
        public List<RigaRegistratoreCassa> Righe { get; private set; }
        /// <summary>Codice pagamento gestionale.</summary>
        public int Pagamento { get; set; }
        /// <summary>
        /// Written in cents on the final line, e.g. 5.00 becomes 500.
        /// </summary>
        public decimal Resto { get; set; }
        /// <summary>Importo dello sconto globale sull'intero documento.</summary>
        public decimal ScontoLordo { get; set; }
        /// <summary>Codice IVA usato per lo sconto globale.</summary>
        public int PluSconto { get; set; }
        public RichiestaRegistratoreCassa()
        {
            Righe = new List<RigaRegistratoreCassa>();
        }
    }

    public static class RegistratoreCassaFactory
    {
        /// <summary>
        /// The comparison ignores case, so "xon/xoff" also selects the file-based register; any
        /// other value, including empty, gives RegistratoreNonConfigurato.
        /// </summary>
        public static IRegistratoreCassa Crea()
        {
            if (string.Equals(ImpostazioniProgramma.ProduttoreRegistratore, "XON/XOFF", StringComparison.OrdinalIgnoreCase))
                return new RegistratoreXonXoff();
            return new RegistratoreNonConfigurato();
        }
    }

    /// <summary>
    /// Returned by the factory for any manufacturer other than XON/XOFF; only the two explicit
    /// commands fail, with a message pointing to the program settings.
    /// </summary>
    internal class RegistratoreNonConfigurato : IRegistratoreCassa
    {
        public void EmettiDocumentoCommerciale(RichiestaRegistratoreCassa richiesta)
        {
            // Modalita' nessun registratore: nessun adattatore assunto e nessun
            // file XON/XOFF in uscita. L'emissione non fa nulla.
        }

        public void ChiusuraSerale()
        {
            throw new InvalidOperationException("Configura il registratore XON/XOFF nelle Impostazioni programma.");
        }

        public void ApriCassetto()
        {
            throw new InvalidOperationException("Configura il registratore XON/XOFF nelle Impostazioni programma.");
        }
    }

    /// <summary>
    /// Emissione tramite file: scrive FileXONXOFF.log nella cartella configurata.
    /// </summary>
    internal class RegistratoreXonXoff : IRegistratoreCassa
    {
        public void ChiusuraSerale()
        {
            // Each command checks the folder first and then overwrites the same file, so only the
            // latest command is ever in it.
            VerificaCartella();
            // Comando di chiusura serale.
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), "1F", Encoding.Default);
        }

        public void ApriCassetto()
        {
            VerificaCartella();
            // Comando di apertura del cassetto nel tracciato XON/XOFF.
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), "a", Encoding.Default);
        }

        public void EmettiDocumentoCommerciale(RichiestaRegistratoreCassa richiesta)
        {
            // The folder check, the discount PLU check and the payment mapping can all throw
            // before WriteAllText, so a failed request leaves the previous file contents in place.
            VerificaCartella();
            StringBuilder builder = new StringBuilder();
            foreach (RigaRegistratoreCassa riga in richiesta.Righe)
            {
                // Prezzo IVA inclusa in centesimi: "Descrizione"2.00*240H2R,
                // quindi quantita e prezzo sono separati da *.
                string descrizione = (riga.Descrizione ?? string.Empty).Replace('"', '\'').Replace('\r', ' ').Replace('\n', ' ').Trim();
                string quantita = riga.Quantita.ToString("0.00", CultureInfo.InvariantCulture);
                // Removing the point turns the price into cents, e.g. 2.4 gives "2.40" and then
                // "240"; invariant culture keeps a point even where the system uses a decimal
                // comma.
                string prezzo = riga.PrezzoUnitarioIvato.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                builder.Append('"').Append(descrizione).Append('"')
                    .Append(quantita).Append('*').Append(prezzo)
                    .Append('H').Append(riga.Plu).Append('R').Append(Environment.NewLine);
            }
            // A zero or negative ScontoLordo writes no discount line; a positive one needs
            // PluSconto above zero, e.g. 1.50 on code 3 gives "Sconto"150H3M.
            if (richiesta.ScontoLordo > 0)
            {
                if (richiesta.PluSconto <= 0) throw new InvalidOperationException("Manca il PLU per lo sconto XON/XOFF.");
                // Sconto globale in centesimi sul codice IVA dedicato.
                string sconto = richiesta.ScontoLordo.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                builder.Append('"').Append("Sconto").Append('"')
                    .Append(sconto).Append('H').Append(richiesta.PluSconto).Append('M').Append(Environment.NewLine);
            }
            // Resto in centesimi senza separatore, come gli altri importi, seguito dal codice pagamento e dal comando T.
            builder.Append((richiesta.Resto * 100).ToString("0", CultureInfo.InvariantCulture)).Append('H')
                .Append(CodicePagamentoXonXoff(richiesta.Pagamento)).Append('T');
            File.WriteAllText(Path.Combine(ImpostazioniProgramma.PercorsoXonXoff, "FileXONXOFF.log"), builder.ToString(), Encoding.Default);
        }

        private static void VerificaCartella()
        {
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.PercorsoXonXoff))
                throw new InvalidOperationException("Indica la cartella del file XON/XOFF nelle Impostazioni programma.");
            if (!Directory.Exists(ImpostazioniProgramma.PercorsoXonXoff))
                throw new InvalidOperationException("La cartella configurata per XON/XOFF non esiste.");
        }

        /// <summary>
        /// Maps the program's payment codes onto the register's: 1 to 1, 2 to 3, 3 to 4, 4 to 5 and
        /// 5 to 2; any other value throws, so an unmapped payment blocks the receipt.
        /// </summary>
        private static int CodicePagamentoXonXoff(int idPagamento)
        {
            if (idPagamento == 1) return 1;
            if (idPagamento == 2) return 3;
            if (idPagamento == 3) return 4;
            if (idPagamento == 4) return 5;
            if (idPagamento == 5) return 2;
            throw new InvalidOperationException("Pagamento non supportato dal tracciato XON/XOFF.");
        }
    }

    /// <summary>
    /// Genera il tracciato XON/XOFF da un documento commerciale gia salvato nel database.
    /// </summary>
    public static class GeneratoreFileXonXoffDocumento
    {
        /// <summary>
        /// Database.ConnectionString throws if neither the external connection nor RistoranteDb is
        /// set.
        /// </summary>
        public static string Genera(int idFattura)
        {
            return Genera(Database.ConnectionString, idFattura, ImpostazioniProgramma.PercorsoXonXoff);
        }

        /// <summary>
        /// The payment is read before the lines, so a document that fails the header check is
        /// rejected before any line is processed; returns the full path of the written file.
        /// </summary>
        public static string Genera(string connectionString, int idFattura, string cartellaDestinazione)
        {
            if (string.IsNullOrWhiteSpace(connectionString)) throw new ArgumentException("La connessione al database non è valorizzata.", nameof(connectionString));
            if (idFattura <= 0) throw new ArgumentException("Seleziona prima un documento commerciale valido.", nameof(idFattura));
            if (string.IsNullOrWhiteSpace(cartellaDestinazione) || !Directory.Exists(cartellaDestinazione))
                throw new DirectoryNotFoundException("La cartella XON/XOFF non è disponibile.");
            using (System.Data.SqlClient.SqlConnection connessione = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                connessione.Open();
                int idPagamento = LeggiPagamentoDocumento(connessione, idFattura);
                StringBuilder builder = LeggiRigheDocumento(connessione, idFattura);
                // The amount before H is always 0 here, where RegistratoreXonXoff writes Resto.
                builder.Append("0H").Append(CodicePagamento(idPagamento)).Append('T');
                string percorso = Path.Combine(cartellaDestinazione, "FileXONXOFF.log");
                File.WriteAllText(percorso, builder.ToString(), Encoding.Default);
                return percorso;
            }
        }

        /// <summary>
        /// Only a header whose trimmed TipoDoc and NDocumento are both R qualifies; no matching row
        /// or a null payment type throws.
        /// </summary>
        private static int LeggiPagamentoDocumento(System.Data.SqlClient.SqlConnection connessione, int idFattura)
        {
            const string sql = @"SELECT IdTab_TipoPagamento
                                 FROM dbo.Tab_testa
                                 WHERE IdFattura=@IdFattura
                                   AND LTRIM(RTRIM(TipoDoc))='R'
                                   AND LTRIM(RTRIM(NDocumento))='R'";
            using (System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@IdFattura", idFattura);
                object valore = comando.ExecuteScalar();
                if (valore == null || valore == DBNull.Value)
                    throw new InvalidOperationException("Il documento selezionato non è un documento commerciale oppure non ha un pagamento impostato.");
                return Convert.ToInt32(valore);
            }
        }

        private static StringBuilder LeggiRigheDocumento(System.Data.SqlClient.SqlConnection connessione, int idFattura)
        {
            StringBuilder builder = new StringBuilder();
            // The VAT-inclusive price is computed in SQL and rounded to two decimals, e.g.
            // Unitario 10.00 at Aliquota 10 gives 11.00; the inner join drops lines whose Iva code
            // has no Tab_Iva row, and rows come in IdDettaglioFattura order.
            const string sql = @"SELECT CAST(d.Descrizione AS nvarchar(1000)) AS Descrizione, d.CodArt,
                                        d.Quantita,
                                        ROUND(d.Unitario * (1 + CAST(i.Aliquota AS decimal(18,4)) / 100), 2) AS PrezzoIvato,
                                        i.PLU
                                 FROM dbo.Tab_Dettagli d
                                 INNER JOIN dbo.Tab_Iva i ON i.CodiceIva=d.Iva
                                 WHERE d.IdTab_Fattura=@IdFattura
                                 ORDER BY d.IdDettaglioFattura";
            using (System.Data.SqlClient.SqlCommand comando = new System.Data.SqlClient.SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@IdFattura", idFattura);
                using (System.Data.SqlClient.SqlDataReader reader = comando.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        decimal quantita = reader.IsDBNull(2) ? 0 : Convert.ToDecimal(reader.GetValue(2));
                        decimal prezzoIvato = reader.IsDBNull(3) ? 0 : Convert.ToDecimal(reader.GetValue(3));
                        // Lines with a null or non-positive quantity, or a zero price, are skipped
                        // silently, and a missing PLU throws only for lines that would be written.
                        if (quantita <= 0 || prezzoIvato == 0) continue;
                        if (reader.IsDBNull(4)) throw new InvalidOperationException("Manca il PLU dell'IVA per la riga '" + Convert.ToString(reader.GetValue(0)) + "'.");
                        string descrizione = PulisciDescrizione(reader.IsDBNull(0) ? string.Empty : reader.GetString(0));
                        string codiceArticolo = reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetValue(1)).Trim();
                        int plu = Convert.ToInt32(reader.GetValue(4));
                        // A line is a discount when its price is negative or its article code is
                        // SCONTO in any case; it is written as the absolute total in cents with M,
                        // e.g. -1.50 times 2 gives 300, while other lines use quantity*unit price
                        // with R.
                        bool sconto = prezzoIvato < 0 || string.Equals(codiceArticolo, "SCONTO", StringComparison.OrdinalIgnoreCase);
                        string prezzoCent = Math.Abs(prezzoIvato).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                        string importoScontoCent = Math.Abs(prezzoIvato * quantita).ToString("0.00", CultureInfo.InvariantCulture).Replace(".", string.Empty);
                        builder.Append('"').Append(descrizione).Append('"')
                            .Append(sconto ? importoScontoCent : quantita.ToString("0.00", CultureInfo.InvariantCulture) + "*" + prezzoCent)
                            .Append('H').Append(plu).Append(sconto ? 'M' : 'R')
                            .Append(Environment.NewLine);
                    }
                }
            }
            // If every line was skipped, no file is written and the caller gets an exception
            // instead of a file holding only the payment line.
            if (builder.Length == 0) throw new InvalidOperationException("Il documento commerciale non contiene righe esportabili.");
            return builder;
        }

        private static string PulisciDescrizione(string valore)
        {
            return (valore ?? string.Empty).Replace('"', '\'').Replace('\r', ' ').Replace('\n', ' ').Trim();
        }

        /// <summary>
        /// Same mapping as RegistratoreXonXoff.CodicePagamentoXonXoff; a change to one needs the
        /// same change in the other.
        /// </summary>
        private static int CodicePagamento(int idPagamento)
        {
            if (idPagamento == 1) return 1;
            if (idPagamento == 2) return 3;
            if (idPagamento == 3) return 4;
            if (idPagamento == 4) return 5;
            if (idPagamento == 5) return 2;
            throw new InvalidOperationException("Pagamento non supportato dal tracciato XON/XOFF.");
        }
    }
}
