/*
 * Reads and writes the restaurant's order data in SQL Server: messages on orders, pre-bill
 * headings and flags, one on/off setting, and the fiscal documents made from order lines. Every
 * method opens its own SqlConnection from Database.ConnectionString, runs one command or batch,
 * and disposes it, so no state is held between calls. Messages go both ways: text on the order
 * row, and rows in Tab_MessaggiComanda whose DaWpf, LettoWeb and LettoWpf flags tell each side
 * what it sent and what it has read. ConvertiRigheInDocumento does all of a conversion in one
 * serializable transaction: it numbers the document and writes its header, detail and link rows.
 * It then derives the order's Convertito and Evaso state from those link rows, which
 * LeggiDocumentiCollegati later follows back to the documents.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        /// <summary>
        /// Sets StampaInviata back to 0 on every order that has it set, is not evaded, and still
        /// has at least one Tab_DettRisto row with Completo 0 or NULL; the ISNULL calls treat NULL
        /// flags as 0. It takes no parameters and can touch many orders in one statement.
        /// </summary>
        public void AggiornaStatoStampaOrdini()
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"UPDATE o SET StampaInviata=0
                                 FROM dbo.Tab_Ordini o
                                 WHERE ISNULL(o.StampaInviata,0)=1 AND ISNULL(o.Evaso,0)=0
                                   AND EXISTS (SELECT 1 FROM dbo.Tab_DettRisto d WHERE d.IdRifOrd=o.IdOrdine AND ISNULL(d.Completo,0)=0)", conn))
            { conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Returns order-level messages that are non-blank after trimming, unread, and on orders
        /// neither evaded nor suspended, oldest Data_Update first. Tavolo is DELIVERY for delivery
        /// orders, otherwise the table description, or ASPORTO when the order has no matching
        /// table.
        /// </summary>
        public List<MessaggioWeb> LeggiMessaggiWeb()
        {
            var result = new List<MessaggioWeb>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT o.IdOrdine, CASE WHEN ISNULL(o.Delivery,0)=1 THEN 'DELIVERY' ELSE ISNULL(t.DescrTav,'ASPORTO') END, LTRIM(RTRIM(o.Messaggio))
                                 FROM dbo.Tab_Ordini o LEFT JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav
                                 WHERE NULLIF(LTRIM(RTRIM(ISNULL(o.Messaggio,''))), '') IS NOT NULL AND ISNULL(o.MessaggioLetto,0)=0 AND ISNULL(o.Evaso,0)=0 AND ISNULL(o.Sospeso,0)=0
                                 ORDER BY o.Data_Update, o.IdOrdine", conn))
            {
                // Because the WHERE clause drops NULL and blank messages, GetString(2) below never
                // meets a NULL; column 1 is never NULL because of the CASE/ISNULL.
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) result.Add(new MessaggioWeb { IdOrdine = reader.GetInt32(0), Tavolo = reader.GetString(1), Testo = reader.GetString(2) });
            }
            return result;
        }

        /// <summary>
        /// Sets MessaggioLetto so the order stops appearing in LeggiMessaggiWeb; an unknown id
        /// simply updates no rows.
        /// </summary>
        public void ConfermaMessaggioWeb(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET MessaggioLetto=1 WHERE IdOrdine=@IdOrdine", conn))
            { cmd.Parameters.AddWithValue("@IdOrdine", idOrdine); conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Writes an outgoing message with DaWpf=1, LettoWeb=0 and LettoWpf=1, so it is already
        /// read on this side and LeggiMessaggiReparti, which only reads DaWpf=0 rows, never returns
        /// it.
        /// </summary>
        public void InviaMessaggioAlWeb(int idOrdine, string testo, int? idDestinatario)
        {
            // Non-positive order ids and blank text are ignored without error.
            if (idOrdine <= 0 || string.IsNullOrWhiteSpace(testo)) return;
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"INSERT INTO dbo.Tab_MessaggiComanda (IdOrdine,IdUtenteDestinatario,DaWpf,Testo,DataMessaggio,LettoWeb,LettoWpf)
                                 VALUES (@IdOrdine,@Destinatario,1,@Testo,GETDATE(),0,1)", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                // A missing recipient is stored as NULL rather than 0.
                cmd.Parameters.AddWithValue("@Destinatario", idDestinatario.HasValue ? (object)idDestinatario.Value : DBNull.Value);
                // The text is trimmed and then cut to 500 characters; a 520-character message
                // keeps its first 500.
                cmd.Parameters.AddWithValue("@Testo", testo.Trim().Length > 500 ? testo.Trim().Substring(0, 500) : testo.Trim());
                conn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads incoming messages (DaWpf=0) not yet read here (LettoWpf 0 or NULL) on orders not
        /// evaded, oldest first. The inner join drops messages whose order row is missing; unlike
        /// LeggiMessaggiWeb, IdMessaggio is filled so each message can be acknowledged on its own.
        /// </summary>
        public List<MessaggioWeb> LeggiMessaggiReparti()
        {
            var result = new List<MessaggioWeb>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT m.IdMessaggio,m.IdOrdine,
                                 CASE WHEN ISNULL(o.Delivery,0)=1 THEN 'DELIVERY' ELSE ISNULL(t.DescrTav,'ASPORTO') END,
                                 LTRIM(RTRIM(m.Testo))
                                 FROM dbo.Tab_MessaggiComanda m
                                 INNER JOIN dbo.Tab_Ordini o ON o.IdOrdine=m.IdOrdine
                                 LEFT JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav
                                 WHERE m.DaWpf=0 AND ISNULL(m.LettoWpf,0)=0 AND ISNULL(o.Evaso,0)=0
                                 ORDER BY m.DataMessaggio,m.IdMessaggio", conn))
            {
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) result.Add(new MessaggioWeb { IdMessaggio=reader.GetInt32(0), IdOrdine=reader.GetInt32(1), Tavolo=reader.GetString(2), Testo=reader.GetString(3) });
            }
            return result;
        }

        /// <summary>
        /// Acknowledges one message by its id, taking it out of LeggiMessaggiReparti's results.
        /// </summary>
        public void ConfermaMessaggioReparto(int idMessaggio)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("UPDATE dbo.Tab_MessaggiComanda SET LettoWpf=1 WHERE IdMessaggio=@IdMessaggio", conn))
            { cmd.Parameters.AddWithValue("@IdMessaggio", idMessaggio); conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Reading has side effects: the batch creates Tab_ImpostazioniRistorante if it is missing
        /// and inserts the key with 1 if absent, then selects it. A NULL or missing result is also
        /// read as true, so the setting counts as on until it is saved as false.
        /// </summary>
        public bool LeggiInvioMessaggiSchermoRepartiAlWeb()
        {
            using (var conn=new SqlConnection(Database.ConnectionString))
            using (var cmd=new SqlCommand(@"IF OBJECT_ID('dbo.Tab_ImpostazioniRistorante','U') IS NULL
                                 BEGIN CREATE TABLE dbo.Tab_ImpostazioniRistorante (Chiave nvarchar(100) NOT NULL PRIMARY KEY, ValoreBit bit NOT NULL); END
                                 IF NOT EXISTS (SELECT 1 FROM dbo.Tab_ImpostazioniRistorante WHERE Chiave='InviaMessaggiSchermoRepartiAlWeb')
                                     INSERT INTO dbo.Tab_ImpostazioniRistorante (Chiave,ValoreBit) VALUES ('InviaMessaggiSchermoRepartiAlWeb',1);
                                 SELECT ValoreBit FROM dbo.Tab_ImpostazioniRistorante WHERE Chiave='InviaMessaggiSchermoRepartiAlWeb';", conn))
            { conn.Open(); object value=cmd.ExecuteScalar(); return value==null || value==DBNull.Value || Convert.ToBoolean(value); }
        }

        /// <summary>
        /// Creates the settings table if needed, then updates the key when it exists or inserts it
        /// otherwise, so repeated saves never violate the primary key on Chiave.
        /// </summary>
        public void SalvaInvioMessaggiSchermoRepartiAlWeb(bool abilita)
        {
            using (var conn=new SqlConnection(Database.ConnectionString))
            using (var cmd=new SqlCommand(@"IF OBJECT_ID('dbo.Tab_ImpostazioniRistorante','U') IS NULL
                                 BEGIN CREATE TABLE dbo.Tab_ImpostazioniRistorante (Chiave nvarchar(100) NOT NULL PRIMARY KEY, ValoreBit bit NOT NULL); END
                                 IF EXISTS (SELECT 1 FROM dbo.Tab_ImpostazioniRistorante WHERE Chiave='InviaMessaggiSchermoRepartiAlWeb')
                                     UPDATE dbo.Tab_ImpostazioniRistorante SET ValoreBit=@Valore WHERE Chiave='InviaMessaggiSchermoRepartiAlWeb';
                                 ELSE INSERT INTO dbo.Tab_ImpostazioniRistorante (Chiave,ValoreBit) VALUES ('InviaMessaggiSchermoRepartiAlWeb',@Valore);", conn))
            { cmd.Parameters.AddWithValue("@Valore",abilita); conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Clears PrtRisto as well as flagging the pre-bill as requested and touching Data_Update;
        /// SegnaPrecontoRichiesto sets the same flag but leaves PrtRisto alone.
        /// </summary>
        public void ConfermaPrecontoStampato(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET PrtRisto=0, PrecontoRichiesto=1, Data_Update=GETDATE() WHERE IdOrdine=@IdOrdine", conn))
            { cmd.Parameters.AddWithValue("@IdOrdine", idOrdine); conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Sets only PrecontoRichiesto and Data_Update.
        /// </summary>
        public void SegnaPrecontoRichiesto(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET PrecontoRichiesto=1, Data_Update=GETDATE() WHERE IdOrdine=@IdOrdine", conn))
            { cmd.Parameters.AddWithValue("@IdOrdine", idOrdine); conn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Builds the pre-bill heading line, or an empty string when the order does not exist. For
        /// table 5 with reference "Gruppo A" it returns "Tavolo: 5  -  Gruppo A"; a delivery order
        /// with an empty reference returns "DELIVERY".
        /// </summary>
        public string LeggiIntestazionePreconto(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT CASE WHEN ISNULL(o.Delivery,0)=1 THEN 'DELIVERY' ELSE ISNULL(t.DescrTav,'ASPORTO') END Tavolo, ISNULL(o.Descrizione,'') Riferimento
                                 FROM dbo.Tab_Ordini o LEFT JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav
                                 WHERE o.IdOrdine=@IdOrdine", conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    if (!reader.Read()) return string.Empty;
                    // The IsDBNull checks fall back to ASPORTO and an empty reference; the label
                    // is trimmed before comparing it with DELIVERY.
                    var tavolo=reader.IsDBNull(0)?"ASPORTO":reader.GetString(0).Trim();
                    var riferimento=reader.IsDBNull(1)?string.Empty:reader.GetString(1).Trim();
                    var prima=tavolo=="DELIVERY"?"DELIVERY":"Tavolo: "+tavolo;
                    return prima+(string.IsNullOrWhiteSpace(riferimento)?string.Empty:"  -  "+riferimento);
                }
            }
        }

        /// <summary>
        /// Follows order to table to room and returns the trimmed room description. The result is
        /// empty when the order is missing (ExecuteScalar gives null) or when there is no table or
        /// room (ISNULL gives '').
        /// </summary>
        public string LeggiSalaOrdine(int idOrdine)
        {
            using (var conn=new SqlConnection(Database.ConnectionString))
            using (var cmd=new SqlCommand(
                @"SELECT ISNULL(s.DescrSala,'')
                                 FROM dbo.Tab_Ordini o
                                 LEFT JOIN dbo.Tab_Tav t ON t.IdTav=o.IdTav
                                 LEFT JOIN dbo.Tab_Sale s ON s.IdSala=t.IdSala
                                 WHERE o.IdOrdine=@IdOrdine",conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine",idOrdine);
                conn.Open();
                object value=cmd.ExecuteScalar();
                return value==null || value==DBNull.Value ? string.Empty : Convert.ToString(value).Trim();
            }
        }

        /// <summary>
        /// Returns the pickup or delivery time from the order's turn. CONVERT style 108 gives
        /// hh:mi:ss and varchar(5) keeps hh:mi, so a 19:30:00 turn on a delivery order yields
        /// "Consegna: 19:30" and on a takeaway order "Ritiro: 19:30".
        /// </summary>
        public string LeggiOrarioRitiroOrdine(int idOrdine)
        {
            using (var conn=new SqlConnection(Database.ConnectionString))
            using (var cmd=new SqlCommand(
                @"SELECT ISNULL(o.Asporto,0), ISNULL(o.Delivery,0), ISNULL(CONVERT(varchar(5), turno.Ora, 108),'')
                                 FROM dbo.Tab_Ordini o
                                 LEFT JOIN dbo.Tab_Turni turno ON turno.IdTurno=o.IdTurno
                                 WHERE o.IdOrdine=@IdOrdine",conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine",idOrdine);
                conn.Open();
                using (var reader=cmd.ExecuteReader())
                {
                    // An empty string comes back when the order is missing or has no turn time;
                    // the ISNULL in the query keeps GetString(2) from meeting NULL.
                    if (!reader.Read() || reader.GetString(2).Trim().Length==0) return string.Empty;
                    bool delivery=reader.GetBoolean(1);
                    // Orders that are neither takeaway nor delivery get no time line; when both
                    // flags are set, the delivery wording wins.
                    if (!reader.GetBoolean(0) && !delivery) return string.Empty;
                    return (delivery?"Consegna: ":"Ritiro: ")+reader.GetString(2).Trim();
                }
            }
        }

        /// <summary>
        /// Gives the line total's share for the quantity being documented, rounded to 2 decimals.
        /// Totale 12.00, Quantita 3, QuantitaDaDocumentare 2 gives 12.00*2/3 = 8.00. A null row,
        /// zero quantity or nothing to document gives 0, which also avoids dividing by zero.
        /// </summary>
        private static decimal CalcolaLordoRigaDocumento(RigaContoParziale riga)
        {
            if (riga == null || riga.Quantita == 0f || riga.QuantitaDaDocumentare <= 0f) return 0m;
            return Math.Round(riga.Totale * (decimal)riga.QuantitaDaDocumentare / (decimal)riga.Quantita, 2);
        }

        /// <summary>
        /// Turns the chosen order lines into one document of type tipoDocumento and returns its
        /// progressive number Nfattura, not the header identity. Only selected rows count, and only
        /// when they have a positive quantity to document or a zero quantity. With no such rows it
        /// throws before touching the database.
        /// </summary>
        public int ConvertiRigheInDocumento(int idOrdine, IEnumerable<RigaContoParziale> scelte, char tipoDocumento, int? idPagamento, int? idCliente, string note, int idUtente, decimal scontoLordo = 0m, int? idOperatoreCassa = null)
        {
            var righe = new List<RigaContoParziale>();
            foreach (var riga in scelte) if (riga.Selezionata && (riga.QuantitaDaDocumentare>0 || riga.Quantita==0)) righe.Add(riga);
            if (righe.Count == 0) throw new InvalidOperationException("Seleziona almeno una riga del conto.");
            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();
                // The serializable transaction, together with UPDLOCK/HOLDLOCK on the MAX read
                // below, keeps two concurrent conversions from taking the same number for the same
                // year and type.
                using (var tran = conn.BeginTransaction(IsolationLevel.Serializable))
                {
                    try
                    {
                        // The year comes from the local clock; ImpostaDocumentoStampato later
                        // finds the document again using its own DateTime.Now.Year.
                        int anno = DateTime.Now.Year, numero;
                        // Numbering restarts each year per type letter, stored in both TipoDoc and
                        // NDocumento; the first document of a year gets 1.
                        using (var cmd = new SqlCommand("SELECT ISNULL(MAX(Nfattura),0)+1 FROM dbo.Tab_testa WITH (UPDLOCK,HOLDLOCK) WHERE Anno=@Anno AND TipoDoc=@Tipo AND NDocumento=@Tipo", conn, tran))
                        { cmd.Parameters.AddWithValue("@Anno", anno); cmd.Parameters.AddWithValue("@Tipo", tipoDocumento.ToString()); numero = Convert.ToInt32(cmd.ExecuteScalar()); }
                        // The taxable amount is the sum of unit price times documented quantity,
                        // rounded to 4 places; the gross is the sum of proportional line shares;
                        // VAT is their difference. Price 8.1967 for 2 pieces gives 16.3934, and a
                        // gross share of 20.00 leaves 3.6066 VAT.
                        decimal imponibile = 0m, lordo = 0m;
                        foreach (var r in righe)
                        {
                            // Zero-quantity rows add nothing to the taxable amount.
                            imponibile += decimal.Round(r.PrezzoUnitario * (decimal)(r.Quantita==0 ? 0f : r.QuantitaDaDocumentare), 4);
                            lordo += CalcolaLordoRigaDocumento(r);
                        }
                        decimal iva = lordo - imponibile;
                        int testa;
                        // Selecting from a one-row derived table left-joined to Tab_Clienti always
                        // inserts exactly one header. The billing address fields are copied from
                        // the client when @Cli matches one and are NULL otherwise. SCOPE_IDENTITY
                        // returns the new header id used by the detail and link rows.
                        using (var cmd = new SqlCommand(@"INSERT INTO dbo.Tab_testa (Nfattura,IdTab_Cliente,IdTab_TipoPagamento,DataFattura,Data_Modifica,Note,TipoDoc,NDocumento,Causale,idUtente,Agente,ImpRata,Anno,TotImponibile,TotIVA,FIndirizzo,FCap,FLocalita,FProvincia,InsertDaPalm,Stampato)
SELECT @N,@Cli,@Pag,GETDATE(),GETDATE(),@Note,@Tipo,@Tipo,@Causale,@Utente,@Agente,@Tot,@Anno,@Imp,@Iva,cliente.Indirizzo,cliente.Cap,cliente.Localita,cliente.Provincia,@InsertDaPalm,0
FROM (SELECT 1 AS Riga) AS origine
LEFT JOIN dbo.Tab_Clienti AS cliente ON cliente.IdCliente=@Cli;
SELECT CAST(SCOPE_IDENTITY() AS int);", conn, tran))
                        {
                            cmd.Parameters.AddWithValue("@N", numero);
                            cmd.Parameters.AddWithValue("@Cli", idCliente.HasValue ? (object)idCliente.Value : DBNull.Value);
                            cmd.Parameters.AddWithValue("@Pag", idPagamento.HasValue ? (object)idPagamento.Value : DBNull.Value);
                            cmd.Parameters.AddWithValue("@Note", string.IsNullOrWhiteSpace(note) ? (object)DBNull.Value : note);
                            cmd.Parameters.AddWithValue("@Tipo", tipoDocumento.ToString());
                            cmd.Parameters.AddWithValue("@Causale", "R");
                            cmd.Parameters.AddWithValue("@Utente", idUtente);
                            cmd.Parameters.AddWithValue("@Agente", idOperatoreCassa.HasValue ? (object)idOperatoreCassa.Value : DBNull.Value);
                            // ImpRata receives the gross total as computed before any discount.
                            cmd.Parameters.AddWithValue("@Tot", lordo);
                            cmd.Parameters.AddWithValue("@Anno", anno);
                            cmd.Parameters.AddWithValue("@Imp", imponibile);
                            cmd.Parameters.AddWithValue("@Iva", iva);
                            // InsertDaPalm is true only for type 'R' documents while
                            // ImpostazioniProgramma.InviaDocumentoCommercialeAde is on.
                            cmd.Parameters.AddWithValue("@InsertDaPalm", tipoDocumento=='R' && ImpostazioniProgramma.InviaDocumentoCommercialeAde);
                            testa = Convert.ToInt32(cmd.ExecuteScalar());
                        }
                        foreach (var r in righe)
                        {
                            // Zero-quantity rows are written with quantity 0 and zero amounts, but
                            // they still get detail and link rows.
                            float qDoc = r.Quantita==0 ? 0f : r.QuantitaDaDocumentare;
                            decimal imp = decimal.Round(r.PrezzoUnitario * (decimal)qDoc, 4);
                            // Per i prezzi IVA inclusi non si applica l'aliquota
                            // al totale della riga, perche' arrotonderebbe
                            // l'imponibile creando una differenza di centesimi.
                            decimal impRigaLordo = CalcolaLordoRigaDocumento(r);
                            // VAT per line is the gross share minus the 4-decimal taxable amount,
                            // so line values add up to the header totals computed above.
                            decimal impIva = r.Quantita==0 ? 0m : impRigaLordo - imp;
                            // Gross unit price is the gross share divided by documented quantity:
                            // 20.00 over 2 gives 10.0000. Zero quantity gives 0 instead of
                            // dividing.
                            decimal lordoUnitario = qDoc == 0f ? 0m : decimal.Round(impRigaLordo / (decimal)qDoc, 4);
                            // Only combo components with a positive quantity carry a share of
                            // ImportoStatistico: 6.00 on 3 pieces, documenting 1, stores 2.00.
                            decimal storno = r.ComponenteCombo && r.Quantita>0 ? decimal.Round(r.ImportoStatistico*(decimal)qDoc/(decimal)r.Quantita,2):0m;
                            // UnitarioIva and UnitarioIvato both receive the gross unit price, and
                            // the three discount columns start at 0.
                            using (var cmd = new SqlCommand("INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura,CodArt,CodArticolo,Descrizione,Quantita,Unitario,Acquisto,Iva,Importo,Sconto,Sconto1,Sconto2,UnitarioIva,ImportoIva,UnitarioIvato,ComponenteCombo,ImportoStatistico) VALUES (@Doc,@Cod,@Art,@Desc,@Q,@Unit,@Costo,@Iva,@Tot,0,0,0,@Lordo,@ImpIva,@Lordo,@ComponenteCombo,@ImportoStatistico)", conn, tran))
                            { cmd.Parameters.AddWithValue("@Doc", testa); cmd.Parameters.AddWithValue("@Cod", r.Codice); cmd.Parameters.AddWithValue("@Art", r.IdArticolo); cmd.Parameters.AddWithValue("@Desc", r.Descrizione); cmd.Parameters.AddWithValue("@Q", qDoc); cmd.Parameters.AddWithValue("@Unit", r.PrezzoUnitario); cmd.Parameters.AddWithValue("@Costo", r.Costo); cmd.Parameters.AddWithValue("@Iva", r.Iva); cmd.Parameters.AddWithValue("@Tot", imp); cmd.Parameters.AddWithValue("@Lordo", lordoUnitario); cmd.Parameters.AddWithValue("@ImpIva", impIva); cmd.Parameters.AddWithValue("@ComponenteCombo",r.ComponenteCombo); cmd.Parameters.AddWithValue("@ImportoStatistico",storno); cmd.ExecuteNonQuery(); }
                            // The link row records how much of each movement this document covers.
                            // The status update below sums these per movement: the order becomes
                            // Convertito and Evaso only when every positive-quantity movement is
                            // fully covered and every zero-quantity movement has a link. A 3-piece
                            // movement documented as 2 and then 1 becomes complete on the second
                            // conversion.
                            using (var cmd = new SqlCommand("INSERT INTO dbo.Tab_DocumentiRigheComanda(IdMovimento,IdFattura,QuantitaDocumento) VALUES(@Mov,@Doc,@Q)", conn, tran))
                            { cmd.Parameters.AddWithValue("@Mov", r.IdMovimento); cmd.Parameters.AddWithValue("@Doc", testa); cmd.Parameters.AddWithValue("@Q", qDoc); cmd.ExecuteNonQuery(); }
                        }
                        // Il corrispettivo e il conto PDF espongono l'IVA:
                        // lo sconto indicato dal cliente e' sempre lordo.
                        if(scontoLordo>0m)
                        {
                            // The stored procedure gets the new header id, the gross discount and
                            // a fixed description, and runs inside the same transaction, so a
                            // failure there undoes the whole document.
                            using(var cmd=new SqlCommand("EXEC dbo.ApplicaScontoDocumentoAliquotaMassima @IdFattura, @ScontoLordo, @Descrizione",conn,tran))
                            {
                                cmd.Parameters.AddWithValue("@IdFattura",testa);
                                cmd.Parameters.AddWithValue("@ScontoLordo",scontoLordo);
                                cmd.Parameters.AddWithValue("@Descrizione","Sconto conto");
                                cmd.ExecuteNonQuery();
                            }
                        }
                        // Converte solo le righe realmente selezionate: il saldo viene
                        // derivato dai movimenti non ancora documentati.
                        using (var cmd = new SqlCommand("UPDATE dbo.Tab_Ordini SET Convertito=CASE WHEN NOT EXISTS (SELECT 1 FROM dbo.Tab_DettRisto d WHERE d.IdRifOrd=@Ord AND ((d.Quantita>0 AND ISNULL((SELECT SUM(x.QuantitaDocumento) FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento),0)<d.Quantita) OR (d.Quantita=0 AND NOT EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento)))) THEN 1 ELSE 0 END, Evaso=CASE WHEN NOT EXISTS (SELECT 1 FROM dbo.Tab_DettRisto d WHERE d.IdRifOrd=@Ord AND ((d.Quantita>0 AND ISNULL((SELECT SUM(x.QuantitaDocumento) FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento),0)<d.Quantita) OR (d.Quantita=0 AND NOT EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda x WHERE x.IdMovimento=d.IdMovimento)))) THEN 1 ELSE 0 END WHERE IdOrdine=@Ord", conn, tran))
                        { cmd.Parameters.AddWithValue("@Ord", idOrdine); cmd.ExecuteNonQuery(); }
                        // DisattivaQrConto uses the same connection and transaction, so it is
                        // committed or rolled back together with the document.
                        DisattivaQrConto(conn,tran,idOrdine);
                        tran.Commit();
                        // The number is returned only after a successful commit; any exception
                        // above rolls everything back and is rethrown.
                        return numero;
                    }
                    catch { tran.Rollback(); throw; }
                }
            }
        }

        /// <summary>
        /// Sets the printed flag and Data_Modifica on the header found by number, current year and
        /// type letter; if no header matches, nothing changes and no error is raised.
        /// </summary>
        public void ImpostaDocumentoStampato(int numeroDocumento, char tipoDocumento, bool stampato)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"UPDATE dbo.Tab_testa SET Stampato=@Stampato, Data_Modifica=GETDATE()
                                 WHERE Nfattura=@Numero AND Anno=@Anno AND TipoDoc=@Tipo AND NDocumento=@Tipo", conn))
            {
                cmd.Parameters.AddWithValue("@Stampato", stampato);
                cmd.Parameters.AddWithValue("@Numero", numeroDocumento);
                cmd.Parameters.AddWithValue("@Anno", DateTime.Now.Year);
                cmd.Parameters.AddWithValue("@Tipo", tipoDocumento.ToString());
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns every document that has at least one link row to a movement of this order,
        /// newest date first and then highest id. Payment ids 1 to 5 map to fixed labels, and any
        /// other value or NULL gives an empty string.
        /// </summary>
        public List<DocumentoCollegato> LeggiDocumentiCollegati(int idOrdine)
        {
            var result=new List<DocumentoCollegato>();
            using(var conn=new SqlConnection(Database.ConnectionString))
            using(var cmd=new SqlCommand(@"SELECT h.IdFattura,h.Nfattura,h.TipoDoc,h.DataFattura,ISNULL(h.ImpRata,0),
                                 CASE ISNULL(h.IdTab_TipoPagamento,0) WHEN 1 THEN 'Contanti' WHEN 2 THEN 'Elettronico' WHEN 3 THEN 'Non riscosso' WHEN 4 THEN 'Buoni pasto' WHEN 5 THEN 'Assegno' ELSE '' END
                                 FROM dbo.Tab_testa h
                                 WHERE EXISTS (SELECT 1 FROM dbo.Tab_DocumentiRigheComanda l INNER JOIN dbo.Tab_DettRisto d ON d.IdMovimento=l.IdMovimento WHERE l.IdFattura=h.IdFattura AND d.IdRifOrd=@IdOrdine)
                                 ORDER BY h.DataFattura DESC,h.IdFattura DESC",conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine",idOrdine);conn.Open();
                using(var reader=cmd.ExecuteReader())
                    while(reader.Read())
                    {
                        // Type F reads as Fattura and P as Preventivo; any other letter, an empty
                        // one or NULL reads as Documento commerciale.
                        string letteraTipo=reader.IsDBNull(2)?string.Empty:reader.GetString(2).Trim();
                        result.Add(new DocumentoCollegato{
                            IdDocumento=reader.GetInt32(0),Numero=reader.GetInt32(1),
                            Tipo=letteraTipo=="F"?"Fattura":letteraTipo=="P"?"Preventivo":"Documento commerciale",
                            Data=reader.GetDateTime(3),Totale=Convert.ToDecimal(reader.GetValue(4)),
                            Pagamento=reader.IsDBNull(5)?string.Empty:reader.GetString(5)});
                    }
            }
            return result;
        }
    }
}
