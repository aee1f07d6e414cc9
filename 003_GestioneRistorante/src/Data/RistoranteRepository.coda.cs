/*
 * Manages the outgoing email queue in dbo.Tab_CodaEmail and runs a few bulk cleanup jobs, with
 * each method opening its own connection from Database.ConnectionString. An email is queued by
 * AccodaEmail, which skips it if an identical one was queued in the last ten minutes.
 * PrelevaEmailDaInviare then claims one row and puts it in state 'I'. A sender closes each claimed
 * row with ConfermaEmailInviata (state 'S') or RiprogrammaEmail (back to 'P' with a delay); a row
 * left in 'I' for over ten minutes is claimed again. The cleanup methods run their multi-statement
 * batches inside a transaction, so any failure rolls back everything they changed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        /// <summary>
        /// Reads the first row of dbo.Azienda into a DatiAzienda. With no row it returns a default
        /// DatiAzienda, and a NULL column becomes an empty string, port 0 or SSL false instead of
        /// raising an error.
        /// </summary>
        public DatiAzienda LeggiDatiAzienda()
        {
            using (SqlConnection cn=new SqlConnection(Database.ConnectionString))
            using (SqlCommand cmd=new SqlCommand(
                "SELECT TOP (1) Ragione, Indirizzo, Localita, Cap, PR, Cell, Tel, PIva, Mail, SMTP, Pwd, PortaSMTP, MailSSL " +
                "FROM dbo.Azienda",cn))
            {
                cn.Open();
                using (SqlDataReader dr=cmd.ExecuteReader())
                {
                    if(!dr.Read()) return new DatiAzienda();
                    var dati=new DatiAzienda();
                    dati.Ragione=dr.IsDBNull(0)?string.Empty:dr.GetString(0);
                    dati.Indirizzo=dr.IsDBNull(1)?string.Empty:dr.GetString(1);
                    dati.Localita=dr.IsDBNull(2)?string.Empty:dr.GetString(2);
                    dati.Cap=dr.IsDBNull(3)?string.Empty:dr.GetString(3);
                    dati.Provincia=dr.IsDBNull(4)?string.Empty:dr.GetString(4);
                    dati.Cellulare=dr.IsDBNull(5)?string.Empty:dr.GetString(5);
                    dati.Telefono=dr.IsDBNull(6)?string.Empty:dr.GetString(6);
                    dati.PartitaIva=dr.IsDBNull(7)?string.Empty:dr.GetString(7);
                    // From column 8 on, values go through Convert rather than GetString, which
                    // throws on non-string columns, so these reads accept any column type that
                    // converts.
                    dati.Email=dr.IsDBNull(8)?string.Empty:Convert.ToString(dr.GetValue(8));
                    dati.Smtp=dr.IsDBNull(9)?string.Empty:Convert.ToString(dr.GetValue(9));
                    dati.PasswordEmail=dr.IsDBNull(10)?string.Empty:Convert.ToString(dr.GetValue(10));
                    dati.PortaSmtp=dr.IsDBNull(11)?0:Convert.ToInt32(dr.GetValue(11));
                    // SSL is true only when the column is non-NULL and converts to true.
                    dati.UsaSslEmail=!dr.IsDBNull(12) && Convert.ToBoolean(dr.GetValue(12));
                    return dati;
                }
            }
        }

        /// <summary>
        /// Adds an email to the queue unless an identical recipient, subject and body was queued
        /// within the last ten minutes. For example, a second call with the same three values five
        /// minutes later inserts nothing, while one eleven minutes later inserts a new row.
        /// </summary>
        public void AccodaEmail(
            string destinatario,
            string oggetto,
            string corpo)
        {
            using(SqlConnection connection=
                new SqlConnection(Database.ConnectionString))
            using(SqlCommand command=new SqlCommand(
                @"IF NOT EXISTS
                                 (
                                    SELECT 1 FROM dbo.Tab_CodaEmail
                                    WHERE Destinatario=@Destinatario AND Oggetto=@Oggetto AND Corpo=@Corpo
                                      AND DataCreazione>=DATEADD(minute,-10,GETDATE())
                                 )
                                 INSERT INTO dbo.Tab_CodaEmail (Destinatario, Oggetto, Corpo) VALUES (@Destinatario, @Oggetto, @Corpo)",
                connection))
            {
                command.Parameters.AddWithValue(
                    "@Destinatario",destinatario);

                command.Parameters.AddWithValue(
                    "@Oggetto",oggetto);

                // Size -1 declares @Corpo as NVARCHAR(MAX), so a body of any length fits, unlike
                // the sizes AddWithValue infers for the other two parameters.
                command.Parameters.Add(
                    "@Corpo",SqlDbType.NVarChar,-1).Value=corpo;

                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Claims the next email to send and returns it, or returns null when nothing is due. A row
        /// qualifies when it is in state 'P' and its ProssimoTentativo has passed, or when it has
        /// stayed in state 'I' for over ten minutes; the lowest IdEmail wins. UPDLOCK with READPAST
        /// makes concurrent callers skip a row another caller has locked instead of waiting for it
        /// or taking the same one. The same statement that returns the row also sets it to 'I',
        /// increments Tentativi and stamps DataUltimoTentativo.
        /// </summary>
        public EmailInCoda PrelevaEmailDaInviare()
        {
            using(SqlConnection connection=
                new SqlConnection(Database.ConnectionString))
            using(SqlCommand command=new SqlCommand(
                @";WITH Prossima AS
                                 (
                                    SELECT TOP (1) * FROM dbo.Tab_CodaEmail WITH (UPDLOCK, READPAST, ROWLOCK)
                                    WHERE (Stato='P' AND ProssimoTentativo<=GETDATE())
                                       OR (Stato='I' AND DataUltimoTentativo<DATEADD(minute,-10,GETDATE()))
                                    ORDER BY IdEmail
                                 )
                                 UPDATE Prossima
                                 SET Stato='I', Tentativi=Tentativi+1, DataUltimoTentativo=GETDATE()
                                 OUTPUT inserted.IdEmail, inserted.Destinatario, inserted.Oggetto, inserted.Corpo;",
                connection))
            {
                connection.Open();

                using(SqlDataReader reader=command.ExecuteReader())
                {
                    if(!reader.Read()) return null;

                    EmailInCoda email=new EmailInCoda();

                    email.IdEmail=reader.GetInt32(0);
                    // GetString throws on NULL, so Destinatario, Oggetto and Corpo must be
                    // non-NULL in the claimed row.
                    email.Destinatario=reader.GetString(1);
                    email.Oggetto=reader.GetString(2);
                    email.Corpo=reader.GetString(3);

                    return email;
                }
            }
        }

        /// <summary>
        /// Marks a claimed email as state 'S', records the send time and clears any error left by
        /// earlier failed attempts.
        /// </summary>
        public void ConfermaEmailInviata(int idEmail)
        {
            using(SqlConnection connection=
                new SqlConnection(Database.ConnectionString))
            using(SqlCommand command=new SqlCommand(
                "UPDATE dbo.Tab_CodaEmail SET Stato='S', DataInvio=GETDATE(), Errore=NULL WHERE IdEmail=@Id",
                connection))
            {
                command.Parameters.AddWithValue("@Id",idEmail);

                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns a failed email to state 'P' with the error text and schedules the retry.
        /// Tentativi was already incremented when the row was claimed, so the first failure sees
        /// Tentativi=1 and waits 2 minutes, while the fifth and later failures wait 15 minutes.
        /// </summary>
        public void RiprogrammaEmail(
            int idEmail,
            string errore)
        {
            using(SqlConnection connection=
                new SqlConnection(Database.ConnectionString))
            using(SqlCommand command=new SqlCommand(
                @"UPDATE dbo.Tab_CodaEmail
                                 SET Stato='P', Errore=@Errore,
                                     ProssimoTentativo=DATEADD(minute, CASE WHEN Tentativi>=5 THEN 15 ELSE 2 END, GETDATE())
                                 WHERE IdEmail=@Id",
                connection))
            {
                command.Parameters.AddWithValue("@Id",idEmail);

                // A null error becomes an empty string, and longer text is cut to its first 1000
                // characters; a 1500-character message is stored as characters 0 to 999.
                command.Parameters.AddWithValue(
                    "@Errore",
                    (errore??string.Empty).Length<=1000
                    ?(errore??string.Empty)
                    :errore.Substring(0,1000));

                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes every queued email whatever its state, including rows currently claimed in state
        /// 'I'.
        /// </summary>
        public void SvuotaCodaEmail()
        {
            using(SqlConnection connection=new SqlConnection(Database.ConnectionString))
            using(SqlCommand command=new SqlCommand("DELETE FROM dbo.Tab_CodaEmail",connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the documents with TipoDoc='R', Stampato=0 and Causale='R', together with their
        /// detail rows and order-link rows. It then recomputes Convertito and Evaso for the orders
        /// those documents drew on, and returns how many documents were removed.
        /// </summary>
        public int EliminaDocumentiCommercialiNonStampati()
        {
            using(SqlConnection connection=new SqlConnection(Database.ConnectionString))
            {
                connection.Open();

                // The order ids are collected before the link rows are deleted, because those
                // links are the only path from a document to its orders. Each recomputed flag
                // becomes 1 when no line of the order is still uncovered. A line is uncovered when
                // it has Quantita>0 and its remaining linked QuantitaDocumento sums to less than
                // Quantita, or when it has Quantita=0 and no link at all; for example, a line of 3
                // with only 2 still linked keeps the order at 0.
                using(SqlTransaction transaction=connection.BeginTransaction())
                using(SqlCommand command=new SqlCommand(@"
DECLARE @Documenti TABLE (IdFattura INT PRIMARY KEY);
DECLARE @Ordini TABLE (IdOrdine INT PRIMARY KEY);
INSERT INTO @Documenti(IdFattura) SELECT IdFattura FROM dbo.Tab_testa WHERE TipoDoc='R' AND Stampato=0 AND Causale='R';
INSERT INTO @Ordini(IdOrdine)
SELECT DISTINCT r.IdRifOrd FROM dbo.Tab_DocumentiRigheComanda l INNER JOIN @Documenti d ON d.IdFattura=l.IdFattura INNER JOIN dbo.Tab_DettRisto r ON r.IdMovimento=l.IdMovimento;
DELETE l FROM dbo.Tab_DocumentiRigheComanda l INNER JOIN @Documenti d ON d.IdFattura=l.IdFattura;
DELETE d FROM dbo.Tab_Dettagli d INNER JOIN @Documenti x ON x.IdFattura=d.IdTab_Fattura;
DELETE h FROM dbo.Tab_testa h INNER JOIN @Documenti x ON x.IdFattura=h.IdFattura;
UPDATE o SET
 Convertito=CASE WHEN NOT EXISTS (SELECT 1 FROM dbo.Tab_DettRisto r WHERE r.IdRifOrd=o.IdOrdine AND ((r.Quantita>0 AND ISNULL((SELECT SUM(l.QuantitaDocumento) FROM dbo.Tab_DocumentiRigheComanda l WHERE l.IdMovimento=r.IdMovimento),0)<r.Quantita) OR (r.Quantita=0 AND NOT EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda l WHERE l.IdMovimento=r.IdMovimento)))) THEN 1 ELSE 0 END,
 Evaso=CASE WHEN NOT EXISTS (SELECT 1 FROM dbo.Tab_DettRisto r WHERE r.IdRifOrd=o.IdOrdine AND ((r.Quantita>0 AND ISNULL((SELECT SUM(l.QuantitaDocumento) FROM dbo.Tab_DocumentiRigheComanda l WHERE l.IdMovimento=r.IdMovimento),0)<r.Quantita) OR (r.Quantita=0 AND NOT EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda l WHERE l.IdMovimento=r.IdMovimento)))) THEN 1 ELSE 0 END
FROM dbo.Tab_Ordini o INNER JOIN @Ordini x ON x.IdOrdine=o.IdOrdine;
SELECT COUNT(*) FROM @Documenti;",connection,transaction))
                {
                    try
                    {
                        // ExecuteScalar returns the final SELECT COUNT(*), which is the number of
                        // deleted documents, and the commit happens only after the whole batch has
                        // run.
                        int eliminate=Convert.ToInt32(command.ExecuteScalar());
                        transaction.Commit();
                        return eliminate;
                    }
                    catch
                    {
                        // Any failure in the batch rolls back every delete and update, then
                        // rethrows to the caller.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Empties the order-taking tables in one transaction. Tables tested with OBJECT_ID are
        /// skipped when absent, but Tab_DettRisto and Tab_Ordini are deleted unconditionally, so
        /// the batch fails and rolls back if either is missing. Dependent tables are cleared before
        /// Tab_DettRisto and Tab_Ordini. Asporto reservations are not deleted: they keep their rows
        /// with IdOrdine set to NULL.
        /// </summary>
        public void SvuotaComande()
        {
            using(SqlConnection connection=new SqlConnection(Database.ConnectionString))
            {
                connection.Open();
                using(SqlTransaction transaction=connection.BeginTransaction())
                {
                    try
                    {
                        using(SqlCommand command=new SqlCommand(@"
IF OBJECT_ID('dbo.Tab_DocumentiRigheComanda', 'U') IS NOT NULL DELETE FROM dbo.Tab_DocumentiRigheComanda;
IF OBJECT_ID('dbo.Tab_OrdiniTavoli', 'U') IS NOT NULL DELETE FROM dbo.Tab_OrdiniTavoli;
IF OBJECT_ID('dbo.Tab_OrdiniRepartiFatti', 'U') IS NOT NULL DELETE FROM dbo.Tab_OrdiniRepartiFatti;
IF OBJECT_ID('dbo.Tab_MessaggiComanda', 'U') IS NOT NULL DELETE FROM dbo.Tab_MessaggiComanda;
IF OBJECT_ID('dbo.Tab_MessaggiReparti', 'U') IS NOT NULL DELETE FROM dbo.Tab_MessaggiReparti;
IF OBJECT_ID('dbo.Tab_MessaggiOspitiQr', 'U') IS NOT NULL DELETE FROM dbo.Tab_MessaggiOspitiQr;
IF OBJECT_ID('dbo.Tab_AnnullamentiComanda', 'U') IS NOT NULL DELETE FROM dbo.Tab_AnnullamentiComanda;
IF OBJECT_ID('dbo.Tab_PrenotazioniAsporto', 'U') IS NOT NULL UPDATE dbo.Tab_PrenotazioniAsporto SET IdOrdine=NULL WHERE IdOrdine IS NOT NULL;
IF OBJECT_ID('dbo.Tab_Prenotazioni', 'U') IS NOT NULL DELETE FROM dbo.Tab_Prenotazioni;
DELETE FROM dbo.Tab_DettRisto;
DELETE FROM dbo.Tab_Ordini;
IF OBJECT_ID('dbo.Tab_QrConti', 'U') IS NOT NULL DELETE FROM dbo.Tab_QrConti;",
                            connection,transaction))
                        {
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the seven reservation parameters to a command. A null or empty Telefono or Note is
        /// sent as DBNull, so the column stores NULL rather than an empty string.
        /// </summary>
        private static void AggiungiParametriPrenotazione(
            SqlCommand comando,
            Prenotazione prenotazione)
        {
            comando.Parameters.AddWithValue("@IdTav",prenotazione.IdTav);
            comando.Parameters.AddWithValue("@DataOraInizio",prenotazione.DataOraInizio);
            comando.Parameters.AddWithValue("@DataOraFine",prenotazione.DataOraFine);
            comando.Parameters.AddWithValue(
                "@NumeroPersone",
                prenotazione.NumeroPersone);
            comando.Parameters.AddWithValue(
                "@Nominativo",
                prenotazione.Nominativo);
            comando.Parameters.AddWithValue(
                "@Telefono",
                string.IsNullOrEmpty(prenotazione.Telefono)
                ?(object)DBNull.Value
                :prenotazione.Telefono);
            comando.Parameters.AddWithValue(
                "@Note",
                string.IsNullOrEmpty(prenotazione.Note)
                ?(object)DBNull.Value
                :prenotazione.Note);
        }
    }
}
