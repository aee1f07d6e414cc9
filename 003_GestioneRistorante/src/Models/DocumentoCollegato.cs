/*
 * A plain record of a linked document: id, number, type, date, payment text and total, with no
 * logic.
 */
using System;

namespace GestioneRistorante.Models
{
    public class DocumentoCollegato
    {
        public int IdDocumento { get; set; }
        public int Numero { get; set; }
        public string Tipo { get; set; }
        public DateTime Data { get; set; }
        public string Pagamento { get; set; }
        public decimal Totale { get; set; }
    }
}
