/*
 * Reads and writes the salon's SQL Server data: appointments (sedute) with their detail rows,
 * operators' weekly hours and exceptions, customers, articles, till documents and statistics. It
 * also sends mail through SMTP using settings from the Azienda table. Public methods open their
 * own SqlConnection from settings.ConnectionString, and the helpers Cmd and P build commands with
 * a 30-second timeout and typed parameters. Writes to appointments, hours, exceptions and till
 * documents take the exclusive application lock 'BeautySalon.Save' inside a serializable
 * transaction. They then compare a FOR XML snapshot read earlier (Versione, VersioneCliente,
 * VersioneOrari) with the current one before changing rows. Availability checks combine Turni,
 * which expands weekly hours with exceptions, and Sedute, which runs the embedded Timeline.sql,
 * and pass both to SedutaRules.VerificaDisponibilita.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using BeautySalon.Models;
using BeautySalon.Services;

namespace BeautySalon.Data
{
    /// <summary>
    /// Keeps no connection between calls. Its only state is the settings and the Timeline.sql text,
    /// both set in the constructor and only read afterwards.
    /// </summary>
    public class BeautyRepository
    {
        private readonly Settings settings; private readonly string timeline;
        /// <summary>
        /// Treats the range as inclusive on both ends. For example, da = first of the month and a =
        /// last of the month load every receipt up to the last day at 23:59:59.9999999, because the
        /// query uses DataFattura &lt; a + 1 day.
        /// </summary>
        public async Task<StatisticheSalone> StatisticheAsync(DateTime da, DateTime a)
        {
            da = da.Date; a = a.Date;
            // The a == MaxValue.Date case is refused because a.AddDays(1) further down would
            // overflow DateTime and throw.
            if (a < da || a == DateTime.MaxValue.Date) throw new InvalidOperationException("Intervallo date non valido.");
            using (var c = Connection())
            {
                await c.OpenAsync();
                // Both result sets are read in one serializable transaction, so the headers and
                // their lines come from the same state of the tables.
                using (SqlTransaction t = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    // COL_LENGTH returns NULL when Beauty_Sedute has no IdDocumento column. The
                    // EXISTS filters in both queries depend on that column, so its absence stops
                    // the method with a message naming the setup script.
                    using (var schema = Cmd(c, t, "SELECT COL_LENGTH('dbo.Beauty_Sedute','IdDocumento')"))
                        if ((await schema.ExecuteScalarAsync()) == DBNull.Value) throw new InvalidOperationException("Eseguire Sql/004_Cassa.sql per collegare le sedute ai documenti.");

                    var documenti = new List<DocumentoStatistico>();
                    var righe = new List<RigaStatistica>();
                    // The first result set holds receipts (TipoDoc 'R') in the range that are
                    // linked to at least one appointment. Missing customer, operator or payment
                    // becomes 0 plus a placeholder name, and the collected amount falls back to
                    // imponibile + IVA when ImpRata is NULL. The second result set holds the lines
                    // of those same documents, with cost computed as unit purchase price times
                    // quantity.
                    using (var cmd = Cmd(c, t, @"SELECT h.IdFattura,h.DataFattura,ISNULL(h.IdTab_Cliente,0),COALESCE(cl.Ragione,'Cliente non disponibile'),
      ISNULL(h.idUtente,0),COALESCE(NULLIF(LTRIM(RTRIM(COALESCE(u.Nome,'')+' '+COALESCE(u.Cognome,''))),''),u.Username,'Operatore non disponibile'),
      ISNULL(h.IdTab_TipoPagamento,0),ISNULL(h.TotImponibile,0),ISNULL(h.TotIVA,0),ISNULL(h.ImpRata,ISNULL(h.TotImponibile,0)+ISNULL(h.TotIVA,0))
      FROM dbo.Tab_testa h LEFT JOIN dbo.Tab_Clienti cl ON cl.IdCliente=h.IdTab_Cliente LEFT JOIN dbo.Utenti u ON u.idUtente=h.idUtente
      WHERE h.DataFattura>=@Da AND h.DataFattura<@A AND h.TipoDoc='R'
      AND EXISTS(SELECT 1 FROM dbo.Beauty_Sedute s WHERE s.IdDocumento=h.IdFattura);
      SELECT d.IdTab_Fattura,d.CodArticolo,COALESCE(NULLIF(CONVERT(nvarchar(max),d.Descrizione),N''),CONVERT(nvarchar(max),a.DescrArt),N'Riga documento'),cat.IdCategoriaArt,
      COALESCE(cat.NomeCatArt,CASE WHEN d.CodArticolo IS NULL THEN 'Sconti / altre righe' ELSE 'Senza categoria' END),
      CONVERT(decimal(18,3),ISNULL(d.Quantita,0)),CONVERT(decimal(19,4),ISNULL(d.Importo,0)),
      CONVERT(decimal(19,4),ISNULL(d.Acquisto,0))*CONVERT(decimal(18,3),ISNULL(d.Quantita,0))
      FROM dbo.Tab_Dettagli d JOIN dbo.Tab_testa h ON h.IdFattura=d.IdTab_Fattura
      LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.CodArticolo LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt=a.IdCategoria
      WHERE h.DataFattura>=@Da AND h.DataFattura<@A AND h.TipoDoc='R'
      AND EXISTS(SELECT 1 FROM dbo.Beauty_Sedute s WHERE s.IdDocumento=h.IdFattura)"))
                    {
                        // @A is the day after the last requested day, which makes the filter a
                        // half-open interval [da, a+1).
                        P(cmd, "@Da", SqlDbType.DateTime2, da); P(cmd, "@A", SqlDbType.DateTime2, a.AddDays(1));
                        using (var x = await cmd.ExecuteReaderAsync())
                        {
                            while (await x.ReadAsync()) documenti.Add(new DocumentoStatistico { Id = x.GetInt32(0), Data = x.GetDateTime(1), ClienteId = x.GetInt32(2), Cliente = x.GetString(3), OperatoreId = x.GetInt32(4), Operatore = x.GetString(5), Pagamento = x.GetInt32(6), Imponibile = Convert.ToDecimal(x[7]), Iva = Convert.ToDecimal(x[8]), Incasso = Convert.ToDecimal(x[9]) });
                            // Moves the reader to the line result set. RigaStatistica.DocumentoId
                            // carries the link from each line to its header.
                            await x.NextResultAsync();
                            while (await x.ReadAsync()) righe.Add(new RigaStatistica { DocumentoId = x.GetInt32(0), ArticoloId = x.IsDBNull(1) ? (int?)null : x.GetInt32(1), Descrizione = x.GetString(2), CategoriaId = x.IsDBNull(3) ? (int?)null : x.GetInt32(3), Categoria = x.GetString(4), Quantita = Convert.ToDecimal(x[5]), Vendite = Convert.ToDecimal(x[6]), Costi = Convert.ToDecimal(x[7]) });
                        }
                    }
                    // The commit comes before the calculation, so the transaction holds its locks
                    // only while the rows are being read.
                    t.Commit();
                    return StatisticheRules.Calcola(documenti, righe);
                }
            }
        }
        /// <summary>
        /// Lists a customer's appointments that start before 'prima', leaving out the one whose id
        /// is 'esclusa', newest first with ties broken by id. Trattamenti is a comma list of the
        /// detail descriptions with positive duration in Ordine order, built with FOR XML PATH.
        /// STUFF removes the leading ', ' from that list.
        /// </summary>
        public async Task<List<StoricoSeduta>> StoricoClienteAsync(int cliente, DateTime prima, int esclusa)
        {
            var result = new List<StoricoSeduta>();
            using (var c = Connection())
            {
                await c.OpenAsync();
                using (var cmd = Cmd(c, null, @"SELECT s.IdSeduta,s.DataOraInizio,
     COALESCE(NULLIF(LTRIM(RTRIM(COALESCE(u.Nome,'')+' '+COALESCE(u.Cognome,''))),''),u.Username,'Operatore non disponibile'),
     s.Stato,s.Note,s.TotaleIvato,
     COALESCE(STUFF((SELECT ', '+COALESCE(a.DescrArt,'Articolo non disponibile')
       FROM dbo.Beauty_SeduteDettagli d LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo
       WHERE d.IdSeduta=s.IdSeduta AND d.Durata>0 ORDER BY d.Ordine,d.IdDettaglio
       FOR XML PATH(''),TYPE).value('.','nvarchar(max)'),1,2,''),'')
     FROM dbo.Beauty_Sedute s LEFT JOIN dbo.Utenti u ON u.idUtente=s.IdUtente
     WHERE s.IdCliente=@Cliente AND s.DataOraInizio<@Prima AND s.IdSeduta<>@Esclusa
     ORDER BY s.DataOraInizio DESC,s.IdSeduta DESC"))
                {
                    // All three filters are bound as typed parameters, so 'prima' keeps its time
                    // part and appointments on the same day but later are excluded.
                    P(cmd, "@Cliente", SqlDbType.Int, cliente); P(cmd, "@Prima", SqlDbType.DateTime2, prima); P(cmd, "@Esclusa", SqlDbType.Int, esclusa);
                    // A NULL Note becomes an empty string, while a missing TotaleIvato stays null
                    // so callers can tell it apart from zero.
                    using (var x = await cmd.ExecuteReaderAsync())
                        while (await x.ReadAsync()) result.Add(new StoricoSeduta { Id = x.GetInt32(0), Data = x.GetDateTime(1), Operatore = x.GetString(2), Stato = x.GetString(3), Note = x.IsDBNull(4) ? "" : x.GetString(4), TotaleIvato = x.IsDBNull(5) ? (decimal?)null : x.GetDecimal(5), Trattamenti = x.GetString(6) });
                }
            }
            return result;
        }
        public async Task<List<StoricoRiga>> StoricoRigheAsync(int seduta, int cliente)
        {
            var result = new List<StoricoRiga>();
            using (var c = Connection())
            {
                await c.OpenAsync();
                using (var cmd = Cmd(c, null, @"SELECT COALESCE(a.DescrArt,'Articolo non disponibile'),d.Quantita,d.Durata,d.Prezzo,d.AliquotaIva,d.Note,ISNULL(d.Sconto,0),d.Importo
     FROM dbo.Beauty_SeduteDettagli d JOIN dbo.Beauty_Sedute s ON s.IdSeduta=d.IdSeduta
     LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo
     WHERE d.IdSeduta=@Id AND s.IdCliente=@Cliente ORDER BY d.Ordine,d.IdDettaglio"))
                {
                    P(cmd, "@Id", SqlDbType.Int, seduta); P(cmd, "@Cliente", SqlDbType.Int, cliente);
                    // PrezzoIvato is derived from the net Prezzo and the row's AliquotaIva through
                    // PrezziRules.Lordo. It is null when the row has no stored rate; Sconto
                    // defaults to 0 in SQL.
                    using (var x = await cmd.ExecuteReaderAsync())
                        while (await x.ReadAsync()) result.Add(new StoricoRiga { Descrizione = x.GetString(0), Quantita = x.GetDecimal(1), Durata = x.IsDBNull(2) ? (decimal?)null : x.GetDecimal(2), PrezzoIvato = x.IsDBNull(4) ? (decimal?)null : PrezziRules.Lordo(x.GetDecimal(3), x.GetDecimal(4)), Note = x.IsDBNull(5) ? "" : x.GetString(5), Sconto = x.GetDecimal(6), Importo = x.IsDBNull(7) ? (decimal?)null : x.GetDecimal(7) });
                }
            }
            return result;
        }
        /// <summary>
        /// A null, empty or blank filter lists every customer. Otherwise the trimmed text is
        /// matched as a substring against name, VAT number, tax code, phones and mail. The Versione
        /// column is the whole row serialized with FOR XML RAW, and VerificaCliente later compares
        /// it with the stored row.
        /// </summary>
        public List<ClienteScheda> LeggiClientiGestione(string filtro)
        {
            var result = new List<ClienteScheda>();
            using (var c = new SqlConnection(settings.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT IdCliente, Cliente, Ragione, Indirizzo, Cap, Localita, Provincia, PIva, CodFiscale,
                                        Tel, Cell, Mail, Commento, MailPec, idAgente, PA, CodiceCliFE, (SELECT c.* FROM dbo.Tab_Clienti c WHERE c.IdCliente=Tab_Clienti.IdCliente FOR XML RAW,BINARY BASE64) Versione
                                 FROM dbo.Tab_Clienti
                                 WHERE @Filtro='' OR Ragione LIKE @Ricerca OR PIva LIKE @Ricerca OR CodFiscale LIKE @Ricerca
                                    OR ISNULL(Tel,'') LIKE @Ricerca OR ISNULL(Cell,'') LIKE @Ricerca OR ISNULL(Mail,'') LIKE @Ricerca
                                 ORDER BY Ragione", c))
            {
                // The trim happens before both parameters are bound, so a filter of only spaces
                // matches the @Filtro = '' branch and returns everyone.
                filtro = (filtro ?? string.Empty).Trim();
                cmd.Parameters.AddWithValue("@Filtro", filtro);
                cmd.Parameters.AddWithValue("@Ricerca", "%" + filtro + "%");
                c.Open();
                using (SqlTransaction t = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    cmd.Transaction = t;
                    // Column 1, named Cliente, is read as a boolean into ClienteAttivo. Nullable
                    // text columns become empty strings and idAgente becomes null.
                    using (SqlDataReader r = cmd.ExecuteReader()) while (r.Read()) result.Add(new ClienteScheda { Versione = r.GetString(17), IdCliente = r.GetInt32(0), ClienteAttivo = r.GetBoolean(1), Ragione = r.GetString(2), Indirizzo = r.IsDBNull(3)?string.Empty:r.GetString(3), Cap = r.IsDBNull(4)?string.Empty:r.GetString(4), Localita = r.IsDBNull(5)?string.Empty:r.GetString(5), Provincia = r.IsDBNull(6)?string.Empty:r.GetString(6), PartitaIva = r.IsDBNull(7)?string.Empty:r.GetString(7), CodiceFiscale = r.IsDBNull(8)?string.Empty:r.GetString(8), Telefono = r.IsDBNull(9)?string.Empty:r.GetString(9), Cellulare = r.IsDBNull(10)?string.Empty:r.GetString(10), Mail = r.IsDBNull(11)?string.Empty:r.GetString(11), Commento = r.IsDBNull(12)?string.Empty:r.GetString(12), MailPec = r.IsDBNull(13)?string.Empty:r.GetString(13), IdAgente = r.IsDBNull(14)?(int?)null:r.GetInt32(14), PubblicaAmministrazione = r.GetBoolean(15), CodiceDestinatario = r.IsDBNull(16)?string.Empty:r.GetString(16) });
                    t.Commit();
                }
            }
            return result;
        }

        /// <summary>
        /// IdCliente 0 means insert; any other value updates that row after the optimistic Versione
        /// check. On success the fresh Versione is written back onto the passed object, so a second
        /// save without reopening still passes the check.
        /// </summary>
        public int SalvaCliente(ClienteScheda cliente)
        {
            // The 255-character limit is checked on the trimmed name, which is the value actually
            // written.
            if (string.IsNullOrWhiteSpace(cliente.Ragione) || cliente.Ragione.Trim().Length > 255) throw new InvalidOperationException("La ragione sociale è obbligatoria e può contenere al massimo 255 caratteri.");
            bool nuovo = cliente.IdCliente == 0;
            string sql = nuovo
                ? "INSERT INTO dbo.Tab_Clienti (Cliente,Ragione,Indirizzo,Cap,Localita,Provincia,PIva,CodFiscale,Tel,Cell,Mail,Commento,MailPec,PA,CodiceCliFE) VALUES (@Cliente,@Ragione,@Indirizzo,@Cap,@Localita,@Provincia,@PIva,@CodFiscale,@Tel,@Cell,@Mail,@Commento,@MailPec,@PA,@CodiceCliFE); SELECT CAST(SCOPE_IDENTITY() AS int);"
                : @"UPDATE dbo.Tab_Clienti SET Cliente=@Cliente, Ragione=@Ragione, Indirizzo=@Indirizzo, Cap=@Cap, Localita=@Localita, Provincia=@Provincia,
                                   PIva=@PIva, CodFiscale=@CodFiscale, Tel=@Tel, Cell=@Cell, Mail=@Mail, Commento=@Commento, MailPec=@MailPec,
                                   PA=@PA, CodiceCliFE=@CodiceCliFE WHERE IdCliente=@IdCliente";
            using (var c = new SqlConnection(settings.ConnectionString)) using (var cmd = new SqlCommand(sql, c))
            {
                // Optional fields go through ValoreCliente, so blank input is stored as NULL
                // rather than as an empty string.
                cmd.Parameters.AddWithValue("@Cliente", cliente.ClienteAttivo); cmd.Parameters.AddWithValue("@Ragione", cliente.Ragione.Trim());
                cmd.Parameters.AddWithValue("@Indirizzo", ValoreCliente(cliente.Indirizzo)); cmd.Parameters.AddWithValue("@Cap", ValoreCliente(cliente.Cap));
                cmd.Parameters.AddWithValue("@Localita", ValoreCliente(cliente.Localita)); cmd.Parameters.AddWithValue("@Provincia", ValoreCliente(cliente.Provincia));
                cmd.Parameters.AddWithValue("@PIva", ValoreCliente(cliente.PartitaIva)); cmd.Parameters.AddWithValue("@CodFiscale", ValoreCliente(cliente.CodiceFiscale));
                cmd.Parameters.AddWithValue("@Tel", ValoreCliente(cliente.Telefono)); cmd.Parameters.AddWithValue("@Cell", ValoreCliente(cliente.Cellulare));
                cmd.Parameters.AddWithValue("@Mail", ValoreCliente(cliente.Mail)); cmd.Parameters.AddWithValue("@Commento", ValoreCliente(cliente.Commento));
                cmd.Parameters.AddWithValue("@MailPec", ValoreCliente(cliente.MailPec)); cmd.Parameters.AddWithValue("@PA", cliente.PubblicaAmministrazione);
                cmd.Parameters.AddWithValue("@CodiceCliFE", ValoreCliente(cliente.CodiceDestinatario));
                // @IdCliente is added only for updates, because the INSERT text has no such
                // placeholder.
                if (!nuovo) cmd.Parameters.AddWithValue("@IdCliente", cliente.IdCliente);
                c.Open();
                using (SqlTransaction t = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    cmd.Transaction = t;
                    // The version compare runs inside the same serializable transaction as the
                    // UPDATE. The shared lock taken on the compared row is therefore held until
                    // commit.
                    if (!nuovo) VerificaCliente(c, t, cliente);
                    // The INSERT batch ends with SELECT CAST(SCOPE_IDENTITY() AS int), so
                    // ExecuteScalar returns the new key directly.
                    if (nuovo) cliente.IdCliente = Convert.ToInt32(cmd.ExecuteScalar());
                    else if (cmd.ExecuteNonQuery() != 1) throw new InvalidOperationException("Cliente non più disponibile.");
                    // The snapshot is read again after the write, so the caller's copy matches the
                    // row just stored.
                    cliente.Versione = VersioneCliente(c, t, cliente.IdCliente);
                    t.Commit();
                }
            }
            return cliente.IdCliente;
        }
        /// <summary>
        /// Returns the whole Tab_Clienti row as a FOR XML RAW string with binary columns in base64,
        /// so a change to any column changes the string. A missing row yields NULL, which
        /// Convert.ToString turns into an empty string.
        /// </summary>
        private string VersioneCliente(SqlConnection c, SqlTransaction t, int id)
        { using (var s = Cmd(c, t, "SELECT (SELECT * FROM dbo.Tab_Clienti WHERE IdCliente=@Id FOR XML RAW,BINARY BASE64)")) { P(s,"@Id",SqlDbType.Int,id); return Convert.ToString(s.ExecuteScalar()); } }
        /// <summary>
        /// An empty Versione on the caller's copy is refused, so a record that was never read
        /// cannot be updated or deleted. A customer deleted meanwhile produces an empty current
        /// snapshot and also fails the compare.
        /// </summary>
        private void VerificaCliente(SqlConnection c, SqlTransaction t, ClienteScheda cliente) { if (string.IsNullOrEmpty(cliente.Versione) || cliente.Versione != VersioneCliente(c,t,cliente.IdCliente)) throw new InvalidOperationException("Cliente modificato o eliminato da un altro utente. Riaprire l'anagrafica prima di procedere."); }
        /// <summary>
        /// Returns false without throwing when the customer still has appointments, documents or,
        /// when checkable, orders, because the DELETE then matches no row. Returns true only when
        /// exactly one row was removed.
        /// </summary>
        public bool EliminaCliente(ClienteScheda cliente)
        {
            using (var c = Connection())
            {
                c.Open(); using (var t = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    VerificaCliente(c,t,cliente);
                    string relazioni = "";
                    // Probes Tab_Ordini and returns 0 when the table is absent, 1 when it has
                    // IdCliente, and 2 when it exists without that column. In case 2 the links
                    // cannot be checked, so deletion is refused.
                    using (var ordini = Cmd(c,t,"SELECT CASE WHEN OBJECT_ID('dbo.Tab_Ordini','U') IS NULL THEN 0 WHEN COL_LENGTH('dbo.Tab_Ordini','IdCliente') IS NOT NULL THEN 1 ELSE 2 END"))
                    {
                        int stato = Convert.ToInt32(ordini.ExecuteScalar());
                        if (stato == 2) throw new InvalidOperationException("Per eliminare clienti occorre verificare i collegamenti della tabella Tab_Ordini in questa versione di SyviVel. Puoi comunque consultare e modificare l'anagrafica.");
                        // The extra condition is appended only when the column exists, so the
                        // DELETE still compiles on databases without Tab_Ordini.
                        if (stato == 1) relazioni = " AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini WHERE IdCliente=@Id)";
                    }
                    // The link checks sit in the DELETE's own WHERE clause. They are therefore
                    // evaluated by the same statement that removes the row, under the serializable
                    // transaction.
                    using (var cmd = Cmd(c,t,@"DELETE FROM dbo.Tab_Clienti WHERE IdCliente=@Id
                        AND NOT EXISTS (SELECT 1 FROM dbo.Beauty_Sedute WHERE IdCliente=@Id)
                        AND NOT EXISTS (SELECT 1 FROM dbo.Tab_testa WHERE IdTab_Cliente=@Id)" + relazioni)) { P(cmd,"@Id",SqlDbType.Int,cliente.IdCliente); bool ok=cmd.ExecuteNonQuery()==1; t.Commit(); return ok; }
                }
            }
        }
        /// <summary>
        /// Null or whitespace-only text maps to DBNull; other text is trimmed, so '  Roma ' is
        /// stored as 'Roma'.
        /// </summary>
        private static object ValoreCliente(string valore) { return string.IsNullOrWhiteSpace(valore)?(object)DBNull.Value:valore.Trim(); }
        /// <summary>
        /// Builds a JSON snapshot of operators, working periods and busy appointments from today up
        /// to 90 days ahead, identified by the company's 11-digit VAT number. The online calendar
        /// is fed from this snapshot.
        /// </summary>
        public async Task<string> CalendarioPubblicoAsync()
        {
            // 'a' is 90 days after today at midnight. Turni and Sedute both receive the same [da,
            // a) window.
            DateTime da=DateTime.Today,a=da.AddDays(90);
            using(var c=Connection()){ await c.OpenAsync();
                // These session settings apply to this connection: lock waits are limited to 1000
                // ms, and the session becomes the preferred victim if a deadlock occurs.
                using(var cmd=Cmd(c,null,"SET LOCK_TIMEOUT 1000; SET DEADLOCK_PRIORITY LOW;")) await cmd.ExecuteNonQueryAsync();
                using (SqlTransaction t=c.BeginTransaction(IsolationLevel.Serializable)){
                    string partitaIva;
                    // TOP (2) reads just enough rows to tell apart zero, one or several company
                    // records.
                    using(var cmd=Cmd(c,t,"SELECT TOP (2) PIva FROM dbo.Azienda"))
                    using(var reader=await cmd.ExecuteReaderAsync())
                    {
                        if(!await reader.ReadAsync()) throw new InvalidOperationException("Calendario online: anagrafica Azienda mancante.");
                        // A NULL PIva becomes an empty string and then fails the 11-digit check
                        // below.
                        partitaIva=Convert.ToString(reader[0]).Trim().ToUpperInvariant();
                        if(await reader.ReadAsync()) throw new InvalidOperationException("Calendario online: sono presenti più aziende, selezione necessaria.");
                    }
                    // An 'IT' prefix is removed after trimming and upper-casing. For example, ' it
                    // 01234567890 ' becomes 'IT 01234567890' and then '01234567890'.
                    if(partitaIva.StartsWith("IT",StringComparison.Ordinal))partitaIva=partitaIva.Substring(2).Trim();
                    // After the prefix is removed, exactly 11 ASCII digits are required; any
                    // letter, space or other length is refused.
                    if(partitaIva.Length!=11||partitaIva.Any(ch=>ch<'0'||ch>'9')) throw new InvalidOperationException("Calendario online: indicare in Azienda.PIva una partita IVA italiana di 11 cifre.");
                    // Operators are read inside the same transaction as shifts and appointments.
                    // The display name falls back to Username when first and last name are both
                    // blank.
                    var ops=new List<object>(); using(var cmd=Cmd(c,t,"SELECT idUtente,COALESCE(NULLIF(LTRIM(RTRIM(COALESCE(Nome,'')+' '+COALESCE(Cognome,''))),''),Username) FROM dbo.Utenti ORDER BY Cognome,Nome,idUtente")) using(var r=await cmd.ExecuteReaderAsync()) while(await r.ReadAsync()) ops.Add(new{id=r.GetInt32(0),nome=r.GetString(1)});
                    var turni=await Turni(c,t,da,a); var sedute=await Sedute(c,t,da,a);
                    // A busy appointment whose end is not after its start stops the export, since
                    // it has no interval to publish.
                    if(sedute.Any(x=>SedutaRules.Occupa(x.Stato)&&x.Fine<=x.Inizio)) throw new InvalidOperationException("Correggere le sedute senza durata prima di pubblicare il calendario.");
                    // Shifts are sorted by operator, start, end and working flag, and appointments
                    // by id, so equal data yields equal JSON. Appointments for which
                    // SedutaRules.Occupa is false are left out, and the end sent is
                    // TimelineRules.FineVisiva rather than the stored end. Times carry no offset;
                    // the zone is given separately as Europe/Rome.
                    var dati=new{idAzienda=partitaIva,da=da.ToString("yyyy-MM-dd"),a=a.ToString("yyyy-MM-dd"),timezone="Europe/Rome",operatori=ops,turni=turni.OrderBy(x=>x.IdUtente).ThenBy(x=>x.Inizio).ThenBy(x=>x.Fine).ThenBy(x=>x.Lavorativo).Select(x=>new{id=x.IdUtente,ini=x.Inizio.ToString("yyyy-MM-ddTHH:mm:ss"),fin=x.Fine.ToString("yyyy-MM-ddTHH:mm:ss"),lav=x.Lavorativo}).ToList(),sedute=sedute.Where(x=>SedutaRules.Occupa(x.Stato)).OrderBy(x=>x.IdSeduta).Select(x=>new{id=x.IdSeduta,op=x.IdUtente,ini=x.Inizio.ToString("yyyy-MM-ddTHH:mm:ss"),fin=TimelineRules.FineVisiva(x).ToString("yyyy-MM-ddTHH:mm:ss")}).ToList()};
                    // MaxJsonLength is raised to 16 MiB because JavaScriptSerializer throws when
                    // the output exceeds its limit.
                    t.Commit(); var s=new JavaScriptSerializer{MaxJsonLength=16*1024*1024}; return s.Serialize(dati);
                }
            }
        }
        /// <summary>
        /// Reads SMTP settings from the single Azienda row. MailSSL is optional: when the column is
        /// absent or its value is NULL, SSL is on for every port except 25, so port 587 gives Ssl
        /// true and port 25 gives false.
        /// </summary>
        private async Task<ConfigEmail> ConfigEmailAsync()
        {
            using (var c=Connection())
            {
                await c.OpenAsync();
                bool sslPresente;
                // Checks for the optional MailSSL column first, because selecting a missing column
                // would make the whole query fail.
                using (var cmd=Cmd(c,null,"SELECT CASE WHEN COL_LENGTH('dbo.Azienda','MailSSL') IS NULL THEN 0 ELSE 1 END"))
                    sslPresente=Convert.ToInt32(await cmd.ExecuteScalarAsync())==1;
                // MailSSL is added to the select list only when the column exists, so index 5 is
                // read only when sslPresente is true.
                using(var cmd=Cmd(c,null,"SELECT TOP (2) Mail,SMTP,Pwd,PortaSMTP,Ragione"+(sslPresente?",MailSSL":"")+" FROM dbo.Azienda"))
                using(var r=await cmd.ExecuteReaderAsync())
                {
                    if(!await r.ReadAsync()) throw new InvalidOperationException("Configurare la posta nella tabella Azienda.");
                    int porta;
                    // PortaSMTP is parsed from its text form, so NULL or non-numeric values fail
                    // here along with values outside 1–65535.
                    if(!int.TryParse(Convert.ToString(r[3]),out porta)||porta<1||porta>65535) throw new InvalidOperationException("PortaSMTP non valida nella tabella Azienda.");
                    var result=new ConfigEmail{Mail=Convert.ToString(r[0]).Trim(),Host=Convert.ToString(r[1]).Trim(),Password=Convert.ToString(r[2]),Porta=porta,Ragione=Convert.ToString(r[4]),Ssl=sslPresente&&!r.IsDBNull(5)?Convert.ToBoolean(r[5]):porta!=25};
                    // A second company row is checked only after the first has been read, so the
                    // error names the ambiguity rather than a missing field.
                    if(await r.ReadAsync()) throw new InvalidOperationException("Sono presenti più aziende: occorre indicare quale configurazione email usare.");
                    if(string.IsNullOrWhiteSpace(result.Host)||string.IsNullOrWhiteSpace(result.Mail)) throw new InvalidOperationException("Configurare Mail e SMTP nella tabella Azienda.");
                    // Port 465 is refused because SmtpClient with EnableSsl negotiates TLS through
                    // STARTTLS on a plain connection.
                    if(porta==465) throw new InvalidOperationException("Per l'invio utilizzare una porta SMTP con STARTTLS (normalmente 587) e MailSSL attivo; la porta 465 non è supportata.");
                    return result;
                }
            }
        }
        /// <summary>
        /// A missing customer or a NULL Mail both yield an empty string, which the callers treat as
        /// "no address".
        /// </summary>
        private async Task<string> MailClienteAsync(int id)
        {
            using (var c=Connection())
            {
                await c.OpenAsync();
                using(var cmd=Cmd(c,null,"SELECT Mail FROM dbo.Tab_Clienti WHERE IdCliente=@Id")){ P(cmd,"@Id",SqlDbType.Int,id); return Convert.ToString(await cmd.ExecuteScalarAsync()).Trim(); }
            }
        }
        /// <summary>
        /// Sends one UTF-8 text message with a 30-second overall limit. Every failure, whether a
        /// bad address, a timeout or an SMTP error, is turned into InvalidOperationException with a
        /// user-facing message.
        /// </summary>
        private static async Task SpedisciAsync(ConfigEmail config,string destinatario,string oggetto,string corpo)
        {
            if(string.IsNullOrWhiteSpace(destinatario)) throw new InvalidOperationException("Indirizzo email del destinatario mancante.");
            using(var msg=new MailMessage())
            {
                // FormatException from MailAddress is rethrown as InvalidOperationException, so
                // callers only need to catch one exception type.
                try{msg.From=new MailAddress(config.Mail,config.Ragione);msg.To.Add(new MailAddress(destinatario));}
                catch(FormatException){throw new InvalidOperationException("Indirizzo email del mittente o destinatario non valido.");}
                msg.Subject=oggetto;msg.Body=corpo;msg.BodyEncoding=Encoding.UTF8;msg.SubjectEncoding=Encoding.UTF8;
                using(var smtp=new SmtpClient(config.Host,config.Porta))
                {
                    // Default Windows credentials are switched off and the configured mailbox
                    // address is used as the login name.
                    smtp.EnableSsl=config.Ssl;smtp.UseDefaultCredentials=false;smtp.Credentials=new NetworkCredential(config.Mail,config.Password);
                    Task invio=smtp.SendMailAsync(msg);
                    // Races the send against a 30000 ms delay. Whichever task finishes first
                    // decides between the timeout branch and the normal result.
                    Task completato=await Task.WhenAny(invio,Task.Delay(30000));
                    if(completato!=invio)
                    {
                        // On timeout the send is cancelled and then awaited, so the SmtpClient is
                        // not disposed while still working. Its outcome is discarded because the
                        // message reports the result as uncertain.
                        smtp.SendAsyncCancel();
                        try{await invio;}catch(Exception){}
                        throw new InvalidOperationException("Il server di posta non ha risposto in tempo. L'esito dell'invio è incerto; verificare prima di ripetere.");
                    }
                    try{await invio;}
                    catch(SmtpException ex)
                    {
                        string dettaglio=ex.Message;
                        if(ex.InnerException!=null)dettaglio+=" "+ex.InnerException.Message;
                        // Any occurrence of the configured password in the error text is replaced
                        // before the text is shown.
                        if(!string.IsNullOrEmpty(config.Password))dettaglio=dettaglio.Replace(config.Password,"[password nascosta]");
                        // The message includes the status code, host, port and SSL flag so the
                        // user can compare them with the server's requirements.
                        throw new InvalidOperationException("Invio email non riuscito ("+ex.StatusCode+"). "+dettaglio+"\nServer: "+config.Host+" · Porta: "+config.Porta+" · SSL/STARTTLS: "+(config.Ssl?"attivo":"disattivo")+"\nLa prenotazione resta salvata. Nessun nuovo tentativo automatico.");
                    }
                }
            }
        }
        /// <summary>
        /// Sends an agenda to one operator. The method looks up the operator's address, renders the
        /// period with EmailAgenda.Prospetto for 'giorni' days from 'da', then sends it. The
        /// subject shows a range only when giorni &gt; 1; for example giorni 3 shows da and da + 2
        /// days.
        /// </summary>
        public async Task InviaAgendaOperatoreAsync(AgendaGiorno agenda,IList<Cliente> clienti,DateTime da,int giorni,int idOperatore)
        {
            if(idOperatore<=0)throw new InvalidOperationException("Selezionare un operatore.");
            string mail;
            // An unknown operator makes ExecuteScalar return null, which Convert.ToString turns
            // into an empty string that the next check rejects.
            using(var c=Connection()){await c.OpenAsync();using(var cmd=Cmd(c,null,"SELECT Mail FROM dbo.Utenti WHERE idUtente=@Id")){P(cmd,"@Id",SqlDbType.Int,idOperatore);mail=Convert.ToString(await cmd.ExecuteScalarAsync()).Trim();}}
            if(string.IsNullOrWhiteSpace(mail))throw new InvalidOperationException("L'operatore non ha un indirizzo in Utenti.Mail.");
            string corpo=EmailAgenda.Prospetto(agenda,clienti,da,giorni,idOperatore);
            var config=await ConfigEmailAsync();
            await SpedisciAsync(config,mail,"Agenda salone "+da.ToString("dd/MM/yyyy")+(giorni>1?" – "+da.AddDays(giorni-1).ToString("dd/MM/yyyy"):""),corpo);
        }
        /// <summary>
        /// Wraps one appointment in an AgendaGiorno with a single operator and a single
        /// appointment. This lets the same Prospetto template used for agenda mails render the
        /// booking notice.
        /// </summary>
        public async Task InviaNotificaOperatoreAsync(BeautySeduta seduta,string cliente,string operatore)
        {
            string mail;
            using(var c=Connection()){await c.OpenAsync();using(var cmd=Cmd(c,null,"SELECT Mail FROM dbo.Utenti WHERE idUtente=@Id")){P(cmd,"@Id",SqlDbType.Int,seduta.IdUtente);mail=Convert.ToString(await cmd.ExecuteScalarAsync()).Trim();}}
            if(string.IsNullOrWhiteSpace(mail))throw new InvalidOperationException("L'operatore non ha un indirizzo in Utenti.Mail.");
            // A missing end time falls back to the start time. Trattamenti lists only detail rows
            // with positive duration, the same rule the history query applies in SQL.
            var agenda=new AgendaGiorno{Operatori=new List<Operatore>{new Operatore{Id=seduta.IdUtente,Nome=operatore}},Sedute=new List<AgendaSeduta>{new AgendaSeduta{IdSeduta=seduta.IdSeduta,IdCliente=seduta.IdCliente,IdUtente=seduta.IdUtente,Inizio=seduta.DataOraInizio,Fine=seduta.DataOraFine??seduta.DataOraInizio,Stato=seduta.Stato,Note=seduta.Note,Trattamenti=string.Join(", ",seduta.Dettagli.Where(r=>r.Durata.GetValueOrDefault()>0).Select(r=>r.Descrizione))}}};
            var config=await ConfigEmailAsync();
            await SpedisciAsync(config,mail,"Nuova prenotazione "+seduta.DataOraInizio.ToString("dd/MM/yyyy HH:mm"),EmailAgenda.Prospetto(agenda,new List<Cliente>{new Cliente{Id=seduta.IdCliente,Nome=cliente}},seduta.DataOraInizio.Date,1,seduta.IdUtente));
        }
        /// <summary>
        /// Sends the booking confirmation to the customer's Tab_Clienti.Mail. The salon name shown
        /// defaults to 'il salone' when Azienda.Ragione is blank.
        /// </summary>
        public async Task InviaConfermaAsync(BeautySeduta seduta, string cliente, string operatore)
        {
            string mail=await MailClienteAsync(seduta.IdCliente);
            if(string.IsNullOrWhiteSpace(mail)) throw new InvalidOperationException("Il cliente non ha un indirizzo in Tab_Clienti.Mail.");
            var config=await ConfigEmailAsync();
            await SpedisciAsync(config, mail, "Conferma prenotazione " + seduta.DataOraInizio.ToString("dd/MM/yyyy HH:mm"), EmailAgenda.Conferma(seduta, cliente, operatore, string.IsNullOrWhiteSpace(config.Ragione) ? "il salone" : config.Ragione));
        }
        /// <summary>
        /// Loads the embedded Timeline.sql once. If the resource is missing,
        /// GetManifestResourceStream returns null and constructing the StreamReader throws, so no
        /// repository exists without its agenda query.
        /// </summary>
        public BeautyRepository(Settings settings)
        { this.settings=settings; using(Stream s=Assembly.GetExecutingAssembly().GetManifestResourceStream("BeautySalon.Sql.Timeline.sql")) using(StreamReader r=new StreamReader(s)) timeline=r.ReadToEnd(); }
        private SqlConnection Connection() { return new SqlConnection(settings.ConnectionString); }
        /// <summary>
        /// A null transaction is allowed for plain reads; every command gets the same 30-second
        /// timeout.
        /// </summary>
        private static SqlCommand Cmd(SqlConnection c, SqlTransaction t, string sql) { var cmd = new SqlCommand(sql, c, t); cmd.CommandTimeout = 30; return cmd; }
        /// <summary>
        /// null becomes DBNull.Value, and Size is set only when non-zero, with -1 meaning
        /// nvarchar(max). Every Decimal parameter defaults to precision 18, scale 3; SalvaAsync
        /// overrides this per parameter, for example Durata scale 0 and Aliquota precision 6.
        /// </summary>
        private static void P(SqlCommand c, string name, SqlDbType type, object value, int size = 0) { var p = c.Parameters.Add(name, type); if (size != 0) p.Size = size; p.Value = value ?? DBNull.Value; if(type==SqlDbType.Decimal){p.Precision=18;p.Scale=3;} }
        /// <summary>
        /// Does nothing when no audit user is configured. Otherwise the configured id must match
        /// exactly one Utenti row.
        /// </summary>
        public async Task VerificaUtenteAvvioAsync()
        {
            if (!settings.IdUtenteAudit.HasValue) return;
            using (var c = Connection()) { await c.OpenAsync(); using (var cmd = Cmd(c, null, "SELECT COUNT(*) FROM dbo.Utenti WHERE idUtente=@Id")) { P(cmd, "@Id", SqlDbType.Int, settings.IdUtenteAudit.Value); if (Convert.ToInt32(await cmd.ExecuteScalarAsync()) != 1) throw new InvalidOperationException("L'utente ricevuto da SyviVel non è presente nel database selezionato."); } }
        }

        public async Task<List<Cliente>> ClientiAsync()
        {
            using (var c = Connection())
            {
                await c.OpenAsync();
                return await Clienti(c, null);
            }
        }

        /// <summary>
        /// The customer query comes from settings.ClientiSql and must expose columns named Id and
        /// Nome. SalvaAsync runs it inside its transaction to check IdCliente.
        /// </summary>
        private async Task<List<Cliente>> Clienti(SqlConnection c, SqlTransaction t)
        {
            var result = new List<Cliente>();
            using (var cmd = Cmd(c, t, settings.ClientiSql))
            using (var r = await cmd.ExecuteReaderAsync())
                while (await r.ReadAsync())
                    result.Add(new Cliente { Id = Convert.ToInt32(r["Id"]), Nome = Convert.ToString(r["Nome"]) });
            return result;
        }

        /// <summary>
        /// OUTER APPLY counts the Tab_Iva rows whose trimmed code equals the article's trimmed
        /// ArtIva. Exactly one match is required, so a missing or duplicated code aborts the whole
        /// list rather than skipping that article.
        /// </summary>
        public async Task<List<Articolo>> ArticoliAsync()
        {
            using (var c = Connection()) { await c.OpenAsync(); var list = new List<Articolo>();
                using (var cmd = Cmd(c,null,"SELECT a.IdArticolo,a.DescrArt,a.ListA,a.Durata,i.Aliquota,i.N,cat.IdCategoriaArt,cat.NomeCatArt FROM dbo.Tab_Articoli a LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt=a.IdCategoria OUTER APPLY (SELECT COUNT(*) N,MIN(CONVERT(decimal(6,3),Aliquota)) Aliquota FROM dbo.Tab_Iva WHERE RTRIM(CodiceIva)=RTRIM(a.ArtIva)) i ORDER BY a.DescrArt"))
                using (var r = await cmd.ExecuteReaderAsync())
                    while (await r.ReadAsync())
                    {
                        if (r.IsDBNull(4)||r.GetInt32(5)!=1) throw new InvalidOperationException("IVA mancante o ambigua per l'articolo "+r.GetString(1)+". Verificare ArtIva e Tab_Iva.");
                        PrezziRules.ValidaAliquota(r.GetDecimal(4));
                        // A NULL Durata stays null and a missing category leaves both IdCategoria
                        // and NomeCategoria null.
                        list.Add(new Articolo{Id=r.GetInt32(0),Descrizione=r.GetString(1),Prezzo=r.GetDecimal(2),Durata=r.IsDBNull(3)?(decimal?)null:r.GetDecimal(3),AliquotaIva=r.GetDecimal(4),IdCategoria=r.IsDBNull(6)?(int?)null:r.GetInt32(6),NomeCategoria=r.IsDBNull(7)?null:r.GetString(7)});
                    }
            return list; }
        }

        /// <summary>
        /// The window runs from giorno at 00:00 to the next day at 00:00, with the end excluded.
        /// </summary>
        public Task<AgendaGiorno> GiornoAsync(DateTime giorno) => PeriodoAsync(giorno.Date, giorno.Date.AddDays(1));

        /// <summary>
        /// Runs without a transaction and refuses to load when the VAT columns added by the 003
        /// script are missing. Operators are ordered by surname, name and id.
        /// </summary>
        public async Task<AgendaGiorno> PeriodoAsync(DateTime da, DateTime a)
        {
            using (var c=Connection())
            {
                await c.OpenAsync();
                using(var verifica=Cmd(c,null,"SELECT CASE WHEN COL_LENGTH('dbo.Beauty_SeduteDettagli','AliquotaIva') IS NULL OR COL_LENGTH('dbo.Beauty_Sedute','TotaleIvato') IS NULL THEN 0 ELSE 1 END"))
                    if(Convert.ToInt32(await verifica.ExecuteScalarAsync())==0) throw new InvalidOperationException("Aggiornamento IVA necessario: eseguire Sql/003_PrezziIva.sql incluso nel progetto.");
                var ops = new List<Operatore>();
                using (var cmd = Cmd(c, null, "SELECT idUtente,COALESCE(NULLIF(LTRIM(RTRIM(COALESCE(Nome,'')+' '+COALESCE(Cognome,''))),''),Username) FROM dbo.Utenti ORDER BY Cognome,Nome,idUtente"))
                using (var r = await cmd.ExecuteReaderAsync())
                    while (await r.ReadAsync()) ops.Add(new Operatore { Id = r.GetInt32(0), Nome = r.GetString(1) });
                var agenda = new AgendaGiorno { Operatori = ops };
                // Turni and Sedute receive the same half-open [da, a) window.
                agenda.Turni = await Turni(c, null, da, a);
                agenda.Sedute = await Sedute(c, null, da, a);
                return agenda;
            }
        }
        /// <summary>
        /// Loads every operator's weekly hours (utente null) and the exceptions overlapping the
        /// window. OrariRules.Espandi then produces the TurnoUtente periods for [da, a).
        /// </summary>
        private async Task<List<TurnoUtente>> Turni(SqlConnection c,SqlTransaction t,DateTime da,DateTime a)
        { List<OrarioSettimanale> orari=await Orari(c,t,null); IEnumerable<OrarioSettimanale> settimana=orari; IEnumerable<TurnoUtente> eccezioni=await Eccezioni(c,t,da,a); return OrariRules.Espandi(settimana,eccezioni,da,a); }
        private async Task<List<TurnoUtente>> Eccezioni(SqlConnection c,SqlTransaction t,DateTime da,DateTime a)
        {
            var list=new List<TurnoUtente>();
            // Overlap test: an exception is kept when it starts before a and ends after da. An
            // exception from 23:00 to 01:00 therefore appears in both days' windows.
            using(var cmd=Cmd(c,t,"SELECT IdTurno,IdUtente,DataOraInizio,DataOraFine,Tipo,Note FROM dbo.TurniUtenti WHERE DataOraInizio<@A AND DataOraFine>@Da")){
                P(cmd,"@Da",SqlDbType.DateTime2,da); P(cmd,"@A",SqlDbType.DateTime2,a);
                using(var r=await cmd.ExecuteReaderAsync()) while(await r.ReadAsync()) list.Add(new TurnoUtente{IdTurno=r.GetInt32(0),IdUtente=r.GetInt32(1),Inizio=r.GetDateTime(2),Fine=r.GetDateTime(3),Tipo=r.IsDBNull(4)?null:r.GetString(4),Note=r.IsDBNull(5)?null:r.GetString(5)});
            }
            return list;
        }
        /// <summary>
        /// The reader indexes 0–8 must match the Timeline.sql select list, and every column is
        /// expected to be non-null.
        /// </summary>
        private async Task<List<AgendaSeduta>> Sedute(SqlConnection c, SqlTransaction t, DateTime da, DateTime a)
        {
            var list = new List<AgendaSeduta>();
            using (var cmd = Cmd(c, t, timeline))
            {
                P(cmd, "@Da", SqlDbType.DateTime2, da); P(cmd, "@A", SqlDbType.DateTime2, a);
                using (var r = await cmd.ExecuteReaderAsync()) while (await r.ReadAsync()) list.Add(new AgendaSeduta { IdSeduta = r.GetInt32(0), IdCliente = r.GetInt32(1), IdUtente = r.GetInt32(2), Inizio = r.GetDateTime(3), Fine = r.GetDateTime(4), Stato = r.GetString(5), Totale = r.GetDecimal(6), Trattamenti = r.GetString(7), Note = r.GetString(8) });
            }
            return list;
        }
        /// <summary>
        /// Builds the concurrency token for one appointment: the header row and its detail rows,
        /// each as FOR XML RAW, joined by '|'. A deleted appointment yields '|', and a change to
        /// any column of either table changes the token.
        /// </summary>
        private async Task<string> Versione(SqlConnection c, SqlTransaction t, int id)
        {
            using (var cmd = Cmd(c, t, "SELECT (SELECT * FROM dbo.Beauty_Sedute WHERE IdSeduta=@Id FOR XML RAW,BINARY BASE64), (SELECT * FROM dbo.Beauty_SeduteDettagli WHERE IdSeduta=@Id ORDER BY IdDettaglio FOR XML RAW,BINARY BASE64)"))
            {
                P(cmd, "@Id", SqlDbType.Int, id);
                // The outer SELECT always returns one row, so ReadAsync is not checked; NULL parts
                // become empty strings.
                using (var r = await cmd.ExecuteReaderAsync()) { await r.ReadAsync(); return (r.IsDBNull(0) ? "" : r.GetString(0)) + "|" + (r.IsDBNull(1) ? "" : r.GetString(1)); }
            }
        }
        /// <summary>
        /// Reads the appointment and its token in one serializable transaction, so the token
        /// describes exactly the data returned.
        /// </summary>
        public async Task<BeautySeduta> LeggiAsync(int id)
        {
            using (var c = Connection()) { await c.OpenAsync(); using (var t = c.BeginTransaction(IsolationLevel.Serializable)) { var s = await Leggi(c, t, id); s.VersioneOriginale = await Versione(c, t, id); t.Commit(); return s; } }
        }
        private async Task<BeautySeduta> Leggi(SqlConnection c, SqlTransaction t, int id)
        {
            var s = new BeautySeduta();
            // The second result set computes the effective rate: the rate stored on the row,
            // otherwise the article's rate when its code matches exactly one Tab_Iva entry. The
            // inner join with Tab_Articoli drops rows whose article no longer exists.
            using (var cmd = Cmd(c, t, "SELECT IdSeduta,IdCliente,IdUtente,DataOraInizio,DataOraFine,Stato,Note,Totale,DataInserimento,IdUtenteInserimento,DataModifica,IdUtenteModifica,TotaleIvato FROM dbo.Beauty_Sedute WHERE IdSeduta=@Id; SELECT d.IdDettaglio,d.IdArticolo,a.DescrArt,d.Quantita,d.Prezzo,d.Durata,d.Note,d.Ordine,COALESCE(d.AliquotaIva,CASE WHEN i.N=1 THEN i.Aliquota END),d.AliquotaIva,ISNULL(d.Sconto,0) FROM dbo.Beauty_SeduteDettagli d JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo OUTER APPLY (SELECT COUNT(*) N,MIN(CONVERT(decimal(6,3),Aliquota)) Aliquota FROM dbo.Tab_Iva WHERE RTRIM(CodiceIva)=RTRIM(a.ArtIva)) i WHERE d.IdSeduta=@Id ORDER BY d.Ordine,d.IdDettaglio;"))
            {
                P(cmd, "@Id", SqlDbType.Int, id);
                using (var r = await cmd.ExecuteReaderAsync())
                {
                    // A missing header row is reported as an appointment that no longer exists.
                    if (!await r.ReadAsync()) throw new InvalidOperationException("Seduta non più presente.");
                    s.IdSeduta = r.GetInt32(0); s.IdCliente = r.GetInt32(1); s.IdUtente = r.GetInt32(2); s.DataOraInizio = r.GetDateTime(3); s.DataOraFine = r.IsDBNull(4) ? (DateTime?)null : r.GetDateTime(4); s.Stato = r.GetString(5); s.Note = r.IsDBNull(6) ? null : r.GetString(6); s.Totale = r.IsDBNull(7) ? (decimal?)null : r.GetDecimal(7); s.DataInserimento = r.GetDateTime(8); s.IdUtenteInserimento = r.IsDBNull(9) ? (int?)null : r.GetInt32(9); s.DataModifica = r.IsDBNull(10) ? (DateTime?)null : r.GetDateTime(10); s.IdUtenteModifica = r.IsDBNull(11) ? (int?)null : r.GetInt32(11); s.TotaleIvato = r.IsDBNull(12) ? (decimal?)null : r.GetDecimal(12);
                    // IvaDaAnagrafica is true when the row had no stored rate and the catalog rate
                    // was used. A row with neither rate aborts the whole read.
                    await r.NextResultAsync(); while (await r.ReadAsync()) { if (r.IsDBNull(8)) throw new InvalidOperationException("IVA non determinabile per la riga "+r.GetString(2)+". Verificare l'anagrafica IVA."); s.Dettagli.Add(new BeautySedutaDettaglio { IdDettaglio = r.GetInt32(0), IdArticolo = r.GetInt32(1), Descrizione = r.GetString(2), Quantita = r.GetDecimal(3), Prezzo = r.GetDecimal(4), Durata = r.IsDBNull(5) ? (decimal?)null : r.GetDecimal(5), Note = r.IsDBNull(6) ? null : r.GetString(6), Ordine = r.IsDBNull(7) ? (int?)null : r.GetInt32(7), AliquotaIva = r.GetDecimal(8), IvaDaAnagrafica = r.IsDBNull(9), Sconto = r.GetDecimal(10) }); }
                }
            }
            return s;
        }
        /// <summary>
        /// Order of steps: take the agenda lock, refuse appointments already tied to a document,
        /// compare the token, then delete the details before the header.
        /// </summary>
        public async Task EliminaSedutaAsync(BeautySeduta seduta)
        {
            if (seduta.IdSeduta <= 0 || string.IsNullOrEmpty(seduta.VersioneOriginale)) throw new InvalidOperationException("Aprire una seduta salvata prima di eliminarla.");
            using (var c=Connection())
            {
                await c.OpenAsync();
                using(var t=c.BeginTransaction(IsolationLevel.Serializable))
                {
                    // sp_getapplock returns a negative code on a 10-second timeout or other
                    // failure. Owner 'Transaction' releases the lock on commit or rollback.
                    using(var cmd=Cmd(c,t,"DECLARE @r int; EXEC @r=sys.sp_getapplock @Resource=N'BeautySalon.Save',@LockMode='Exclusive',@LockOwner='Transaction',@LockTimeout=10000; SELECT @r;")) if(Convert.ToInt32(await cmd.ExecuteScalarAsync())<0) throw new InvalidOperationException("Agenda occupata: riprovare.");
                    await VerificaNonDocumentata(c,t,seduta.IdSeduta,false);
                    if(seduta.VersioneOriginale!=await Versione(c,t,seduta.IdSeduta)) throw new InvalidOperationException("Seduta modificata o eliminata da un altro utente. Chiudere e riaprire prima di eliminarla.");
                    // Details are deleted first, so no detail row is left pointing at a removed
                    // header.
                    using(var cmd=Cmd(c,t,"DELETE FROM dbo.Beauty_SeduteDettagli WHERE IdSeduta=@Id; DELETE FROM dbo.Beauty_Sedute WHERE IdSeduta=@Id;")){P(cmd,"@Id",SqlDbType.Int,seduta.IdSeduta);await cmd.ExecuteNonQueryAsync();}
                    t.Commit();
                }
            }
        }
        /// <summary>
        /// Moves an appointment while keeping its duration, changing its start and operator. The
        /// passed AgendaSeduta serves as the expected state: start, end, operator and status are
        /// compared with the current row instead of a full token.
        /// </summary>
        public async Task SpostaAsync(AgendaSeduta originale,DateTime inizio,int idOperatore)
        {
            if(originale==null||originale.Fine<=originale.Inizio)throw new InvalidOperationException("Correggere la durata della seduta prima di spostarla.");
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable))
            {
                using(var cmd=Cmd(c,t,"DECLARE @r int; EXEC @r=sys.sp_getapplock @Resource=N'BeautySalon.Save',@LockMode='Exclusive',@LockOwner='Transaction',@LockTimeout=10000; SELECT @r;")) if(Convert.ToInt32(await cmd.ExecuteScalarAsync())<0) throw new InvalidOperationException("Agenda occupata: riprovare.");
                await VerificaNonDocumentata(c,t,originale.IdSeduta,false);
                // Reloads the window that contained the original appointment and picks it out by
                // id to get its current values.
                var attuale=(await Sedute(c,t,originale.Inizio.Date,originale.Fine)).FirstOrDefault(x=>x.IdSeduta==originale.IdSeduta);
                if(attuale==null||attuale.Inizio!=originale.Inizio||attuale.Fine!=originale.Fine||attuale.IdUtente!=originale.IdUtente||attuale.Stato!=originale.Stato)throw new InvalidOperationException("La seduta è stata modificata da un altro utente. Aggiornare l'agenda.");
                // Only appointments that occupy time, according to SedutaRules.Occupa, may be
                // moved.
                if(!SedutaRules.Occupa(attuale.Stato))throw new InvalidOperationException("Le sedute annullate o No show non possono essere trascinate.");
                using(var cmd=Cmd(c,t,"SELECT COUNT(*) FROM dbo.Utenti WHERE idUtente=@Id")){P(cmd,"@Id",SqlDbType.Int,idOperatore);if(Convert.ToInt32(await cmd.ExecuteScalarAsync())!=1)throw new InvalidOperationException("Operatore non più disponibile.");}
                // The duration is preserved; for example 10:00–11:15 moved to 14:30 ends at 15:45.
                DateTime fine=inizio.Add(attuale.Fine-attuale.Inizio);
                // The shift window ends at the end time itself when that is exactly midnight,
                // otherwise at the following midnight, so an end of 15:45 loads that whole day.
                var turni=await Turni(c,t,inizio.Date,fine.TimeOfDay==TimeSpan.Zero?fine:fine.Date.AddDays(1));
                var sedute=await Sedute(c,t,inizio.Date,fine);
                // Other busy appointments of the target operator with no duration must be fixed
                // before any move onto that operator.
                if(sedute.Any(x=>x.IdUtente==idOperatore&&x.IdSeduta!=originale.IdSeduta&&SedutaRules.Occupa(x.Stato)&&x.Fine<=x.Inizio))throw new InvalidOperationException("Correggere prima le sedute dell'operatore senza durata.");
                // A temporary BeautySeduta carries the new slot through the same availability
                // rules that saving uses.
                SedutaRules.VerificaDisponibilita(new BeautySeduta{IdSeduta=originale.IdSeduta,IdUtente=idOperatore,DataOraInizio=inizio,DataOraFine=fine,Stato=attuale.Stato},turni,sedute);
                using(var cmd=Cmd(c,t,"UPDATE dbo.Beauty_Sedute SET DataOraInizio=@Inizio,DataOraFine=@Fine,IdUtente=@Operatore,DataModifica=SYSDATETIME(),IdUtenteModifica=@Audit WHERE IdSeduta=@Id"))
                {P(cmd,"@Inizio",SqlDbType.DateTime2,inizio);P(cmd,"@Fine",SqlDbType.DateTime2,fine);P(cmd,"@Operatore",SqlDbType.Int,idOperatore);P(cmd,"@Audit",SqlDbType.Int,settings.IdUtenteAudit);P(cmd,"@Id",SqlDbType.Int,originale.IdSeduta);if(await cmd.ExecuteNonQueryAsync()!=1)throw new InvalidOperationException("Seduta non più disponibile.");}
                t.Commit();
            }}
        }
        /// <summary>
        /// Inserts when IdSeduta is 0, otherwise updates after the token check. Steps: compute
        /// totals, lock, check the document link and token, check the customer, check availability,
        /// validate details against the catalog, write the header, delete removed details, then
        /// insert or update the remaining ones.
        /// </summary>
        public async Task<int> SalvaAsync(BeautySeduta s)
        {
            // Calcola runs before the connection opens. DataOraFine.Value is read further down, so
            // an end time must be present by then.
            SedutaRules.Calcola(s);
            using (var c = Connection())
            {
                await c.OpenAsync();
                using (var t = c.BeginTransaction(IsolationLevel.Serializable))
                {
                    using (var cmd = Cmd(c, t, "DECLARE @r int; EXEC @r=sys.sp_getapplock @Resource=N'BeautySalon.Save',@LockMode='Exclusive',@LockOwner='Transaction',@LockTimeout=10000; SELECT @r;")) if (Convert.ToInt32(await cmd.ExecuteScalarAsync()) < 0) throw new InvalidOperationException("Agenda occupata: riprovare il salvataggio.");
                    BeautySeduta precedente = null;
                    if (s.IdSeduta != 0)
                    {
                        await VerificaNonDocumentata(c,t,s.IdSeduta,false);
                        if (s.VersioneOriginale != await Versione(c, t, s.IdSeduta)) throw new InvalidOperationException("Seduta modificata da un altro utente. Chiudere e riaprire prima di salvare.");
                        // precedente is the stored state. It is used both to find deleted detail
                        // rows and to vet edited ones.
                        precedente = await Leggi(c, t, s.IdSeduta);
                    }
                    var clienti = await Clienti(c,t);
                    if (!clienti.Any(x => x.Id == s.IdCliente)) throw new InvalidOperationException("Cliente non presente nell'anagrafica.");
                    // fineGiornate rounds the end up to the next midnight unless it already is
                    // one. An end of 18:30 becomes the next day at 00:00, while an end of exactly
                    // 00:00 stays as is.
                    DateTime fine=s.DataOraFine.Value,fineGiornate=fine.TimeOfDay==TimeSpan.Zero?fine:fine.Date.AddDays(1);
                    var turni=await Turni(c,t,s.DataOraInizio.Date,fineGiornate); var sedute=await Sedute(c,t,s.DataOraInizio.Date,s.DataOraFine.Value);
                    // Applies only when the appointment being saved itself occupies time;
                    // appointments of other operators are ignored.
                    if(SedutaRules.Occupa(s.Stato)&&sedute.Any(x=>x.IdUtente==s.IdUtente&&x.IdSeduta!=s.IdSeduta&&SedutaRules.Occupa(x.Stato)&&x.Fine<=x.Inizio))throw new InvalidOperationException("Correggere prima le sedute dell'operatore senza durata/fine nella giornata.");
                    SedutaRules.VerificaDisponibilita(s,turni,sedute);
                    foreach (var r in s.Dettagli)
                    {
                        using (var cmd = Cmd(c, t, "SELECT a.Durata,i.Aliquota,i.N,cat.IdCategoriaArt,cat.NomeCatArt FROM dbo.Tab_Articoli a LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt=a.IdCategoria OUTER APPLY (SELECT COUNT(*) N,MIN(CONVERT(decimal(6,3),Aliquota)) Aliquota FROM dbo.Tab_Iva WHERE RTRIM(CodiceIva)=RTRIM(a.ArtIva)) i WHERE a.IdArticolo=@Id"))
                        {
                            // Every article must still exist. New rows (IdDettaglio 0) must also
                            // match the catalog: a positive article Durata means a treatment that
                            // needs positive minutes, otherwise a product with zero or empty
                            // minutes. The VAT rate must be unique and equal to the one on the
                            // row.
                            P(cmd, "@Id", SqlDbType.Int, r.IdArticolo); using (var reader = await cmd.ExecuteReaderAsync()) { if (!await reader.ReadAsync()) throw new InvalidOperationException("Articolo non più presente."); var trattamentoCatalogo=!reader.IsDBNull(0)&&reader.GetDecimal(0)>0; if(r.IdDettaglio==0&&trattamentoCatalogo!=(r.Durata.GetValueOrDefault()>0)) throw new InvalidOperationException("La riga non corrisponde al tipo dell'articolo: prodotti con minuti zero/vuoti, trattamenti con minuti positivi."); if (r.IdDettaglio==0&&(reader.IsDBNull(1)||reader.GetInt32(2)!=1||reader.GetDecimal(1)!=r.AliquotaIva)) throw new InvalidOperationException("IVA dell'articolo cambiata o non valida: ricaricare l'agenda prima di salvare."); }
                        }
                        // An existing row must already belong to this appointment with the same
                        // article, rate and treatment/product kind. Ids taken from another
                        // appointment or altered in these fields are refused.
                        if (r.IdDettaglio != 0 && (precedente == null || !precedente.Dettagli.Any(x => x.IdDettaglio == r.IdDettaglio && x.IdArticolo == r.IdArticolo && x.AliquotaIva == r.AliquotaIva && ((x.Durata.GetValueOrDefault() > 0) == (r.Durata.GetValueOrDefault() > 0))))) throw new InvalidOperationException("Dettaglio non valido.");
                    }
                    int id = s.IdSeduta;
                    // The UPDATE branch ends with SELECT @Id, so both branches return the id
                    // through ExecuteScalar.
                    string sql = id == 0
                        ? "INSERT dbo.Beauty_Sedute(IdCliente,IdUtente,DataOraInizio,DataOraFine,Stato,Note,Totale,TotaleIvato,IdUtenteInserimento) OUTPUT INSERTED.IdSeduta VALUES(@Cliente,@Utente,@Inizio,@Fine,@Stato,@Note,@Totale,@TotaleIvato,@Audit)"
                        : "UPDATE dbo.Beauty_Sedute SET IdCliente=@Cliente,IdUtente=@Utente,DataOraInizio=@Inizio,DataOraFine=@Fine,Stato=@Stato,Note=@Note,Totale=@Totale,TotaleIvato=@TotaleIvato,DataModifica=SYSDATETIME(),IdUtenteModifica=@Audit WHERE IdSeduta=@Id; SELECT @Id;";
                    using (var cmd = Cmd(c, t, sql))
                    {
                        // @Id is bound in both branches; the INSERT text simply does not reference
                        // it. The size -1 on @Note maps to nvarchar(max).
                        P(cmd, "@Id", SqlDbType.Int, id); P(cmd, "@Cliente", SqlDbType.Int, s.IdCliente); P(cmd, "@Utente", SqlDbType.Int, s.IdUtente); P(cmd, "@Inizio", SqlDbType.DateTime2, s.DataOraInizio); P(cmd, "@Fine", SqlDbType.DateTime2, s.DataOraFine); P(cmd, "@Stato", SqlDbType.NVarChar, s.Stato, 30); P(cmd, "@Note", SqlDbType.NVarChar, s.Note, -1); P(cmd, "@Totale", SqlDbType.Money, s.Totale); P(cmd, "@Audit", SqlDbType.Int, settings.IdUtenteAudit); P(cmd, "@TotaleIvato", SqlDbType.Money, s.TotaleIvato);
                        id = Convert.ToInt32(await cmd.ExecuteScalarAsync());
                    }
                    // Stored rows whose IdDettaglio no longer appears in s.Dettagli are deleted,
                    // matched by IdDettaglio only.
                    if (precedente != null)
                        foreach (var old in precedente.Dettagli.Where(x => !s.Dettagli.Any(y => y.IdDettaglio == x.IdDettaglio)))
                            using (var cmd = Cmd(c, t, "DELETE dbo.Beauty_SeduteDettagli WHERE IdSeduta=@Id AND IdDettaglio=@Riga"))
                            { P(cmd, "@Id", SqlDbType.Int, id); P(cmd, "@Riga", SqlDbType.Int, old.IdDettaglio); await cmd.ExecuteNonQueryAsync(); }
                    // Ordine is rewritten from list position, so the saved order is 0, 1, 2… in
                    // s.Dettagli order regardless of earlier values.
                    int ordine = 0;
                    foreach (var r in s.Dettagli)
                        using (var cmd = Cmd(c, t, r.IdDettaglio == 0
                            ? "INSERT dbo.Beauty_SeduteDettagli(IdSeduta,IdArticolo,Quantita,Prezzo,Durata,Note,Ordine,AliquotaIva,Sconto,Importo) VALUES(@Id,@Articolo,@Q,@Prezzo,@Durata,@Note,@Ordine,@Aliquota,@Sconto,@Importo)"
                            : "UPDATE dbo.Beauty_SeduteDettagli SET Quantita=@Q,Prezzo=@Prezzo,Durata=@Durata,Note=@Note,Ordine=@Ordine,AliquotaIva=@Aliquota,Sconto=@Sconto,Importo=@Importo WHERE IdSeduta=@Id AND IdDettaglio=@Riga"))
                        { P(cmd, "@Id", SqlDbType.Int, id); P(cmd, "@Riga", SqlDbType.Int, r.IdDettaglio); P(cmd, "@Articolo", SqlDbType.Int, r.IdArticolo); P(cmd,"@Sconto",SqlDbType.Decimal,r.Sconto); P(cmd,"@Importo",SqlDbType.Money,r.Importo); P(cmd,"@Q",SqlDbType.Decimal,r.Quantita); P(cmd,"@Prezzo",SqlDbType.Money,r.Prezzo); P(cmd, "@Durata", SqlDbType.Decimal, r.Durata); cmd.Parameters["@Durata"].Scale=0; P(cmd,"@Aliquota",SqlDbType.Decimal,r.AliquotaIva); cmd.Parameters["@Aliquota"].Precision=6; P(cmd, "@Note", SqlDbType.NVarChar, r.Note, 500); P(cmd, "@Ordine", SqlDbType.Int, ordine++); await cmd.ExecuteNonQueryAsync(); }
                    t.Commit();
                    return id;
                }
            }
        }
    
        /// <summary>
        /// A null utente loads every operator. SQL error 208 (invalid object name) means the weekly
        /// hours table is missing and becomes a message naming the setup script; other SQL errors
        /// are rethrown unchanged.
        /// </summary>
        private async Task<List<OrarioSettimanale>> Orari(SqlConnection c,SqlTransaction t,int? utente)
        {
            var result=new List<OrarioSettimanale>();
            try
            {
                using(var cmd=Cmd(c,t,"SELECT IdUtente,Giorno,OraInizio,OraFine FROM dbo.Beauty_OrariSettimanali WHERE @U IS NULL OR IdUtente=@U ORDER BY IdUtente,Giorno,OraInizio"))
                {
                    P(cmd,"@U",SqlDbType.Int,utente);
                    using(var r=await cmd.ExecuteReaderAsync()) while(await r.ReadAsync())
                        result.Add(new OrarioSettimanale{IdUtente=r.GetInt32(0),Giorno=r.GetByte(1),Inizio=r.GetTimeSpan(2),Fine=r.GetTimeSpan(3)});
                }
            }
            catch(SqlException ex)
            {
                if(ex.Number==208) throw new InvalidOperationException("Aggiornamento database necessario: eseguire lo script Sql/002_OrariSettimanali.sql incluso nel progetto.",ex);
                throw;
            }
            return result;
        }
        /// <summary>
        /// Builds the token for one operator's weekly hours. An operator with no rows yields an
        /// empty string, which still compares equal as long as no row was added meanwhile.
        /// </summary>
        private async Task<string> VersioneOrari(SqlConnection c,SqlTransaction t,int utente)
        { using(var cmd=Cmd(c,t,"SELECT CONVERT(nvarchar(max),(SELECT * FROM dbo.Beauty_OrariSettimanali WHERE IdUtente=@U ORDER BY IdOrario FOR XML RAW,TYPE))")){P(cmd,"@U",SqlDbType.Int,utente);return Convert.ToString(await cmd.ExecuteScalarAsync());} }
        /// <summary>
        /// Uses the same resource, mode and timeout as the inline lock calls in the save methods,
        /// so hour and exception edits queue behind appointment saves and vice versa.
        /// </summary>
        private async Task LockAgenda(SqlConnection c,SqlTransaction t)
        { using(var cmd=Cmd(c,t,"DECLARE @r int; EXEC @r=sys.sp_getapplock @Resource=N'BeautySalon.Save',@LockMode='Exclusive',@LockOwner='Transaction',@LockTimeout=10000; SELECT @r;")) if(Convert.ToInt32(await cmd.ExecuteScalarAsync())<0) throw new InvalidOperationException("Agenda occupata: riprovare."); }
        /// <summary>
        /// Hours and token are read in one transaction, so the token matches exactly the rows
        /// returned.
        /// </summary>
        public async Task<SettimanaOperatore> OrariAsync(int utente)
        {
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable))
            {var result=new SettimanaOperatore{Fasce=await Orari(c,t,utente),Versione=await VersioneOrari(c,t,utente)};t.Commit();return result;}}
        }
        /// <summary>
        /// Replaces all weekly rows of one operator by deleting and then inserting. It then checks
        /// that every busy appointment from today on still fits; any exception leaves the
        /// transaction uncommitted, so the replacement is rolled back.
        /// </summary>
        public async Task SalvaOrariAsync(int utente,List<OrarioSettimanale> fasce,string versione)
        {
            // Every slot must carry the same operator id as the argument. An empty list passes
            // this check.
            if(utente<=0||fasce.Any(x=>x.IdUtente!=utente))throw new InvalidOperationException("Operatore non valido.");
            OrariRules.Valida(fasce);
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable))
            {
                await LockAgenda(c,t);
                if(versione!=await VersioneOrari(c,t,utente))throw new InvalidOperationException("Orario modificato da un altro utente: ricaricare prima di salvare.");
                using(var cmd=Cmd(c,t,"DELETE dbo.Beauty_OrariSettimanali WHERE IdUtente=@U"))
                {P(cmd,"@U",SqlDbType.Int,utente);await cmd.ExecuteNonQueryAsync();}
                foreach(var f in fasce)
                using(var cmd=Cmd(c,t,"INSERT dbo.Beauty_OrariSettimanali(IdUtente,Giorno,OraInizio,OraFine) VALUES(@U,@G,@I,@F)")){P(cmd,"@U",SqlDbType.Int,utente);P(cmd,"@G",SqlDbType.TinyInt,f.Giorno);P(cmd,"@I",SqlDbType.Time,f.Inizio);P(cmd,"@F",SqlDbType.Time,f.Fine);await cmd.ExecuteNonQueryAsync();}
                // The check runs after the new rows are in place, so it evaluates bookings from
                // today to the last representable day against the new schedule.
                await VerificaPrenotazioni(c,t,utente,DateTime.Today,DateTime.MaxValue.Date);
                t.Commit();
            }}
        }
        /// <summary>
        /// Loads the overlapping exceptions of all operators, then filters to one operator in
        /// memory, ordered by start.
        /// </summary>
        public async Task<List<TurnoUtente>> EccezioniAsync(int utente,DateTime da,DateTime a)
        { using(var c=Connection()){await c.OpenAsync();return (await Eccezioni(c,null,da,a)).Where(x=>x.IdUtente==utente).OrderBy(x=>x.Inizio).ToList();} }
        public async Task AggiungiEccezioneAsync(TurnoUtente r)
        {
            // The interval must be non-empty and Note at most 500 characters, matching the
            // nvarchar(500) parameter.
            if(r.IdUtente<=0||r.Fine<=r.Inizio||(r.Note!=null&&r.Note.Length>500))throw new InvalidOperationException("Indicare un intervallo valido e note entro 500 caratteri.");
            // Allowed types are this fixed list, and the comparison is case-sensitive, so 'ferie'
            // is refused.
            if(!new[]{"Turno","Pausa","Ferie","Permesso","Malattia","Indisponibile"}.Contains(r.Tipo))throw new InvalidOperationException("Tipo non valido.");
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable))
            {
                await LockAgenda(c,t);
                using(var cmd=Cmd(c,t,"INSERT dbo.TurniUtenti(IdUtente,DataOraInizio,DataOraFine,Tipo,Note) VALUES(@U,@I,@F,@T,@N)")){P(cmd,"@U",SqlDbType.Int,r.IdUtente);P(cmd,"@I",SqlDbType.DateTime2,r.Inizio);P(cmd,"@F",SqlDbType.DateTime2,r.Fine);P(cmd,"@T",SqlDbType.NVarChar,r.Tipo,30);P(cmd,"@N",SqlDbType.NVarChar,r.Note,500);await cmd.ExecuteNonQueryAsync();}
                // When r.Lavorativo is false, the new period can take availability away, so
                // bookings inside its interval are rechecked before commit.
                if(!r.Lavorativo) await VerificaPrenotazioni(c,t,r.IdUtente,r.Inizio,r.Fine);
                t.Commit();
            }}
        }
        /// <summary>
        /// The DELETE matches every field as it was read, with NULL-aware comparisons for Tipo and
        /// Note. An exception changed or removed meanwhile deletes nothing and is reported.
        /// </summary>
        public async Task EliminaEccezioneAsync(TurnoUtente r)
        {
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable))
            {
                await LockAgenda(c,t);
                using(var cmd=Cmd(c,t,"DELETE dbo.TurniUtenti WHERE IdTurno=@Id AND IdUtente=@U AND DataOraInizio=@I AND DataOraFine=@F AND (Tipo=@T OR Tipo IS NULL AND @T IS NULL) AND (Note=@N OR Note IS NULL AND @N IS NULL)"))
                {P(cmd,"@Id",SqlDbType.Int,r.IdTurno);P(cmd,"@U",SqlDbType.Int,r.IdUtente);P(cmd,"@I",SqlDbType.DateTime2,r.Inizio);P(cmd,"@F",SqlDbType.DateTime2,r.Fine);P(cmd,"@T",SqlDbType.NVarChar,r.Tipo,30);P(cmd,"@N",SqlDbType.NVarChar,r.Note,500);if(await cmd.ExecuteNonQueryAsync()!=1)throw new InvalidOperationException("Eccezione modificata o rimossa: ricaricare l'elenco.");}
                // Removing a working period can leave bookings uncovered, so the bookings in its
                // interval are rechecked.
                if(r.Lavorativo) await VerificaPrenotazioni(c,t,r.IdUtente,r.Inizio,r.Fine);
                t.Commit();
            }}
        }
        /// <summary>
        /// Past time is ignored: the window is clipped to start today and skipped entirely when it
        /// ends today or earlier. Each busy appointment of the operator is checked alone against
        /// shifts loaded for its own interval.
        /// </summary>
        private async Task VerificaPrenotazioni(SqlConnection c,SqlTransaction t,int utente,DateTime da,DateTime a)
        {
            if(a<=DateTime.Today)return;
            if(da<DateTime.Today)da=DateTime.Today;
            var sedute=(await Sedute(c,t,da,a)).Where(x=>x.IdUtente==utente&&SedutaRules.Occupa(x.Stato));
            foreach(var s in sedute)
            {
                if(s.Fine<=s.Inizio)throw new InvalidOperationException("Prima correggere la durata della seduta #"+s.IdSeduta+".");
                // The empty list of other appointments means only working hours are tested here,
                // not overlaps. The rule failure is wrapped with the appointment number and start
                // time.
                try{var turni=await Turni(c,t,s.Inizio,s.Fine);SedutaRules.VerificaDisponibilita(new BeautySeduta{IdSeduta=s.IdSeduta,IdUtente=utente,DataOraInizio=s.Inizio,DataOraFine=s.Fine,Stato=s.Stato},turni,new AgendaSeduta[0]);}
                catch(InvalidOperationException ex){throw new InvalidOperationException("Modifica non salvata: la seduta #"+s.IdSeduta+" del "+s.Inizio.ToString("dd/MM/yyyy HH:mm")+" rimarrebbe senza disponibilità. Spostarla o annullarla prima. "+ex.Message);}
            }
        }

        /// <summary>
        /// Id 0 with richiediSchema true only tests that IdDocumento exists; the second query then
        /// finds no appointment 0 and passes.
        /// </summary>
        public async Task VerificaSchemaCassaAsync()
        {
            using(var c=Connection()){await c.OpenAsync();await VerificaNonDocumentata(c,null,0,true);}
        }
        /// <summary>
        /// Without the IdDocumento column and with richiediSchema false, the method returns
        /// silently, so agenda edits still work before the till script is run. Once the column
        /// exists, an appointment linked to a document is frozen.
        /// </summary>
        private async Task VerificaNonDocumentata(SqlConnection c,SqlTransaction t,int id,bool richiediSchema=false)
        {
            using(var cmd=Cmd(c,t,"SELECT COL_LENGTH('dbo.Beauty_Sedute','IdDocumento')"))
            {
                object esiste=await cmd.ExecuteScalarAsync();
                if(esiste==DBNull.Value){if(richiediSchema)throw new InvalidOperationException("Eseguire prima Sql/004_Cassa.sql.");return;}
            }
            using(var cmd=Cmd(c,t,"SELECT IdDocumento FROM dbo.Beauty_Sedute WHERE IdSeduta=@Id"))
            {
                P(cmd,"@Id",SqlDbType.Int,id);
                object doc=await cmd.ExecuteScalarAsync();
                // ExecuteScalar returns null when the appointment does not exist, which passes
                // here. The callers then catch that case through the token compare, the reload in
                // SpostaAsync or Leggi.
                if(doc!=null&&doc!=DBNull.Value)throw new InvalidOperationException("Seduta già collegata al documento #"+doc+". Non può essere incassata, modificata o eliminata nuovamente.");
            }
        }
        /// <summary>
        /// Builds the till bill from the stored appointment. It rejects documented, cancelled or
        /// no-show appointments, recomputes totals, and for each detail reads the article code, VAT
        /// code, supplier cost, rate and Plu; the catalog rate must still equal the stored one.
        /// </summary>
        private async Task<ContoSeduta> CaricaConto(SqlConnection c,SqlTransaction t,int id)
        {
            await VerificaNonDocumentata(c,t,id,true);
            // The token is taken in the same transaction as the data, so RegistraCassaAsync can
            // compare it with the one shown to the user.
            var seduta=await Leggi(c,t,id);seduta.VersioneOriginale=await Versione(c,t,id);
            if(seduta.Stato=="Annullato"||seduta.Stato=="No show")throw new InvalidOperationException("La seduta annullata o non effettuata non può essere incassata.");
            SedutaRules.Calcola(seduta);
            var conto=new ContoSeduta{Seduta=seduta,Righe=new List<RigaContoParziale>()};
            foreach(var r in seduta.Dettagli)
            using(var cmd=Cmd(c,t,@"SELECT a.Cod,a.ArtIva,ISNULL(a.PrezzoForn,0),i.Aliquota,i.Plu
     FROM dbo.Tab_Articoli a JOIN dbo.Tab_Iva i ON RTRIM(i.CodiceIva)=RTRIM(a.ArtIva) WHERE a.IdArticolo=@Id"))
            {
                P(cmd,"@Id",SqlDbType.Int,r.IdArticolo);
                using(var x=await cmd.ExecuteReaderAsync())
                {
                    if(!await x.ReadAsync())throw new InvalidOperationException("Articolo o IVA mancante: "+r.Descrizione);
                    string codice=Convert.ToString(x[0]),iva=Convert.ToString(x[1]).Trim();decimal costo=Convert.ToDecimal(x[2]);
                    if(Convert.ToDecimal(x[3])!=r.AliquotaIva)throw new InvalidOperationException("IVA dell'articolo cambiata: verificare "+r.Descrizione+" prima di emettere il documento.");
                    // Plu is keyed by VAT code, so rows sharing a code write the same entry; a
                    // NULL Plu adds nothing.
                    if(!x.IsDBNull(4))conto.Plu[iva]=Convert.ToInt32(x[4]);
                    decimal lordo=r.Importo;
                    // ImportoIva is the gross line total minus the net discounted price ×
                    // quantity, rounded to 4 places, and 0 for a 0% rate. For example, a gross
                    // 61.00 with a net result of 50.00 gives 11.00.
                    conto.Righe.Add(new RigaContoParziale{IdArticolo=r.IdArticolo,Descrizione=r.Descrizione,Codice=codice,Iva=iva,Costo=costo,Quantita=r.Quantita,QuantitaDaDocumentare=r.Quantita,Sconto=r.Sconto,AliquotaIva=r.AliquotaIva,PrezzoOriginale=r.Prezzo,PrezzoOriginaleIvato=r.PrezzoIvato,PrezzoUnitario=PrezziRules.Scontato(r.Prezzo,r.Sconto),PrezzoUnitarioIvato=lordo/r.Quantita,Totale=lordo,ImportoIva=r.AliquotaIva==0?0:lordo-decimal.Round(PrezziRules.Scontato(r.Prezzo*r.Quantita,r.Sconto),4),Selezionata=true});
                    // A second row means the VAT code appears more than once in Tab_Iva, so the
                    // rate would be ambiguous.
                    if(await x.ReadAsync())throw new InvalidOperationException("IVA ambigua per "+r.Descrizione);
                }
            }
            return conto;
        }
        public async Task<ContoSeduta> ContoSedutaAsync(int id)
        {
            using(var c=Connection()){await c.OpenAsync();using(var t=c.BeginTransaction(IsolationLevel.Serializable)){ContoSeduta conto=await CaricaConto(c,t,id);t.Commit();return conto;}}
        }
        /// <summary>
        /// atteso is the bill that was shown; it is rebuilt under the lock and compared before
        /// anything is written. tipo is written to both TipoDoc and NDocumento, and together with
        /// uscita it decides the InsertDaPalm flag.
        /// </summary>
        public async Task<DocumentoRegistrato> RegistraCassaAsync(ContoSeduta atteso,char tipo,int? pagamento,string note,decimal scontoLordo,bool uscita)
        {
            // Validation uses the expected bill's total before any database access.
            CassaRules.Valida(tipo,pagamento,scontoLordo,atteso.Righe.Sum(r=>r.Totale));
            using(var c=Connection()){await c.OpenAsync();
                using(var t=c.BeginTransaction(IsolationLevel.Serializable))
                {
                    using(var cmd=Cmd(c,t,"DECLARE @r int; EXEC @r=sys.sp_getapplock @Resource=N'BeautySalon.Save',@LockMode='Exclusive',@LockOwner='Transaction',@LockTimeout=10000; SELECT @r;")) if(Convert.ToInt32(await cmd.ExecuteScalarAsync())<0) throw new InvalidOperationException("Agenda occupata: riprovare.");
                    var conto=await CaricaConto(c,t,atteso.Seduta.IdSeduta);
                    // The token compare catches any change to the appointment or its rows since
                    // the bill was opened.
                    if(conto.Seduta.VersioneOriginale!=atteso.Seduta.VersioneOriginale)throw new InvalidOperationException("Seduta modificata da un altro utente. Riaprire la cassa.");
                    // Rows are compared by position on VAT code and description, and the Plu maps
                    // must hold the same keys and values.
                    if(conto.Righe.Count!=atteso.Righe.Count||conto.Righe.Where((r,i)=>r.Iva!=atteso.Righe[i].Iva||r.Descrizione!=atteso.Righe[i].Descrizione).Any()||conto.Plu.Count!=atteso.Plu.Count||conto.Plu.Any(p=>!atteso.Plu.ContainsKey(p.Key)||atteso.Plu[p.Key]!=p.Value))throw new InvalidOperationException("Anagrafica articoli/IVA modificata: riaprire la cassa.");
                    List<RigaContoParziale> righe=conto.Righe;BeautySeduta seduta=conto.Seduta;
                    if(scontoLordo>0)
                    {
                        // The discount must be smaller than the total of at least one VAT group.
                        // With groups of 30 and 20, a discount of 25 passes and a discount of 30
                        // fails.
                        if(!righe.GroupBy(r=>r.Iva).Any(g=>g.Sum(r=>r.Totale)>scontoLordo))throw new InvalidOperationException("Nessuna aliquota del conto ha un totale sufficiente per lo sconto.");
                        using(var cmd=Cmd(c,t,"SELECT OBJECT_ID('dbo.ApplicaScontoDocumentoAliquotaMassima','P')"))
                            if(await cmd.ExecuteScalarAsync()==DBNull.Value)throw new InvalidOperationException("Manca la procedura sconti del gestionale ristorante: ApplicaScontoDocumentoAliquotaMassima.");
                    }
                    // Numbering restarts each calendar year: the next number is the highest for
                    // this year and type plus one, or 1 when none exist.
                    int anno=DateTime.Now.Year,numero;
                    // UPDLOCK and HOLDLOCK keep the scanned range locked until commit, so a
                    // concurrent registration for the same year and type waits instead of reading
                    // the same maximum.
                    using(var cmd=new SqlCommand("SELECT ISNULL(MAX(Nfattura),0)+1 FROM dbo.Tab_testa WITH (UPDLOCK,HOLDLOCK) WHERE Anno=@Anno AND TipoDoc=@Tipo AND NDocumento=@Tipo",c,t))
                    {cmd.Parameters.AddWithValue("@Anno",anno);cmd.Parameters.AddWithValue("@Tipo",tipo.ToString());numero=Convert.ToInt32(cmd.ExecuteScalar());}
                    // iva is taken as the gross total minus the net total rather than summed per
                    // row, so the header adds up exactly. A total of 61.00 with imponibile 50.00
                    // gives TotIVA 11.00.
                    decimal imponibile=righe.Sum(r=>r.ImponibileDaDocumentare),totale=righe.Sum(r=>r.Totale),iva=totale-imponibile;
                    int idDocumento;
                    // Selecting from a one-row source with a LEFT JOIN copies the customer's
                    // address into the header. The header is still inserted, with NULL address
                    // columns, when the customer row is gone.
                    using(var cmd=new SqlCommand(
@"INSERT INTO dbo.Tab_testa (Nfattura,IdTab_Cliente,IdTab_TipoPagamento,DataFattura,Data_Modifica,Note,TipoDoc,NDocumento,Causale,idUtente,Agente,ImpRata,Anno,TotImponibile,TotIVA,FIndirizzo,FCap,FLocalita,FProvincia,InsertDaPalm,Stampato)
SELECT @N,@Cli,@Pag,GETDATE(),GETDATE(),@Note,@Tipo,@Tipo,@Causale,@Utente,@Agente,@Tot,@Anno,@Imp,@Iva,cliente.Indirizzo,cliente.Cap,cliente.Localita,cliente.Provincia,@InsertDaPalm,0
FROM (SELECT 1 AS Riga) AS origine
LEFT JOIN dbo.Tab_Clienti AS cliente ON cliente.IdCliente=@Cli;
SELECT CAST(SCOPE_IDENTITY() AS int);",c,t))
                    {
                        // @Agente receives the audit user, or NULL when none is configured.
                        // InsertDaPalm is true only for a non-outgoing 'R' document when
                        // Payment.ImpostazioniProgramma.InviaDocumentoCommercialeAde is set.
                        cmd.Parameters.AddWithValue("@N",numero);cmd.Parameters.AddWithValue("@Cli",seduta.IdCliente);cmd.Parameters.AddWithValue("@Pag",pagamento.HasValue?(object)pagamento.Value:DBNull.Value);cmd.Parameters.AddWithValue("@Note",string.IsNullOrWhiteSpace(note)?(object)DBNull.Value:note);cmd.Parameters.AddWithValue("@Tipo",tipo.ToString());cmd.Parameters.AddWithValue("@Causale","R");cmd.Parameters.AddWithValue("@Utente",seduta.IdUtente);cmd.Parameters.AddWithValue("@Agente",settings.IdUtenteAudit.HasValue?(object)settings.IdUtenteAudit.Value:DBNull.Value);cmd.Parameters.AddWithValue("@Tot",totale);cmd.Parameters.AddWithValue("@Anno",anno);cmd.Parameters.AddWithValue("@Imp",imponibile);cmd.Parameters.AddWithValue("@Iva",iva);cmd.Parameters.AddWithValue("@InsertDaPalm",!uscita&&tipo=='R'&&Payment.ImpostazioniProgramma.InviaDocumentoCommercialeAde);
                        idDocumento=Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    foreach(var r in righe)
                    {
                        // Rows with quantity 0 are written with quantity and VAT amount 0. The net
                        // amount is the row's ImponibileDaDocumentare, and the VAT amount is the
                        // line gross minus that net.
                        decimal q=r.Quantita==0?0:r.QuantitaDaDocumentare,imponibileRiga=r.ImponibileDaDocumentare,lordoRiga=r.Totale,impIva=r.Quantita==0?0:lordoRiga-imponibileRiga,lordo=q==0?0:decimal.Round(lordoRiga/q,4);
                        // The statistical amount applies only to combo components and is prorated
                        // by documented over original quantity. For example, 12.00 with 1 of 2
                        // documented gives 6.00.
                        decimal importoStatistico=r.ComponenteCombo&&r.Quantita>0?decimal.Round(r.ImportoStatistico*q/r.Quantita,2):0;
                        using(var cmd=new SqlCommand("INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura,CodArt,CodArticolo,Descrizione,Quantita,Unitario,Acquisto,Iva,Importo,Sconto,Sconto1,Sconto2,UnitarioIva,ImportoIva,UnitarioIvato,ComponenteCombo,ImportoStatistico) VALUES (@Doc,@Cod,@Art,@Desc,@Q,@Unit,@Costo,@Iva,@Tot,@Sconto,0,0,@Lordo,@ImpIva,@Lordo,@ComponenteCombo,@ImportoStatistico); SELECT CAST(SCOPE_IDENTITY() AS int);",c,t))
                        {
                            cmd.Parameters.AddWithValue("@Doc",idDocumento);cmd.Parameters.AddWithValue("@Cod",r.Codice);cmd.Parameters.AddWithValue("@Art",r.IdArticolo);cmd.Parameters.AddWithValue("@Desc",r.Descrizione);
                            // The size argument 0 leaves sizes unset; Decimal parameters keep P's
                            // precision 18 and scale 3.
                            P(cmd,"@Q",SqlDbType.Decimal,q,0);P(cmd,"@Unit",SqlDbType.Money,r.PrezzoOriginale,0);P(cmd,"@Sconto",SqlDbType.Decimal,r.Sconto,0);P(cmd,"@Costo",SqlDbType.Money,r.Costo,0);cmd.Parameters.AddWithValue("@Iva",r.Iva);P(cmd,"@Tot",SqlDbType.Money,imponibileRiga,0);P(cmd,"@Lordo",SqlDbType.Money,r.PrezzoOriginaleIvato,0);P(cmd,"@ImpIva",SqlDbType.Money,impIva,0);cmd.Parameters.AddWithValue("@ComponenteCombo",r.ComponenteCombo);P(cmd,"@ImportoStatistico",SqlDbType.Money,importoStatistico,0);
                            int idRiga=Convert.ToInt32(cmd.ExecuteScalar());
                            // Each stored line is read back and compared with the expected values.
                            // Any rounding by column types or triggers on Tab_Dettagli aborts the
                            // registration instead of saving different amounts.
                            using(var verifica=Cmd(c,t,"SELECT Unitario,UnitarioIva,Sconto,Importo,ImportoIva FROM dbo.Tab_Dettagli WHERE IdDettaglioFattura=@Id"))
                            {
                                P(verifica,"@Id",SqlDbType.Int,idRiga);
                                using(var lettura=verifica.ExecuteReader())
                                {
                                    if(!lettura.Read())throw new InvalidOperationException("Riga documento non trovata dopo il salvataggio. Registrazione annullata.");
                                    decimal[] attesi={r.PrezzoOriginale,r.PrezzoOriginaleIvato,r.Sconto,imponibileRiga,impIva};
                                    string[] campi={"Unitario","UnitarioIva","Sconto","Importo","ImportoIva"};
                                    for(int indice=0;indice<attesi.Length;indice++)
                                    {
                                        // Expected values are rounded away from zero to 3 decimals
                                        // for Sconto (index 2) and to 4 for the money columns. For
                                        // example, 12.34565 becomes 12.3457.
                                        decimal attesoCampo=decimal.Round(attesi[indice],indice==2?3:4,MidpointRounding.AwayFromZero);
                                        if(lettura.IsDBNull(indice)||Convert.ToDecimal(lettura[indice])!=attesoCampo)throw new InvalidOperationException("Registrazione annullata: SQL ha memorizzato "+campi[indice]+"="+(lettura.IsDBNull(indice)?"NULL":Convert.ToString(lettura[indice]))+" invece di "+attesoCampo+" per "+r.Descrizione+". Verificare tipo/decimali della colonna e trigger di Tab_Dettagli.");
                                    }
                                }
                            }
                        }
                    }
                    // The stored procedure applies the document-level discount only after all
                    // lines exist. Its result is checked by the total comparison that follows.
                    if(scontoLordo>0)
                    {
                        using(var cmd=new SqlCommand("EXEC dbo.ApplicaScontoDocumentoAliquotaMassima @IdFattura, @ScontoLordo, @Descrizione",c,t))
                        {cmd.Parameters.AddWithValue("@IdFattura",idDocumento);cmd.Parameters.AddWithValue("@ScontoLordo",scontoLordo);cmd.Parameters.AddWithValue("@Descrizione","Sconto conto");cmd.ExecuteNonQuery();}
                    }
                    // The sum of net plus VAT over all stored lines of the document must equal the
                    // total minus the discount within 0.0005. For example, 61.00 with a 5.00
                    // discount must sum to 56.00.
                    using(var verifica=Cmd(c,t,"SELECT SUM(CONVERT(decimal(19,4),Importo)+CONVERT(decimal(19,4),ImportoIva)) FROM dbo.Tab_Dettagli WHERE IdTab_Fattura=@Id"))
                    {
                        P(verifica,"@Id",SqlDbType.Int,idDocumento);
                        decimal somma=Convert.ToDecimal(verifica.ExecuteScalar());
                        if(Math.Abs(somma-(totale-scontoLordo))>0.0005m)throw new InvalidOperationException("Registrazione annullata: totale righe SQL "+somma+" diverso dal totale documento "+(totale-scontoLordo)+".");
                    }
                    // The header's ImpRata must equal the same expected total within 0.0005,
                    // otherwise the whole registration is rolled back.
                    using(var cmd=Cmd(c,t,"SELECT ImpRata FROM dbo.Tab_testa WHERE IdFattura=@Id"))
                    {P(cmd,"@Id",SqlDbType.Int,idDocumento);decimal registrato=Convert.ToDecimal(await cmd.ExecuteScalarAsync());if(Math.Abs(registrato-(righe.Sum(r=>r.Totale)-scontoLordo))>0.0005m)throw new InvalidOperationException("Totale documento non coerente con il conto. Registrazione annullata.");}
                    // IdDocumento IS NULL in the WHERE clause makes a second registration of the
                    // same appointment update no row and fail. The update also sets Stato to
                    // Completato.
                    using(var cmd=Cmd(c,t,"UPDATE dbo.Beauty_Sedute SET IdDocumento=@Doc,Stato='Completato',DataModifica=SYSDATETIME(),IdUtenteModifica=@Utente WHERE IdSeduta=@Id AND IdDocumento IS NULL")){P(cmd,"@Doc",SqlDbType.Int,idDocumento);P(cmd,"@Id",SqlDbType.Int,seduta.IdSeduta);P(cmd,"@Utente",SqlDbType.Int,settings.IdUtenteAudit);int righeAgenda=await cmd.ExecuteNonQueryAsync();if(righeAgenda!=1)throw new InvalidOperationException("Seduta già incassata.");}
                    t.Commit();
                    return new DocumentoRegistrato{Id=idDocumento,Numero=numero};
                }
            }
        }
        /// <summary>
        /// Takes no lock and checks no version. An unknown id updates no row and raises no error.
        /// </summary>
        public async Task SegnaStampatoAsync(int id)
        { using(var c=Connection()){await c.OpenAsync();using(var cmd=Cmd(c,null,"UPDATE dbo.Tab_testa SET Stampato=1,Data_Modifica=GETDATE() WHERE IdFattura=@Id")){P(cmd,"@Id",SqlDbType.Int,id);await cmd.ExecuteNonQueryAsync();}} }
        /// <summary>
        /// NULL columns become empty strings through Convert.ToString; a missing customer throws.
        /// </summary>
        public async Task<ClienteScheda> ClienteCassaAsync(int id)
        {
            using(var c=Connection()){await c.OpenAsync();using(var cmd=Cmd(c,null,"SELECT Ragione,Indirizzo,Cap,Localita,Provincia,PIva,CodFiscale,Tel,Cell,Mail FROM dbo.Tab_Clienti WHERE IdCliente=@Id")){P(cmd,"@Id",SqlDbType.Int,id);using(var x=await cmd.ExecuteReaderAsync()){if(!await x.ReadAsync())throw new InvalidOperationException("Cliente non più disponibile.");return new ClienteScheda{IdCliente=id,Ragione=Convert.ToString(x[0]),Indirizzo=Convert.ToString(x[1]),Cap=Convert.ToString(x[2]),Localita=Convert.ToString(x[3]),Provincia=Convert.ToString(x[4]),PartitaIva=Convert.ToString(x[5]),CodiceFiscale=Convert.ToString(x[6]),Telefono=Convert.ToString(x[7]),Cellulare=Convert.ToString(x[8]),Mail=Convert.ToString(x[9])};}}}
        }
        /// <summary>
        /// Reads the first company row with TOP (1). When no row exists, an empty DatiAzienda is
        /// returned rather than an error, and NULL columns become empty strings.
        /// </summary>
        public DatiAzienda LeggiDatiAzienda()
        {
            using(var c=new SqlConnection(settings.ConnectionString))
            using(var cmd=new SqlCommand("SELECT TOP (1) Ragione, Indirizzo, Localita, Cap, PR, Cell, Tel, PIva FROM dbo.Azienda",c))
            { c.Open(); using(var r=cmd.ExecuteReader()){ if(!r.Read())return new DatiAzienda(); return new DatiAzienda{Ragione=r.IsDBNull(0)?string.Empty:r.GetString(0),Indirizzo=r.IsDBNull(1)?string.Empty:r.GetString(1),Localita=r.IsDBNull(2)?string.Empty:r.GetString(2),Cap=r.IsDBNull(3)?string.Empty:r.GetString(3),Provincia=r.IsDBNull(4)?string.Empty:r.GetString(4),Cellulare=r.IsDBNull(5)?string.Empty:r.GetString(5),Telefono=r.IsDBNull(6)?string.Empty:r.GetString(6),PartitaIva=r.IsDBNull(7)?string.Empty:r.GetString(7)}; } }
        }
        /// <summary>
        /// Holds the values read by ConfigEmailAsync and passed to SpedisciAsync. Mail and Host are
        /// trimmed while Password is kept exactly as stored.
        /// </summary>
        private sealed class ConfigEmail { public string Mail; public string Host; public string Password; public string Ragione; public int Porta; public bool Ssl; }
    }
}
