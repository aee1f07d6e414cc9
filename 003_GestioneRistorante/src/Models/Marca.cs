/*
 * A plain record with an id, a description and two boolean flags.
 */
namespace GestioneRistorante.Models
{
    public class Marca
    {
        public int IdMarca { get; set; }
        public string Descrizione { get; set; }
        public bool StampaAltriReparti { get; set; }
        public bool ConcorreTempoAsporto { get; set; }
    }
}
