/*
 * Computes sales statistics for a date range: totals, top articles, waiters, categories, combo
 * menus, customers, weekdays and months. Each method opens its own connection, runs one aggregate
 * SQL query and maps the rows into model objects, with no state shared between calls. All queries
 * keep only documents of type 'R' or 'F' whose DataFattura falls from midnight of the start day up
 * to, but not including, midnight after the end day. Per-document costs come from the same nested
 * subquery in several methods: combo articles count as zero, lines with Tab_ScaricoDistinta rows
 * use their summed Costo × Quantita, and other lines use Acquisto × Quantita.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using GestioneRistorante.Models;

namespace GestioneRistorante.Data
{
    public partial class RistoranteRepository
    {
        /// <summary>
        /// Returns one summary for the range. Incasso takes ImpRata when present, else
        /// TotImponibile + TotIVA; with ImpRata null, imponibile 10 and IVA 2.20, the document adds
        /// 12.20. The cash and electronic splits use the same amount but only for
        /// IdTab_TipoPagamento 1 and 2, so other payment types count in Incasso and in neither
        /// split. The cost subquery is LEFT JOINed, so documents without detail lines still count,
        /// with cost 0.
        /// </summary>
        public RiepilogoStatistiche LeggiRiepilogoStatistiche(DateTime dataDa, DateTime dataA)
        {
            // Returned with default values if the reader yields no row; an aggregate without GROUP
            // BY gives one row even when no document matches, and the outer ISNULLs then make
            // every sum 0.
            var riepilogo = new RiepilogoStatistiche();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT COUNT(*),
                ISNULL(SUM(ISNULL(t.TotImponibile, 0)), 0),
                ISNULL(SUM(ISNULL(t.TotIVA, 0)), 0),
                ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0),
                ISNULL(SUM(CASE WHEN t.IdTab_TipoPagamento = 1 THEN ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0)) ELSE 0 END), 0),
                ISNULL(SUM(CASE WHEN t.IdTab_TipoPagamento = 2 THEN ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0)) ELSE 0 END), 0),
                ISNULL(SUM(ISNULL(c.Costi, 0)), 0)
                FROM dbo.Tab_testa t
                LEFT JOIN (
                    SELECT d.IdTab_Fattura, SUM(CASE WHEN ISNULL(a.Combo, 0) = 1 THEN 0 WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), ISNULL(d.Acquisto, 0)) * CONVERT(decimal(18,4), ISNULL(d.Quantita, 0)) END) AS Costi
                    FROM dbo.Tab_Dettagli d
                    LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                    LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                    GROUP BY d.IdTab_Fattura
                ) c ON c.IdTab_Fattura = t.IdFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A)
                  AND t.TipoDoc IN ('R', 'F')", connection))
            {
                // Taking .Date drops the time of day, and the query compares against DATEADD(DAY,
                // 1, @A), so the end day is included whole: a start of 15:00 on day X and an end
                // of day Y cover X 00:00 up to but excluding (Y+1) 00:00.
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The reader indexes follow the SELECT column order: count, imponibile,
                        // IVA, incasso, cash, electronic, costs.
                        riepilogo.NumeroDocumenti = reader.GetInt32(0);
                        riepilogo.Imponibile = reader.GetDecimal(1);
                        riepilogo.Iva = reader.GetDecimal(2);
                        riepilogo.Incasso = reader.GetDecimal(3);
                        riepilogo.IncassoContanti = reader.GetDecimal(4);
                        riepilogo.IncassoElettronico = reader.GetDecimal(5);
                        riepilogo.Costi = reader.GetDecimal(6);
                    }
                }
            }

            return riepilogo;
        }

        /// <summary>
        /// Returns at most 30 articles, ordered by quantity sold and then by the raw sum of
        /// Importo. Lines with quantity 0 or less, no article code, or a combo article are left
        /// out. Rows are grouped by article code and description together, so one article sold
        /// under two descriptions yields two rows. Vendite takes ImportoStatistico (0 if null) for
        /// combo component lines and Importo otherwise. Costs use the discharge cost when it
        /// exists, else Acquisto × Quantita.
        /// </summary>
        public List<StatisticaArticolo> LeggiStatisticheArticoli(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaArticolo>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT TOP (30) ISNULL(CONVERT(nvarchar(1000), d.Descrizione), ''), SUM(d.Quantita),
                SUM(CASE WHEN ISNULL(d.ComponenteCombo, 0) = 1 THEN ISNULL(d.ImportoStatistico, 0) ELSE d.Importo END),
                ISNULL(SUM(CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), d.Acquisto) * CONVERT(decimal(18,4), d.Quantita) END), 0)
                FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
                LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A)
                  AND t.TipoDoc IN ('R', 'F') AND d.Quantita > 0 AND ISNULL(d.CodArticolo, 0) > 0 AND ISNULL(a.Combo, 0) = 0
                GROUP BY d.CodArticolo, CONVERT(nvarchar(1000), d.Descrizione)
                ORDER BY SUM(d.Quantita) DESC, SUM(d.Importo) DESC", connection))
            {
                // Same inclusive day range as the summary.
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Quantita goes through GetValue and Convert.ToSingle, so the SUM of
                        // d.Quantita can come back as any numeric SQL type; Costi is wrapped in
                        // ISNULL and reads as 0 when nothing adds up.
                        statistiche.Add(new StatisticaArticolo
                        {
                            Descrizione = reader.GetString(0),
                            Quantita = Convert.ToSingle(reader.GetValue(1)),
                            Vendite = reader.GetDecimal(2),
                            Costi = reader.GetDecimal(3)
                        });
                    }
                }
            }

            return statistiche;
        }

        /// <summary>
        /// Groups documents by waiter name, built as Nome + ' ' + Cognome and then trimmed. A
        /// missing user and a user with both names blank give an empty string, which NULLIF turns
        /// into 'Non assegnato', so both fall into one row. Two users with the same full name also
        /// merge. Rows are ordered by incasso, computed as in the summary. Margine is worked out
        /// here in C# as imponibile minus costs.
        /// </summary>
        public List<StatisticaCameriere> LeggiStatisticheCamerieri(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaCameriere>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT ISNULL(NULLIF(LTRIM(RTRIM(ISNULL(u.Nome, '') + ' ' + ISNULL(u.Cognome, ''))), ''), 'Non assegnato'),
                COUNT(*), ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0),
                ISNULL(SUM(ISNULL(t.TotImponibile, 0)), 0),
                ISNULL(SUM(ISNULL(c.Costi, 0)), 0)
                FROM dbo.Tab_testa t LEFT JOIN dbo.Utenti u ON u.idUtente = t.idUtente
                LEFT JOIN (
                    SELECT d.IdTab_Fattura, SUM(CASE WHEN ISNULL(a.Combo, 0) = 1 THEN 0 WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), ISNULL(d.Acquisto, 0)) * CONVERT(decimal(18,4), ISNULL(d.Quantita, 0)) END) AS Costi
                    FROM dbo.Tab_Dettagli d
                    LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                    LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                    GROUP BY d.IdTab_Fattura
                ) c ON c.IdTab_Fattura = t.IdFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A) AND t.TipoDoc IN ('R', 'F')
                GROUP BY ISNULL(NULLIF(LTRIM(RTRIM(ISNULL(u.Nome, '') + ' ' + ISNULL(u.Cognome, ''))), ''), 'Non assegnato')
                ORDER BY SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))) DESC", connection))
            {
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Imponibile and costs are read first because Margine needs both. With
                        // imponibile 100 and costs 35, Margine is 65.
                        var imponibile = reader.GetDecimal(3);
                        var costi = reader.GetDecimal(4);
                        statistiche.Add(new StatisticaCameriere
                        {
                            Cameriere = reader.GetString(0),
                            Documenti = reader.GetInt32(1),
                            Incasso = reader.GetDecimal(2),
                            Imponibile = imponibile,
                            Margine = imponibile - costi
                        });
                    }
                }
            }

            return statistiche;
        }

        /// <summary>
        /// Groups sold lines by article category, ordered by sales. Lines without a matching
        /// article, or whose article has no category, land in 'Senza categoria'. Unlike the article
        /// ranking, lines with no article code are not filtered out; they fall into that group.
        /// Combo articles are still left out, and the sales and cost rules match the article
        /// ranking.
        /// </summary>
        public List<StatisticaCategoria> LeggiStatisticheCategorie(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaCategoria>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT ISNULL(c.NomeCatArt, 'Senza categoria'), SUM(d.Quantita),
                    SUM(CASE WHEN ISNULL(d.ComponenteCombo, 0) = 1 THEN ISNULL(d.ImportoStatistico, 0) ELSE d.Importo END),
                    ISNULL(SUM(CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), d.Acquisto) * CONVERT(decimal(18,4), d.Quantita) END), 0)
                FROM dbo.Tab_Dettagli d
                INNER JOIN dbo.Tab_testa t ON t.IdFattura=d.IdTab_Fattura
                LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.CodArticolo
                LEFT JOIN dbo.Tab_CategoriaArt c ON c.IdCategoriaArt=a.IdCategoria
                LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio=d.IdDettaglioFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A)
                  AND t.TipoDoc IN ('R','F') AND d.Quantita > 0 AND ISNULL(a.Combo, 0)=0
                GROUP BY ISNULL(c.NomeCatArt, 'Senza categoria')
                ORDER BY SUM(CASE WHEN ISNULL(d.ComponenteCombo, 0) = 1 THEN ISNULL(d.ImportoStatistico, 0) ELSE d.Importo END) DESC", connection))
            {
                // Same inclusive day range and parameter handling as the other methods.
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Column 0 is ISNULL-wrapped, so GetString always gets a category name.
                        statistiche.Add(new StatisticaCategoria
                        {
                            Categoria = reader.GetString(0),
                            Quantita = Convert.ToSingle(reader.GetValue(1)),
                            Vendite = reader.GetDecimal(2),
                            Costi = reader.GetDecimal(3)
                        });
                    }
                }
            }

            return statistiche;
        }

        /// <summary>
        /// Counts combo menus from a different pair of tables: Tab_DocumentiRigheComanda rows
        /// joined to Tab_DettRisto movements. Sales are PrezzoUnit × QuantitaDocumento, so 2 menus
        /// at 12.50 give 25.00. Every join is INNER, so a row is dropped if its document, movement
        /// or article is missing. Grouping is by DescrArt only, so two combo articles with the same
        /// description merge. No costs are computed here.
        /// </summary>
        public List<StatisticaMenuCombo> LeggiStatisticheMenuCombo(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaMenuCombo>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT a.DescrArt, SUM(l.QuantitaDocumento),
                    SUM(CONVERT(decimal(18,4), d.PrezzoUnit) * CONVERT(decimal(18,4), l.QuantitaDocumento))
                FROM dbo.Tab_DocumentiRigheComanda l
                INNER JOIN dbo.Tab_testa t ON t.IdFattura=l.IdFattura
                INNER JOIN dbo.Tab_DettRisto d ON d.IdMovimento=l.IdMovimento
                INNER JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.IdArticolo
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A)
                  AND t.TipoDoc IN ('R','F') AND ISNULL(a.Combo,0)=1 AND l.QuantitaDocumento > 0
                GROUP BY a.DescrArt
                ORDER BY SUM(l.QuantitaDocumento) DESC, SUM(CONVERT(decimal(18,4), d.PrezzoUnit) * CONVERT(decimal(18,4), l.QuantitaDocumento)) DESC", connection))
            {
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only description, quantity and sales come back, so no cost or margin is
                        // set on these objects.
                        statistiche.Add(new StatisticaMenuCombo
                        {
                            Descrizione = reader.GetString(0),
                            Quantita = Convert.ToSingle(reader.GetValue(1)),
                            Vendite = reader.GetDecimal(2)
                        });
                    }
                }
            }

            return statistiche;
        }

        /// <summary>
        /// Groups documents by customer, ordered by incasso. Grouping uses IdCliente as well as
        /// Ragione, so two customers with the same name stay in separate rows. Documents with no
        /// customer form a single row labeled 'Cliente non associato'. A customer whose name is
        /// blank gets the same label but keeps its own row.
        /// </summary>
        public List<StatisticaCliente> LeggiStatisticheClienti(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaCliente>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT ISNULL(NULLIF(LTRIM(RTRIM(cliente.Ragione)), ''), 'Cliente non associato'),
                COUNT(*), ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0),
                ISNULL(SUM(ISNULL(t.TotImponibile, 0)), 0), ISNULL(SUM(ISNULL(c.Costi, 0)), 0)
                FROM dbo.Tab_testa t
                LEFT JOIN dbo.Tab_Clienti cliente ON cliente.IdCliente = t.IdTab_Cliente
                LEFT JOIN (
                    SELECT d.IdTab_Fattura, SUM(CASE WHEN ISNULL(a.Combo, 0) = 1 THEN 0 WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), ISNULL(d.Acquisto, 0)) * CONVERT(decimal(18,4), ISNULL(d.Quantita, 0)) END) AS Costi
                    FROM dbo.Tab_Dettagli d
                    LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                    LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                    GROUP BY d.IdTab_Fattura
                ) c ON c.IdTab_Fattura = t.IdFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A) AND t.TipoDoc IN ('R', 'F')
                GROUP BY cliente.IdCliente, cliente.Ragione
                ORDER BY SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))) DESC", connection))
            {
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // As for waiters, Margine is imponibile minus costs of the documents
                        // grouped in the row.
                        var imponibile = reader.GetDecimal(3);
                        var costi = reader.GetDecimal(4);
                        statistiche.Add(new StatisticaCliente
                        {
                            Cliente = reader.GetString(0),
                            Documenti = reader.GetInt32(1),
                            Incasso = reader.GetDecimal(2),
                            Imponibile = imponibile,
                            Margine = imponibile - costi
                        });
                    }
                }
            }

            return statistiche;
        }

        /// <summary>
        /// Returns exactly seven entries, Monday to Sunday, filling in days that have no documents.
        /// </summary>
        public List<StatisticaGiornoSettimana> LeggiStatisticheGiorniSettimana(DateTime dataDa, DateTime dataA)
        {
            // Index 0 is an empty placeholder, so the weekday numbers 1–7 returned by the query
            // can index the names directly.
            var nomi = new[] { "", "Lunedì", "Martedì", "Mercoledì", "Giovedì", "Venerdì", "Sabato", "Domenica" };
            // Keyed by weekday number, so the loop below can tell which days had documents.
            var dati = new Dictionary<int, StatisticaGiornoSettimana>();

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SET DATEFIRST 1;
                SELECT DATEPART(WEEKDAY, t.DataFattura), COUNT(*),
                    ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0),
                    ISNULL(SUM(ISNULL(t.TotImponibile, 0)), 0), ISNULL(SUM(ISNULL(c.Costi, 0)), 0)
                FROM dbo.Tab_testa t
                LEFT JOIN (
                    SELECT d.IdTab_Fattura, SUM(CASE WHEN ISNULL(a.Combo, 0) = 1 THEN 0 WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), ISNULL(d.Acquisto, 0)) * CONVERT(decimal(18,4), ISNULL(d.Quantita, 0)) END) AS Costi
                    FROM dbo.Tab_Dettagli d
                    LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                    LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                    GROUP BY d.IdTab_Fattura
                ) c ON c.IdTab_Fattura = t.IdFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A) AND t.TipoDoc IN ('R', 'F')
                GROUP BY DATEPART(WEEKDAY, t.DataFattura)
                ORDER BY DATEPART(WEEKDAY, t.DataFattura);", connection))
            {
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var giorno = reader.GetInt32(0);
                        // The query groups by weekday, so each key is written once.
                        dati[giorno] = new StatisticaGiornoSettimana
                        {
                            Ordine = giorno,
                            Giorno = nomi[giorno],
                            Documenti = reader.GetInt32(1),
                            Incasso = reader.GetDecimal(2),
                            Imponibile = reader.GetDecimal(3),
                            Costi = reader.GetDecimal(4)
                        };
                    }
                }
            }

            var risultato = new List<StatisticaGiornoSettimana>();
            // The loop runs over 1–7 and not over the query rows, so the order and the count are
            // fixed. A day with no documents gets only Ordine and Giorno; every other property
            // keeps its default.
            for (var giorno = 1; giorno <= 7; giorno++)
            {
                risultato.Add(dati.ContainsKey(giorno) ? dati[giorno] : new StatisticaGiornoSettimana { Ordine = giorno, Giorno = nomi[giorno] });
            }

            return risultato;
        }

        /// <summary>
        /// Returns one row per year and month that has documents, in date order. Unlike the weekday
        /// method, months without documents are simply missing. Costs come from the shared
        /// per-document subquery, and Costi is passed on as read rather than turned into a margin.
        /// </summary>
        public List<StatisticaMese> LeggiStatisticheMensili(DateTime dataDa, DateTime dataA)
        {
            var statistiche = new List<StatisticaMese>();
            // Fixed to it-IT, so month names are Italian whatever the thread culture.
            var cultura = CultureInfo.GetCultureInfo("it-IT");

            using (var connection = new SqlConnection(Database.ConnectionString))
            using (var command = new SqlCommand(@"SELECT YEAR(t.DataFattura), MONTH(t.DataFattura), COUNT(*),
                    ISNULL(SUM(ISNULL(t.ImpRata, ISNULL(t.TotImponibile, 0) + ISNULL(t.TotIVA, 0))), 0),
                    ISNULL(SUM(ISNULL(t.TotImponibile, 0)), 0), ISNULL(SUM(ISNULL(c.Costi, 0)), 0)
                FROM dbo.Tab_testa t
                LEFT JOIN (
                    SELECT d.IdTab_Fattura, SUM(CASE WHEN ISNULL(a.Combo, 0) = 1 THEN 0 WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4), ISNULL(d.Acquisto, 0)) * CONVERT(decimal(18,4), ISNULL(d.Quantita, 0)) END) AS Costi
                    FROM dbo.Tab_Dettagli d
                    LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
                    LEFT JOIN (SELECT IdDettaglio, SUM(CONVERT(decimal(18,4), Costo) * CONVERT(decimal(18,4), Quantita)) AS CostoDistinta FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio = d.IdDettaglioFattura
                    GROUP BY d.IdTab_Fattura
                ) c ON c.IdTab_Fattura = t.IdFattura
                WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A) AND t.TipoDoc IN ('R', 'F')
                GROUP BY YEAR(t.DataFattura), MONTH(t.DataFattura)
                ORDER BY YEAR(t.DataFattura), MONTH(t.DataFattura);", connection))
            {
                command.Parameters.AddWithValue("@Da", dataDa.Date);
                command.Parameters.AddWithValue("@A", dataA.Date);
                connection.Open();

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var anno = reader.GetInt32(0);
                        var mese = reader.GetInt32(1);
                        // Builds the label from the first day of the month: month 3 formats as
                        // "marzo" plus the year, and ToTitleCase makes it "Marzo" plus the year.
                        var descrizione = cultura.TextInfo.ToTitleCase(new DateTime(anno, mese, 1).ToString("MMMM yyyy", cultura));
                        statistiche.Add(new StatisticaMese
                        {
                            Anno = anno,
                            Mese = mese,
                            Descrizione = descrizione,
                            Documenti = reader.GetInt32(2),
                            Incasso = reader.GetDecimal(3),
                            Imponibile = reader.GetDecimal(4),
                            Costi = reader.GetDecimal(5)
                        });
                    }
                }
            }

            return statistiche;
        }
    }
}
