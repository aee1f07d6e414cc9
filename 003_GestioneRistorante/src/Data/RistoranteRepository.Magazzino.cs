/*
 * Reads and writes the stock, supplier-order and table-order data held in the restaurant database.
 * LeggiSituazioneMagazzino totals each article's loaded, unloaded and still-ordered quantities
 * from the document headers (Tab_testa) and lines (Tab_Dettagli), grouped by TipoDoc. The order
 * that CreaOrdineFornitore writes has TipoDoc 'O', so its quantities count as ordered in that
 * query. ConvertiOrdineInDocumento copies the rows of one Tab_Ordini order into a new header and
 * its lines, then marks the order as converted and done. Each method opens its own connection.
 * Both write methods run in a serializable transaction and give out document numbers as MAX+1
 * under UPDLOCK/HOLDLOCK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GestioneRistorante.Models;
using System.Linq;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        public List<RigaMagazzino> LeggiSituazioneMagazzino(DateTime dataSituazione, string ricerca, int? idCategoria = null)
        {
            var righe = new List<RigaMagazzino>();
            // Every derived table is grouped by article, so each LEFT JOIN adds at most one row
            // per article, and ISNULL turns a missing total into 0. scarichiDiretti skips lines
            // that have a Tab_ScaricoDistinta record. Those lines are counted instead in
            // scarichiDistinta, under the component article and the date s.Data, so no line is
            // unloaded twice. The ordered quantity has no date limit: it sums every 'O' document
            // whose Evasa is not set.
            const string sql = @"SELECT a.IdArticolo, a.DescrArt, ISNULL(carichi.Quantita, 0),
                ISNULL(scarichiDiretti.Quantita, 0) + ISNULL(scarichiDistinta.Quantita, 0), ISNULL(a.PrezzoForn, 0), ISNULL(a.QRiordino, 0), ISNULL(ordinati.Quantita, 0), ISNULL(a.QScortaIdeale, 0)
                FROM dbo.Tab_Articoli a
                LEFT JOIN (
                    SELECT d.CodArticolo, SUM(CONVERT(decimal(18,4), d.Quantita)) AS Quantita
                    FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
                    WHERE t.TipoDoc = 'Z' AND t.DataFattura < DATEADD(DAY, 1, @Data)
                    GROUP BY d.CodArticolo
                ) carichi ON carichi.CodArticolo = a.IdArticolo
                LEFT JOIN (
                    SELECT d.CodArticolo, SUM(CONVERT(decimal(18,4), d.Quantita)) AS Quantita
                    FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
                    WHERE t.TipoDoc IN ('R', 'F') AND t.DataFattura < DATEADD(DAY, 1, @Data)
                      AND NOT EXISTS (SELECT 1 FROM dbo.Tab_ScaricoDistinta s WHERE s.IdDettaglio = d.IdDettaglioFattura)
                    GROUP BY d.CodArticolo
                ) scarichiDiretti ON scarichiDiretti.CodArticolo = a.IdArticolo
                LEFT JOIN (
                    SELECT s.IdArticolo, SUM(CONVERT(decimal(18,4), s.Quantita)) AS Quantita
                    FROM dbo.Tab_ScaricoDistinta s
                    INNER JOIN dbo.Tab_Dettagli d ON d.IdDettaglioFattura = s.IdDettaglio
                    INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
                    WHERE t.TipoDoc IN ('R', 'F') AND s.Data < DATEADD(DAY, 1, @Data)
                    GROUP BY s.IdArticolo
                ) scarichiDistinta ON scarichiDistinta.IdArticolo = a.IdArticolo
                LEFT JOIN (
                    SELECT d.CodArticolo, SUM(CONVERT(decimal(18,4), d.Quantita)) AS Quantita
                    FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
                    WHERE t.TipoDoc = 'O' AND ISNULL(t.Evasa, 0) = 0
                    GROUP BY d.CodArticolo
                ) ordinati ON ordinati.CodArticolo = a.IdArticolo
                WHERE ISNULL(a.Combo, 0) = 0
                  AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Distinte distinta WHERE distinta.IdArticolo = a.IdArticolo)
                  AND (@IdCategoria IS NULL OR a.IdCategoria=@IdCategoria)
                  AND (@Ricerca = '' OR a.DescrArt LIKE @Testo)
                ORDER BY a.DescrArt";
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                // A null search becomes empty, and an empty @Ricerca switches off the LIKE test.
                // Otherwise the trimmed text is matched anywhere in the description, so "  pane "
                // becomes '%pane%'.
                var filtro = (ricerca ?? string.Empty).Trim();
                cmd.Parameters.AddWithValue("@Data", dataSituazione.Date);
                cmd.Parameters.AddWithValue("@Ricerca", filtro);
                cmd.Parameters.AddWithValue("@Testo", "%" + filtro + "%");
                // A null category is sent as DBNull, which makes "@IdCategoria IS NULL" true and
                // keeps every category.
                cmd.Parameters.AddWithValue("@IdCategoria", (object)idCategoria ?? DBNull.Value);
                conn.Open();
                // The ordinals must follow the SELECT list. QRiordino is read with GetInt32 and
                // the other quantities with GetDecimal, so the column types must match those
                // calls.
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        righe.Add(new RigaMagazzino
                        {
                            IdArticolo = reader.GetInt32(0),
                            Articolo = reader.GetString(1),
                            Caricato = reader.GetDecimal(2),
                            Scaricato = reader.GetDecimal(3),
                            CostoUnitario = reader.GetDecimal(4),
                            QuantitaRiordino = reader.GetInt32(5),
                            Ordinato = reader.GetDecimal(6),
                            QuantitaScortaIdeale = reader.GetDecimal(7)
                        });
            }
            return righe;
        }

        /// <summary>
        /// Creates a supplier order from the rows that have a positive QuantitaProposta, and
        /// returns its yearly number (Nfattura), not its identity key. A null list, or a list with
        /// no positive proposals, throws before any connection is opened.
        /// </summary>
        public int CreaOrdineFornitore(IList<RigaMagazzino> righeOrdine, int idUtente)
        {
            var selezionate = righeOrdine == null ? new List<RigaMagazzino>() : righeOrdine.Where(r => r != null && r.QuantitaProposta > 0m).ToList();
            if (selezionate.Count == 0) throw new InvalidOperationException("Per creare l'ordine seleziona articoli con una proposta d'ordine maggiore di zero.");

            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                // The serializable transaction ties the article reads, the number reservation and
                // all inserts together. A failure at any step rolls back the whole order.
                using (var tran = conn.BeginTransaction(IsolationLevel.Serializable))
                {
                    try
                    {
                        var dettagli = new List<DettaglioComanda>();
                        foreach (var riga in selezionate)
                        {
                            decimal prezzo;
                            decimal aliquota;
                            decimal quantita = riga.QuantitaProposta;
                            // The price comes from the article's PrezzoForn in the database, not
                            // from the incoming row. The VAT rate is found by comparing the
                            // trimmed codes. If no VAT code matches, the rate is 0.
                            using (var readCmd = new SqlCommand(@"SELECT a.IdArticolo,a.DescrArt,a.Cod,a.ArtIva,ISNULL(a.PrezzoForn,0),ISNULL(i.Aliquota,0)
                                             FROM dbo.Tab_Articoli a LEFT JOIN dbo.Tab_Iva i ON RTRIM(i.CodiceIva)=RTRIM(a.ArtIva)
                                             WHERE a.IdArticolo=@Id", conn, tran))
                            {
                                readCmd.Parameters.AddWithValue("@Id", riga.IdArticolo);
                                using (var reader = readCmd.ExecuteReader())
                                {
                                    // One missing article stops the whole order. The exception
                                    // reaches the catch below, which rolls the transaction back.
                                    if (!reader.Read()) throw new InvalidOperationException("Articolo non trovato: " + riga.IdArticolo + ".");
                                    prezzo = reader.GetDecimal(4);
                                    // The rate is read with GetInt32, so Aliquota must be an
                                    // integer column for this read to work.
                                    aliquota = reader.GetInt32(5);
                                    // Worked example: price 2.50, quantity 4 and rate 22 give
                                    // Totale = round(2.50·4·1.22, 2) = 12.20 and ImportoIva =
                                    // round(2.50·4·22/100, 2) = 2.20. The quantity is kept as
                                    // float on the line.
                                    dettagli.Add(new DettaglioComanda
                                    {
                                        IdArticolo = reader.GetInt32(0),
                                        Descrizione = reader.GetString(1),
                                        Codice = reader.IsDBNull(2) ? string.Empty : reader.GetString(2).Trim(),
                                        Iva = reader.IsDBNull(3) ? string.Empty : reader.GetString(3).Trim(),
                                        Quantita = (float)quantita,
                                        PrezzoUnitario = prezzo,
                                        Costo = prezzo,
                                        Totale = decimal.Round(prezzo * quantita * (1m + aliquota / 100m), 2),
                                        ImportoIva = decimal.Round(prezzo * quantita * aliquota / 100m, 2)
                                    });
                                }
                            }
                        }

                        // Numbers restart each calendar year of the local clock, because the
                        // search below is limited to this year.
                        int anno = DateTime.Now.Year;
                        int numero;
                        // UPDLOCK with HOLDLOCK keeps the scanned range locked until commit, so a
                        // concurrent order waits instead of reading the same MAX. If the year's
                        // highest number is 41, this order gets 42. If the year has no 'O' order
                        // yet, it gets 1.
                        using (var numeroCmd = new SqlCommand(@"SELECT ISNULL(MAX(Nfattura),0)+1 FROM dbo.Tab_testa WITH (UPDLOCK,HOLDLOCK)
                                        WHERE Anno=@Anno AND TipoDoc='O' AND NDocumento='O'", conn, tran))
                        {
                            numeroCmd.Parameters.AddWithValue("@Anno", anno);
                            numero = Convert.ToInt32(numeroCmd.ExecuteScalar());
                        }

                        // The net total adds up each line's amount, rounded to cents, after
                        // turning the float quantity back into decimal. In the example above,
                        // 10.00 net plus 2.20 VAT gives an ImpRata of 12.20.
                        decimal imponibile = dettagli.Sum(r => decimal.Round(r.PrezzoUnitario * (decimal)r.Quantita, 2));
                        decimal iva = dettagli.Sum(r => r.ImportoIva);
                        int idDocumento;
                        // SCOPE_IDENTITY returns the key of the header inserted by this batch. The
                        // line inserts below use it as their IdTab_Fattura.
                        using (var docCmd = new SqlCommand(@"INSERT INTO dbo.Tab_testa (Nfattura,DataFattura,Data_Modifica,Note,TipoDoc,NDocumento,idUtente,ImpRata,Anno,TotImponibile,TotIVA)
                                      VALUES (@Numero,GETDATE(),GETDATE(),@Note,'O','O',@Utente,@Totale,@Anno,@Imponibile,@Iva);
                                      SELECT CAST(SCOPE_IDENTITY() AS int);", conn, tran))
                        {
                            docCmd.Parameters.AddWithValue("@Numero", numero);
                            docCmd.Parameters.AddWithValue("@Note", "Ordine da proposta magazzino");
                            docCmd.Parameters.AddWithValue("@Utente", idUtente);
                            docCmd.Parameters.AddWithValue("@Totale", imponibile + iva);
                            docCmd.Parameters.AddWithValue("@Anno", anno);
                            docCmd.Parameters.AddWithValue("@Imponibile", imponibile);
                            docCmd.Parameters.AddWithValue("@Iva", iva);
                            idDocumento = Convert.ToInt32(docCmd.ExecuteScalar());
                        }

                        foreach (var riga in dettagli)
                        {
                            decimal importo = decimal.Round(riga.PrezzoUnitario * (decimal)riga.Quantita, 2);
                            // The unit price with VAT is the unit price plus the VAT per unit:
                            // 2.50 + 2.20/4 = 3.05. A zero quantity keeps the plain price and
                            // avoids dividing by zero. This one value is written to both
                            // UnitarioIva and UnitarioIvato.
                            decimal unitarioIvato = riga.Quantita == 0 ? riga.PrezzoUnitario : decimal.Round(riga.PrezzoUnitario + riga.ImportoIva / (decimal)riga.Quantita, 2);
                            using (var dettaglio = new SqlCommand(@"INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura,CodArt,CodArticolo,Descrizione,Quantita,Unitario,Acquisto,Iva,Importo,Sconto,Sconto1,Sconto2,UnitarioIva,ImportoIva,UnitarioIvato)
                                          VALUES (@Documento,@Codice,@Articolo,@Descrizione,@Quantita,@Unitario,@Costo,@Iva,@Importo,0,0,0,@UnitarioIvato,@ImportoIva,@UnitarioIvato)", conn, tran))
                            {
                                dettaglio.Parameters.AddWithValue("@Documento", idDocumento);
                                dettaglio.Parameters.AddWithValue("@Codice", riga.Codice);
                                dettaglio.Parameters.AddWithValue("@Articolo", riga.IdArticolo);
                                dettaglio.Parameters.AddWithValue("@Descrizione", riga.Descrizione);
                                dettaglio.Parameters.AddWithValue("@Quantita", riga.Quantita);
                                dettaglio.Parameters.AddWithValue("@Unitario", riga.PrezzoUnitario);
                                dettaglio.Parameters.AddWithValue("@Costo", riga.Costo);
                                dettaglio.Parameters.AddWithValue("@Iva", riga.Iva);
                                dettaglio.Parameters.AddWithValue("@Importo", importo);
                                dettaglio.Parameters.AddWithValue("@UnitarioIvato", unitarioIvato);
                                dettaglio.Parameters.AddWithValue("@ImportoIva", riga.ImportoIva);
                                dettaglio.ExecuteNonQuery();
                            }
                        }
                        // The commit comes only after every line is written. Any exception rolls
                        // the transaction back and is thrown again to the caller.
                        tran.Commit();
                        return numero;
                    }
                    catch { tran.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Turns a table order into a fiscal document of type tipoDocumento, and returns the number
        /// it receives. The same character fills both TipoDoc and NDocumento, so every type has its
        /// own yearly number series.
        /// </summary>
        public int ConvertiOrdineInDocumento(int idOrdine, char tipoDocumento, int idPagamento, int? idCliente, string note, int idUtente)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction(IsolationLevel.Serializable))
                {
                    try
                    {
                        // Locks the order row for the whole transaction, so two conversions of the
                        // same order cannot both pass this check. A null result means the order
                        // does not exist. A true Convertito means the order was already converted.
                        using (var convertitoCmd = new SqlCommand("SELECT ISNULL(Convertito, 0) FROM dbo.Tab_Ordini WITH (UPDLOCK, HOLDLOCK) WHERE IdOrdine=@IdOrdine", conn, tran))
                        {
                            convertitoCmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            object risultatoConvertito = convertitoCmd.ExecuteScalar();
                            if (risultatoConvertito == null)
                                throw new InvalidOperationException("Comanda non trovata.");
                            if (Convert.ToBoolean(risultatoConvertito))
                                throw new InvalidOperationException("Questa comanda è già stata convertita in documento.");
                        }

                        var dettagli = new List<DettaglioComanda>();
                        // The rows are read in Sorted, IdMovimento order, and the lines are
                        // written in that same order. Totale and ImportoIva are taken as stored
                        // and not recalculated. Aliquota is set to 0.
                        using (var dettagliCmd = new SqlCommand(@"SELECT IdArticolo, DescrArticolo, Quantita, PrezzoUnit, Acquisto, IvaMov, ImportoTot, UnitarioIva, ImportoIva, CodArticle, ISNULL(ComponenteCombo, 0), ISNULL(ImportoStatistico, 0)
                                      FROM dbo.Tab_DettRisto WHERE IdRifOrd = @IdOrdine ORDER BY Sorted, IdMovimento", conn, tran))
                        {
                            dettagliCmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            using (var reader = dettagliCmd.ExecuteReader())
                                while (reader.Read())
                                    dettagli.Add(new DettaglioComanda
                                    {
                                        IdArticolo = reader.GetInt32(0),
                                        Descrizione = reader.IsDBNull(1) ? string.Empty : reader.GetString(1),
                                        Quantita = reader.GetFloat(2),
                                        PrezzoUnitario = reader.GetDecimal(3),
                                        Costo = reader.GetDecimal(4),
                                        Iva = reader.GetString(5).Trim(),
                                        Totale = reader.GetDecimal(6),
                                        ImportoIva = reader.IsDBNull(8) ? 0m : reader.GetDecimal(8),
                                        Codice = reader.IsDBNull(9) ? string.Empty : reader.GetString(9).Trim(),
                                        ComponenteCombo = reader.GetBoolean(10),
                                        ImportoStatistico = reader.GetDecimal(11),
                                        Aliquota = 0
                                    });
                        }

                        // An order with no rows throws here, before a number is reserved, so
                        // nothing is written.
                        if (dettagli.Count == 0)
                            throw new InvalidOperationException("La comanda non contiene righe da registrare.");

                        var dataDocumento = DateTime.Now;
                        int anno = dataDocumento.Year;
                        int numeroDocumento;
                        // Numbers the document the same way as the supplier order, but inside the
                        // year and type series of tipoDocumento.
                        using (var numeroCmd = new SqlCommand(@"SELECT ISNULL(MAX(Nfattura), 0) + 1 FROM dbo.Tab_testa WITH (UPDLOCK, HOLDLOCK) WHERE Anno=@Anno AND TipoDoc=@TipoDoc AND NDocumento=@NDocumento", conn, tran))
                        {
                            numeroCmd.Parameters.AddWithValue("@Anno", anno);
                            numeroCmd.Parameters.AddWithValue("@TipoDoc", tipoDocumento.ToString());
                            numeroCmd.Parameters.AddWithValue("@NDocumento", tipoDocumento.ToString());
                            numeroDocumento = Convert.ToInt32(numeroCmd.ExecuteScalar());
                        }

                        // The header net total rounds each line half away from zero, so 1.005
                        // becomes 1.01. The header's ImpRata is the sum of the stored row totals,
                        // not net plus VAT.
                        decimal imponibile = dettagli.Sum(r => decimal.Round(r.PrezzoUnitario * (decimal)r.Quantita, 2, MidpointRounding.AwayFromZero));
                        decimal iva = dettagli.Sum(r => r.ImportoIva);
                        decimal totale = dettagli.Sum(r => r.Totale);
                        int idDocumento;
                        // The INSERT…SELECT reads from a one-row derived table, so it always
                        // inserts exactly one header. The customer's address is copied in at this
                        // moment. With no customer, or an id that matches no customer, the address
                        // columns are NULL.
                        using (var insertDocumento = new SqlCommand(@"INSERT INTO dbo.Tab_testa (Nfattura, IdTab_Cliente, IdTab_TipoPagamento, DataFattura, Data_Modifica, Note, TipoDoc, NDocumento, idUtente, ImpRata, Anno, TotImponibile, TotIVA, FIndirizzo, FCap, FLocalita, FProvincia)
                                                  SELECT @Numero, @Cliente, @Pagamento, @Data, @Data, @Note, @TipoDoc, @NDocumento, @Utente, @TotaleIvato, @Anno, @Imponibile, @Iva,
                                                         cliente.Indirizzo, cliente.Cap, cliente.Localita, cliente.Provincia
                                                  FROM (SELECT 1 AS Riga) AS origine
                                                  LEFT JOIN dbo.Tab_Clienti AS cliente ON cliente.IdCliente = @Cliente;
                                                  SELECT CAST(SCOPE_IDENTITY() AS int);", conn, tran))
                        {
                            insertDocumento.Parameters.AddWithValue("@Numero", numeroDocumento);
                            insertDocumento.Parameters.AddWithValue("@Cliente", idCliente.HasValue ? (object)idCliente.Value : DBNull.Value);
                            insertDocumento.Parameters.AddWithValue("@Pagamento", idPagamento);
                            insertDocumento.Parameters.AddWithValue("@Data", dataDocumento);
                            // Notes that are blank or only whitespace are stored as NULL. Any
                            // other note is stored trimmed.
                            insertDocumento.Parameters.AddWithValue("@Note", string.IsNullOrWhiteSpace(note) ? (object)DBNull.Value : note.Trim());
                            insertDocumento.Parameters.AddWithValue("@TipoDoc", tipoDocumento.ToString());
                            insertDocumento.Parameters.AddWithValue("@NDocumento", tipoDocumento.ToString());
                            insertDocumento.Parameters.AddWithValue("@Utente", idUtente);
                            insertDocumento.Parameters.AddWithValue("@TotaleIvato", totale);
                            insertDocumento.Parameters.AddWithValue("@Anno", anno);
                            insertDocumento.Parameters.AddWithValue("@Imponibile", imponibile);
                            insertDocumento.Parameters.AddWithValue("@Iva", iva);
                            idDocumento = Convert.ToInt32(insertDocumento.ExecuteScalar());
                        }

                        foreach (var riga in dettagli)
                        {
                            using (var insertDettaglio = new SqlCommand(@"INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, CodArt, CodArticolo, Descrizione, Quantita, Unitario, Acquisto, Iva, Importo, Sconto, Sconto1, Sconto2, UnitarioIva, ImportoIva, UnitarioIvato, ComponenteCombo, ImportoStatistico)
                                                      VALUES (@IdDocumento, @Codice, @IdArticolo, @Descrizione, @Quantita, @Unitario, @Acquisto, @Iva, @Importo, 0, 0, 0, @UnitarioIva, @ImportoIva, @UnitarioIvato, @ComponenteCombo, @ImportoStatistico)", conn, tran))
                            {
                                insertDettaglio.Parameters.AddWithValue("@IdDocumento", idDocumento);
                                insertDettaglio.Parameters.AddWithValue("@Codice", riga.Codice);
                                insertDettaglio.Parameters.AddWithValue("@IdArticolo", riga.IdArticolo);
                                insertDettaglio.Parameters.AddWithValue("@Descrizione", riga.Descrizione);
                                insertDettaglio.Parameters.AddWithValue("@Quantita", riga.Quantita);
                                insertDettaglio.Parameters.AddWithValue("@Unitario", riga.PrezzoUnitario);
                                insertDettaglio.Parameters.AddWithValue("@Acquisto", riga.Costo);
                                insertDettaglio.Parameters.AddWithValue("@Iva", riga.Iva);
                                insertDettaglio.Parameters.AddWithValue("@Importo", decimal.Round(riga.PrezzoUnitario * (decimal)riga.Quantita, 2));
                                // The unit price with VAT is the unit price plus ImportoIva
                                // divided by the quantity. For example, 3.00 with quantity 2 and
                                // VAT 1.32 gives 3.66. A zero quantity adds no VAT. The same
                                // formula feeds UnitarioIvato as well.
                                insertDettaglio.Parameters.AddWithValue("@UnitarioIva", decimal.Round(riga.PrezzoUnitario + (riga.Quantita == 0 ? 0m : riga.ImportoIva / (decimal)riga.Quantita), 2));
                                insertDettaglio.Parameters.AddWithValue("@ImportoIva", riga.ImportoIva);
                                insertDettaglio.Parameters.AddWithValue("@UnitarioIvato", decimal.Round(riga.PrezzoUnitario + (riga.Quantita == 0 ? 0m : riga.ImportoIva / (decimal)riga.Quantita), 2));
                                insertDettaglio.Parameters.AddWithValue("@ComponenteCombo", riga.ComponenteCombo);
                                // ImportoStatistico is kept only on combo component rows. Every
                                // other row stores 0.
                                insertDettaglio.Parameters.AddWithValue("@ImportoStatistico", riga.ComponenteCombo ? riga.ImportoStatistico : 0m);
                                insertDettaglio.ExecuteNonQuery();
                            }
                        }

                        // Setting Evaso removes the order from LeggiRichiestePreconto and
                        // LeggiOrdiniConRigheDaStampare, since both of them only read orders whose
                        // Evaso is 0.
                        using (var aggiornaOrdine = new SqlCommand("UPDATE dbo.Tab_Ordini SET Convertito=1, Evaso=1, Data_Update=GETDATE() WHERE IdOrdine=@IdOrdine", conn, tran))
                        {
                            aggiornaOrdine.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            aggiornaOrdine.ExecuteNonQuery();
                        }

                        // DisattivaQrConto receives this same connection and transaction, and it
                        // is called before the commit.
                        DisattivaQrConto(conn, tran, idOrdine);
                        tran.Commit();
                        return numeroDocumento;
                    }
                    catch { tran.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Lists an order's rows with the quantity still left to put on a document. Ordering by
        /// ISNULL(IdRigaPadre, IdMovimento) and then IdMovimento places each child row right after
        /// its parent. For example, parent 10 with children 11 and 12, followed by row 13, reads
        /// back as 10, 11, 12, 13. The category comes from the parent's article when there is one,
        /// then from the row's own article, and otherwise it is 'ALTRO'.
        /// </summary>
        public List<RigaContoParziale> LeggiRigheContoParziale(int idOrdine)
        {
            var righe = new List<RigaContoParziale>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT d.IdMovimento, d.IdRigaPadre, d.IdArticolo, d.DescrArticolo, d.Quantita, d.PrezzoUnit, d.Acquisto, d.ImportoTot, d.ImportoIva, d.IvaMov, d.CodArticle, d.Aggiunta, ISNULL(d.ComponenteCombo, 0), ISNULL(d.ImportoStatistico, 0),
                               ISNULL((SELECT SUM(x.QuantitaDocumento) FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento),0),
                               CASE WHEN EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento) THEN 1 ELSE 0 END,
                               ISNULL(catPadre.NomeCatArt, ISNULL(cat.NomeCatArt, 'ALTRO')) AS Categoria
                               FROM dbo.Tab_DettRisto d
                               LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo
                               LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt=a.IdCategoria
                               LEFT JOIN dbo.Tab_DettRisto padre ON padre.IdMovimento=d.IdRigaPadre
                               LEFT JOIN dbo.Tab_Articoli artPadre ON artPadre.IdArticolo=padre.IdArticolo
                               LEFT JOIN dbo.Tab_CategoriaArt catPadre ON catPadre.IdCategoriaArt=artPadre.IdCategoria
                               WHERE d.IdRifOrd=@IdOrdine ORDER BY ISNULL(d.IdRigaPadre,d.IdMovimento), d.IdMovimento", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                    {
                        float quantita = reader.GetFloat(4);
                        // The summed document quantity is read as a plain object and converted
                        // with Convert.ToSingle, whatever numeric type the SUM returns.
                        float documentata = Convert.ToSingle(reader.GetValue(14));
                        // Example: a quantity of 3 with 1 already documented leaves 2. If 5 were
                        // documented, the result is held at 0. Zero-quantity rows have nothing
                        // left, and they count as documented as soon as any link row exists
                        // (column 15). A null Aggiunta reads as false.
                        righe.Add(new RigaContoParziale
                        {
                            IdMovimento = reader.GetInt32(0),
                            IdRigaPadre = reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1),
                            IdArticolo = reader.GetInt32(2),
                            Descrizione = reader.IsDBNull(3) ? string.Empty : reader.GetString(3),
                            Quantita = quantita,
                            QuantitaResidua = quantita == 0 ? 0 : Math.Max(0, quantita - documentata),
                            PrezzoUnitario = reader.GetDecimal(5),
                            Costo = reader.GetDecimal(6),
                            Totale = reader.GetDecimal(7),
                            ImportoIva = reader.IsDBNull(8) ? 0m : reader.GetDecimal(8),
                            Iva = reader.GetString(9).Trim(),
                            Codice = reader.IsDBNull(10) ? string.Empty : reader.GetString(10).Trim(),
                            Aggiunta = !reader.IsDBNull(11) && reader.GetBoolean(11),
                            ComponenteCombo = reader.GetBoolean(12),
                            ImportoStatistico = reader.GetDecimal(13),
                            Documentata = quantita == 0 ? reader.GetInt32(15) == 1 : documentata >= quantita,
                            Categoria = reader.IsDBNull(16) ? "ALTRO" : reader.GetString(16)
                        });
                    }
            }
            return righe;
        }

        /// <summary>
        /// Returns the orders whose PrtRisto is set and that are neither done nor suspended. They
        /// come oldest first, with IdOrdine breaking ties on the same DataOrdine.
        /// </summary>
        public List<int> LeggiRichiestePreconto()
        {
            var comande = new List<int>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("SELECT IdOrdine FROM dbo.Tab_Ordini WHERE ISNULL(PrtRisto,0)=1 AND ISNULL(Evaso,0)=0 AND ISNULL(Sospeso,0)=0 ORDER BY DataOrdine, IdOrdine", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader()) while (reader.Read()) comande.Add(reader.GetInt32(0));
            }
            return comande;
        }

        /// <summary>
        /// Returns each order that is neither done nor suspended and has at least one row whose
        /// Completo is not set. idOrdineForzato narrows the result to one order. An order is held
        /// back only when all of these hold: delaying is switched on and not ignored, the order is
        /// takeaway or delivery, and both the pickup date and the shift time are known. It then
        /// becomes eligible at pickup time minus MinutiAnticipo, by the database server's clock.
        /// For example, a pickup at 20:00 with 30 minutes gives 19:30.
        /// </summary>
        public List<int> LeggiOrdiniConRigheDaStampare(int? idOrdineForzato = null, bool ignoraRitardo = false)
        {
            var ordini = new List<int>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT DISTINCT d.IdRifOrd
                                 FROM dbo.Tab_DettRisto AS d
                                 INNER JOIN dbo.Tab_Ordini AS o ON o.IdOrdine = d.IdRifOrd
                                 LEFT JOIN dbo.Tab_Turni AS turno ON turno.IdTurno=o.IdTurno
                                 WHERE ISNULL(d.Completo, 0) = 0 AND ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0
                                   AND (@IdOrdineForzato IS NULL OR d.IdRifOrd=@IdOrdineForzato)
                                   AND (@IgnoraRitardo=1 OR @RitardaAsporto=0
                                        OR (ISNULL(o.Asporto,0)=0 AND ISNULL(o.Delivery,0)=0)
                                        OR o.DataRitiro IS NULL OR turno.Ora IS NULL
                                        OR GETDATE() >= DATEADD(MINUTE,-@MinutiAnticipo,
                                             DATEADD(SECOND,DATEDIFF(SECOND,0,CAST(turno.Ora AS datetime)),CAST(o.DataRitiro AS datetime))))
                                 ORDER BY d.IdRifOrd", conn))
            {
                // Both settings are read on every call, so a change to them applies to the next
                // poll.
                cmd.Parameters.AddWithValue("@RitardaAsporto", ImpostazioniProgramma.RitardaStampaAsportoDelivery ? 1 : 0);
                cmd.Parameters.AddWithValue("@MinutiAnticipo", ImpostazioniProgramma.MinutiAnticipoStampaAsportoDelivery);
                cmd.Parameters.AddWithValue("@IgnoraRitardo", ignoraRitardo ? 1 : 0);
                cmd.Parameters.AddWithValue("@IdOrdineForzato", (object)idOrdineForzato ?? DBNull.Value);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) ordini.Add(reader.GetInt32(0));
            }
            return ordini;
        }
    }
}
