/*
 * Reads and writes the restaurant's tables, the extra tables joined to an order, table bookings
 * and takeaway bookings in SQL Server, and each method opens its own connection. An order sits on
 * a main table in Tab_Ordini.IdTav and may be joined to more tables through Tab_OrdiniTavoli, and
 * the occupancy queries treat a table as in use through either link. Bookings are never deleted:
 * Stato 'P' marks a live booking, and every booking read here filters on it. The two table-booking
 * writes run their overlap check and their insert or update inside one transaction, while
 * LeggiFasceAsporto combines both booking reads into 15-minute load slots.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        /// <summary>
        /// Lists the tables that can be joined to an order. A table qualifies if it is not the
        /// order's main table and is either already joined to this order or not used, as main or
        /// joined table, by any other order whose Evaso is 0 or NULL. The fifth column flags tables
        /// already joined, so the caller can show them as selected. If the order row is missing or
        /// its IdTav is NULL, the inequality against the subquery is unknown for every table and
        /// the list comes back empty.
        /// </summary>
        public List<Tavolo> LeggiTavoliCollegabili(int idOrdine)
        {
            var tavoli = new List<Tavolo>();
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT t.IdTav, s.DescrSala, t.DescrTav, t.Posti,
                CASE WHEN EXISTS(SELECT 1 FROM dbo.Tab_OrdiniTavoli x WHERE x.IdOrdine=@IdOrdine AND x.IdTav=t.IdTav) THEN 1 ELSE 0 END
                FROM dbo.Tab_Tav t INNER JOIN dbo.Tab_Sale s ON s.IdSala=t.IdSala
                WHERE t.IdTav<>(SELECT IdTav FROM dbo.Tab_Ordini WHERE IdOrdine=@IdOrdine)
                  AND (EXISTS(SELECT 1 FROM dbo.Tab_OrdiniTavoli x WHERE x.IdOrdine=@IdOrdine AND x.IdTav=t.IdTav)
                    OR NOT EXISTS(SELECT 1 FROM dbo.Tab_Ordini o WHERE ISNULL(o.Evaso,0)=0 AND o.IdOrdine<>@IdOrdine AND (o.IdTav=t.IdTav OR EXISTS(SELECT 1 FROM dbo.Tab_OrdiniTavoli x WHERE x.IdOrdine=o.IdOrdine AND x.IdTav=t.IdTav))))
                ORDER BY s.DescrSala,t.DescrTav", cn))
            {
                // The single parameter is referenced by every subquery, so one value drives the
                // main-table exclusion, the joined check and the conflict check.
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                    while (dr.Read()) tavoli.Add(new Tavolo { IdTavolo = dr.GetInt32(0), Commento = dr.GetString(1), Descrizione = dr.GetString(2), Posti = dr.IsDBNull(3) ? 0 : Convert.ToInt32(dr.GetDecimal(3)), Selezionato = Convert.ToBoolean(dr.GetValue(4)) });
            }
            return tavoli;
        }

        /// <summary>
        /// Replaces the whole set of extra tables joined to an order. Everything runs in one
        /// transaction, so a failure leaves the previous set in place. Because the old rows are
        /// deleted before inserting, passing an empty sequence removes every joined table.
        /// </summary>
        public void SalvaTavoliUniti(int idOrdine, IEnumerable<int> tavoli)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();
                using (SqlTransaction tr = cn.BeginTransaction())
                {
                    try
                    {
                        int principale;
                        // The main table is read first so it can be filtered out below, which
                        // keeps it from also being stored as a joined table. If the order row is
                        // missing, ExecuteScalar returns null and Convert.ToInt32 turns that into
                        // 0.
                        using (SqlCommand p = new SqlCommand("SELECT IdTav FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", cn, tr)) { p.Parameters.AddWithValue("@Id", idOrdine); principale = Convert.ToInt32(p.ExecuteScalar()); }
                        using (SqlCommand d = new SqlCommand("DELETE FROM dbo.Tab_OrdiniTavoli WHERE IdOrdine=@Id", cn, tr)) { d.Parameters.AddWithValue("@Id", idOrdine); d.ExecuteNonQuery(); }
                        // Distinct drops repeated ids. For example, input [3, 3, 5] with main
                        // table 5 inserts only table 3.
                        foreach (int idTavolo in System.Linq.Enumerable.Distinct(tavoli).Where(x => x != principale))
                            using (SqlCommand i = new SqlCommand("INSERT INTO dbo.Tab_OrdiniTavoli(IdOrdine,IdTav) VALUES(@Ordine,@Tav)", cn, tr))
                            { i.Parameters.AddWithValue("@Ordine", idOrdine); i.Parameters.AddWithValue("@Tav", idTavolo); i.ExecuteNonQuery(); }
                        tr.Commit();
                    }
                    catch { tr.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Builds a label of every table the order sits on: the main table from Tab_Ordini plus
        /// each joined table, separated by " + ", as in "T1 + T4". It returns an empty string when
        /// the order has neither a main table nor joined ones, which also covers an unknown id. The
        /// query has no ORDER BY, so the sequence of names follows the order in which SQL Server
        /// returns the rows.
        /// </summary>
        public string LeggiDescrizioneTavoliOrdine(int idOrdine)
        {
            var descrizioni = new List<string>();
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(@"SELECT t.DescrTav FROM dbo.Tab_Tav t WHERE t.IdTav=(SELECT IdTav FROM dbo.Tab_Ordini WHERE IdOrdine=@Id)
                UNION ALL SELECT t.DescrTav FROM dbo.Tab_OrdiniTavoli x INNER JOIN dbo.Tab_Tav t ON t.IdTav=x.IdTav WHERE x.IdOrdine=@Id", cn))
            {
                cmd.Parameters.AddWithValue("@Id", idOrdine); cn.Open(); using (SqlDataReader dr = cmd.ExecuteReader()) while (dr.Read()) descrizioni.Add(dr.GetString(0));
            }
            return string.Join(" + ", descrizioni);
        }

        /// <summary>
        /// Returns the destination text printed for an order. When any table is linked, it returns
        /// "TAVOLO: " plus the label from LeggiDescrizioneTavoliOrdine. Otherwise it returns
        /// DELIVERY when the Delivery flag is 1 and ASPORTO for any other value, NULL included. The
        /// second query runs only when the label is blank, and it yields an empty string if the
        /// order row does not exist.
        /// </summary>
        public string LeggiDestinazioneOrdine(int idOrdine)
        {
            string tavoli = LeggiDescrizioneTavoliOrdine(idOrdine);
            if (!string.IsNullOrWhiteSpace(tavoli)) return "TAVOLO: " + tavoli;

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT CASE WHEN ISNULL(Delivery,0)=1 THEN 'DELIVERY' ELSE 'ASPORTO' END FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", cn))
            {
                cmd.Parameters.AddWithValue("@Id", idOrdine);
                cn.Open();
                object risultato = cmd.ExecuteScalar();
                return risultato != null && risultato != DBNull.Value ? Convert.ToString(risultato) : string.Empty;
            }
        }

        /// <summary>
        /// Returns null both for a missing order and for an order whose IdTav is NULL, so a caller
        /// cannot tell the two cases apart.
        /// </summary>
        public int? LeggiTavoloPrincipaleOrdine(int idOrdine)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("SELECT IdTav FROM dbo.Tab_Ordini WHERE IdOrdine=@Id", cn))
            {
                cmd.Parameters.AddWithValue("@Id", idOrdine);
                cn.Open();
                object valore = cmd.ExecuteScalar();
                return valore != null && valore != DBNull.Value ? (int?)Convert.ToInt32(valore) : null;
            }
        }
        /// <summary>
        /// Builds the floor view of one room, with one Tavolo per table ordered by IdTav. Each
        /// OUTER APPLY derives one fact per table. OUTER APPLY keeps tables that have no match, so
        /// empty results arrive as NULL and are mapped to 0, false or null below. An order counts
        /// as open when both Evaso and Sospeso are 0 or NULL. It reaches a table either as main
        /// table or through Tab_OrdiniTavoli, so an order on T1 joined to T2 marks both as occupied
        /// with the same IdOrdineAperto.
        /// </summary>
        public List<Tavolo> LeggiTavoli(int idSala, DateTime dataRiferimento)
        {
            var tavoli = new List<Tavolo>();

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(
                @"SELECT t.IdTav, t.IdSala, t.DescrTav, t.Commento, t.Posti, t.DaAlto, t.DaSinistra,
                                        aperto.IdOrdine AS IdOrdineAperto, aperto.DataOrdine AS DataOraComanda, ordini.NumeroComande, prenotazione.IdPrenotazione, prenotazione.NumeroPersone, prenotazione.DataOraInizio, prenotazioniGiorno.NumeroPrenotazioni, coperti.Coperti, preconto.Richiesto, qrConto.Attivo
                                 FROM dbo.Tab_Tav AS t
                                 OUTER APPLY
                                 (
                                     SELECT TOP (1) o.IdOrdine, o.DataOrdine
                                     FROM dbo.Tab_Ordini AS o
                                     WHERE (o.IdTav = t.IdTav OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=t.IdTav))
                                       AND ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0
                                     ORDER BY o.DataOrdine DESC
                                 ) AS aperto
                                 OUTER APPLY
                                 (
                                     SELECT COUNT(*) AS NumeroComande
                                     FROM dbo.Tab_Ordini AS o
                                     WHERE (o.IdTav = t.IdTav OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=t.IdTav)) AND ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0
                                 ) AS ordini
                                 OUTER APPLY
                                 (
                                     SELECT TOP (1) p.IdPrenotazione, p.NumeroPersone, p.DataOraInizio
                                     FROM dbo.Tab_Prenotazioni AS p
                                     WHERE p.IdTav = t.IdTav
                                       AND p.Stato = 'P'
                                       AND p.DataOraInizio >= @InizioGiorno
                                       AND p.DataOraInizio < @FineGiorno
                                     ORDER BY p.DataOraInizio
                                 ) AS prenotazione
                                 OUTER APPLY
                                 (
                                     SELECT COUNT(*) AS NumeroPrenotazioni
                                     FROM dbo.Tab_Prenotazioni AS p
                                     WHERE p.IdTav = t.IdTav
                                       AND p.Stato = 'P'
                                       AND p.DataOraInizio >= @InizioGiorno
                                       AND p.DataOraInizio < @FineGiorno
                                 ) AS prenotazioniGiorno
                                 OUTER APPLY
                                 (
                                     SELECT CAST(ISNULL(SUM(d.Quantita), 0) AS INT) AS Coperti
                                     FROM dbo.Tab_DettRisto AS d
                                     WHERE d.IdRifOrd IN (SELECT o.IdOrdine FROM dbo.Tab_Ordini AS o WHERE (o.IdTav = t.IdTav OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=t.IdTav)) AND ISNULL(o.Evaso, 0) = 0 AND ISNULL(o.Sospeso,0)=0)
                                       AND d.IdArticolo = @IdArticoloCoperto
                                 ) AS coperti
                                 OUTER APPLY
                                 (
                                     SELECT TOP (1) CAST(1 AS bit) AS Richiesto
                                     FROM dbo.Tab_Ordini AS o
                                     WHERE (o.IdTav = t.IdTav OR EXISTS (SELECT 1 FROM dbo.Tab_OrdiniTavoli unito WHERE unito.IdOrdine=o.IdOrdine AND unito.IdTav=t.IdTav))
                                       AND ISNULL(o.Evaso,0)=0 AND ISNULL(o.Sospeso,0)=0 AND (ISNULL(o.PrtRisto,0)=1 OR ISNULL(o.PrecontoRichiesto,0)=1)
                                 ) AS preconto
                                 OUTER APPLY
                                 (
                                     SELECT TOP (1) CAST(1 AS bit) AS Attivo
                                     FROM dbo.Tab_QrConti AS q
                                     WHERE q.IdTavolo=t.IdTav AND ISNULL(q.Attivo,0)=1 AND q.DataChiusura IS NULL
                                 ) AS qrConto
                                 WHERE t.IdSala = @IdSala
                                 ORDER BY t.IdTav", cn)
)
            {
                cmd.Parameters.AddWithValue("@IdSala", idSala);
                // The day window is half-open, from midnight up to the next midnight. A booking at
                // 23:59 of the reference day counts and one at 00:00 of the next day does not, and
                // the time of day in dataRiferimento is ignored.
                cmd.Parameters.AddWithValue("@InizioGiorno", dataRiferimento.Date);
                cmd.Parameters.AddWithValue("@FineGiorno", dataRiferimento.Date.AddDays(1));
                // Coperti is the summed Quantita of this article across all open orders on the
                // table. For example, two open orders with cover lines of 2 and 3 give Coperti 5.
                cmd.Parameters.AddWithValue("@IdArticoloCoperto", Database.IdArticoloCoperto);

                cn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // aperto gives the most recent open order by DataOrdine and ordini the
                        // number of open orders. prenotazione gives the earliest live booking of
                        // the day and prenotazioniGiorno their number. preconto is set when any
                        // open order has PrtRisto or PrecontoRichiesto at 1, and qrConto when an
                        // active QR bill has no DataChiusura.
                        tavoli.Add(new Tavolo
                        {
                            IdTavolo = dr.GetInt32(0),
                            IdSala = dr.IsDBNull(1) ? 0 : dr.GetInt32(1),
                            Descrizione = dr.GetString(2),
                            Commento = dr.IsDBNull(3) ? string.Empty : dr.GetString(3),
                            Posti = dr.IsDBNull(4) ? 0 : Convert.ToInt32(dr.GetDecimal(4)),
                            DaAlto = dr.IsDBNull(5) ? 0 : dr.GetDecimal(5),
                            DaSinistra = dr.IsDBNull(6) ? 0 : dr.GetDecimal(6),
                            IdOrdineAperto = dr.IsDBNull(7) ? null : (int?)dr.GetInt32(7),
                            DataOraComanda = dr.IsDBNull(8) ? null : (DateTime?)dr.GetDateTime(8),
                            NumeroComandeAperte = dr.IsDBNull(9) ? 0 : dr.GetInt32(9),
                            IdPrenotazione = dr.IsDBNull(10) ? null : (int?)dr.GetInt32(10),
                            PersonePrenotate = dr.IsDBNull(11) ? 0 : dr.GetInt32(11),
                            DataOraPrenotazione = dr.IsDBNull(12) ? null : (DateTime?)dr.GetDateTime(12),
                            NumeroPrenotazioni = dr.IsDBNull(13) ? 0 : dr.GetInt32(13),
                            Coperti = dr.IsDBNull(14) ? 0 : dr.GetInt32(14),
                            PrecontoRichiesto = !dr.IsDBNull(15) && dr.GetBoolean(15),
                            Occupato = !dr.IsDBNull(7),
                            Prenotato = !dr.IsDBNull(10),
                            QrContoAttivo = !dr.IsDBNull(16) && dr.GetBoolean(16)
                        });
                    }
                }
            }

            return tavoli;
        }

        /// <summary>
        /// Lists every table of every room for picking a booking, labelled "Sala - Tavolo" in SQL
        /// and sorted by room and table description. It does not filter by occupancy or existing
        /// bookings; overlaps are rejected only when the booking is saved.
        /// </summary>
        public List<Tavolo> LeggiTavoliPerPrenotazioni()
        {
            var tavoli = new List<Tavolo>();

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(
                @"SELECT t.IdTav, t.IdSala, s.DescrSala + ' - ' + t.DescrTav, t.Posti
                                 FROM dbo.Tab_Tav AS t
                                 INNER JOIN dbo.Tab_Sale AS s ON s.IdSala = t.IdSala
                                 ORDER BY s.DescrSala, t.DescrTav", cn)
)
            {
                cn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        tavoli.Add(new Tavolo
                        {
                            IdTavolo = dr.GetInt32(0),
                            IdSala = dr.GetInt32(1),
                            Descrizione = dr.GetString(2),
                            Posti = dr.IsDBNull(3) ? 0 : Convert.ToInt32(dr.GetDecimal(3))
                        });
                    }
                }
            }

            return tavoli;
        }

        /// <summary>
        /// Reads the live bookings starting on the reference day, sorted by room, start time and
        /// table. A missing DataOraFine defaults to two hours after the start, the same default the
        /// overlap checks in CreaPrenotazione and AggiornaPrenotazione use, so the displayed span
        /// matches the span that causes conflicts. NULL name, phone and notes come back as empty
        /// strings.
        /// </summary>
        public List<Prenotazione> LeggiPrenotazioni(DateTime dataRiferimento)
        {
            var prenotazioni = new List<Prenotazione>();

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(
                @"SELECT p.IdPrenotazione, p.IdTav, t.IdSala, t.DescrTav, p.DataOraInizio,
                                        ISNULL(p.DataOraFine, DATEADD(HOUR, 2, p.DataOraInizio)), p.NumeroPersone,
                                        ISNULL(p.Nominativo, ''), ISNULL(p.Telefono, ''), ISNULL(p.Note, '')
                                 FROM dbo.Tab_Prenotazioni AS p
                                 INNER JOIN dbo.Tab_Tav AS t ON t.IdTav = p.IdTav
                                 WHERE p.Stato = 'P' AND p.DataOraInizio >= @Inizio AND p.DataOraInizio < @Fine
                                 ORDER BY t.IdSala, p.DataOraInizio, t.DescrTav", cn)
)
            {
                cmd.Parameters.AddWithValue("@Inizio", dataRiferimento.Date);
                cmd.Parameters.AddWithValue("@Fine", dataRiferimento.Date.AddDays(1));

                cn.Open();

                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        prenotazioni.Add(new Prenotazione
                        {
                            IdPrenotazione = dr.GetInt32(0),
                            IdTav = dr.GetInt32(1),
                            IdSala = dr.GetInt32(2),
                            DescrizioneTavolo = dr.GetString(3),
                            DataOraInizio = dr.GetDateTime(4),
                            DataOraFine = dr.GetDateTime(5),
                            NumeroPersone = dr.GetInt32(6),
                            Nominativo = dr.GetString(7),
                            Telefono = dr.GetString(8),
                            Note = dr.GetString(9)
                        });
                    }
                }
            }

            return prenotazioni;
        }

        /// <summary>
        /// Reads the live takeaway bookings with a pickup time on the reference day, ordered by
        /// pickup. NULL phone and notes become empty strings, the reverse of the DBNull that
        /// CreaPrenotazioneAsporto stores for blank values.
        /// </summary>
        public List<PrenotazioneAsporto> LeggiPrenotazioniAsporto(DateTime dataRiferimento)
        {
            var prenotazioni = new List<PrenotazioneAsporto>();

            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(
                @"SELECT IdPrenotazioneAsporto, DataOraRitiro, Nominativo, ISNULL(Telefono,''), ISNULL(Note,''), CaricoCucina, CaricoPizzeria
                                 FROM dbo.Tab_PrenotazioniAsporto WHERE Stato='P' AND DataOraRitiro>=@Inizio AND DataOraRitiro<@Fine ORDER BY DataOraRitiro", cn))
            {
                cmd.Parameters.AddWithValue("@Inizio", dataRiferimento.Date);
                cmd.Parameters.AddWithValue("@Fine", dataRiferimento.Date.AddDays(1));
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                    while (dr.Read()) prenotazioni.Add(new PrenotazioneAsporto { IdPrenotazioneAsporto = dr.GetInt32(0), DataOraRitiro = dr.GetDateTime(1), Nominativo = dr.GetString(2), Telefono = dr.GetString(3), Note = dr.GetString(4), CaricoCucina = dr.GetInt32(5), CaricoPizzeria = dr.GetInt32(6) });
            }
            return prenotazioni;
        }

        /// <summary>
        /// Builds the takeaway availability grid for a day. It has 11 slots from 12:00 to 14:30 and
        /// 21 slots from 18:00 to 23:00, both ends included, 32 in all. For each slot time, the
        /// kitchen and pizzeria loads are the summed loads of pickups whose preparation window,
        /// from pickup minus the configured minutes up to pickup, strictly contains that time. The
        /// two reads use separate connections and are not a single snapshot.
        /// </summary>
        public List<FasciaAsporto> LeggiFasceAsporto(DateTime dataRiferimento)
        {
            var prenotazioni = LeggiPrenotazioniAsporto(dataRiferimento);
            var tavoli = LeggiPrenotazioni(dataRiferimento);
            var fasce = new List<FasciaAsporto>();
            var orari = new List<TimeSpan>();
            for (var t = new TimeSpan(12,0,0); t <= new TimeSpan(14,30,0); t = t.Add(TimeSpan.FromMinutes(15))) orari.Add(t);
            for (var t = new TimeSpan(18,0,0); t <= new TimeSpan(23,0,0); t = t.Add(TimeSpan.FromMinutes(15))) orari.Add(t);
            foreach (var ora in orari)
            {
                var data = dataRiferimento.Date.Add(ora);
                // For example, with MinutiCucinaAsporto at 30 and a pickup at 19:30, the window
                // runs from 19:00 to 19:30 exclusive. Only the 19:15 slot carries that order's
                // CaricoCucina; 19:00 and 19:30 do not. With a setting of 0 or less, both
                // conditions can never hold together, so no slot counts the order.
                int cucina = System.Linq.Enumerable.Sum(System.Linq.Enumerable.Where(prenotazioni, a => a.DataOraRitiro.AddMinutes(-ImpostazioniProgramma.MinutiCucinaAsporto) < data && a.DataOraRitiro > data), a => a.CaricoCucina);
                int pizza = System.Linq.Enumerable.Sum(System.Linq.Enumerable.Where(prenotazioni, a => a.DataOraRitiro.AddMinutes(-ImpostazioniProgramma.MinutiPizzeriaAsporto) < data && a.DataOraRitiro > data), a => a.CaricoPizzeria);
                // A slot is available only when both loads are strictly below their capacities, so
                // a load equal to capacity closes it. PrenotazioniTavoli counts table bookings
                // starting within the slot, from slot time up to 15 minutes later, and does not
                // affect Disponibile.
                fasce.Add(new FasciaAsporto { Ora = data, CaricoCucina = cucina, CaricoPizzeria = pizza, PrenotazioniTavoli = System.Linq.Enumerable.Count(tavoli, t => t.DataOraInizio >= data && t.DataOraInizio < data.AddMinutes(15)), Disponibile = cucina < ImpostazioniProgramma.CapacitaCucina && pizza < ImpostazioniProgramma.CapacitaPizzeria });
            }
            return fasce;
        }

        /// <summary>
        /// Inserts a takeaway booking as live ('P') without checking slot capacity here. A blank or
        /// whitespace-only phone or note is stored as NULL rather than as the text.
        /// </summary>
        public void CreaPrenotazioneAsporto(PrenotazioneAsporto prenotazione)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("INSERT INTO dbo.Tab_PrenotazioniAsporto(DataOraRitiro,Nominativo,Telefono,Note,CaricoCucina,CaricoPizzeria,Stato) VALUES(@Ora,@Nominativo,@Telefono,@Note,@Cucina,@Pizzeria,'P')", cn))
            {
                cmd.Parameters.AddWithValue("@Ora", prenotazione.DataOraRitiro);
                cmd.Parameters.AddWithValue("@Nominativo", prenotazione.Nominativo);
                cmd.Parameters.AddWithValue("@Telefono", string.IsNullOrWhiteSpace(prenotazione.Telefono) ? (object)DBNull.Value : prenotazione.Telefono);
                cmd.Parameters.AddWithValue("@Note", string.IsNullOrWhiteSpace(prenotazione.Note) ? (object)DBNull.Value : prenotazione.Note);
                cmd.Parameters.AddWithValue("@Cucina", prenotazione.CaricoCucina);
                cmd.Parameters.AddWithValue("@Pizzeria", prenotazione.CaricoPizzeria);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Creates a table booking only if no live booking on the same table overlaps it. The test
        /// counts a clash when an existing start is before the new end and the existing end, two
        /// hours after start if unset, is after the new start. Touching intervals therefore pass:
        /// with 20:00–22:00 booked, 22:00–23:00 is accepted and 21:30–22:30 is rejected.
        /// </summary>
        public void CreaPrenotazione(Prenotazione prenotazione)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlTransaction tr = cn.BeginTransaction())
                {
                    try
                    {
                        // UPDLOCK with HOLDLOCK keeps the rows and range read by the count locked
                        // until commit. Two concurrent requests for the same table are therefore
                        // serialized, and the second one sees the first one's insert instead of
                        // both passing the check.
                        using (SqlCommand cmdControllo = new SqlCommand(
                            @"SELECT COUNT(*)
                                      FROM dbo.Tab_Prenotazioni WITH (UPDLOCK, HOLDLOCK)
                                      WHERE IdTav = @IdTav
                                        AND Stato = 'P'
                                        AND DataOraInizio < @DataOraFine
                                        AND ISNULL(DataOraFine, DATEADD(HOUR, 2, DataOraInizio)) > @DataOraInizio", cn, tr)
)
                        {
                            // The shared helper supplies the parameters both statements reference,
                            // so the check and the insert use the same values.
                            AggiungiParametriPrenotazione(cmdControllo, prenotazione);

                            // COUNT(*) returns an int, so the cast holds. The exception thrown
                            // here is caught below, which rolls back before rethrowing it to the
                            // caller.
                            if ((int)cmdControllo.ExecuteScalar() > 0)
                            {
                                throw new InvalidOperationException("Il tavolo è già prenotato nell'orario selezionato.");
                            }
                        }

                        using (SqlCommand cmd = new SqlCommand(
                            @"INSERT INTO dbo.Tab_Prenotazioni
                                      (DataOraInizio, DataOraFine, IdTav, NumeroPersone, Nominativo, Telefono, Note, Stato)
                                      VALUES (@DataOraInizio, @DataOraFine, @IdTav, @NumeroPersone, @Nominativo, @Telefono, @Note, 'P')", cn, tr)
)
                        {
                            AggiungiParametriPrenotazione(cmd, prenotazione);
                            cmd.ExecuteNonQuery();
                        }

                        tr.Commit();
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
        /// Runs the same overlap check as CreaPrenotazione but excludes the booking being edited,
        /// so shifting a booking within its own time span does not clash with itself. The update
        /// also sets Stato back to 'P', so saving a booking cancelled by AnnullaPrenotazione makes
        /// it live again.
        /// </summary>
        public void AggiornaPrenotazione(Prenotazione prenotazione)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            {
                cn.Open();

                using (SqlTransaction tr = cn.BeginTransaction())
                {
                    try
                    {
                        using (SqlCommand cmdControllo = new SqlCommand(
                            @"SELECT COUNT(*)
                                      FROM dbo.Tab_Prenotazioni WITH (UPDLOCK, HOLDLOCK)
                                      WHERE IdTav = @IdTav AND IdPrenotazione <> @IdPrenotazione
                                        AND Stato = 'P'
                                        AND DataOraInizio < @DataOraFine
                                        AND ISNULL(DataOraFine, DATEADD(HOUR, 2, DataOraInizio)) > @DataOraInizio", cn, tr)
)
                        {
                            AggiungiParametriPrenotazione(cmdControllo, prenotazione);
                            // @IdPrenotazione is added after the helper's parameters because only
                            // the exclusion here and the update's WHERE reference it.
                            cmdControllo.Parameters.AddWithValue("@IdPrenotazione", prenotazione.IdPrenotazione);

                            if ((int)cmdControllo.ExecuteScalar() > 0)
                            {
                                throw new InvalidOperationException("Il tavolo è già prenotato nell'orario selezionato.");
                            }
                        }

                        using (SqlCommand cmd = new SqlCommand(
                            @"UPDATE dbo.Tab_Prenotazioni SET DataOraInizio=@DataOraInizio, DataOraFine=@DataOraFine,
                                      IdTav=@IdTav, NumeroPersone=@NumeroPersone, Nominativo=@Nominativo, Telefono=@Telefono,
                                      Note=@Note, Stato='P' WHERE IdPrenotazione=@IdPrenotazione", cn, tr)
)
                        {
                            AggiungiParametriPrenotazione(cmd, prenotazione);
                            cmd.Parameters.AddWithValue("@IdPrenotazione", prenotazione.IdPrenotazione);
                            cmd.ExecuteNonQuery();
                        }

                        tr.Commit();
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
        /// Cancels by setting Stato to 'A' instead of deleting the row. Every booking query here
        /// filters on 'P', so the booking drops out of the lists and the overlap checks and frees
        /// its slot. An unknown id updates nothing and raises no error.
        /// </summary>
        public void AnnullaPrenotazione(int idPrenotazione)
        {
            using (SqlConnection cn = new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd = new SqlCommand("UPDATE dbo.Tab_Prenotazioni SET Stato='A' WHERE IdPrenotazione=@Id", cn))
            {
                cmd.Parameters.AddWithValue("@Id", idPrenotazione);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
