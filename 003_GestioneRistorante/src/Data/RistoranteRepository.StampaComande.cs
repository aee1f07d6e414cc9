/*
 * Reads and updates the lines of restaurant orders so kitchen tickets can be printed. It records
 * which lines and cancellations have already been sent, and it also loads users and rooms. Each
 * method opens its own SQL Server connection from Database.ConnectionString. LeggiRigheDaStampare
 * returns only lines not yet marked Completo, sends add-on lines to the brand of their parent
 * line, and reorders rows so each parent comes before its descendants. SegnaRigheInviate then
 * marks those lines Completo, and the Reimposta methods clear the marks so the lines print again.
 * Cancellations follow a parallel path: LeggiOrdiniConAnnullamenti, then LeggiAnnullamenti, then
 * SegnaAnnullamentiInviati.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        /// <summary>
        /// Returns every line of the order, each with its parent's category copied onto it. The
        /// initializer reads columns by ordinal in SELECT-list order, so a new column must go at
        /// the end of the list or the ordinals must be renumbered.
        /// </summary>
        public List<DettaglioComanda> LeggiDettagli(int idOrdine)
        {
            var risultato = new List<DettaglioComanda>();

            // The ORDER BY groups a line with its direct children through the key
            // ISNULL(IdRigaPadre, IdMovimento), puts the parent first, then sorts by id. For
            // example, root 10, child 12 of 10 and root 11 come out as 10, 12, 11. A grandchild is
            // keyed by its own parent's id, so it is not kept under the root.
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT d.IdMovimento, d.IdArticolo, d.DescrArticolo, d.Quantita, d.PrezzoUnit, d.ImportoTot, d.Acquisto, d.IvaMov, d.CodArticle, d.Aggiunta, d.Aliquota, d.Motivazione, d.IdRigaPadre,
                                        ISNULL(c.NomeCatArt, 'ALTRO') AS Categoria, d.Priorita, ISNULL(a.Combo, 0) AS MenuCombo, ISNULL(d.ComponenteCombo, 0) AS ComponenteCombo, ISNULL(d.ImportoStatistico, 0) AS ImportoStatistico
                                 FROM dbo.Tab_DettRisto AS d
                                 LEFT JOIN dbo.Tab_Articoli AS a ON a.IdArticolo = d.IdArticolo
                                 LEFT JOIN dbo.Tab_CategoriaArt AS c ON c.IdCategoriaArt = a.IdCategoria
                                 WHERE d.IdRifOrd = @IdOrdine
                                 ORDER BY ISNULL(d.IdRigaPadre, d.IdMovimento), CASE WHEN d.IdRigaPadre IS NULL THEN 0 ELSE 1 END, d.IdMovimento"
            , conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();

                using (var lettore = cmd.ExecuteReader())
                {
                    while (lettore.Read())
                    {
                        // Nullable text columns become empty strings, nullable flags become false
                        // and a null Priorita becomes 1. Iva (column 7) is read with no null
                        // check, so a NULL there makes GetString throw. A null Aliquota is looked
                        // up in Tab_Iva on a separate connection, one query per such row.
                        // Otherwise the float goes through Convert.ToInt32, which rounds half to
                        // even: 21.5 gives 22 and 22.5 gives 22.
                        risultato.Add(new DettaglioComanda
                        {
                            IdMovimento = lettore.GetInt32(0),
                            IdArticolo = lettore.GetInt32(1),
                            Descrizione = lettore.IsDBNull(2) ? string.Empty : lettore.GetString(2),
                            Quantita = lettore.GetFloat(3),
                            PrezzoUnitario = lettore.GetDecimal(4),
                            Totale = lettore.GetDecimal(5),
                            Costo = lettore.GetDecimal(6),
                            Iva = lettore.GetString(7).Trim(),
                            Codice = lettore.IsDBNull(8) ? string.Empty : lettore.GetString(8).Trim(),
                            Aggiunta = !lettore.IsDBNull(9) && lettore.GetBoolean(9),
                            Aliquota = lettore.IsDBNull(10) ? LeggiAliquota(lettore.GetString(7).Trim()) : Convert.ToInt32(lettore.GetFloat(10)),
                            Motivazione = lettore.IsDBNull(11) ? string.Empty : lettore.GetString(11),
                            IdRigaPadre = lettore.IsDBNull(12) ? (int?)null : lettore.GetInt32(12),
                            Categoria = lettore.IsDBNull(13) ? "ALTRO" : lettore.GetString(13),
                            Priorita = lettore.IsDBNull(14) ? 1 : lettore.GetInt32(14),
                            MenuCombo = !lettore.IsDBNull(15) && lettore.GetBoolean(15),
                            ComponenteCombo = !lettore.IsDBNull(16) && lettore.GetBoolean(16),
                            ImportoStatistico = lettore.IsDBNull(17) ? 0m : lettore.GetDecimal(17),
                            Nuova = false
                        });
                    }
                }
            }

            // A child line takes its parent's category in place of its own article's category. The
            // parent is searched only among this order's rows; if it is not found, the child keeps
            // its own category. Each lookup is a linear scan of the list.
            foreach (var riga in risultato.Where(r => r.IdRigaPadre.HasValue))
            {
                var padre = risultato.FirstOrDefault(r => r.IdMovimento == riga.IdRigaPadre.Value);
                if (padre != null)
                    riga.Categoria = padre.Categoria;
            }

            return risultato;
        }

        /// <summary>
        /// Returns the lines with Completo unset, with brand and category already resolved.
        /// Quantity is what remains to print, Quantita minus QuantitaStampata: 5 ordered and 3
        /// printed gives 2. An add-on with Quantita 0 gives 0. Rows whose remainder is 0 are not
        /// filtered out here.
        /// </summary>
        public List<RigaStampaComanda> LeggiRigheDaStampare(int idOrdine)
        {
            var risultato = new List<RigaStampaComanda>();

            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT d.IdMovimento,
                                        ISNULL(CASE WHEN ISNULL(d.Aggiunta, 0) = 1 AND padre.IdMovimento IS NOT NULL
                                                    THEN ap.IdTabMarca ELSE a.IdTabMarca END, 0),
                                        ISNULL(CASE WHEN ISNULL(d.Aggiunta, 0) = 1 AND padre.IdMovimento IS NOT NULL
                                                    THEN mp.NomeMarca ELSE m.NomeMarca END, ''),
                                        CASE WHEN ISNULL(d.Aggiunta, 0) = 1 AND d.Quantita = 0 THEN 0
                                             ELSE d.Quantita - ISNULL(d.QuantitaStampata, 0) END,
                                        ISNULL(d.DescrArticolo, ''), ISNULL(d.Aggiunta, 0), ISNULL(d.Priorita, 1), ISNULL(d.Motivazione, ''), d.IdRigaPadre,
                                        ISNULL(CASE WHEN (ISNULL(d.Aggiunta,0)=1 OR ISNULL(d.ComponenteCombo,0)=1) AND padre.IdMovimento IS NOT NULL
                                                    THEN cp.NomeCatArt ELSE c.NomeCatArt END, 'ALTRO'),
                                        ISNULL(a.Combo,0), ISNULL(d.ComponenteCombo,0)
                                 FROM dbo.Tab_DettRisto AS d
                                 LEFT JOIN dbo.Tab_Articoli AS a ON a.IdArticolo = d.IdArticolo
                                 LEFT JOIN dbo.Tab_Marche AS m ON m.IdMarca = a.IdTabMarca
                                 LEFT JOIN dbo.Tab_CategoriaArt AS c ON c.IdCategoriaArt = a.IdCategoria
                                 LEFT JOIN dbo.Tab_DettRisto AS padre ON padre.IdMovimento = d.IdRigaPadre
                                 LEFT JOIN dbo.Tab_Articoli AS ap ON ap.IdArticolo = padre.IdArticolo
                                 LEFT JOIN dbo.Tab_Marche AS mp ON mp.IdMarca = ap.IdTabMarca
                                 LEFT JOIN dbo.Tab_CategoriaArt AS cp ON cp.IdCategoriaArt = ap.IdCategoria
                                 WHERE d.IdRifOrd = @IdOrdine AND ISNULL(d.Completo, 0) = 0
                                 ORDER BY ISNULL(d.IdRigaPadre, d.IdMovimento), CASE WHEN d.IdRigaPadre IS NULL THEN 0 ELSE 1 END, d.IdMovimento"
            , conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                conn.Open();

                using (var lettore = cmd.ExecuteReader())
                {
                    while (lettore.Read())
                    {
                        // The SQL wraps every column except IdRigaPadre in ISNULL, which is why
                        // the plain getters are used without null checks.
                        risultato.Add(new RigaStampaComanda
                        {
                            IdMovimento = lettore.GetInt32(0),
                            IdMarca = lettore.GetInt32(1),
                            NomeMarca = lettore.GetString(2),
                            Quantita = lettore.GetFloat(3),
                            Descrizione = lettore.GetString(4),
                            Aggiunta = lettore.GetBoolean(5),
                            Priorita = lettore.GetInt32(6),
                            Nota = lettore.GetString(7),
                            IdRigaPadre = lettore.IsDBNull(8) ? (int?)null : lettore.GetInt32(8),
                            Categoria = lettore.IsDBNull(9)?"ALTRO":lettore.GetString(9),
                            MenuCombo=!lettore.IsDBNull(10)&&lettore.GetBoolean(10),
                            ComponenteCombo=!lettore.IsDBNull(11)&&lettore.GetBoolean(11)
                        });
                    }
                }
            }

            // Rows are reordered in memory because the SQL ordering keeps only direct children
            // next to their parent.
            return OrdinaRigheStampa(risultato);
        }

        /// <summary>
        /// Builds a depth-first order. It first takes each root, meaning a row with no parent or
        /// whose parent is not among these rows (for example a parent already Completo and filtered
        /// out), and adds it with all its descendants in input order. With root 10, child 12 of 10,
        /// root 11 and child 13 of 12, the input 10, 12, 11, 13 becomes 10, 12, 13, 11.
        /// </summary>
        private static List<RigaStampaComanda> OrdinaRigheStampa(List<RigaStampaComanda> righe)
        {
            var risultato = new List<RigaStampaComanda>();
            foreach (var riga in righe.Where(r => !r.IdRigaPadre.HasValue || !righe.Any(x => x.IdMovimento == r.IdRigaPadre.Value)))
                AggiungiRigaStampaConFigli(riga, righe, risultato);
            // The Where is evaluated lazily, so rows already added while walking a tree are
            // skipped. This loop catches rows that no root reaches, such as rows whose parent
            // links form a cycle.
            foreach (var riga in righe.Where(r => !risultato.Contains(r)))
                AggiungiRigaStampaConFigli(riga, righe, risultato);
            return risultato;
        }

        /// <summary>
        /// Adds the row and then recurses into each row whose IdRigaPadre equals its IdMovimento.
        /// The Contains check prevents duplicates and stops endless recursion on cyclic links. Each
        /// call scans the whole list, so the cost grows quadratically and the recursion depth
        /// follows the chain length.
        /// </summary>
        private static void AggiungiRigaStampaConFigli(
            RigaStampaComanda riga,
            List<RigaStampaComanda> tutte,
            List<RigaStampaComanda> risultato)
        {
            if (risultato.Contains(riga))
                return;

            risultato.Add(riga);
            foreach (var figlio in tutte.Where(x => x.IdRigaPadre == riga.IdMovimento))
                AggiungiRigaStampaConFigli(figlio, tutte, risultato);
        }

        /// <summary>
        /// Works across all orders that are neither Evaso nor Sospeso, not just one. It sets
        /// Completo on pending add-on lines that have no parent id, whose parent row no longer
        /// exists, or whose parent is already Completo. LeggiRigheDaStampare then no longer returns
        /// those lines.
        /// </summary>
        public void IgnoraAggiunteSenzaPadre()
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"UPDATE d SET Completo = 1
                                 FROM dbo.Tab_DettRisto AS d
                                 LEFT JOIN dbo.Tab_DettRisto AS padre ON padre.IdMovimento = d.IdRigaPadre
                                 INNER JOIN dbo.Tab_Ordini AS o ON o.IdOrdine = d.IdRifOrd
                                 WHERE ISNULL(d.Aggiunta, 0) = 1
                                   AND ISNULL(d.Completo, 0) = 0
                                   AND ISNULL(o.Evaso, 0) = 0
                                   AND ISNULL(o.Sospeso, 0) = 0
                                   AND (d.IdRigaPadre IS NULL OR padre.IdMovimento IS NULL OR ISNULL(padre.Completo, 0) = 1)"
            , conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void SegnaRigheInviate(IEnumerable<int> idMovimenti)
        {
            // Duplicate ids are removed. An empty list returns before any connection opens, which
            // also avoids building an invalid IN () clause.
            var ids=idMovimenti.Distinct().ToList();
            if(ids.Count==0)return;

            // Makes one named placeholder per id: three ids give "@Id0,@Id1,@Id2". SQL Server
            // accepts at most 2100 parameters per request, which caps the list size.
            string parametri=string.Join(",",ids.Select((id,indice)=>"@Id"+indice));

            using (var conn = new SqlConnection(Database.ConnectionString))
            {
                conn.Open();

                // Both updates share one transaction, so the line marks and the order flag are
                // committed or rolled back together.
                using (var transazione = conn.BeginTransaction())
                {
                    try
                    {
                        // Sets QuantitaStampata to the full Quantita, so the remainder computed in
                        // LeggiRigheDaStampare becomes 0. Completo = 1 excludes the line there
                        // until a reset.
                        using (var cmd = new SqlCommand(
                         "UPDATE dbo.Tab_DettRisto SET Completo = 1, " +
                         "QuantitaStampata = Quantita " +
                         "WHERE IdMovimento IN ("+parametri+")"
                        , conn, transazione))
                        {
                            for (int i = 0; i < ids.Count; i++)
                                cmd.Parameters.AddWithValue("@Id"+i, ids[i]);

                            cmd.ExecuteNonQuery();
                        }

                        using (var cmd = new SqlCommand(@"UPDATE o SET StampaInviata=1
                            FROM dbo.Tab_Ordini o
                            WHERE o.IdOrdine IN (SELECT DISTINCT IdRifOrd FROM dbo.Tab_DettRisto WHERE IdMovimento IN (" + parametri + @"))
                              AND NOT EXISTS (SELECT 1 FROM dbo.Tab_DettRisto d WHERE d.IdRifOrd=o.IdOrdine AND ISNULL(d.Completo,0)=0)",conn, transazione))
                        {
                            // A SqlParameter cannot belong to two commands' collections, so fresh
                            // parameters with the same names are added here.
                            for (int i = 0; i < ids.Count; i++)
                                cmd.Parameters.AddWithValue("@Id" + i, ids[i]);
                            cmd.ExecuteNonQuery();
                        }


                        transazione.Commit();
                    }
                    catch
                    {
                        // Undoes both updates and rethrows the original exception with its stack
                        // trace.
                        transazione.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Makes the whole order printable again by zeroing Completo and QuantitaStampata on every
        /// line and clearing StampaInviata. The two statements run as one batch without an explicit
        /// transaction.
        /// </summary>
        public void ReimpostaStampaComanda(int idOrdine)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                "UPDATE dbo.Tab_DettRisto SET Completo = 0, QuantitaStampata = 0 " +
                "WHERE IdRifOrd = @IdOrdine; "+
                "UPDATE dbo.Tab_Ordini SET StampaInviata=0 WHERE IdOrdine=@IdOrdine",
                conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);

                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Resets only the lines whose effective brand is in the list. The brand is resolved with
        /// the same add-on-to-parent rule as LeggiRigheDaStampare. Whenever the list is non-empty,
        /// StampaInviata is cleared for the order, even if no line matched.
        /// </summary>
        public void ReimpostaStampaComandaPerReparti(int idOrdine, IEnumerable<int> idMarche)
        {
            // A null list, an empty list or a list with only non-positive ids returns with no
            // change. Because ids of 0 or less are dropped, lines whose brand resolves to 0 cannot
            // be reset through this method.
            var marche = idMarche == null ? new List<int>() : idMarche.Distinct().Where(id => id > 0).ToList();
            if (marche.Count == 0) return;
            // Makes one placeholder per brand: "@Marca0,@Marca1,...".
            string parametri = string.Join(",", marche.Select((id, indice) => "@Marca" + indice));
            string sql = @"UPDATE d SET Completo = 0, QuantitaStampata = 0
                           FROM dbo.Tab_DettRisto AS d
                           LEFT JOIN dbo.Tab_Articoli AS a ON a.IdArticolo = d.IdArticolo
                           LEFT JOIN dbo.Tab_DettRisto AS padre ON padre.IdMovimento = d.IdRigaPadre
                           LEFT JOIN dbo.Tab_Articoli AS ap ON ap.IdArticolo = padre.IdArticolo
                           WHERE d.IdRifOrd = @IdOrdine
                             AND ISNULL(CASE WHEN ISNULL(d.Aggiunta, 0) = 1 AND padre.IdMovimento IS NOT NULL
                                             THEN ap.IdTabMarca ELSE a.IdTabMarca END, 0) IN (" + parametri + @");
                           UPDATE dbo.Tab_Ordini SET StampaInviata=0 WHERE IdOrdine=@IdOrdine";
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddWithValue("@IdOrdine", idOrdine);
                for (int i = 0; i < marche.Count; i++)
                    cmd.Parameters.AddWithValue("@Marca" + i, marche[i]);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns each order id that has at least one cancellation with Inviato = 0, each listed
        /// once.
        /// </summary>
        public List<int> LeggiOrdiniConAnnullamenti()
        {
            var risultato = new List<int>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("SELECT DISTINCT IdOrdine FROM dbo.Tab_AnnullamentiComanda WHERE Inviato=0", conn))
            {
                conn.Open();
                using (var lettore = cmd.ExecuteReader())
                    while (lettore.Read())
                        risultato.Add(lettore.GetInt32(0));
            }
            return risultato;
        }

        /// <summary>
        /// Loads the unsent cancellations of an order as print rows. The self-join finds, in the
        /// same order, the cancellation whose IdMovimentoOriginale equals this row's
        /// IdPadreOriginale, and that row's Id becomes IdRigaPadre. Parent links therefore point at
        /// cancellation Ids, matching IdMovimento = a.Id. When there is no match, 0 becomes null
        /// and the row is treated as a root.
        /// </summary>
        public List<RigaStampaComanda> LeggiAnnullamenti(int idOrdine)
        {
            var risultato = new List<RigaStampaComanda>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(@"SELECT a.Id,ISNULL(p.Id,0),a.IdMarca,a.NomeMarca,a.Quantita,a.Descrizione,a.Aggiunta,a.Priorita,ISNULL(a.Motivazione,'')
                FROM dbo.Tab_AnnullamentiComanda a LEFT JOIN dbo.Tab_AnnullamentiComanda p ON p.IdOrdine=a.IdOrdine AND p.IdMovimentoOriginale=a.IdPadreOriginale
                WHERE a.IdOrdine=@Id AND a.Inviato=0 ORDER BY ISNULL(a.IdPadreOriginale,a.IdMovimentoOriginale),a.Id", conn))
            {
                cmd.Parameters.AddWithValue("@Id", idOrdine);
                conn.Open();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        risultato.Add(new RigaStampaComanda
                        {
                            IdMovimento = r.GetInt32(0),
                            IdRigaPadre = r.GetInt32(1) == 0 ? (int?)null : r.GetInt32(1),
                            IdMarca = r.GetInt32(2),
                            NomeMarca = r.GetString(3),
                            Quantita = r.GetFloat(4),
                            Descrizione = r.GetString(5),
                            Aggiunta = r.GetBoolean(6),
                            Priorita = r.GetInt32(7),
                            Nota = r.GetString(8)
                        });
            }
            // Applies the same parent-then-descendants ordering as the lines to print.
            return OrdinaRigheStampa(risultato);
        }

        /// <summary>
        /// Uses the same placeholder pattern as SegnaRigheInviate: duplicates are removed and an
        /// empty list returns early. It runs a single statement, so no transaction is used.
        /// </summary>
        public void SegnaAnnullamentiInviati(IEnumerable<int> ids)
        {
            var id = ids.Distinct().ToList();
            if (id.Count == 0) return;
            string p = string.Join(",", id.Select((x, i) => "@I" + i));
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand("UPDATE dbo.Tab_AnnullamentiComanda SET Inviato=1 WHERE Id IN (" + p + ")", conn))
            {
                for (int i = 0; i < id.Count; i++) cmd.Parameters.AddWithValue("@I" + i, id[i]);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Expects this column layout: 0 id, 1 description, 2 code, 3 VAT code, 4 net price, 5
        /// cost, 6 add-on flag, 7 aliquota as an int, and an optional 8 combo flag. Columns 1 to 3
        /// are read without null checks. Combo is false when the reader has 8 or fewer columns, so
        /// queries without column 8 can share this mapping.
        /// </summary>
        private static Articolo CreaArticolo(SqlDataReader lettore)
        {
            decimal prezzoNetto = lettore.GetDecimal(4);
            int aliquota = lettore.GetInt32(7);

            return new Articolo
            {
                IdArticolo = lettore.GetInt32(0),
                Descrizione = lettore.GetString(1),
                Codice = lettore.GetString(2),
                Iva = lettore.GetString(3).Trim(),
                PrezzoNetto = prezzoNetto,
                PrezzoLordo = CalcolaLordo(prezzoNetto, aliquota),
                Aliquota = aliquota,
                Costo = lettore.GetDecimal(5),
                Aggiunta = !lettore.IsDBNull(6) && lettore.GetBoolean(6),
                Combo = lettore.FieldCount > 8 && !lettore.IsDBNull(8) && lettore.GetBoolean(8)
            };
        }

        /// <summary>
        /// aliquota / 100m is decimal division, so 22 gives exactly 0.22. For example, 10.00
        /// becomes 12.20 and 8.19 at 10 becomes 9.009, rounded to 9.01. An exact midpoint such as
        /// 1.125 rounds away from zero to 1.13.
        /// </summary>
        private static decimal CalcolaLordo(decimal netto, int aliquota)
        {
            return decimal.Round(netto * (1 + aliquota / 100m), 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Adds the parameters shared by the SQL that writes a line, so the command text must use
        /// these exact names.
        /// </summary>
        private static void AggiungiParametriRiga(
            SqlCommand comando,
            DettaglioComanda riga,
            bool includeCosto
        )
        {
            comando.Parameters.AddWithValue("@Prezzo", riga.PrezzoUnitario);
            comando.Parameters.AddWithValue("@Totale", riga.Totale);
            comando.Parameters.AddWithValue("@Quantita", riga.Quantita);

            // Computes the unit price with VAT using the same formula and rounding as
            // CalcolaLordo. @ImportoIva, by contrast, is taken from the line as it is.
            comando.Parameters.AddWithValue(
                "@UnitarioIva",
                decimal.Round(
                    riga.PrezzoUnitario * (1 + riga.Aliquota / 100m),
                    2,
                    MidpointRounding.AwayFromZero
                )
            );

            comando.Parameters.AddWithValue("@ImportoIva", riga.ImportoIva);
            comando.Parameters.AddWithValue("@Aliquota", riga.Aliquota);

            // An empty or null note is stored as NULL, and LeggiDettagli maps NULL back to an
            // empty string.
            comando.Parameters.AddWithValue(
                "@Motivazione",
                string.IsNullOrEmpty(riga.Motivazione)
                    ? (object)DBNull.Value
                    : riga.Motivazione
            );

            comando.Parameters.AddWithValue("@Priorita", riga.Priorita);
            comando.Parameters.AddWithValue("@ComponenteCombo", riga.ComponenteCombo);
            comando.Parameters.AddWithValue("@ImportoStatistico", riga.ImportoStatistico);
        }

        /// <summary>
        /// Returns 0 when no Tab_Iva row has this code, because ExecuteScalar then returns null. A
        /// row whose Aliquota is NULL yields DBNull, which Convert.ToInt32 rejects with an
        /// InvalidCastException.
        /// </summary>
        private int LeggiAliquota(string codiceIva)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                "SELECT Aliquota FROM dbo.Tab_Iva WHERE CodiceIva = @CodiceIva",
                conn
            ))
            {
                cmd.Parameters.AddWithValue("@CodiceIva", codiceIva);

                conn.Open();

                object risultato = cmd.ExecuteScalar();

                return risultato == null ? 0 : Convert.ToInt32(risultato);
            }
        }

        // ── UTENTI RISTORANTE ────────────────────────────

        public Utente AutenticaUtente(string username, string password)
        {
            // Returns the first user with Ristorante = 1 whose Username and Password both equal
            // the given values, or null. Whether the comparison is case-sensitive depends on the
            // column collation.
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT TOP (1) idUtente, Nome, Cognome, Username, Ruolo
                                 FROM dbo.Utenti
                                 WHERE Username = @Username
                                   AND Password = @Password
                                   AND Ristorante = 1",
                conn))
            {
                cmd.Parameters.AddWithValue("@Username", username);
                cmd.Parameters.AddWithValue("@Password", password);

                conn.Open();

                using (var lettore = cmd.ExecuteReader())
                {
                    // Username is read without a null check because the equality filter cannot
                    // match a NULL column. Nome, Cognome and Ruolo fall back to empty strings.
                    if (!lettore.Read()) return null;
                    return new Utente
                    {
                        IdUtente = lettore.GetInt32(0),
                        Nome = lettore.IsDBNull(1) ? string.Empty : lettore.GetString(1),
                        Cognome = lettore.IsDBNull(2) ? string.Empty : lettore.GetString(2),
                        Username = lettore.GetString(3),
                        Ruolo = lettore.IsDBNull(4) ? string.Empty : lettore.GetString(4)
                    };
                }
            }
        }

        /// <summary>
        /// Same mapping as AutenticaUtente but looked up by id. TOP (1) picks a single row if
        /// several match.
        /// </summary>
        public Utente LeggiUtenteRistorante(int idUtente)
        {
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT TOP (1) idUtente, Nome, Cognome, Username, Ruolo
                                 FROM dbo.Utenti WHERE idUtente=@IdUtente AND Ristorante=1", conn))
            {
                cmd.Parameters.AddWithValue("@IdUtente", idUtente);
                conn.Open();
                using (var lettore = cmd.ExecuteReader())
                {
                    if (!lettore.Read()) return null;
                    return new Utente
                    {
                        IdUtente = lettore.GetInt32(0),
                        Nome = lettore.IsDBNull(1) ? string.Empty : lettore.GetString(1),
                        Cognome = lettore.IsDBNull(2) ? string.Empty : lettore.GetString(2),
                        Username = lettore.GetString(3),
                        Ruolo = lettore.IsDBNull(4) ? string.Empty : lettore.GetString(4)
                    };
                }
            }
        }

        /// <summary>
        /// No filter on Ruolo is applied: every user with Ristorante = 1 is returned, sorted by
        /// Cognome, Nome and then Username. A null Username would make GetString throw.
        /// </summary>
        public List<Utente> LeggiCamerieriRistorante()
        {
            var risultato = new List<Utente>();
            using (var conn = new SqlConnection(Database.ConnectionString))
            using (var cmd = new SqlCommand(
                @"SELECT idUtente, Nome, Cognome, Username, Ruolo
                                 FROM dbo.Utenti WHERE Ristorante=1
                                 ORDER BY Cognome, Nome, Username", conn))
            {
                conn.Open();
                using (var lettore = cmd.ExecuteReader())
                    while (lettore.Read())
                        risultato.Add(new Utente
                        {
                            IdUtente = lettore.GetInt32(0),
                            Nome = lettore.IsDBNull(1) ? string.Empty : lettore.GetString(1),
                            Cognome = lettore.IsDBNull(2) ? string.Empty : lettore.GetString(2),
                            Username = lettore.GetString(3),
                            Ruolo = lettore.IsDBNull(4) ? string.Empty : lettore.GetString(4)
                        });
            }
            return risultato;
        }

        /// <summary>
        /// Returns all rooms sorted by description. DescrSala is read without a null check, and a
        /// null Commento becomes an empty string.
        /// </summary>
        public List<Sala> LeggiSale()
        {
            var risultato = new List<Sala>();

            using (var conn = new SqlConnection(
                       Database.ConnectionString))
            using (var cmd = new SqlCommand(
                       @"SELECT IdSala,
                                     DescrSala,
                                     Commento
                              FROM   dbo.Tab_Sale
                              ORDER BY DescrSala",
                       conn))
            {
                conn.Open();

                using (var lettore = cmd.ExecuteReader())
                {
                    while (lettore.Read())
                    {
                        risultato.Add(new Sala
                        {
                            IdSala = lettore.GetInt32(0),
                            Descrizione = lettore.GetString(1),
                            Commento = lettore.IsDBNull(2)
                                ? string.Empty
                                : lettore.GetString(2)
                        });
                    }
                }
            }

            return risultato;
        }
    }
}
