/*
 * Turns a set of document headers and their lines into salon statistics: overall totals and
 * breakdowns by article, category, client, operator, weekday and month. Lines are matched to
 * documents through DocumentoId. Per-document line costs are summed once and reused for client and
 * operator margins and for weekday and month costs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BeautySalon.Models;

namespace BeautySalon.Services
{
    public class DocumentoStatistico
    {
        public int Id;
        public int ClienteId, OperatoreId, Pagamento;
        public DateTime Data;
        public string Cliente, Operatore;
        public decimal Imponibile, Iva, Incasso;
    }

    public class RigaStatistica
    {
        public int DocumentoId;
        public int? ArticoloId, CategoriaId;
        public string Descrizione, Categoria;
        public decimal Quantita, Vendite, Costi;
    }

    public class StatisticheSalone
    {
        public RiepilogoStatistiche Riepilogo;
        public List<StatisticaArticolo> Articoli;
        public List<StatisticaCategoria> Categorie;
        public List<StatisticaCliente> Clienti;
        public List<StatisticaCameriere> Operatori;
        public List<StatisticaGiornoSettimana> Giorni;
        public List<StatisticaMese> Mesi;
    }

    public static class StatisticheRules
    {
        public static StatisticheSalone Calcola(List<DocumentoStatistico> documenti, List<RigaStatistica> righe)
        {
            var ids = new HashSet<int>(documenti.Select(d => d.Id));
            // Lines whose DocumentoId has no matching document are dropped, so every line-based
            // total covers only the supplied documents.
            righe = righe.Where(r => ids.Contains(r.DocumentoId)).ToList();
            var costi = righe.GroupBy(r => r.DocumentoId).ToDictionary(g => g.Key, g => g.Sum(r => r.Costi));
            // A document with no lines costs 0, so one with Imponibile 100 and no lines adds a
            // margin of 100.
            Func<DocumentoStatistico, decimal> costo = d => costi.ContainsKey(d.Id) ? costi[d.Id] : 0m;
            // Only Pagamento 1 feeds IncassoContanti and only 2 feeds IncassoElettronico; any
            // other code counts only in Incasso. Articles group by ArticoloId plus Descrizione, so
            // one id with two descriptions yields two rows. Client and operator names come from
            // the first document in each group. Months run in chronological order, labelled with
            // the month name and year in it-IT. Giorni is filled after this initializer and maps
            // DayOfWeek through (d+6)%7: Sunday (0) becomes 6 and Monday (1) becomes 0. With no
            // documents every total is zero, yet Giorni still holds seven rows.
            var risultato = new StatisticheSalone
            {
                Riepilogo = new RiepilogoStatistiche
                {
                    NumeroDocumenti = documenti.Count,
                    Imponibile = documenti.Sum(d => d.Imponibile),
                    Iva = documenti.Sum(d => d.Iva),
                    Incasso = documenti.Sum(d => d.Incasso),
                    IncassoContanti = documenti.Where(d => d.Pagamento == 1).Sum(d => d.Incasso),
                    IncassoElettronico = documenti.Where(d => d.Pagamento == 2).Sum(d => d.Incasso),
                    Costi = righe.Sum(r => r.Costi)
                },
                Articoli = righe.GroupBy(r => new { r.ArticoloId, r.Descrizione }).Select(g => new StatisticaArticolo { Descrizione = g.Key.Descrizione, Quantita = g.Sum(r => r.Quantita), Vendite = g.Sum(r => r.Vendite), Costi = g.Sum(r => r.Costi) }).OrderByDescending(x => x.Vendite).ToList(),
                Categorie = righe.GroupBy(r => new { r.CategoriaId, r.Categoria }).Select(g => new StatisticaCategoria { Categoria = g.Key.Categoria, Quantita = g.Sum(r => r.Quantita), Vendite = g.Sum(r => r.Vendite), Costi = g.Sum(r => r.Costi) }).OrderByDescending(x => x.Vendite).ToList(),
                Clienti = documenti.GroupBy(d => d.ClienteId).Select(g => new StatisticaCliente { Cliente = g.First().Cliente, Documenti = g.Count(), Incasso = g.Sum(d => d.Incasso), Imponibile = g.Sum(d => d.Imponibile), Margine = g.Sum(d => d.Imponibile - costo(d)) }).OrderByDescending(x => x.Incasso).ToList(),
                Operatori = documenti.GroupBy(d => d.OperatoreId).Select(g => new StatisticaCameriere { Cameriere = g.First().Operatore, Documenti = g.Count(), Incasso = g.Sum(d => d.Incasso), Imponibile = g.Sum(d => d.Imponibile), Margine = g.Sum(d => d.Imponibile - costo(d)) }).OrderByDescending(x => x.Incasso).ToList(),
                Giorni = new List<StatisticaGiornoSettimana>(),
                Mesi = documenti.GroupBy(d => new { d.Data.Year, d.Data.Month }).OrderBy(g => g.Key.Year).ThenBy(g => g.Key.Month).Select(g => new StatisticaMese { Anno = g.Key.Year, Mese = g.Key.Month, Descrizione = new DateTime(g.Key.Year, g.Key.Month, 1).ToString("MMMM yyyy", CultureInfo.GetCultureInfo("it-IT")), Documenti = g.Count(), Incasso = g.Sum(d => d.Incasso), Imponibile = g.Sum(d => d.Imponibile), Costi = g.Sum(costo) }).ToList()
            };
            // Lunedì-domenica
            for (var i = 0; i < 7; i++) { var g = documenti.Where(d => ((int)d.Data.DayOfWeek + 6) % 7 == i).ToList(); risultato.Giorni.Add(new StatisticaGiornoSettimana { Ordine = i + 1, Giorno = new[] { "Lunedì", "Martedì", "Mercoledì", "Giovedì", "Venerdì", "Sabato", "Domenica" }[i], Documenti = g.Count, Incasso = g.Sum(d => d.Incasso), Imponibile = g.Sum(d => d.Imponibile), Costi = g.Sum(costo) }); }
            return risultato;
        }
    }
}
