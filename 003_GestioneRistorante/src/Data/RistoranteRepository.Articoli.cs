/*
 * Data access for articles and order lines, where each public method opens its own SqlConnection
 * on Database.ConnectionString and disposes it before returning. The read methods load articles
 * for category menus, combo choices, add-ons, barcode scans and free-text search, and turn every
 * row into an Articolo through CreaArticolo. SalvaDistinta and SalvaComboCategorie replace all of
 * an article's child rows in one transaction: they delete the old rows, insert the new ones, and
 * roll back and rethrow on failure so the old rows stay. SalvaModificheRighe applies an order's
 * pending line edits as deletes, then updates, then inserts, all in one transaction.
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
        /// Replaces the whole component list of article idArticolo with the given lines. An empty
        /// or fully filtered list therefore leaves the article with no components.
        /// </summary>
        public void SalvaDistinta(int idArticolo, IEnumerable<RigaDistinta> righe)
        {
            // Drops lines with no component (id 0 or less), lines that name the article itself,
            // and lines with zero or negative quantity. For parent 10, the lines {0,2}, {10,1} and
            // {7,0.5} keep only {7,0.5}. Duplicate components are not merged and become separate
            // rows.
            var dati = righe.Where(r => r.IdArticoloDistinta > 0 && r.IdArticoloDistinta != idArticolo && r.Quantita > 0).ToList();
            using (var connessione = new SqlConnection(Database.ConnectionString))
            {
                connessione.Open();
                using (var transazione = connessione.BeginTransaction())
                {
                    try
                    {
                        // The delete runs first and inside the transaction, so the inserts below
                        // never collide with old rows and a later failure restores them.
                        using (var cancella = new SqlCommand("DELETE FROM dbo.Tab_Distinte WHERE IdArticolo=@IdArticolo", connessione, transazione))
                        {
                            cancella.Parameters.AddWithValue("@IdArticolo", idArticolo);
                            cancella.ExecuteNonQuery();
                        }
                        foreach (var riga in dati)
                        {
                            using (var inserisci = new SqlCommand("INSERT INTO dbo.Tab_Distinte (IdArticolo,IdArticoloDistinta,Quantita,Descrizione) VALUES (@Padre,@Componente,@Quantita,@Descrizione)", connessione, transazione))
                            {
                                inserisci.Parameters.AddWithValue("@Padre", idArticolo);
                                inserisci.Parameters.AddWithValue("@Componente", riga.IdArticoloDistinta);
                                inserisci.Parameters.AddWithValue("@Quantita", riga.Quantita);
                                // A blank or whitespace description is stored as NULL. Any other
                                // description is stored trimmed.
                                inserisci.Parameters.AddWithValue("@Descrizione", string.IsNullOrWhiteSpace(riga.Descrizione) ? DBNull.Value : (object)riga.Descrizione.Trim());
                                inserisci.ExecuteNonQuery();
                            }
                        }
                        transazione.Commit();
                    }
                    catch
                    {
                        // Rollback undoes both the delete and any inserts already done, and throw
                        // passes the original exception on to the caller.
                        transazione.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Saves an article. A new article (IdArticolo 0) is inserted to get its identity and is
        /// then updated in the same call, so generated codes reach the database. The id is written
        /// back into the passed object.
        /// </summary>
        public void SalvaArticolo(Articolo articolo)
        {
            using (var connessione = new SqlConnection(Database.ConnectionString))
            {
                connessione.Open();
                // The insert runs while Codice and CodiceBarre may still be blank.
                // CreaComandoArticolo sends a null code as an empty string at this point.
                if (articolo.IdArticolo == 0)
                {
                    using (var comando = CreaComandoArticolo(@"INSERT INTO dbo.Tab_Articoli (DescrArt, Cod, ArtIva, ListA, ListB, ListC, IdCategoria, CodBarre, PrezzoForn, GetAggiunte, IdTabMarca, Combo, QRiordino, QScortaIdeale, Ingredienti, Disabilitato) VALUES (@Descr, @Cod, @Iva, @A, @B, @C, @Categoria, @Barre, @Costo, @Aggiunta, @Marca, @Combo, @QRiordino, @QScortaIdeale, @Ingredienti, @Disabilitato); SELECT CAST(SCOPE_IDENTITY() AS int);", connessione, articolo))
                    {
                        // SCOPE_IDENTITY() returns the identity created by this INSERT in the same
                        // batch, which is cast to int and becomes the article's id.
                        articolo.IdArticolo = Convert.ToInt32(comando.ExecuteScalar());
                    }
                    // Default codes come from the new id. For id 42 the code is "ART000042" and
                    // the barcode is "200" followed by "0000000042", which gives 13 characters.
                    if (string.IsNullOrWhiteSpace(articolo.Codice)) articolo.Codice = "ART" + articolo.IdArticolo.ToString("000000");
                    if (string.IsNullOrWhiteSpace(articolo.CodiceBarre)) articolo.CodiceBarre = "200" + articolo.IdArticolo.ToString("0000000000");
                }
                // This block is not an else. It also runs right after an insert, because
                // IdArticolo is now set, and the UPDATE saves the codes generated above.
                if (articolo.IdArticolo != 0)
                {
                    // Fills blank codes in the same way for existing articles that were saved
                    // without them.
                    if (string.IsNullOrWhiteSpace(articolo.Codice)) articolo.Codice = "ART" + articolo.IdArticolo.ToString("000000");
                    if (string.IsNullOrWhiteSpace(articolo.CodiceBarre)) articolo.CodiceBarre = "200" + articolo.IdArticolo.ToString("0000000000");
                    using (var comando = CreaComandoArticolo("UPDATE dbo.Tab_Articoli SET DescrArt=@Descr, Cod=@Cod, ArtIva=@Iva, ListA=@A, ListB=@B, ListC=@C, IdCategoria=@Categoria, CodBarre=@Barre, PrezzoForn=@Costo, GetAggiunte=@Aggiunta, IdTabMarca=@Marca, Combo=@Combo, QRiordino=@QRiordino, QScortaIdeale=@QScortaIdeale, Ingredienti=@Ingredienti, Disabilitato=@Disabilitato WHERE IdArticolo=@Id", connessione, articolo))
                    {
                        comando.Parameters.AddWithValue("@Id", articolo.IdArticolo);
                        comando.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the category slots of a combo article in saved order (Ordinamento, then Id). The
        /// INNER JOIN drops any slot whose category no longer exists in Tab_CategoriaArt.
        /// </summary>
        public List<RigaComboCategoria> LeggiComboCategorie(int idArticolo)
        {
            var righe = new List<RigaComboCategoria>();
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand("SELECT x.IdCategoria, c.NomeCatArt, x.PrezzoMassimo, x.Quantita FROM dbo.Tab_ComboCategorie x INNER JOIN dbo.Tab_CategoriaArt c ON c.IdCategoriaArt=x.IdCategoria WHERE x.IdArticoloCombo=@Id ORDER BY x.Ordinamento, x.Id", connessione))
            {
                comando.Parameters.AddWithValue("@Id", idArticolo); connessione.Open();
                using (var lettore = comando.ExecuteReader())
                    while (lettore.Read()) righe.Add(new RigaComboCategoria { IdCategoria = lettore.GetInt32(0), Descrizione = lettore.GetString(1), PrezzoMassimo = lettore.GetDecimal(2), Quantita = lettore.GetInt32(3) });
            }
            return righe;
        }
        /// <summary>
        /// Replaces all category slots of combo article idArticolo in one transaction. Slots with
        /// IdCategoria 0 or less are skipped. If any command fails, everything is rolled back and
        /// the exception is rethrown.
        /// </summary>
        public void SalvaComboCategorie(int idArticolo, IEnumerable<RigaComboCategoria> righe)
        {
            using (var connessione = new SqlConnection(Database.ConnectionString))
            {
                connessione.Open();
                using (var transazione = connessione.BeginTransaction()) try
                    {
                        using (var c = new SqlCommand("DELETE FROM dbo.Tab_ComboCategorie WHERE IdArticoloCombo=@Id", connessione, transazione)) { c.Parameters.AddWithValue("@Id", idArticolo); c.ExecuteNonQuery(); }
                        // The counter goes up only for rows that are inserted, so Ordinamento
                        // stays contiguous. For example, slots with categories 5, 0 and 7 are
                        // stored with 5 at 0 and 7 at 1, and LeggiComboCategorie reads them back
                        // in that order.
                        int ordine = 0;
                        foreach (var r in righe.Where(r => r.IdCategoria > 0))
                        {
                            using (var c = new SqlCommand("INSERT INTO dbo.Tab_ComboCategorie(IdArticoloCombo,IdCategoria,PrezzoMassimo,Quantita,Ordinamento) VALUES(@Art,@Cat,@Prezzo,@Quantita,@Ordine)", connessione, transazione)) { c.Parameters.AddWithValue("@Art", idArticolo); c.Parameters.AddWithValue("@Cat", r.IdCategoria); c.Parameters.AddWithValue("@Prezzo", r.PrezzoMassimo); c.Parameters.AddWithValue("@Quantita", r.Quantita); c.Parameters.AddWithValue("@Ordine", ordine++); c.ExecuteNonQuery(); }
                        }
                        transazione.Commit();
                    }
                    catch { transazione.Rollback(); throw; }
            }
        }

        private static SqlCommand CreaComandoArticolo(string sql, SqlConnection connessione, Articolo articolo)
        {
            var comando = new SqlCommand(sql, connessione);
            comando.Parameters.AddWithValue("@Descr", articolo.Descrizione);
            comando.Parameters.AddWithValue("@Cod", articolo.Codice ?? string.Empty);
            comando.Parameters.AddWithValue("@Iva", articolo.Iva);
            comando.Parameters.AddWithValue("@A", articolo.PrezzoNetto);
            comando.Parameters.AddWithValue("@B", articolo.ListinoB);
            comando.Parameters.AddWithValue("@C", articolo.ListinoC);
            comando.Parameters.AddWithValue("@Costo", articolo.Costo);
            comando.Parameters.AddWithValue("@Barre", articolo.CodiceBarre ?? string.Empty);
            comando.Parameters.AddWithValue("@Aggiunta", articolo.Aggiunta);
            comando.Parameters.AddWithValue("@Categoria", articolo.IdCategoria.HasValue ? (object)articolo.IdCategoria.Value : DBNull.Value);
            comando.Parameters.AddWithValue("@Marca", articolo.IdMarca.HasValue ? (object)articolo.IdMarca.Value : DBNull.Value);
            comando.Parameters.AddWithValue("@Combo", articolo.Combo);
            comando.Parameters.AddWithValue("@QRiordino", articolo.QuantitaRiordino);
            comando.Parameters.AddWithValue("@QScortaIdeale", articolo.QuantitaScortaIdeale);
            comando.Parameters.AddWithValue("@Ingredienti", string.IsNullOrWhiteSpace(articolo.Ingredienti) ? DBNull.Value : (object)articolo.Ingredienti.Trim());
            comando.Parameters.AddWithValue("@Disabilitato", articolo.Disabilitato);
            return comando;
        }

        /// <summary>
        /// Lists the articles of one category for the order menu, sorted by description. It leaves
        /// out add-ons, disabled articles and the article whose id is Database.IdArticoloCoperto.
        /// </summary>
        public List<Articolo> LeggiArticoli(int idCategoria)
        {
            // The INNER JOIN on Tab_Iva leaves out any article whose ArtIva has no matching VAT
            // code. NULL flags count as 0.
            const string sql = @"SELECT a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.PrezzoForn, a.GetAggiunte, i.Aliquota, ISNULL(a.Combo,0)
                                 FROM dbo.Tab_Articoli AS a INNER JOIN dbo.Tab_Iva AS i ON i.CodiceIva = a.ArtIva
                                 WHERE a.IdCategoria = @IdCategoria AND ISNULL(a.GetAggiunte, 0) = 0 AND ISNULL(a.Disabilitato, 0) = 0 AND a.IdArticolo <> @IdArticoloCoperto ORDER BY a.DescrArt";
            var articoli = new List<Articolo>();
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@IdCategoria", idCategoria);
                comando.Parameters.AddWithValue("@IdArticoloCoperto", Database.IdArticoloCoperto);
                connessione.Open();
                using (var lettore = comando.ExecuteReader())
                    while (lettore.Read()) articoli.Add(CreaArticolo(lettore));
            }
            return articoli;
        }

        /// <summary>
        /// Lists the articles of a category that fit a combo slot, meaning their gross price is at
        /// or below prezzoMassimoLordo. Add-ons and disabled articles are left out.
        /// </summary>
        public List<Articolo> LeggiArticoliCombo(int idCategoria, decimal prezzoMassimoLordo)
        {
            // The gross price is ListA × (1 + Aliquota/100), rounded to 2 decimals in SQL. For
            // example, 8.20 at 10% gives 9.02, which passes a limit of 9.50. The same article at
            // 22% gives 10.00 and is left out.
            const string sql = "SELECT a.IdArticolo,a.DescrArt,a.Cod,a.ArtIva,a.ListA,a.PrezzoForn,a.GetAggiunte,i.Aliquota FROM dbo.Tab_Articoli a INNER JOIN dbo.Tab_Iva i ON i.CodiceIva=a.ArtIva WHERE a.IdCategoria=@Cat AND ISNULL(a.GetAggiunte,0)=0 AND ISNULL(a.Disabilitato,0)=0 AND ROUND(CAST(a.ListA AS decimal(19,4))*(1+CAST(i.Aliquota AS decimal(10,4))/100),2)<=@Max ORDER BY a.DescrArt";
            var articoli = new List<Articolo>(); using (var c = new SqlConnection(Database.ConnectionString)) using (var cmd = new SqlCommand(sql, c)) { cmd.Parameters.AddWithValue("@Cat", idCategoria); cmd.Parameters.AddWithValue("@Max", prezzoMassimoLordo); c.Open(); using (var r = cmd.ExecuteReader()) while (r.Read()) articoli.Add(CreaArticolo(r)); }
            return articoli;
        }
        /// <summary>
        /// Lists every enabled add-on article (GetAggiunte = 1) in all categories, sorted by
        /// description. Unlike the menu queries, it does not filter out the cover-charge article.
        /// </summary>
        public List<Articolo> LeggiAggiunte()
        {
            const string sql = @"SELECT a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.PrezzoForn, a.GetAggiunte, i.Aliquota
                                 FROM dbo.Tab_Articoli AS a INNER JOIN dbo.Tab_Iva AS i ON i.CodiceIva = a.ArtIva
                                 WHERE ISNULL(a.GetAggiunte, 0) = 1 AND ISNULL(a.Disabilitato, 0) = 0 ORDER BY a.DescrArt";
            var articoli = new List<Articolo>();
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(sql, connessione))
            {
                connessione.Open();
                using (var lettore = comando.ExecuteReader())
                    while (lettore.Read()) articoli.Add(CreaArticolo(lettore));
            }
            return articoli;
        }

        /// <summary>
        /// Adds one unit of an article as a new line of order idOrdine, stamped with the server
        /// time. The line is marked as not an add-on.
        /// </summary>
        public void AggiungiArticolo(int idOrdine, Articolo articolo)
        {
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(@"INSERT INTO dbo.Tab_DettRisto
                (IdRifOrd, IdArticolo, PrezzoUnit, Acquisto, ImportoTot, Quantita, DataMov, IvaMov, DescrArticolo, CodArticle, Aggiunta, UnitarioIva, ImportoIva, Aliquota)
                VALUES (@IdOrdine, @IdArticolo, @Netto, @Costo, @Lordo, 1, GETDATE(), @Iva, @Descrizione, @Codice, 0, @Lordo, @ImportoIva, @Aliquota)", connessione))
            {
                comando.Parameters.AddWithValue("@IdOrdine", idOrdine);
                comando.Parameters.AddWithValue("@IdArticolo", articolo.IdArticolo);
                // PrezzoUnit holds the net price, as in the other rows, and UnitarioIva the gross
                // one. Quantity is fixed at 1, so ImportoTot equals the gross unit price. The VAT
                // amount is the gross minus the net.
                decimal lordo = CalcolaLordo(articolo.PrezzoNetto, articolo.Aliquota);
                comando.Parameters.AddWithValue("@Netto", articolo.PrezzoNetto);
                comando.Parameters.AddWithValue("@Lordo", lordo);
                comando.Parameters.AddWithValue("@Costo", articolo.Costo);
                comando.Parameters.AddWithValue("@ImportoIva", lordo - articolo.PrezzoNetto);
                comando.Parameters.AddWithValue("@Aliquota", articolo.Aliquota);
                comando.Parameters.AddWithValue("@Iva", articolo.Iva);
                comando.Parameters.AddWithValue("@Descrizione", articolo.Descrizione);
                comando.Parameters.AddWithValue("@Codice", articolo.Codice);
                connessione.Open();
                comando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads one article by id, whatever its add-on or disabled flags. It returns null when the
        /// id is unknown or when the article's VAT code has no row in Tab_Iva.
        /// </summary>
        public Articolo LeggiArticolo(int idArticolo)
        {
            const string sql = @"SELECT a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.PrezzoForn, a.GetAggiunte, i.Aliquota
                                 FROM dbo.Tab_Articoli AS a INNER JOIN dbo.Tab_Iva AS i ON i.CodiceIva = a.ArtIva
                                 WHERE a.IdArticolo = @IdArticolo";
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@IdArticolo", idArticolo);
                connessione.Open();
                using (var lettore = comando.ExecuteReader())
                {
                    if (!lettore.Read()) return null;
                    return CreaArticolo(lettore);
                }
            }
        }

        /// <summary>
        /// Finds the article for a scanned barcode. It returns null when there is no match.
        /// Add-ons, combos, disabled articles and the cover-charge article never match.
        /// </summary>
        public Articolo LeggiArticoloDaBarcode(string codiceBarre)
        {
            // Both the stored code and the input are trimmed before comparing, so padded codes
            // still match. If several articles share a barcode, TOP (1) without ORDER BY returns
            // one of them in no set order. Articles without a category get the category name
            // 'ALTRO'.
            const string sql = @"SELECT TOP (1) a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.PrezzoForn, a.GetAggiunte, i.Aliquota,
                                        ISNULL(a.Combo, 0), ISNULL(c.NomeCatArt, 'ALTRO')
                                 FROM dbo.Tab_Articoli AS a
                                 INNER JOIN dbo.Tab_Iva AS i ON i.CodiceIva = a.ArtIva
                                 LEFT JOIN dbo.Tab_CategoriaArt AS c ON c.IdCategoriaArt = a.IdCategoria
                                 WHERE LTRIM(RTRIM(ISNULL(a.CodBarre, ''))) = LTRIM(RTRIM(@CodiceBarre))
                                   AND ISNULL(a.GetAggiunte, 0) = 0
                                   AND ISNULL(a.Combo, 0) = 0
                                   AND ISNULL(a.Disabilitato, 0) = 0
                                   AND a.IdArticolo <> @IdArticoloCoperto";
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@CodiceBarre", codiceBarre ?? string.Empty);
                comando.Parameters.AddWithValue("@IdArticoloCoperto", Database.IdArticoloCoperto);
                connessione.Open();
                using (var lettore = comando.ExecuteReader())
                {
                    if (!lettore.Read()) return null;
                    var articolo = CreaArticolo(lettore);
                    articolo.Categoria = lettore.IsDBNull(9) ? "ALTRO" : lettore.GetString(9);
                    return articolo;
                }
            }
        }

        /// <summary>
        /// Searches articles for order entry by exact barcode, exact code, or part of the
        /// description. It returns at most 80 results. The filters are the same as for barcode
        /// lookup.
        /// </summary>
        public List<Articolo> CercaArticoliPerComanda(string ricerca)
        {
            var articoli = new List<Articolo>();
            string chiave = (ricerca ?? string.Empty).Trim();
            // A null or all-whitespace search returns an empty list without querying. This avoids
            // a pattern of "%%" that would match every description.
            if (chiave.Length == 0) return articoli;

            // The ORDER BY ranks barcode matches first (0), then code matches (1), then
            // description matches (2), and sorts by description within each rank. This puts exact
            // scans at the top before the 80-row cut.
            const string sql = @"SELECT TOP (80) a.IdArticolo, a.DescrArt, a.Cod, a.ArtIva, a.ListA, a.PrezzoForn, a.GetAggiunte, i.Aliquota,
                                        ISNULL(a.Combo, 0), ISNULL(c.NomeCatArt, 'ALTRO')
                                 FROM dbo.Tab_Articoli a
                                 INNER JOIN dbo.Tab_Iva i ON i.CodiceIva = a.ArtIva
                                 LEFT JOIN dbo.Tab_CategoriaArt c ON c.IdCategoriaArt = a.IdCategoria
                                 WHERE ISNULL(a.GetAggiunte,0)=0 AND ISNULL(a.Combo,0)=0 AND ISNULL(a.Disabilitato,0)=0
                                   AND a.IdArticolo<>@IdCoperto
                                   AND (LTRIM(RTRIM(ISNULL(a.CodBarre,'')))=@Ricerca OR LTRIM(RTRIM(ISNULL(a.Cod,'')))=@Ricerca OR a.DescrArt LIKE @Testo)
                                 ORDER BY CASE WHEN LTRIM(RTRIM(ISNULL(a.CodBarre,'')))=@Ricerca THEN 0 WHEN LTRIM(RTRIM(ISNULL(a.Cod,'')))=@Ricerca THEN 1 ELSE 2 END, a.DescrArt";
            using (var connessione = new SqlConnection(Database.ConnectionString))
            using (var comando = new SqlCommand(sql, connessione))
            {
                comando.Parameters.AddWithValue("@Ricerca", chiave);
                // The key goes into the LIKE pattern unchanged, so any % or _ the user types works
                // as a wildcard.
                comando.Parameters.AddWithValue("@Testo", "%" + chiave + "%");
                comando.Parameters.AddWithValue("@IdCoperto", Database.IdArticoloCoperto);
                connessione.Open();
                using (var lettore = comando.ExecuteReader())
                    while (lettore.Read())
                    {
                        var articolo = CreaArticolo(lettore);
                        articolo.Categoria = lettore.IsDBNull(9) ? "ALTRO" : lettore.GetString(9);
                        articoli.Add(articolo);
                    }
            }
            return articoli;
        }

        /// <summary>
        /// Writes an order's edited lines in one transaction. It deletes removed lines, updates
        /// changed lines, then inserts new ones. When inviaAiReparti is false, the lines are stored
        /// as complete and already printed. The transaction commits only at the end, and disposing
        /// it uncommitted rolls back.
        /// </summary>
        public void SalvaModificheRighe(int idOrdine, IEnumerable<DettaglioComanda> righe, bool inviaAiReparti = true)
        {
            using (var connessione = new SqlConnection(Database.ConnectionString))
            {
                connessione.Open();
                using (var transazione = connessione.BeginTransaction())
                {
                    // Only lines already in the database are deleted. A line marked both new and
                    // deleted is never written. The cancellation record must be written before the
                    // DELETE, because it reads the row being removed.
                    foreach (var riga in righe.Where(r => r.Eliminata && !r.Nuova))
                    {
                        // L'annullamento è registrato solo per righe già stampate.
                        RegistraAnnullamento(riga.IdMovimento, connessione, transazione);
                        using (var elimina = new SqlCommand("DELETE FROM dbo.Tab_DettRisto WHERE IdMovimento=@IdMovimento", connessione, transazione))
                        {
                            elimina.Parameters.AddWithValue("@IdMovimento", riga.IdMovimento);
                            elimina.ExecuteNonQuery();
                        }
                    }

                    // Updates existing lines that were changed and not deleted. Readiness is
                    // reset: Pronto goes to 0 and QuantitaPronta is clamped.
                    foreach (var riga in righe.Where(r => r.Modificata && !r.Nuova && !r.Eliminata))
                    {
                        // The CASE caps QuantitaPronta at the new quantity: 3 ready with the
                        // quantity cut to 2 gives 2. If a line was fully ready with QuantitaPronta
                        // 0 and 4 printed, the smaller of 4 and the new quantity becomes its ready
                        // quantity. Otherwise the ready quantity is kept, and NULL becomes 0.
                        using (var aggiorna = new SqlCommand(
"UPDATE dbo.Tab_DettRisto SET DescrArticolo=@Descrizione, Quantita=@Quantita, PrezzoUnit=@Prezzo, ImportoTot=@Totale, UnitarioIva=@UnitarioIva, ImportoIva=@ImportoIva, Aliquota=@Aliquota, Motivazione=@Motivazione, Priorita=@Priorita, ComponenteCombo=@ComponenteCombo, ImportoStatistico=@ImportoStatistico, Completo=@Completo, Pronto=0, QuantitaPronta=CASE WHEN QuantitaPronta>@Quantita THEN @Quantita WHEN ISNULL(Pronto,0)=1 AND ISNULL(QuantitaPronta,0)=0 AND ISNULL(QuantitaStampata,0)>0 THEN CASE WHEN QuantitaStampata>@Quantita THEN @Quantita ELSE QuantitaStampata END ELSE ISNULL(QuantitaPronta,0) END WHERE IdMovimento=@IdMovimento", connessione, transazione))
                        {
                            aggiorna.Parameters.AddWithValue("@IdMovimento", riga.IdMovimento);
                            aggiorna.Parameters.AddWithValue("@Descrizione", riga.Descrizione);
                        // The statement's other placeholders (quantity, prices, VAT, reason,
                        // priority, combo fields) are not added here, so this call must add them
                        // before it runs.
                        AggiungiParametriRiga(aggiorna, riga, false);
                            // Lines not sent to the departments are marked complete right away.
                            aggiorna.Parameters.AddWithValue("@Completo", !inviaAiReparti);
                            aggiorna.ExecuteNonQuery();
                        }
                    }

                    // Main lines are inserted before add-ons (OrderBy is stable). This order lets
                    // an add-on read its parent's IdMovimento, which is set by the insert below
                    // earlier in the same loop.
                    foreach (var riga in righe.Where(r => r.Nuova && !r.Eliminata).OrderBy(r => r.Aggiunta ? 1 : 0))
                    {
                        using (var inserisci = new SqlCommand(
@"INSERT INTO dbo.Tab_DettRisto
                (IdRifOrd, IdArticolo, PrezzoUnit, Acquisto, ImportoTot, Quantita, DataMov, IvaMov, DescrArticolo, CodArticle, Aggiunta, UnitarioIva, ImportoIva, Aliquota, Motivazione, IdRigaPadre, Priorita, ComponenteCombo, ImportoStatistico, Completo, QuantitaStampata)
                VALUES (@IdOrdine, @IdArticolo, @Prezzo, @Costo, @Totale, @Quantita, GETDATE(), @Iva, @Descrizione, @Codice, @Aggiunta, @UnitarioIva, @ImportoIva, @Aliquota, @Motivazione, @IdRigaPadre, @Priorita, @ComponenteCombo, @ImportoStatistico, @Completo, @QuantitaStampata);
                SELECT CAST(SCOPE_IDENTITY() AS int);", connessione, transazione))
                        {
                            inserisci.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            inserisci.Parameters.AddWithValue("@IdArticolo", riga.IdArticolo);
                            inserisci.Parameters.AddWithValue("@Costo", riga.Costo);
                            inserisci.Parameters.AddWithValue("@Iva", riga.Iva);
                            inserisci.Parameters.AddWithValue("@Descrizione", riga.Descrizione);
                            inserisci.Parameters.AddWithValue("@Codice", riga.Codice);
                            inserisci.Parameters.AddWithValue("@Aggiunta", riga.Aggiunta);
                            // The parent link uses IdRigaPadre when it is not null. Otherwise it
                            // uses the IdMovimento of the in-memory parent line, which was
                            // assigned earlier in this loop. With neither, it stores NULL.
                            inserisci.Parameters.AddWithValue("@IdRigaPadre", (object)riga.IdRigaPadre ?? riga.RigaPadre?.IdMovimento ?? (object)DBNull.Value);
                            AggiungiParametriRiga(inserisci, riga, false);
                            inserisci.Parameters.AddWithValue("@Completo", !inviaAiReparti);
                        // With no department send, the whole quantity counts as already printed.
                        // Otherwise printing starts at 0.
                        inserisci.Parameters.AddWithValue("@QuantitaStampata", inviaAiReparti ? 0f : riga.Quantita);
                            // The new identity is written back to the line object, so later
                            // add-ons and the caller see the database id.
                            riga.IdMovimento = Convert.ToInt32(inserisci.ExecuteScalar());
                        }
                    }

                    // Resets the order's sent-to-print flag only when sending to departments and
                    // at least one line was added or changed. Deletions alone leave the flag as it
                    // is.
                    if (inviaAiReparti && righe.Any(r => (r.Nuova || r.Modificata) && !r.Eliminata))
                    {
                        using (var segna = new SqlCommand("UPDATE dbo.Tab_Ordini SET StampaInviata=0 WHERE IdOrdine=@IdOrdine", connessione, transazione))
                        {
                            segna.Parameters.AddWithValue("@IdOrdine", idOrdine);
                            segna.ExecuteNonQuery();
                        }
                    }
                    transazione.Commit();
                }
            }
        }

        /// <summary>
        /// Copies a line about to be deleted into Tab_AnnullamentiComanda, in the caller's
        /// transaction. It must run before that line's DELETE.
        /// </summary>
        private static void RegistraAnnullamento(int idMovimento, SqlConnection connessione, SqlTransaction transazione)
        {
            // For an add-on whose parent line still exists, the brand comes from the parent's
            // article. Otherwise it comes from the line's own article, with 0 and '' when there is
            // none. If the parent was deleted earlier in the same loop, the add-on's own brand is
            // used. Priority defaults to 1.
            const string sql = @"INSERT INTO dbo.Tab_AnnullamentiComanda(IdOrdine,IdMovimentoOriginale,IdPadreOriginale,IdMarca,NomeMarca,Descrizione,Quantita,Aggiunta,Priorita,Motivazione)
                SELECT d.IdRifOrd,d.IdMovimento,d.IdRigaPadre,
                    ISNULL(CASE WHEN ISNULL(d.Aggiunta,0)=1 AND padre.IdMovimento IS NOT NULL THEN ap.IdTabMarca ELSE a.IdTabMarca END,0),
                    ISNULL(CASE WHEN ISNULL(d.Aggiunta,0)=1 AND padre.IdMovimento IS NOT NULL THEN mp.NomeMarca ELSE m.NomeMarca END,''),
                    ISNULL(d.DescrArticolo,''),d.Quantita,ISNULL(d.Aggiunta,0),ISNULL(d.Priorita,1),d.Motivazione
                FROM dbo.Tab_DettRisto d LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo LEFT JOIN dbo.Tab_Marche m ON m.IdMarca=a.IdTabMarca
                LEFT JOIN dbo.Tab_DettRisto padre ON padre.IdMovimento=d.IdRigaPadre LEFT JOIN dbo.Tab_Articoli ap ON ap.IdArticolo=padre.IdArticolo LEFT JOIN dbo.Tab_Marche mp ON mp.IdMarca=ap.IdTabMarca
                WHERE d.IdMovimento=@Id AND ISNULL(d.QuantitaStampata,0)>0";
            using (var comando = new SqlCommand(sql, connessione, transazione))
            {
                comando.Parameters.AddWithValue("@Id", idMovimento);
                comando.ExecuteNonQuery();
            }
        }
    }
}
