/*
 * Two plain records: a suspended order with table, room, reference, bill number and split flag,
 * and an unused bill entry keyed by a Guid.
 */
using System;

namespace GestioneRistorante.Models
{
    public class OrdineSospeso
    {
        public int IdOrdine { get; set; }
        public int IdTavolo { get; set; }
        public string Tavolo { get; set; }
        public string Sala { get; set; }
        public DateTime DataOrdine { get; set; }
        public string Riferimento { get; set; }
        public int NumeroConto { get; set; }
        public decimal Totale { get; set; }
        public bool DividiConto { get; set; }

        /// <summary>
        /// Joins room and table, e.g. Sala "Terrazza" and Tavolo "5" give "Terrazza - 5"; a null
        /// part adds nothing to the text.
        /// </summary>
        public string Etichetta => Sala + " - " + Tavolo;
    }

    public class QrContoInutilizzato
    {
        public Guid Uid { get; set; }
        public int IdProgressivo { get; set; }
        public int NumeroConto { get; set; }
        public string Sala { get; set; }
        public string Tavolo { get; set; }
        public DateTime DataCreazione { get; set; }
        public bool SoloConsultazione { get; set; }
    }
}
