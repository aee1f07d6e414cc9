/*
 * Result rows for sales statistics: an overall summary, plus breakdowns by article, category,
 * combo, customer, waiter, weekday and month. Most rows work out Margine from their own fields
 * each time it is read. StatisticaCliente and StatisticaCameriere instead store Margine as a
 * settable value, so whatever fills them must supply it. StatisticaMenuCombo has no cost or margin
 * at all.
 */
namespace GestioneRistorante.Models
{
    public class RiepilogoStatistiche
    {
        public int NumeroDocumenti { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Iva { get; set; }
        public decimal Incasso { get; set; }
        public decimal IncassoContanti { get; set; }
        public decimal IncassoElettronico { get; set; }
        public decimal Costi { get; set; }
        /// <summary>
        /// The margin is taken from the taxable amount, not from takings: Imponibile 100 and Costi
        /// 60 give 40, even if Incasso is 122.
        /// </summary>
        public decimal Margine => Imponibile - Costi;
    }

    public class StatisticaArticolo
    {
        public string Descrizione { get; set; }
        /// <summary>
        /// Quantity is a float while the amounts are decimal, so a fractional quantity such as 0.5
        /// fits.
        /// </summary>
        public float Quantita { get; set; }
        public decimal Vendite { get; set; }
        public decimal Costi { get; set; }
        /// <summary>
        /// Here the margin comes from Vendite, e.g. Vendite 15.50 and Costi 4.20 give 11.30;
        /// nothing stops the result from going negative.
        /// </summary>
        public decimal Margine => Vendite - Costi;
    }

    public class StatisticaCategoria
    {
        public string Categoria { get; set; }
        public float Quantita { get; set; }
        public decimal Vendite { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Vendite - Costi;
    }

    public class StatisticaMenuCombo
    {
        public string Descrizione { get; set; }
        public float Quantita { get; set; }
        public decimal Vendite { get; set; }
    }

    public class StatisticaCliente
    {
        public string Cliente { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Margine { get; set; }
    }

    public class StatisticaCameriere
    {
        public string Cameriere { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Margine { get; set; }
    }

    public class StatisticaGiornoSettimana
    {
        /// <summary>
        /// Ordine is stored apart from the Giorno text, and nothing here keeps the two consistent.
        /// </summary>
        public int Ordine { get; set; }
        public string Giorno { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Imponibile - Costi;
        /// <summary>
        /// The average ticket is takings divided by documents, with zero documents returning 0
        /// instead of throwing; Incasso 300 over 8 documents gives 37.5.
        /// </summary>
        public decimal ScontrinoMedio => Documenti == 0 ? 0 : Incasso / Documenti;
    }

    public class StatisticaMese
    {
        /// <summary>
        /// Anno and Mese are plain numbers next to the Descrizione text, and Mese is not
        /// range-checked here.
        /// </summary>
        public int Anno { get; set; }
        public int Mese { get; set; }
        public string Descrizione { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Imponibile - Costi;
        /// <summary>
        /// This uses the same zero guard as the weekday row; Incasso 1000 over 3 documents gives an
        /// unrounded 333.33… decimal.
        /// </summary>
        public decimal ScontrinoMedio => Documenti == 0 ? 0 : Incasso / Documenti;
    }
}
