/*
 * A plain record of a closed order: ids, destination, closing time, table and waiter text,
 * description and total; IdTavolo may be null.
 */
using System;

namespace GestioneRistorante.Models
{
    public class OrdineChiuso
    {
        public int IdOrdine { get; set; }
        public int? IdTavolo { get; set; }
        public string Destinazione { get; set; }
        public DateTime OrarioChiusura { get; set; }
        public string Tavolo { get; set; }
        public string Cameriere { get; set; }
        public string Descrizione { get; set; }
        public decimal Totale { get; set; }
    }
}
