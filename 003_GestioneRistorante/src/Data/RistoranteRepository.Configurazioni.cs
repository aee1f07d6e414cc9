/*
 * Provides the configuration data access for the restaurant repository: VAT codes, brands
 * (marche), categories, rooms, tables, order printers, department and guest messages, QR bills,
 * article listing and bill of materials rows. Every public method opens its own SqlConnection from
 * Database.ConnectionString, runs parameterized SQL and disposes everything before returning. Save
 * methods share an upsert convention where an Id of 0 inserts and any other value updates that
 * row. Delete methods share EliminaConfigurazione and delete only rows that no other table still
 * references. Department messages are queued by AccodaMessaggiReparti, read by
 * LeggiMessaggiRepartiDaInviare and then flagged one by one with SegnaMessaggioRepartoInviato.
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
        #region Configurazione avanzata

        /// <summary>
        /// Reads all VAT codes ordered by rate and then by code; nullable columns become empty
        /// strings or null ints, while Natura is read as a required int.
        /// </summary>
        public List<Iva> LeggiIva()
        {
            var lista = new List<Iva>();
            const string sql = "SELECT IdCodIva, CodiceIva, Aliquota, DescrIva, Note, Indetraibile, PLU, Natura, RifNorma FROM dbo.Tab_Iva ORDER BY Aliquota, CodiceIva";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read())
                        lista.Add(new Iva
                        {
                            IdCodIva = rd.GetInt32(0),
                            Codice = rd.GetString(1).Trim(),
                            Aliquota = rd.GetInt32(2),
                            Descrizione = rd.GetString(3),
                            Note = rd.IsDBNull(4) ? string.Empty : rd.GetString(4),
                            Indetraibile = rd.IsDBNull(5) ? (int?)null : rd.GetInt32(5),
                            Plu = rd.IsDBNull(6) ? (int?)null : rd.GetInt32(6),
                            Natura = rd.GetInt32(7),
                            RiferimentoNormativo = rd.IsDBNull(8) ? string.Empty : rd.GetString(8)
                        });
            }
            return lista;
        }

        /// <summary>
        /// Upserts a VAT code: IdCodIva 0 inserts a new row, any other value overwrites every
        /// column of the row with that id.
        /// </summary>
        public void SalvaIva(Iva iva)
        {
            const string sql = @"IF @Id = 0 INSERT INTO dbo.Tab_Iva (CodiceIva, Aliquota, DescrIva, Note, Indetraibile, PLU, Natura, RifNorma) VALUES (@Codice, @Aliquota, @Descrizione, @Note, @Indetraibile, @Plu, @Natura, @RifNorma)
                                 ELSE UPDATE dbo.Tab_Iva SET CodiceIva = @Codice, Aliquota = @Aliquota, DescrIva = @Descrizione, Note = @Note, Indetraibile = @Indetraibile, PLU = @Plu, Natura = @Natura, RifNorma = @RifNorma WHERE IdCodIva = @Id";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", iva.IdCodIva);
                cmd.Parameters.AddWithValue("@Codice", iva.Codice);
                cmd.Parameters.AddWithValue("@Aliquota", iva.Aliquota);
                cmd.Parameters.AddWithValue("@Descrizione", iva.Descrizione);
                // Blank or whitespace-only notes are stored as NULL, which LeggiIva turns back
                // into an empty string.
                cmd.Parameters.AddWithValue("@Note", string.IsNullOrWhiteSpace(iva.Note) ? DBNull.Value : (object)iva.Note);
                // Nullable ints without a value must be sent as DBNull.Value, because AddWithValue
                // cannot send a plain null.
                cmd.Parameters.AddWithValue("@Indetraibile", iva.Indetraibile.HasValue ? (object)iva.Indetraibile.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@Plu", iva.Plu.HasValue ? (object)iva.Plu.Value : DBNull.Value);
                cmd.Parameters.AddWithValue("@Natura", iva.Natura);
                cmd.Parameters.AddWithValue("@RifNorma", string.IsNullOrWhiteSpace(iva.RiferimentoNormativo) ? DBNull.Value : (object)iva.RiferimentoNormativo);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads brands ordered by name; ISNULL turns missing flags into 0 so GetBoolean never
        /// meets a DBNull.
        /// </summary>
        public List<Marca> LeggiMarche()
        {
            var lista = new List<Marca>();
            const string sql = "SELECT IdMarca, NomeMarca, ISNULL(StampaAltriReparti, 0), ISNULL(ConcorreTempoAsporto, 0) FROM dbo.Tab_Marche ORDER BY NomeMarca";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read()) lista.Add(new Marca { IdMarca = rd.GetInt32(0), Descrizione = rd.GetString(1), StampaAltriReparti = rd.GetBoolean(2), ConcorreTempoAsporto = rd.GetBoolean(3) });
            }
            return lista;
        }

        /// <summary>
        /// Queues one message per distinct brand for an order inside a single transaction, so
        /// either every department gets its row or none does.
        /// </summary>
        public void AccodaMessaggiReparti(int idOrdine, IEnumerable<int> idMarche, string testo)
        {
            // A null brand list counts as empty, and Distinct drops duplicates, so ids 3, 3, 5
            // give two rows, not three.
            var marche = idMarche == null ? new List<int>() : idMarche.Distinct().ToList();
            // Nothing is written when the order id is not positive, no brand is left or the text
            // is blank.
            if (idOrdine <= 0 || marche.Count == 0 || string.IsNullOrWhiteSpace(testo)) return;
            const string sql = @"INSERT INTO dbo.Tab_MessaggiReparti (IdOrdine, IdMarca, Testo, DataMessaggio, Inviato) VALUES (@IdOrdine, @IdMarca, @Testo, GETDATE(), 0)";
            // The transaction starts after the connection opens, and the one command below is
            // enlisted in it and reused for every brand.
            using (var cn = new SqlConnection(Database.ConnectionString)) { cn.Open(); using (var tr = cn.BeginTransaction())
            using (var cmd = new SqlCommand(sql, cn, tr))
            {
                cmd.Parameters.Add("@IdOrdine", SqlDbType.Int).Value = idOrdine;
                cmd.Parameters.Add("@IdMarca", SqlDbType.Int);
                // The text is trimmed and cut to 500 characters to match the parameter size: a
                // 620-character trimmed text keeps its first 500, a 40-character one stays whole.
                cmd.Parameters.Add("@Testo", SqlDbType.NVarChar, 500).Value = testo.Trim().Substring(0, Math.Min(500, testo.Trim().Length));
                // Only @IdMarca changes between executions; any failure rolls back rows already
                // inserted in this call and then rethrows the original exception.
                try { foreach (int idMarca in marche) { cmd.Parameters["@IdMarca"].Value = idMarca; cmd.ExecuteNonQuery(); } tr.Commit(); }
                catch { tr.Rollback(); throw; }
            }}
        }

        /// <summary>
        /// Returns unsent department messages oldest first, with the id as tie-break, together with
        /// the brand name as the department.
        /// </summary>
        public List<MessaggioReparto> LeggiMessaggiRepartiDaInviare()
        {
            var lista = new List<MessaggioReparto>();
            // NULL in Inviato counts as unsent, and the INNER JOIN leaves out any message whose
            // IdMarca has no matching row in Tab_Marche.
            const string sql = @"SELECT m.IdMessaggio,m.IdOrdine,m.IdMarca,ma.NomeMarca,m.Testo
                                 FROM dbo.Tab_MessaggiReparti m INNER JOIN dbo.Tab_Marche ma ON ma.IdMarca=m.IdMarca
                                 WHERE ISNULL(m.Inviato,0)=0 ORDER BY m.DataMessaggio,m.IdMessaggio";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn)) { cn.Open(); using (var rd=cmd.ExecuteReader()) while(rd.Read()) lista.Add(new MessaggioReparto{IdMessaggio=rd.GetInt32(0),IdOrdine=rd.GetInt32(1),IdMarca=rd.GetInt32(2),Reparto=rd.GetString(3),Testo=rd.GetString(4)}); }
            return lista;
        }

        /// <summary>
        /// Sets the sent flag on a single message; it is called per message after delivery, so
        /// messages flagged here drop out of the next LeggiMessaggiRepartiDaInviare result.
        /// </summary>
        public void SegnaMessaggioRepartoInviato(int idMessaggio)
        {
            const string sql="UPDATE dbo.Tab_MessaggiReparti SET Inviato=1 WHERE IdMessaggio=@Id";
            using (var cn = new SqlConnection(Database.ConnectionString)) using (var cmd=new SqlCommand(sql,cn)){cmd.Parameters.AddWithValue("@Id",idMessaggio);cn.Open();cmd.ExecuteNonQuery();}
        }

        /// <summary>
        /// Inserts one guest message for each active QR bill of the table in a single INSERT ...
        /// SELECT and returns the rows written, which is 0 when the table has no active QR.
        /// </summary>
        public int InviaMessaggioOspitiTavolo(int idTavolo, string testo)
        {
            const string sql = @"INSERT INTO dbo.Tab_MessaggiOspitiQr (UidQr,Testo,DataMessaggio,Letto)
                                 SELECT Uid,@Testo,GETDATE(),0 FROM dbo.Tab_QrConti
                                 WHERE IdTavolo=@IdTavolo AND ISNULL(Attivo,0)=1";
            using (var cn = new SqlConnection(Database.ConnectionString)) using (var cmd = new SqlCommand(sql, cn)) {
                cmd.Parameters.AddWithValue("@IdTavolo", idTavolo);
                // A null text is treated as empty, then trimmed and cut to 500 characters as in
                // AccodaMessaggiReparti.
                cmd.Parameters.Add("@Testo", SqlDbType.NVarChar, 500).Value = (testo ?? string.Empty).Trim().Substring(0, Math.Min(500, (testo ?? string.Empty).Trim().Length));
                cn.Open(); return cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Upserts a category and also saves OrdineStampaMenu only when that column exists in
        /// Tab_CategoriaArt.
        /// </summary>
        public void SalvaCategoria(CategoriaArticolo categoria)
        {
            // COL_LENGTH returns NULL for a missing column; the column is named only inside
            // sp_executesql, so the outer batch still compiles when the column does not exist.
            const string sql = @"IF COL_LENGTH('dbo.Tab_CategoriaArt', 'OrdineStampaMenu') IS NULL
                                     BEGIN
                                         IF @Id = 0 INSERT INTO dbo.Tab_CategoriaArt (NomeCatArt) VALUES (@Descrizione)
                                         ELSE UPDATE dbo.Tab_CategoriaArt SET NomeCatArt = @Descrizione WHERE IdCategoriaArt = @Id
                                     END
                                 ELSE
                                     BEGIN
                                         EXEC sp_executesql N'IF @Id = 0 INSERT INTO dbo.Tab_CategoriaArt (NomeCatArt, OrdineStampaMenu) VALUES (@Descrizione, @OrdineStampaMenu)
                                         ELSE UPDATE dbo.Tab_CategoriaArt SET NomeCatArt = @Descrizione, OrdineStampaMenu = @OrdineStampaMenu WHERE IdCategoriaArt = @Id',
                                             N'@Id int, @Descrizione nvarchar(max), @OrdineStampaMenu int', @Id, @Descrizione, @OrdineStampaMenu
                                     END";
            using (var cn = new SqlConnection(Database.ConnectionString)) using (var cmd = new SqlCommand(sql, cn)) {
                cmd.Parameters.AddWithValue("@Id", categoria.IdCategoria);
                cmd.Parameters.AddWithValue("@Descrizione", categoria.Descrizione);
                // The parameter is always sent, and the first branch of the batch simply does not
                // use it.
                cmd.Parameters.AddWithValue("@OrdineStampaMenu", categoria.OrdineStampaMenu);
                cn.Open(); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Upserts a brand with its two flags; Id 0 inserts, any other value updates that row.
        /// </summary>
        public void SalvaMarca(Marca marca)
        {
            const string sql = @"IF @Id = 0 INSERT INTO dbo.Tab_Marche (NomeMarca, StampaAltriReparti, ConcorreTempoAsporto) VALUES (@Descrizione, @StampaAltriReparti, @ConcorreTempoAsporto)
                                 ELSE UPDATE dbo.Tab_Marche SET NomeMarca = @Descrizione, StampaAltriReparti = @StampaAltriReparti, ConcorreTempoAsporto = @ConcorreTempoAsporto WHERE IdMarca = @Id";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", marca.IdMarca);
                cmd.Parameters.AddWithValue("@Descrizione", marca.Descrizione);
                cmd.Parameters.AddWithValue("@StampaAltriReparti", marca.StampaAltriReparti);
                cmd.Parameters.AddWithValue("@ConcorreTempoAsporto", marca.ConcorreTempoAsporto);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Upserts a room; a blank comment is stored as NULL.
        /// </summary>
        public void SalvaSala(Sala sala)
        {
            const string sql = @"IF @Id = 0 INSERT INTO dbo.Tab_Sale (DescrSala, Commento) VALUES (@Descrizione, @Commento)
                                 ELSE UPDATE dbo.Tab_Sale SET DescrSala = @Descrizione, Commento = @Commento WHERE IdSala = @Id";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", sala.IdSala);
                cmd.Parameters.AddWithValue("@Descrizione", sala.Descrizione);
                cmd.Parameters.AddWithValue("@Commento", string.IsNullOrWhiteSpace(sala.Commento) ? DBNull.Value : (object)sala.Commento);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads all tables ordered by room and then description; a NULL room becomes 0 and NULL
        /// positions become 0.
        /// </summary>
        public List<Tavolo> LeggiTavoliConfigurazione()
        {
            var lista = new List<Tavolo>();
            const string sql = "SELECT IdTav, IdSala, DescrTav, Commento, Posti, DaAlto, DaSinistra FROM dbo.Tab_Tav ORDER BY IdSala, DescrTav";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read()) lista.Add(new Tavolo { IdTavolo = rd.GetInt32(0), IdSala = rd.IsDBNull(1) ? 0 : rd.GetInt32(1), Descrizione = rd.GetString(2), Commento = rd.IsDBNull(3) ? string.Empty : rd.GetString(3), Posti = rd.IsDBNull(4) ? 0 : Convert.ToInt32(rd.GetDecimal(4)), DaAlto = rd.IsDBNull(5) ? 0m : rd.GetDecimal(5), DaSinistra = rd.IsDBNull(6) ? 0m : rd.GetDecimal(6) });
            }
            return lista;
        }

        /// <summary>
        /// Creates an active QR bill for a table and returns its new Guid, with the daily sequence
        /// number passed back through progressivo.
        /// </summary>
        public Guid CreaQrConto(int idTavolo, out int progressivo, bool soloConsultazione = false)
        {
            Guid uid = Guid.NewGuid();
            using (var cn = new SqlConnection(Database.ConnectionString)) { cn.Open(); using (var tr = cn.BeginTransaction())
            { try {
                // The number restarts every day: today's highest NumeroConto plus one, so 7 gives
                // 8 and a day with no bills yet gives 1. UPDLOCK and HOLDLOCK keep the range
                // locked until commit, so two concurrent calls cannot read the same maximum.
                using (var cmd = new SqlCommand(@"SELECT ISNULL(MAX(NumeroConto),0)+1 FROM dbo.Tab_QrConti WITH (UPDLOCK,HOLDLOCK) WHERE DataCreazione>=CONVERT(date,GETDATE()) AND DataCreazione<DATEADD(day,1,CONVERT(date,GETDATE()))", cn,tr))
                    progressivo = Convert.ToInt32(cmd.ExecuteScalar());
                // The insert runs in the same transaction as the read above, so the number and the
                // new row are committed together or both rolled back.
                const string sql = "INSERT INTO dbo.Tab_QrConti(Uid,IdTavolo,NumeroConto,Attivo,DataCreazione,SoloConsultazione) VALUES(@Uid,@Tavolo,@Numero,1,GETDATE(),@SoloConsultazione)";
                using (var cmd=new SqlCommand(sql,cn,tr)){ cmd.Parameters.AddWithValue("@Uid",uid);cmd.Parameters.AddWithValue("@Tavolo",idTavolo);cmd.Parameters.AddWithValue("@Numero",progressivo);cmd.Parameters.AddWithValue("@SoloConsultazione",soloConsultazione);cmd.ExecuteNonQuery();}
                tr.Commit(); } catch { tr.Rollback(); throw; } } }
            return uid;
        }

        /// <summary>
        /// Closes the QR bill linked to an order by clearing Attivo and setting DataChiusura, using
        /// the caller's connection and transaction so it commits or rolls back with the caller's
        /// work.
        /// </summary>
        private static void DisattivaQrConto(SqlConnection connessione, SqlTransaction transazione, int idOrdine)
        {
            // Nothing changes unless the order is marked Evaso and has a UidQr that matches a QR
            // bill.
            const string sql = @"UPDATE q SET Attivo=0, DataChiusura=GETDATE()
                                                         FROM dbo.Tab_QrConti q INNER JOIN dbo.Tab_Ordini o ON o.UidQr=q.Uid
                                                         WHERE o.IdOrdine=@IdOrdine AND ISNULL(o.Evaso,0)=1";
            using (var cmd = new SqlCommand(sql, connessione, transazione)) { cmd.Parameters.AddWithValue("@IdOrdine", idOrdine); cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Upserts a table including its room and its DaAlto and DaSinistra position; a blank
        /// comment is stored as NULL.
        /// </summary>
        public void SalvaTavolo(Tavolo tavolo)
        {
            const string sql = @"IF @Id = 0 INSERT INTO dbo.Tab_Tav (DescrTav, Commento, Posti, DaAlto, DaSinistra, IdSala) VALUES (@Descrizione, @Commento, @Posti, @DaAlto, @DaSinistra, @IdSala)
                                 ELSE UPDATE dbo.Tab_Tav SET DescrTav = @Descrizione, Commento = @Commento, Posti = @Posti, DaAlto = @DaAlto, DaSinistra = @DaSinistra, IdSala = @IdSala WHERE IdTav = @Id";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", tavolo.IdTavolo);
                cmd.Parameters.AddWithValue("@Descrizione", tavolo.Descrizione);
                cmd.Parameters.AddWithValue("@Commento", string.IsNullOrWhiteSpace(tavolo.Commento) ? DBNull.Value : (object)tavolo.Commento);
                cmd.Parameters.AddWithValue("@Posti", tavolo.Posti);
                cmd.Parameters.AddWithValue("@DaAlto", tavolo.DaAlto);
                cmd.Parameters.AddWithValue("@DaSinistra", tavolo.DaSinistra);
                cmd.Parameters.AddWithValue("@IdSala", tavolo.IdSala);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads order printers ordered by brand name and then printer name, with ISNULL defaults:
        /// InviaStampa defaults to true, the other flags to false and Email to an empty string.
        /// </summary>
        public List<StampanteComanda> LeggiStampantiComanda()
        {
            var lista = new List<StampanteComanda>();
            const string sql = "SELECT Id, IDprt, Nomeprt, IdMarca, NomeMarca, Cassa, ISNULL(Disabilita, 0), ISNULL(Email,''), ISNULL(InviaStampa,1), ISNULL(InviaEmail,0), ISNULL(StampaTalloncino,0) FROM dbo.Tab_settPrt ORDER BY NomeMarca, Nomeprt";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read()) lista.Add(new StampanteComanda { Id = rd.GetInt32(0), IdStampante = rd.GetInt32(1), NomeStampante = rd.GetString(2), IdMarca = rd.GetInt32(3), NomeMarca = rd.IsDBNull(4) ? string.Empty : rd.GetString(4), Cassa = !rd.IsDBNull(5) && rd.GetBoolean(5), Disabilitata = rd.GetBoolean(6), Email = rd.GetString(7), InviaStampa = rd.GetBoolean(8), InviaEmail = rd.GetBoolean(9), StampaTalloncino = rd.GetBoolean(10) });
            }
            return lista;
        }

        /// <summary>
        /// Upserts an order printer; IDprt is written only on insert, and the update branch leaves
        /// it as it was.
        /// </summary>
        public void SalvaStampanteComanda(StampanteComanda stampante)
        {
            const string sql = @"IF @Id = 0 INSERT INTO dbo.Tab_settPrt (IDprt, Nomeprt, IdMarca, NomeMarca, Cassa, Disabilita, Email, InviaStampa, InviaEmail, StampaTalloncino) VALUES (@IdStampante, @NomeStampante, @IdMarca, @NomeMarca, @Cassa, @Disabilita, @Email, @InviaStampa, @InviaEmail, @StampaTalloncino)
                                 ELSE UPDATE dbo.Tab_settPrt SET Nomeprt = @NomeStampante, IdMarca = @IdMarca, NomeMarca = @NomeMarca, Cassa = @Cassa, Disabilita = @Disabilita, Email = @Email, InviaStampa = @InviaStampa, InviaEmail = @InviaEmail, StampaTalloncino=@StampaTalloncino WHERE Id = @Id";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", stampante.Id);
                cmd.Parameters.AddWithValue("@IdStampante", stampante.IdStampante);
                cmd.Parameters.AddWithValue("@NomeStampante", stampante.NomeStampante);
                cmd.Parameters.AddWithValue("@IdMarca", stampante.IdMarca);
                cmd.Parameters.AddWithValue("@NomeMarca", stampante.NomeMarca);
                cmd.Parameters.AddWithValue("@Cassa", stampante.Cassa);
                cmd.Parameters.AddWithValue("@Disabilita", stampante.Disabilitata);
                // A blank email is stored as NULL, which LeggiStampantiComanda reads back as an
                // empty string.
                cmd.Parameters.AddWithValue("@Email", string.IsNullOrWhiteSpace(stampante.Email) ? DBNull.Value : (object)stampante.Email);
                cmd.Parameters.AddWithValue("@InviaStampa", stampante.InviaStampa);
                cmd.Parameters.AddWithValue("@InviaEmail", stampante.InviaEmail);
                cmd.Parameters.AddWithValue("@StampaTalloncino", stampante.StampaTalloncino);
                cn.Open(); cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes a category only when no article and no combo category still uses it; false means
        /// the row was missing or still referenced.
        /// </summary>
        public bool EliminaCategoria(int id)
        {
            return EliminaConfigurazione("DELETE FROM dbo.Tab_CategoriaArt WHERE IdCategoriaArt=@Id AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Articoli WHERE IdCategoria=@Id) AND NOT EXISTS (SELECT 1 FROM dbo.Tab_ComboCategorie WHERE IdCategoria=@Id)", id);
        }
        /// <summary>
        /// Articles refer to VAT by code rather than id, so the reference check compares codes with
        /// trailing spaces removed on both sides.
        /// </summary>
        public bool EliminaIva(int id)
        {
            return EliminaConfigurazione("DELETE i FROM dbo.Tab_Iva i WHERE i.IdCodIva=@Id AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Articoli a WHERE RTRIM(a.ArtIva)=RTRIM(i.CodiceIva))", id);
        }
        /// <summary>
        /// A brand still used by an article or by an order printer is kept.
        /// </summary>
        public bool EliminaMarca(int id)
        {
            return EliminaConfigurazione("DELETE FROM dbo.Tab_Marche WHERE IdMarca=@Id AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Articoli WHERE IdTabMarca=@Id) AND NOT EXISTS (SELECT 1 FROM dbo.Tab_settPrt WHERE IdMarca=@Id)", id);
        }
        /// <summary>
        /// Printers have no reference check, so the row is deleted whenever it exists.
        /// </summary>
        public bool EliminaStampanteComanda(int id)
        {
            return EliminaConfigurazione("DELETE FROM dbo.Tab_settPrt WHERE Id=@Id", id);
        }
        /// <summary>
        /// A room that still has tables is kept.
        /// </summary>
        public bool EliminaSala(int id)
        {
            return EliminaConfigurazione("DELETE FROM dbo.Tab_Sale WHERE IdSala=@Id AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Tav WHERE IdSala=@Id)", id);
        }
        /// <summary>
        /// A table that appears in any order is kept.
        /// </summary>
        public bool EliminaTavolo(int id)
        {
            return EliminaConfigurazione("DELETE FROM dbo.Tab_Tav WHERE IdTav=@Id AND NOT EXISTS (SELECT 1 FROM dbo.Tab_Ordini WHERE IdTav=@Id)", id);
        }
        private bool EliminaConfigurazione(string sql, int id)
        {
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@Id", id);
                cn.Open();
                return cmd.ExecuteNonQuery() > 0;
            }
        }
        #endregion
        /// <summary>
        /// Reads every article for management together with its VAT rate; the INNER JOIN on the VAT
        /// code leaves out articles whose code has no row in Tab_Iva.
        /// </summary>
        public List<Articolo> LeggiArticoliGestione()
        {
            var lista = new List<Articolo>();
            // The reader below uses column positions, so adding or moving a column here means
            // updating every index.
            const string sql = @"SELECT a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.ListB, a.ListC, a.PrezzoForn, a.IdCategoria, a.IdTabMarca, a.GetAggiunte, a.CodBarre, ISNULL(a.Combo,0), ISNULL(a.QRiordino,0), ISNULL(a.QScortaIdeale,0), i.Aliquota, ISNULL(a.Ingredienti,''), ISNULL(a.Disabilitato,0)
                                 FROM dbo.Tab_Articoli a INNER JOIN dbo.Tab_Iva i ON i.CodiceIva=a.ArtIva ORDER BY a.DescrArt";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                {
                    while (rd.Read())
                    {
                        int aliquota = rd.GetInt32(15);
                        // ListA is taken as the net price, and CalcolaLordo derives the gross
                        // price from it and the joined rate.
                        decimal netto = rd.GetDecimal(4);
                        lista.Add(new Articolo
                        {
                            IdArticolo = rd.GetInt32(0), Descrizione = rd.GetString(1), Codice = rd.GetString(2),
                            Iva = rd.GetString(3).Trim(), PrezzoNetto = netto, PrezzoLordo = CalcolaLordo(netto, aliquota),
                            Aliquota = aliquota, ListinoB = rd.GetDecimal(5), ListinoC = rd.GetDecimal(6), Costo = rd.GetDecimal(7),
                            IdCategoria = rd.IsDBNull(8) ? (int?)null : rd.GetInt32(8), IdMarca = rd.IsDBNull(9) ? (int?)null : rd.GetInt32(9),
                            Aggiunta = !rd.IsDBNull(10) && rd.GetBoolean(10), CodiceBarre = rd.GetString(11),
                            Combo = rd.GetBoolean(12), QuantitaRiordino = rd.GetInt32(13), QuantitaScortaIdeale = rd.GetDecimal(14),
                            Ingredienti = rd.GetString(16), Disabilitato = rd.GetBoolean(17)
                        });
                    }
                }
            }
            return lista;
        }

        /// <summary>
        /// Reads the bill of materials rows of one article; a NULL description becomes empty, and
        /// GetFloat expects a real column for the quantity.
        /// </summary>
        public List<RigaDistinta> LeggiDistinta(int idArticolo)
        {
            var righe = new List<RigaDistinta>();
            const string sql = @"SELECT d.IdArticoloDistinta, d.Descrizione, d.Quantita
                                 FROM dbo.Tab_Distinte d WHERE d.IdArticolo=@IdArticolo
                                 ORDER BY d.IdArticoliDistinta";
            using (var cn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                cmd.Parameters.AddWithValue("@IdArticolo", idArticolo);
                cn.Open();
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read()) righe.Add(new RigaDistinta { IdArticoloDistinta=rd.GetInt32(0), Descrizione=rd.IsDBNull(1)?string.Empty:rd.GetString(1), Quantita=rd.GetFloat(2) });
            }
            return righe;
        }
    }
}
