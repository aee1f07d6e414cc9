/*
 * Reads and changes restaurant orders, their lines and the QR bill codes tied to them in SQL
 * Server. Each method opens its own connection from Database.ConnectionString and disposes it
 * before returning. Read methods map each result row into a model object by column position. The
 * two writes that span several statements, confirming a suspended order and deleting an order, run
 * inside one transaction that is rolled back and rethrown on any error. An order's state comes
 * from two flags: open orders have Sospeso=0 and Evaso=0, suspended ones Sospeso=1, and the ones
 * listed as closed Evaso=1. QR codes link to orders through Tab_Ordini.UidQr.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        public List<OrdineChiuso> LeggiTavoliChiusi(DateTime data)
        {
            var ordini = new List<OrdineChiuso>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT o.IdOrdine,o.IdTav, ISNULL(o.Data_Update,o.DataOrdine),
                                 CASE WHEN ISNULL(o.Delivery,0)=1 THEN 'DELIVERY' WHEN ISNULL(o.Asporto,0)=1 THEN 'ASPORTO' ELSE ISNULL(t.DescrTav,'Tavolo') END,
                                 ISNULL(u.Cognome,''),
                                 ISNULL(o.Descrizione,''),
                                 ISNULL((SELECT SUM(CONVERT(decimal(18,4),ISNULL(h.ImpRata,0)))
                                         FROM dbo.Tab_testa h
                                         WHERE EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda l
                                                       INNER JOIN dbo.Tab_DettRisto d ON d.IdMovimento=l.IdMovimento
                                                       WHERE l.IdFattura=h.IdFattura AND d.IdRifOrd=o.IdOrdine)),0)
                                 FROM dbo.Tab_Ordini o LEFT JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav LEFT JOIN dbo.Utenti u ON u.idUtente=o.IdUtente
                                 WHERE ISNULL(o.Evaso,0)=1 AND o.DataOrdine>=@Data AND o.DataOrdine<DATEADD(day,1,@Data)
                                 ORDER BY ISNULL(o.Data_Update,o.DataOrdine) DESC, o.IdOrdine DESC", conn))
            {
                // A NULL IdTav, as on takeaway or delivery orders, becomes a null IdTavolo. Tavolo
                // and Destinazione both receive the same label, in this order of checks: DELIVERY,
                // then ASPORTO, then the table description, then 'Tavolo'. The closing time is
                // Data_Update, or DataOrdine when Data_Update is NULL. The total arrives as
                // decimal(18,4) and is 0 when no header matches.
                cmd.Parameters.AddWithValue("@Data", data.Date); conn.Open(); using (var r = cmd.ExecuteReader()) while (r.Read()) ordini.Add(new OrdineChiuso { IdOrdine=r.GetInt32(0), IdTavolo=r.IsDBNull(1)?(int?)null:r.GetInt32(1), OrarioChiusura=r.GetDateTime(2), Tavolo=r.GetString(3), Destinazione=r.GetString(3), Cameriere=r.IsDBNull(4)?string.Empty:r.GetString(4), Descrizione=r.IsDBNull(5)?string.Empty:r.GetString(5), Totale=Convert.ToDecimal(r.GetValue(6))});
            }
            return ordini;
        }
        /// <summary>
        /// Lists the orders that are suspended and not closed, oldest first, with their room, QR
        /// bill number and the sum of their line amounts. The INNER JOIN on Tab_Tav leaves out
        /// suspended orders with no table. The LEFT JOIN on Tab_DettRisto, together with ISNULL on
        /// the SUM, gives a total of 0 for an order with no lines instead of dropping it. The GROUP
        /// BY collapses the line rows back to one row per order.
        /// </summary>
        public List<OrdineSospeso> LeggiComandeSospese()
        {
            var ordini = new List<OrdineSospeso>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT o.IdOrdine, o.IdTav, ISNULL(t.DescrTav,''), ISNULL(s.DescrSala,''), o.DataOrdine,
                                        ISNULL(o.Descrizione,''), ISNULL(q.NumeroConto,0), ISNULL(SUM(d.ImportoTot),0), ISNULL(o.DividiConto,0)
                                 FROM dbo.Tab_Ordini o
                                 INNER JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav
                                 LEFT JOIN dbo.Tab_Sale s ON s.IdSala=t.IdSala
                                 LEFT JOIN dbo.Tab_QrConti q ON q.Uid=o.UidQr
                                 LEFT JOIN dbo.Tab_DettRisto d ON d.IdRifOrd=o.IdOrdine
                                 WHERE ISNULL(o.Sospeso,0)=1 AND ISNULL(o.Evaso,0)=0
                                 GROUP BY o.IdOrdine,o.IdTav,t.DescrTav,s.DescrSala,o.DataOrdine,o.Descrizione,q.NumeroConto,o.DividiConto
                                 ORDER BY o.DataOrdine", conn))
            {
                conn.Open();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        ordini.Add(new OrdineSospeso
                        {
                            IdOrdine = r.GetInt32(0),
                            IdTavolo = r.GetInt32(1),
                            Tavolo = r.GetString(2),
                            Sala = r.GetString(3),
                            DataOrdine = r.GetDateTime(4),
                            Riferimento = r.GetString(5),
                            NumeroConto = r.GetInt32(6),
                            Totale = r.GetDecimal(7),
                            DividiConto = r.GetBoolean(8)
                        });
            }
            return ordini;
        }
        /// <summary>
        /// Reports whether the given order is currently flagged as suspended.
        /// </summary>
        public bool OrdineESospeso(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("SELECT ISNULL(Sospeso,0) FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", conn))
            {
                cmd.Parameters.AddWithValue("@Id", idOrdine);
                conn.Open();
                object valore = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no order has this id, so an unknown order reads
                // as not suspended rather than throwing.
                return valore != null && valore != DBNull.Value && Convert.ToBoolean(valore);
            }
        }

        /// <summary>
        /// Turns a suspended order into an open one. If a matching open order already exists, the
        /// suspended order's lines are moved into it and the suspended order is deleted. Otherwise
        /// the suspended order itself is reopened. With creaNuovaComanda true and no QR, the merge
        /// is skipped and a separate order is kept. When the order has a QR, that flag has no
        /// effect and the order always merges into an open order of the same QR if there is one.
        /// </summary>
        public void ConfermaComandaSospesa(int idOrdineSospeso, int idUtente, bool creaNuovaComanda = false)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                using (var tx = conn.BeginTransaction())
                {
                    // Any exception, including the InvalidOperationException thrown when the order
                    // is no longer available, rolls back every statement run so far and is then
                    // rethrown to the caller.
                    try
                    {
                        int idTavolo;
                        string riferimento;
                        Guid? uidQr = null;
                        // UPDLOCK holds the row until commit, so a second confirmation of the same
                        // order waits here. Once the first one commits, the row is either deleted
                        // or no longer suspended, so the second finds nothing and throws.
                        using (var cmd = new SqlCommand("SELECT IdTav FROM dbo.Tab_Ordini WITH (UPDLOCK, ROWLOCK) WHERE IdOrdine=@Id AND ISNULL(Sospeso,0)=1 AND ISNULL(Evaso,0)=0", conn, tx))
                        {
                            cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                            object valore = cmd.ExecuteScalar();
                            if (valore == null || valore == DBNull.Value) throw new InvalidOperationException("La richiesta non è più disponibile.");
                            idTavolo = Convert.ToInt32(valore);
                        }
                        using (var cmd = new SqlCommand("SELECT ISNULL(Descrizione,'') FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", conn, tx))
                        {
                            cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                            riferimento = Convert.ToString(cmd.ExecuteScalar());
                        }
                        // UidQr decides how the destination order is searched for below, so a NULL
                        // here selects the match by table and reference.
                        using (var cmd = new SqlCommand("SELECT UidQr FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", conn, tx))
                        {
                            cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                            object valore = cmd.ExecuteScalar();
                            if (valore != null && valore != DBNull.Value) uidQr = (Guid)valore;
                        }
                        int? idDestinazione = null;
                        // With a QR, the destination is the oldest other open, non-suspended order
                        // on the same QR. Without one, it is the oldest such order on the same
                        // table whose description matches the reference once trimmed and
                        // uppercased. For example, a suspended order with reference ' rossi '
                        // matches an open order on the same table described as 'ROSSI'.
                        string sqlDestinazione = uidQr.HasValue
                            ? "SELECT TOP(1) IdOrdine FROM dbo.Tab_Ordini WHERE UidQr=@UidQr AND IdOrdine<>@Id AND ISNULL(Evaso,0)=0 AND ISNULL(Sospeso,0)=0 ORDER BY DataOrdine"
                            : "SELECT TOP(1) IdOrdine FROM dbo.Tab_Ordini WHERE IdTav=@Tavolo AND IdOrdine<>@Id AND ISNULL(Evaso,0)=0 AND ISNULL(Sospeso,0)=0 AND UPPER(LTRIM(RTRIM(ISNULL(Descrizione,''))))=UPPER(LTRIM(RTRIM(@Riferimento))) ORDER BY DataOrdine";
                        using (var cmd = new SqlCommand(sqlDestinazione, conn, tx))
                        {
                            cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                            if (uidQr.HasValue) cmd.Parameters.AddWithValue("@UidQr", uidQr.Value);
                            else { cmd.Parameters.AddWithValue("@Tavolo", idTavolo); cmd.Parameters.AddWithValue("@Riferimento", riferimento); }
                            object valore = cmd.ExecuteScalar();
                            if (valore != null && valore != DBNull.Value) idDestinazione = Convert.ToInt32(valore);
                        }
                        // Takes the merge branch only when a destination was found. A QR forces
                        // the merge; without a QR, creaNuovaComanda true sends the order down the
                        // reopen branch.
                        if (idDestinazione.HasValue && (!creaNuovaComanda || uidQr.HasValue))
                        {
                            // Moves every line of the suspended order onto the destination and
                            // sets Completo and QuantitaStampata to 0 on each moved line. This
                            // must run before the order row is deleted below, because the lines
                            // are selected through their reference to that order.
                            using (var cmd = new SqlCommand("UPDATE dbo.Tab_DettRisto SET IdRifOrd=@Destinazione, Completo=0, QuantitaStampata=0 WHERE IdRifOrd=@Origine", conn, tx))
                            {
                                cmd.Parameters.AddWithValue("@Destinazione", idDestinazione.Value);
                                cmd.Parameters.AddWithValue("@Origine", idOrdineSospeso);
                                cmd.ExecuteNonQuery();
                            }
                            using (var cmd = new SqlCommand("DELETE FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", conn, tx))
                            {
                                cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Clears the suspended flag, records the confirming user and stamps
                            // Data_Update with the server time. The order id stays the same.
                            using (var cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET Sospeso=0, IdUtente=@Utente, Data_Update=GETDATE() WHERE IdOrdine=@Id", conn, tx))
                            {
                                cmd.Parameters.AddWithValue("@Utente", idUtente);
                                cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                                cmd.ExecuteNonQuery();
                            }
                            // Sets Completo and QuantitaStampata to 0 on the reopened order's
                            // lines, the same reset the merge branch applies to moved lines.
                            using (var cmd = new SqlCommand("UPDATE dbo.Tab_DettRisto SET Completo=0, QuantitaStampata=0 WHERE IdRifOrd=@Id", conn, tx))
                            {
                                cmd.Parameters.AddWithValue("@Id", idOrdineSospeso);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        tx.Commit();
                    }
                    catch { tx.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Lists open, non-suspended orders, newest first. When all three type filters are false,
        /// no type filtering is applied. Otherwise an order qualifies if it meets any selected
        /// filter. For example, filtroAsporto and filtroTavoli both true return takeaway orders
        /// plus every order that has a table. The destination label is DELIVERY, else the table
        /// description, else ASPORTO when no table row joins.
        /// </summary>
        public List<OrdineAperto> LeggiComandeAperte(bool filtroAsporto = false, bool filtroDelivery = false, bool filtroTavoli = false, int? idTurno = null, DateTime? dataRitiro = null)
        {
            var ordini = new List<OrdineAperto>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT o.IdOrdine, o.IdTav, o.Num, o.DataOrdine, CASE WHEN ISNULL(o.Delivery,0)=1 THEN 'DELIVERY' ELSE ISNULL(t.DescrTav, 'ASPORTO') END, o.Descrizione, ISNULL(o.StampaInviata,0), ISNULL(qr.NumeroConto,0)
                                 FROM dbo.Tab_Ordini AS o
                                 LEFT JOIN dbo.Tab_Tav AS t ON t.IdTav = o.IdTav
                                 LEFT JOIN dbo.Tab_QrConti AS qr ON qr.Uid=o.UidQr
                                 WHERE ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0 AND ((@FiltroAsporto = 0 AND @FiltroDelivery = 0 AND @FiltroTavoli = 0) OR (@FiltroAsporto = 1 AND ISNULL(o.Asporto, 0) = 1) OR (@FiltroDelivery = 1 AND ISNULL(o.Delivery,0)=1) OR (@FiltroTavoli = 1 AND o.IdTav IS NOT NULL))
                                   AND (@IdTurno IS NULL OR (o.IdTurno=@IdTurno AND o.DataRitiro=@DataRitiro))
                                 ORDER BY o.DataOrdine DESC", conn))
            {
                cmd.Parameters.AddWithValue("@FiltroAsporto", filtroAsporto);
                cmd.Parameters.AddWithValue("@FiltroDelivery", filtroDelivery);
                cmd.Parameters.AddWithValue("@FiltroTavoli", filtroTavoli);
                // A null idTurno is sent as NULL and disables the shift condition. When idTurno is
                // set, the order's IdTurno must match and its DataRitiro must equal the date part
                // of dataRitiro. If dataRitiro is null, that equality against NULL is never true
                // and no rows are returned.
                cmd.Parameters.AddWithValue("@IdTurno", idTurno.HasValue ? (object)idTurno.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@DataRitiro", dataRitiro.HasValue ? (object)dataRitiro.Value.Date : DBNull.Value);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ordini.Add(new OrdineAperto
                        {
                            IdOrdine = reader.GetInt32(0),
                            IdTavolo = reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1),
                            Numero = reader.IsDBNull(2) ? 0 : reader.GetInt32(2),
                            DataOrdine = reader.GetDateTime(3),
                            Destinazione = reader.GetString(4),
                            Descrizione = reader.IsDBNull(5) ? string.Empty : reader.GetString(5),
                            StampaInviata = reader.GetBoolean(6),
                            NumeroContoQr = reader.GetInt32(7)
                        });
                    }
                }
            }
            return ordini;
        }
        /// <summary>
        /// Returns the open, non-suspended orders that belong to the given table, oldest first. An
        /// order belongs either because the table is its own or because Tab_OrdiniTavoli joins it
        /// to that table. IdTavolo and Destinazione in the result are those of the order's own
        /// table. For an order reached through a joined table, they can differ from idTavolo.
        /// </summary>
        public List<OrdineAperto> LeggiComandeAperteDelTavolo(int idTavolo)
        {
            var ordini = new List<OrdineAperto>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT o.IdOrdine, o.IdTav, o.Num, o.DataOrdine, t.DescrTav, o.Descrizione, ISNULL(qr.NumeroConto,0)
                                 FROM dbo.Tab_Ordini AS o INNER JOIN dbo.Tab_Tav AS t ON t.IdTav = o.IdTav
                                 LEFT JOIN dbo.Tab_QrConti AS qr ON qr.Uid=o.UidQr
                                 WHERE (o.IdTav = @IdTavolo OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=@IdTavolo)) AND ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0 ORDER BY o.DataOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdTavolo", idTavolo);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ordini.Add(new OrdineAperto
                        {
                            IdOrdine = reader.GetInt32(0),
                            IdTavolo = reader.GetInt32(1),
                            Numero = reader.IsDBNull(2) ? 0 : reader.GetInt32(2),
                            DataOrdine = reader.GetDateTime(3),
                            Destinazione = reader.GetString(4),
                            Descrizione = reader.IsDBNull(5) ? string.Empty : reader.GetString(5),
                            NumeroContoQr=reader.GetInt32(6)
                        });
                    }
                }
            }
            return ordini;
        }

        /// <summary>
        /// Finds the most recent order bound to an active QR code that is not closed. The Sospeso
        /// flag is not checked, so a suspended order can be returned. Returns null when the QR is
        /// inactive or unknown, or when it has no such order.
        /// </summary>
        public OrdineAperto LeggiComandaDaQrConto(Guid uidQr)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT TOP (1) o.IdOrdine, o.IdTav, o.Num, o.DataOrdine, t.DescrTav, o.Descrizione, ISNULL(q.NumeroConto,0)
                                 FROM dbo.Tab_QrConti AS q
                                 INNER JOIN dbo.Tab_Ordini AS o ON o.UidQr=q.Uid
                                 INNER JOIN dbo.Tab_Tav AS t ON t.IdTav=o.IdTav
                                 WHERE q.Uid=@UidQr AND ISNULL(q.Attivo,0)=1 AND ISNULL(o.Evaso,0)=0
                                 ORDER BY o.DataOrdine DESC", conn))
            {
                cmd.Parameters.AddWithValue("@UidQr", uidQr);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    return new OrdineAperto
                    {
                        IdOrdine = reader.GetInt32(0),
                        IdTavolo = reader.GetInt32(1),
                        Numero = reader.IsDBNull(2) ? 0 : reader.GetInt32(2),
                        DataOrdine = reader.GetDateTime(3),
                        Destinazione = reader.GetString(4),
                        Descrizione = reader.IsDBNull(5) ? string.Empty : reader.GetString(5),
                        NumeroContoQr=reader.GetInt32(6)
                    };
                }
            }
        }
        /// <summary>
        /// Returns the table a QR code belongs to while the code is active and still free. Free
        /// means that no order at all references it, closed ones included. Returns null otherwise.
        /// </summary>
        public Tavolo LeggiTavoloQrMenuDaAbbinare(Guid uidQr)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT q.IdTavolo,t.DescrTav
                                 FROM dbo.Tab_QrConti q
                                 INNER JOIN dbo.Tab_Tav t ON t.IdTav=q.IdTavolo
                                 WHERE q.Uid=@UidQr AND ISNULL(q.Attivo,0)=1
                                   AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini o WHERE o.UidQr=q.Uid)", conn))
            {
                cmd.Parameters.AddWithValue("@UidQr", uidQr);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    return new Tavolo { IdTavolo = reader.GetInt32(0), Descrizione = reader.GetString(1) };
                }
            }
        }
        /// <summary>
        /// Binds a QR code to an order in a single UPDATE, so the checks and the write happen
        /// together. The order must be open and have no QR yet. The code must be active and not
        /// referenced by any order. The code's table must be the order's own table or one of its
        /// joined tables. Exactly one row must change; zero rows, meaning a check failed, raises
        /// InvalidOperationException.
        /// </summary>
        public void AbbinaQrMenuAComanda(Guid uidQr, int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"UPDATE o SET UidQr=@UidQr, Data_Update=GETDATE()
                                 FROM dbo.Tab_Ordini o
                                 INNER JOIN dbo.Tab_QrConti q ON q.Uid=@UidQr
                                 WHERE o.IdOrdine=@IdOrdine
                                   AND ISNULL(o.Evaso,0)=0
                                   AND o.UidQr IS NULL
                                   AND ISNULL(q.Attivo,0)=1
                                   AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini giaAbbinati WHERE giaAbbinati.UidQr=q.Uid)
                                   AND (o.IdTav=q.IdTavolo OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=q.IdTavolo))", conn))
            {
                cmd.Parameters.AddWithValue("@UidQr", uidQr);
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                if (cmd.ExecuteNonQuery()!=1) throw new InvalidOperationException("Non è stato possibile associare il QR: potrebbe essere già abbinato, chiuso o riferito a un altro tavolo.");
            }
        }
        /// <summary>
        /// Deletes an order together with its QR code when no other open order still uses that
        /// code. Both deletes share one transaction.
        /// </summary>
        public void EliminaOrdine(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                using (var tx = conn.BeginTransaction())
                {
                    try
                    {
                        // Runs before the order delete because it reaches the QR row through the
                        // order's UidQr, which would be gone afterwards. A code still used by
                        // another order that is not closed is kept. A code shared only with closed
                        // orders is removed.
                        using (var qrCmd = new SqlCommand(@"DELETE q
                            FROM dbo.Tab_QrConti q INNER JOIN dbo.Tab_Ordini o ON o.UidQr=q.Uid
                            WHERE o.IdOrdine=@IdOrdine
                              AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini altri
                                              WHERE altri.UidQr=q.Uid
                                                AND altri.IdOrdine<>@IdOrdine
                                                AND ISNULL(altri.Evaso,0)=0)", conn, tx))
                        {
                            qrCmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            qrCmd.ExecuteNonQuery();
                        }
                        using (var cmd = new SqlCommand("DELETE FROM dbo.Tab_Ordini WHERE IdOrdine = @IdOrdine", conn, tx))
                        {
                            cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            cmd.ExecuteNonQuery();
                        }
                        tx.Commit();
                    }
                    catch { tx.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Lists active QR codes that have no DataChiusura and that no order of any state
        /// references, newest first by creation time and then by IdProgressivo. The INNER JOIN on
        /// Tab_Tav leaves out codes whose table no longer exists.
        /// </summary>
        public List<QrContoInutilizzato> LeggiQrContiSenzaOrdini()
        {
            var elenco = new List<QrContoInutilizzato>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT q.IdProgressivo, q.NumeroConto, ISNULL(s.DescrSala,''), t.DescrTav, q.DataCreazione
                                 FROM dbo.Tab_QrConti q
                                 INNER JOIN dbo.Tab_Tav t ON t.IdTav=q.IdTavolo
                                 LEFT JOIN dbo.Tab_Sale s ON s.IdSala=t.IdSala
                                 WHERE ISNULL(q.Attivo,0)=1 AND q.DataChiusura IS NULL
                                   AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini o WHERE o.UidQr=q.Uid)
                                 ORDER BY q.DataCreazione DESC, q.IdProgressivo DESC", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    elenco.Add(new QrContoInutilizzato
                    {
                        IdProgressivo = reader.GetInt32(0), NumeroConto = reader.GetInt32(1),
                        Sala = reader.GetString(2), Tavolo = reader.GetString(3), DataCreazione = reader.GetDateTime(4)
                    });
            }
            return elenco;
        }

        /// <summary>
        /// Returns the QR code bound to an order with its room, table, creation time and read-only
        /// flag, or null if the order has none. Unlike LeggiQrContiSenzaOrdini it does not require
        /// the code to be active. Its LEFT JOINs turn a missing table or room into empty strings
        /// instead of dropping the row.
        /// </summary>
        public QrContoInutilizzato LeggiQrContoOrdine(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT TOP (1) q.Uid, q.IdProgressivo, q.NumeroConto,
                                        ISNULL(s.DescrSala,''), ISNULL(t.DescrTav,''),
                                        q.DataCreazione, ISNULL(q.SoloConsultazione,0)
                                 FROM dbo.Tab_Ordini o
                                 INNER JOIN dbo.Tab_QrConti q ON q.Uid=o.UidQr
                                 LEFT JOIN dbo.Tab_Tav t ON t.IdTav=q.IdTavolo
                                 LEFT JOIN dbo.Tab_Sale s ON s.IdSala=t.IdSala
                                 WHERE o.IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return null;
                    return new QrContoInutilizzato
                    {
                        Uid = reader.GetGuid(0), IdProgressivo = reader.GetInt32(1),
                        NumeroConto = reader.GetInt32(2), Sala = reader.GetString(3),
                        Tavolo = reader.GetString(4), DataCreazione = reader.GetDateTime(5),
                        SoloConsultazione = reader.GetBoolean(6)
                    };
                }
            }
        }

        public bool EliminaQrContoSenzaOrdini(int idProgressivo)
        {
            // Cancella il QR solo se è attivo E nessun ordine (anche chiuso) lo referenzia
            // (i QR di ordini chiusi mantengono il riferimento per lo storico).
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"DELETE q FROM dbo.Tab_QrConti q
                                 WHERE q.IdProgressivo=@Id AND ISNULL(q.Attivo,0)=1
                                   AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini o WHERE o.UidQr=q.Uid)", conn))
            {
                cmd.Parameters.AddWithValue("@Id", idProgressivo);
                conn.Open();
                // True when the code was deleted. False when the id is unknown, the code is
                // inactive, or any order references it. DataChiusura is not checked here.
                return cmd.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Reads the article categories. The batch first checks with COL_LENGTH whether
        /// OrdineStampaMenu exists, so it runs on databases that have the column and on those that
        /// lack it. Without the column every category gets 0 and the list is sorted by name. With
        /// it, categories sort by that value, NULL counting as 0, and then by name. For example, a
        /// NULL value sorts with the zeros, ahead of a category set to 1.
        /// </summary>
        public List<CategoriaArticolo> LeggiCategorie()
        {
            var categorie = new List<CategoriaArticolo>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"IF COL_LENGTH('dbo.Tab_CategoriaArt', 'OrdineStampaMenu') IS NULL
                                     SELECT IdCategoriaArt, NomeCatArt, 0 AS OrdineStampaMenu FROM dbo.Tab_CategoriaArt ORDER BY NomeCatArt
                                 ELSE
                                     SELECT IdCategoriaArt, NomeCatArt, ISNULL(OrdineStampaMenu, 0) AS OrdineStampaMenu
                                     FROM dbo.Tab_CategoriaArt ORDER BY ISNULL(OrdineStampaMenu, 0), NomeCatArt", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        categorie.Add(new CategoriaArticolo
                        {
                            IdCategoria = reader.GetInt32(0),
                            Descrizione = reader.GetString(1),
                            OrdineStampaMenu = reader.GetInt32(2)
                        });
            }
            return categorie;
        }

        /// <summary>
        /// Runs the same batch and mapping as LeggiCategorie and returns the categories in the same
        /// order.
        /// </summary>
        public List<CategoriaArticolo> LeggiCategoriePerStampaMenu()
        {
            var categorie = new List<CategoriaArticolo>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"IF COL_LENGTH('dbo.Tab_CategoriaArt', 'OrdineStampaMenu') IS NULL
                                     SELECT IdCategoriaArt, NomeCatArt, 0 AS OrdineStampaMenu FROM dbo.Tab_CategoriaArt ORDER BY NomeCatArt
                                 ELSE
                                     SELECT IdCategoriaArt, NomeCatArt, ISNULL(OrdineStampaMenu, 0) AS OrdineStampaMenu
                                     FROM dbo.Tab_CategoriaArt ORDER BY ISNULL(OrdineStampaMenu, 0), NomeCatArt", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        categorie.Add(new CategoriaArticolo
                        {
                            IdCategoria = reader.GetInt32(0),
                            Descrizione = reader.GetString(1),
                            OrdineStampaMenu = reader.GetInt32(2)
                        });
            }
            return categorie;
        }
    }
}
