/*
 * Reads sales totals and per-waiter figures from the commercial documents in Tab_testa, creates
 * and edits orders in Tab_Ordini, manages service time slots and takeaway planning, and searches
 * and saves customers. The statistics queries all use a half-open date range and compute each
 * document's amount with the same expression. Most methods open their own connection from
 * Database.ConnectionString, run one statement and dispose it, so calls share no state except the
 * database. CreaOrdine is the only method that uses a transaction. The order header setters write
 * back dates at day precision, which is what the takeaway planning query matches on.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        #region===================== STATISTICHE DOCUMENTI COMMERCIALI =====================

        /// <summary>
        /// Incasso del periodo: ImpRata se valorizzato, altrimenti TotImponibile + TotIVA.
        /// </summary>
        public decimal LeggiTotaleDocumentiCommerciali(DateTime inizio, DateTime fine, out int numeroDocumenti)
        {
            // The range is half-open (DataFattura >= inizio and < fine), so one whole day needs
            // midnight of that day and midnight of the next. Each row counts ImpRata when it is
            // not null, otherwise TotImponibile + TotIVA with nulls taken as 0; for example
            // ImpRata NULL, TotImponibile 100 and TotIVA 10 gives 110. The outer ISNULL returns 0
            // instead of NULL when no row matches.
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT COUNT(*), ISNULL(SUM(ISNULL(ImpRata, ISNULL(TotImponibile, 0) + ISNULL(TotIVA, 0))), 0)
                                 FROM dbo.Tab_testa
                                 WHERE TipoDoc='R' AND DataFattura>=@Inizio AND DataFattura<@Fine", conn))
            {
                cmd.Parameters.AddWithValue("@Inizio", inizio);
                cmd.Parameters.AddWithValue("@Fine", fine);
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    // An aggregate query without GROUP BY returns exactly one row, so the result
                    // of Read is not checked; with no documents in the range the count is 0 and
                    // the total is 0.
                    rd.Read();
                    numeroDocumenti = rd.GetInt32(0);
                    return rd.GetDecimal(1);
                }
            }
        }

        /// <summary>
        /// Totale dei soli documenti commerciali già emessi/stampati. Usa la stessa
        /// espressione dell'incasso complessivo.
        /// </summary>
        public decimal LeggiTotaleDocumentiCommercialiStampati(DateTime inizio, DateTime fine)
        {
            // Uses the same amount expression and half-open range as
            // LeggiTotaleDocumentiCommerciali, limited to rows with Stampato = 1; a NULL Stampato
            // counts as not printed.
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT ISNULL(SUM(ISNULL(ImpRata, ISNULL(TotImponibile, 0) + ISNULL(TotIVA, 0))), 0)
                                 FROM dbo.Tab_testa
                                 WHERE TipoDoc='R' AND ISNULL(Stampato, 0)=1
                                   AND DataFattura>=@Inizio AND DataFattura<@Fine", conn))
            {
                cmd.Parameters.AddWithValue("@Inizio", inizio);
                cmd.Parameters.AddWithValue("@Fine", fine);
                conn.Open();
                // The outer ISNULL in the query means the scalar is never NULL, so
                // Convert.ToDecimal always gets a number.
                return Convert.ToDecimal(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Statistiche cameriere per incasso registrato su Tab_testa,
        /// raggruppate per l'utente associato al documento.
        /// </summary>
        public List<StatisticaCameriere> LeggiDocumentiCommercialiPerCameriere(DateTime inizio, DateTime fine)
        {
            // The grouping key is "Nome Cognome" trimmed. If the document has no matching user, or
            // both names are null or empty, NULLIF turns the empty string into NULL and the group
            // becomes 'Non assegnato'. For example, Nome 'Anna' with Cognome NULL becomes 'Anna '.
            // Trimming turns that into 'Anna'. The key expression must stay identical in SELECT
            // and GROUP BY. Users who share a full name merge into one row. Rows come back with
            // the highest total first.
            List<StatisticaCameriere> rep = new List<StatisticaCameriere>();
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT ISNULL(NULLIF(LTRIM(RTRIM(ISNULL(u.Nome, '') + ' ' + ISNULL(u.Cognome, ''))), ''), 'Non assegnato'),
                                 COUNT(*), ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0)
                                 FROM dbo.Tab_testa t
                                 LEFT JOIN dbo.Utenti u ON u.idUtente=t.idUtente
                                 WHERE t.TipoDoc='R' AND t.DataFattura>=@Inizio AND t.DataFattura<@Fine
                                 GROUP BY ISNULL(NULLIF(LTRIM(RTRIM(ISNULL(u.Nome, '') + ' ' + ISNULL(u.Cognome, ''))), ''), 'Non assegnato')
                                 ORDER BY SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))) DESC", conn))
            {
                cmd.Parameters.AddWithValue("@Inizio", inizio);
                cmd.Parameters.AddWithValue("@Fine", fine);
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    // Each row becomes one StatisticaCameriere, and columns are read by position
                    // in SELECT order: name, document count, total.
                    while (rd.Read())
                    {
                        StatisticaCameriere r = new StatisticaCameriere();
                        r.Cameriere = rd.GetString(0);
                        r.Documenti = rd.GetInt32(1);
                        r.Incasso = rd.GetDecimal(2);
                        rep.Add(r);
                    }
                }
            }
            return rep;
        }

        #endregion===================== STATISTICHE DOCUMENTI COMMERCIALI =====================

        #region===================== ORDINI / TAVOLI (DATABASE BAR) =====================

        /// <summary>
        /// Inserts a new open order and returns its identity IdOrdine. Num is a per-day counter:
        /// the highest Num among orders whose DataOrdine falls on the server's current date, plus
        /// one. If today's orders already have Num 1 to 7, the new one gets 8. The first order of a
        /// day gets 1 because ISNULL turns the empty MAX into 0. The day boundary comes from
        /// GETDATE() on the server, not from the client clock.
        /// </summary>
        public int CreaOrdine(int? idTavolo, int coperti, int idUtente, string descrizione, bool asporto = false, DateTime? dataRitiro = null, int? idTurno = null, bool delivery = false, int? idCliente = null, Guid? uidQr = null)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                // Serializable isolation together with UPDLOCK and HOLDLOCK on the MAX query keeps
                // the read range locked until commit. A second concurrent call therefore waits,
                // rather than reading the same maximum and inserting a duplicate Num.
                using (SqlTransaction tr = conn.BeginTransaction(System.Data.IsolationLevel.Serializable))
                {
                    try
                    {
                        int numero;
                        using (SqlCommand cmdNum = new SqlCommand(@"SELECT ISNULL(MAX(Num), 0) + 1
                                                   FROM dbo.Tab_Ordini WITH (UPDLOCK, HOLDLOCK)
                                                   WHERE DataOrdine >= CONVERT(date, GETDATE())
                                                     AND DataOrdine < DATEADD(day, 1, CONVERT(date, GETDATE()))", conn, tr))
                        {
                            numero = Convert.ToInt32(cmdNum.ExecuteScalar());
                        }

                        // New orders start with Evaso 0, Convertito 0, PrtRisto 0, Messaggio NULL
                        // and MessaggioLetto 1. IdStato comes from Database.IdStatoOrdineAperto,
                        // and DataOrdine and Data_Update are both GETDATE(). SCOPE_IDENTITY in the
                        // same batch returns the identity produced by this INSERT.
                        using (SqlCommand cmd = new SqlCommand(@"INSERT INTO dbo.Tab_Ordini
                (Num, DataOrdine, Data_Update, Descrizione, IdTav, PostiOcc, IdUtente, Evaso, IdStato, Convertito, PrtRisto, Messaggio, MessaggioLetto, Asporto, DataRitiro, IdTurno, Delivery, IdCliente, UidQr)
                VALUES (@Num, GETDATE(), GETDATE(), @Descrizione, @IdTav, @Posti, @IdUtente, 0, @IdStato, 0, 0, NULL, 1, @Asporto, @DataRitiro, @IdTurno, @Delivery, @IdCliente, @UidQr);
                SELECT CAST(SCOPE_IDENTITY() AS int);", conn, tr))
                        {
                            cmd.Parameters.AddWithValue("@Num", numero);
                            // A null or whitespace-only description is stored as NULL, otherwise
                            // it is trimmed; each nullable argument without a value is sent as
                            // DBNull.
                            cmd.Parameters.AddWithValue("@Descrizione", string.IsNullOrWhiteSpace(descrizione) ? (object)DBNull.Value : descrizione.Trim());
                            cmd.Parameters.AddWithValue("@IdTav", idTavolo.HasValue ? (object)idTavolo.Value : DBNull.Value);
                            cmd.Parameters.AddWithValue("@Posti", coperti);
                            cmd.Parameters.AddWithValue("@IdUtente", idUtente);
                            cmd.Parameters.AddWithValue("@IdStato", Database.IdStatoOrdineAperto);
                            cmd.Parameters.AddWithValue("@Asporto", asporto);
                            // Only the date part of dataRitiro is stored;
                            // LeggiPianificazioneAsporto compares this column for equality against
                            // a date with no time.
                            cmd.Parameters.AddWithValue("@DataRitiro", dataRitiro.HasValue ? (object)dataRitiro.Value.Date : DBNull.Value);
                            cmd.Parameters.AddWithValue("@IdTurno", idTurno.HasValue ? (object)idTurno.Value : DBNull.Value);
                            cmd.Parameters.AddWithValue("@Delivery", delivery);
                            cmd.Parameters.AddWithValue("@IdCliente", idCliente.HasValue ? (object)idCliente.Value : DBNull.Value);
                            cmd.Parameters.AddWithValue("@UidQr", uidQr.HasValue ? (object)uidQr.Value : DBNull.Value);
                            int idOrdine = (int)cmd.ExecuteScalar();
                            // The commit happens only after the new id has been read. Any
                            // exception in numbering or insertion goes to the catch, which rolls
                            // back and rethrows, so no partial order remains and the lock is
                            // released.
                            tr.Commit();
                            return idOrdine;
                        }
                    }
                    catch
                    {
                        tr.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the order's daily Num; when no order has this id ExecuteScalar gives null, which
        /// Convert.ToInt32 turns into 0.
        /// </summary>
        public int LeggiNumeroOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT Num FROM dbo.Tab_Ordini WHERE IdOrdine = @IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Builds the waiter's display name as "Nome Cognome" trimmed. If that is empty it uses
        /// Username, and otherwise an empty string. A missing user (LEFT JOIN nulls) or a missing
        /// order (null scalar) also gives an empty string.
        /// </summary>
        public string LeggiCameriereOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT CASE WHEN LTRIM(RTRIM(ISNULL(u.Nome,'') + ' ' + ISNULL(u.Cognome,''))) <> ''
                                     THEN LTRIM(RTRIM(ISNULL(u.Nome,'') + ' ' + ISNULL(u.Cognome,'')))
                                     ELSE ISNULL(u.Username,'') END
                                 FROM dbo.Tab_Ordini o LEFT JOIN dbo.Utenti u ON u.idUtente=o.IdUtente
                                 WHERE o.IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                object valore = cmd.ExecuteScalar();
                return valore == null || valore == DBNull.Value ? string.Empty : valore.ToString().Trim();
            }
        }

        /// <summary>
        /// Returns Descrizione as stored, without trimming; a NULL, which CreaOrdine writes for a
        /// blank description, or a missing order gives an empty string.
        /// </summary>
        public string LeggiDescrizioneOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT Descrizione FROM dbo.Tab_Ordini WHERE IdOrdine = @IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                object valore = cmd.ExecuteScalar();
                return valore == null || valore == DBNull.Value ? string.Empty : valore.ToString();
            }
        }

        /// <summary>
        /// Returns null both when the order does not exist and when its IdUtente is NULL, so
        /// callers cannot tell the two apart.
        /// </summary>
        public int? LeggiIdUtenteOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT IdUtente FROM dbo.Tab_Ordini WHERE IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                object valore = cmd.ExecuteScalar();
                return valore == null || valore == DBNull.Value ? (int?)null : Convert.ToInt32(valore);
            }
        }

        /// <summary>
        /// Because of the INNER JOIN, null is returned when the order does not exist, has no
        /// IdCliente, or points to a missing customer. Otherwise the first row is mapped, with a
        /// null PIva or CodFiscale turned into an empty string.
        /// </summary>
        public Cliente LeggiClienteOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT c.IdCliente, c.Ragione, c.PIva, c.CodFiscale
                                 FROM dbo.Tab_Ordini o INNER JOIN dbo.Tab_Clienti c ON c.IdCliente=o.IdCliente
                                 WHERE o.IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                {
                    if (!rd.Read()) return null;
                    Cliente c = new Cliente();
                    c.IdCliente = rd.GetInt32(0);
                    c.Ragione = rd.GetString(1);
                    c.PartitaIva = rd.IsDBNull(2) ? string.Empty : rd.GetString(2);
                    c.CodiceFiscale = rd.IsDBNull(3) ? string.Empty : rd.GetString(3);
                    return c;
                }
            }
        }

        /// <summary>
        /// Overwrites every listed header column. A nullable argument left null clears its column,
        /// and the defaults reset Asporto and Delivery to false, so callers must pass the current
        /// values to keep them. Num, PostiOcc, IdUtente, IdStato and UidQr are not touched.
        /// Description and pickup date get the same normalisation as in CreaOrdine, and Data_Update
        /// is refreshed.
        /// </summary>
        public void AggiornaTestataOrdine(int idOrdine, int? idTavolo, string descrizione, bool asporto = false, DateTime? dataRitiro = null, int? idTurno = null, bool delivery = false, int? idCliente = null)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET IdTav = @IdTav, Descrizione = @Descrizione, Asporto = @Asporto, DataRitiro = @DataRitiro, IdTurno = @IdTurno, Delivery = @Delivery, IdCliente=@IdCliente, Data_Update = GETDATE() WHERE IdOrdine = @IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                cmd.Parameters.AddWithValue("@IdTav", idTavolo.HasValue ? (object)idTavolo.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@Descrizione", string.IsNullOrWhiteSpace(descrizione) ? (object)DBNull.Value : descrizione.Trim());
                cmd.Parameters.AddWithValue("@Asporto", asporto);
                cmd.Parameters.AddWithValue("@DataRitiro", dataRitiro.HasValue ? (object)dataRitiro.Value.Date : DBNull.Value);
                cmd.Parameters.AddWithValue("@IdTurno", idTurno.HasValue ? (object)idTurno.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@Delivery", delivery);
                cmd.Parameters.AddWithValue("@IdCliente", idCliente.HasValue ? (object)idCliente.Value : DBNull.Value);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void AggiornaCopertiOrdine(int idOrdine, int coperti)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET PostiOcc=@Coperti, Data_Update=GETDATE() WHERE IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                // A negative cover count is clamped to 0; for example -2 is stored as 0.
                cmd.Parameters.AddWithValue("@Coperti", Math.Max(0, coperti));
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public DateTime? LeggiDataRitiroOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT DataRitiro FROM dbo.Tab_Ordini WHERE IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                object v = cmd.ExecuteScalar();
                // Returns null when the order is missing or DataRitiro is NULL; otherwise the
                // stored value, which the setters write at day precision.
                return v == null || v == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(v);
            }
        }

        public int? LeggiIdTurnoOrdine(int idOrdine)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT IdTurno FROM dbo.Tab_Ordini WHERE IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                object v = cmd.ExecuteScalar();
                // Returns null when the order is missing or has no slot assigned.
                return v == null || v == DBNull.Value ? (int?)null : Convert.ToInt32(v);
            }
        }

        /// <summary>
        /// Ora is converted on the server with style 108 into "hh:mm:ss" text and then parsed into
        /// a TimeSpan; rows whose text fails to parse are skipped silently. Slots come back in time
        /// order.
        /// </summary>
        public List<Turno> LeggiTurni()
        {
            List<Turno> rep = new List<Turno>();
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT IdTurno, CONVERT(varchar(8), Ora, 108) FROM dbo.Tab_Turni ORDER BY Ora", conn))
            {
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        TimeSpan ts;
                        if (TimeSpan.TryParse(rd.GetString(1), out ts))
                            rep.Add(new Turno { IdTurno = rd.GetInt32(0), Ora = ts });
                    }
            }
            return rep;
        }

        /// <summary>
        /// IdTurno 0 inserts a new slot, and any other value updates the row with that id. The new
        /// identity is not read back, so the passed Turno keeps IdTurno 0 after an insert.
        /// </summary>
        public void SalvaTurno(Turno turno)
        {
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"IF @Id=0 INSERT INTO dbo.Tab_Turni (Ora) VALUES (CONVERT(time, @Ora))
                                 ELSE UPDATE dbo.Tab_Turni SET Ora=CONVERT(time, @Ora) WHERE IdTurno=@Id", conn))
            {
                cmd.Parameters.AddWithValue("@Id", turno.IdTurno);
                // Only hours and minutes are sent, so seconds and any day part of the TimeSpan are
                // dropped; for example 19:30:45 is saved as 19:30.
                cmd.Parameters.AddWithValue("@Ora", turno.Ora.ToString("hh\\:mm"));
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public bool EliminaTurno(int id)
        {
            // The delete statement and the id, bound as @Id, go to EliminaConfigurazione; this
            // method returns whatever that call returns.
            return EliminaConfigurazione("DELETE FROM dbo.Tab_Turni WHERE IdTurno=@Id", id);
        }

        /// <summary>
        /// Builds the takeaway and delivery workload for one pickup date, grouped by slot,
        /// department (NomeMarca) and delivery flag. It sums the quantities of order rows for
        /// orders not yet fulfilled, counting only brands with ConcorreTempoAsporto set and
        /// skipping rows marked as Aggiunta. Orders without a slot drop out through the INNER JOIN
        /// on Tab_Turni. For example, two takeaway orders at 12:30 with 3 and 2 items of one brand
        /// give a single row: 12:30, that brand, Delivery false, 5.
        /// </summary>
        public List<RigaPianificazioneAsporto> LeggiPianificazioneAsporto(DateTime data)
        {
            List<RigaPianificazioneAsporto> rep = new List<RigaPianificazioneAsporto>();
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT t.IdTurno, CONVERT(varchar(8),t.Ora,108), m.NomeMarca, ISNULL(o.Delivery,0), CAST(SUM(d.Quantita) AS real)
                                 FROM dbo.Tab_Ordini o INNER JOIN dbo.Tab_DettRisto d ON d.IdRifOrd=o.IdOrdine
                                 INNER JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo INNER JOIN dbo.Tab_Marche m ON m.IdMarca=a.IdTabMarca
                                 INNER JOIN dbo.Tab_Turni t ON t.IdTurno=o.IdTurno
                                 WHERE (ISNULL(o.Asporto,0)=1 OR ISNULL(o.Delivery,0)=1) AND o.DataRitiro=@Data
                                   AND ISNULL(o.Evaso,0)=0 AND ISNULL(m.ConcorreTempoAsporto,0)=1 AND ISNULL(d.Aggiunta,0)=0
                                 GROUP BY t.IdTurno,t.Ora,m.NomeMarca,ISNULL(o.Delivery,0) ORDER BY t.Ora,m.NomeMarca,ISNULL(o.Delivery,0)", conn))
            {
                // The time is stripped so the equality test matches DataRitiro, which CreaOrdine
                // and AggiornaTestataOrdine store without a time.
                cmd.Parameters.AddWithValue("@Data", data.Date);
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                    {
                        TimeSpan ts;
                        // SUM is cast to real in the query so it can be read with GetFloat; rows
                        // whose slot time fails to parse are skipped.
                        if (TimeSpan.TryParse(rd.GetString(1), out ts))
                            rep.Add(new RigaPianificazioneAsporto { IdTurno = rd.GetInt32(0), Ora = ts, Reparto = rd.GetString(2), Delivery = rd.GetBoolean(3), Quantita = rd.GetFloat(4) });
                    }
            }
            return rep;
        }

        /// <summary>
        /// Quick customer search returning at most 100 rows ordered by Ragione. A filter that is
        /// empty after trimming matches every customer. Otherwise it is a substring match on
        /// Ragione, PIva, CodFiscale or Cell. Any % or _ typed in the filter acts as a LIKE
        /// wildcard, and a NULL column never matches.
        /// </summary>
        public List<Cliente> LeggiClienti(string filtro)
        {
            List<Cliente> rep = new List<Cliente>();
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT TOP (100) IdCliente, Ragione, PIva, CodFiscale, Indirizzo, Cell FROM dbo.Tab_Clienti
                                 WHERE @Filtro = '' OR Ragione LIKE @Ricerca OR PIva LIKE @Ricerca OR CodFiscale LIKE @Ricerca OR Cell LIKE @Ricerca
                                 ORDER BY Ragione", conn))
            {
                filtro = filtro ?? string.Empty;
                cmd.Parameters.AddWithValue("@Filtro", filtro.Trim());
                cmd.Parameters.AddWithValue("@Ricerca", "%" + filtro.Trim() + "%");
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                        rep.Add(new Cliente { IdCliente = rd.GetInt32(0), Ragione = rd.GetString(1), PartitaIva = rd.IsDBNull(2) ? string.Empty : rd.GetString(2), CodiceFiscale = rd.IsDBNull(3) ? string.Empty : rd.GetString(3), Indirizzo = rd.IsDBNull(4) ? string.Empty : rd.GetString(4), Cellulare = rd.IsDBNull(5) ? string.Empty : rd.GetString(5) });
            }
            return rep;
        }

        /// <summary>
        /// Management list with up to 500 rows; besides the quick-search columns it also matches
        /// Tel and Mail, which are wrapped in ISNULL so NULL values compare as empty. The Cliente
        /// column is read as ClienteAttivo and PA as PubblicaAmministrazione.
        /// </summary>
        public List<Cliente> LeggiClientiGestione(string filtro)
        {
            List<Cliente> rep = new List<Cliente>();
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT TOP (500) IdCliente, Cliente, Ragione, Indirizzo, Cap, Localita, Provincia, PIva, CodFiscale,
                                        Tel, Cell, Mail, Commento, MailPec, idAgente, PA, CodiceCliFE
                                 FROM dbo.Tab_Clienti
                                 WHERE @Filtro='' OR Ragione LIKE @Ricerca OR PIva LIKE @Ricerca OR CodFiscale LIKE @Ricerca
                                    OR ISNULL(Tel,'') LIKE @Ricerca OR ISNULL(Cell,'') LIKE @Ricerca OR ISNULL(Mail,'') LIKE @Ricerca
                                 ORDER BY Ragione", conn))
            {
                filtro = (filtro ?? string.Empty).Trim();
                cmd.Parameters.AddWithValue("@Filtro", filtro);
                cmd.Parameters.AddWithValue("@Ricerca", "%" + filtro + "%");
                conn.Open();
                using (SqlDataReader rd = cmd.ExecuteReader())
                    while (rd.Read())
                        rep.Add(new Cliente
                        {
                            IdCliente = rd.GetInt32(0), ClienteAttivo = rd.GetBoolean(1), Ragione = rd.GetString(2),
                            Indirizzo = rd.IsDBNull(3) ? string.Empty : rd.GetString(3), Cap = rd.IsDBNull(4) ? string.Empty : rd.GetString(4),
                            Localita = rd.IsDBNull(5) ? string.Empty : rd.GetString(5), Provincia = rd.IsDBNull(6) ? string.Empty : rd.GetString(6),
                            PartitaIva = rd.IsDBNull(7) ? string.Empty : rd.GetString(7), CodiceFiscale = rd.IsDBNull(8) ? string.Empty : rd.GetString(8),
                            Telefono = rd.IsDBNull(9) ? string.Empty : rd.GetString(9), Cellulare = rd.IsDBNull(10) ? string.Empty : rd.GetString(10),
                            Mail = rd.IsDBNull(11) ? string.Empty : rd.GetString(11), Commento = rd.IsDBNull(12) ? string.Empty : rd.GetString(12),
                            MailPec = rd.IsDBNull(13) ? string.Empty : rd.GetString(13), IdAgente = rd.IsDBNull(14) ? (int?)null : rd.GetInt32(14),
                            PubblicaAmministrazione = rd.GetBoolean(15), CodiceDestinatario = rd.IsDBNull(16) ? string.Empty : rd.GetString(16)
                        });
            }
            return rep;
        }

        /// <summary>
        /// An IdCliente of 0 inserts a new row and writes the new identity back into the passed
        /// object. Any other id updates that row. Both paths return the id. Ragione is required,
        /// because it is trimmed directly. idAgente is written on neither path, so an update leaves
        /// the stored agent unchanged.
        /// </summary>
        public int SalvaCliente(Cliente cliente)
        {
            bool nuovo = cliente.IdCliente == 0;
            string sql = nuovo
                ? "INSERT INTO dbo.Tab_Clienti (Cliente,Ragione,Indirizzo,Cap,Localita,Provincia,PIva,CodFiscale,Tel,Cell,Mail,Commento,MailPec,PA,CodiceCliFE) VALUES (@Cliente,@Ragione,@Indirizzo,@Cap,@Localita,@Provincia,@PIva,@CodFiscale,@Tel,@Cell,@Mail,@Commento,@MailPec,@PA,@CodiceCliFE); SELECT CAST(SCOPE_IDENTITY() AS int);"
                : @"UPDATE dbo.Tab_Clienti SET Cliente=@Cliente, Ragione=@Ragione, Indirizzo=@Indirizzo, Cap=@Cap, Localita=@Localita, Provincia=@Provincia,
                                   PIva=@PIva, CodFiscale=@CodFiscale, Tel=@Tel, Cell=@Cell, Mail=@Mail, Commento=@Commento, MailPec=@MailPec,
                                   PA=@PA, CodiceCliFE=@CodiceCliFE WHERE IdCliente=@IdCliente";
            using (SqlConnection conn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@Cliente", cliente.ClienteAttivo);
                cmd.Parameters.AddWithValue("@Ragione", cliente.Ragione.Trim());
                cmd.Parameters.AddWithValue("@Indirizzo", ValoreCliente(cliente.Indirizzo));
                cmd.Parameters.AddWithValue("@Cap", ValoreCliente(cliente.Cap));
                cmd.Parameters.AddWithValue("@Localita", ValoreCliente(cliente.Localita));
                cmd.Parameters.AddWithValue("@Provincia", ValoreCliente(cliente.Provincia));
                cmd.Parameters.AddWithValue("@PIva", ValoreCliente(cliente.PartitaIva));
                cmd.Parameters.AddWithValue("@CodFiscale", ValoreCliente(cliente.CodiceFiscale));
                cmd.Parameters.AddWithValue("@Tel", ValoreCliente(cliente.Telefono));
                cmd.Parameters.AddWithValue("@Cell", ValoreCliente(cliente.Cellulare));
                cmd.Parameters.AddWithValue("@Mail", ValoreCliente(cliente.Mail));
                cmd.Parameters.AddWithValue("@Commento", ValoreCliente(cliente.Commento));
                cmd.Parameters.AddWithValue("@MailPec", ValoreCliente(cliente.MailPec));
                cmd.Parameters.AddWithValue("@PA", cliente.PubblicaAmministrazione);
                cmd.Parameters.AddWithValue("@CodiceCliFE", ValoreCliente(cliente.CodiceDestinatario));
                // @IdCliente is added only for the update, because the INSERT text does not
                // reference it.
                if (!nuovo) cmd.Parameters.AddWithValue("@IdCliente", cliente.IdCliente);
                conn.Open();
                if (nuovo) cliente.IdCliente = Convert.ToInt32(cmd.ExecuteScalar());
                else cmd.ExecuteNonQuery();
            }
            return cliente.IdCliente;
        }

        public bool EliminaCliente(int id)
        {
            // The customer is deleted only when no Tab_testa document (IdTab_Cliente) and no order
            // (IdCliente) refers to it; otherwise the statement matches no row. The result comes
            // from EliminaConfigurazione.
            return EliminaConfigurazione(@"DELETE FROM dbo.Tab_Clienti WHERE IdCliente=@Id
                                           AND NOT EXISTS (SELECT 1 FROM dbo.Tab_testa WHERE IdTab_Cliente=@Id)
                                           AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini WHERE IdCliente=@Id)", id);
        }

        /// <summary>
        /// Turns blank text into DBNull and trims everything else, so "  MI " is stored as "MI" and
        /// "   " is stored as NULL; SalvaCliente uses it for every optional text field.
        /// </summary>
        private static object ValoreCliente(string valore)
        {
            return string.IsNullOrWhiteSpace(valore) ? (object)DBNull.Value : valore.Trim();
        }

        #endregion===================== ORDINI / TAVOLI (DATABASE BAR) =====================
    }
}
