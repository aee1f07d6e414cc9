/*
 * Two plain records: a text message tied to an order and a table, and a queued email with
 * recipient, subject and body.
 */
namespace GestioneRistorante.Models
{
    public class MessaggioWeb
    {
        public int IdMessaggio { get; set; }
        public int IdOrdine { get; set; }
        public string Tavolo { get; set; }
        public string Testo { get; set; }
    }

    public class EmailInCoda
    {
        public int IdEmail { get; set; }
        public string Destinatario { get; set; }
        public string Oggetto { get; set; }
        public string Corpo { get; set; }
    }
}
